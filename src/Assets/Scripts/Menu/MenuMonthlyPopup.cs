/*
 * Shows a popup that scales up from zero over 0.3 seconds and shows a version label. Either button
 * or the back key shrinks it back to zero, then pops the menu. The isAnimating flag ignores close
 * requests while either tween runs.
 */
using UnityEngine;
using System.Collections;

public class MenuMonthlyPopup : IMenu {
    public tk2dUIItem CloseButton;
    public tk2dUIItem LetsGoButton;
    public GameObject Holder;
    /// <summary>
    /// True for the 0.3 s of a tween, from the coroutine's start until its wait ends.
    /// </summary>
    private bool isAnimating;

    public tk2dTextMesh Version;

    private bool isShowing = false;

    private Vector3 startScale = new Vector3(1, 1, 1);

    void Start()
    {
        CloseButton.OnClick += BackButtonOnClick;
        LetsGoButton.OnClick += LetsGoButtonOnClick;
    }

    public override void Show()
    {
        base.Show();
        ResetForAnimation();
        StartCoroutine(AnimatedShow());
        Version.text = "V" + AVRatingsManager.Manager.GetVersion();
    }

    private IEnumerator AnimatedShow()
    {
        isAnimating = true;
        ResetForAnimation();

        TweenScale scaleTween = TweenScale.Begin(Holder, 0.3f, startScale);
        scaleTween.method = UITweener.Method.EaseInOut;
        // The wait matches the 0.3 s tween length, so the flag clears once the scale-up ends.
        yield return new WaitForSeconds(0.3f);

        isAnimating = false;
    }

    private void ResetForAnimation()
    {
        Holder.transform.localScale = Vector3.zero;
    }

    public IEnumerator AnimatedHide(System.Action finishAction)
    {
        isAnimating = true;
        TweenScale scaleTween = TweenScale.Begin(Holder, 0.3f, Vector3.zero);
        scaleTween.method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.3f);
        isAnimating = false;
        // Called only after the shrink completes, so the menu is popped once the popup has scaled
        // to zero.
        finishAction();
    }

    void LetsGoButtonOnClick()
    {
        BackButtonOnClick();
    }

    void BackButtonOnClick()
    {
        // Ignoring clicks mid-tween stops a second hide from starting and popping the menu twice.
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
