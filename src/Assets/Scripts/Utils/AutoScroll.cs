/*
 * Pages a tk2d scrollable area back and forth on a timer. Every TimeBetweenScrolls seconds it
 * steps one section and eases there over TimeToScroll seconds. A manual scroll restarts the wait
 * and stops any easing, and the next step eases from where the user left it.
 */
using System;
using UnityEngine;

[Serializable]
public class AutoScroll : MonoBehaviour
{
	public tk2dUIScrollableArea scrollView;

	public int NumberOfScrollSections;
	public float TimeToScroll;
	public float TimeBetweenScrolls;

    private int CurrentScrollSection;

    private float timeSinceScroll;

    private int scrollSection;
    private float prevScrollSection;
    private float scrollTo;
    private float scrollTime;

    private int scrollPlus = 1;

    void Start()
    {
        scrollView.SetScrollPercentWithoutEvent(0);
        scrollView.OnScroll += ScrollView_OnScroll;
        timeSinceScroll = Time.time;

    }

    void ScrollView_OnScroll(tk2dUIScrollableArea obj)
    {
        timeSinceScroll = Time.time;
        scrollTo = obj.Value;
        prevScrollSection = scrollTo;
        scrollTime = 1;
    }

	void Update()
	{
        if (Time.time - timeSinceScroll >= TimeBetweenScrolls)
        {
            timeSinceScroll = Time.time;

            
            prevScrollSection = scrollTo;
            // This is a ping-pong step: with NumberOfScrollSections 3, the sections run 1, 2, 3,
            // 2, 1, 0, 1, and direction reverses at either end.
            CurrentScrollSection += scrollPlus;
            
            if(CurrentScrollSection == NumberOfScrollSections)
            {
                scrollPlus = -1;

            }
            else if(CurrentScrollSection == 0)
            {
                scrollPlus = 1;
            }

            scrollSection = CurrentScrollSection;

            scrollTime = 0;
        }

		if (scrollTime < 1) {
			if (scrollTime < 1) {
				scrollTime += Time.deltaTime / TimeToScroll;
			} else {
				scrollTime = 1;
			}

			// The target is the section divided by the count, so section 2 of 3 gives 0.667;
			// Mathf.Lerp clamps a scrollTime past 1 to that target.
			scrollTo = Mathf.Lerp (prevScrollSection, 1.0f / NumberOfScrollSections * scrollSection, scrollTime);

			scrollView.SetScrollPercentWithoutEvent (scrollTo);
		}
	}

}
