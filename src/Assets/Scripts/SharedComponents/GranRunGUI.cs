/*
 * Groups the inspector-editable assets and layout data for the on-screen interface into plain
 * serializable classes. They cover the pause and game-over panels, the in-run HUD, achievements,
 * the tutorial, the coin purchase screen, shared button styles, and store textures and icons. None
 * of the classes has methods; each only holds textures, GUIStyles, Rects and references to GUI
 * control objects. All behaviour therefore lives in whichever component declares a field of one of
 * these types and reads from it. Values assigned in the Unity inspector are saved with the owning
 * object and replace the field initializers written here.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable lets Unity save this class's public fields and show them nested in the inspector
/// when an instance is a field of a MonoBehaviour. Removing the attribute from any class here stops
/// Unity from storing its values.
/// </summary>
[System.Serializable]
public class GranRunPauseScreen
{
	/// <summary>
	/// Holds only control references; the component that draws the pause screen has to fill the
	/// four labels itself.
	/// </summary>
	public GUITextureControl ControlBackPanel;

	public GUITextureControl ControlScoreTitle;
	
	public GUILabelControl LabelScoreText;

	public GUILabelControl LabelDistanceText;

	public GUILabelControl LabelCoinsText;

	public GUILabelControl LabelMultiplierText;
}


[System.Serializable]
public class GranRunGameOverGUI
{	
	/// <summary>
	/// Raw textures and GUIStyles for the game-over panel sit beside the label, texture and button
	/// controls declared below, so one instance carries both the art and the controls.
	/// </summary>
	public Texture2D TexturePanel;
	public Texture2D TextureScore;
	public Texture2D TextureDistance;
	public Texture2D TextureCoins;
	public Texture2D TextureMultiplier;
	public Texture2D TextureStoreCount;
	public Texture2D TextureHighScoreStar;
	public Texture2D TextureHighScoreText;
	public GUIStyle StyleDeathReasonText;
	public GUIStyle StyleScoreText;
	public GUIStyle StyleStatsText;
	public GUIStyle StyleStoreCounterText;
	
	public GUILabelControl LabelDeathReason;
	public GUILabelControl LabelScoreText;
	public GUILabelControl LabelDistanceText;
	public GUILabelControl LabelCoinsText;
	public GUILabelControl LabelMultiplierText;
	public GUILabelControl LabelStoreCount;
	
	public GUITextureControl ControlBackPanel;
	public GUITextureControl ControlScoreTitle;
	public GUITextureControl ControlStoreCount;
	
	public GUIButtonControl ButtonStore;
	
	// share buttons
	public Rect RectHighScoreStar = new Rect();
	/// <summary>
	/// Rect is a struct, so these start as an all-zero rectangle until set in the inspector or by
	/// code.
	/// </summary>
	public Rect RectHighScoreText = new Rect();
	public GUIButtonControl ControlTwitterNormal;
	public GUIButtonControl ControlFacebookNormal;	
	public GUIButtonControl ControlTwitterCoins;
	public GUIButtonControl ControlFacebookCoins;	
	
	public Texture2D TextureLeftArrow;
	public Texture2D TextureRightArrow;
	public Texture2D TextureCharacterDot;
	public Texture2D TextureCharacterDotSelect;
	public Texture2D TexturePadlock;
	
	public GUITextureControl ControlTexLeft;
	public GUITextureControl ControlTexRight;
	public GUITextureControl ControlPadlock;
	
	/// <summary>
	/// Control arrays get whatever length was set in the inspector, so code that indexes
	/// SelectionDots has to stay within that length.
	/// </summary>
	public GUITextureControl[] SelectionDots;
	
	public GUIButtonControl ControlRunAgainButton;
	public GUIButtonControl ControlUnlockCostumeButton;
	
}


/// <summary>
/// HUD assets mix plain Texture2D, SmartTexture2D and GUITexture fields. The GUITexture fields
/// reference components on GameObjects rather than texture assets.
/// </summary>
[System.Serializable]
public class GranRunHUDTextures 
{
	public Texture2D HUDCoinBack;
	public Texture2D HUDMultiplierTexture;
	public Texture2D HUDMultiplierFill;
	public Texture2D HUDMultiplierGlow;
	public Texture2D HUDScoreTexture;
	public SmartTexture2D stChavsBashed;
	public SmartTexture2D stChavsBashedBack;
	public SmartTexture2D stDoubleJumpBack;
	public SmartTexture2D stResurrectionBack;
	
	public GUIStyle ButtonBoost;
	public GUIStyle ButtonSuperBoost;
	public GUIStyle ButtonSuperResurrection;
	
	/// <summary>
	/// Rects for the three HUD buttons, matched by name with the three styles above.
	/// </summary>
	public Rect RectBoost;
	public Rect RectSuperBoost;
	public Rect RectSuperResurrection;
	
	public GUITexture ScorePanelBack;
	public GUITexture CoinPanelBack;
	
	public SmartTexture2D s_TexScorePanelBack;
	public SmartTexture2D s_TexCoinPanelBack;
}

/// <summary>
/// Achievement screen: label controls for player stats, a scroll view control for the list, an icon
/// control array and a button control.
/// </summary>
[System.Serializable]
public class GranRunAchievementScreen
{
	public GUITextureControl TextureControlTitle;
	
	// Player Stats
	public GUILabelControl LabelMultiplier;
	public GUILabelControl LabelCoins;
	public GUILabelControl LabelBestScore;
	public GUILabelControl LabelMostCoins;
	public GUILabelControl LabelFarthestDistance;
	public GUILabelControl LabelTotalCoins;
	public GUILabelControl LabelTotalDistance;
	
	public GUIStyle StyleAchievementTitleText;
	public GUIStyle StyleAchievementDescriptionText;
	public GUIStyle StyleAchievementStatText;
	public SmartTexture2D TextureAchievementOff;
	public SmartTexture2D TextureAchievementOn;
	
	public SmartTexture2D TextureTitle;
	public SmartTexture2D TextureMultiplier;
	public SmartTexture2D TextureCoins;
	public SmartTexture2D TextureBestScore;
	public SmartTexture2D TextureMostCoins;
	public SmartTexture2D TextureFarthestDistance;
	public SmartTexture2D TextureTotalCoins;
	public SmartTexture2D TextureTotalDistance;
	
	public SmartTexture2D TextureDivider;
	
	public GUIScrollViewControl RectAchievements;
	public GUITextureControl[] AchievementIcons;
	
	public GUIButtonControl GameCenter;
}

[System.Serializable]
public class GranRunTutorialScreen
{
	/// <summary>
	/// Each tutorial texture control has a matching Texture2D field below, and the four arrow
	/// controls likewise have four arrow textures.
	/// </summary>
	public GUITextureControl ControlChavBashTexture;
	public GUITextureControl ControlJumpTexture;
	public GUITextureControl ControlSlideTexture;
	public GUITextureControl ControlCornerTexture;
	public GUITextureControl ControlTiltTexture;
	public GUITextureControl ControlMultiplierTexture;
	
	public Texture2D ChavBashTex;
	public Texture2D JumpTex;
	public Texture2D SlideTex;
	public Texture2D CornerTex;
	public Texture2D TiltTex;
	public Texture2D MultiplierTex;
	
	public GUITextureControl ControlUpArrow;
	public GUITextureControl ControlDownArrow;
	public GUITextureControl ControlLeftArrow;
	public GUITextureControl ControlRightArrow;
	
	public Texture2D TexUpArrow;
	public Texture2D TexDownArrow;
	public Texture2D TexLeftArrow;
	public Texture2D TexRightArrow;
	
	/// <summary>
	/// Defaults to 1.0; a value saved in the inspector replaces it.
	/// </summary>
	public float TutorialAlpha = 1.0f;
}

[System.Serializable]
public class GranRunGUIMoreCoins
{
	/// <summary>
	/// Coin purchase screen styles, icons and controls. There is one purchase button control
	/// alongside four price labels.
	/// </summary>
	public GUIStyle StyleCoinAmountText;
	public GUIStyle StyleCoinAmountShadowText;
	public GUIStyle StyleCoinPriceText;
	
	public Texture2D CoinIconA;
	public Texture2D CoinIconB;
	public Texture2D CoinIconC;
	public Texture2D CoinIconD;
	public Texture2D FacebookLike;
	public Texture2D FacebookIcon;
	public Texture2D TextureBuyIcon;
	
	public GUIScrollViewControl MahPhatScrollView;	
	public GUIButtonControl ButtonCoinPurchaseA;
	public GUIButtonControl ButtonFacebookLike;
	public GUIButtonControl ButtonTwitterLike;
	public GUIButtonControl ButtonRestore;
	public GUILabelControl LabelCoinPriceA;
	public GUILabelControl LabelCoinPriceB;
	public GUILabelControl LabelCoinPriceC;
	public GUILabelControl LabelCoinPriceD;
}

[System.Serializable]
public class GranRunGUIButtonStyles
{
	/// <summary>
	/// GUIStyles for buttons shared across screens. Each GUIStyle carries its own background
	/// textures and text settings for states such as normal and pressed.
	/// </summary>
	public GUIStyle FreeCoins;
	public GUIStyle FacebookIcon;
	public GUIStyle Facebook250Icon;
	public GUIStyle TwitterIcon;
	public GUIStyle Twitter250Icon;
	public GUIStyle Restore;
	public GUIStyle GameCenterIcon;
	public GUIStyle RunAgain;
	public GUIStyle UnlockCostume;
	public GUIStyle Store;
	public GUIStyle Home;
	public GUIStyle Play;
	public GUIStyle MoreCoins;
	public GUIStyle Settings;
	public GUIStyle Achievements;
	
	// More Coins related styles
	public GUIStyle MoreCoinsBack;
	public GUIStyle MoreGames;
	public GUIStyle AndroidOne;
	public GUIStyle AndroidTwo;
    public GUIStyle IOSOne;
    public GUIStyle IOSTwo;
	
	// More Coins button styles
	public GUIStyle MoreCoinsBronze;
	public GUIStyle MoreCoinsSilver;
	public GUIStyle MoreCoinsGold;
	public GUIStyle MoreCoinsGoldLarge;
	public GUIStyle MoreCoinsDiamond;

	/// <summary>
	/// Android variants of the store, play-again and unlock-costume button styles.
	/// </summary>
	public GUIStyle StyleStoreAndroid;
	public GUIStyle StylePlayAgainAndroid;
	public GUIStyle StyleUnlockCostumeAndroid;
}

[System.Serializable]
public class GranRunStoreTextures
{
	public SmartTexture2D StoreTitleTexture;
	/// <summary>
	/// An array whose length comes from the inspector, unlike the single-texture fields around it.
	/// </summary>
	public Texture2D[] UpgradeLevelTextures;
	public SmartTexture2D UpgradeTextButtonTexture;
	public SmartTexture2D UpgradeMoneyIconTexture;
	public SmartTexture2D FullyUpgradedTexture;
	public SmartTexture2D BuyTextButtonTexture;
	public SmartTexture2D QuantityTexture;
	public SmartTexture2D StoreEquippedTexture;
	public SmartTexture2D StoreEquipTexture;
	public SmartTexture2D StoreGoToPackTexture;
	
	/// <summary>
	/// A plain public flag that starts false; nothing in this class changes it.
	/// </summary>
	public bool Constructed = false;
}

[System.Serializable]
public class GranRunStoreIcons
{
	/// <summary>
	/// Icons for store items, permanent upgrades and character skins, all plain Texture2D
	/// references.
	/// </summary>
	public Texture2D SlowTimeIcon;
	public Texture2D SprintIcon;
	public Texture2D InvincibleIcon;
	public Texture2D CoinMultiplierIcon;
	public Texture2D MagnetIcon;
	public Texture2D TripleValueIcon;
	public Texture2D DoubleJumpIcon;
	public Texture2D ResurrectionIcon;
	public Texture2D OrangeResurrectionIcon;
	public Texture2D BoostIcon;
	public Texture2D DoubleBoostIcon;
	
	public Texture2D PermaDoubleJump;
	public Texture2D PermaBoost;
	public Texture2D PermaSuperBoost;
		
	// Skins
	public Texture2D GranSkinNormal;
	public Texture2D GranSkinZombie;
	public Texture2D GranSkinBanana;
	public Texture2D GranSkinHippy;
	public Texture2D GranSkinWonder;
	public Texture2D GranSkinDino;
	public Texture2D GranSkinPenguin;
	public Texture2D GranSkinPanda;
	public Texture2D GranSkinGirl;
	public Texture2D GranSkinNinja;
}
