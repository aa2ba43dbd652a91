/*
 * A popup scales its holder up from zero over 0.3 seconds when shown, and fills both price labels
 * from in-app purchase entry 9 when that price is non-empty. The buy button requests a purchase of
 * that same entry. The close button and the device back button both play the reverse shrink, then
 * pop this menu from the manager. While either tween runs, isAnimating makes close requests do
 * nothing.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuDaredevilPopup : IMenu
{
	private const int daredevilInAppPos = 9;
	public const int CoinReward = 100000;
	public const int GemReward = 70;
	public const int HelmetReward = 5;
	public const int RocketReward = 5;
	public const int HelicopterReward = 5;
	
	public tk2dUIItem CloseButton;
	
	public tk2dUIItem BuyButton;
	
	public GameObject Holder;
	
	private bool isAnimating;
	
	public tk2dTextMesh PriceFront;
	public tk2dTextMesh PriceBack;
	
	private bool isShowing = false;
	
	private Vector3 startScale = new Vector3(1f, 1f, 1f);
	
	private void Start()
	{
		this.CloseButton.OnClick += new Action(this.BackButtonOnClick);
		this.BuyButton.OnClick += new Action(this.BuyButtonOnClick);
	}

	public override void Show()
	{
		base.Show();
		this.ResetForAnimation();
		base.StartCoroutine(this.AnimatedShow());
		
		var price = AVAppConstants.InAppPurchases[daredevilInAppPos].Price;
		// An empty price leaves whatever text the labels already hold.
		if(price != string.Empty)
		{
			this.PriceFront.text = price;
			this.PriceBack.text = PriceFront.text;
		}
		
		isShowing = true;
	}

	private void PopupHide()
	{
		if(isShowing)
			this.BackButtonOnClick();
	}
	
	private IEnumerator AnimatedShow()
	{
		this.isAnimating = true;
		this.ResetForAnimation();
		TweenScale scaleTween = TweenScale.Begin(this.Holder, 0.3f, this.startScale);
		scaleTween.method = UITweener.Method.EaseInOut;
		// The wait matches the tween length, so closing stays blocked until the scale-up ends.
		yield return new WaitForSeconds(0.3f);
		this.isAnimating = false;
	}

	private void ResetForAnimation()
	{
		this.Holder.transform.localScale = Vector3.zero;
	}

	public IEnumerator AnimatedHide(Action finishAction)
	{
		this.isAnimating = true;
		TweenScale scaleTween = TweenScale.Begin(this.Holder, 0.3f, Vector3.zero);
		scaleTween.method = UITweener.Method.EaseInOut;
		yield return new WaitForSeconds(0.3f);
		this.isAnimating = false;
		// Runs only after the shrink finishes, so the menu is popped at zero scale.
		finishAction();
	}

	private void BuyButtonOnClick()
	{
		GoogleAnalytics.Instance.LogEvent("Resource Pack", "Buy", string.Empty, 1L);
		AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[daredevilInAppPos]);
	}

	private void BackButtonOnClick()
	{
		// Clicks during a tween are ignored, so repeated presses start one hide and pop only one
		// menu.
		if (!this.isAnimating && this.IsPanelShowing())
		{
			base.StartCoroutine(this.AnimatedHide(delegate
			{
				isShowing = false;
				NMenuManager.Manager.PopMenu();
			}));
		}
	}

	public override void OnBackButtonPressed()
	{
		this.BackButtonOnClick();
	}
}
