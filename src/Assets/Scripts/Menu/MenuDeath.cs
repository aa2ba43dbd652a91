/*
 * Runs the end-of-run screen. Show rebuilds the run's character and bike preview, refreshes
 * mission tabs, sets up the banner and ad rotation, and starts AnimatedShow. On the first visit in
 * a run, AnimatedShow counts score, distance and coins up through TallyScores. Button handlers
 * share the m_Animating flag, so only one AnimatedHide transition runs at a time; its callback
 * ends the game and moves to the next menu. Rewarded-video callbacks and mission skips write coins
 * into GameData and PlayerData and update the totals shown here.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuDeath : IMenu {
	
	private const float ScrollSpacing = 0.175f;
	private const float WeeklyScrollSpacing = 0.127f;
	private const float WeeklyLabelSpacing = 0.145f;
	
	private const float CharacterSelectHeight = 0.05f;
	private const float CharacterSelectDistance = 0.125f;
	
	private const float CharacterSelectLargeSize = 1.6f;
	private const float CharacterSelectSmallSize = 0.6f;
	
	private const float CharacterSelectDotHeight = -0.01f;
	
	#region editor public fields
	
	/// <summary>
	/// Set by UpdateTimeTillResetText every frame: false while the VideoResetTime countdown is
	/// running, true once it has passed.
	/// </summary>
	private bool canClickThousand;
	
	public tk2dTextMesh TimeRemainingLabel;
	public tk2dTextMesh TimeRemainingLabel2;
	
	public tk2dUIItem ThousandCoinsButton;
	public GameObject WeekOver;
	
	public tk2dUIItem DoubleCoinButton;
	public tk2dUIItem GemVideoButton;
	
	public GameObject LegendBadge;
	public GameObject ProBadge;
	public GameObject SemiProBadge;
	public GameObject RookieBadge;
		
	public tk2dSprite BackgroundPanelLegend1;
	public tk2dSprite BackgroundPanelLegend2;
		
	public tk2dSprite BackgroundPanelPro1;
	public tk2dSprite BackgroundPanelPro2;
		
	public tk2dSprite BackgroundPanelSemiPro1;
	public tk2dSprite BackgroundPanelSemiPro2;
		
	public tk2dSprite BackgroundPanelRookie1;
	public tk2dSprite BackgroundPanelRookie2;
		
	public tk2dSprite BackgroundPanelNoMedal1;
	public tk2dSprite BackgroundPanelNoMedal2;
		
	public GameObject LegendLabel;
	public GameObject ProLabel;
	public GameObject SemiProLabel;
	public GameObject RookieLabel;
	public GameObject NoMedalLabel;
		
	public tk2dTextMesh PlatinumTopScore;
	public tk2dTextMesh GoldTopScore;
	public tk2dTextMesh SilverTopScore;
	public tk2dTextMesh BronzeTopScore;
	public tk2dTextMesh NoMedalTopScore;
	
	public tk2dTextMesh PlatinumTopScoreBack;
	public tk2dTextMesh GoldTopScoreBack;
	public tk2dTextMesh SilverTopScoreBack;
	public tk2dTextMesh BronzeTopScoreBack;
	public tk2dTextMesh NoMedalTopScoreBack;
	
	public tk2dUIItem InviteFriends;
	private bool friendsSetup = false;
	public tk2dTextMesh FriendsName;
	public tk2dTextMesh FriendsScore;
	
	public tk2dSprite BackgroundPanel1;
	public tk2dSprite BackgroundPanel2;
	public GameObject FacebookImage;
	public GameObject FacebookProfileImage;
	public Transform ScoresParent;
	public Transform WeeklyScoresParent;
	public tk2dUIScrollableArea ScoreScroll;
	public tk2dUIScrollableArea WeeklyScoreScroll;
	
	/// <summary>
	/// Captured from ScoreScroll in Start.
	/// </summary>
	private float ScoreScrollContentLength;	
	private float WeeklyScoreScrollContentLength;
	
	public GameObject FacebookPanel;
	public GameObject FacebookPanel2;
	public tk2dUIItem ConnectButton;
	public tk2dUIItem ConnectButton2;
	public tk2dUIItem ConnectButtonHiScore;
	public tk2dUIItem ConnectButtonWeekly;
	public tk2dUIItem WeeklyRewardsButton;
	
	public GameObject ComingSoon;
	public GameObject ComingSoon2;
	
	public BMXCharaceBikeManager CharacterBikeManager;
		
	/// <summary>
	/// Vertical start position for AnimatedShow and target position for AnimatedHide for the main
	/// panel; the button panel has its own value below.
	/// </summary>
	int Main_Panel_Y_Offset = 0;
	int Button_Panel_Y_Offset = 0;
	
	public GameObject MainPanelParent;
	public GameObject ButtonPanel;
	public GameObject CharacterHolder;
	public tk2dTextMesh ScoreValue;
	public tk2dTextMesh CoinsValue;
	public tk2dTextMesh DistanceValue;
	public tk2dTextMesh TotalCoins;
	public tk2dTextMesh TotalGems;
	
	public tk2dUIItem HomeButton;
	public tk2dUIItem ShopButton;
	public tk2dUIItem PlayButton;
	public tk2dUIItem CharactersButton;
	
	public tk2dUIItem FreeStuffButton;
	public tk2dUIItem MissionsButton;
	public tk2dUIItem LocalLeaderboardsButton;
	public tk2dUIItem LeaderboardsButton;
	
	public tk2dUIItem CoinButton;
	public tk2dUIItem GemButton;
	
	/// <summary>
	/// Static, so the countdown survives between menu instances; it starts at the load time, so the
	/// countdown shows nothing until it is set later.
	/// </summary>
	public static DateTime VideoResetTime = DateTime.Now;
	
	/// <summary>
	/// Guards the Play, Home and Characters handlers so a second click during a transition starts
	/// no second AnimatedHide.
	/// </summary>
	private bool m_Animating = false;

	#endregion
	
	#region private fields
	public int CurrentSelectedSkin = 0;
	GameObject[] OrderedCharacters;

	public GameObject MissionsTab;
	public GameObject LocalLeaderboardsTab;
	
	public GameObject LeaderboardsTab;
	#endregion
	#region private fields
	GameObject m_PlayerObject;
	GameObject m_PlayerBikeObject;
	
	public MissionTabObject[] MissionTabs;
	
	#endregion

	#region mono behaviour
	/// <summary>
	/// Needs at least three MissionTabs, one per mission slot A, B and C.
	/// </summary>
	void Start() {
		this.PlayButton.OnClick += PlayButtonOnClick;
		this.HomeButton.OnClick += HomeButtonOnClick;
		
		CharactersButton.OnClick += CharactersButton_OnClick;
				MissionsButton.OnClick += MissionTabOnClick;
		this.ShopButton.OnClick += ShopButtonOnClick;
		this.ThousandCoinsButton.OnClick += ThousandCoinsOnClick;
		
		CoinButton.OnClick += CoinsOnClick;
		GemButton.OnClick += GemsOnClick;
		
		AVAdMobVideoManager.Instance.OnVideoWatched += VideoShown;
		
		MissionTabs[0].SkipMissionButton.OnClick += FinishMissionAOnClick;
		MissionTabs[1].SkipMissionButton.OnClick += FinishMissionBOnClick;
		MissionTabs[2].SkipMissionButton.OnClick += FinishMissionCOnClick;
		
		ScoreScrollContentLength = ScoreScroll.ContentLength;
		
		ConnectButton.OnClick += ConnectButtonOnClick;
		ConnectButton2.OnClick += ConnectButtonOnClick;
		ConnectButtonHiScore.OnClick += ConnectButtonOnClick;
		ConnectButtonWeekly.OnClick += ConnectButtonOnClick;
		
		// The high-score and weekly connect buttons stay hidden until Show decides which sign-in
		// prompt applies.
		ConnectButtonHiScore.gameObject.SetActive(false);
		ConnectButtonWeekly.gameObject.SetActive(false);
				
		houseAd.Start();
		
		ComingSoon.SetActive(false);
		ComingSoon2.SetActive(false);
		
		DoubleCoinButton.OnClick += DoubleCoinOnClick;
		GemVideoButton.OnClick += GemOnClick;
	}
	
	/// <summary>
	/// Scrolls back to the top without raising scroll events.
	/// </summary>
	public void ResetWeekly()
	{
		WeeklyScoreScroll.SetScrollPercentWithoutEvent(0.0f);
	}
	
	/// <summary>
	/// Clearing friendsSetup marks the friends data as needing setup again.
	/// </summary>
	public void Reset()
	{
		ScoreScroll.SetScrollPercentWithoutEvent(0.0f);
		Debug.Log("NODE RESET FRIENDS");
		
		friendsSetup = false;
	}
	
	/// <summary>
	/// Unlike PlayButtonOnClick, this does not pop the death menu before opening character select.
	/// </summary>
	private void CharactersButton_OnClick ()
	{
		if(m_Animating == false) {
			StartCoroutine(AnimatedHide(delegate()  {
				NMenuManager.Manager.EndGame();
				NMenuManager.Manager.DisplayCharacterSelect();
			}));	
		
			GameAudioController.PlayMenuForward();
		}
	}
	
	void Update() {	
		if (isActiveAndEnabled) {
			//update text
			ScaleTextToFit();
			UpdateTimeTillResetText();
		}
	}
	
	/// <summary>
	/// Pads each part to two digits; for example, 1 h 5 m 9 s gives "01:05:09". Only the Hours
	/// component is used, so whole days are not shown. Once the reset time has passed, both labels
	/// are cleared.
	/// </summary>
	void UpdateTimeTillResetText ()
	{
		TimeSpan span = VideoResetTime - DateTime.Now;
		
		if(span.TotalSeconds > 0) {
			string hours = (span.Hours.ToString().Length == 1 ? "0" : string.Empty) + span.Hours;
			string minutes = (span.Minutes.ToString().Length == 1 ? "0" : string.Empty) + span.Minutes;
			string seconds = (span.Seconds.ToString().Length == 1 ? "0" : string.Empty) + span.Seconds;
			
			TimeRemainingLabel.text = hours + ":" + minutes + ":" + seconds;
			TimeRemainingLabel2.text = hours + ":" + minutes + ":" + seconds;
			canClickThousand = false;
		}
		else {
			TimeRemainingLabel.text = string.Empty;
			TimeRemainingLabel2.text = string.Empty;
			canClickThousand = true;
		}
	}
	
	/// <summary>
	/// Clears ScoreChanged before adding progress, so showing the screen again in the same run does
	/// not count the score twice.
	/// </summary>
	void IncrementAchievements() {
		if(GameData.ScoreChanged) {
			GameData.ScoreChanged = false; 
			Achievements.AddProgressToAchievements(AchievementType.ScorePoints, GameData.ScoreThisRun);
		}
	}
	#endregion

	#region IMenu implementation
	public override void Show() {
		
		base.Show();
		
		//NOW INCREMENT achievements
		IncrementAchievements();
		
		bool allowFacebook = true;
		
		ConnectButtonHiScore.gameObject.SetActive(false);
		ConnectButtonWeekly.gameObject.SetActive(false);
		
		
		// When the player is not on Facebook, the Facebook panels and connect buttons are shown at
		// a fixed position. If a Google Play or Game Center sign-in exists now or existed before,
		// those are hidden again and the high-score and weekly connect buttons are used instead.
		if(PlayerData.SignedInToFacebook == 0) {
			if(allowFacebook == true) {
				FacebookPanel.SetActive(true);
				FacebookPanel2.SetActive(true);
				ConnectButton.gameObject.SetActive(true);
				ConnectButton.gameObject.transform.localPosition = new Vector3(0.141f,-0.665f,-2.9f);
				ConnectButton2.gameObject.SetActive(true);	
				ConnectButton2.gameObject.transform.localPosition = new Vector3(0.141f,-0.665f,-2.9f);
				
				if(AVGooglePlayInterface.IsSignedIn() || AVGooglePlayInterface.HasSignedIn() || AVGameCenterUnity.IsSignedIn() || AVGameCenterUnity.HasSignedIn()) {
					FacebookPanel.SetActive(false);
					FacebookPanel2.SetActive(false);
					ConnectButton.gameObject.SetActive(false);
					ConnectButton2.gameObject.SetActive(false);
					ConnectButtonHiScore.gameObject.SetActive(true);
					ConnectButtonWeekly.gameObject.SetActive(true);
				}
				
			} else {
				FacebookPanel.SetActive(false);
				FacebookPanel2.SetActive(false);
			}
		}else{
			FacebookPanel.SetActive(false);
			FacebookPanel2.SetActive(false);
		}
		
		// Previous preview objects are destroyed before new ones are made, so repeated Show calls
		// do not stack copies under CharacterHolder.
		if(m_PlayerObject != null) {
			GameObject.Destroy(m_PlayerObject);
		}	
		
		if(m_PlayerBikeObject != null) {
			GameObject.Destroy(m_PlayerBikeObject);
		}
		
		CharacterBikeManager.ClearCharacters();
		
		// Loads the character asset on demand when it is not loaded yet, then instantiates it in
		// both cases.
		if(CharacterBikeManager.GetCharacter(GameData.CharacterUsedOnRun, GameData.CharacterCostumeUsedOnRun).IsLoaded()) {
			m_PlayerObject = (GameObject)Instantiate(CharacterBikeManager.GetCharacter(GameData.CharacterUsedOnRun, GameData.CharacterCostumeUsedOnRun).ObjectData);
		}
		else {
			CharacterBikeManager.GetCharacter(GameData.CharacterUsedOnRun, GameData.CharacterCostumeUsedOnRun).Load();
			m_PlayerObject = (GameObject)Instantiate(CharacterBikeManager.GetCharacter(GameData.CharacterUsedOnRun, GameData.CharacterCostumeUsedOnRun).ObjectData);
		}
		
		if(CharacterBikeManager.GetBike(GameData.BikeUsedOnRun, GameData.BikeCostumeUsedOnRun).IsLoaded()) {
			m_PlayerBikeObject = (GameObject)Instantiate(CharacterBikeManager.GetBike(GameData.BikeUsedOnRun, GameData.BikeCostumeUsedOnRun).ObjectData);
		}
		else {
			CharacterBikeManager.GetBike(GameData.BikeUsedOnRun, GameData.BikeCostumeUsedOnRun).Load();
			m_PlayerBikeObject = (GameObject)Instantiate(CharacterBikeManager.GetBike(GameData.BikeUsedOnRun, GameData.BikeCostumeUsedOnRun).ObjectData);
		}
		
		HelmetControllerFootballer footyCon;
		footyCon = (HelmetControllerFootballer)m_PlayerObject.GetComponent("HelmetControllerFootballer");
		
		// Turns off the footballer helmet's optional item in the preview when one is assigned.
		if(footyCon != null && footyCon.OptionalItemToDisable != null) {
			Debug.Log("HAT OFF");
			
			footyCon.OptionalItemToDisable.SetActive(false);
			
		}
		
		m_PlayerObject.transform.parent = CharacterHolder.transform;
		
		
		// The bike is parented under the character, so both move, rotate and scale as one with
		// CharacterHolder.
		m_PlayerBikeObject.transform.parent = m_PlayerObject.transform;
		m_PlayerObject.transform.localPosition = Vector3.zero;
		m_PlayerBikeObject.transform.localPosition = Vector3.zero;
		
		m_PlayerObject.transform.localRotation = Quaternion.identity;
		
		// Applies layer 9 to the character, the bike and every descendant.
		MoveToLayer(m_PlayerObject.transform, 9);
		
		// Labels start at zero so the tally in AnimatedShow counts up from there.
		ScoreValue.text = "0";
		CoinsValue.text = "0";
		DistanceValue.text = "0m";
		
		
		
		StartCoroutine(AnimatedShow());
		
		 m_PlayerObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		
		UpdateAllMissionTabs();
		
		AVAdMobManager.Instance.ShowBanner();
		
		// JustRun is cleared after ProcessAds, so the ad rotation advances once per finished run
		// and not each time the screen is reopened.
		if(GameData.JustRun) {
			
			ProcessAds();
			
			GameData.JustRun = false;
		}
		
		GemVideoButton.gameObject.SetActive(false);
		DoubleCoinButton.gameObject.SetActive(false);
		
		if(GameData.CoinsCollectedOnRun >= 800 && GameData.CoinsCollectedOnRun <= 1200) {
			DoubleCoinButton.gameObject.SetActive(true);
			GemVideoButton.gameObject.SetActive(false);
		}else {
			DoubleCoinButton.gameObject.SetActive(false);
			GemVideoButton.gameObject.SetActive(true);
		}
		
		AVAndroidInterface.Consent.CheckConsent();
		
		DoubleCoinButton.gameObject.SetActive(false);
		GemVideoButton.gameObject.SetActive(false);

	}
	
	/// <summary>
	/// Serializable so its scene references can be assigned in the inspector as part of this menu.
	/// </summary>
	[System.Serializable]
	public class HouseAdParts 
	{
		public GameObject AdHolder;
		
		public GameObject CloseHolder;
		public AVAdRenderer AdRenderer;
		public tk2dUIItem Close;
		public tk2dUIItem AdClick;
		
		void ClickAd()
		{
			CloseAd();
		}
		
		/// <summary>
		/// Also called from AnimatedHide, so leaving the screen always deactivates both ad holders.
		/// </summary>
		public void CloseAd() 
		{
			AdHolder.SetActive(false);
			CloseHolder.SetActive(false);
		}
		
		public void Start() 
		{
	
		}
		
		public void Show() 
		{
			
		}
	}
	public HouseAdParts houseAd;
	
	/// <summary>
	/// Which ad slot was used last (1 after the house-ad branch, 2 and 0 after the two interstitial
	/// branches); used to pick where the run counter resumes.
	/// </summary>
	int lastAdShown = 0;
	
	float TimeSinceLastAd = 0;
	/// <summary>
	/// Ads fire on every second run: a run count that is 2 mod 6 calls houseAd.Show and hides the
	/// banner; 4 or 0 mod 6 shows an interstitial; odd counts show nothing.
	/// </summary>
	void ProcessAds ()
	{
		GameData.JustShownAd = false;
		
		GameData.NumberOfRuns++;
		
		// After 115 seconds with no ad, the counter jumps to the next slot so an ad shows now. For
		// example, lastAdShown 1 gives 4, which takes the interstitial branch. TimeSinceLastAd
		// starts at 0, so this first applies 115 s into the session.
		if(Time.time - TimeSinceLastAd >= 2*60 - 5)
		{
			GameData.NumberOfRuns = 2 + 2*lastAdShown;
			TimeSinceLastAd = Time.time;
		}
		
		if(GameData.NumberOfRuns%6 == 2) {
			GameData.JustShownAd = true;
			
			houseAd.Show();
			AVAdMobManager.Instance.HideBanner();
			
			lastAdShown = 1;
			
			TimeSinceLastAd = Time.time;
		}else if(GameData.NumberOfRuns%6 == 4) {
			
			lastAdShown = 2;
			
			AVAdMobManager.Instance.ShowAbMobIntersitial();
			GameData.JustShownAd = true;
			TimeSinceLastAd = Time.time;
		}else if(GameData.NumberOfRuns%6 == 0) {
			
			lastAdShown = 0;
			
			AVAdMobManager.Instance.ShowAbMobIntersitial();
			GameData.JustShownAd = true;
			
			TimeSinceLastAd = Time.time;
		}
	}
	
	/// <summary>
	/// Depth-first recursion that sets the layer on root and every descendant.
	/// </summary>
	private void MoveToLayer(Transform root, int layer) {
		root.gameObject.layer = layer;
		foreach (Transform child in root) {
			MoveToLayer(child, layer);
		}
	}
	
	public override void Hide() {
		
		
		// Hides the banner that Show turned on before the base menu hides.
		AVAdMobManager.Instance.HideBanner();
		base.Hide();
	}

	#endregion
	
	#region event handling
	void PlayButtonOnClick() {
		
		if(m_Animating == false) {
			AudioManager.Manager.PlaySound(GameAudioController.Instance.MenuBongoTry);
			
			StartCoroutine(AnimatedHide(delegate() {
				NMenuManager.Manager.EndGame();
				// Pops this menu without the default argument, then opens character select.
				NMenuManager.Manager.PopMenu(false);
				NMenuManager.Manager.DisplayCharacterSelect();
			}));
		}
	}
	
	void MissionTabOnClick() {
		MissionsTab.SetActive(true);
		
		LocalLeaderboardsTab.SetActive(false);
		LeaderboardsTab.SetActive(false);
	}
	
	void LeaderboardsTabOnClick() {
		MissionsTab.SetActive(false);
		
		LocalLeaderboardsTab.SetActive(false);
		LeaderboardsTab.SetActive(true);
	}
	
	void LocalLeaderboardsTabOnClick() {
		MissionsTab.SetActive(false);
		
		LocalLeaderboardsTab.SetActive(true);
		LeaderboardsTab.SetActive(false);
	}
	
	void FreeStuffButton_OnClick ()
	{
	}
	void HideFacebook ()
	{
		FacebookPanel.SetActive(false);
		FacebookPanel2.SetActive(false);
		ConnectButton.gameObject.SetActive(false);
		ConnectButton2.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Only logs an analytics event; no login is started here.
	/// </summary>
	void ConnectButtonOnClick() {
		GoogleAnalytics.Instance.LogEvent("Facebook", "Login", "Death Screen", 1);
	}
	
	void ShopButtonOnClick()
	{
		
		NMenuManager.Manager.DisplayShopMenu(NMenuManager.neither, "Menu Death");
	}
	
	void CoinsOnClick() {
		NMenuManager.Manager.DisplayShopMenu(NMenuManager.coin, "Menu Death");
	}
	
	void GemsOnClick() {
		NMenuManager.Manager.DisplayShopMenu(NMenuManager.gem, "Menu Death");
	}

	
	/// <summary>
	/// Also used by the back button through OnBackButtonPressed, with the same m_Animating guard.
	/// </summary>
	void HomeButtonOnClick() {
		if(m_Animating == false) {
			GameAudioController.PlayMenuBack();
			
			StartCoroutine(AnimatedHide(delegate() {
				
				NMenuManager.Manager.EndGame();
				
				NMenuManager.Manager.PopMenu();
			}));
		}
	}
	
	public override void OnBackButtonPressed() {
		HomeButtonOnClick();
	}
	
	void MoreCoinsButtonOnClick(object sender, EventArgs e) {
		if(m_Animating == false) {
			GameAudioController.PlayMenuForward();
			
			StartCoroutine(AnimatedHide(delegate() {
				NMenuManager.Manager.DisplayGetJarMenu();
			}));
		}
	}
	
	void GameCenterButtonOnClick(object sender, EventArgs e) {
		if(IsPanelShowing()) {
			
		}
	}
	
	/// <summary>
	/// m_Animating is cleared right after the tweens start, not when they end, so buttons respond
	/// during the slide-in.
	/// </summary>
	IEnumerator AnimatedShow() {
		m_Animating = true;
		MainPanelParent.transform.localPosition = new Vector3(0.0f,Main_Panel_Y_Offset, MainPanelParent.transform.localPosition.z);
		AVUtility.TweenPositionEaseInOut(MainPanelParent, TWEEN_POSITION_TIME, new Vector3(0.0f, 0.0f, MainPanelParent.transform.localPosition.z));
	
		ButtonPanel.transform.localPosition = new Vector3(0.0f,Button_Panel_Y_Offset, ButtonPanel.transform.localPosition.z);
		AVUtility.TweenPositionEaseInOut(ButtonPanel, TWEEN_POSITION_TIME, new Vector3(0.0f, 0.0f, ButtonPanel.transform.localPosition.z));
		
		m_Animating = false;
		
		// The first visit in a run plays the tally; later visits set the final values at once.
		if(GameData.HasSeenDeathScreenThisRun == false) {
			yield return StartCoroutine(TallyScores());
		}else {
			ScoreValue.text = GameData.ScoreThisRun.ToString("N0");
			DistanceValue.text = GameData.DistanceThisRun.ToString("N0") + "m";
			CoinsValue.text = GameData.CoinsCollectedOnRun.ToString("N0");
			
			TotalCoins.text = PlayerData.Coins.ToString("N0");
			TotalGems.text = PlayerData.Gems.ToString("N0");
		}
		
	}
	void ScaleTextToFit() {
	}
	

	
	/// <summary>
	/// Waits 0.4 s, then counts score, distance and coins in sequence. Each step is at least 1 and
	/// about value × deltaTime × 1.5, so each count takes about two-thirds of a second. For
	/// example, a score of 1000 at 60 fps rises by 25 per frame.
	/// </summary>
	IEnumerator TallyScores() {
		yield return new WaitForSeconds(0.4f);

		bool upDown = false;
		bool upDownEx = false;
		
		float timeMod = 1.5f;
		
		// Starts the coin total at the balance before this run's coins. For example, CoinsToSpend
		// 5300 with 300 collected starts at 5000 and rises with the coin count to 5300.
		int maxCoins = GameData.CoinsToSpend - GameData.CoinsCollectedOnRun;
		TotalCoins.text = maxCoins.ToString("N0");
		
		int maxGems = GameData.GemsToSpend;
		TotalGems.text = maxGems.ToString("N0");
		
		int shownScore = 0;
		GameAudioController.StopScoreTally();
		GameAudioController.PlayScoreTally();
		while(shownScore < (int)GameData.ScoreThisRun)
		{
			shownScore += (int)Mathf.Max(1,GameData.ScoreThisRun * (Time.deltaTime * timeMod));
			
			// Snaps to the exact score once within 2 of it, so the loop ends on the real value.
			if(shownScore > (int)GameData.ScoreThisRun-2)
				shownScore = (int)GameData.ScoreThisRun;
			
			if(upDownEx == true) {
				upDown = !upDown;
				upDownEx = false;
			}else {
				upDownEx = true;
			}
			
			ScoreValue.text = shownScore.ToString("N0");
			
			yield return new WaitForEndOfFrame();
		}
		GameAudioController.StopScoreTally();
		
		if(GameData.HitHighscore) {
			GameAudioController.PlayHighScore();
			
			// Holds for 0.6 s of unpaused time, and for as long as the player's current or next
			// cell is a broken bridge, before the distance tally starts.
			float timeToWait = CharacterSelectSmallSize;
			float t = 0.0f;
			while(t < timeToWait || GameData.PlayerCurrentCell.CellType == enCellType.Broken_Bridge || GameData.PlayerCurrentCell.GetNextCell().CellType == enCellType.Broken_Bridge) {
				if (GameData.GameState == GameState.Pause) {
					// don't count the time. make coroutine longer.
				}
				else {
					t += Time.deltaTime;
				}
				
				yield return new WaitForEndOfFrame();
			}
		}else {
			GameAudioController.PlayScoreTallyEnd();
		}
		
		int shownDistance = 0;
		GameAudioController.StopScoreTally();
		GameAudioController.PlayScoreTally();
		while(shownDistance < GameData.DistanceThisRun)
		{
			shownDistance += (int)Mathf.Max(1,GameData.DistanceThisRun * (Time.deltaTime * timeMod));
			
			if(shownDistance > GameData.DistanceThisRun)
				shownDistance = GameData.DistanceThisRun;
			
			upDown = !upDown;
			
			DistanceValue.text = shownDistance.ToString("N0") + "m";
			
			yield return new WaitForEndOfFrame();
		}
		
		int shownCoins = 0;
		GameAudioController.PlayScoreTallyEnd();
		
		GameAudioController.StopScoreTally();
		GameAudioController.PlayScoreTally();
		while(shownCoins < GameData.CoinsCollectedOnRun)
		{
			shownCoins += (int)Mathf.Max(1,GameData.CoinsCollectedOnRun * (Time.deltaTime * timeMod));
			
			if(shownCoins > GameData.CoinsCollectedOnRun)
				shownCoins = GameData.CoinsCollectedOnRun;
			
			upDown = !upDown;
			
			CoinsValue.text = shownCoins.ToString("N0");
			
			TotalCoins.text = (GameData.CoinsToSpend - GameData.CoinsCollectedOnRun + shownCoins).ToString("N0");
			yield return new WaitForEndOfFrame();
		}
		GameAudioController.StopScoreTally();
		
		GameAudioController.PlayScoreTallyEnd();
		// Only set when the tally finishes, so an interrupted tally replays the next time the
		// screen is shown.
		GameData.HasSeenDeathScreenThisRun = true;
	}

	/// <summary>
	/// Slides both panels back to their offsets, waits the tween time, runs finishAction, then
	/// clears m_Animating. Clicks during this window are ignored by the guarded handlers.
	/// </summary>
	IEnumerator AnimatedHide(Action finishAction) {
		m_Animating = true;
		
		houseAd.CloseAd();
		
		AVUtility.TweenPositionEaseInOut(MainPanelParent, TWEEN_POSITION_TIME, new Vector3(0.0f,Main_Panel_Y_Offset, MainPanelParent.transform.localPosition.z));
		AVUtility.TweenPositionEaseInOut(ButtonPanel, TWEEN_POSITION_TIME, new Vector3(0.0f,Button_Panel_Y_Offset, ButtonPanel.transform.localPosition.z));
		

		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		
		//Transition complete.
		finishAction();
		m_Animating = false;
		
		yield break;
	}
	
	void FinishMissionAOnClick() {
		
		// The bounds check and IsAnimating test keep the button from acting while the tab plays
		// its completion animation or when the index is past the mission list.
		if(Mission.CurrentMissionA < Mission.OneStarMissions.Length && MissionTabs[0].IsAnimating == false) {
			SkipMission(Mission.OneStarMissions[Mission.CurrentMissionA], 0);
		}
	}
	
	void FinishMissionBOnClick() {
		
		if(Mission.CurrentMissionB < Mission.OneStarMissions.Length && MissionTabs[1].IsAnimating == false) {
			SkipMission(Mission.OneStarMissions[Mission.CurrentMissionB], 1);
		}
	}
	
	void FinishMissionCOnClick() {
		
		if(Mission.CurrentMissionC < Mission.OneStarMissions.Length && MissionTabs[2].IsAnimating == false) {
			SkipMission(Mission.OneStarMissions[Mission.CurrentMissionC], 2);
		}
	}
	
	/// <summary>
	/// The cost is 2500 coins per star; for example, a 2-star mission costs 5000. Nothing happens
	/// if the mission is already complete or another dialog is open. On Yes with too few coins, the
	/// coin shop opens instead.
	/// </summary>
	public void SkipMission(Mission missionToSkip, int tabIndex) {
		if(missionToSkip.Progress < missionToSkip.Goal && AVMsgBox.IsShowingDialog() == false) {
			AVMsgBox.Show("Are You Sure? ", "Are you sure you want to skip this mission for " + (2500 * (missionToSkip.Stars)) + " Coins?", AVMsgBoxType.YES_NO, delegate(AVMsgBoxResponse response) {
				if(response == AVMsgBoxResponse.YES) {
					if(GameData.CoinsToSpend >= 2500 * missionToSkip.Stars) {
						SkipMissionAfterPopup (missionToSkip, tabIndex);
					}else {
						NMenuManager.Manager.DisplayShopMenu(NMenuManager.coin, "Missions");
					}
				}
			});
		}
	}
	
	/// <summary>
	/// Checks progress again because the mission may have finished while the dialog was open. The
	/// purchase call decides whether to spend, and TotalCoins is read from CoinsToSpend after it.
	/// </summary>
	public void SkipMissionAfterPopup(Mission missionToSkip, int tabIndex) {
		if(missionToSkip.Progress < missionToSkip.Goal)
		{
			if(NMenuManager.Manager.CanSpendAmountAndPurchase(2500 * (missionToSkip.Stars)) == NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD) {
				TotalCoins.text = GameData.CoinsToSpend.ToString("N0");
				
				int oldStars = Mission.StarsInRank;
				int oldRank = Mission.CurrentRank;
				
				missionToSkip.Skip = true;
				// Setting Progress to Goal lets the tab update below detect completion and advance
				// to the next mission before the save.
				missionToSkip.Progress = missionToSkip.Goal;
				
				if(tabIndex == 0){
					UpdateMissionTabA();
				}else if(tabIndex == 1){
					UpdateMissionTabB();
				}else{
					UpdateMissionTabC();
				}
				
				PlayerData.SaveAll();
			}
		}
	}
	
	// Updates HUD and all local player data (including current mission and rank);
	void UpdateAllMissionTabs() {
		UpdateMissionTabA();
		UpdateMissionTabB();
		UpdateMissionTabC();
	}
	
	/// <summary>
	/// Expects Mission.CurrentMissionA to be a valid index into OneStarMissions. A finished mission
	/// makes Mission.UpdateCurrentMissionSet pick the next one, and the new index is read back
	/// before the completion animation. Tabs B and C follow the same steps for their slots.
	/// </summary>
	public void UpdateMissionTabA() {
		int currentMission = Mission.CurrentMissionA;
		MissionTabs[0].UpdateWithMission(Mission.OneStarMissions[currentMission], true);
		
		if(Mission.OneStarMissions[currentMission].Progress >= Mission.OneStarMissions[currentMission].Goal) {
			Mission.UpdateCurrentMissionSet();
			currentMission = Mission.CurrentMissionA; // Update with new mission!
			
			MissionTabs[0].AnimateComplete(Mission.OneStarMissions[currentMission]);
		}
	}
	
	public void UpdateMissionTabB() {
		int currentMission = Mission.CurrentMissionB;
		MissionTabs[1].UpdateWithMission(Mission.OneStarMissions[currentMission], true);
		
		if(Mission.OneStarMissions[currentMission].Progress >= Mission.OneStarMissions[currentMission].Goal) {
			Mission.UpdateCurrentMissionSet();
			currentMission = Mission.CurrentMissionB; // Update with new mission!
			
			MissionTabs[1].AnimateComplete(Mission.OneStarMissions[currentMission]);
		}
	}
	
	public void UpdateMissionTabC() {
		int currentMission = Mission.CurrentMissionC;
		MissionTabs[2].UpdateWithMission(Mission.OneStarMissions[currentMission], true);
		
		if(Mission.OneStarMissions[currentMission].Progress >= Mission.OneStarMissions[currentMission].Goal) {
			Mission.UpdateCurrentMissionSet();
			currentMission = Mission.CurrentMissionC; // Update with new mission!
			
			MissionTabs[2].AnimateComplete(Mission.OneStarMissions[currentMission]);
		}
	}
	
	void DoubleCoinOnClick() {
	}
	
	void GemOnClick() {
	}
	
	void ThousandCoinsOnClick() {
	}
	
	/// <summary>
	/// The reward is granted even when the popup is skipped because another dialog is open. Ids
	/// matching none of the three constants are ignored.
	/// </summary>
	void VideoShown(string watched)
	{
		if(watched == AVAppConstants.AdMobCoinDoubler)
		{
			// The doubler adds the run's coins a second time; for example, 900 collected adds
			// another 900. PlayerData.Coins is then set to match.
			GameData.CoinsToSpend += GameData.CoinsCollectedOnRun;
			PlayerData.Coins = GameData.CoinsToSpend;
			
			TotalCoins.text = PlayerData.Coins.ToString("N0");
			TotalGems.text = PlayerData.Gems.ToString("N0");
			
			if(AVMsgBox.IsShowingDialog() == false) {
				AVMsgBox.Show("Reward ", "You earned " + GameData.CoinsCollectedOnRun + " Coin(s)!", AVMsgBoxType.OK, delegate(AVMsgBoxResponse response) {
					
				});
			}
		}else if(watched == AVAppConstants.AdMobEndOfLevel) {
			GameData.CoinsToSpend += GameData.VideoCoinReward;
			PlayerData.Coins = GameData.CoinsToSpend;
			
			TotalCoins.text = PlayerData.Coins.ToString("N0");
			TotalGems.text = PlayerData.Gems.ToString("N0");

			if(AVMsgBox.IsShowingDialog() == false) {
				AVMsgBox.Show("Reward ", "You earned " + GameData.VideoCoinReward + " Coin(s)!", AVMsgBoxType.OK, delegate(AVMsgBoxResponse response) {
					
				});
			}
		}else if(watched == AVAppConstants.AdMobMainMenuGem) {
			// The gem reward only refreshes the totals shown here.
			TotalCoins.text = PlayerData.Coins.ToString("N0");
			TotalGems.text = PlayerData.Gems.ToString("N0");
		}
	}
	#endregion
}
