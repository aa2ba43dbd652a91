/*
 * Drives the game's menu flow as a stack of IMenu screens, and passes HUD calls through to
 * MenuPlay. Awake registers the static Manager, finds each menu object in the scene and
 * deactivates every UIPanel. Start then loads saved options and pushes the first main menu.
 * Display methods push onto MenuStack in one of three ways: hide the top and show the new menu,
 * lay the new menu over the visible top, or push without showing so that a later pop reveals it.
 * PopMenu hides the top and usually shows the menu below, quitting the application when nothing is
 * left.
 */
using System.Collections.Generic;
using UnityEngine;

public class NMenuManager : IMenuManager {
    /// <summary>
    /// Returned by the two spend methods: HAS_ENOUGH_GOLD only from the coin path, HAS_ENOUGH_GEMS
    /// only from the gem path, and NO_CURRENCY when the balance is short and nothing was changed.
    /// </summary>
    public enum PurchaseResult { HAS_ENOUGH_GOLD, HAS_ENOUGH_GEMS, NO_CURRENCY };

    public const int coin = 2;
    public const int gem = 1;
    public const int neither = 0;

    /// <summary>
    /// Set once focus loss has pushed the pause menu, so repeated focus-loss events don't stack
    /// another pause; it is cleared whenever focus returns.
    /// </summary>
    private bool paused = false;
    public AudioLowPassFilter lowPassFilter;
    /// <summary>
    /// False until the first DisplayMainMenu call; after that, main-menu requests show MenuMain2
    /// instead of MenuMain.
    /// </summary>
    private bool shownMainMenu = false;
    /// <summary>
    /// Static handle set in Awake. OnApplicationFocus and DisplayPauseMenu read panels through it,
    /// so it is null until Awake has run.
    /// </summary>
    public static NMenuManager Manager = null;

    //display states
    public Stack<IMenu> MenuStack = new Stack<IMenu>();
    /// <summary>
    /// Each menu reference is filled by a scene lookup in Awake and stays null if the scene has no
    /// such object.
    /// </summary>
    private MenuDailyTask m_MenuDailyTask;
    private MenuDeath m_MenuDeath;
    private MenuMain m_MenuMain;
    private MenuMain2 m_MenuMain2;
    private MenuCharacterSelect m_MenuCharacterSelect;
    [HideInInspector]
    public MenuNotEnoughGems m_MenuNotEnoughGems;
    private MenuMissions m_MenuMissions;
    private MenuOptions m_MenuSettings;
    private MenuPause m_MenuPause;
    private MenuPlay m_MenuPlay;
    private MenuShop m_MenuShop;
    private MenuResurrection m_MenuResurrection;
    private MenuFreeCoinGem m_MenuFreeCoinGem;
    private MenuDaredevilPopup m_DaredevilPopup;
    private MenuSantaPopup m_SantaPopup;
    private MenuMonthlyPopup m_MonthlyPopup;
    private MenuMysteryCard m_MenuMysteryCard;
    private MenuMysteryCardPopup m_MenuMysteryCardPopup;
    private MenuCardCharacterUnlock m_MenuCardCharacterUnlock;
    [HideInInspector]
    public MenuMissionsComplete m_MissionComplete;
    private MenuHighScore m_MenuHighScore;

    /// <summary>
    /// Scene objects that ShowMenu switches on or off from the flags of the menu being shown.
    /// </summary>
    public GameObject ShadowBackgroundObject;
    public GameObject ResurrectionWhiteBack;
    public GameObject PaintSplat;
    /// <summary>
    /// The horizontal scale of both sprites is adjusted once in Start by SetPaintSplatSize.
    /// </summary>
    public tk2dSprite PaintSplatTop, PaintSplatBottom;

