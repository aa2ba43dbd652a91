/*
 * Shows a limited-time offer popup tied to the in-app purchase at slot 10 of
 * AVAppConstants.InAppPurchases. Show scales the Holder in from zero and fills price, token
 * progress and remaining days. The buy button asks the store for that purchase; when its OnBought
 * event fires while the popup is showing, PopupHide closes it through the same path as the close
 * button. Closing scales the Holder back to zero over 0.3 seconds, then pops the menu.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuSantaPopup : IMenu
{
	public tk2dUIItem CloseButton;
	public tk2dUIItem BuyButton;
	
	public GameObject Holder;
	
	private bool isAnimating;
	
	public tk2dTextMesh PriceFront;
	public tk2dTextMesh PriceBack;
	public tk2dTextMesh BoxAmountFront;
	public tk2dTextMesh BoxAmountBack;
	public tk2dTextMesh TimeRemainFront;
	public tk2dTextMesh TimeRemainBack;
	
	private Vector3 startScale = new Vector3(1f, 1f, 1f);
	
	private bool isShowing = false;
	
	private const int santaInAppPos = 10;
	
	public const int CoinReward = 100000;
	public const int GemReward = 70;
	public const int HelmetReward = 5;
	public const int RocketReward = 5;
	public const int HelicopterReward = 5;
	
	private void Start()
	{
		CloseButton.OnClick += BackButtonOnClick;
		BuyButton.OnClick += BuyButtonOnClick;
		
		// Removed again in OnDestroy so a destroyed popup is not called after a purchase.
		AVAppConstants.InAppPurchases[santaInAppPos].OnBought += PopupHide;
	}
	
	private void OnDestroy()
	{
		AVAppConstants.InAppPurchases[santaInAppPos].OnBought -= PopupHide;
	}
	
	public override void Show()
	{
		base.Show();
		
		ResetForAnimation();
		
		StartCoroutine(AnimatedShow());		
		
		
		string price = AVAppConstants.InAppPurchases[santaInAppPos].Price;
		// Keeps whatever price text is already set when the store gives no price string.
		if(price != string.Empty)
		{
			PriceFront.text = price;
			PriceBack.text = PriceFront.text;
		}
		
		isShowing = true;
		
		// Shown as current over maximum, e.g. 3/10.
		BoxAmountFront.text = SantaToken.Instance.CurrentTokens + "/" + SantaToken.Instance.MaxTokens;
		BoxAmountBack.text = BoxAmountFront.text;
		TimeRemainFront.text = "ONLY " + GameData.DaysRemainOfChristmas + " DAYS REMAINING!";
		TimeRemainBack.text = TimeRemainFront.text;		
	}
	
	private void PopupHide()
	{
		if(isShowing)
			BackButtonOnClick();
	}
	
	private IEnumerator AnimatedShow()
    {
        isAnimating = true;
        
        // Starts from zero scale so the tween always grows to full size.
        ResetForAnimation();
		TweenScale scaleTween = TweenScale.Begin(Holder, 0.3f, startScale);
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
        
        TweenScale scaleTween = TweenScale.Begin(Holder, 0.3f, Vector3.zero);
        scaleTween.method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.3f);
        
        isAnimating = false;
        // The finish action runs only after the shrink tween has had its 0.3 seconds.
        finishAction.Invoke();
    }
	
	private void BuyButtonOnClick()
	{
		GoogleAnalytics.Instance.LogEvent("Santa", "Buy", string.Empty, 1);
		AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[santaInAppPos]);
	}
	
	void BackButtonOnClick()
    {
        // Taps during either tween are ignored, and isShowing is cleared only once the hide
        // completes.
        if (!isAnimating && IsPanelShowing())
        {
            StartCoroutine(AnimatedHide(delegate { isShowing = false; NMenuManager.Manager.PopMenu(); }));
        }
    }
	
	public override void OnBackButtonPressed()
    {
		BackButtonOnClick();
    }
}
