/*
 * Drives the shop menu. Nested serializable row classes fill their price, amount and level labels
 * from PlayerData and GameData, and raise events when their buy buttons are clicked. Start wires
 * the tab buttons and the consumable, in-app and powerup rows to this menu's handlers and fills
 * each row once. Show refreshes the in-app labels and consumable counts, and Update rewrites the
 * coin and gem totals every frame. PurchaseItem checks the coin balance, deducts the price, raises
 * a quantity or level, mirrors it into PlayerData and reports mission, achievement and analytics
 * progress, while real-money purchases go through AVInAppUnity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuShop : IMenu
{
	/// <summary>
	/// PurchaseItem has a case for all eight values; the row classes each handle only a subset of
	/// them.
	/// </summary>
	public enum ItemType
	{
		SuperBoost,
		Helmet,
		BonusBlast,
		Magnet,
		Double_Jump,
		Score_Doubler,
		Glider,
		MysteryCard
	}

	/// <summary>
	/// One coin-priced consumable row whose labels and button are assigned in the Inspector;
	/// MenuShop.Start subscribes its PurchaseItem event.
	/// </summary>
	[Serializable]
	public class ShopConsumable
	{
		public MenuShop.ItemType itemType;

		public tk2dTextMesh PriceTextFront;

		public tk2dTextMesh PriceTextBack;

		public tk2dTextMesh DescriptionText;

		public tk2dUIItem BuyButton;

		public tk2dTextMesh itemAmount;

		/// <summary>
		/// Invoked without a null check, so a subscriber must be attached, as Start does, before
		/// BuyButtonOnClick can run.
		/// </summary>
		public event Action<MenuShop.ItemType> PurchaseItem;

		/// <summary>
		/// Only Helmet, BonusBlast, SuperBoost and MysteryCard have a price case, so any other type
		/// shows 0; DescriptionText is not written here.
		/// </summary>
		public void SetPriceAndDescription()
		{
			int price = 0;
			switch (this.itemType)
			{
			case MenuShop.ItemType.Helmet:
				price = PlayerData.HelmetPrice;
				break;
			case MenuShop.ItemType.BonusBlast:
				price = PlayerData.DeathRockePrice;
				break;
			case MenuShop.ItemType.SuperBoost:
				price = PlayerData.SuperBoostPrice;
				break;
			case MenuShop.ItemType.MysteryCard:
				price = PlayerData.MysteryCardPrice;
				break;
			}
			// "N0" adds group separators and no decimals, e.g. 1500 becomes "1,500" under an en-US
			// culture; the front mesh copies the back so both always match.
			this.PriceTextBack.text = price.ToString("N0");
			this.PriceTextFront.text = this.PriceTextBack.text;
			this.SetAmount();
		}

		/// <summary>
		/// Reads the owned count from GameData; MysteryCard has no case and shows 0.
		/// </summary>
		public void SetAmount()
		{
			int amount = 0;
			switch (this.itemType)
			{
			case MenuShop.ItemType.Helmet:
				amount = GameData.HelmetQuantity;
				break;
			case MenuShop.ItemType.BonusBlast:
				amount = GameData.DeathRocketQuantity;
				break;
			case MenuShop.ItemType.SuperBoost:
				amount = GameData.SuperBoostQuantity;
				break;
			}
			this.itemAmount.text = amount.ToString("N0");
			// Counts of three or more digits shrink the label to 70%: 100 renders at 0.7 scale, 99
			// at full size.
			if (amount > 99)
			{
				this.itemAmount.transform.localScale = Vector3.one * 0.7f;
			}
			else
			{
				this.itemAmount.transform.localScale = Vector3.one;
			}
		}

		/// <summary>
		/// The event runs synchronously, so SetAmount reads the quantity after PurchaseItem; a
		/// refused purchase leaves the count unchanged.
		/// </summary>
		public void BuyButtonOnClick()
		{
			this.PurchaseItem(this.itemType);
			this.SetAmount();
		}
	}

	/// <summary>
	/// Real-money row bound by inAppArrayPos to an entry of AVAppConstants.InAppPurchases; a click
	/// raises PurchaseInApp with that index.
	/// </summary>
	[Serializable]
	public class InAppItem
	{
		public int inAppArrayPos;

		public tk2dTextMesh PriceTextFront;

		public tk2dTextMesh PriceTextBack;

		public tk2dTextMesh DescriptionText;

		public tk2dUIItem BuyButton;

		public event Action<int> PurchaseInApp;

		public void SetPriceAndDescription()
		{
			string price = AVAppConstants.InAppPurchases[this.inAppArrayPos].Price;
			// When the stored price is empty the price labels keep their current text; the
			// description is written in either case.
			if (price != string.Empty)
			{
				this.PriceTextFront.text = AVAppConstants.InAppPurchases[this.inAppArrayPos].Price;
				this.PriceTextBack.text = this.PriceTextFront.text;
			}
			this.DescriptionText.text = AVAppConstants.InAppPurchases[this.inAppArrayPos].Display;
		}

		public void BuyButtonOnClick()
		{
			this.PurchaseInApp(this.inAppArrayPos);
		}
	}

	/// <summary>
	/// Character unlock row that shows BOUGHT or INFO depending on IsUnlocked and opens the
	/// daredevil popup rather than buying; MenuShop never calls into these rows.
	/// </summary>
	[Serializable]
	public class ResourceItem
	{
		public int inAppArrayPos;

		public tk2dTextMesh PriceTextFront;

		public tk2dTextMesh PriceTextBack;

		public tk2dUIItem BuyButton;

		public BMXCharacterBikeIds.Characters CharacterId;

		public void SetPriceAndDescription()
		{
			Debug.Log("ID " + this.CharacterId);
			if (CharacterData.GetDataForID((int)this.CharacterId).IsUnlocked(0))
			{
				this.PriceTextFront.text = "BOUGHT";
				this.PriceTextBack.text = this.PriceTextFront.text;
			}
			else
			{
				this.PriceTextFront.text = "INFO";
				this.PriceTextBack.text = this.PriceTextFront.text;
			}
			// Hooks InAppBought to the matching purchase's OnBought, so the labels switch to
			// BOUGHT when that purchase reports success.
			AVAppConstants.InAppPurchases[this.inAppArrayPos].OnBought += new InAppBoughtFunction(this.InAppBought);
		}

		public void BuyButtonOnClick()
		{
			this.Purchase();
		}

		private void InAppBought()
		{
			this.PriceTextFront.text = "BOUGHT";
			this.PriceTextBack.text = this.PriceTextFront.text;
		}

		public void Purchase()
		{
			// An unlocked character does nothing; a locked one opens the daredevil popup through
			// NMenuManager.
			if (!CharacterData.GetDataForID((int)this.CharacterId).IsUnlocked(0))
			{
				NMenuManager.Manager.DisplayDaredevilPopup(true);
			}
		}
	}

	/// <summary>
	/// Upgradeable powerup row: the current level indexes the price and duration tables, and the
	/// FullLevels sprites show progress.
	/// </summary>
	[Serializable]
	public class ShopPowerup
	{
		public MenuShop.ItemType itemType;

		public tk2dTextMesh PriceTextFront;

		public tk2dTextMesh PriceTextBack;

		public tk2dTextMesh LevelText;

		public tk2dTextMesh DurationText;

		public tk2dUIItem BuyButton;

		public tk2dSprite[] FullLevels;

		public event Action<MenuShop.ItemType> PurchaseItem;

		public void SetPriceAndDescription()
		{
			int price = 0;
			int level = 0;
			float duration = 0f;
			bool isMaxLevel = false;
			// With MagnetLevel 2 the price is MagnetPrices[2]; once the level equals the price
			// table's length there is no next price and isMaxLevel is set. The Lengths tables are
			// read at the level index even at max level, so they need one more entry than the
			// Prices tables.
			switch (this.itemType)
			{
			case MenuShop.ItemType.Magnet:
				if (GameData.MagnetLevel < PlayerData.MagnetPrices.Length)
				{
					price = PlayerData.MagnetPrices[GameData.MagnetLevel];
				}
				else
				{
					isMaxLevel = true;
				}
				level = GameData.MagnetLevel;
				duration = PlayerData.MagnetLengths[GameData.MagnetLevel];
				break;
			case MenuShop.ItemType.Glider:
				if (GameData.GliderLevel < PlayerData.GliderPrices.Length)
				{
					price = PlayerData.GliderPrices[GameData.GliderLevel];
				}
				else
				{
					isMaxLevel = true;
				}
				level = GameData.GliderLevel;
				duration = PlayerData.GliderLengths[GameData.GliderLevel];
				break;
			case MenuShop.ItemType.Double_Jump:
				if (GameData.DoubleJumpLevel < PlayerData.DoubleJumpPrices.Length)
				{
					price = PlayerData.DoubleJumpPrices[GameData.DoubleJumpLevel];
				}
				else
				{
					isMaxLevel = true;
				}
				level = GameData.DoubleJumpLevel;
				duration = PlayerData.DoubleJumpLengths[GameData.DoubleJumpLevel];
				break;
			case MenuShop.ItemType.Score_Doubler:
				if (GameData.ScoreDoublerLevel < PlayerData.ScoreDoublerPrices.Length)
				{
					price = PlayerData.ScoreDoublerPrices[GameData.ScoreDoublerLevel];
				}
				else
				{
					isMaxLevel = true;
				}
				level = GameData.ScoreDoublerLevel;
				duration = PlayerData.ScoreDoublerLengths[GameData.ScoreDoublerLevel];
				break;
			}
			if (!isMaxLevel)
			{
				this.PriceTextBack.text = price.ToString("N0");
				this.PriceTextFront.text = this.PriceTextBack.text;
			}
			else
			{
				this.PriceTextBack.text = "Max";
				this.PriceTextFront.text = this.PriceTextBack.text;
			}
			// Shows the first `level` sprites and hides the rest: at level 3 with five sprites,
			// indices 0–2 show and 3–4 hide.
			for (int i = 0; i < this.FullLevels.Length; i++)
			{
				if (i < level)
				{
					this.FullLevels[i].gameObject.SetActive(true);
				}
				else
				{
					this.FullLevels[i].gameObject.SetActive(false);
				}
			}
			this.LevelText.text = "Level " + level;
			this.DurationText.text = string.Empty;
		}

		/// <summary>
		/// Re-runs SetPriceAndDescription after the synchronous purchase so the price, Max label,
		/// level text and sprites reflect the new level.
		/// </summary>
		public void BuyButtonOnClick()
		{
			this.PurchaseItem(this.itemType);
			this.SetPriceAndDescription();
		}
	}

	/// <summary>
	/// Row arrays filled in the Inspector; Start and Show loop over the consumable, in-app and
	/// powerup arrays.
	/// </summary>
	public MenuShop.ShopConsumable[] ConsumableItems;

	public MenuShop.ResourceItem[] ResourceItems;

	public MenuShop.InAppItem[] InAppItems;

	public MenuShop.ShopPowerup[] PowerupItems;

	public tk2dUIItem RestorePurchaseButton;

	/// <summary>
	/// Checked by BackButtonOnClick and FreeCoinGemsOnClick; only AnimatedHide writes it.
	/// </summary>
	private bool m_Animating;

	public tk2dTextMesh CoinAmount;

	public tk2dTextMesh GemAmount;

	public tk2dUIItem ResourcePack;

	public tk2dUIItem Back;

	public tk2dUIItem InApps;

	public tk2dUIItem Powerups;

	public tk2dUIItem FreeCoinGems;

	public tk2dUIItem Coins;

	public tk2dUIItem Gems;

	public tk2dUIItem Coins1;

	public tk2dUIItem Coins2;

	public tk2dUIItem Coins3;

	public tk2dUIItem Gems1;

	public tk2dUIItem Gems2;

	public tk2dUIItem Gems3;

	public GameObject PowerupScroll;

	public GameObject InAppScroll;

	public tk2dUIScrollableArea InAppScrollArea;

	/// <summary>
	/// Static, so it is shared by every MenuShop; the string overloads of CoinsOnClick and
	/// GemsOnClick overwrite it.
	/// </summary>
	public static string InAppFrom = "Shop Screen";

	/// <summary>
	/// Subscriptions are added once here. InApps is the only button checked for null, so the other
	/// referenced buttons must be assigned.
	/// </summary>
	private void Start()
	{
		this.Back.OnClick += new Action(this.BackButtonOnClick);
		this.RestorePurchaseButton.OnClick += new Action(this.RestorePurchaseOnClick);
		if (this.InApps != null)
		{
			this.InApps.OnClick += new Action(this.InAppsOnClick);
		}
		this.Powerups.OnClick += new Action(this.PowerupsOnClick);
		this.FreeCoinGems.OnClick += new Action(this.FreeCoinGemsOnClick);
		this.Coins.OnClick += new Action(this.CoinsOnClick);
		this.Gems.OnClick += new Action(this.GemsOnClick);
		// Each button click goes to its row, which forwards its item type to this menu's
		// PurchaseItem; each row is filled straight away.
		for (int i = 0; i < this.ConsumableItems.Length; i++)
		{
			this.ConsumableItems[i].BuyButton.OnClick += new Action(this.ConsumableItems[i].BuyButtonOnClick);
			this.ConsumableItems[i].PurchaseItem += new Action<MenuShop.ItemType>(this.PurchaseItem);
			this.ConsumableItems[i].SetPriceAndDescription();
		}
		for (int j = 0; j < this.InAppItems.Length; j++)
		{
			this.InAppItems[j].BuyButton.OnClick += new Action(this.InAppItems[j].BuyButtonOnClick);
			this.InAppItems[j].PurchaseInApp += new Action<int>(this.PurchaseInApp);
			this.InAppItems[j].SetPriceAndDescription();
		}
		for (int k = 0; k < this.PowerupItems.Length; k++)
		{
			this.PowerupItems[k].BuyButton.OnClick += new Action(this.PowerupItems[k].BuyButtonOnClick);
			this.PowerupItems[k].PurchaseItem += new Action<MenuShop.ItemType>(this.PurchaseItem);
			this.PowerupItems[k].SetPriceAndDescription();
		}
	}

	/// <summary>
	/// Rewriting the totals every frame shows balance changes made elsewhere without an explicit
	/// refresh.
	/// </summary>
	public void Update()
	{
		this.UpdateCoinGem();
	}

	/// <summary>
	/// Totals are refreshed here only if the component is active and enabled after base.Show;
	/// in-app labels and consumable counts are refreshed in either case, while powerup rows are
	/// not.
	/// </summary>
	public override void Show()
	{
		base.Show();
		if (base.isActiveAndEnabled)
		{
			this.UpdateCoinGem();
		}
		for (int i = 0; i < this.InAppItems.Length; i++)
		{
			this.InAppItems[i].SetPriceAndDescription();
		}
		for (int j = 0; j < this.ConsumableItems.Length; j++)
		{
			this.ConsumableItems[j].SetAmount();
		}
	}

	private void UpdateCoinGem()
	{
		this.CoinAmount.text = GameData.CoinsToSpend.ToString("N0");
		this.GemAmount.text = GameData.GemsToSpend.ToString("N0");
	}

	/// <summary>
	/// inappType is the row's inAppArrayPos, used as an index into AVAppConstants.InAppPurchases.
	/// </summary>
	private void PurchaseInApp(int inappType)
	{
		AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[inappType]);
	}

	/// <summary>
	/// Compares the balance to the price as a float. When the balance is short, it first opens the
	/// matching shop page through CoinsOnClick or GemsOnClick, then returns false. Every caller in
	/// PurchaseItem passes true, so only coins are checked.
	/// </summary>
	private bool CanAfford(bool coinNotGem, float price)
	{
		if (coinNotGem)
		{
			if (GameData.CoinsToSpend >= price)
			{
				return true;
			}
			this.CoinsOnClick();
			return false;
		}
		else
		{
			if (GameData.GemsToSpend >= price)
			{
				return true;
			}
			this.GemsOnClick();
			return false;
		}
	}

	/// <summary>
	/// A refused purchase breaks out of its case with balances unchanged. After the switch,
	/// PlayerData.Coins is re-synced and the labels refreshed in every case. Example: with 1,000
	/// coins and a Helmet price of 400, CoinsToSpend drops to 600 and HelmetQuantity rises by one.
	/// </summary>
	private void PurchaseItem(MenuShop.ItemType itemType)
	{
		switch (itemType)
		{
		case MenuShop.ItemType.SuperBoost:
			if (!this.CanAfford(true, (float)PlayerData.SuperBoostPrice))
			{
				break;
			}
			GameData.CoinsToSpend -= PlayerData.SuperBoostPrice;
			GameData.SuperBoostQuantity++;
			PlayerData.SuperBoost = GameData.SuperBoostQuantity;
			Mission.AddProgressToMissions(MissionType.PurchaseAnItem, 1f);
			GoogleAnalytics.Instance.LogEvent("Boost", "Bought", "Helicopter", 1L);
			Achievements.AddProgressToAchievements(AchievementType.BuyConsumable, 1f);
			break;
		case MenuShop.ItemType.Helmet:
			if (!this.CanAfford(true, (float)PlayerData.HelmetPrice))
			{
				break;
			}
			GameData.CoinsToSpend -= PlayerData.HelmetPrice;
			GameData.HelmetQuantity++;
			PlayerData.Helmet = GameData.HelmetQuantity;
			Mission.AddProgressToMissions(MissionType.PurchaseAnItem, 1f);
			GoogleAnalytics.Instance.LogEvent("Boost", "Bought", "Helmet", 1L);
			Achievements.AddProgressToAchievements(AchievementType.BuyConsumable, 1f);
			break;
		case MenuShop.ItemType.BonusBlast:
			if (!this.CanAfford(true, (float)PlayerData.DeathRockePrice))
			{
				break;
			}
			GameData.CoinsToSpend -= PlayerData.DeathRockePrice;
			GameData.DeathRocketQuantity++;
			PlayerData.DeathRocket = GameData.DeathRocketQuantity;
			Mission.AddProgressToMissions(MissionType.PurchaseAnItem, 1f);
			GoogleAnalytics.Instance.LogEvent("Boost", "Bought", "Bonus Blast", 1L);
			Achievements.AddProgressToAchievements(AchievementType.BuyConsumable, 1f);
			break;
		case MenuShop.ItemType.Magnet:
			// The level check comes first so the price table is never indexed at max level: with
			// five prices, level 5 passes 5 > 4 and breaks before CanAfford runs.
			if (GameData.MagnetLevel > PlayerData.MagnetPrices.Length - 1 || !this.CanAfford(true, (float)PlayerData.MagnetPrices[GameData.MagnetLevel]))
			{
				break;
			}
			GameData.CoinsToSpend -= PlayerData.MagnetPrices[GameData.MagnetLevel];
			GameData.MagnetLevel++;
			PlayerData.Magnet = GameData.MagnetLevel;
			Mission.AddProgressToMissions(MissionType.PurchaseAnItem, 1f);
			GoogleAnalytics.Instance.LogEvent("Powerup", "Magnet", "Level " + GameData.MagnetLevel, 1L);
			// The achievement counts only the upgrade that reaches the top level; with five prices
			// that is the purchase taking the level from 4 to 5.
			if (GameData.MagnetLevel >= PlayerData.MagnetPrices.Length)
			{
				Achievements.AddProgressToAchievements(AchievementType.UpgradePowerup, 1f);
			}
			break;
		case MenuShop.ItemType.Double_Jump:
			if (GameData.DoubleJumpLevel > PlayerData.DoubleJumpPrices.Length - 1 || !this.CanAfford(true, (float)PlayerData.DoubleJumpPrices[GameData.DoubleJumpLevel]))
			{
				break;
			}
			GameData.CoinsToSpend -= PlayerData.DoubleJumpPrices[GameData.DoubleJumpLevel];
			GameData.DoubleJumpLevel++;
			PlayerData.DoubleJump = GameData.DoubleJumpLevel;
			Mission.AddProgressToMissions(MissionType.PurchaseAnItem, 1f);
			GoogleAnalytics.Instance.LogEvent("Powerup", "Double Jump", "Level " + GameData.DoubleJumpLevel, 1L);
			if (GameData.DoubleJumpLevel >= PlayerData.DoubleJumpPrices.Length)
			{
				Achievements.AddProgressToAchievements(AchievementType.UpgradePowerup, 1f);
			}
			break;
		case MenuShop.ItemType.Score_Doubler:
			if (GameData.ScoreDoublerLevel > PlayerData.ScoreDoublerPrices.Length - 1 || !this.CanAfford(true, (float)PlayerData.ScoreDoublerPrices[GameData.ScoreDoublerLevel]))
			{
				break;
			}
			GameData.CoinsToSpend -= PlayerData.ScoreDoublerPrices[GameData.ScoreDoublerLevel];
			GameData.ScoreDoublerLevel++;
			PlayerData.ScoreDoubler = GameData.ScoreDoublerLevel;
			Mission.AddProgressToMissions(MissionType.PurchaseAnItem, 1f);
			GoogleAnalytics.Instance.LogEvent("Powerup", "Score Doubler", "Level " + GameData.ScoreDoublerLevel, 1L);
			if (GameData.ScoreDoublerLevel >= PlayerData.ScoreDoublerPrices.Length)
			{
				Achievements.AddProgressToAchievements(AchievementType.UpgradePowerup, 1f);
			}
			break;
		case MenuShop.ItemType.Glider:
			if (GameData.GliderLevel > PlayerData.GliderPrices.Length - 1 || !this.CanAfford(true, (float)PlayerData.GliderPrices[GameData.GliderLevel]))
			{
				break;
			}
			GameData.CoinsToSpend -= PlayerData.GliderPrices[GameData.GliderLevel];
			GameData.GliderLevel++;
			PlayerData.Glider = GameData.GliderLevel;
			Mission.AddProgressToMissions(MissionType.PurchaseAnItem, 1f);
			GoogleAnalytics.Instance.LogEvent("Powerup", "Glider", "Level " + GameData.GliderLevel, 1L);
			if (GameData.GliderLevel >= PlayerData.GliderPrices.Length)
			{
				Achievements.AddProgressToAchievements(AchievementType.UpgradePowerup, 1f);
			}
			break;
		// The mystery card has no stored quantity; after paying, the card menu is shown.
		case MenuShop.ItemType.MysteryCard:
			if (!this.CanAfford(true, (float)PlayerData.MysteryCardPrice))
			{
				break;
			}
			GameData.CoinsToSpend -= PlayerData.MysteryCardPrice;
			NMenuManager.Manager.DisplayMenuMysteryCard();
			break;
		}
		PlayerData.Coins = GameData.CoinsToSpend;
		this.UpdateCoinGem();
	}

	/// <summary>
	/// Routes the back action through the same path as the on-screen Back button.
	/// </summary>
	public override void OnBackButtonPressed()
	{
		this.BackButtonOnClick();
	}

	/// <summary>
	/// The flag is set and cleared before finishAction runs, so the guard is already released when
	/// the action executes.
	/// </summary>
	private IEnumerator AnimatedHide(Action finishAction)
	{
		this.m_Animating = true;
		this.m_Animating = false;
		finishAction.Invoke();
		yield break;
	}

	/// <summary>
	/// Plays the back sound, then pops this menu through AnimatedHide unless m_Animating is set.
	/// </summary>
	private void BackButtonOnClick()
	{
		if (!this.m_Animating)
		{
			GameAudioController.PlayMenuBack();
			base.StartCoroutine(this.AnimatedHide(delegate
			{
				NMenuManager.Manager.PopMenu();
			}));
		}
	}

	private void RestorePurchaseOnClick()
	{
		AVInAppUnity.Instance.RestorePurchases();
	}

	private void FreeCoinGemsOnClick()
	{
		if (!this.m_Animating)
		{
			NMenuManager.Manager.DisplayFreeCoinsGemsMenu();
		}
	}

	/// <summary>
	/// Parameterless overload used by the Coins tab and by CanAfford; it asks NMenuManager to show
	/// the shop on its coin page with the source "shop".
	/// </summary>
	public void CoinsOnClick()
	{
		NMenuManager.Manager.DisplayShopMenu(NMenuManager.coin, "shop");
	}

	public void GemsOnClick()
	{
		NMenuManager.Manager.DisplayShopMenu(NMenuManager.gem, "shop");
	}

	/// <summary>
	/// InAppsOnClick resets the scroll to 0, so the fixed scroll position must be applied after it
	/// or it would be overwritten.
	/// </summary>
	public void CoinsOnClick(string screenFrom)
	{
		MenuShop.InAppFrom = screenFrom;
		this.InAppsOnClick();
		this.InAppScrollArea.SetScrollPercentWithoutEvent(0.76f);
	}

	public void GemsOnClick(string screenFrom)
	{
		MenuShop.InAppFrom = screenFrom;
		this.InAppsOnClick();
		this.InAppScrollArea.SetScrollPercentWithoutEvent(0.24f);
	}

	/// <summary>
	/// Turns on the powerup pane and turns off the in-app pane, so only one of the two is active.
	/// </summary>
	private void PowerupsOnClick()
	{
		this.PowerupScroll.SetActive(true);
		this.InAppScroll.SetActive(false);
	}

	/// <summary>
	/// Resets the scroll to the top before swapping the panes.
	/// </summary>
	private void InAppsOnClick()
	{
		this.InAppScrollArea.SetScrollPercentWithoutEvent(0f);
		this.PowerupScroll.SetActive(false);
		this.InAppScroll.SetActive(true);
	}
}
