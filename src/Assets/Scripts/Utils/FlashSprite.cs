/*
 * Cycles through ButtonsToFlashBetween, keeping exactly one active and advancing every
 * TimeBetweenFlashes seconds, wrapping from the last back to the first. Start shows element 0, so
 * the array needs at least one entry.
 */
using UnityEngine;

public class FlashSprite : MonoBehaviour 
{
    public GameObject[] ButtonsToFlashBetween;
    public float TimeBetweenFlashes = 0.5f;
    private float timeSinceFlash;

    private int currentFrame;

	// Use this for initialization
	void Start () 
    {
        for(int i = 0; i < ButtonsToFlashBetween.Length; ++i)
        {
            ButtonsToFlashBetween[i].SetActive(false);
        }

        ButtonsToFlashBetween[currentFrame].SetActive(true);
	}
	
	// Update is called once per frame
	void Update () 
    {
	    if(Time.time - timeSinceFlash > TimeBetweenFlashes)
        {
            timeSinceFlash = Time.time;

            ButtonsToFlashBetween[currentFrame].SetActive(false);

            currentFrame = (currentFrame + 1) % ButtonsToFlashBetween.Length;

            ButtonsToFlashBetween[currentFrame].SetActive(true);
        }
	}
}
