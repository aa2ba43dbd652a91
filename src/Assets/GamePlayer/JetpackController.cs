using UnityEngine;

// The jetpack on the character, shown while the double jump powerup lasts, with its puff on the second jump.
public class JetpackController : MonoBehaviour
{
    public GameObject Jetpack;

    public void Setup(Transform player)
    {
        Jetpack.SetActive(false);
    }

    public void ShowJetpack()
    {
        Jetpack.SetActive(true);
    }

    public void HideJetpack()
    {
        Jetpack.SetActive(false);
    }

    // The puff of the second jump.
    public void Jump()
    {
        if (Jetpack.animation != null)
        {
            Jetpack.animation.Play();
        }
    }

    public void Cleanup()
    {
        HideJetpack();
    }
}
