/*
 * Runs the main menu screen: on the first show it plays a six-second fake loading bar, and on
 * later shows it goes straight to sliding the buttons in. Start caches each element's placed local
 * position, then parks every element at an offscreen pose so AnimatedShow can tween it back to the
 * cached spot. Most button handlers run AnimatedHide, which tweens the same elements out by fixed
 * offsets, waits 0.4 seconds and only then calls the action that opens the next menu. m_Animating
 * makes the handlers ignore taps while a slide-out runs. A rewarded-video hook grants a gem or
 * opens the mystery card menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This is the Main Loot Ninja Menu
/// </summary>
public class MenuMain2 : IMenu
{
    /// <summary>
    /// The offset applied to move the buttons when an advertisement is shown
    /// </summary>
    private const float ADVERT_HEIGHT_OFFSET = 0.0f;

    /// <summary>
    /// The times shown.
    /// </summary>
    private int timesShown;

    /// <summary>
    /// The wobble tween.
    /// </summary>
    public TweenScale wobbleTween;
    
    /// <summary>
    /// True if the buttons have just started animating their slidein/slide out animation
    /// </summary>
    private bool m_Animating = false;

    //button references
    public tk2dUIItem TapToPlay;
    public tk2dUIItem Settings;
    public tk2dUIItem RobotButton;
    public tk2dUIItem WhatsNewButton;
    public tk2dUIItem ResourcePackButton;
    public tk2dUIItem Daily;
    public tk2dUIItem Friends;
    public tk2dUIItem Characters;
    public tk2dUIItem Shop;
    public tk2dUIItem FreeStuff;
    public tk2dUIItem MysteryCards;
    public tk2dTextMesh FreeStuffFront;
    public tk2dTextMesh FreeStuffBack;
    public GameObject FreeButtonObject;
    public GameObject PaintSplatObject;
    public GameObject TapToPlayObject;
    public GameObject SettingsObject;
    public GameObject RobotButtonObject;
    public GameObject DailyObject;
    public GameObject FriendsObject;
    public GameObject CharactersObject;
    public GameObject ShopObject;
    
    /// <summary>
    /// These offsets are added to the cached positions to get the offscreen pose. AnimatedHide and
    /// ResetTransformsForAnimation must use the same offset for each element. For example, Settings
    /// is parked at its cached position plus (0, 2, 0), two units above where it was placed.
    /// </summary>
    private Vector3 RightOffset = new Vector3(2.45f, 0, 0);
    private Vector3 UpOffset = new Vector3(0f, 2f, 0);
    private Vector3 DownOffset = new Vector3(0f, -2f, 0);

    /// <summary>
    /// Show sets this after creating the character and Hide clears it, so repeated Show calls with
    /// no Hide between them create the character only once.
    /// </summary>
    private bool createdCharacter = false;


    public tk2dSprite PaintSplat;

    //original positions of elements
    private Vector3 origEventsPos;
    /// <summary>
    /// These are filled once in Start, before anything moves. Both the show and hide tweens compute
    /// their targets from them, so they must be captured before ResetTransformsForAnimation first
    /// runs.
    /// </summary>
    private Vector3 origSettingePos;
    private Vector3 origEventsRightPos;
    private Vector3 origTapToPlayPos;
    private Vector3 origMissionsPos;
    private Vector3 origDailyPos;
    private Vector3 origFriendsPos;
    private Vector3 origCharactersPos;
    private Vector3 origShopPos;
    private Vector3 origPaintSplatPos;
    private Vector3 origFreeButtonPos;
    private Vector3 origRobotButtonPos;
    private Vector3 origResourcePackButtonPos;
    private Vector3 origWhatsNewButtonPos;
    private Vector3 origMysterCardButtonPos;
    
    public GameObject Preloader;
    public tk2dClippedSprite LoadingBar;
    public GameObject LoadingText;
    
    /// <summary>
    /// Guards MoveBottomButtons, so a call made during an earlier call's 0.4 second window returns
    /// at once.
    /// </summary>
    private bool movingButtons = false;
    
    // Use this for initialization
    void Start()
    {
        SetPaintSplatSize();
        SetPreloaderSize();

        //bind button events
        TapToPlay.OnClick += TapToPlayOnClick;
        Settings.OnClick += SettingsButtonOnClick;
        Daily.OnClick += DailyButtonOnClick;
        Friends.OnClick += FriendsButtonOnClick;
        Characters.OnClick += CharactersButtonOnClick;
        Shop.OnClick += ShopButtonOnClick;
        FreeStuff.OnClick += FreeStuffOnClick;
        MysteryCards.OnClick += MysteryCardOnClick;
        WhatsNewButton.OnClick += MonthlyPopupOnClick;
        ResourcePackButton.OnClick += ResourcePackButtonOnClick;
        
        //this is a prolific hack, but we need to do something when videos are watch for rewards
        AVAdMobVideoManager.Instance.OnVideoWatched += VideoShown;

        //cache the original positions this all starts at
        this.origSettingePos = this.SettingsObject.transform.localPosition;
        this.origTapToPlayPos = this.TapToPlayObject.transform.localPosition;
        this.origDailyPos = this.DailyObject.transform.localPosition;
        this.origFriendsPos = this.FriendsObject.transform.localPosition;
        this.origCharactersPos = this.CharactersObject.transform.localPosition;
        this.origPaintSplatPos = this.PaintSplatObject.transform.localPosition;
        this.origFreeButtonPos = this.FreeButtonObject.transform.localPosition;
        this.origRobotButtonPos = this.RobotButtonObject.transform.localPosition;
        this.origMysterCardButtonPos = MysteryCards.gameObject.transform.localPosition;
        this.origWhatsNewButtonPos = WhatsNewButton.gameObject.transform.localPosition;
        this.origResourcePackButtonPos = ResourcePackButton.gameObject.transform.localPosition;
        this.origShopPos = this.ShopObject.transform.localPosition;

        // Moves every element to the offscreen pose right after caching, so the first AnimatedShow
        // slides elements in instead of leaving them already in place.
        ResetTransformsForAnimation();
    }

    void FreeStuffOnClick()
    {
    }

    /// <summary>
    /// Handler for the video manager's watched event; the string names which placement finished.
    /// The gem placement adds exactly one to GemsToSpend and copies the total into PlayerData.Gems.
    /// The reward dialog is skipped if another dialog is open, but the gem is still granted. The
    /// mystery card placement opens that menu instead.
    /// </summary>
    void VideoShown(string watched)
    {
        if (watched == AVAppConstants.AdMobMainMenuGem)
        {
            if (!AVMsgBox.IsShowingDialog())
            {
                AVMsgBox.Show("Reward ", "You earned "+ GameData.VideoGemReward +" Gem(s)!", AVMsgBoxType.OK, delegate(AVMsgBoxResponse response)  { });
            }
            PlayerData.GemVideoWatched();
            GameData.GemsToSpend++;
            PlayerData.Gems = GameData.GemsToSpend;
        }
        else if (watched == AVAppConstants.AdMobMysteryCard)
        {
            NMenuManager.Manager.DisplayMenuMysteryCard();
        }
    }

    void SetPreloaderSize()
    {
        
        // Height over width, so a tall portrait screen gives a value above 1.
        float aspectRatio = (float)Screen.height / (float)Screen.width;
        float maxAspect = 5 / 3.0f;

        // Only screens taller than 1.67 are changed. On those, aspectRatio exceeds maxAspect, so
        // Max picks aspectRatio / maxAspect. A 1080x2160 screen has a ratio of 2.0, giving 2.0 /
        // 1.667 = 1.2, which enlarges the preloader by 20%.
        if (aspectRatio > 1.67f)
        {
            Preloader.transform.localScale = Preloader.transform.localScale *
                                             Mathf.Max(maxAspect / aspectRatio, aspectRatio / maxAspect);
        }
        
    }

    /// <summary>
    /// Scales only the x axis, by maxAspect / aspectRatio. A 1080x1920 screen (ratio 1.778) gives
    /// 1.667 / 1.778 ≈ 0.94, narrowing the splat by about 6%, while a ratio below 5/3 widens it.
    /// Nothing happens when PaintSplat is unassigned.
    /// </summary>
    void SetPaintSplatSize()
    {

        if (PaintSplat != null)
        {
            float maxAspect = 5 / 3.0f;
            float aspectRatio = (float)Screen.height / (float)Screen.width;
            Vector3 newPaintSplatScale = PaintSplat.scale;
            newPaintSplatScale.x = PaintSplat.scale.x * (maxAspect / aspectRatio);
            PaintSplat.scale = newPaintSplatScale;
        }
        
    }

    void EventsRight_OnClick()
    {
        
    }

    /// <summary>
    /// Called when [events on click].
    /// </summary>
    void EventsOnClick( )
    {
    }

    /// <summary>
/// Called when the logo is clicked (it is wobble tweened).
/// </summary>
    void OnLogoClick()
    {
        // Reset is called before Play so each click starts the wobble over from its first frame.
        wobbleTween.enabled = true;
        wobbleTween.Reset();
        wobbleTween.Play(true);
    }

    /// <summary>
    /// Raises the tap to play on click event.
    /// </summary>
    void TapToPlayOnClick()
    {
        //start the game
        NMenuManager.Manager.PlayGame();
        // PlayGame is called before this check, so a tap during a slide-out still starts the game.
        // Only the slide-out and the sound are gated.
        if(!m_Animating)
        {
            // The finish action is empty because the game was already started above; this hide
            // only animates the menu away.
            StartCoroutine(AnimatedHide(()=> { /* CallBack on Animation Finished... Overkill, but its good here to remove any callback issues later */}));
            AudioManager.Manager.PlaySound(GameAudioController.Instance.MenuBongoTry);
        }
    }

    void MysteryCardOnClick()
    {
    }

    void ResourcePackButtonOnClick()
    {
        if (!m_Animating)
        {
            // The popup opens only after the 0.4 second slide-out, because AnimatedHide calls this
            // lambda after its wait.
            StartCoroutine(AnimatedHide(() => { NMenuManager.Manager.DisplayDaredevilPopup(false); }));
            GameAudioController.PlayMenuForward();
        }
    }

    void MonthlyPopupOnClick()
    {
        if (!m_Animating)
        {
            StartCoroutine(AnimatedHide(() => { NMenuManager.Manager.DisplayMonthlyPopup(); }));
            GameAudioController.PlayMenuForward();
        }
    }

    void HideRobotButton()
    {
        RobotButton.gameObject.SetActive(false);
    }

    void HideResourcePackButton()
    {
        ResourcePackButton.gameObject.SetActive(false);
    }
    

    /// <summary>
    /// Raises the settings button on click event.
    /// </summary>
    void SettingsButtonOnClick()
    {
        if(!m_Animating)
        {
            StartCoroutine(AnimatedHide(()=> { NMenuManager.Manager.DisplaySettingsMenu(); }));

            GameAudioController.PlayMenuForward();
        }
    }

    /// <summary>
    /// Raises the missions button on click event.
    /// </summary>
    void MissionsButtonOnClick()
    {
        if (!m_Animating)
        {
            StartCoroutine(AnimatedHide(()=> { NMenuManager.Manager.DisplayMissionsMenu(); }));

            GameAudioController.PlayMenuForward();
        }
    }

    /// <summary>
    /// Raises the daily button on click event.
    /// </summary>
    void DailyButtonOnClick()
    {
        if (!m_Animating)
        {
            // Daily opens the same missions menu as MissionsButtonOnClick.
            StartCoroutine(AnimatedHide(()=> { NMenuManager.Manager.DisplayMissionsMenu(); }));

            GameAudioController.PlayMenuForward();
        }
    }

    /// <summary>
    /// Raises the friends button on click event.
    /// </summary>
    void FriendsButtonOnClick()
    {
        if (!m_Animating)
        {
            StartCoroutine(AnimatedHide(()=> { NMenuManager.Manager.DisplayFriendsMenu(); }));

            GameAudioController.PlayMenuForward();
        }
    }

    /// <summary>
    /// Raises the characters button on click event.
    /// </summary>
    void CharactersButtonOnClick()
    {
        if (!m_Animating)
        {
            StartCoroutine(AnimatedHide(()=> { NMenuManager.Manager.DisplayCharacterSelect(); }));

            GameAudioController.PlayMenuForward();
        }
    }

    /// <summary>
    /// Raises the shop button on click event.
    /// </summary>
    void ShopButtonOnClick()
    {
        if (!m_Animating)
        {
            StartCoroutine(AnimatedHide(()=> { NMenuManager.Manager.DisplayShopMenu(NMenuManager.neither, "MainMenu"); }));

            GameAudioController.PlayMenuForward();
        }
    }

    /// <summary>
    /// shows this instance.
    /// </summary>
    public override void Show()
    {
        // On the first Show this marks the monthly popup as shown, turning 0 into 1; any other
        // value is left as it is.
        if (PlayerData.ShownMonthlyPopup == 0)
        {
            PlayerData.ShownMonthlyPopup = 1;
        }

        // Any nonzero sign-in flag hides the robot button.
        if (PlayerData.SignedInToFacebook != 0)
        {
            this.HideRobotButton();
        }
        // The resource pack button is deactivated on every Show, whatever the player state.
        HideResourcePackButton();
        // Counts every Show call over the life of this instance; Hide does not reset it.
        timesShown++;

        if (timesShown > 1 && PlayerData.NumTimesPlayed > 1 && !GameData.JustShownAd)
        {
        }

        // Character creation is skipped on later shows until Hide clears the flag.
        if (!createdCharacter)
        {
            csGranRun.Instance.CreateCharacter(false, true);
        }
        createdCharacter = true;

        base.Show();
        //do animations
        if (MenuMain.ShownMenuBefore)
        {
            // Return visit: the loading UI is turned off and the camera move and slide-in start at
            // once. Only FreeStuff is reactivated here, so MysteryCards keeps whatever active
            // state it already had.
            this.Preloader.SetActive(false);
            this.LoadingBar.gameObject.SetActive(false);
            this.LoadingText.gameObject.SetActive(false);

            StartCameraTransition();

            StartCoroutine(AnimatedShow());
            FreeStuff.gameObject.SetActive(true);
        }
        else
        {
            // First visit: ShownMenuBefore is set before the fake load so the next Show takes the
            // quick path. FreeStuff and MysteryCards start hidden, and FakeLoading later
            // reactivates only FreeStuff.
            this.Preloader.SetActive(true);
            this.LoadingBar.gameObject.SetActive(true);
            this.LoadingText.gameObject.SetActive(true);
            MenuMain.ShownMenuBefore = true;
            StartCoroutine(FakeLoading());
            FreeStuff.gameObject.SetActive(false);
            MysteryCards.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fakes a loading bar, to add ramp up for the kids. 
    /// </summary>
    /// <returns>The loading.</returns>
    IEnumerator FakeLoading()
    {
        // Fills the bar from half to full width over six seconds. The clip width is 0.5 + 0.5 *
        // elapsed / 6, so at 3 seconds it is 0.75.
        float elapsedTime = 0.0f;
        float loadingTime = 6.0f;
        // The loop also stops early if the panel is no longer showing. The teardown below runs
        // either way, so the camera move and slide-in always follow.
        while (elapsedTime < loadingTime && IsPanelShowing())
        {
            elapsedTime += Time.deltaTime;
            LoadingBar.ClipRect = new Rect(0,0, 0.5f+0.5f*(elapsedTime/loadingTime),1);
            yield return new WaitForEndOfFrame();
        }
        Preloader.SetActive(false);
        this.LoadingBar.gameObject.SetActive(false);
        this.LoadingText.gameObject.SetActive(false);
        StartCameraTransition();
            
        StartCoroutine(AnimatedShow());
        FreeStuff.gameObject.SetActive(true);
    }
    /// <summary>
    /// Starts the camera transition.
    /// Brings in the camera from the start menu.
    /// </summary>
    public override void StartCameraTransition()
    {
        // Moves the camera to the main menu cutscene pose through csGranRun's instant transform
        // call instead of a tween.
        csGranRun.Instance.ApplyInstantCameraTransform(CutsceneCameraTransform.AGR2_MAINMENU, true);
    }

    /// <summary>
    /// Hides this instance.
    /// </summary>
    public override void Hide()
    {
        // Clearing the flag lets the next Show create the character again.
        createdCharacter = false;
        base.Hide();
    }

    /// <summary>
    /// Moves the bottom buttons.
    /// </summary>
    /// <returns>The bottom buttons.</returns>
    /// <param name="pos">The position to move to.</param>
    IEnumerator MoveBottomButtons(Vector3 pos)
    {
        // Tweens only SettingsObject to pos over 0.4 seconds. The flag stays set for that same
        // span, so overlapping calls are dropped rather than queued.
        if(movingButtons) //only run this once until finished
        {
            yield break;
        }
        movingButtons = true;

        AVUtility.TweenPositionEaseInOut(this.SettingsObject, .4f, pos);
        yield return new WaitForSeconds(.4f);
        movingButtons = false;

        yield break;
    }
    /// <summary>
    /// Animateds the show.
    /// </summary>
    /// <returns>The show.</returns>
    IEnumerator AnimatedShow()
    { 
        // Snaps everything to the offscreen pose first, so the slide-in always starts from the
        // same place, even if a hide was cut short. All tweens then start together and run for 0.4
        // seconds. The coroutine does not wait for them, so m_Animating is never set during a
        // show.
        ResetTransformsForAnimation();
        TweenAlpha.Begin(TapToPlayObject, .4f, 1);
        AVUtility.TweenPositionEaseInOut(this.SettingsObject, .4f, this.origSettingePos);
        AVUtility.TweenPositionEaseInOut(this.TapToPlayObject, .4f, this.origTapToPlayPos);
        AVUtility.TweenPositionEaseInOut(this.PaintSplatObject, .4f, this.origPaintSplatPos);
        AVUtility.TweenPositionEaseInOut(this.FreeButtonObject, .4f, this.origFreeButtonPos);
        AVUtility.TweenPositionEaseInOut(this.RobotButtonObject, .4f, this.origRobotButtonPos);
        AVUtility.TweenPositionEaseInOut(MysteryCards.gameObject, .4f, this.origMysterCardButtonPos);
        AVUtility.TweenPositionEaseInOut(WhatsNewButton.gameObject, .4f, this.origWhatsNewButtonPos);
        AVUtility.TweenPositionEaseInOut(ResourcePackButton.gameObject, .4f, this.origResourcePackButtonPos);
        AVUtility.TweenPositionEaseInOut(this.DailyObject, .4f, this.origDailyPos);
        AVUtility.TweenPositionEaseInOut(this.FriendsObject, .4f, this.origFriendsPos);
        AVUtility.TweenPositionEaseInOut(this.CharactersObject, .4f, this.origCharactersPos);
        AVUtility.TweenPositionEaseInOut(this.ShopObject, .4f, this.origShopPos);

        yield break;
    }


    /// <summary>
    /// m_Animating is set for the whole 0.4 second span so the button handlers ignore taps. Each
    /// element moves to the pose that ResetTransformsForAnimation uses, and TapToPlay also fades to
    /// alpha 0, which AnimatedShow fades back to 1.
    /// </summary>
    IEnumerator AnimatedHide(Action finishAction)
    {
        //NOTE --> ALWAYS CHANGE THE VALUES on ResetTransformForAnimation if you are going to change these 
        m_Animating = true;
        TweenAlpha.Begin(TapToPlayObject, .4f, 0);
        AVUtility.TweenPositionEaseInOut(this.SettingsObject, .4f, this.origSettingePos + this.UpOffset);
        AVUtility.TweenPositionEaseInOut(this.TapToPlayObject, .4f, this.origTapToPlayPos + this.DownOffset);
        AVUtility.TweenPositionEaseInOut(this.PaintSplatObject, .4f, this.origPaintSplatPos + this.DownOffset);
        AVUtility.TweenPositionEaseInOut(this.FreeButtonObject, .4f, this.origFreeButtonPos + this.RightOffset);
        AVUtility.TweenPositionEaseInOut(this.RobotButtonObject, .4f, this.origRobotButtonPos + this.RightOffset);
        AVUtility.TweenPositionEaseInOut(MysteryCards.gameObject, .4f, this.origMysterCardButtonPos + this.RightOffset);
        AVUtility.TweenPositionEaseInOut(WhatsNewButton.gameObject, .4f, this.origWhatsNewButtonPos + this.RightOffset);
        AVUtility.TweenPositionEaseInOut(ResourcePackButton.gameObject, .4f, this.origResourcePackButtonPos + this.UpOffset);
        AVUtility.TweenPositionEaseInOut(this.DailyObject, .4f, this.origDailyPos + this.DownOffset);
        AVUtility.TweenPositionEaseInOut(this.FriendsObject, .4f, this.origFriendsPos + this.DownOffset);
        AVUtility.TweenPositionEaseInOut(this.CharactersObject, .4f, this.origCharactersPos + this.DownOffset);
        AVUtility.TweenPositionEaseInOut(this.ShopObject, .4f, this.origShopPos + this.DownOffset);

        // This wait must match the 0.4 second tween time. A shorter wait would open the next menu
        // while elements are still sliding out.
        yield return new WaitForSeconds(.4f); //Wait for Animation To Finish... Note, this number is the same as the tween time above
        // finishAction runs before m_Animating clears, so taps stay ignored until the next menu
        // has been asked to open.
        finishAction();
        m_Animating = false;

        yield break;
    }

    /// <summary>
    /// Must mirror AnimatedHide's targets element by element. If the two differ, AnimatedShow
    /// starts from a pose other than where the hide left things, and elements visibly jump.
    /// </summary>
    void ResetTransformsForAnimation()
    {
        this.SettingsObject.transform.localPosition = this.origSettingePos + this.UpOffset;
        this.PaintSplatObject.transform.localPosition = this.origPaintSplatPos + this.DownOffset;
        this.FreeButtonObject.transform.localPosition = this.origFreeButtonPos + this.RightOffset;
        this.RobotButtonObject.transform.localPosition = this.origRobotButtonPos + this.RightOffset;
        MysteryCards.gameObject.transform.localPosition = this.origMysterCardButtonPos + this.RightOffset;
        WhatsNewButton.gameObject.transform.localPosition = this.origWhatsNewButtonPos + this.RightOffset;
        ResourcePackButton.gameObject.transform.localPosition = this.origResourcePackButtonPos + this.UpOffset;
        this.TapToPlayObject.transform.localPosition = this.origTapToPlayPos + this.DownOffset;
        this.DailyObject.transform.localPosition = this.origDailyPos + this.DownOffset;
        this.FriendsObject.transform.localPosition = this.origFriendsPos + this.DownOffset;
        this.CharactersObject.transform.localPosition = this.origCharactersPos + this.DownOffset;
        this.ShopObject.transform.localPosition = this.origShopPos + this.DownOffset;        
    }
    
    public override void OnBackButtonPressed()
    {
        if (!AVMsgBox.IsShowingDialog())
        {
            // Player data is saved each time the dialog opens, before the answer is known.
            PlayerData.SaveAll();
            // The message uses the selected character's name, looked up from its ID in
            // CharacterData.
            AVMsgBox.Show("Are You Sure?", CharacterData.GetDataForID(PlayerData.CharacterSelected).Name + " still needs your help!" + Environment.NewLine + "Are you sure you want to quit?",
             AVMsgBoxType.YES_NO, (response) =>
                 {
                     // A yes is ignored while a slide-out is running, and a no does nothing.
                     if (response == AVMsgBoxResponse.YES && !m_Animating)
                     {
                         // Resetting ShownMenuBefore makes the next Show replay the fake loading
                         // sequence. The menu is popped only after the slide-out finishes.
                         MenuMain.ShownMenuBefore = false;
                         StartCoroutine(AnimatedHide(() => { NMenuManager.Manager.PopMenu(); }));
                     }
                 });
        }
    }
}
