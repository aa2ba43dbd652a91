/*
 * Shows a popup whose Holder scales up from zero over 0.3 s and offers two actions. Close shrinks
 * it back to zero and pops the menu. BuyNow does the same and then opens the shop menu with
 * NMenuManager.coin and the "MysteryCard" tag.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuMysteryCardPopup : IMenu
{
    public tk2dUIItem BuyNow;
    public tk2dUIItem Close;
    public GameObject Holder;

    private Vector3 startScale;
    private bool isAnimating;
    private bool canClick;
    private bool isShowing;
    
    private void Start()
    {
        BuyNow.OnClick += BuyButtonOnClick;
        Close.OnClick += BackButtonOnClick;
    }

    public override void Show()
    {
        base.Show();

        ResetForAnimation();

        StartCoroutine(AnimatedShow());

        isShowing = true;
    }

    /// <summary>
    /// Starts from zero scale so the EaseInOut tween grows Holder toward startScale; isAnimating
    /// blocks both buttons for those 0.3 s.
    /// </summary>
    private IEnumerator AnimatedShow()
    {
        isAnimating = true;
        ResetForAnimation();
        var scaleTween = TweenScale.Begin(Holder, 0.3f, startScale);
        scaleTween.method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.3f);
        isAnimating = false;
    }

    private void ResetForAnimation()
    {
        Holder.transform.localScale = Vector3.zero;
    }

    public IEnumerator AnimatedHide(Action finishAction)
    {
        isAnimating = true;
        var scaleTween = TweenScale.Begin(Holder, 0.3f, Vector3.zero);
        scaleTween.method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.3f);
        isAnimating = false;
        finishAction();
    }

    private void BuyButtonOnClick()
    {
        GoToShop();
    }

    /// <summary>
    /// Ignored while a tween runs or the panel is not showing; the shop opens only after the 0.3 s
    /// shrink and the pop.
    /// </summary>
    private void GoToShop()
    {
        if (!isAnimating && IsPanelShowing())
        {
            StartCoroutine(AnimatedHide(() =>
            {
                isShowing = false;
                NMenuManager.Manager.PopMenu();
                NMenuManager.Manager.DisplayShopMenu(NMenuManager.coin, "MysteryCard");
            }));
        }
    }

    private void BackButtonOnClick()
    {
        if (!isAnimating && IsPanelShowing())
        {
            StartCoroutine(AnimatedHide(() =>
            {
                isShowing = false;
                NMenuManager.Manager.PopMenu();
            }));
        }
    }

    public override void OnBackButtonPressed()
    {
        BackButtonOnClick();
    }
}
