/*
 * Jar shop screen whose top and bottom anchor groups slide in from 100 units off-screen while the
 * background fades in. Closing reverses this. Show starts AnimatedShow and refreshes the coin and
 * gem labels from PlayerData. The back button and device back start AnimatedHide, which tweens
 * everything out over TWEEN_COLOR_TIME and then calls PopMenu. Hide also snaps the offsets and the
 * background to their hidden values, so the next Show starts from the same state.
 */
using UnityEngine;
using System;
using System.Collections;


public class MenuGetJar : IMenu 
{
    const float TWEEN_COLOR_TIME = .4f;
    const float OfferSpacing = 150f;

    /// <summary>
    /// Set from the start of AnimatedHide until after PopMenu, so repeated back presses do nothing.
    /// </summary>
    bool m_AnimatingMenu;

    public ButtonEventHandler BackButton;
    public ButtonEventHandler OfferAButton;
    public ButtonEventHandler OfferBButton;
    public ButtonEventHandler OfferCButton;
    public ButtonEventHandler OfferDButton;
    public ButtonEventHandler OfferEButton;
    public ButtonEventHandler OfferFButton;
    public ButtonEventHandler OfferGButton;
    public ButtonEventHandler OfferHButton;
    public UILabel CurrentCoinsLabel;
    public UILabel CurrentGemsLabel;
    public UITiledSprite BackgroundSprite;
    public GameObject TopAnchorOffsetObject;
    public GameObject BottomAnchorOffsetObject;
    public GameObject OfferAOffsetObject;
    public GameObject OfferBOffsetObject;
    public GameObject OfferCOffsetObject;
    public GameObject OfferDOffsetObject;

    void Start () 
    {
        BackButton.onTouchUpInside += BackButtonOnClick;
    }

    public override void Show()
    {  base.Show();
        StartCoroutine(AnimatedShow());

        UpdateCoins();
    }

    public void UpdateCoins()
    {
        // N0 adds group separators and no decimals, for example 12345 shows as 12,345 in an
        // English culture.
        CurrentCoinsLabel.text = PlayerData.Coins.ToString("N0");
        CurrentGemsLabel.text = PlayerData.Gems.ToString("N0");
    }

    IEnumerator AnimatedShow()
    {
        TopAnchorOffsetObject.transform.localPosition = new Vector3(0, 100f, 0);
        BottomAnchorOffsetObject.transform.localPosition = new Vector3(0, -100f, 0);
        // Alpha 0 makes the background start invisible before TweenColor fades it to white.
        BackgroundSprite.color = new Color(255, 255, 255, 0);

        TweenPosition topTween = TweenPosition.Begin(TopAnchorOffsetObject, TWEEN_COLOR_TIME, Vector3.zero);
        topTween.method = UITweener.Method.EaseInOut;

        TweenPosition bottomTween = TweenPosition.Begin(BottomAnchorOffsetObject, TWEEN_COLOR_TIME, Vector3.zero);
        bottomTween.method = UITweener.Method.EaseInOut;

        TweenColor backgroundColorTween = TweenColor.Begin(BackgroundSprite.gameObject, TWEEN_COLOR_TIME, UnityEngine.Color.white);
        backgroundColorTween.method = UITweener.Method.EaseInOut;

        // The tweens run on their own, so this returns at once. m_AnimatingMenu is not set while
        // showing, so back works during the slide-in.
        yield break;
    }

    public override void Hide()
    {  base.Hide();

        TopAnchorOffsetObject.transform.localPosition = new Vector3(0, 100f, 0);
        BottomAnchorOffsetObject.transform.localPosition = new Vector3(0, -100f, 0);
        BackgroundSprite.color = new Color(255, 255, 255, 0);
    }

    IEnumerator AnimatedHide()
    {
        m_AnimatingMenu = true;

        TweenPosition topTween = TweenPosition.Begin(TopAnchorOffsetObject, TWEEN_COLOR_TIME, new Vector3(0, 100f, 0));
        topTween.method = UITweener.Method.EaseInOut;

        TweenPosition bottomTween = TweenPosition.Begin(BottomAnchorOffsetObject, TWEEN_COLOR_TIME, new Vector3(0, -100f, 0));
        bottomTween.method = UITweener.Method.EaseInOut;

        TweenColor backgroundColorTween = TweenColor.Begin(BackgroundSprite.gameObject, TWEEN_COLOR_TIME, new UnityEngine.Color(255, 255, 255, 0));
        backgroundColorTween.method = UITweener.Method.EaseInOut;

        // Waits for the tweens to finish so the menu is popped only after it has moved out.
        yield return new WaitForSeconds(TWEEN_COLOR_TIME);

        NMenuManager.Manager.PopMenu();
        m_AnimatingMenu = false;

        yield break;
    }

    void BackButtonOnClick(object sender, EventArgs e)
    {
        if (!m_AnimatingMenu)
        {
            StartCoroutine(AnimatedHide());
            GameAudioController.PlayMenuBack();
        }
    }

    public override void OnBackButtonPressed()
    {
        BackButtonOnClick(null, null);
    }
}
