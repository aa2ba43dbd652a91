using UnityEngine;

// On the footballer character: the item it carries that is hidden while riding.
public class HelmetControllerFootballer : MonoBehaviour
{
    public GameObject OptionalItemToDisable;
}
