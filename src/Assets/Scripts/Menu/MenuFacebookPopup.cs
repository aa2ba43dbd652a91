/*
 * Shows a Facebook login popup after a run and, when it closes, returns to the post-run menus.
 * Show sets Holder's scale to zero and starts AnimatedShow, which eases it to full size over 0.3
 * seconds. AnimatedHide eases it back to zero and then runs a callback. The isAnimating flag is
 * shared by both coroutines and blocks close requests while either tween runs. A completed close
 * calls PopMenu and then opens the high-score menu if GameData.HitHighscore is set, or the death
 * menu if not.
 */
using System;
using Magic;
using UnityEngine;
using System.Collections;


public class MenuFacebookPopup : IMenu
{
    public tk2dUIItem CloseButton;
    public tk2dUIItem ConnectButton;
    public GameObject Holder;

    private Vector3 startScale = new Vector3(1f, 1f, 1f);

    private bool isAnimating;

    #region Unity/Override
    // Use this for initialization
    void Start ()
    {
        CloseButton.OnClick += BackButtonOnClick;
        ConnectButton.OnClick += ConnectButtonOnClick;
    }

    public override void Show()
    {  base.Show();

        ResetForAnimation();

        StartCoroutine(AnimatedShow());
    }

    #endregion
    #region Animations
    IEnumerator AnimatedShow()
    {
        isAnimating = true;
        ResetForAnimation();

        TweenScale scaleTween = TweenScale.Begin(Holder, 0.3f, startScale);
        scaleTween.method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(0.3f);

        isAnimating = false;
    }
    void ResetForAnimation()
    {
        Holder.transform.localScale = Vector3.zero;
    }

    public IEnumerator AnimatedHide(Action finishAction)
    {
        isAnimating = true;

        TweenScale scaleTween = TweenScale.Begin(Holder, 0.3f, Vector3.zero);
        scaleTween.method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(0.3f);

        isAnimating = false;

        finishAction.Invoke();
    }
    #endregion


    void ConnectButtonOnClick()
    {
        GoogleAnalytics.Instance.LogEvent("Facebook", "Login", "Facebook Popup", 1);
    }

    void BackButtonOnClick()
    {
        // Ignores taps during a tween or while the panel is not showing, so one close runs at a
        // time.
        if (isAnimating || !IsPanelShowing()) return;
        StartCoroutine(AnimatedHide(() =>
        {
            NMenuManager.Manager.PopMenu();

            if (GameData.HitHighscore)
                NMenuManager.Manager.DisplayMenuHighScore(false);
            else
                NMenuManager.Manager.OnDeathMenuShow(false);
        }));
    }

    public override void OnBackButtonPressed()
    {
        BackButtonOnClick();
    }
}
