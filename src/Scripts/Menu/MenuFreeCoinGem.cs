/*
 * Screen offering free coins and gems. It shows the current balances and reward labels, and grants
 * a coin reward once for each social action. Show refreshes all the labels and hides a social
 * offer whose PlayerData flag is already 1. Claiming an offer opens the share link and sets its
 * flag. It then adds the reward to GameData.CoinsToSpend, copies that into PlayerData.Coins, hides
 * the offer and shows a reward dialog if none is open. The Coins and Gems buttons leave for the
 * shop with the matching currency.
 */
using System;
using Magic;
using UnityEngine;
using System.Collections;


public class MenuFreeCoinGem : IMenu
{
    public tk2dUIItem Back;
    public tk2dUIItem GemsCoins;
    public tk2dUIItem WatchVideo;
    public tk2dUIItem LikeFacebook;
    public tk2dUIItem LikeTwitter;
    public tk2dUIItem Coins;
    public tk2dUIItem Gems;

    public tk2dTextMesh CurrentGems;
    public tk2dTextMesh CurrentCoins;

    public tk2dTextMesh FacebookRewardFront;
    public tk2dTextMesh FacebookRewardBack;

    public tk2dTextMesh TwitterRewardFront;
    public tk2dTextMesh TwitterRewardBack;

    public tk2dTextMesh VideoAdRewardFront;
    public tk2dTextMesh VideoAdRewardBack;

    public GameObject FacebookHolder;
    public GameObject TwitterHolder;
    public GameObject VideoAdHolder;

    bool m_Animating = false;

    #region Unity/Override
    // Use this for initialization
    void Start()
    {
        Back.OnClick += BackButtonOnClick;
        GemsCoins.OnClick += GemCoinsOnClick;
        WatchVideo.OnClick += WatchVideoOnClick;
        LikeFacebook.OnClick += LikeFacebookOnClick;
        LikeTwitter.OnClick += LikeTwitterOnClick;

        Coins.OnClick += CoinsOnClick;
        Gems.OnClick += GemsOnClick;
    }

    public override void Show()
    {  base.Show();

        CurrentGems.text = GameData.GemsToSpend.ToString("N0");
        CurrentCoins.text = GameData.CoinsToSpend.ToString("N0");

        // The front and back labels hold the same text, for example "Get 50" when the reward is
        // 50.
        FacebookRewardFront.text = "Get " + GameData.FacebookReward;
        FacebookRewardBack.text = FacebookRewardFront.text;
        TwitterRewardFront.text = "Get " + GameData.TwitterReward;
        TwitterRewardBack.text = TwitterRewardFront.text;
        VideoAdRewardFront.text = "Get " + GameData.VideoGemReward;
        VideoAdRewardBack.text = VideoAdRewardFront.text;

        if (PlayerData.FacebookLiked == 1) FacebookHolder.SetActive(false);
        else FacebookHolder.SetActive(true);
        
        if (PlayerData.TwitterLiked == 1) TwitterHolder.SetActive(false);
        else TwitterHolder.SetActive(true);

        // The video offer is switched on at every Show, whatever its earlier state.
        WatchVideo.gameObject.SetActive(true);
    }

    void Update()
    {
    }
    #endregion
    #region Animations
    /// <summary>
    /// No tween runs here, so the callback is invoked as soon as the coroutine starts.
    /// </summary>
    IEnumerator AnimatedHide(Action finishAction)
    {
        m_Animating = true;

        m_Animating = false;

        finishAction.Invoke();
        yield break;
    }
    #endregion

    public override void OnBackButtonPressed()
    {
        BackButtonOnClick();
    }

    void BackButtonOnClick()
    {
        if (m_Animating) return;
        StartCoroutine(AnimatedHide(() =>
        {
            NMenuManager.Manager.PopMenu();
            GameAudioController.PlayMenuForward();
        }));
    }
    void WatchVideoOnClick()
    {
    }

    void LikeFacebookOnClick()
    {
        Wand.OpenShare("https://social.example/bike-game");

        PlayerData.FacebookLiked = 1;

        CurrentGems.text = GameData.GemsToSpend.ToString("N0");
        CurrentCoins.text = GameData.CoinsToSpend.ToString("N0");

        // Keeps the spendable and saved coins equal. For example, 1000 coins plus a reward of 50
        // gives 1050 in both.
        GameData.CoinsToSpend += GameData.FacebookReward;
        PlayerData.Coins = GameData.CoinsToSpend;

        CurrentGems.text = GameData.GemsToSpend.ToString("N0");
        CurrentCoins.text = GameData.CoinsToSpend.ToString("N0");

        FacebookHolder.SetActive(false);

        // If another dialog is already open, the reward is still granted but no message appears.
        if (!AVMsgBox.IsShowingDialog())
            AVMsgBox.Show("Reward ", "You earned " + GameData.FacebookReward + " coins!", AVMsgBoxType.OK, (response) => {});
    }

    void LikeTwitterOnClick()
    {
        Wand.OpenShare("https://share.example/tweet?hashtags=BMX&text=I%27m%20playing%20this%20game%20and%20its%20totally%20rad!%20Download%20it%20and%20join%20in%20the%20fun!%20http://link.example/app");
        PlayerData.TwitterLiked = 1;

        // Same write-through as the Facebook reward: update the spendable total first, then copy
        // it into PlayerData.
        GameData.CoinsToSpend += GameData.TwitterReward;
        PlayerData.Coins = GameData.CoinsToSpend;

        CurrentGems.text = GameData.GemsToSpend.ToString("N0");
        CurrentCoins.text = GameData.CoinsToSpend.ToString("N0");

        TwitterHolder.SetActive(false);

        if (!AVMsgBox.IsShowingDialog())
            AVMsgBox.Show("Reward ", "You earned " + GameData.TwitterReward + " coins!", AVMsgBoxType.OK, (response) => {});
    }

    void GemCoinsOnClick()
    {
    }

    /// <summary>
    /// Goes to the shop only when no hide is in progress, passing the coin currency.
    /// </summary>
    void CoinsOnClick()
    {
        if (m_Animating) return;
        StartCoroutine(AnimatedHide(() =>
        {
            NMenuManager.Manager.DisplayShopMenu(NMenuManager.coin, "Free Coin Gem");
        }));
    }

    void GemsOnClick()
    {
        if (m_Animating) return;
        StartCoroutine(AnimatedHide(() =>
        {
            NMenuManager.Manager.DisplayShopMenu(NMenuManager.gem, "Free Coin Gem");
        }));
    }
}
