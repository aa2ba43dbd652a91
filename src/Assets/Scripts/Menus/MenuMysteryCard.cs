/*
 * Runs a pick-one-of-three reward screen. On Show the three cards go back to their cached
 * positions, are frozen on the first frame of their Show clip and are hidden, then they are dealt
 * in one at a time after a 0.3 s delay. Once all three are out, the first click rolls a reward
 * from CardRewardsManager, and the nested MysteryCard applies it to GameData and PlayerData, shows
 * the matching sprite and text, and saves. A second later TapToContinue appears, and tapping it or
 * pressing back closes the menu. Closing leads either to a plain pop or to a character-unlock
 * menu, depending on the static UnlockedCharacter flag that the token path may set.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuMysteryCard : IMenu
{
	/// <summary>
	/// Created in Start and shared by all three card handlers, each of which asks it for a random
	/// reward and hands that to the chosen card.
	/// </summary>
	private CardRewardsManager cardRewardsManager;

    public GameObject Starburst;

	public tk2dUIItem TapToContinue;

	/// <summary>
	/// One card's visuals: the card object, one sprite per reward kind and the small amount label;
	/// at most one sprite is left active after a reward is applied.
	/// </summary>
	[Serializable]
	public class MysteryCard
	{
		public GameObject Card;
		public GameObject CoinsSprite1;
		public GameObject CoinsSprite2;
		public GameObject CoinsSprite3;
        public GameObject CoinsSprite4;
        public GameObject HelmetSprite;
        public GameObject BonusBlastSprite;
        public GameObject HelicopterSprite;
        public GameObject GemsSprite;
        public GameObject BubblesSprite;
        public GameObject EricaSprite;
        public GameObject CoreySprite;
        public GameObject BubblesBikeSprite;
        public GameObject EricaBikeSprite;
        public GameObject CoreyBikeSprite;
		public tk2dTextMesh amount;

        /// <summary>
        /// Hides every reward sprite, then takes the case for the rolled reward. Each case
        /// activates one sprite, writes the short amount label and the long prize text, adds the
        /// amount to a GameData counter and copies the new total into PlayerData. A reward type
        /// with no case leaves all sprites hidden and grants nothing, but the back text is still
        /// copied, the label rescaled and the data saved.
        /// </summary>
        public void SetSpriteAndTextForReward(CardRewardsManager manager, CardRewards cardReward, tk2dTextMesh reward, tk2dTextMesh rewardBack)
        {
            CoinsSprite1.SetActive(false);
            CoinsSprite2.SetActive(false);
            CoinsSprite3.SetActive(false);
            CoinsSprite4.SetActive(false);
            HelmetSprite.SetActive(false);
            BonusBlastSprite.SetActive(false);
            HelicopterSprite.SetActive(false);
            GemsSprite.SetActive(false);
            BubblesSprite.SetActive(false);
            EricaSprite.SetActive(false);
            CoreySprite.SetActive(false);
            BubblesBikeSprite.SetActive(false);
            EricaBikeSprite.SetActive(false);
            CoreyBikeSprite.SetActive(false);


	        switch (cardReward.Reward)
			{
                // Coin rewards use four sprites by size: 250k, 10k and 5k each have their own, and
                // every amount of 2k or less shares CoinsSprite1.
                case CardRewards.RewardType.coins250k:
                    CoinsSprite4.SetActive(true);
                    amount.text = "x250k ";
                    reward.text = "250,000 COINS!";
                    // GameData holds the live count; PlayerData is given the same total before the
                    // save at the end of this method.
                    GameData.CoinsToSpend += 250000;
                    PlayerData.Coins = GameData.CoinsToSpend;
                    break;
                case CardRewards.RewardType.coins10k:
                    CoinsSprite3.SetActive(true);
                    amount.text = "x10k ";
                    reward.text = "10,000 COINS!";
                    GameData.CoinsToSpend += 10000;
                    PlayerData.Coins = GameData.CoinsToSpend;
                    break;
                case CardRewards.RewardType.coins5k:
                    CoinsSprite2.SetActive(true);
                    amount.text = "x5k ";
                    reward.text = "5,000 COINS!";
                    GameData.CoinsToSpend += 5000;
                    PlayerData.Coins = GameData.CoinsToSpend;
                    break;
                case CardRewards.RewardType.coins2k:
                    CoinsSprite1.SetActive(true);
                    amount.text = "x2k ";
                    reward.text = "2,000 COINS!";
                    GameData.CoinsToSpend += 2000;
                    PlayerData.Coins = GameData.CoinsToSpend;
                    break;
                case CardRewards.RewardType.coins1k:
                    CoinsSprite1.SetActive(true);
                    amount.text = "x1k ";
                    reward.text = "1,000 COINS!";
                    GameData.CoinsToSpend += 1000;
                    PlayerData.Coins = GameData.CoinsToSpend;
                    break;
                case CardRewards.RewardType.coins500:
                    CoinsSprite1.SetActive(true);
                    amount.text = "x500 ";
                    reward.text = "500 COINS!";
                    GameData.CoinsToSpend += 500;
                    PlayerData.Coins = GameData.CoinsToSpend;
                    break;
                case CardRewards.RewardType.coins400:
                    CoinsSprite1.SetActive(true);
                    amount.text = "x400 ";
                    reward.text = "400 COINS!";
                    GameData.CoinsToSpend += 400;
                    PlayerData.Coins = GameData.CoinsToSpend;
                    break;
                case CardRewards.RewardType.coins300:
                    CoinsSprite1.SetActive(true);
                    amount.text = "x300 ";
                    reward.text = "300 COINS!";
                    GameData.CoinsToSpend += 300;
                    PlayerData.Coins = GameData.CoinsToSpend;
                    break;
                case CardRewards.RewardType.coins200:
                    CoinsSprite1.SetActive(true);
                    amount.text = "x200 ";
                    reward.text = "200 COINS!";
                    GameData.CoinsToSpend += 200;
                    PlayerData.Coins = GameData.CoinsToSpend;
                    break;
                // Gem, boost, blast and hover rewards follow the same pattern: add to the GameData
                // quantity, then mirror it into the matching PlayerData field.
                case CardRewards.RewardType.gems5:
                    GemsSprite.SetActive(true);
                    amount.text = "x5 ";
                    reward.text = "5 GEMS!";
                    GameData.GemsToSpend += 5;
                    PlayerData.Gems = GameData.GemsToSpend;
                    break;
                case CardRewards.RewardType.gems2:
                    GemsSprite.SetActive(true);
                    amount.text = "x2 ";
                    reward.text = "2 GEMS!";
                    GameData.GemsToSpend += 2;
                    PlayerData.Gems = GameData.GemsToSpend;
                    break;
                case CardRewards.RewardType.gems1:
                    GemsSprite.SetActive(true);
                    amount.text = "x1 ";
                    reward.text = "1 GEM!";
                    GameData.GemsToSpend += 1;
                    PlayerData.Gems = GameData.GemsToSpend;
                    break;
                // The headStart rewards change SuperBoostQuantity and the bonusBlast ones change
                // DeathRocketQuantity, so the displayed names differ from the counters they touch.
                case CardRewards.RewardType.headStart5:
                    HelicopterSprite.SetActive(true);
                    amount.text = "x5 ";
                    reward.text = "5 SUPER BOOSTS!";
                    GameData.SuperBoostQuantity += 5;
                    PlayerData.SuperBoost = GameData.SuperBoostQuantity;
                    break;
                case CardRewards.RewardType.headStart3:
                    HelicopterSprite.SetActive(true);
                    amount.text = "x3 ";
                    reward.text = "3 SUPER BOOSTS!";
                    GameData.SuperBoostQuantity += 3;
                    PlayerData.SuperBoost = GameData.SuperBoostQuantity;
                    break;
                case CardRewards.RewardType.headStart1:
                    HelicopterSprite.SetActive(true);
                    amount.text = "x1 ";
                    reward.text = "1 SUPER BOOST!";
                    GameData.SuperBoostQuantity += 1;
                    PlayerData.SuperBoost = GameData.SuperBoostQuantity;
                    break;
                case CardRewards.RewardType.bonusBlast1:
                    BonusBlastSprite.SetActive(true);
                    amount.text = "x1 ";
                    reward.text = "1 BONUS BLAST!";
                    GameData.DeathRocketQuantity += 1;
                    PlayerData.DeathRocket = GameData.DeathRocketQuantity;
                    break;
                case CardRewards.RewardType.bonusBlast3:
                    BonusBlastSprite.SetActive(true);
                    amount.text = "x3 ";
                    reward.text = "3 BONUS BLASTS!";
                    GameData.DeathRocketQuantity += 3;
                    PlayerData.DeathRocket = GameData.DeathRocketQuantity;
                    break;
                case CardRewards.RewardType.bonusBlast5:
                    BonusBlastSprite.SetActive(true);
                    amount.text = "x5 ";
                    reward.text = "5 BONUS BLASTS!";
                    GameData.DeathRocketQuantity += 5;
                    PlayerData.DeathRocket = GameData.DeathRocketQuantity;
                    break;
                case CardRewards.RewardType.helmets10:
                    HelmetSprite.SetActive(true);
                    amount.text = "x10 ";
                    reward.text = "10 HOVERS!";
                    GameData.HelmetQuantity += 10;
                    PlayerData.Helmet = GameData.HelmetQuantity;
                    break;
                case CardRewards.RewardType.helmets5:
                    HelmetSprite.SetActive(true);
                    amount.text = "x5 ";
                    reward.text = "5 HOVERS!";
                    GameData.HelmetQuantity += 5;
                    PlayerData.Helmet = GameData.HelmetQuantity;
                    break;
                case CardRewards.RewardType.helmets3:
                    HelmetSprite.SetActive(true);
                    amount.text = "x3 ";
                    reward.text = "3 HOVERS!";
                    GameData.HelmetQuantity += 3;
                    PlayerData.Helmet = GameData.HelmetQuantity;
                    break;
                case CardRewards.RewardType.helmets2:
                    HelmetSprite.SetActive(true);
                    amount.text = "x2 ";
                    reward.text = "2 HOVERS!";
                    GameData.HelmetQuantity += 2;
                    PlayerData.Helmet = GameData.HelmetQuantity;
                    break;
                case CardRewards.RewardType.helmets1:
                    HelmetSprite.SetActive(true);
                    amount.text = "x1 ";
                    reward.text = "1 HOVERS!";
                    GameData.HelmetQuantity += 1;
                    PlayerData.Helmet = GameData.HelmetQuantity;
                    break;
                // Token rewards are handled by AwardRandomToken, which picks the token, sets both
                // texts and the sprite, and may flag a character unlock.
                case CardRewards.RewardType.characterToken:
                    AwardRandomToken(manager, reward);
                    break;        			
			}
            // Copied after the switch so the back text also picks up the token path, whose text is
            // written inside AwardRandomToken.
            rewardBack.text = reward.text;

            // The amount label shrinks as it gets longer: "x5 " (3 chars) gets 0.07, "x10 " (4)
            // gets 0.06, and "x500 " (5) or "x250k " (6) gets 0.04. The trailing space in every
            // label counts toward the length.
            if (amount.text.Length < 4)
                amount.scale = new Vector3(0.07f, 0.07f, 0.07f);
            else if (amount.text.Length < 5)
                amount.scale = new Vector3(0.06f, 0.06f, 0.06f);
            else
                amount.scale = new Vector3(0.04f, 0.04f, 0.04f);

            // Runs on every path through the switch, token rewards included.
            PlayerData.SaveAll();
        }


        /// <summary>
        /// Asks the manager for a random token reward, adds one to that token's CurrentTokens, then
        /// shows the sprite and text for its type. Each case grants exactly one, so the amount
        /// label is "x1 ". A type with no case here still gets its count raised but leaves the
        /// amount, the text and the sprites as they were.
        /// </summary>
        public void AwardRandomToken(CardRewardsManager manager, tk2dTextMesh reward)
        {
            TokenRewards token = manager.GetRandomTokenReward();
            token.token.CurrentTokens++;

            switch (token.token.Token)
            {
                case Tokens.TokenType.ERICA:
                    amount.text = "x1 ";
                    reward.text = "1 ERICA TOKEN!";
                    EricaSprite.SetActive(true);
                    break;
                case Tokens.TokenType.COREY:
                    amount.text = "x1 ";
                    reward.text = "1 COREY TOKEN!";
                    CoreySprite.SetActive(true);
                    break;
                case Tokens.TokenType.BUBBLES:
                    amount.text = "x1 ";
                    reward.text = "1 BUBBLES TOKEN!";
                    BubblesSprite.SetActive(true);
                    break;
                case Tokens.TokenType.ERICA_BIKE:
                    amount.text = "x1 ";
                    reward.text = "1 DIVA TOKEN!";
                    EricaBikeSprite.SetActive(true);
                    break;
                case Tokens.TokenType.COREY_BIKE:
                    amount.text = "x1 ";
                    reward.text = "1 GREYSKULL TOKEN!";
                    CoreyBikeSprite.SetActive(true);
                    break;
                case Tokens.TokenType.BUBBLES_BIKE:
                    amount.text = "x1 ";
                    reward.text = "1 CHIMPIZZA TOKEN!";
                    BubblesBikeSprite.SetActive(true);
                    break;
            }
            // Checked after the increment: once the token can no longer be received, the outer
            // menu's static flag and type are set, so closing this menu opens the unlock screen
            // for that character instead of only popping.
            if (!token.token.CanReceive)
            {
                UnlockedCharacter = true;
                UnlockedCharacterType = token.token.Token;
            }
        }
	}

    /// <summary>
    /// Static so the nested MysteryCard, which holds no reference to the menu, can set it. Show
    /// clears it, and the close path reads it and clears it again after opening the unlock menu.
    /// </summary>
    [UnityEngine.HideInInspector]
    public static bool UnlockedCharacter = false;
	public static Tokens.TokenType UnlockedCharacterType;

    /// <summary>
    /// Needs at least three entries, since indexes 0 to 2 are used throughout; each Card must have
    /// a parent transform, which is what gets moved and reset.
    /// </summary>
    public MysteryCard[] Cards;

    /// <summary>
    /// Button 0 calls CardButton1OnClick, 1 calls CardButton2OnClick and 2 calls
    /// CardButton3OnClick; each handler works on Cards at the button's own index.
    /// </summary>
    public tk2dUIItem CardButton0;
    public tk2dUIItem CardButton1;
    public tk2dUIItem CardButton2;

    public GameObject Holder;

    public GameObject ChooseACard;
    public GameObject YouWon;

    public tk2dTextMesh PrizeText;
    public tk2dTextMesh PrizeTextBack;

    /// <summary>
    /// Local position the chosen card's parent is tweened to when it flips; ResetForAnimation
    /// undoes the move with the initial positions cached below.
    /// </summary>
    private Vector3 CenterCardPosition = new Vector3(56.22629f, -1.649f, -0.2906048f);
    private Vector3 initialCard0Position;
    private Vector3 initialCard1Position;
    private Vector3 initialCard2Position;
    /// <summary>
    /// isAnimating blocks closing while the show or hide coroutine runs; canClick allows one card
    /// pick per Show, and only after all three cards are dealt.
    /// </summary>
    private bool isAnimating; 
    private bool canClick;
    private bool isShowing;

    
    /// <summary>
    /// Wires the buttons and caches each card parent's starting local position. ResetForAnimation
    /// restores these cached values, so they must be captured before any card is tweened.
    /// </summary>
    private void Start()
    {
        CardButton0.OnClick += CardButton1OnClick;
        CardButton1.OnClick += CardButton2OnClick;
        CardButton2.OnClick += CardButton3OnClick;
        TapToContinue.OnClick += TapToContinueOnClick;

        initialCard0Position = Cards[0].Card.transform.parent.localPosition;
        initialCard1Position = Cards[1].Card.transform.parent.localPosition;
        initialCard2Position = Cards[2].Card.transform.parent.localPosition;

		cardRewardsManager = new CardRewardsManager();

    }

    /// <summary>
    /// Resets the screen to its pre-pick state and starts dealing. TapToContinue is hidden and the
    /// unlock flag cleared, so a previous visit's result cannot carry into this one.
    /// </summary>
    public override void Show()
    {
        base.Show();

        TapToContinue.gameObject.SetActive(false);
        UnlockedCharacter = false;

        ResetForAnimation();
        ChooseACard.SetActive(true);
        YouWon.SetActive(false);
        // Start plays first, and Spin is queued to follow it.
        Starburst.animation.Play("Start");
        Starburst.animation.PlayQueued("Spin");
        canClick = false;

        // Rewind, Play and speed 0 together pin each card on the first frame of its Show clip. The
        // cards are then deactivated so nothing is visible until ShowCards turns them on.
        Cards[0].Card.animation.Rewind("Show");
        Cards[1].Card.animation.Rewind("Show");
        Cards[2].Card.animation.Rewind("Show");
        Cards[0].Card.animation.Play("Show");
        Cards[1].Card.animation.Play("Show");
        Cards[2].Card.animation.Play("Show");

        Cards[0].Card.animation["Show"].speed = 0;
        Cards[1].Card.animation["Show"].speed = 0;
        Cards[2].Card.animation["Show"].speed = 0;

        Cards[0].Card.SetActive(false);
        Cards[1].Card.SetActive(false);
        Cards[2].Card.SetActive(false);
        // AnimatedShow takes 0.3 s before calling back and ShowCards takes 0.9 s, so the cards
        // become clickable about 1.2 s after Show.
        StartCoroutine(AnimatedShow(() =>
        {
            StartCoroutine(ShowCards());
        }));

    }

    /// <summary>
    /// Deals the cards left to right, 0.3 s apart: each is activated, its Show clip restarted at
    /// normal speed and a whoosh played. canClick is set only after the last wait, so a click
    /// during dealing is ignored.
    /// </summary>
    private IEnumerator ShowCards()
    {
        Cards[0].Card.SetActive(true);
        Cards[0].Card.animation.Play("Show");
        Cards[0].Card.animation["Show"].speed = 1;
        GameAudioController.PlayCardWhoosh();
        yield return new WaitForSeconds(0.3f);
        GameAudioController.PlayCardWhoosh();
        Cards[1].Card.SetActive(true);
        Cards[1].Card.animation.Play("Show");
        Cards[1].Card.animation["Show"].speed = 1;
        yield return new WaitForSeconds(0.3f);
        GameAudioController.PlayCardWhoosh();
        Cards[2].Card.SetActive(true);
        Cards[2].Card.animation.Play("Show");
        Cards[2].Card.animation["Show"].speed = 1;
        yield return new WaitForSeconds(0.3f);
        canClick = true;
    }

    /// <summary>
    /// Keeps isAnimating set for 0.3 s in two steps, restoring positions and scale first and
    /// stopping any card animation after 0.05 s, then invokes finishAction. Show passes a callback
    /// that starts ShowCards, which plays the Show clips again.
    /// </summary>
    private IEnumerator AnimatedShow(Action finishAction) {
        isAnimating = true;

        ResetForAnimation();

        yield return new WaitForSeconds(0.05f);

        Cards[0].Card.animation.Stop();
        Cards[1].Card.animation.Stop();
        Cards[2].Card.animation.Stop();

        yield return new WaitForSeconds(0.25f);

        isAnimating = false;
        finishAction();
    }

    /// <summary>
    /// Puts Holder back at unit scale and every card parent back at the position cached in Start,
    /// which undoes the tween applied to a chosen card.
    /// </summary>
    private void ResetForAnimation() {
        Holder.transform.localScale = Vector3.one;
        Cards[0].Card.transform.parent.localPosition = initialCard0Position;
        Cards[1].Card.transform.parent.localPosition = initialCard1Position;
        Cards[2].Card.transform.parent.localPosition = initialCard2Position;
    }


    /// <summary>
    /// Waits 0.3 s with isAnimating set so a second close cannot start, then runs finishAction; it
    /// plays no animation itself.
    /// </summary>
    public IEnumerator AnimatedHide(Action finishAction) {
        isAnimating = true;

        yield return new WaitForSeconds(0.3f);

        isAnimating = false;
        finishAction();
    }

    private void TapToContinueOnClick()
    {
        BackButtonOnClick();
    }

    /// <summary>
    /// Gives the flip one second before TapToContinue appears; activating it is also what lets
    /// OnBackButtonPressed act.
    /// </summary>
    private IEnumerator DelayedExit()
    {
        yield return new WaitForSeconds(1);

        TapToContinue.gameObject.SetActive(true);
    }

    /// <summary>
    /// Common reaction to any pick: swap the choose heading for the you-won heading, play the flip
    /// sound and start the one-second exit timer.
    /// </summary>
    private void CardClicked()
    {
        ChooseACard.SetActive(false);
        YouWon.SetActive(true);
        GameAudioController.PlayCardFlipPop();

        StartCoroutine(DelayedExit());
    }

    /// <summary>
    /// Handles a click on the first card: applies a random reward to Cards[0], flips it, hides the
    /// other two and tweens it to CenterCardPosition. canClick is cleared afterwards, so further
    /// taps do nothing until the next Show.
    /// </summary>
    private void CardButton1OnClick()
    {
        if (canClick)
        {
            Cards[0].SetSpriteAndTextForReward(cardRewardsManager, cardRewardsManager.GetRandomCardReward(), PrizeText, PrizeTextBack);
            CardClicked();

            Cards[0].Card.animation.Play("Rotate");
            Cards[1].Card.animation.Play("Hide");
            Cards[2].Card.animation.Play("Hide");

            AVUtility.TweenPositionEaseInOut(Cards[0].Card.transform.parent.gameObject, TWEEN_POSITION_TIME, CenterCardPosition);

            canClick = false;
        }
    }

    /// <summary>
    /// Same as CardButton1OnClick but for the middle card, and its position is not tweened.
    /// </summary>
    private void CardButton2OnClick()
    {
        if (canClick)
        {
            Cards[1].SetSpriteAndTextForReward(cardRewardsManager, cardRewardsManager.GetRandomCardReward(), PrizeText, PrizeTextBack);
			CardClicked();

            Cards[1].Card.animation.Play("Rotate");
            Cards[0].Card.animation.Play("Hide");
            Cards[2].Card.animation.Play("Hide");
            canClick = false;
        }
    }

    /// <summary>
    /// Same as CardButton1OnClick but for the third card, which is also tweened to
    /// CenterCardPosition.
    /// </summary>
    private void CardButton3OnClick()
    {
        if (canClick)
        {
            Cards[2].SetSpriteAndTextForReward(cardRewardsManager, cardRewardsManager.GetRandomCardReward(), PrizeText, PrizeTextBack);
            CardClicked();

            Cards[2].Card.animation.Play("Rotate");
            Cards[0].Card.animation.Play("Hide");
            Cards[1].Card.animation.Play("Hide");
            AVUtility.TweenPositionEaseInOut(Cards[2].Card.transform.parent.gameObject, TWEEN_POSITION_TIME, CenterCardPosition);
            canClick = false;
        }
    }

    /// <summary>
    /// Closes only when no show or hide is running and the panel reports it is showing, so repeated
    /// taps during the 0.3 s hide do nothing. After the hide, a normal reward pops the menu and
    /// runs the shop check. An unlocked character instead pops with false, opens the unlock menu
    /// for the stored type and then clears the flag.
    /// </summary>
    private void BackButtonOnClick()
    {
        if (!isAnimating && IsPanelShowing()) {
            StartCoroutine(AnimatedHide(() => {
                isShowing = false;

                if (!UnlockedCharacter)
                {
                    NMenuManager.Manager.PopMenu();
                    NMenuManager.Manager.CheckShop();
                }
                else
                {
                    NMenuManager.Manager.PopMenu(false);
                    NMenuManager.Manager.DisplayMenuCardCharacterUnlock(UnlockedCharacterType);
                    UnlockedCharacter = false;
                }

            }));
        }
    }

	/// <summary>
	/// The back button does nothing until TapToContinue is active, which happens only after a card
	/// has been chosen and the one-second delay has passed.
	/// </summary>
	public override void OnBackButtonPressed() {
		if (TapToContinue.gameObject.activeInHierarchy) {
			BackButtonOnClick();
		}
	}
	
}
