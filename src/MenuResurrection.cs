/*
 * Runs the continue-or-die popup shown when the player fails a run. Show picks gem-paid or free
 * revive buttons from PlayerData.Revived, prices the gem revive by doubling once per purchase this
 * run, and scales the panel in. AnimatedShow then starts one of two countdown coroutines that
 * share timeInCountdown. Either revive path waits for any AVMsgBox dialog to close, then
 * resurrects the GamePlayer and pops the menu. When the paid-revive countdown runs out,
 * BackButtonOnClick pops the menu and sends the player to the death menu. m_Showing is cleared on
 * every exit so a late coroutine cannot act twice.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuResurrection : IMenu
{
	private const float TIME_ALLOWED = 3;
	private bool canPlayAudio = false;
	private float timeInCountdown;
	private bool m_Animating;
	
	public tk2dTextMesh GemsCostTextFront;
	public tk2dTextMesh GemsCostTextBack;
	
	public Material CountdownTimerSpriteMat;
	public GameObject CountdownHand;
	
	public GameObject ScaleParent;
	
	public GameObject BackgroundLarge;
	public GameObject BackgroundSmall;
	public GameObject Countdown;
	
	public tk2dTextMesh CurrentGems;
	
	public tk2dUIItem ButtonSaveMe;
	public tk2dUIItem ButtonTutorial;
	public tk2dUIItem ButtonVideo;
	public tk2dUIItem TapToSkip;
	
	private bool m_Showing;
	private bool m_Paused;
	private GamePlayer m_GamePlayer;
	
	private float originalCountdownScaleX;

    public GameObject GemButton;
    public GameObject TutorialButton;
    public GameObject VideoButton;
	public GameObject CurrentGemsObject;
	
	/// <summary>
	/// Static, so the price computed in Show is the one ButtonSaveMeOnClick and WaitOnGemsPurchased
	/// compare against.
	/// </summary>
	public static int resurrectionCost = 1;
    void Start()
	{
		ButtonSaveMe.OnClick += ButtonSaveMeOnClick;
		TapToSkip.OnClick += TapToSkipOnClick;
		ButtonVideo.OnClick += ButtonVideoOnClick;
		ButtonTutorial.OnClick += ButtonTutorialOnClick;

        // Looked up once; every revive and the death-menu exit go through this player.
        m_GamePlayer = FindObjectOfType(typeof(GamePlayer)) as GamePlayer;
		
		AVAdMobVideoManager.Instance.OnVideoWatched += VideoWatched;
    }

    void ButtonSaveMeOnClick()
	{
		// With too few spendable gems the tap does nothing here.
		if(resurrectionCost > GameData.GemsToSpend)
			return;
		
        StartCoroutine(WaitOnGemsPurchased());
    }
	
	void ButtonVideoOnClick()
	{
	}
	
	void ButtonTutorialOnClick()
	{
		StartCoroutine(FreeRevive());
	}
	
	void TapToSkipOnClick()
	{
		// Pushing past TIME_ALLOWED makes the running countdown's loop exit on its next check,
		// even while paused.
		timeInCountdown += TIME_ALLOWED; //just makes it happen basically
	}
	
	IEnumerator WaitOnGemsPurchased()
	{
		// Refreshes spendable gems from saved gems, then polls each frame until they cover the
		// price, giving up if the menu stopped showing.
		GameData.GemsToSpend = PlayerData.Gems;
		
		while(resurrectionCost > GameData.GemsToSpend)
		{
			if(!m_Showing)
				yield break;
			
			yield return new WaitForEndOfFrame();
		}
		
        yield return new WaitForSeconds(0.1f);
		
        while (AVMsgBox.IsShowingDialog())
        {
            yield return new WaitForEndOfFrame();
        }
        // Re-checked because the menu may have been dismissed during the waits.
        if (m_Showing)
        {
			PlayerData.Gems -= resurrectionCost;
			GameData.GemsToSpend = PlayerData.Gems;
			
			m_Showing = false;
				// Increasing this doubles the next price: after two purchases Show computes 1*2*2
				// = 4 gems.
				GameData.BoughtResurrectionsThisRun++;
				NMenuManager.Manager.m_MenuNotEnoughGems.GotEnoughGems = true;
	            m_GamePlayer.OnMenuResurrect();
	            NMenuManager.Manager.PopMenu();
				
				canPlayAudio = false;
				GameAudioController.StopGameOverTimer();
        }
	}
	
	IEnumerator FreeRevive()
	{
        while (AVMsgBox.IsShowingDialog())
        {
            yield return new WaitForEndOfFrame();
        }
        if (m_Showing)
        {
			// Marks the free revive as used, so the next Show offers only the gem button.
			PlayerData.Revived = true;
			m_Showing = false;
            m_GamePlayer.OnMenuResurrect();
            NMenuManager.Manager.PopMenu();
			
			canPlayAudio = false;
			GameAudioController.StopGameOverTimer();
        }
	}
	
	public override void Hide ()
	{
		base.Hide ();
		
		canPlayAudio = false;
		GameAudioController.StopGameOverTimer();
	}

    public override void Show()
    {
        base.Show();
		// Set true just before the check below, so the timer sound and video-button hide run on
		// every Show.
		canPlayAudio = true;

        if (PlayerData.Revived)
        {
            GemButton.SetActive(true);
            TutorialButton.SetActive(false);
			CurrentGemsObject.SetActive(true);
            VideoButton.SetActive(false);
			BackgroundLarge.SetActive(false);
    		BackgroundSmall.SetActive(true);
			Countdown.SetActive(true);
        }
        else
        {
        	BackgroundLarge.SetActive(false);
    		BackgroundSmall.SetActive(true);
    		
            GemButton.SetActive(false);
            VideoButton.SetActive(false);
            TutorialButton.SetActive(true);
			CurrentGemsObject.SetActive(true);
			Countdown.SetActive(true);
        }
		if(canPlayAudio)
		{
			GameAudioController.PlayGameOverTimer();
			VideoButton.SetActive(false);
		}
		
			resurrectionCost = 1;
		
			// Cost is 2 to the power of purchases this run, e.g. 3 purchases gives 8.
			for(int i = 0; i < GameData.BoughtResurrectionsThisRun; ++i)
			{
				resurrectionCost *= 2;
			}
			
			GemsCostTextFront.text = resurrectionCost.ToString("N0");
			GemsCostTextBack.text = resurrectionCost.ToString("N0");
		
        m_Paused = false;
        m_Showing = true;

        CurrentGems.text = GameData.GemsToSpend + "";

        // The countdown starts only after this scale-in finishes.
        StartCoroutine(AnimatedShow());
    }

    IEnumerator AnimatedShow()
    {
        m_Animating = true;
        // Panel grows from a quarter size to full over 0.3 seconds.
        ScaleParent.transform.localScale = 0.25f * new Vector3(1, 1, 1);
		TweenScale scaleTween = TweenScale.Begin(ScaleParent, 0.3f, Vector3.one);
        scaleTween.method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.3f);
		
		// Only the paid-revive countdown ends in the death menu; the free-revive one just stops.
		if(PlayerData.Revived)
			StartCoroutine(CountdownMenu());
		else
			StartCoroutine(JustCountdownClock());
        m_Animating = false;
    }
	
	//countdown rotation clock, over the resurrection button that hasn't been pressed
	IEnumerator JustCountdownClock()
	{
		timeInCountdown = 0;
		while(timeInCountdown < TIME_ALLOWED)
		{
			if(!m_Paused && !NMenuManager.Manager.m_MenuNotEnoughGems.IsPanelShowing())
			{
				timeInCountdown += Time.deltaTime;
				
				//and the hand
				float fill = 1.01f - (timeInCountdown/TIME_ALLOWED);
				CountdownTimerSpriteMat.SetFloat("_Cutoff", fill);
					
				CountdownHand.transform.localRotation = Quaternion.Euler(new Vector3(0,0,(fill * 360) - 90));
				
				ScaleParent.SetActive(true);
			}
			
			yield return new WaitForEndOfFrame ();	
		}
	
	}

    IEnumerator CountdownMenu()
    {
		timeInCountdown = 0;
		bool stoppedSound = false;
    	while(timeInCountdown < TIME_ALLOWED)
        {
            if (!m_Paused  && !NMenuManager.Manager.m_MenuNotEnoughGems.IsPanelShowing()
            	&& !AVMsgBox.IsShowingDialog())
            {
            	// Restarts the timer sound that the branch below stopped when a gems panel or
            	// dialog covered the menu.
            	if(stoppedSound && IsPanelShowing() && canPlayAudio)
				{
					GameAudioController.PlayGameOverTimer();
            		stoppedSound = false;
				}
				
				timeInCountdown += Time.deltaTime;
				
				//and the hand
				float fill = 1.01f - (timeInCountdown/TIME_ALLOWED);
				CountdownTimerSpriteMat.SetFloat("_Cutoff", fill);
					
				CountdownHand.transform.localRotation = Quaternion.Euler(new Vector3(0,0,(fill * 360) - 90));
				
				ScaleParent.SetActive(true);
            }
			else if((NMenuManager.Manager.m_MenuNotEnoughGems.IsPanelShowing() || AVMsgBox.IsShowingDialog()) )
			{
				GameAudioController.StopGameOverTimer();
				stoppedSound = true;
				// Hides the clock while another panel or dialog is on top, and its time does not
				// advance.
				ScaleParent.SetActive(false);
			}
			
            yield return new WaitForEndOfFrame();
        }
		
		// Skipped when a revive already cleared m_Showing.
		if(m_Showing)
			BackButtonOnClick();
    }

    IEnumerator AnimatedHide(Action finishAction)
    {
		canPlayAudio = false;
		GameAudioController.StopGameOverTimer();
		
        m_Animating = true;
        // Runs the finish action at once; there is no hide tween here.
        finishAction.Invoke();
        m_Animating = false;
		yield break;
    }

    void BackButtonOnClick()
    {
        if (!m_Animating)
        {
			// Stops the countdown and any pending gem-purchase wait so neither can revive after
			// the exit.
			StopAllCoroutines();
			
            m_Showing = false;

            GameAudioController.PlayMenuBack();
            StartCoroutine(AnimatedHide(delegate { NMenuManager.Manager.PopMenu(); m_GamePlayer.SendToDeathMenu(); }));
        }
    }

    public override void OnBackButtonPressed()
    {
        BackButtonOnClick();
    }

    void VideoWatched(string zone)
    {
        // Only prefixes matching the resurrection video zone set the flag.
        if (zone.StartsWith(GameConstants.VideoStringRessurection))
        {
            GameData.WatchingVid = true;
        }
    }

    IEnumerator ResumeGame()
    {
        yield return new WaitForEndOfFrame();
        NMenuManager.Manager.ResumeGame();
    }
}
