/*
 * Drives the in-run heads-up display: score and coin counters, the glide meter, timed powerup
 * slots, a queue of drop-down notifications, the pause and resume countdown, and tutorial hints
 * chosen from the name of the tile the player is on. Unity calls Update every frame; it ticks the
 * powerup slots, resizes the score bars, refreshes the score text and picks the tutorial hint.
 * Other gameplay code calls the public methods to report powerups, taps and state changes. All of
 * these read and write the shared static GameData and PlayerData, and the nested PowerupFill slots
 * also share a static list that fixes their on-screen order. Show chooses between the powerup
 * buttons and the pause button: the powerup buttons appear early in a run and are swapped for the
 * pause button once 20 distance is covered.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MenuPlay : IMenu
{
	private const float POSITION_TWEEN_TIME = 0.5f;
	private const float ACHIEVEMENT_HOLD_TIME = 3f;
	private const bool ALLOWING_NIL_FACEBOOK_SCORES = false;
	
	public GameObject MaxBoostText;
	/// <summary>
	/// Bar height saved on the last non-flying update; while flying it is the starting height that
	/// drains as glide time runs out.
	/// </summary>
	private float currentGliderBarY;
	public GameObject FireEffect;
	/// <summary>
	/// Height the fire effect rises above its base at full glide power, so a power of 0.5 gives a
	/// height of 0.75.
	/// </summary>
	private float GLIDER_BAR_MAX_Y = 1.5f;
	private float gliderBarY;
	/// <summary>
	/// Total glide seconds the current charge is worth, set while not flying and used as the
	/// divisor while flying.
	/// </summary>
	private float timeTick;
	/// <summary>
	/// Local Y of the fire effect when the meter is empty; gliderBarY is added on top of it.
	/// </summary>
	private float initGliderY = -1.445f;
	public GameObject tutorial;
	public tk2dTextMesh tutorialText;
	public GameObject TutorialLeftArrow;
	public GameObject TutorialRightArrow;
	public GameObject TutorialDownArrow;
	public GameObject TutorialUpArrow;
	public GameObject FingerTap;
	/// <summary>
	/// Makes ShowGliderTutorial act only once until HideGliderTutorial or Reset clears it.
	/// </summary>
	private bool startedShowGlide;
	public int numberPowerupActive;
	public ScalingScoreBar ScalingScore;
	public ScalingScoreBar CoinScore;
	public PowerupFill[] PowerupFills;
	public GameObject NotificationObject;
	public tk2dTextMesh NotificationTitle;
	/// <summary>
	/// Seconds the end-of-tutorial banner takes over Update; it only counts down while the player
	/// is on a TutorialEnd cell.
	/// </summary>
	private float endTutorialTime = 2f;
	public tk2dTextMesh WordBlack;
	public tk2dTextMesh WordWhite;
	public GameObject GliderBarObject;
	public tk2dSlicedSprite GliderBarFill;
	public tk2dTextMesh GliderBarLabel;
	public tk2dUIItem PauseButton;
	public tk2dTextMesh ResumeLabel;
	public tk2dTextMesh ResumeCountdownLabel;
	public tk2dTextMesh ScoreText;
	public tk2dTextMesh CoinText;
	public tk2dTextMesh ScoreMultiplierText;
	private GamePlayer m_PlayerObject;
	
	//Powerups
	private tk2dTextMesh SuperBoostAmount;
	private tk2dTextMesh DeathRocketAmount;

	private Vector3 NotificationDropDownPos = new Vector3(0, -0.12f, 0.2f);
	private Vector3 OrigNotificationPos = new Vector3(0, 0.3f, 0.2f);
	
	/// <summary>
	/// First-in, first-out queue: the head entry is shown and removed, and later entries wait for
	/// the current drop-down to finish.
	/// </summary>
	private List<Notification> notificationQueue = new List<Notification>();
	
	/// <summary>
	/// True while a drop-down chain is running, so new notifications are only queued and a second
	/// chain never starts.
	/// </summary>
	private bool currentlyShowingNotification;
	
	public GameObject TapGliderCenter;
	public GameObject TapGliderSide;
	
	public GameObject TiltGliderCenter;
	public GameObject TiltGliderSide;
	
	public Powerup Powerup1;
	public Powerup Powerup2;
	
	private Vector3 BottomRightButton1Pos = new Vector3(-0.22f, 0.09f, 1f);
	private Vector3 BottomRightButton2Pos = new Vector3(-0.22f, 0.35f, 1f);
	
	/// <summary>
	/// Start runs Setup on every slot, and Setup also zeroes the shared NumberActive count.
	/// </summary>
	void Start()
	{
	    PauseButton.OnClick += PauseButtonOnClick;
		m_PlayerObject = FindObjectOfType(typeof(GamePlayer)) as GamePlayer;
		for(int i = 0; i < PowerupFills.Length; i++)
		{
			PowerupFills[i].Setup();
		}
	}
	
	public void Reset()
	{
		startedShowGlide = false;
	}
	
	void OnApplicationFocus(bool focus)
	{
	}

    //Ticks each powerup to refresh its info
	public void UpdatePowerups()
	{
		for(int i = 0; i < PowerupFills.Length; i++)
		{
			PowerupFills[i].Update();
		}
	}
	
	/// <summary>
	/// EndAnim speeds the slot's clip up so it finishes at once; the completion callback then frees
	/// the slot, or starts the helmet pulse.
	/// </summary>
	public void DeactivatePowerup(PowerUpType type)
	{
		for(int i = 0; i < PowerupFills.Length; i++)
		{
			if(PowerupFills[i].Active && PowerupFills[i].GetPowerupType() == type)
			{
				PowerupFills[i].EndAnim();
			}
		}
	}
	
	/// <summary>
	/// If the type is already on screen, its timer restarts with the new length. Otherwise the
	/// first inactive slot is claimed. If every slot is busy, nothing is shown.
	/// </summary>
	public void ActivatePowerup(PowerUpType type, float length)
	{
		bool alreadyShowing = false;
		
		for(int i = 0; i < PowerupFills.Length; i++)
		{
			if(PowerupFills[i].Active && PowerupFills[i].GetPowerupType() == type) //if we already have this powerup showing the length should get reset
			{
				PowerupFills[i].ResetAnim(length);
				alreadyShowing = true;
			}
		}
		
		if(!alreadyShowing)
		{
			for(int i = 0; i < PowerupFills.Length; i++)
			{
				if(!PowerupFills[i].Active)
				{
					PowerupFills[i].StartAnimation(length, type);
					// Pushing i to the end stops the loop, so only one free slot is claimed.
					i = PowerupFills.Length;
				}
			}
		}
	}
	
	/// <summary>
	/// Opens the pause menu only while the player is alive and the game is Playing, so a second
	/// press during a pause or after death does nothing.
	/// </summary>
	void PauseButtonOnClick()
	{
	    if(m_PlayerObject.currentPlayerState != PlayerState.Dead && GameData.GameState == GameState.Playing)
	    {
			NMenuManager.Manager.DisplayPauseMenu ();
	    }
	}
	
	/// <summary>
	/// Spends one super boost only when one is in stock and none is already running, so repeated
	/// taps during a boost don't use up stock. Mission progress is recorded before the count drops.
	/// </summary>
	void SuperBoostButtonOnClick()
	{
		if(GameData.SuperBoostQuantity > 0 && !GameData.IsSuperBoosting)
		{
			Mission.AddProgressToMissions(MissionType.PurchaseAndUseSuperBoost,1);
			GameData.SuperBoostQuantity--;
			GameData.IsSuperBoosting = true;
			GameData.SpawnBoostTiles = true;
			if(SuperBoostAmount != null) {
				SuperBoostAmount.text = string.Empty + GameData.SuperBoostQuantity;
			}
		}
	}
	
	/// <summary>
	/// Same pattern as super boost: one rocket is spent only when one is in stock and no rocket is
	/// already pending.
	/// </summary>
	void DeathRocketButtonOnClick()
	{
		if(GameData.DeathRocketQuantity > 0 && !GameData.ShouldDeathRocket)
		{
			Mission.AddProgressToMissions(MissionType.PurchaseAndUseDeathRocket,1);
			GameData.DeathRocketQuantity--;
			GameData.ShouldDeathRocket = true;
			if(DeathRocketAmount != null) {
				DeathRocketAmount.text = string.Empty + GameData.DeathRocketQuantity;
			}
		}
	}
	
	/// <summary>
	/// The hardware back button goes through the same guard as the on-screen pause button.
	/// </summary>
	public override void OnBackButtonPressed()
	{
		PauseButtonOnClick();
	}

	/// <summary>
	/// Counts down 3, 2, 1 with 0.7 seconds per step, about 2.1 seconds in all. Each digit starts
	/// at triple size and shrinks to normal over 0.6 seconds. GameState turns back to Playing only
	/// at the end, so play stays frozen during the count.
	/// </summary>
	public IEnumerator WaitForPauseResume()
	{
	    PauseButton.gameObject.SetActive(false);
	    ResumeLabel.gameObject.SetActive(true);
	    ResumeCountdownLabel.gameObject.SetActive(true);
	    ResumeCountdownLabel.text = "3";
		GameAudioController.PlayCountdown();
	    ResumeCountdownLabel.transform.localScale = new Vector3(3,3,3);
		AVUtility.TweenScaleEaseInOut(ResumeCountdownLabel.transform.gameObject, 0.6f, Vector3.one);
		yield return new WaitForSeconds(0.7f);
		ResumeCountdownLabel.text = "2";
		GameAudioController.PlayCountdown();
		ResumeCountdownLabel.transform.localScale = new Vector3(3,3,3);
		AVUtility.TweenScaleEaseInOut(ResumeCountdownLabel.transform.gameObject, 0.6f, Vector3.one);
		yield return new WaitForSeconds(0.7f);
		ResumeCountdownLabel.text = "1";
		GameAudioController.PlayCountdown();
		ResumeCountdownLabel.transform.localScale = new Vector3(3,3,3);
		AVUtility.TweenScaleEaseInOut(ResumeCountdownLabel.transform.gameObject, 0.6f, Vector3.one);
		yield return new WaitForSeconds(0.7f);
		GameAudioController.PlayCountdownGo();
	    ResumeLabel.gameObject.SetActive(false);
	    ResumeCountdownLabel.gameObject.SetActive(false);
		// Below 20 distance with the tutorial not finished, neither branch runs, so the pause
		// button hidden at the start of this method stays hidden.
		if(GameData.DistanceThisRun >= 20) //if we already have played through the first bit we want to stop the powerups being shown again in the same run.
		{
			ShowPause();
		}
		else if(PlayerData.CompletedTutorial)
		{
			ShowPowerups();
		}
	    GameData.GameState = GameState.Playing;
		AudioManager.Manager.ResumeAll();
	    csGranRun.Instance.PauseObstacleAudio(false);
	}
	
	/// <summary>
	/// Queues a word-of-the-day entry with an empty title: the current word goes in the black text
	/// and the progress in the white text, both in upper case.
	/// </summary>
	public void DisplayLetterNotification()
	{
		notificationQueue.Add(new Notification{Title = string.Empty, Description = string.Empty, WordOfTheDayBlack = DailyTaskManager.Manager.GetCurrentWord().ToUpper(), WordOfTheDayWhite = DailyTaskManager.Manager.GetCurrentProgress().ToUpper()});
		
		//if we are not currently showing a notification, time to start
		if(!currentlyShowingNotification)
		{
			ShowDropDown();
		}
	}
	
	/// <summary>
	/// Queues a titled entry with both word texts empty, so only the title text shows when it drops
	/// down.
	/// </summary>
	public void ShowNotification(string title, string description)
	{
		notificationQueue.Add(new Notification{Title = title, Description = description, WordOfTheDayBlack = string.Empty, WordOfTheDayWhite = string.Empty});
		
		//if we are not currently showing a notification, time to start
		if(!currentlyShowingNotification)
		{
			ShowDropDown();
		}
	}
	
	/// <summary>
	/// The coroutine's completion callback calls this method again, so the queue drains one entry
	/// at a time. The chain ends when the coroutine finds the queue empty.
	/// </summary>
	private void ShowDropDown()
	{
		StartCoroutine(DropDownNotification(() =>
		{
			ShowDropDown();
		}));
	}
	
	/// <summary>
	/// For each entry the panel drops down, holds for 3 seconds, rises over 0.8 seconds and then
	/// hands control back to ShowDropDown.
	/// </summary>
	private IEnumerator DropDownNotification(Action finishAction)
	{
		if(notificationQueue.Count > 0)
		{
			currentlyShowingNotification = true;
			NotificationTitle.text = notificationQueue[0].Title;
			WordBlack.text = notificationQueue[0].WordOfTheDayBlack;
			WordWhite.text = notificationQueue[0].WordOfTheDayWhite;
			
			// Moves the black word left by half its estimated width so that it is centred; a word
			// whose bounds have extents.x of 0.4 starts at x = -0.4. The white word is placed in
			// the same spot so the progress text lines up over it.
			WordBlack.transform.localPosition = new Vector3(-WordBlack.GetEstimatedMeshBoundsForString(notificationQueue[0].WordOfTheDayBlack).extents.x, WordBlack.transform.localPosition.y, WordBlack.transform.localPosition.z);
			WordWhite.transform.localPosition = WordBlack.transform.localPosition;
			
			// The entry is removed before the waits, so anything queued during the display lines
			// up behind it.
			notificationQueue.RemoveAt(0);
			AVUtility.TweenPositionEaseInOut(NotificationObject, TWEEN_POSITION_TIME, NotificationDropDownPos);
			yield return new WaitForSeconds(3f);
			AVUtility.TweenPositionEaseInOut(NotificationObject, TWEEN_POSITION_TIME, OrigNotificationPos);
			yield return new WaitForSeconds(.8f);
			//we are done, call this again in case we have more
			finishAction();
		}
		else
		{
			// The flag is cleared only here, when the queue is found empty, which is what allows
			// the next ShowNotification call to start a new chain.
			currentlyShowingNotification = false;
		}
	}
	
	/// <summary>
	/// Puts the panel back in its raised position and empties the queue, hides every glide and hill
	/// hint, and refreshes the coin, glide and multiplier displays. While Playing, it then picks
	/// the pause button or the powerup buttons by distance.
	/// </summary>
	public override void Show()
	{
		base.Show ();

		NotificationObject.transform.localPosition = OrigNotificationPos;
		notificationQueue.Clear();
		currentlyShowingNotification = false;
		
		TapGliderCenter.SetActive(false);
		TapGliderSide.SetActive(false);
		TiltGliderSide.SetActive(false);
		TiltGliderCenter.SetActive(false);
		
		UpdateCoinDisplay();
		// With a Running state during play, this also resets GliderPower to 0.
		UpdateGliderDisplay(PlayerState.Running, 0);
		
		HideGliderMeter();
		UpdateMultiplier();
		
		if(GameData.GameState == GameState.Playing)
		{
		    if(GameData.DistanceThisRun >= 20) //if we already have played through the first bit we want to stop the powerups being shown again in the same run.
			{
				ShowPause();
			}
			else
			{
				ShowPowerups();
			}
			
			if(!PlayerData.CompletedTutorial)
			{
				// ShowPowerups has already hidden the pause button, so before the tutorial is
				// finished neither control shows.
				Powerup1.PowerupButtonObject.SetActive(false);
				Powerup2.PowerupButtonObject.SetActive(false);
			}
		}
		
		ResumeLabel.gameObject.SetActive(false);
	    ResumeCountdownLabel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Both slots start hidden. If the player has both powerups, slot 1 gets super boost and slot 2
	/// gets death rocket. If only one is in stock, it goes in slot 1. If neither is, both stay
	/// hidden. Visible buttons grow from zero to full size over 0.5 seconds.
	/// </summary>
	private void ShowPowerupButtons()
	{
		Powerup1.PowerupButtonObject.SetActive(false);
		Powerup2.PowerupButtonObject.SetActive(false);
			
		//super boost and death rocket		
		if(GameData.DeathRocketQuantity > 0 && GameData.SuperBoostQuantity > 0)
		{
		    // These references let the click handlers update the label of the slot that actually
		    // holds each powerup.
		    SuperBoostAmount = Powerup1.PowerupAmount;
			DeathRocketAmount = Powerup2.PowerupAmount;
			
			Powerup1.DeathRocket.gameObject.SetActive(false);
     		Powerup1.SuperBoost.gameObject.SetActive(true);
			
			Powerup2.DeathRocket.gameObject.SetActive(true);
     		Powerup2.SuperBoost.gameObject.SetActive(false);
			
			// Every handler is removed from both buttons before one is added, so calling this more
			// than once never stacks handlers; removing a delegate that isn't subscribed does
			// nothing in C#.
			Powerup1.PowerupButton.OnClick -= SuperBoostButtonOnClick;
			Powerup1.PowerupButton.OnClick -= DeathRocketButtonOnClick;
			
			Powerup2.PowerupButton.OnClick -= SuperBoostButtonOnClick;
			Powerup2.PowerupButton.OnClick -= DeathRocketButtonOnClick;

			Powerup1.PowerupButton.OnClick += SuperBoostButtonOnClick;
			Powerup2.PowerupButton.OnClick += DeathRocketButtonOnClick;
			
			Powerup1.PowerupAmount.text = string.Empty + GameData.SuperBoostQuantity;
			Powerup2.PowerupAmount.text = string.Empty + GameData.DeathRocketQuantity;
			
			Powerup1.PowerupButtonObject.SetActive(true);
			Powerup2.PowerupButtonObject.SetActive(true);
			
			Powerup1.PowerupButtonObject.transform.localScale = Vector3.zero;
			Powerup2.PowerupButtonObject.transform.localScale = Vector3.zero;
			
			AVUtility.TweenScaleEaseInOut(Powerup1.PowerupButtonObject, 0.5f, Vector3.one);
			AVUtility.TweenScaleEaseInOut(Powerup2.PowerupButtonObject, 0.5f, Vector3.one);
		}
		else if(GameData.DeathRocketQuantity > 0)
		{
			Powerup1.PowerupButton.OnClick -= SuperBoostButtonOnClick;
			Powerup1.PowerupButton.OnClick -= DeathRocketButtonOnClick;
			
			Powerup2.PowerupButton.OnClick -= SuperBoostButtonOnClick;
			Powerup2.PowerupButton.OnClick -= DeathRocketButtonOnClick;

			Powerup1.PowerupButton.OnClick += DeathRocketButtonOnClick;
			
			DeathRocketAmount = Powerup1.PowerupAmount;
			Powerup1.DeathRocket.gameObject.SetActive(true);
     		Powerup1.SuperBoost.gameObject.SetActive(false);
			Powerup1.PowerupAmount.text = string.Empty + GameData.DeathRocketQuantity;
			
			Powerup1.PowerupButtonObject.SetActive(true);
			Powerup1.PowerupButtonObject.transform.localScale = Vector3.zero;
			
			AVUtility.TweenScaleEaseInOut(Powerup1.PowerupButtonObject, 0.5f, Vector3.one);
		}
		else if(GameData.SuperBoostQuantity > 0)
		{
			Powerup1.PowerupButton.OnClick -= SuperBoostButtonOnClick;
			Powerup1.PowerupButton.OnClick -= DeathRocketButtonOnClick;
			
			Powerup2.PowerupButton.OnClick -= SuperBoostButtonOnClick;
			Powerup2.PowerupButton.OnClick -= DeathRocketButtonOnClick;
			
			Powerup1.PowerupButton.OnClick += SuperBoostButtonOnClick;
			
			Powerup1.DeathRocket.gameObject.SetActive(false);
     		Powerup1.SuperBoost.gameObject.SetActive(true);
			Powerup1.PowerupAmount.text = string.Empty + GameData.SuperBoostQuantity;
			SuperBoostAmount = Powerup1.PowerupAmount;
			
			Powerup1.PowerupButtonObject.SetActive(true);
			Powerup1.PowerupButtonObject.transform.localScale = Vector3.zero;
			
			AVUtility.TweenScaleEaseInOut(Powerup1.PowerupButtonObject, 0.5f, Vector3.one);
		}
	}
	
	/// <summary>
	/// Shrinks both buttons over 0.5 seconds and deactivates them only after the same wait, so the
	/// shrink is seen.
	/// </summary>
	private IEnumerator HidePowerupButtons()
	{
		AVUtility.TweenScaleEaseInOut(Powerup1.PowerupButtonObject, 0.5f, Vector3.zero);
		AVUtility.TweenScaleEaseInOut(Powerup2.PowerupButtonObject, 0.5f, Vector3.zero);
		yield return new WaitForSeconds(0.5f);
		Powerup1.PowerupButtonObject.SetActive(false);
		Powerup2.PowerupButtonObject.SetActive(false);
	}
	
	public bool PowerupsActive()
	{
		return Powerup1.PowerupButtonObject.activeInHierarchy || Powerup2.PowerupButtonObject.activeInHierarchy;
	}
	
	public override void Hide()
	{
		base.Hide();

	}
	
	/// <summary>
	/// Acts only while the pause button is hidden, so the hide coroutine starts once per switch
	/// from powerups to pause.
	/// </summary>
	public void ShowPause()
	{
		if(!PauseButton.gameObject.activeInHierarchy)
		{
			PauseButton.gameObject.SetActive(true);
			StartCoroutine(HidePowerupButtons());
		}
	}
	
	private void ShowPowerups()
	{
		PauseButton.gameObject.SetActive(false);
		ShowPowerupButtons();
	}
	
	/// <summary>
	/// The first call after a reset shows the side tilt hint if the player has glided before.
	/// Otherwise it shows the centre hint at 0.8 scale and starts a timer that hides it. The flag
	/// is set in both cases.
	/// </summary>
	public void ShowGliderTutorial()
	{
		if(!startedShowGlide)
		{
			if(PlayerData.Glided)
			{
				TiltGliderCenter.SetActive(false);
				TiltGliderSide.SetActive(true);
			}
			else
			{
				TiltGliderCenter.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
				TiltGliderCenter.SetActive(true);
				TiltGliderSide.SetActive(false);
				StartCoroutine(HideGliderTut());
			}
			startedShowGlide = true;
			
		}
	}
	
	public void ShowDeathRocketTilt()
	{
			TiltGliderCenter.SetActive(false);
			TiltGliderSide.SetActive(true);
	}
	
	/// <summary>
	/// Waits at least 3 seconds of unpaused time, and keeps waiting while the player's cell or the
	/// next cell is a Broken_Bridge. It then shrinks the centre hint to zero over 0.3 seconds. If
	/// the game leaves both Playing and Pause, the coroutine quits without hiding the hint.
	/// </summary>
	private IEnumerator HideGliderTut()
	{	
		float timeToWait = 3f;
		float t = 0;
		while(t < timeToWait || (GameData.PlayerCurrentCell.CellType == enCellType.Broken_Bridge || GameData.PlayerCurrentCell.GetNextCell().CellType == enCellType.Broken_Bridge))
		{
			// Time spent paused doesn't count toward the 3 seconds.
			if(GameData.GameState != GameState.Pause)
			{
				t+= Time.deltaTime;
			}
			if(GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause)
			{
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
		
		TweenScale scaleTween = TweenScale.Begin(TiltGliderCenter, 0.3f, Vector3.zero);
		scaleTween.method = UITweener.Method.EaseInOut;
	}
	
	/// <summary>
	/// Clears the once-only flag so the next ShowGliderTutorial shows a hint again.
	/// </summary>
	public void HideGliderTutorial()
	{
		startedShowGlide = false;
		TiltGliderCenter.SetActive(false);
		TiltGliderSide.SetActive(false);
	}
	
	public void HideDeathRocketTilt()
	{
		TiltGliderCenter.SetActive(false);
		TiltGliderSide.SetActive(false);
	}
	
	public void HideHillTutorial()
	{
		TapGliderCenter.SetActive(false);
		TapGliderSide.SetActive(false);
	}
	
	/// <summary>
	/// Players who have never been on a hill get the centre tap hint; others get the side hint.
	/// </summary>
	public void ShowHillTutorial()
	{
		if(PlayerData.BeenOnHill)
		{
			TapGliderCenter.SetActive(false);
			TapGliderSide.SetActive(true);
		}
		else
		{
			TapGliderCenter.SetActive(true);
			TapGliderSide.SetActive(false);
		}
	}
	
	public void UpdateCoinDisplay()
	{
		// "N0" adds group separators for the current culture, so 12345 shows as "12,345" in
		// English cultures.
		CoinText.text = GameData.CoinsCollectedOnRun.ToString("N0");
	}
	
	public void UpdateMultiplier()
	{
		ScoreMultiplierText.text = "x" + GameData.ScoreMultiplier;
	}
	
	/// <summary>
	/// Each tap adds 0.0625, so 16 taps fill an empty meter if there is no decay. A tap made just
	/// below full can push power above 1; UpdateGliderBar clamps it back to 1.
	/// </summary>
	public void TapGlider(PlayerState currentState)
	{
		//check to see if the meter is visible first, we can only add to it if it is
		if(GliderBarObject.activeInHierarchy && currentState != PlayerState.Flying && GameData.GameState == GameState.Playing && !GameData.IsPaused && GameData.GliderPower < 1f)
		{			
			GameData.GliderPower += 0.0625f;
		}
	}
	
	public void UpdateGliderDisplay(PlayerState currentState, float timeRemaining)
	{		
		GliderBarLabel.text = "TAP TO GET MORE GLIDE!";
		UpdateGliderBar(currentState, timeRemaining);
	}
	
	/// <summary>
	/// Called repeatedly by gameplay code. When not flying, power drains at 0.1 per second while
	/// below 1, so a full meter holds and half a meter empties in 5 seconds. When flying, the bar
	/// shrinks in step with the glide time left.
	/// </summary>
	public void UpdateGliderBar(PlayerState currentState, float timeRemaining)
	{
		if(currentState != PlayerState.Flying && GameData.GameState == GameState.Playing && !GameData.IsPaused)
		{
			//slowly reduce Glide Meter
			if(GameData.GliderPower < 1f)
			{
				GameData.GliderPower -= Time.deltaTime * 0.10f;
			}
			
			// Maps power to bar height; for example 0.4 × 1.5 gives 0.6.
			gliderBarY = GLIDER_BAR_MAX_Y * GameData.GliderPower;
			
			//chceck to see if we've dropped to 0, and make sure the player can no longer Glide
			if(GameData.GliderPower <= 0)
			{
				MaxBoostText.SetActive(false);
				gliderBarY = 0;
				GameData.GliderPower = 0;
			}
			//check to see if we've reached full power and let the player Glide
			else if (GameData.GliderPower >= 1)
			{
				MaxBoostText.SetActive(true);
				gliderBarY = GLIDER_BAR_MAX_Y;
				GameData.GliderPower = 1;
			}
			else
			{
				//player could have used Helmet, or finishing from a glide
				MaxBoostText.SetActive(false);
			}
			
			float tweenY = Mathf.Lerp(FireEffect.transform.localPosition.y, gliderBarY, 0.3f);
			// Glide seconds for this charge: the length for the current glider level scaled by
			// power, plus a base amount.
			timeTick = PlayerData.GliderLengths[GameData.GliderLevel] * GameData.GliderPower + GameData.BaseGlider;
			currentGliderBarY = gliderBarY;
		}
		else if(currentState == PlayerState.Flying && GameData.GameState == GameState.Playing && !GameData.IsPaused)
		{
			MaxBoostText.SetActive(false);
			// The bar shrinks in proportion to the time left; a saved bar of 1.5 with 6 seconds
			// total and 3 seconds left gives 0.75.
			gliderBarY = currentGliderBarY / (timeTick) * timeRemaining;
			
		}
		// The first branch has already run for Running this frame, so the bar shows that frame's
		// height and then power is zeroed. The meter can only build up in states other than
		// Running and Flying.
		if(currentState == PlayerState.Running && !GameData.IsPaused && GameData.GameState == GameState.Playing)
		{
			GameData.GliderPower = 0f;
		}
		// The fire effect sits at the base plus the bar height: -1.445 when empty and 0.055 when
		// full.
		FireEffect.transform.localPosition = new Vector3(FireEffect.transform.localPosition.x, initGliderY + gliderBarY, FireEffect.transform.localPosition.z);
	}
	
	public void ShowGliderMeter()
	{
		if(!GliderBarObject.activeInHierarchy)
		{
			GliderBarObject.SetActive(true);
		}
	}
	
	public void HideGliderMeter()
	{
		GliderBarObject.SetActive(false);
	}
	
	public void HidePauseButton()
	{
		PauseButton.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Runs every frame: ticks the powerup slots, resizes both bars to fit their text and writes
	/// the score.
	/// </summary>
	void Update()
	{
		UpdatePowerups();
		ScalingScore.ScaleIt();
		CoinScore.ScaleIt();
		ScoreText.text = GameData.ScoreThisRun.ToString("N0");
		
		// While a message box is open this tries to pause every frame; the guard in
		// PauseButtonOnClick lets it take effect only while Playing.
		if(AVMsgBox.IsShowingDialog())
		{
			PauseButtonOnClick();
		}
		
		// On the tutorial end cell the banner replaces all tile hints until endTutorialTime runs
		// out, and the early return skips the per-tile logic.
		bool reachedTutorialEnd = GameData.PlayerCurrentCell != null && GameData.PlayerCurrentCell.CellType == enCellType.TutorialEnd && endTutorialTime > 0f;
		if(reachedTutorialEnd)
		{
			tutorial.SetActive(true);
			TutorialLeftArrow.SetActive(false);
			TutorialRightArrow.SetActive(false);
			TutorialUpArrow.SetActive(false);
			TutorialDownArrow.SetActive(false);
			FingerTap.SetActive(false);
			tutorialText.text = "Totally Rad!";
			endTutorialTime -= Time.deltaTime;
			return;
		}
		
		// The overlay stays hidden unless the current tile's name begins with "Tutorial".
		tutorial.SetActive(false);
		if(GameData.PlayerCurrentCell == null || GameData.PlayerCurrentCell.TileDefinition == null)
		{
			return;
		}
		
		string tileName = GameData.PlayerCurrentCell.TileDefinition.Name;
		if(tileName == null || !tileName.StartsWith("Tutorial"))
		{
			return;
		}
		
		tutorial.SetActive(true);
		TutorialLeftArrow.SetActive(false);
		TutorialRightArrow.SetActive(false);
		TutorialUpArrow.SetActive(false);
		TutorialDownArrow.SetActive(false);
		FingerTap.SetActive(false);
		
		//pick the hint and the helper graphic for the tutorial tile we are on
		string hint = "Totally Rad!";
		GameObject helper = null;
		if(tileName.EndsWith("Introduction"))
		{
			hint = "Bike Time!";
		}
		else if(tileName.EndsWith("Swipe Left"))
		{
			hint = "Swipe Left!";
			helper = TutorialLeftArrow;
		}
		else if(tileName.EndsWith("Swipe Right"))
		{
			hint = "Swipe Right!";
			helper = TutorialRightArrow;
		}
		else if(tileName.EndsWith("Jumping"))
		{
			hint = "Swipe Up To Jump!";
			helper = TutorialUpArrow;
		}
		else if(tileName.EndsWith("Jumping 2"))
		{
			hint = "Swipe Up To Grind!";
			helper = TutorialUpArrow;
		}
		else if(tileName.EndsWith("Swipe Left 2"))
		{
			hint = "Swipe Left!";
			helper = TutorialLeftArrow;
		}
		else if(tileName.EndsWith("Sliding") || tileName.EndsWith("Sliding 2"))
		{
			hint = "Swipe Down To Slide!";
			helper = TutorialDownArrow;
		}
		else if(tileName.EndsWith("Coins"))
		{
			hint = "Collect Coins!";
		}
		else if(tileName.EndsWith("DoubleTap"))
		{
			hint = "Double Tap For A Hover!";
			helper = FingerTap;
		}
		else if(tileName.EndsWith("End"))
		{
			hint = "Totally Rad!";
		}
		else if(tileName.EndsWith("Grind"))
		{
			hint = string.Empty;
		}
		
		// All helpers were turned off above, so at most one shows.
		if(helper != null)
		{
			helper.SetActive(true);
		}
		tutorialText.text = hint;
	}
	
	/// <summary>
	/// Fits a three-part bar to its text: each character adds one unit to the centre scale on top
	/// of 1.66, so "12,345" (6 characters) gives 7.66. The left cap is then placed one full centre
	/// width (twice its extents) to the left of the centre's position.
	/// </summary>
	[Serializable]
	public class ScalingScoreBar
	{
		public tk2dSprite BarLeft;
		public tk2dSprite BarRight;
		public tk2dSprite BarCenter;
		public tk2dTextMesh Score;
		
		public void ScaleIt()
		{
			BarCenter.scale = new Vector3(1.66f + (1f * Score.text.Length), BarCenter.scale.y, BarCenter.scale.z);
			BarLeft.transform.position = new Vector3(BarCenter.transform.position.x - BarCenter.GetBounds().extents.x * 2f, BarLeft.transform.position.y, BarLeft.transform.position.z);
		}
	}
	
	/// <summary>
	/// One on-screen powerup timer. It plays a sprite clip whose frame rate is chosen so the clip
	/// lasts as long as the powerup. The static count and list are shared by every slot, and a
	/// slot's index in the list sets its position.
	/// </summary>
	[Serializable]
	public class PowerupFill
	{
		/// <summary>
		/// Used to place a newly started slot; it goes down by one whenever a slot frees itself.
		/// </summary>
		public static int NumberActive = 0;
		public int Pos;
		/// <summary>
		/// Display order of running slots; index n sits 0.3 × n to the right of startPos.
		/// </summary>
		public static List<PowerupFill> ActivePowerups = new List<PowerupFill>();
		
		public tk2dSpriteAnimator Animator;
		public tk2dSprite BackgroundSprite;
		public tk2dSprite HelmetSprite;
		public tk2dSprite AmountHolderSprite;
		public tk2dTextMesh HelmetAmount;
		public GameObject Holder;
		
		public GameObject Magnet;
		public GameObject DoubleJump;
		public GameObject ScoreMutliplier;
		public GameObject Helmet;
		
		public bool Active;
		
		//Helmet Only
		public bool Pulse;
		public bool PulseUp;		
		public float PulseTime;
	
		private Vector3 leftOffset = new Vector3(-0.3f, 0, 0);
		private Vector3 startPos = new Vector3(0.166f, 0.171f, 1f);
		
		private int currentPos = 0;
		
		private PowerUpType currentPowerupType;

		
		
		/// <summary>
		/// While active, the clip pauses outside Playing and resumes in Playing. When an earlier
		/// slot leaves the list, this slot's index drops and it slides to its new position over 0.4
		/// seconds. Index 2, for example, is at x = 0.166 + 0.6 = 0.766.
		/// </summary>
		public void Update()
		{
			if(Active)
			{
				if(GameData.GameState != GameState.Playing)
				{
					Animator.Pause();
				}
				else
				{
					if(Animator.Paused)
					{
						Animator.Resume();
					}
					if(currentPos != ActivePowerups.IndexOf(this))
					{
						currentPos = ActivePowerups.IndexOf(this);
						AVUtility.TweenPositionEaseInOut(Holder, 0.4f, startPos - leftOffset * currentPos);
					}
				}
			}
			
			// The helmet pulse blocks helmet use for 5 seconds of play time. Alpha eases toward 0
			// until it is at or below 0.1, then toward 0.8 until it reaches 0.7, and repeats.
			if(Pulse)
			{
				GameData.CanUseHelmet = false;
				if(PulseTime < 5)
				{
					if(GameData.GameState == GameState.Playing)
					{
						PulseTime += Time.deltaTime;
					}
					if(!PulseUp)
					{
						// Lerping by deltaTime × 3 moves about 5 percent of the remaining gap per
						// frame at 60 fps, which gives an easing fade.
						BackgroundSprite.color = Color.Lerp(BackgroundSprite.color, new Color(BackgroundSprite.color.r, BackgroundSprite.color.g, BackgroundSprite.color.b, 0), Time.deltaTime * 3f);
						HelmetSprite.color = Color.Lerp(HelmetSprite.color, new Color(HelmetSprite.color.r, HelmetSprite.color.g, HelmetSprite.color.b, 0), Time.deltaTime * 3f);
						AmountHolderSprite.color = Color.Lerp(AmountHolderSprite.color, new Color(AmountHolderSprite.color.r, AmountHolderSprite.color.g, AmountHolderSprite.color.b, 0), Time.deltaTime * 3f);
						HelmetAmount.color = Color.Lerp(HelmetAmount.color, new Color(HelmetAmount.color.r, HelmetAmount.color.g, HelmetAmount.color.b, 0), Time.deltaTime * 3f);
						if(BackgroundSprite.color.a <= 0.1f)
						{
							PulseUp = true;
						}
					}
					else
					{
						BackgroundSprite.color = Color.Lerp(BackgroundSprite.color, new Color(BackgroundSprite.color.r, BackgroundSprite.color.g, BackgroundSprite.color.b, 0.8f), Time.deltaTime * 3f);
						HelmetSprite.color = Color.Lerp(HelmetSprite.color, new Color(HelmetSprite.color.r, HelmetSprite.color.g, HelmetSprite.color.b, 0.8f), Time.deltaTime * 3f);
						AmountHolderSprite.color = Color.Lerp(AmountHolderSprite.color, new Color(AmountHolderSprite.color.r, AmountHolderSprite.color.g, AmountHolderSprite.color.b, 0.8f), Time.deltaTime * 3f);
						HelmetAmount.color = Color.Lerp(HelmetAmount.color, new Color(HelmetAmount.color.r, HelmetAmount.color.g, HelmetAmount.color.b, 0.8f), Time.deltaTime * 3f);
						if(BackgroundSprite.color.a >= 0.7f)
						{
							PulseUp = false;
						}
					}
				}
				else
				{
					// When the pulse ends the helmet can be used again and the slot frees itself,
					// the same way a non-helmet slot does on completion.
					GameData.CanUseHelmet = true;
					Pulse = false;
					PulseTime = 0f;
					NumberActive--;
					ActivePowerups.Remove(this);
					Active = false;
					Holder.SetActive(false);
				}
				
			}
		}
		
		public PowerUpType GetPowerupType()
		{
			return currentPowerupType;
		}
		
		/// <summary>
		/// Restarts the clip and sets the frame rate to frames divided by length, so a 30-frame
		/// clip over 10 seconds runs at 3 fps.
		/// </summary>
		public void ResetAnim(float length)
		{
			Animator.StopAndResetFrame();
			Animator.Play();
			Animator.ClipFps = Animator.CurrentClip.frames.Length / length;
		}
		
		/// <summary>
		/// At 100 fps the remaining frames play out within a fraction of a second, which fires
		/// AnimationCompleted.
		/// </summary>
		public void EndAnim()
		{
			Animator.ClipFps = 100;
		}
		
		/// <summary>
		/// Subscribes the completion callback once per slot. Start calls this for every slot, and
		/// each call also zeroes the shared count.
		/// </summary>
		public void Setup()
		{
			NumberActive = 0;
			Holder.SetActive(false);
			Animator.AnimationCompleted += AnimationCompleted;
		}
		
		/// <summary>
		/// Deactivates and hides every running slot, clears its pulse state and empties the shared
		/// list and count.
		/// </summary>
		public static void Reset()
		{
			NumberActive = 0;
			for(int i = 0; i < ActivePowerups.Count; i++)
			{
				ActivePowerups[i].Active = false;
				ActivePowerups[i].Pulse = false;
				ActivePowerups[i].PulseTime = 0;
				ActivePowerups[i].PulseUp = false;
				ActivePowerups[i].Holder.SetActive(false);
			}
			ActivePowerups.Clear();
		}
		
		/// <summary>
		/// Turns off all four icons and then turns on the one for this type. It resets every alpha
		/// to 1, places the slot at the current count and then raises the count, so the first slot
		/// lands at startPos.
		/// </summary>
		public void StartAnimation(float length, PowerUpType type)
		{
			currentPowerupType = type;
			
			Active = true;
			ActivePowerups.Add(this);
			
			DoubleJump.SetActive(false);
			ScoreMutliplier.SetActive(false);
			Magnet.SetActive(false);
			Helmet.SetActive(false);
			
			Holder.SetActive(true);
			BackgroundSprite.color = new Color(BackgroundSprite.color.r, BackgroundSprite.color.g, BackgroundSprite.color.b, 1);
			HelmetSprite.color = new Color(HelmetSprite.color.r, HelmetSprite.color.g, HelmetSprite.color.b, 1);
			AmountHolderSprite.color = new Color(AmountHolderSprite.color.r, AmountHolderSprite.color.g, AmountHolderSprite.color.b, 1);
			HelmetAmount.color = new Color(HelmetAmount.color.r, HelmetAmount.color.g, HelmetAmount.color.b, 1);
			Pulse = false;
			PulseTime = 0;
			PulseUp = false;
			
			switch(type)
			{
				case PowerUpType.ScoreMultiplier:
					ScoreMutliplier.SetActive(true);
				break;
				
				case PowerUpType.DoubleJump:
					DoubleJump.SetActive(true);
				break;
				
				case PowerUpType.Magnet:
					Magnet.SetActive(true);
				break;
				
				case PowerUpType.Helmet:
					Helmet.SetActive(true);
					HelmetAmount.text = GameData.HelmetQuantity.ToString("N0");
					// Counts above 99 have three or more digits, so the text is drawn at 0.7 scale
					// to fit.
					if(GameData.HelmetQuantity > 99)
					{
						HelmetAmount.transform.localScale = Vector3.one * 0.7f;
					}
					else
					{
						HelmetAmount.transform.localScale = Vector3.one;
					}
				break;
			}		
			
			currentPos = NumberActive;
			Holder.transform.localPosition = startPos - leftOffset * NumberActive;
			
			NumberActive++;
			
			Animator.StopAndResetFrame();
			Animator.Play();
			Animator.ClipFps = Animator.CurrentClip.frames.Length / length;
		}
		
		/// <summary>
		/// A finished helmet clip starts the pulse and keeps the slot in the list. Any other type
		/// frees its slot right away, and the slots to its right slide left on their next Update.
		/// </summary>
		public void AnimationCompleted(tk2dSpriteAnimator animation, tk2dSpriteAnimationClip clip)
		{
			if(Helmet.activeInHierarchy)
			{
				Pulse = true;
				PulseUp = false;
				PulseTime = 0;
			}
			else
			{
				NumberActive--;
				ActivePowerups.Remove(this);
				Active = false;
				Holder.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// One queued drop-down entry. The display reads the title and both word texts.
	/// </summary>
	public class Notification
	{
		public string Title;
		public string Description;
		public string WordOfTheDayBlack;
		public string WordOfTheDayWhite;
	}
	
	/// <summary>
	/// Inspector references for one bottom button slot; ShowPowerupButtons shows either the death
	/// rocket or the super boost sprite in it.
	/// </summary>
	[Serializable]
	public class Powerup
	{
		public GameObject PowerupButtonObject;
		public tk2dUIItem PowerupButton;
		public tk2dTextMesh PowerupAmount;
		public tk2dSprite DeathRocket;
		public tk2dSprite SuperBoost;
	}
}
