using UnityEngine;

[RequireComponent(typeof(UIRoot))]
public class NGUIResolutionManager : MonoBehaviour
{
	private void Awake()
	{
		UIRoot component = base.GetComponent<UIRoot>();
		component.gameObject.SetActive(true);
		component.manualHeight = 1133;
	}
}
