using System;
using System.Collections;
using UnityEngine;

public class MenuDailyTask : IMenu
{
	[Serializable]
	public class TaskPanel
	{
		public tk2dTextMesh Prize;
		public GameObject CompleteTick;
		
		public void UpdateInfo( int pos )
		{			
			int reward = PlayerData.DailyRewards[pos];
			string currency = " COINS";
			if (reward < 0)
			{
				currency = " GEMS";
			}
			this.Prize.text = System.Math.Abs(reward) + currency;
			if(DailyTaskManager.Manager.GetDaysCompletedIncludingToday() > pos)
				this.CompleteTick.SetActive(true);
			else
				this.CompleteTick.SetActive(false);
		}
	}
	

	public tk2dUIItem BackButton;
	
	public tk2dUIItem MissionsButton;
	
	public tk2dUIItem DailyTaskButton;
	
	public tk2dUIItem Achievements;
	
	public GameObject BackButtonObject;
	
	public GameObject DailyTaskObject;
		
	public GameObject PanelObject;
	
	public GameObject MissionsObject;

	public GameObject AchievementsObject;

	private Vector3 initialBackPosition;
	
	private Vector3 initialDailyTaskPosition;
	
	private Vector3 initialMissionPosition;
	
	private Vector3 initialPanelPosition;
	
	private Vector3 initialAchievementsPosition;
	
	private bool pressedSignIn = false;
	
	private float XOffscreenOffset = (float)(Screen.width / 2) * csGranRun.Instance.GetCameraOrtzoomSize() / (float)Screen.height;
	
	private float YOffscreenOffset = (float)(Screen.height / 2) * csGranRun.Instance.GetCameraOrtzoomSize() / (float)Screen.height;

	public tk2dTextMesh TimeRemainingLabel;
	
	public tk2dTextMesh WOD;
	public tk2dTextMesh WODOutline;
	public GameObject WODHolder;
	public GameObject DayCompleteHolder;
	
	public tk2dTextMesh Prize;
	public GameObject PrizeCoin;
	public GameObject PrizeGem;
	
	private int m_PreviousSecond = -1;
	
	private float TabAX;
	
	private float TabBX;
	
	private float TabCX;
	
	private float TabDX;
	
	private float TabEX;
	
	private Vector3 BackButtonPos;
	
	private Vector3 TimeRemainingPos;
	
	private Vector3 DailTaskPos;
	
	private Vector3 CurrentWordPos;
	
	private bool AnimatingMenu;
	
	private Vector3 XOffset = new Vector3(Screen.width + csGranRun.Instance.MenuCameraOffset, 0f, 0f);
	
	private Vector3 UpOffset = new Vector3(0f, Screen.height, 0f);
	
	private Vector3 DownOffset = new Vector3(0f, -Screen.height, 0f);
	
	public MenuDailyTask.TaskPanel[] TaskPanels;

	private void Start()
	{
		this.BackButton.OnClick += new Action(this.BackButtonOnClick);
		this.DailyTaskButton.OnClick += new Action(this.DailyTaskButtonOnClick);
		this.MissionsButton.OnClick += new Action(this.MissionsButtonOnClick);
		this.initialBackPosition = this.BackButtonObject.transform.localPosition;
		this.initialMissionPosition = this.MissionsObject.transform.localPosition;
		this.initialDailyTaskPosition = this.DailyTaskObject.transform.localPosition;
		this.initialPanelPosition = this.PanelObject.transform.localPosition;
		this.initialAchievementsPosition = this.AchievementsObject.transform.localPosition;
		
		for(int i = 0; i < TaskPanels.Length; ++i)
			TaskPanels[i].UpdateInfo(i);
		
		Achievements.OnClick += new Action(AchievementsButtonOnClick);
	}
	
	void Update()
	{
		var timeLeft = DateTime.Today.AddDays(1) - DateTime.Now;
		
		if(timeLeft.Seconds != m_PreviousSecond)
		{
			m_PreviousSecond = timeLeft.Seconds;
			string hours = ((timeLeft.Hours.ToString().Length == 1) ? "0" : string.Empty) + timeLeft.Hours;
			string minutes = ((timeLeft.Minutes.ToString().Length == 1) ? "0" : string.Empty) + timeLeft.Minutes;
			string seconds = ((timeLeft.Seconds.ToString().Length == 1) ? "0" : string.Empty) + timeLeft.Seconds;
			TimeRemainingLabel.text = hours + ":" + minutes + ":" + seconds;
		}
		
		if(pressedSignIn && AVGooglePlayInterface.IsSignedIn())
		{
			AVGooglePlayInterface.ShowAchievements();
			pressedSignIn = false;
		}
	}