    /// <summary>
    /// Unity calls Awake before Start, so the menus are found and every UIPanel is switched off
    /// before Start pushes the first menu; panels left active in the scene would otherwise show
    /// alongside it.
    /// </summary>
    private void Awake() {
        Manager = this;

        // Setup Drawing Dimensions
        DrawingSettings.DetectDimensions();

        // Get Menus
        m_MenuDailyTask = FindObjectOfType(typeof(MenuDailyTask)) as MenuDailyTask;
        m_MenuDeath = FindObjectOfType(typeof(MenuDeath)) as MenuDeath;
        m_MenuMain = FindObjectOfType(typeof(MenuMain)) as MenuMain;
        m_MenuMain2 = FindObjectOfType(typeof(MenuMain2)) as MenuMain2;
        m_MenuCharacterSelect = FindObjectOfType(typeof(MenuCharacterSelect)) as MenuCharacterSelect;
        m_MenuMissions = FindObjectOfType(typeof(MenuMissions)) as MenuMissions;
        m_MenuSettings = FindObjectOfType(typeof(MenuOptions)) as MenuOptions;
        m_MenuPlay = FindObjectOfType(typeof(MenuPlay)) as MenuPlay;
        m_MenuShop = FindObjectOfType(typeof(MenuShop)) as MenuShop;
        m_MenuPause = FindObjectOfType(typeof(MenuPause)) as MenuPause;
        m_MenuResurrection = FindObjectOfType(typeof(MenuResurrection)) as MenuResurrection;
        m_MenuNotEnoughGems = FindObjectOfType(typeof(MenuNotEnoughGems)) as MenuNotEnoughGems;
        m_MenuFreeCoinGem = FindObjectOfType(typeof(MenuFreeCoinGem)) as MenuFreeCoinGem;
        m_DaredevilPopup = FindObjectOfType(typeof(MenuDaredevilPopup)) as MenuDaredevilPopup;
        m_SantaPopup = FindObjectOfType(typeof(MenuSantaPopup)) as MenuSantaPopup;
        m_MissionComplete = FindObjectOfType(typeof(MenuMissionsComplete)) as MenuMissionsComplete;
        m_MenuHighScore = FindObjectOfType(typeof(MenuHighScore)) as MenuHighScore;
        m_MonthlyPopup = FindObjectOfType(typeof(MenuMonthlyPopup)) as MenuMonthlyPopup;
        m_MenuMysteryCard = FindObjectOfType(typeof(MenuMysteryCard)) as MenuMysteryCard;
        m_MenuMysteryCardPopup = FindObjectOfType(typeof(MenuMysteryCardPopup)) as MenuMysteryCardPopup;
        m_MenuCardCharacterUnlock = FindObjectOfType(typeof(MenuCardCharacterUnlock)) as MenuCardCharacterUnlock;

        // Disable All Menus
        UIPanel[] pans = FindObjectsOfType(typeof(UIPanel)) as UIPanel[];
        foreach (UIPanel pan in pans) {
            NGUITools.SetActive(pan.gameObject, false);
        }

        BMXEnvironmentManager.Instance.Initialise();
    }
    /// <summary>
    /// Acts only while GameData.IsPaused: PopMenu hides the top menu and shows the one beneath it,
    /// then MenuPlay runs its resume countdown coroutine.
    /// </summary>
    public void ResumeGame() {
        //Fixes Black screen, pausing the game when not displaying menu
        if (GameData.IsPaused) {
            NMenuManager.Manager.PopMenu();
            NMenuManager.Manager.SetPlayResumeCountdown();
        }
    }
    /// <summary>
    /// Order matters: the splat scale is fixed and saved options are copied into GameData before
    /// the first menu's Show runs.
    /// </summary>
    private void Start() {
        SetPaintSplatSize();
        LoadGameData();
        DisplayMainMenu();

        if (Debug.isDebugBuild) {
            AVMsgBox.Show("Debug Mode!",
                "You're currently in development mode! In-App Purchases are free and there's a sweet FPS counter down the bottom left!");
        }
    }

    //Detect if another app has pulled us out of focus, if so pause game and then set pause
    void OnApplicationFocus(bool focus) {
        // Pauses only when focus is lost mid-run and no message box, not-enough-gems panel or
        // resurrection panel is up, and only if this focus loss hasn't already paused the game.
        if (!focus && GameData.GameState == GameState.Playing && !AVMsgBox.IsShowingDialog() &&
            !Manager.m_MenuNotEnoughGems.IsPanelShowing() && !Manager.m_MenuResurrection.IsPanelShowing() && !paused) {
            paused = true;
            DisplayPauseMenu();

            return;
        }

        // Any regained focus clears the flag, whether or not a pause was pushed.
        if (focus) {
            paused = false;
        }
    }

