/*
 * Offers three in-app purchases to a player who is short of gems and closes itself once the player
 * can afford the resurrection cost. Each InAppItem points into AVAppConstants.InAppPurchases and
 * fills its price and description on Show, and the matching buy button requests that purchase.
 * Update checks the gem total every frame, both to refresh the shortfall text and to trigger the
 * close.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class MenuNotEnoughGems : IMenu
{
    private const float TIME_ALLOWED = 3f;

    private bool m_Animating = false;

    [Serializable]
    public class InAppItem
    {
        public int inAppArrayPos = 0;
        public tk2dTextMesh PriceTextFront = null;
        public tk2dTextMesh PriceTextBack = null;
        public tk2dTextMesh DescriptionText = null;

        /// <summary>
        /// Copies the price and display text for the entry at inAppArrayPos. When the price string
        /// is empty the price labels keep their current text, while the description is always
        /// overwritten.
        /// </summary>
        public void SetPriceAndDescription()
        {
            string str = AVAppConstants.InAppPurchases[inAppArrayPos].Price;
            if (str != string.Empty)
            {
                PriceTextFront.text = AVAppConstants.InAppPurchases[inAppArrayPos].Price;
                PriceTextBack.text = PriceTextFront.text;
            }
            DescriptionText.text = AVAppConstants.InAppPurchases[inAppArrayPos].Display;
        }
    }

    public GameObject ScaleParent;
    public tk2dUIItem ButtonClose;
    public tk2dUIItem ButtonBuy1;
    public tk2dUIItem ButtonBuy2;
    public tk2dUIItem ButtonBuy3;

	public tk2dTextMesh NeedMore;
	
    public InAppItem[] InAppItems;

	public bool GotEnoughGems = false;

    private void Start()
    {
	    ButtonClose.OnClick += CloseOnClick;

        ButtonBuy1.OnClick += Buy1OnClick;
        ButtonBuy2.OnClick += Buy2OnClick;
        ButtonBuy3.OnClick += Buy3OnClick;
    }

    private void CloseOnClick()
    {
		OnBackButtonPressed();
    }

    /// <summary>
    /// Buttons 1 to 3 map to InAppItems 0 to 2, so the array needs at least three entries.
    /// </summary>
    private void Buy1OnClick()
    {
        AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[InAppItems[0].inAppArrayPos]);
    }

    private void Buy2OnClick()
    {
        AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[InAppItems[1].inAppArrayPos]);
    }

    private void Buy3OnClick()
    {
        AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[InAppItems[2].inAppArrayPos]);
    }

    public override void Show() {
        base.Show();

		GotEnoughGems = false;

		for (int i = 0; i < InAppItems.Length; i++)
		{
			InAppItems[i].SetPriceAndDescription();
		}
		
		StartCoroutine(AnimatedShow());
    }

	void Update(){
		
		if(NeedMore != null)
		{
			// With a cost of 10 and 3 gems, the label reads "You Need 7 More Gems".
			NeedMore.text = "You Need " + (MenuResurrection.resurrectionCost - GameData.GemsToSpend) + " More Gems";
		}
		// Closes once the gem total reaches the cost or GotEnoughGems has been set; the flag is
		// cleared before closing.
		if(GameData.GemsToSpend >= MenuResurrection.resurrectionCost || GotEnoughGems)
		{
			GotEnoughGems = false;
			BackButtonOnClick();
		}
	}
	
    private IEnumerator AnimatedShow()
    {
        m_Animating = true;
        ScaleParent.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        var scaleTween = TweenScale.Begin(ScaleParent, 0.3f, Vector3.one);
        scaleTween.method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.3f);
        m_Animating = false;
    }

    /// <summary>
    /// Runs finishAction at once, inside the StartCoroutine call, because the coroutine has no wait
    /// before it.
    /// </summary>
    private IEnumerator AnimatedHide(System.Action finishAction)
    {
        m_Animating = true;
		finishAction();
        m_Animating = false;
        yield break;
    }

    private void BackButtonOnClick()
    {
        // Stops an unfinished AnimatedShow before hiding, so its delayed step cannot run after the
        // close.
        StopAllCoroutines();
        GameAudioController.PlayMenuBack();
		StartCoroutine(AnimatedHide(() =>
		 {
			 NMenuManager.Manager.HideNotEnoughGemsMenu();
		 }));         
    }

	public override void OnBackButtonPressed()
	{
		BackButtonOnClick();
	}
}
