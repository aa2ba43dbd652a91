using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MenuMissions : IMenu 
{
    private  bool pressedSignIn = false;
    private const int XP_BAR_MAX_FILL = 9;
 
    public tk2dUIItem Back;
    public tk2dUIItem Missions;
    public tk2dUIItem DailyTask;
    public tk2dUIItem Achievements;
    public tk2dUIItem Coins;
    public tk2dUIItem Gems;
    
    public GameObject BackObject;                               // for animations
    public GameObject MissionsObject;
    public GameObject DailyTaskObject;
    public GameObject PanelObject;
    public GameObject AchievementsObject;
    
    public tk2dSprite XPBarFill;
    public tk2dTextMesh CurrentLevel;
    public tk2dTextMesh NextLevel;
    public tk2dTextMesh CurrentLevelBack;
    public tk2dTextMesh NextLevelBack;
    public tk2dTextMesh CurrentMultiplier;
    public tk2dTextMesh NextMultiplier;
    public tk2dTextMesh CurrentMultiplierStar;
    public tk2dTextMesh NextMultiplierStar;
    public GameObject CurrentMultiplierStarObject;
    public GameObject NextMultiplierStarObject;
    public tk2dTextMesh ProgressToNext;
    private bool runningCoroutine = false;
    private Queue<IEnumerator> CoroutineQueue;

    public tk2dTextMesh CoinAmount;
    public tk2dTextMesh GemAmount;
    public tk2dTextMesh NextRankCoinAmount;
    public MissionTabObject[] MissionTabs;

    Vector3 initialBackPosition;
    Vector3 initialDailyTaskPosition;
    Vector3 initialMissionPosition;
    Vector3 initialPanelPosition;
    Vector3 initialAchievementsPosition;

    public GameObject LeftBadgeParent;
    public GameObject RightBadgeParent;
    
    GameObject leftBadge;
    GameObject rightBadge;
    
    bool MissionsAnimating = false;


    // anything adjustable for tweening is here
    // how much offset before and after a tween
    float XOffscreenOffset = -10; // initial offscreen for tweening to and fro	
    float YOffscreenOffset = 10; // initial offscreen for tweening to and fro	


    void Start() 
    {
		CoroutineQueue = new Queue<IEnumerator>();
		
        // Animation
        // Keep initial locations for animation
        initialBackPosition = BackObject.transform.localPosition;
        initialMissionPosition = MissionsObject.transform.localPosition;
        initialDailyTaskPosition = DailyTaskObject.transform.localPosition;
        initialPanelPosition = PanelObject.transform.localPosition;
        initialAchievementsPosition = AchievementsObject.transform.localPosition;

		MissionTabs[0].SkipMissionButton.OnClick += FinishMissionAOnClick;
		MissionTabs[1].SkipMissionButton.OnClick += FinishMissionBOnClick;
		MissionTabs[2].SkipMissionButton.OnClick += FinishMissionCOnClick;
		
        Back.OnClick += BackButtonOnClick;
        Missions.OnClick += MissionsButtonOnClick;
        DailyTask.OnClick += DailyTaskButtonOnClick;
        Achievements.OnClick += AchievementsButtonOnClick;
        Coins.OnClick += CoinsOnClick;
        Gems.OnClick += GemsOnClick;
    }
    
    public override void Show()
    {   
        base.Show();
        
        CoroutineQueue.Clear();
        runningCoroutine = false;
        
        // Prepare the mission tabs for animation
        ResetMissionTabsForAnimation();
        
        // Update the mission tabs
        UpdateAllMissionTabs();
        
        SetMultiplierText(Mission.CurrentRank);
        
        StartCoroutine(AnimatedShow());
		
		XPBarFill.scale = new Vector3((float)XP_BAR_MAX_FILL * ((float)Mission.StarsInRank / (float)Mission.Ranks[Mission.CurrentRank].StarsInLevel), XPBarFill.scale.y, XPBarFill.scale.y);
    }
    
    private void UpdateCoinGem()
    {
		CoinAmount.text = GameData.CoinsToSpend.ToString("N0");//Format in #,##,###
		GemAmount.text = GameData.GemsToSpend.ToString("N0");//Format in #,##,###
    }

    private void SetMultiplierText(int currentRank)
    { 
        if (rightBadge != null)
        {
            Destroy(rightBadge);
        }

        if (leftBadge != null)
        {
            Destroy(leftBadge);
        }
        
        leftBadge = (GameObject)Instantiate(MissionBadges.Instance.GetBadgeAtLevel(currentRank + 1));
        rightBadge = (GameObject)Instantiate(MissionBadges.Instance.GetBadgeAtLevel(currentRank + 2));
        
        leftBadge.SetActive(true);
        rightBadge.SetActive(true);
        
        leftBadge.transform.parent = LeftBadgeParent.transform;
        rightBadge.transform.parent = RightBadgeParent.transform;
        
        leftBadge.transform.localPosition = Vector3.zero;
        rightBadge.transform.localPosition = Vector3.zero;
		
		CurrentLevel.text = (currentRank + 1).ToString();
		
        CurrentLevelBack.text = CurrentLevel.text;
		
		if (currentRank < Mission.Ranks.Length - 1)
		{
			NextLevel.text = (currentRank + 2).ToString();

            NextLevelBack.text = NextLevel.text;
		}
		else
		{
            NextLevel.text = string.Empty;
            NextLevelBack.text = NextLevel.text;
		}

		CurrentMultiplier.text = "x" + (Mission.CurrentMultiplier + 1) + " multiplier";
        
        CurrentMultiplierStar.text = "x" + (Mission.CurrentMultiplier + 1);
        NextMultiplierStar.text = "x" + (Mission.CurrentMultiplier + 1 + (Mission.Ranks[Mission.CurrentRank].Reward == Mission.RankRewards.Multiplier ? 1 : 0));
        NextMultiplier.text = NextMultiplierStar.text + " multiplier";
    
        NextRankCoinAmount.text = string.Empty + Mission.Ranks[Mission.CurrentRank].CoinReward;
       
        ProgressToNext.text = Mission.StarsInRank + "/" + Mission.Ranks[Mission.CurrentRank].StarsInLevel;
        
        UpdateCoinGem();
    }
    
    private IEnumerator AnimatedShow()	
    {
        MissionsAnimating = true;
        ResetMissionTabsForAnimation();
        
        AVUtility.TweenPositionEaseInOut(BackObject, TWEEN_POSITION_TIME, initialBackPosition);
        AVUtility.TweenPositionEaseInOut(MissionsObject, TWEEN_POSITION_TIME, initialMissionPosition);
        AVUtility.TweenPositionEaseInOut(AchievementsObject, TWEEN_POSITION_TIME, initialAchievementsPosition);
        AVUtility.TweenPositionEaseInOut(DailyTaskObject, TWEEN_POSITION_TIME, initialDailyTaskPosition);
        AVUtility.TweenPositionEaseInOut(PanelObject, TWEEN_POSITION_TIME, initialPanelPosition);
        yield return new WaitForSeconds(TWEEN_POSITION_TIME);
        MissionsAnimating = false;
    }
    
    public IEnumerator AnimatedHide(Action finishAction)	// for animated visual upon exit
    {
        MissionsAnimating = true;
        AVUtility.TweenPositionEaseInOut(BackObject, TWEEN_POSITION_TIME, initialBackPosition + Vector3.down * YOffscreenOffset); 	
        AVUtility.TweenPositionEaseInOut(MissionsObject, TWEEN_POSITION_TIME, initialMissionPosition + Vector3.down * YOffscreenOffset);
        AVUtility.TweenPositionEaseInOut(DailyTaskObject, TWEEN_POSITION_TIME, initialDailyTaskPosition + Vector3.down * YOffscreenOffset); 			
        AVUtility.TweenPositionEaseInOut(AchievementsObject, TWEEN_POSITION_TIME, initialAchievementsPosition + Vector3.down * YOffscreenOffset); 
        AVUtility.TweenPositionEaseInOut(PanelObject, TWEEN_POSITION_TIME, initialPanelPosition + Vector3.up * YOffscreenOffset);
        yield return new WaitForSeconds(TWEEN_POSITION_TIME);
        MissionsAnimating = false;
        
        // After the animation finish doing something
        finishAction();
    }
    
    private void ResetMissionTabsForAnimation()
    {
        BackObject.transform.localPosition = initialBackPosition + Vector3.down * YOffscreenOffset;
        MissionsObject.transform.localPosition = initialMissionPosition + Vector3.down * YOffscreenOffset;
        DailyTaskObject.transform.localPosition = initialDailyTaskPosition + Vector3.down * YOffscreenOffset;
        AchievementsObject.transform.localPosition = initialAchievementsPosition + Vector3.down * YOffscreenOffset;
        PanelObject.transform.localPosition = initialPanelPosition + Vector3.up * YOffscreenOffset;
    }

	private void FinishMissionAOnClick()
	{
		if (Mission.CurrentMissionA < Mission.OneStarMissions.Length && !MissionTabs[0].IsAnimating)
		{
			SkipMission(Mission.OneStarMissions[Mission.CurrentMissionA], 0);	
		}
	}

	private void FinishMissionBOnClick()
	{
		if (Mission.CurrentMissionB < Mission.OneStarMissions.Length && !MissionTabs[1].IsAnimating)
		{
			SkipMission(Mission.OneStarMissions[Mission.CurrentMissionB], 1);
		}
	}
	
	private void FinishMissionCOnClick()
	{
		if (Mission.CurrentMissionC < Mission.OneStarMissions.Length && !MissionTabs[2].IsAnimating)
		{
			SkipMission(Mission.OneStarMissions[Mission.CurrentMissionC], 2);
		}
	}

    public void SkipMission(Mission missionToSkip, int tabIndex)
    {
        if (missionToSkip.Progress < missionToSkip.Goal && !AVMsgBox.IsShowingDialog())
        {
            AVMsgBox.Show("Are You Sure? ",
                                   "Are you sure you want to skip this mission for " + (missionToSkip.Stars * 2500) + " Coins?",
                                   AVMsgBoxType.YES_NO,
                                   (AVMsgBoxResponse response) => {
                                        if (response == AVMsgBoxResponse.YES)
                                        {
                                            if (GameData.CoinsToSpend >= (missionToSkip.Stars * 2500))
                                            {
                                                SkipMissionAfterPopup(missionToSkip, tabIndex);
                                            }
                                            else
                                            {
                                                NMenuManager.Manager.DisplayShopMenu(NMenuManager.coin, "Missions");
                                            }
                                        }
                                    });
        }
    }
    
    public void SkipMissionAfterPopup(Mission missionToSkip, int tabIndex)
    {
       
        if (NMenuManager.Manager.CanSpendAmountAndPurchase(missionToSkip.Stars * 2500) == NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
        {
            UpdateCoinGem();
            
            int missionCurrentStars = Mission.StarsInRank;
            int currentRank = Mission.CurrentRank;
            missionToSkip.Skip = true;
            missionToSkip.Progress = missionToSkip.Goal;
		
		if(CoroutineQueue.Count <= 0 && !runningCoroutine )
		{
			StartCoroutine(UpdateProgressBar(missionToSkip.Stars, missionCurrentStars, currentRank));
		}
		else
		{
			CoroutineQueue.Enqueue(UpdateProgressBar(missionToSkip.Stars, missionCurrentStars, currentRank));
			Debug.Log("SIZE "+CoroutineQueue.Count);
		}
		
            
            if (tabIndex == 0)
            {
                UpdateMissionTabA();
            }
            else if (tabIndex == 1)
            {
                UpdateMissionTabB();
            }
            else
            {
                UpdateMissionTabC();
            }
            
            
            PlayerData.SaveAll();
        }
    }
    
    private IEnumerator UpdateProgressBar(int stars, int missionCurrentStars, int currentRank)
    {
        float UpDownTime         = 0.7f;
        float UpDownScale        = 1.2f;

        
		CurrentMultiplierStarObject.transform.localScale = Vector3.one;
        StartCoroutine(ScaleUpDown(CurrentMultiplierStarObject, Vector3.one * UpDownScale, UpDownTime));
        
        runningCoroutine = true;
        
        float scaleTo = 0;
        Vector3 startScale = XPBarFill.scale;
        
        if (missionCurrentStars + stars > Mission.Ranks[currentRank].StarsInLevel)
        {
            stars -= (Mission.Ranks[currentRank].StarsInLevel - missionCurrentStars);
			scaleTo = XP_BAR_MAX_FILL;
        }
        else
        {
			scaleTo = XP_BAR_MAX_FILL * ((float)(missionCurrentStars + stars) / (float)Mission.Ranks[currentRank].StarsInLevel);
            stars = 0;
        }
        
        float timeToWait = 0.5f;
        float t = 0;
        
        while(t < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
            {
                t += Time.deltaTime;
            }
            
            if (GameData.GameState == GameState.Playing)
            {
                yield break;
            }
            
            XPBarFill.scale = Vector3.Lerp( startScale,
                                            new Vector3(scaleTo, XPBarFill.scale.y, XPBarFill.scale.y), 
                                            t * (1 / timeToWait));
            yield return new WaitForEndOfFrame();
        }
        
		if (XPBarFill.scale.x >= XP_BAR_MAX_FILL)
        {
            XPBarFill.scale = new Vector3(0, XPBarFill.scale.y, XPBarFill.scale.z);
            scaleTo = 0;
            
            if (currentRank < Mission.Ranks.Length - 1)
            {
                currentRank++;
            }
        
            StartCoroutine(ScaleUpDown(CurrentMultiplier.gameObject, Vector3.one * UpDownScale, UpDownTime));
            StartCoroutine(ScaleUpDown(NextMultiplier.gameObject, Vector3.one * UpDownScale, UpDownTime));
            StartCoroutine(ScaleUpDown(NextMultiplierStarObject, Vector3.one * UpDownScale, UpDownTime));
            StartCoroutine(ScaleUpDown(CoinAmount.gameObject, Vector3.one * UpDownScale, UpDownTime));
            StartCoroutine(ScaleUpDown(CurrentLevel.gameObject, Vector3.one * UpDownScale, UpDownTime));
            StartCoroutine(ScaleUpDown(NextLevel.gameObject, Vector3.one * UpDownScale, UpDownTime));
            StartCoroutine(ScaleUpDown(CurrentLevelBack.gameObject, Vector3.one * UpDownScale, UpDownTime));
            StartCoroutine(ScaleUpDown(NextLevelBack.gameObject, Vector3.one * UpDownScale, UpDownTime));
            
            yield return new WaitForSeconds(UpDownTime / 2);
            
            SetMultiplierText(currentRank);
            
            yield return new WaitForSeconds(UpDownTime / 2);
            
            if (stars > 0)
            {
                StartCoroutine(UpdateProgressBar(stars, 0, currentRank));
                runningCoroutine = true;
            }
            else
            {
                runningCoroutine = false;
            }
        }
        else
        {
            runningCoroutine = false;
        }
		
		SetMultiplierText(currentRank);
				if (CoroutineQueue.Count > 0 && !runningCoroutine)
		{
			StartCoroutine(CoroutineQueue.Dequeue());
		}
    }
    
    IEnumerator ScaleUpDown(GameObject objToScale, Vector3 scaleTo, float time)
    {
        float timeToWait = time / 2;
        float t = 0;
        
        Vector3 startScale = objToScale.transform.localScale;
        
        while(t < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
            {
                t += Time.deltaTime;
            }
            
            if (GameData.GameState == GameState.Playing)
            {
                yield break;
            }
           
            objToScale.transform.localScale = Vector3.Lerp( startScale,
                                                            scaleTo, 
                                                            t * (1 / timeToWait));
            yield return new WaitForEndOfFrame();
        }
        
        timeToWait = time / 2;
        t = 0;
        
        while(t < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
            {
                t += Time.deltaTime;
            }
            
            if (GameData.GameState == GameState.Playing)
            {
                yield break;
            }

            objToScale.transform.localScale = Vector3.Lerp( scaleTo,
                                                            startScale, 
                                                            t * (1 / timeToWait));
            yield return new WaitForEndOfFrame();
        }
    }  

	void UpdateAllMissionTabs()
	{
        UpdateMissionTabA();
        UpdateMissionTabB();
        UpdateMissionTabC();	
	}  
	
	public void UpdateMissionTabA()
	{
		int currentMissionA = Mission.CurrentMissionA;
		MissionTabs[0].UpdateWithMission(Mission.OneStarMissions[currentMissionA], true);
		
		if (Mission.OneStarMissions[currentMissionA].Progress >= Mission.OneStarMissions[currentMissionA].Goal)
		{
			Mission.UpdateCurrentMissionSet();
			currentMissionA = Mission.CurrentMissionA;
			MissionTabs[0].AnimateComplete(Mission.OneStarMissions[currentMissionA]);
		}
	}
	
	public void UpdateMissionTabB()
	{
		int currentMissionB = Mission.CurrentMissionB;
		MissionTabs[1].UpdateWithMission(Mission.OneStarMissions[currentMissionB], true);
		
		if (Mission.OneStarMissions[currentMissionB].Progress >= Mission.OneStarMissions[currentMissionB].Goal)
		{
			Mission.UpdateCurrentMissionSet();
			currentMissionB = Mission.CurrentMissionB;
			MissionTabs[1].AnimateComplete(Mission.OneStarMissions[currentMissionB]);
		}
	}

	public void UpdateMissionTabC()
	{
		int currentMissionC = Mission.CurrentMissionC;
		MissionTabs[2].UpdateWithMission(Mission.OneStarMissions[currentMissionC], true);
		
		if (Mission.OneStarMissions[currentMissionC].Progress >= Mission.OneStarMissions[currentMissionC].Goal)
		{
			Mission.UpdateCurrentMissionSet();
			currentMissionC = Mission.CurrentMissionC;
			MissionTabs[2].AnimateComplete(Mission.OneStarMissions[currentMissionC]);
		}
	}
	
    public override void OnBackButtonPressed()	// is called externally, make sure its an override
    {
        BackButtonOnClick(); 	// based on different possible screen flows, back button may do something other than pop
    }	
    
    // When the back button on the menu is pressed
    void BackButtonOnClick()
    {   
        if (!MissionsAnimating)
        {   
            GameAudioController.PlayMenuBack(); 			// play back sound 
        
            StartCoroutine(AnimatedHide(delegate
            { 
                NMenuManager.Manager.PopMenu();					// pop to main menu 
            })); 	
        }
    }	

    public override void Hide()	// hide myself 
    {
        pressedSignIn    = false;
        base.Hide();
    }
    
    void MissionsButtonOnClick()
    {
    
    }
    
    void DailyTaskButtonOnClick()
    {
        if (!MissionsAnimating)
        {   
            StartCoroutine(AnimatedHide(delegate
            { 
                NMenuManager.Manager.PopMenu();					// pop to main menu 
                NMenuManager.Manager.DisplayDailyTaskMenu();	// go to dailytask
            })); 			
        }
    }
    
    void AchievementsButtonOnClick()
    {
        if (AVGooglePlayInterface.IsSignedIn())
        {
            AVGooglePlayInterface.ShowAchievements();
        }
        else
        {
            AVGooglePlayInterface.SignIn();
            pressedSignIn = true;
        }
    }
    
	private void CoinsOnClick()
	{
		NMenuManager.Manager.DisplayShopMenu(NMenuManager.coin, "Missions");
	}
	
	private void GemsOnClick()
	{
		NMenuManager.Manager.DisplayShopMenu(NMenuManager.gem, "Missions");
	}
    
    void Update()
    {
        if (pressedSignIn && AVGooglePlayInterface.IsSignedIn())
        {
            AVGooglePlayInterface.ShowAchievements();
            pressedSignIn = false;
        }
    }
}