	public override void Show()
	{
		base.Show();
		
		DailyTaskManager.Manager.CheckForWordReset();
		
		for(int i = 0; i < TaskPanels.Length; ++i)
		{
			TaskPanels[i].UpdateInfo(i);
		}
		
		int prize = PlayerData.DailyRewards[DailyTaskManager.Manager.GetDaysCompleted()];
		Prize.text = "WIN " + System.Math.Abs(prize);
		
		if(prize >= 0){
			PrizeCoin.SetActive(true);
			PrizeGem.SetActive(false);
		}else{
			PrizeCoin.SetActive(false);
			PrizeGem.SetActive(true);
		}
		
		if(!DailyTaskManager.Manager.WordAvailable)
		{
			DayCompleteHolder.SetActive(true);
			WODHolder.SetActive(false);
		}else{
			DayCompleteHolder.SetActive(false);
			WODHolder.SetActive(true);
		}
		
		base.StartCoroutine(AnimatedShow());
		PlayerData.ShowingNewDailyMissionTag = false;
		PositionWOD();
	}
	
	private void PositionWOD()
	{
		WODOutline.text = DailyTaskManager.Manager.GetCurrentWord().ToUpper();
		WOD.text = DailyTaskManager.Manager.GetCurrentProgress().ToUpper();
		
		WODOutline.transform.localPosition = new Vector3(-WODOutline.GetEstimatedMeshBoundsForString(DailyTaskManager.Manager.GetCurrentWord().ToUpper()).extents.x, WODOutline.transform.localPosition.y, WODOutline.transform.localPosition.z);
		WOD.transform.localPosition = WODOutline.transform.localPosition;
	}

	public override void StartCameraTransition()
	{
		csGranRun.Instance.ApplyCameraTransform(csGranRun.Instance.MenuCamTransforms.Missions);
	}

	public override void Hide()
	{
		this.pressedSignIn = false;
		base.Hide();
	}

	private void ResetAnimationTransforms()
	{
		this.BackButtonObject.transform.localPosition = this.initialBackPosition + Vector3.down * this.YOffscreenOffset;
		this.MissionsObject.transform.localPosition = this.initialMissionPosition + Vector3.down * this.YOffscreenOffset;
		this.DailyTaskObject.transform.localPosition = this.initialDailyTaskPosition + Vector3.down * this.YOffscreenOffset;
		this.PanelObject.transform.localPosition = this.initialPanelPosition + Vector3.up * this.YOffscreenOffset;
		this.AchievementsObject.transform.localPosition = this.initialAchievementsPosition + Vector3.down * this.YOffscreenOffset;
	}

	private IEnumerator AnimatedShow()
	{
		this.AnimatingMenu = true;
		this.ResetAnimationTransforms();
		AVUtility.TweenPositionEaseInOut(this.BackButtonObject, TWEEN_POSITION_TIME, this.initialBackPosition);
		AVUtility.TweenPositionEaseInOut(this.MissionsObject, TWEEN_POSITION_TIME, this.initialMissionPosition);
		AVUtility.TweenPositionEaseInOut(this.DailyTaskObject, TWEEN_POSITION_TIME, this.initialDailyTaskPosition);
		AVUtility.TweenPositionEaseInOut(this.PanelObject, TWEEN_POSITION_TIME, this.initialPanelPosition);
		AVUtility.TweenPositionEaseInOut(this.AchievementsObject, TWEEN_POSITION_TIME, this.initialAchievementsPosition);
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		this.AnimatingMenu = false;
		yield break;
	}

	private IEnumerator AnimatedHide(Action finishAction)
	{
		this.AnimatingMenu = true;
		AVUtility.TweenPositionEaseInOut(this.BackButtonObject, TWEEN_POSITION_TIME, this.initialBackPosition + Vector3.down * this.YOffscreenOffset);
		AVUtility.TweenPositionEaseInOut(this.MissionsObject, TWEEN_POSITION_TIME, this.initialMissionPosition + Vector3.down * this.YOffscreenOffset);
		AVUtility.TweenPositionEaseInOut(this.DailyTaskObject, TWEEN_POSITION_TIME, this.initialDailyTaskPosition + Vector3.down * this.YOffscreenOffset);
		AVUtility.TweenPositionEaseInOut(this.PanelObject, TWEEN_POSITION_TIME, this.initialPanelPosition + Vector3.up * this.YOffscreenOffset);
		AVUtility.TweenPositionEaseInOut(this.AchievementsObject, TWEEN_POSITION_TIME, this.initialAchievementsPosition + Vector3.down * this.YOffscreenOffset);
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		this.AnimatingMenu = false;
		finishAction();
	}

	private void BackButtonOnClick()
	{
		if (!this.AnimatingMenu)
		{
			GameAudioController.PlayMenuBack();
			base.StartCoroutine(this.AnimatedHide(delegate
			{
				NMenuManager.Manager.PopMenu();
			}));
		}
	}

	private void MissionsButtonOnClick()
	{
		if (!this.AnimatingMenu)
		{
			base.StartCoroutine(this.AnimatedHide(delegate
			{
				NMenuManager.Manager.PopMenu();
				NMenuManager.Manager.DisplayMissionsMenu();
			}));
		}
	}

	private void AchievementsButtonOnClick()
	{
		if(AVGooglePlayInterface.IsSignedIn())
		{
			AVGooglePlayInterface.ShowAchievements();
		}
		else
		{
			AVGooglePlayInterface.SignIn();
			pressedSignIn = true;
		}
	}

	private void DailyTaskButtonOnClick()
	{
		// Nothing
	}

	public override void OnBackButtonPressed()
	{
		this.BackButtonOnClick();
	}
}