    /// <summary>
    /// Multiplies both splats' x scale by intendedAspect / currentAspect, where aspect means height
    /// over width. For example, a 1080x1920 portrait screen gives 1920/1080 ≈ 1.778, so x scales by
    /// 1.667/1.778 ≈ 0.94, while a screen with aspect exactly 5/3 is left unchanged. It is skipped
    /// if either sprite is unassigned, and it multiplies whatever scale the scene set.
    /// </summary>
    void SetPaintSplatSize() {
        if (PaintSplatBottom != null && PaintSplatTop != null) {
            float intendedAspect = 5f / 3f;
            // The float cast avoids integer division, which would truncate 1920/1080 to 1.
            float currentAspect = (float)Screen.height / Screen.width;
            Vector3 topScale = PaintSplatTop.scale;
            topScale.x *= intendedAspect / currentAspect;
            Vector3 botScale = PaintSplatBottom.scale;
            botScale.x *= intendedAspect / currentAspect;
            PaintSplatBottom.scale = botScale;
            PaintSplatTop.scale = topScale;
        }
    }
    /// <summary>
    /// Escape, which Unity also reports for the Android back button, or P passes a back press to
    /// whichever menu is on top; with an empty stack nothing happens.
    /// </summary>
    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P)) {
            if (MenuStack.Count > 0)
                MenuStack.Peek().OnBackButtonPressed();
        }
    }

    /// <summary>
    /// Reloads saved data, then copies the saved sensitivity, sound and music settings from
    /// PlayerData into GameData; SaveGameData does the reverse copy.
    /// </summary>
    private void LoadGameData() {
        GameData.LoadSavedData();
        GameData.OptionSensitivity = PlayerData.Sensitivity;
        GameData.OptionSoundVolume = PlayerData.Sound;
        GameData.OptionMusicVolume = PlayerData.Music;
    }
    private void SaveGameData() {
        PlayerData.Sensitivity = GameData.OptionSensitivity;
        PlayerData.Sound = GameData.OptionSoundVolume;
        PlayerData.Music = GameData.OptionMusicVolume;
    }
    /// <summary>
    /// Deducts moneyVal only if the coin balance covers it. For example, 120 coins and a cost of
    /// 120 leaves 0 and returns HAS_ENOUGH_GOLD; otherwise it returns NO_CURRENCY and changes
    /// nothing. On success the new balance is written to both PlayerData and GameData.CoinsToSpend,
    /// and the shop sound plays.
    /// </summary>
    public PurchaseResult CanSpendAmountAndPurchase(int moneyVal) {
        int coinCountTmp = PlayerData.Coins;
        if (coinCountTmp >= moneyVal) {
            coinCountTmp -= moneyVal;
            PlayerData.Coins = coinCountTmp;
            GameData.CoinsToSpend = coinCountTmp;
            GameAudioController.PlayShopUpgrade();
            return PurchaseResult.HAS_ENOUGH_GOLD;
        }
        return PurchaseResult.NO_CURRENCY;
    }
    public MenuPlay GetMenuPlay() {
        return m_MenuPlay;
    }
    /// <summary>
    /// Gem counterpart of CanSpendAmountAndPurchase, with the same rules, returning HAS_ENOUGH_GEMS
    /// on success.
    /// </summary>
    public PurchaseResult CanSpendGemAmountAndPurchase(int gemVal) {
        int gemCountTmp = PlayerData.Gems;
        if (gemCountTmp >= gemVal) {
            gemCountTmp -= gemVal;
            PlayerData.Gems = gemCountTmp;
            GameData.GemsToSpend = gemCountTmp;
            GameAudioController.PlayShopUpgrade();
            return PurchaseResult.HAS_ENOUGH_GEMS;
        }
        return PurchaseResult.NO_CURRENCY;
    }
    void AlertToMoreCoinsScreen() {
        DisplayMoreCoinsMenu();
    }
    /// <summary>
    /// The first call, from Start, shows MenuMain; every later call, including the one from
    /// ClearToMainMenu, shows MenuMain2.
    /// </summary>
    public override void DisplayMainMenu() {
        if (!shownMainMenu) {
            shownMainMenu = true;
            PushMenu(m_MenuMain);
        } else {
            PushMenu(m_MenuMain2);
        }
    }
    public override void DisplayCharacterSelect() {
        PushMenu(m_MenuCharacterSelect);
    }
    /// <summary>
    /// This panel is shown and hidden directly rather than through MenuStack, so popping the stack
    /// never reveals or removes it.
    /// </summary>
    public override void DisplayNotEnoughGemsMenu() {
        m_MenuNotEnoughGems.Show();
    }
    public override void HideNotEnoughGemsMenu() {
        m_MenuNotEnoughGems.Hide();
    }
    public override void DisplaySettingsMenu() {
        PushMenu(m_MenuSettings);
    }
    public override void DisplayDailyTaskMenu() {
        PushMenu(m_MenuDailyTask);

    }
    public override void DisplayLevelEndMenu() {
        PushMenu(m_MenuDeath);
    }
    public override void DisplayMissionsMenu() {
        PushMenu(m_MenuMissions);
    }
    public override void DisplayMoreCoinsMenu() {

    }
    /// <summary>
    /// Does nothing while the not-enough-gems or resurrection panel is showing, so a pause is never
    /// pushed over them.
    /// </summary>
    public override void DisplayPauseMenu() {
        if (!Manager.m_MenuNotEnoughGems.IsPanelShowing() && !Manager.m_MenuResurrection.IsPanelShowing()) {
            PushMenu(m_MenuPause);
        }
    }
    public override void DisplayPlayMenu() {

        PushMenu(m_MenuPlay);
    }
    public override void DisplayShopMenu(int coinOrGem, string screenFrom) {
        PushMenu(m_MenuShop);
    }
    public override void DisplayFreeCoinsGemsMenu() {
        PushMenu(m_MenuFreeCoinGem);
    }
    public override void DisplayFriendsMenu() {
    }
    /// <summary>
    /// With hide true the popup is laid over the visible menu via PushMenuNoHide; with false the
    /// current menu is hidden first.
    /// </summary>
    public override void DisplayDaredevilPopup(bool hide) {
        if (hide) {
            PushMenuNoHide(m_DaredevilPopup);
        } else {
            PushMenu(m_DaredevilPopup);
        }
    }
    /// <summary>
    /// Makes the same choice as DisplayDaredevilPopup.
    /// </summary>
    public override void DisplaySantaPopup(bool hide) {
        if (hide) {
            PushMenuNoHide(m_SantaPopup);
        } else {
            PushMenu(m_SantaPopup);
        }
    }
    public override void DisplayMonthlyPopup() {
        PushMenu(m_MonthlyPopup);
    }
    /// <summary>
    /// The current top is removed without revealing what lies beneath it. With a mystery box the
    /// mission-complete menu is only queued on the stack, and ShowMenu runs for it later, when a
    /// PopMenu(true) makes it the top.
    /// </summary>
    public override void DisplayMissionCompleteMenu(bool gotMysteryBox) {
        PopMenu(false);
        if (!gotMysteryBox) {
            PushMenu(m_MissionComplete);
        } else {
            PushDontShowMenu(m_MissionComplete);
        }
    }
    /// <summary>
    /// Follows the same pattern as DisplayMissionCompleteMenu, for the high-score screen.
    /// </summary>
    public override void DisplayMenuHighScore(bool gotMysteryBox) {
        PopMenu(false);
        if (!gotMysteryBox) {
            PushMenu(m_MenuHighScore);
        } else {
            PushDontShowMenu(m_MenuHighScore);
        }
    }

    /// <summary>
    /// Shop and character select are hidden directly, outside the stack, whichever menu is on top.
    /// With gotSanta the card is only queued, not shown.
    /// </summary>
    public override void DisplayMenuMysteryCard(bool gotSanta) {
        m_MenuShop.Hide();
        m_MenuCharacterSelect.Hide();
        if (!gotSanta) {
            PushMenu(m_MenuMysteryCard);
        } else {
            PushDontShowMenu(m_MenuMysteryCard);
        }
    }
    public override void DisplayMenuMysteryCard() {
        m_MenuShop.Hide();
        m_MenuCharacterSelect.Hide();
        PushMenu(m_MenuMysteryCard);
    }
    /// <summary>
    /// Unlike DisplayDaredevilPopup, here hide false lays the popup over the current menu and hide
    /// true hides the current menu first.
    /// </summary>
    public override void DisplayMenuMysteryCardPopup(bool hide) {
        if (!hide) {
            PushMenuNoHide(m_MenuMysteryCardPopup);
        } else {
            PushMenu(m_MenuMysteryCardPopup);
        }
    }
	/// <summary>
	/// The character is set before PushMenu so that it is in place when ShowMenu calls Show.
	/// </summary>
	public override void DisplayMenuCardCharacterUnlock(Tokens.TokenType UnlockedCharacterType) {
		m_MenuCardCharacterUnlock.SetCharacter(UnlockedCharacterType);
		PushMenu(m_MenuCardCharacterUnlock);
	}
    /// <summary>
    /// Pushes without hiding the current menu or showing the new one; the new menu is shown only
    /// when a later PopMenu(true) makes it the top. Like the other push helpers, it ignores a menu
    /// that is already on top, so the same menu is never stacked twice in a row.
    /// </summary>
    private void PushDontShowMenu(IMenu menu) {
        if (MenuStack.Count > 0) {
            IMenu currentMenu = MenuStack.Peek();

            if (currentMenu == menu)
                return;
        }
        MenuStack.Push(menu);
    }
    /// <summary>
    /// Hides the visible top, pushes the new menu, then lets ShowMenu apply its background, filter
    /// and music flags before Show. Pushing the current top again does nothing.
    /// </summary>
    private void PushMenu(IMenu menu) {
        if (MenuStack.Count > 0) {
            IMenu currentMenu = MenuStack.Peek();

            if (currentMenu == menu)
                return;

            if (currentMenu != null) {
                currentMenu.Hide();
            }
        }
        MenuStack.Push(menu);
        ShowMenu(menu);
    }

    /// <summary>
    /// The menu below stays visible, but ShowMenu still resets the shadow, splat, filter and music
    /// to the new menu's flags.
    /// </summary>
    private void PushMenuNoHide(IMenu menu) {
        if (MenuStack.Count > 0) {
            IMenu currentMenu = MenuStack.Peek();

            if (currentMenu == menu)
                return;
        }
        MenuStack.Push(menu);
        ShowMenu(menu);
    }

