using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuMissionsComplete : IMenu
{

    private const int XP_BAR_MAX_FILL = 9;
    public GameObject ContinueObject;
    public GameObject PanelObject;

    public tk2dUIItem ContinueButton;

    public tk2dUIItem Coins;
    public tk2dUIItem Gems;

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

    private Vector3 initialContinuePosition;
    private Vector3 initialPanelPosition;

    //HUD
    public GameObject LeftBadgeParent;
    public GameObject RightBadgeParent;
    private GameObject leftBadge = null;
    private GameObject rightBadge = null;

    float XOffscreenOffset = -10.0f;
    float YOffscreenOffset = 10.0f;

    bool MissionsAnimating;
    // Use this for initialization
    void Start()
    {
        CoroutineQueue = new Queue<IEnumerator>();

        initialContinuePosition = ContinueObject.transform.localPosition;
        ContinueButton.OnClick += OnBackButtonPressed;

        Coins.OnClick += CoinsOnClick;
        Gems.OnClick += GemsOnClick;

        initialPanelPosition = PanelObject.transform.localPosition;

        MissionTabs[0].SkipMissionButton.OnClick += FinishMissionAOnClick;
        MissionTabs[1].SkipMissionButton.OnClick += FinishMissionBOnClick;
        MissionTabs[2].SkipMissionButton.OnClick += FinishMissionCOnClick;
    }

    public void SetBarExternal()
    {
        SetMultiplierText(Mission.CurrentRank);
        XPBarFill.scale = new Vector3(XP_BAR_MAX_FILL * ((float)Mission.StarsInRank / (float)Mission.Ranks[Mission.CurrentRank].StarsInLevel), XPBarFill.scale.y, XPBarFill.scale.z);
    }

    public override void Show()
    {
        base.Show();


        //Clear the queue
        CoroutineQueue.Clear();
        runningCoroutine = false;

        ResetMissionTabsForAnimation();
        UpdateAllMissionTabs();
        StartCoroutine(AnimatedShow());
    }

    void UpdateCoinGem()
    {
        CoinAmount.text = GameData.CoinsToSpend.ToString("N0");
        GemAmount.text = GameData.GemsToSpend.ToString("N0");
    }

    void SetMultiplierText(int currentRank)
    {
        if (rightBadge != null)
            Destroy(rightBadge);
        if (leftBadge != null)
            Destroy(leftBadge);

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
        if (currentRank + 1 < Mission.Ranks.Length)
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
        NextMultiplierStar.text = "x" + (Mission.CurrentMultiplier + 1 + ((Mission.Ranks[Mission.CurrentRank].Reward == Mission.RankRewards.Multiplier) ? 1 : 0));
        NextMultiplier.text = NextMultiplierStar.text + " multiplier";

        NextRankCoinAmount.text = string.Empty + Mission.Ranks[Mission.CurrentRank].CoinReward;

        ProgressToNext.text = Mission.StarsInRank + "/" + Mission.Ranks[Mission.CurrentRank].StarsInLevel;
        UpdateCoinGem();
    }

    IEnumerator AnimatedShow()
    {
        MissionsAnimating = true;
        ResetMissionTabsForAnimation();

        AVUtility.TweenPositionEaseInOut(ContinueObject, TWEEN_POSITION_TIME, initialContinuePosition);
        AVUtility.TweenPositionEaseInOut(PanelObject, TWEEN_POSITION_TIME, initialPanelPosition);

        yield return new WaitForSeconds(TWEEN_POSITION_TIME);

        MissionsAnimating = false;
    }

    public IEnumerator AnimatedHide(System.Action finishAction)
    {
        MissionsAnimating = true;
        AVUtility.TweenPositionEaseInOut(ContinueObject, TWEEN_POSITION_TIME, initialContinuePosition + Vector3.down * YOffscreenOffset);
        AVUtility.TweenPositionEaseInOut(PanelObject, TWEEN_POSITION_TIME, initialPanelPosition + Vector3.up * YOffscreenOffset);
        yield return new WaitForSeconds(TWEEN_POSITION_TIME);
        MissionsAnimating = false;
        finishAction();
    }

    void ResetMissionTabsForAnimation()
    {
        ContinueObject.transform.localPosition = initialContinuePosition + Vector3.down * YOffscreenOffset;
        PanelObject.transform.localPosition = initialPanelPosition + Vector3.up * YOffscreenOffset;
    }

    void FinishMissionAOnClick()
    {
        if (Mission.CurrentMissionA < Mission.OneStarMissions.Length && MissionTabs[0].IsAnimating == false)
        {
            SkipMission(Mission.OneStarMissions[Mission.CurrentMissionA], 0);
        }
    }

    void FinishMissionBOnClick()
    {
        if (Mission.CurrentMissionB < Mission.OneStarMissions.Length && MissionTabs[1].IsAnimating == false)
        {
            SkipMission(Mission.OneStarMissions[Mission.CurrentMissionB], 1);
        }
    }

    void FinishMissionCOnClick()
    {
        if (Mission.CurrentMissionC < Mission.OneStarMissions.Length && MissionTabs[2].IsAnimating == false)
        {
            SkipMission(Mission.OneStarMissions[Mission.CurrentMissionC], 2);
        }
    }

    public void SkipMission(Mission missionToSkip, int tabIndex)
    {
        if (missionToSkip.Progress < missionToSkip.Goal)
        {
            if (!AVMsgBox.IsShowingDialog()) {
                AVMsgBox.Show("Are You Sure? ", "Are you sure you want to skip this mission for " + (2500 * missionToSkip.Stars) + " Coins?", AVMsgBoxType.YES_NO, 
                delegate(AVMsgBoxResponse response) {
                    if (response == AVMsgBoxResponse.YES) {
                        if (GameData.CoinsToSpend >= 2500 * missionToSkip.Stars) {
                            SkipMissionAfterPopup(missionToSkip, tabIndex);
                        }
                        else {
                            NMenuManager.Manager.DisplayShopMenu(NMenuManager.coin, "Missions");
                        }
                    }
                });
            }
        }
    }

    public void SkipMissionAfterPopup(Mission missionToSkip, int tabIndex) {
        if (NMenuManager.Manager.CanSpendAmountAndPurchase(2500 * missionToSkip.Stars) == NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD )
        {
            //Save the state before the complete mission
            var originalStars = Mission.StarsInRank;
            var currentRank = Mission.CurrentRank;

            missionToSkip.Skip = true;
            missionToSkip.Progress = missionToSkip.Goal;

            if (CoroutineQueue.Count <= 0 && runningCoroutine == false)
            {
                StartCoroutine(UpdateProgressBar(missionToSkip.Stars, originalStars, currentRank));
            }
            else
            {
                CoroutineQueue.Enqueue(UpdateProgressBar(missionToSkip.Stars, originalStars, currentRank));
                Debug.Log("SIZE " + CoroutineQueue.Count);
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

    IEnumerator UpdateProgressBar(int stars, int missionCurrentStars, int currentRank)
    {
        float UpDownTime = 0.7f;
        float UpDownScale = 1.2f;
        CurrentMultiplierStarObject.transform.localScale = Vector3.one;
        StartCoroutine(ScaleUpDown(CurrentMultiplierStarObject, Vector3.one * UpDownScale, UpDownTime));
        runningCoroutine = true;

        float scaleTo = 0;
        Vector3 startScale = XPBarFill.scale;
        if (missionCurrentStars + stars > Mission.Ranks[currentRank].StarsInLevel)
        {
            stars -= Mission.Ranks[currentRank].StarsInLevel - missionCurrentStars;
            scaleTo = XP_BAR_MAX_FILL;
        }
        else
        {
            scaleTo = XP_BAR_MAX_FILL * ((float)(missionCurrentStars + stars) / Mission.Ranks[currentRank].StarsInLevel);
            if (scaleTo == 0)
            {
                XPBarFill.scale = new Vector3(0, XPBarFill.scale.y, XPBarFill.scale.z);
                startScale = XPBarFill.scale;
            }
            stars = 0;
        }

        float timeToWait = 0.5f;
        float t = 0;
        while (t < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
                t += Time.deltaTime;

            if (GameData.GameState == GameState.Playing )
            {
                yield break;
            }

            XPBarFill.scale = Vector3.Lerp(startScale, new Vector3(scaleTo, XPBarFill.scale.y, XPBarFill.scale.z), t * (1.0f / timeToWait));
            yield return new WaitForEndOfFrame();
        }

        if (XPBarFill.scale.x >= XP_BAR_MAX_FILL)
        {
            XPBarFill.scale = new Vector3(0, XPBarFill.scale.y, XPBarFill.scale.z);
            scaleTo = 0;
            if (currentRank < Mission.Ranks.Length - 1)
                currentRank += 1;
        
            StartCoroutine(ScaleUpDown(CurrentMultiplier.gameObject, (Vector3.one * UpDownScale), UpDownTime));
            StartCoroutine(ScaleUpDown(NextMultiplier.gameObject, (Vector3.one * UpDownScale), UpDownTime));
            StartCoroutine(ScaleUpDown(NextMultiplierStarObject, (Vector3.one * UpDownScale), UpDownTime));
        
            StartCoroutine(ScaleUpDown(CurrentLevel.gameObject, (Vector3.one * UpDownScale), UpDownTime));
            StartCoroutine(ScaleUpDown(NextLevel.gameObject, (Vector3.one * UpDownScale), UpDownTime));
            StartCoroutine(ScaleUpDown(CurrentLevelBack.gameObject, (Vector3.one * UpDownScale), UpDownTime));
            StartCoroutine(ScaleUpDown(NextLevelBack.gameObject, (Vector3.one * UpDownScale), UpDownTime));
        
            yield return new WaitForSeconds(UpDownTime / 2.0f);
            SetMultiplierText(currentRank);
        
            yield return new WaitForSeconds(UpDownTime / 2.0f);
        
            if (stars > 0)
            {
                StartCoroutine(UpdateProgressBar(stars, 0, currentRank));
                runningCoroutine = true;
            }
            else
                runningCoroutine = false;
        }
        else
        {
            runningCoroutine = false;    
        }
        SetMultiplierText(currentRank);
        if (CoroutineQueue.Count > 0 && runningCoroutine == false)
        {
            StartCoroutine(CoroutineQueue.Dequeue());
        }

        Mission.M_IsRankDirty = true;
        PlayerData.SaveAll();
    }

    IEnumerator ScaleUpDown(GameObject objToScale, Vector3 scaleTo, float time)
    {
        float timeToWait = time / 2.0f;
        float t = 0;
        Vector3 startScale = objToScale.transform.localScale;
        while (t < timeToWait)
        {
            if(GameData.GameState != GameState.Pause)
                t += Time.deltaTime;
            if (GameData.GameState == GameState.Playing)
            {
                yield break;
            }
            objToScale.transform.localScale = Vector3.Lerp(startScale, scaleTo, t * (1.0f / timeToWait));
            yield return new WaitForEndOfFrame();
        }

        timeToWait = time / 2.0f;
        t = 0;
        while (t < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
                t += Time.deltaTime;
            if (GameData.GameState == GameState.Playing)
            {
                yield break;
            }

            objToScale.transform.localScale = Vector3.Lerp(scaleTo, startScale, t * (1.0f / timeToWait));
            yield return new WaitForEndOfFrame();
        }
    }

    void UpdateAllMissionTabs()
    {
        var missionIndexA = Mission.CurrentMissionA;
        MissionTabs[0].UpdateWithMission(Mission.OneStarMissions[missionIndexA], true);
        var missionIndexB = Mission.CurrentMissionB;
        MissionTabs[1].UpdateWithMission(Mission.OneStarMissions[missionIndexB], true);
        var missionIndexC = Mission.CurrentMissionC;
        MissionTabs[2].UpdateWithMission(Mission.OneStarMissions[missionIndexC], true);

        bool isAComplete = false;
        bool isBComplete = false;
        bool isCComplete = false;

        int starsA = 0;
        int starsB = 0;
        int starsC = 0;

        if (Mission.OneStarMissions[missionIndexA].Progress >= Mission.OneStarMissions[missionIndexA].Goal)
        {
            isAComplete = true;
            starsA = Mission.OneStarMissions[missionIndexA].Stars;
        }

        if (Mission.OneStarMissions[missionIndexB].Progress >= Mission.OneStarMissions[missionIndexB].Goal)
        {
            isBComplete = true;
            starsB = Mission.OneStarMissions[missionIndexB].Stars;
        }

        if (Mission.OneStarMissions[missionIndexC].Progress >= Mission.OneStarMissions[missionIndexC].Goal)
        {
            isCComplete = true;
            starsC = Mission.OneStarMissions[missionIndexC].Stars;
        }


        Mission.UpdateCurrentMissionSet();

        float waitTime = 0.5f;
        if (isAComplete)
        {
            missionIndexA = Mission.CurrentMissionA;
            StartCoroutine(SlideIn(MissionTabs[0], Mission.OneStarMissions[missionIndexA], waitTime));
            var missionCurrentStars = Mission.StarsInRank;
            var currentRank = Mission.CurrentRank;
            if (CoroutineQueue.Count <= 0 && runningCoroutine == false)
            {
                StartCoroutine(UpdateProgressBar(0, missionCurrentStars, currentRank));
            }
            else
            {
                CoroutineQueue.Enqueue(UpdateProgressBar(0, missionCurrentStars, currentRank));
                Debug.Log("SIZE " + CoroutineQueue.Count);
            }
            waitTime += 0.3f;
        }

        if (isBComplete)
        {
            missionIndexB = Mission.CurrentMissionB;
            StartCoroutine(SlideIn(MissionTabs[1], Mission.OneStarMissions[missionIndexB], waitTime));
            var missionCurrentStars = Mission.StarsInRank;
            var currentRank = Mission.CurrentRank;
            if (CoroutineQueue.Count <= 0 && runningCoroutine == false)
            {
                StartCoroutine(UpdateProgressBar(0, missionCurrentStars, currentRank));
            }
            else
            {
                CoroutineQueue.Enqueue(UpdateProgressBar(0, missionCurrentStars, currentRank));
                Debug.Log("SIZE " + CoroutineQueue.Count);
            }

            waitTime += 0.3f;
        }

        if (isCComplete)
        {
            missionIndexC = Mission.CurrentMissionC;
            StartCoroutine(SlideIn(MissionTabs[2], Mission.OneStarMissions[missionIndexC], waitTime));
            var missionCurrentStars = Mission.StarsInRank;
            var currentRank = Mission.CurrentRank;
            if (CoroutineQueue.Count <= 0 && runningCoroutine == false)
            {
                StartCoroutine(UpdateProgressBar(0, missionCurrentStars, currentRank));
            }
            else
            {
                CoroutineQueue.Enqueue(UpdateProgressBar(0, missionCurrentStars, currentRank));
            }
        }

        Mission.M_IsRankDirty = true;
        PlayerData.SaveAll();
    }

    IEnumerator SlideIn(MissionTabObject tabObject, Mission mission, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        tabObject.AnimateComplete(mission);
    }

    public void UpdateMissionTabA()
    {
        var missionIndex = Mission.CurrentMissionA;
        MissionTabs[0].UpdateWithMission(Mission.OneStarMissions[missionIndex], true);

        if (Mission.OneStarMissions[missionIndex].Progress >= Mission.OneStarMissions[missionIndex].Goal)
        {
            Mission.UpdateCurrentMissionSet();
            missionIndex = Mission.CurrentMissionA;
            MissionTabs[0].AnimateComplete(Mission.OneStarMissions[missionIndex]);
        }
    }

    public void UpdateMissionTabB()
    {
        var missionIndex = Mission.CurrentMissionB;
        MissionTabs[1].UpdateWithMission(Mission.OneStarMissions[missionIndex], true);

        if (Mission.OneStarMissions[missionIndex].Progress >= Mission.OneStarMissions[missionIndex].Goal)
        {
            Mission.UpdateCurrentMissionSet();
            missionIndex = Mission.CurrentMissionB;
            MissionTabs[1].AnimateComplete(Mission.OneStarMissions[missionIndex]);
        }
    }

    public void UpdateMissionTabC()
    {
        var missionIndex = Mission.CurrentMissionC;
        MissionTabs[2].UpdateWithMission(Mission.OneStarMissions[missionIndex], true);

        if (Mission.OneStarMissions[missionIndex].Progress >= Mission.OneStarMissions[missionIndex].Goal)
        {
            Mission.UpdateCurrentMissionSet();
            missionIndex = Mission.CurrentMissionC;
            MissionTabs[2].AnimateComplete(Mission.OneStarMissions[missionIndex]);
        }
    }

    public override void OnBackButtonPressed()
    {
        if (!MissionsAnimating)
        {
            GameAudioController.PlayMenuBack();
            StartCoroutine(AnimatedHide(() =>
            {
                NMenuManager.Manager.OnDeathMenuShow(false);
            }));
        }
    }

    void CoinsOnClick()
    {
        if (!MissionsAnimating)
        {
            StartCoroutine(AnimatedHide(() =>
            {
                NMenuManager.Manager.DisplayShopMenu(NMenuManager.coin, "Missions");
            }));
        }
    }

    void GemsOnClick()
    {
        if (!MissionsAnimating)
        {
            StartCoroutine(AnimatedHide(() =>
            {
                NMenuManager.Manager.DisplayShopMenu(NMenuManager.gem, "Missions");
            }));
        }
    }
}