#region ShowMenus

    /// <summary>
    /// Coroutine that delays ShowMenu by the given number of seconds of scaled time, since
    /// WaitForSeconds follows Time.timeScale.
    /// </summary>
    private System.Collections.IEnumerator ShowMenuAfterSeconds(IMenu menu, float time) {
        yield return new WaitForSeconds(time);
        ShowMenu(menu);
    }
    /// <summary>
    /// Each flag is set both ways so settings from the previously shown menu never carry over;
    /// moving from a menu with a shadow to one without turns the shadow off.
    /// </summary>
    private void ShowMenu(IMenu menu) {
        if (menu.RequiresShadowBackground) {
            ShadowBackgroundObject.SetActive(true);
        } else {
            ShadowBackgroundObject.SetActive(false);
        }
        if (menu.RequiresPaintSplat) {
            PaintSplat.SetActive(true);
        } else {
            PaintSplat.SetActive(false);
        }
        if (menu.RequiresAudioFilter) {
            lowPassFilter.enabled = true;
        } else {
            lowPassFilter.enabled = false;
        }

        if (menu.ShouldPlayMusic) {
            GameAudioController.ResumeMusic();
        } else {
            GameAudioController.PauseMusic();
        }

        menu.Show();

    }

#endregion ShowMenus

    /// <summary>
    /// Reveals the next menu and quits the application when the stack becomes empty.
    /// </summary>
    public override void PopMenu() {
        PopMenu(true);
    }

	/// <summary>
	/// Looks beneath the top by popping it and pushing it back, leaving the stack unchanged; it
	/// needs at least two entries. If the menu beneath is the shop, the shop is shown again; if it
	/// is character select, that is shown again unless the top is the shop. The type checks are
	/// exact, so subclasses don't match.
	/// </summary>
	public void CheckShop(){
		if (MenuStack.Count > 1) {
			IMenu currentMenu = MenuStack.Pop();
			IMenu nextMenu = MenuStack.Peek();
			if(nextMenu != null && nextMenu.GetType() == typeof(MenuShop)){
				m_MenuShop.Show();
			}
			if(nextMenu != null && nextMenu.GetType() == typeof(MenuCharacterSelect) && currentMenu != null && currentMenu.GetType() != typeof(MenuShop)){
				m_MenuCharacterSelect.Show();
			}
			MenuStack.Push(currentMenu);
		}	
	}

    /// <summary>
    /// Pops with showNextMenu false, so emptying the stack hides each menu without reaching
    /// Application.Quit, then pushes the main menu.
    /// </summary>
    public void ClearToMainMenu() {
        while (MenuStack.Count > 0) {
            PopMenu(false);
        }
        MenuStack.Clear();
        DisplayMainMenu();
    }

    public void ResetPlay() {
        m_MenuPlay.Reset();
    }


    /// <summary>
    /// Hides and removes the top; an empty stack does nothing. With showNextMenu true the new top
    /// goes through ShowMenu again, so its flags are reapplied, and if nothing is left the
    /// application quits. With false the menu below stays hidden.
    /// </summary>
    public void PopMenu(bool showNextMenu) {
        if (MenuStack.Count > 0) {
            IMenu currentMenu = MenuStack.Pop();
            if (currentMenu != null) {
                currentMenu.Hide();
            }
            if (showNextMenu) {
                if (MenuStack.Count > 0) {
                    currentMenu = MenuStack.Peek();
                    if (currentMenu != null) {
                        ShowMenu(currentMenu);
                    }
                } else {
                    Application.Quit();
                }
            }
        }
    }

    /// <summary>
    /// The countdown coroutine is started on MenuPlay, so it stops if MenuPlay's object is
    /// deactivated or destroyed.
    /// </summary>
    public void SetPlayResumeCountdown() {
        m_MenuPlay.StartCoroutine(m_MenuPlay.WaitForPauseResume());
    }

    public void OnShowDynamicAdvert() {

    }
    public void OnDestroyDynamicAdvert() {

    }

    public void SendNotification(string title, string message) {
        m_MenuPlay.ShowNotification(title, message);
    }

    public void SendLetterNotification() {
        m_MenuPlay.DisplayLetterNotification();
    }

    public void OnDeathOccurred() {
        m_MenuPlay.HidePauseButton();
    }


    public void OnHideStartingConsumables() {
        m_MenuPlay.ShowPause();
    }

    /// <summary>
    /// Each call adds one unit of progress to revive missions and resurrect achievements.
    /// </summary>
    public void OnResurrectionUsed() {
        Mission.AddProgressToMissions(MissionType.Revive, 1.0f);
        Achievements.AddProgressToAchievements(AchievementType.Resurrect, 1.0f);
    }
    public void OpenResurrectionMenu() {
        PushMenu(m_MenuResurrection);

    }

    /// <summary>
    /// Activates the white overlay, then fades its alpha from 0 to 1 over 0.2 seconds.
    /// </summary>
    public void OpenResurrectionWhiteBack() {
        ResurrectionWhiteBack.SetActive(true);
        StartCoroutine(TweenAlpha(ResurrectionWhiteBack, 0, 1, 0.2f, null));
    }

    /// <summary>
    /// Changes the sprite alpha linearly by (startAlpha - endAlpha) / time per second. For example,
    /// a fade from 1 to 0 over 0.2 s lowers alpha by 5 * deltaTime each frame, about 0.083 at 60
    /// fps. Elapsed time t advances only outside Pause. The loop ends early, without calling
    /// onComplete, as soon as the state is neither Playing nor Pause. go must carry a tk2dSprite.
    /// </summary>
    System.Collections.IEnumerator TweenAlpha(GameObject go, float startAlpha, float endAlpha, float time, System.Action onComplete) {
        float timeToWait = time;
        float t = 0;
        Color col = go.GetComponent<tk2dSprite>().color;
        col.a = startAlpha;
        while (t < timeToWait) {
            if (GameData.GameState != GameState.Pause) {
                t += Time.deltaTime;
            }
            if (GameData.GameState != GameState.Playing && GameData.GameState != GameState.Pause) {
                yield break;
            }

            col.a -= ((startAlpha - endAlpha) / timeToWait) * Time.deltaTime;
            go.GetComponent<tk2dSprite>().color = col;

            yield return new WaitForEndOfFrame();
        }

        if (onComplete != null) {
            onComplete.Invoke();
        }
    }

    /// <summary>
    /// Fades alpha from 1 to 0, then deactivates the overlay in the completion callback, which runs
    /// only if the fade finishes.
    /// </summary>
    public void CloseResurrectionWhiteBack() {
        StartCoroutine(TweenAlpha(ResurrectionWhiteBack, 1, 0, 0.2f, () => {
            ResurrectionWhiteBack.SetActive(false);
        }));
    }

    //HUD Functions To Be Called From Main Play Screen
    public void UpdateCoinDisplay() {
        m_MenuPlay.UpdateCoinDisplay();
    }
    public void UpdateMultiplier() {
        m_MenuPlay.UpdateMultiplier();
    }
    public void UpdateGliderDisplay(PlayerState currentState, float timeRemaining) {
        m_MenuPlay.UpdateGliderDisplay(currentState, timeRemaining);
    }

    public void ShowGliderDisplay() {
        m_MenuPlay.ShowGliderMeter();
    }
    public void ShowTapGlider() {
        m_MenuPlay.ShowHillTutorial();
    }
    public void HideTapGlider() {
        m_MenuPlay.HideHillTutorial();
    }

    public void ShowTiltGlider() {
        m_MenuPlay.ShowGliderTutorial();
    }
    public void HiderTiltGlider() {
        m_MenuPlay.HideGliderTutorial();
    }

    public void HideGliderMeter() {
        m_MenuPlay.HideGliderMeter();
    }

    public void ShowDeathRocketTilt() {
        m_MenuPlay.ShowDeathRocketTilt();
    }

    public void HideDeathRocketTilt() {
        m_MenuPlay.HideDeathRocketTilt();
    }

    public void TapGlider(PlayerState currentState) {
        m_MenuPlay.TapGlider(currentState);
    }

    /// <summary>
    /// Pops the top without revealing the menu below, then shows the death menu, or with a mystery
    /// box only queues it via PushDontShowMenu.
    /// </summary>
    public void OnDeathMenuShow(bool gotMysteryBox) {
        PopMenu(false);
        if (!gotMysteryBox) {
            DisplayLevelEndMenu();
        } else {
            PushDontShowMenu(m_MenuDeath);
        }
    }

    /// <summary>
    /// Reloads options into GameData before the run starts, then shows the play HUD; the csGranRun
    /// is looked up again on each call.
    /// </summary>
    public void PlayGame() {
        LoadGameData();
        (FindObjectOfType(typeof(csGranRun)) as csGranRun).StartNewGame();

        Manager.DisplayPlayMenu();
    }

    public void RestartGame() {
        LoadGameData();
        (FindObjectOfType(typeof(csGranRun)) as csGranRun).RunAgain();
    }

    /// <summary>
    /// GameState is set to MainMenu after the run ends; any running TweenAlpha sees this and stops
    /// on its next frame.
    /// </summary>
    public void EndGame() {
        (FindObjectOfType(typeof(csGranRun)) as csGranRun).EndGame();
        GameData.GameState = GameState.MainMenu;
    }
}
