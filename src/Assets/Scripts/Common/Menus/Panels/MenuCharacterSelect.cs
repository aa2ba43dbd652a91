/*
 * Drives the character-and-bike select panel, where the player previews characters (with costume
 * variants) and bikes as 3D models and buys or equips them. Start hooks every button and lets each
 * row data object hook its own, and the rows call back into the panel through the static
 * menuCharacterSelect reference. The prev* fields hold the item being previewed: MakeCharacter and
 * MakeBike set them, build the model and refresh the button through SetEquipText, and EquipOnPress
 * then equips or buys that item. Show seeds those fields from the saved selection, and Update
 * animates the current preview each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Character select panel. Has all the buttons and such handled
/// </summary>
public class MenuCharacterSelect : IMenu
{
    /// <summary>
    /// Both statics are set to this panel in Start, and the nested row classes use
    /// menuCharacterSelect to reach private members such as MakeCharacter and Outfits.
    /// </summary>
    public static MenuCharacterSelect Instance;
	public static MenuCharacterSelect menuCharacterSelect;
	
	/// <summary>
	/// SetEquipText hides all seven token and mystery sprites at its start, so none of them stays
	/// visible after the button is refreshed.
	/// </summary>
	public GameObject BubblesTokenSprite;
	public GameObject BubblesBikeTokenSprite;
	public GameObject EricaTokenSprite;
	public GameObject EricaBikeTokenSprite;
	public GameObject CoreyTokenSprite;
	public GameObject CoreyBikeTokenSprite;
	public GameObject MysteryCardIconSprite;
	public tk2dUIScrollableArea ScrollAreaBike;
	public tk2dUIScrollableArea ScrollAreaCharacter;
	
	/// <summary>
	/// Each entry is one button row in the character scroll, and Start runs each entry's own Start
	/// to hook its button.
	/// </summary>
	public CharacterSelectCharacterData[] CharacterDataArray;
	public CharacterSelectBikeData[] BikeDataArray;

    private Vector3 InitSpriteScale;
    private Vector3 ScaleUpSprite;

    public bool fromGame;

    public BMXCharaceBikeManager CharacterBikeManager;



	
    /// <summary>
    /// PlayOnClick and BackButtonOnClick test this before starting AnimatedHide.
    /// </summary>
    bool m_Animating;
    #region Buttons

    public tk2dUIItem ScrollLeft;
    public tk2dUIItem ScrollRight;

    public tk2dUIItem BackButton;
    public tk2dUIItem EquipButton;
    public tk2dUIItem FacebookButton;

    public tk2dUIItem Gems;
    public tk2dUIItem Coins;

    public tk2dUIItem Bikes;
    public tk2dUIItem Characters;

    public tk2dUIItem Play;

    /// <summary>
    /// A toggle's index is the costume id it selects. Only indices 0 and 1 get handlers in Start,
    /// and OutfitsPadlocks is read with the same indices.
    /// </summary>
    public tk2dUIToggleButton[] Outfits;
    public GameObject[] OutfitsPadlocks;
    #endregion

    #region Scene Components

    public GameObject BikeScroll;
    public GameObject CharacterScroll;
    public GameObject CharacterBikeHolder;


    private GameObject CharacterMesh;
    private GameObject BikeMesh;

    public GameObject EquipObject;
    public GameObject EquippedObject;
    public GameObject BuyObject;

    public GameObject PriceCoin;
    public GameObject PriceGem;

    #endregion

    #region Text

    public tk2dTextMesh MenuTitle;
    public tk2dTextMesh SelectedName;

    public tk2dTextMesh PriceOrEquipped;
    public tk2dTextMesh PriceOrEquipped2;

    public tk2dTextMesh CoinsText;
    public tk2dTextMesh GemsText;

    public tk2dTextMesh EquipText;
    public tk2dTextMesh EquipText2;

    #endregion

    #region Characters/Bikes old ints

    /// <summary>
    /// These are the previewed item, which may differ from the equipped one in PlayerData.
    /// EquipOnPress acts only on these values, and -1 or other negatives fall back to 0 in the tab
    /// and outfit handlers.
    /// </summary>
    private int prevCharSelected;
    private int prevBikeSelected;
    private int prevGliderSelected;

    private int prevCharacterCostumeSelected;
    private int prevBikeCostumeSelected;
    private int prevGliderCostumeSelected;


    #endregion
    /// <summary>
    /// True while the bike tab shows. It picks the branch in EquipOnPress, the outfit toggles, the
    /// scroll buttons and Update.
    /// </summary>
    private bool bikesSelected;


    /// <summary>
    /// Row Start calls read BMXCharaceBikeManager.Instance for costume counts, so that manager must
    /// already exist when this runs.
    /// </summary>
    void Start()
    {

        Instance = this;
		menuCharacterSelect = this;
        #region Button Listeners

        Gems.OnClick += GemButtonOnClick;
        Coins.OnClick += CoinButtonOnClick;
        BackButton.OnClick += BackButtonOnClick;

        Characters.OnClick += CharactersOnClick;
        Bikes.OnClick += BikesOnClick;

        ScrollLeft.OnClick += ScrollLeftOnClick;
        ScrollRight.OnClick += ScrollRightOnClick;

        Outfits[0].OnToggle += Outfits1_OnToggle;
        Outfits[1].OnToggle += Outfits2_OnToggle;
        #endregion
		for (int i = 0; i < CharacterDataArray.Length; i++)
        {
			CharacterDataArray[i].Start();
        }

        for (int i = 0; i < BikeDataArray.Length; i++)
        {
			BikeDataArray[i].Start();
        }
		
		EquipButton.OnClick += EquipButtonPress;
        FacebookButton.OnClick += FacebookButtonPress;

        Play.OnClick += PlayOnClick;
    }

    /// <summary>
    /// Resets the button, then picks one of three states: equipped, owned (shows "Equip") or not
    /// owned (shows the price). A negative price means gems and a non-negative one coins, and the
    /// magnitude is shown, so -50 shows a gem icon with "50".
    /// </summary>
    private void SetEquipText(int id, int costumeId, bool FromCharacter)
    {
        
        EquipButton.gameObject.SetActive(true);
        FacebookButton.gameObject.SetActive(false);
		BubblesTokenSprite.SetActive(false);
		BubblesBikeTokenSprite.SetActive(false);
		EricaTokenSprite.SetActive(false);
		EricaBikeTokenSprite.SetActive(false);
		CoreyTokenSprite.SetActive(false);
		CoreyBikeTokenSprite.SetActive(false);
		MysteryCardIconSprite.SetActive(false);
       
        // for long text buttons
        EquipText.transform.localPosition = new Vector3(-0.005f, -0.0013f, 0);
        // EquipText2 is kept in step with EquipText for position, text and scale throughout this
        // method.
        EquipText2.transform.localPosition = EquipText.transform.localPosition;
		
        if (FromCharacter)
        {
			SelectedName.text = CharacterData.GetDataForID(id).Name;
            // equiped 
            if (CharacterData.GetDataForID(id).IsEquipped(costumeId))
            {
				
                EquipObject.SetActive(false);
                EquippedObject.SetActive(true);
                BuyObject.SetActive(false);

            }
                // owned not equiped
            else if (CharacterData.GetDataForID(id).IsUnlocked(costumeId))
            {
				
                EquipText.text = "Equip";
                EquipText2.text = "Equip";
                EquipText.scale = Vector3.one * 0.1f;
                EquipText2.scale = Vector3.one * 0.1f;

                EquipObject.SetActive(true);
                EquippedObject.SetActive(false);
                BuyObject.SetActive(false);
            }
            else
            {
                // Costume 0 is the character itself, so other costumes can be bought only once
                // costume 0 is unlocked.
                if (costumeId == 0 || CharacterData.GetDataForID(id).IsUnlocked(0))
                {
                    // the character or a costume of an unlocked character can be bought here

                    EquipButton.gameObject.SetActive(true);
                    FacebookButton.gameObject.SetActive(false);

                    if (CharacterData.GetDataForID(id).Price[costumeId] < 0)
                    {
                        PriceCoin.SetActive(false);
                        PriceGem.SetActive(true);
                    }
                    else
                    {
                        PriceCoin.SetActive(true);
                        PriceGem.SetActive(false);
                    }

                    // "N0" formats with group separators and no decimals, so a price of -1500
                    // displays as 1,500 in an English culture.
                    PriceOrEquipped.text = Math.Abs(CharacterData.GetDataForID(id).Price[costumeId]).ToString("N0");
                    EquipObject.SetActive(false);
                    EquippedObject.SetActive(false);
                    BuyObject.SetActive(true);
                }
                else
                {
                    // if cosutme is not unlocked or selected character is locked, show text "get character to unlock costumes"

                    EquipButton.gameObject.SetActive(true);
                    FacebookButton.gameObject.SetActive(false);

                    EquipText.text = "Get " + CharacterData.GetDataForID(id).Name + " to unlock costumes!";
                    // The long message uses a smaller scale (0.06 against 0.1) so it fits the
                    // button.
                    EquipText.scale = Vector3.one * 0.06f;
                    EquipText2.scale = Vector3.one * 0.06f;
                    EquipText2.text = EquipText.text;

                    EquipObject.SetActive(true);
                    EquippedObject.SetActive(false);
                    BuyObject.SetActive(false);
                }

            }
        }
        else
        {
            SelectedName.text = WingsData.GetDataForID(id).Name;
            // equipped
            if (WingsData.GetDataForID(id).IsEquipped)
            {
				
                EquipObject.SetActive(false);
                EquippedObject.SetActive(true);
                BuyObject.SetActive(false);

            }
                // owned not equiped
            else if (WingsData.GetDataForID(id).IsUnlocked)
            {
				
                EquipText.text = "Equip";
                EquipText2.text = "Equip";
                EquipText.scale = Vector3.one * 0.1f;
                EquipText2.scale = Vector3.one * 0.1f;

                EquipObject.SetActive(true);
                EquippedObject.SetActive(false);
                BuyObject.SetActive(false);
            }
                // not owned not equipped
            else
            {
                if (WingsData.GetDataForID(id).Price < 0)
                {
                    PriceCoin.SetActive(false);
                    PriceGem.SetActive(true);
                }
                else
                {
                    PriceCoin.SetActive(true);
                    PriceGem.SetActive(false);
                }

                PriceOrEquipped.text = Math.Abs(WingsData.GetDataForID(id).Price).ToString("N0");
                EquipObject.SetActive(false);
                EquippedObject.SetActive(false);
                BuyObject.SetActive(true);

                
            }
        }
        // This runs in every branch, so in the equipped and owned states the second mesh receives
        // whatever price text was last set.
        PriceOrEquipped2.text = PriceOrEquipped.text;
    }

    /// <summary>
    /// Rebuilds the character preview. Picking the same id and costume as the current preview
    /// counts as a second tap and calls EquipOnPress(true), which equips only if the item is
    /// already owned, because fromDoubleClick blocks buying.
    /// </summary>
    private void MakeCharacter(int id, int costume)
    {
        SetEquipText(id, costume, true);

        if (bikeOrCharacter != null)
        {
            Destroy(bikeOrCharacter);
            bikeOrCharacter = null;
        }

        // A new choice drops the cached character loads before recording it as the preview, so
        // only the chosen model stays loaded.
        if (id != prevCharSelected || costume != prevCharacterCostumeSelected)
        {
            CharacterBikeManager.ClearCharacters();
            prevCharSelected = id;
            prevCharacterCostumeSelected = costume;
        }
        else if (id == prevCharSelected && costume == prevCharacterCostumeSelected)
        {
            EquipOnPress(true);
        }

        // The model is loaded on demand, then a copy is instantiated under the panel, and the copy
        // is what gets destroyed on the next selection.
        if (CharacterBikeManager.GetCharacter(id, costume).IsLoaded())
        {
            bikeOrCharacter = (GameObject)Instantiate(CharacterBikeManager.GetCharacter(id, costume).ObjectData);
			bikeOrCharacter.transform.parent = Panel.transform;

        }
        else
        {
            CharacterBikeManager.GetCharacter(id, costume).Load();
			
            bikeOrCharacter = (GameObject)Instantiate(CharacterBikeManager.GetCharacter(id, costume).ObjectData);
			bikeOrCharacter.transform.parent = Panel.transform;
        }
        // The local position is derived from the holder's world position plus a fixed offset, then
        // scaled to 0.65 and turned 150 degrees about Y.
        bikeOrCharacter.transform.localPosition = CharacterBikeHolder.transform.position + new Vector3(-0.017f, -0.279f, -1.11f);
        bikeOrCharacter.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
        bikeOrCharacter.transform.localRotation = Quaternion.identity;
        bikeOrCharacter.transform.Rotate(new Vector3(0, 150, 0));
        // Together with justStartedIdle, "Character_Picked" plays here once and again in Update
        // once it ends, and only then does Update loop "Character_Select_Screen".
        bikeOrCharacter.animation.Play("Character_Picked");
        justStartedIdle = true;


        MoveToLayer(bikeOrCharacter.transform, 9); // bike and characters sit on another camera

    }
	
	/// <summary>
	/// Shows the green tick only on the bike row whose id matches and hides it on every other row.
	/// DeactivateCharacterTicks does the same for characters.
	/// </summary>
	private void DeactivateBikeTicks(int id)
	{
		for(int i = 0; i < BikeDataArray.Length; ++i)
		{
			BikeDataArray[i].SetGreenTick(id);
		}
	}
	
	private void DeactivateCharacterTicks(int id)
	{
		for(int i = 0; i < CharacterDataArray.Length; ++i)
		{
			CharacterDataArray[i].SetGreenTick(id);
		}
	}

    /// <summary>
    /// Rebuilds the bike preview. Every costume toggle is switched off and hidden first. The same
    /// second-tap rule as MakeCharacter applies.
    /// </summary>
    private void MakeBike(int id, int costume)
    {
        // Hide all Bike Variations
        for (int i = 0; i < Outfits.Length; ++i)
        {
            Outfits[i].SetOn(false);
            Outfits[i].gameObject.SetActive(false);
        }

        SetEquipText(id, costume, false);
        #region Instantiate Character

        if (bikeOrCharacter != null)
        {
            Destroy(bikeOrCharacter);
            bikeOrCharacter = null;
        }

        if (id != prevBikeSelected || costume != prevBikeCostumeSelected)
        {
            CharacterBikeManager.ClearBikes();
            prevBikeSelected = id;
            prevBikeCostumeSelected = costume;
        }
        else if (id == prevBikeSelected && costume == prevBikeCostumeSelected)
        {
            EquipOnPress(true);
        }

        SelectedName.text = WingsData.GetDataForID(id).Name;

        // Update gliders
        switch (id)
        {
            // Ids 0 to 4 copy straight into prevGliderSelected, and any other id leaves the glider
            // selection unchanged.
            case 0:
                
                prevGliderSelected = 0;
                break;
            case 1:
                
                prevGliderSelected = 1;
                break;
            case 2:
                
                prevGliderSelected = 2;
                break;
            case 3:
                
                prevGliderSelected = 3;
                break;
            case 4:
                
                prevGliderSelected = 4;
                break;
        }


        // The bike model is loaded if needed and instantiated like the character, then posed at
        // Euler (30,180,180) and scale 0.7.
        if (CharacterBikeManager.GetBike(id, costume).IsLoaded())
        {
            bikeOrCharacter = (GameObject)Instantiate(CharacterBikeManager.GetBike(id, costume).ObjectData);
			bikeOrCharacter.transform.parent = Panel.transform;
        }
        else
        {
            CharacterBikeManager.GetBike(id, costume).Load();
			
            bikeOrCharacter = (GameObject)Instantiate(CharacterBikeManager.GetBike(id, costume).ObjectData);
			bikeOrCharacter.transform.parent = Panel.transform;
        }
        bikeOrCharacter.transform.localPosition = CharacterBikeHolder.transform.position + new Vector3(0, 0.25f, -1f);
        bikeOrCharacter.transform.localRotation = Quaternion.Euler(new Vector3(30, 180, 180));
        bikeOrCharacter.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        
        //==========================
        //=== Hide helm and flags===
        //==========================
        // since helm and flags don't appear on character select screen, we want to hide them
        bikeOrCharacter.transform.GetChild(0).gameObject.SetActive(false);
        // The bike prefab needs at least two children, because GetChild(1) throws otherwise.
        bikeOrCharacter.transform.GetChild(1).gameObject.SetActive(false);
        #endregion



        MoveToLayer(bikeOrCharacter.transform, 9); // bike and characters sit on another camera

    }

    /// <summary>
    /// Sets the layer on the root and then recurses depth-first, so every descendant, not just
    /// direct children, moves to the layer.
    /// </summary>
    private void MoveToLayer(Transform root, int layer)
    {
        root.gameObject.layer = layer;
        foreach (Transform child in root)
    {
        MoveToLayer(child, layer);
    }

        

    }

    /// <summary>
    /// Switches to the bike tab. If the previewed bike is unlocked it is shown again, and because
    /// the arguments then equal the prev fields, MakeBike takes the second-tap path and equips it.
    /// Otherwise the saved PlayerData bike is shown.
    /// </summary>
    private void BikesOnClick()
    {
        MenuTitle.text = "Select your bike";
        BikeScroll.SetActive(true);
        CharacterScroll.SetActive(false);

        Bikes.gameObject.SetActive(false);
        Characters.gameObject.SetActive(true);

        bikesSelected = true;
        int wingDataIndexTemp = prevBikeSelected >= 0 ? prevBikeSelected : 0;

        if (WingsData.GetDataForID(wingDataIndexTemp).IsUnlocked)
        {
            MakeBike(prevBikeSelected >= 0 ? prevBikeSelected : 0, prevBikeCostumeSelected >= 0 ? prevBikeCostumeSelected : 0);
        }
        else
        {
            MakeBike(PlayerData.BikeSelected, prevBikeCostumeSelected >= 0 ? prevBikeCostumeSelected : 0);
        }
        
    }

    /// <summary>
    /// After the hide callback, this menu is popped, the game restarts and the play menu is
    /// displayed.
    /// </summary>
    private void PlayOnClick()
    {
        if (!m_Animating)
        {
            AudioManager.Manager.PlaySound(GameAudioController.Instance.MenuBongoTry);
			
            StartCoroutine(AnimatedHide(() => 
            {
                NMenuManager.Manager.PopMenu(false);
                NMenuManager.Manager.RestartGame();
                NMenuManager.Manager.DisplayPlayMenu();
            }));


        }
    }

    /// <summary>
    /// Hides the banner ad that Show displays.
    /// </summary>
    public override void Hide()
    {
        AVAdMobManager.Instance.HideBanner();
        base.Hide();
    }

    /// <summary>
    /// Switches to the character tab. InitCostume resets the costume toggles only on the row
    /// matching the saved character.
    /// </summary>
    private void CharactersOnClick()
    {
        MenuTitle.text = "Select your character";
        BikeScroll.SetActive(false);
        CharacterScroll.SetActive(true);

        Bikes.gameObject.SetActive(true);
        Characters.gameObject.SetActive(false);

        bikesSelected = false;

        int charDataIndexTemp = prevCharSelected >= 0 ? prevCharSelected : 0;

        // reset characters costume button
		for (int i = 0; i < CharacterDataArray.Length; ++i)
        {
			CharacterDataArray[i].InitCostume();
        }

        // An unlocked previewed costume is shown with arguments equal to the prev fields, so
        // MakeCharacter equips it through EquipOnPress(true). Otherwise the saved character and
        // costume are shown.
        if (CharacterData.GetDataForID(charDataIndexTemp).IsUnlocked(prevCharacterCostumeSelected >= 0 ? prevCharacterCostumeSelected : 0))
        {
            MakeCharacter(prevCharSelected >= 0 ? prevCharSelected : 0, prevCharacterCostumeSelected >= 0? prevCharacterCostumeSelected : 0);
        }
        else
        {
            MakeCharacter(PlayerData.CharacterSelected, PlayerData.CharacterCostumeSelected);
        }


    }

    /// <summary>
    /// Acts as a radio button: all toggles are cleared, then toggle 0 is set on and costume 0 of
    /// the previewed item is rebuilt. Outfits2_OnToggle does the same for costume 1.
    /// </summary>
    void Outfits1_OnToggle(tk2dUIToggleButton obj)
    {
        for (int i = 0; i < Outfits.Length; ++i)
        {
            Outfits[i].SetOn(false);
        }
        Outfits[0].SetOn(true);
        if (bikesSelected)
        {
            // show hide variation
            MakeBike(prevBikeSelected >= 0 ? prevBikeSelected : 0, 0);
        }
        else
        {
            // show hide variation
			MakeCharacter(prevCharSelected >= 0 ? prevCharSelected : 0, 0);
        }
    }
    void Outfits2_OnToggle(tk2dUIToggleButton obj)
    {
        for (int i = 0; i < Outfits.Length; ++i)
        {
            Outfits[i].SetOn(false);
        }
        Outfits[1].SetOn(true);
        if (bikesSelected)
        {
            // show chase variation
			MakeBike(prevBikeSelected >= 0 ? prevBikeSelected : 0, 1);
        }
        else
        {
			// show chase variation
			MakeCharacter(prevCharSelected >= 0 ? prevCharSelected : 0, 1);
        }
    }

    /// <summary>
    /// Passes fromDoubleClick as false, so this path may buy the item as well as equip it.
    /// </summary>
    private void EquipButtonPress()
    {
        EquipOnPress();
    }

    private void FacebookButtonPress()
    {
        
    }

    /// <summary>
    /// A one-time reward gated by SignedInToFacebook moving from 0 to 1: 5000 coins and 5 helmets
    /// are added to the GameData totals, mirrored into PlayerData, then saved.
    /// </summary>
    private void FacebookLogin()
    {
        if (PlayerData.SignedInToFacebook == 0)
        {
            PlayerData.SignedInToFacebook = 1;
            
                GameData.CoinsToSpend += 5000;
                PlayerData.Coins = GameData.CoinsToSpend;
                GameData.HelmetQuantity += 5;
                PlayerData.Helmet = GameData.HelmetQuantity;
                PlayerData.SaveAll();
            



        }
    }
	
	public void BuyResourcePack()
	{
		
	}
	
	public void BuySanta()
	{
		
	}

    /// <summary>
    /// Equips the previewed item if it is owned. Otherwise, when not a second tap, it buys the item
    /// if affordable: logs analytics, adds achievement progress, unlocks it, charges the price and
    /// selects it. Finally it refreshes the button and the coin and gem texts.
    /// </summary>
    private void EquipOnPress(bool fromDoubleClick = false)
    {
        if (bikesSelected)
        {
			#region Bikes Screen
            if (WingsData.GetDataForID(prevBikeSelected).IsEquipped || WingsData.GetDataForID(prevBikeSelected).IsUnlocked)
            {
               
                PlayerData.BikeSelected = prevBikeSelected;
                GameData.CurrentBikeCostume = prevBikeCostumeSelected;

                PlayerData.GliderSelected = prevGliderSelected;
                GameData.CurrentGliderCostume = prevGliderCostumeSelected;
				DeactivateBikeTicks(prevBikeSelected);


            }
            else if (!fromDoubleClick && CanAfford(true, WingsData.GetDataForID(prevBikeSelected).Price))
            {
				GoogleAnalytics.Instance.LogEvent("Purchase","Bike",WingsData.GetDataForID(prevBikeSelected).Name,1);
				Achievements.AddProgressToAchievements(AchievementType.BuyBike,1);
				WingsData.GetDataForID(prevBikeSelected).UnlockAndSelect();
				
                // The currency is charged after UnlockAndSelect. A price of -20 takes 20 gems, and
                // a price of 300 takes 300 coins.
                if (WingsData.GetDataForID(prevBikeSelected).Price >= 0)
                {
                    GameData.CoinsToSpend -= WingsData.GetDataForID(prevBikeSelected).Price;
                    PlayerData.Coins = GameData.CoinsToSpend;
                }
                else
                {
                    GameData.GemsToSpend -= Math.Abs(WingsData.GetDataForID(prevBikeSelected).Price);
                    PlayerData.Gems = GameData.GemsToSpend;
                }

                PlayerData.BikeSelected = prevBikeSelected;
                GameData.CurrentBikeCostume = prevBikeCostumeSelected;

                PlayerData.GliderSelected = prevGliderSelected;
                GameData.CurrentGliderCostume = prevGliderCostumeSelected;


                // Grey ticks are refreshed so the newly bought bike shows as owned.
                for (int i = 0; i < BikeDataArray.Length; i++)
                {
					BikeDataArray[i].CheckIfBikeOwned();
                }
				DeactivateBikeTicks(prevBikeSelected);

            }

            SetEquipText(prevBikeSelected, prevBikeCostumeSelected, false);
			#endregion
        }
        else
        {
			#region Characters Screen
            // An owned costume becomes the saved selection, and the padlocks and green ticks
            // follow it.
            if (CharacterData.GetDataForID(prevCharSelected).IsEquipped(prevCharacterCostumeSelected) || CharacterData.GetDataForID(prevCharSelected).IsUnlocked(prevCharacterCostumeSelected))
            {
                
                PlayerData.CharacterSelected = prevCharSelected;
                PlayerData.CharacterCostumeSelected = prevCharacterCostumeSelected;
				
                for (int i = 0; i < CharacterDataArray.Length; i++)
                {
					CharacterDataArray[i].SetPadlock(prevCharSelected);
                }
				
				DeactivateCharacterTicks(prevCharSelected);
            }
            else if (!fromDoubleClick)
            {
                // This mirrors the rule in SetEquipText, so a costume of a locked character cannot
                // be bought.
                if (CharacterData.GetDataForID(prevCharSelected).IsUnlocked(0) || prevCharacterCostumeSelected == 0)
                {
                    if (CanAfford(true, CharacterData.GetDataForID(prevCharSelected).Price[prevCharacterCostumeSelected]))
                    {
                        // if you are purchasing a costume
                        if (prevCharacterCostumeSelected > 0)
                        {
                            Achievements.AddProgressToAchievements(AchievementType.PurchaseASkin, 1); 
                        }
						GoogleAnalytics.Instance.LogEvent("Purchase","Character",CharacterData.GetDataForID(prevCharSelected).Name + " Costume: " + prevCharacterCostumeSelected,1);
						
						CharacterData.GetDataForID(prevCharSelected).UnlockAndSelect(prevCharacterCostumeSelected);
						
                        if (CharacterData.GetDataForID(prevCharSelected).Price[prevCharacterCostumeSelected] >= 0)
                        {
                            GameData.CoinsToSpend -= CharacterData.GetDataForID(prevCharSelected).Price[prevCharacterCostumeSelected];
                            PlayerData.Coins = GameData.CoinsToSpend;
                        }
                        else
                        {
                            GameData.GemsToSpend -= Math.Abs(CharacterData.GetDataForID(prevCharSelected).Price[prevCharacterCostumeSelected]);
                            PlayerData.Gems = GameData.GemsToSpend;
                        }

                        PlayerData.CharacterSelected = prevCharSelected;
                        PlayerData.CharacterCostumeSelected = prevCharacterCostumeSelected;

                        for (int i = 0; i < CharacterDataArray.Length; i++)
                        {
							CharacterDataArray[i].CheckIfCharacterOwned();
                        }
                        // SetPadlock acts only on the row whose id matches, so just the bought
                        // character's padlocks update.
                        for (int i = 0; i < CharacterDataArray.Length; i++)
                        {
							CharacterDataArray[i].SetPadlock(prevCharSelected);
                        }
						
						DeactivateCharacterTicks(prevCharSelected);
                    }
                }
            }

            SetEquipText(prevCharSelected, prevCharacterCostumeSelected, true);
			#endregion
        }

        CoinsText.text = GameData.CoinsToSpend.ToString("N0");
        GemsText.text = GameData.GemsToSpend.ToString("N0");
    }

    /// <summary>
    /// The price sign overrides coinNotGem: a negative price means gems with the magnitude as cost.
    /// When short, it opens the matching shop page and returns false. For example, a price of -30
    /// with 25 gems returns false and opens the gem shop.
    /// </summary>
    bool CanAfford(bool coinNotGem, float price)
    {
        if (price < 0)
        {
            coinNotGem = false;
            price *= -1;
        }

        if (coinNotGem)
        {
            if (GameData.CoinsToSpend >= price)
            {
                return true;
            }
            else
            {
                CoinButtonOnClick();
                return false;
            }
        }
        else
        {
            if (GameData.GemsToSpend >= price)
            {
                return true;
            }
            else
            {
                GemButtonOnClick();
                return false;
            }
        }

    }


    /// <summary>
    /// On the bike tab the preview spins one degree per frame about its local Y axis. On the
    /// character tab a new clip starts whenever the last one finishes.
    /// </summary>
    void Update()
    {
        if (bikesSelected && IsPanelShowing())
        {
            if (bikeOrCharacter != null)
        {
                bikeOrCharacter.transform.Rotate(Vector3.up);
        }
        }
        else if (!bikesSelected && IsPanelShowing())
        {
            // bikeOrCharacter must hold the character preview here, which MakeCharacter provides
            // whenever the character tab is active.
            if (!bikeOrCharacter.animation.isPlaying)
            {
                if (justStartedIdle)
                {
                    bikeOrCharacter.animation.Play("Character_Picked");
                    justStartedIdle = false;
                }
                else
                {
                    //play idle
					bikeOrCharacter.animation.Play("Character_Select_Screen");
                   
                }
            }
        }
    }



    private void InitScroll()
    {
        // Converts the equipped item's bar position into a normalized scroll value. Each position
        // past 2 adds 0.3 content units, so with PosOnBar 5 and ContentLength minus
        // VisibleAreaLength of 1.8, the value is 0.9 / 1.8 = 0.5, and positions 2 or lower give 0.
        ScrollAreaBike.Value = (1/((ScrollAreaBike.ContentLength) - (ScrollAreaBike.VisibleAreaLength)))*(Mathf.Max(0, (0.3f * (WingsData.GetDataForID(PlayerData.BikeSelected).PosOnBar - 2))));
        ScrollAreaCharacter.Value = (1 / ((ScrollAreaCharacter.ContentLength) - (ScrollAreaCharacter.VisibleAreaLength))) * (Mathf.Max(0, (0.3f * (CharacterData.GetDataForID(PlayerData.CharacterSelected).PosOnBar - 2))));
    }

    /// <summary>
    /// When the panel is already active, only the banner and base.Show run, and the reset below is
    /// skipped.
    /// </summary>
    public override void Show()
    {
        AVAdMobManager.Instance.ShowBanner();
        bool showAnimation = true;
        if (Panel.activeSelf)
        {
            showAnimation = false;
        }
        base.Show();
        if (showAnimation)
        {


            CoinsText.text = GameData.CoinsToSpend.ToString("N0");
            GemsText.text = GameData.GemsToSpend.ToString("N0");

            BikeScroll.SetActive(false);
            CharacterScroll.SetActive(true);

            Bikes.gameObject.SetActive(true);
            Characters.gameObject.SetActive(false);

			// reset character costume buttons

			for (int i = 0; i < CharacterDataArray.Length; ++i)
			{
				CharacterDataArray[i].InitCostume();
			}
			
            bikesSelected = false;

            // These are seeded to the saved values, so the MakeCharacter call below sees a repeat
            // selection and runs EquipOnPress(true), which re-applies the saved character,
            // padlocks, green ticks and currency texts.
            prevCharSelected = PlayerData.CharacterSelected;
            prevCharacterCostumeSelected = PlayerData.CharacterCostumeSelected;

            prevBikeSelected =  PlayerData.BikeSelected;
            prevGliderSelected = PlayerData.GliderSelected;

            prevCharacterCostumeSelected = PlayerData.CharacterCostumeSelected;
            prevBikeCostumeSelected = GameData.CurrentBikeCostume;
            prevGliderCostumeSelected = GameData.CurrentGliderCostume;

            BikeScroll.SetActive(false);
            CharacterScroll.SetActive(true);

            Bikes.gameObject.SetActive(true);
            Characters.gameObject.SetActive(false);
            MakeCharacter(PlayerData.CharacterSelected, PlayerData.CharacterCostumeSelected);
            // This runs after MakeCharacter and uses the saved bike and character positions to
            // scroll both lists.
            InitScroll();
			
            StartCoroutine(AnimatedShow());
            for (int i = 0; i < CharacterDataArray.Length; i++)
            {
				CharacterDataArray[i].CheckIfCharacterOwned();
            }

            for (int i = 0; i < BikeDataArray.Length; i++)
            {
				BikeDataArray[i].CheckIfBikeOwned();
            }


            MenuTitle.text = "Select your character";

        
        }
    }

    private void ResetTransformsForAnimation()
    {
    }

    IEnumerator AnimatedShow()
    {
        ResetTransformsForAnimation();

        yield break;
    }

    /// <summary>
    /// StartCoroutine runs a coroutine up to its first yield at once, so finishAction executes
    /// before StartCoroutine returns, and m_Animating is back to false by then.
    /// </summary>
    IEnumerator AnimatedHide(Action finishAction)
    {
        m_Animating = true;

        m_Animating = false;

        finishAction();

        yield break;
    }

    #region TouchButtonDelegates

    /**
    *	Loads the Main Menu Scene
    **/

    public override void OnBackButtonPressed()
    {
        // The device back button follows the same path as the on-screen back button.
        BackButtonOnClick();
    }

    private void ScrollLeftOnClick()
    {
        if (bikesSelected)
        {
            // Each tap moves 0.3 content units, converted to the normalized value by the same
            // divisor as InitScroll. ScrollRightOnClick adds the same step.
            ScrollAreaBike.Value -= 1 / ((ScrollAreaBike.ContentLength) - (ScrollAreaBike.VisibleAreaLength)) * 0.3f; 
        }
        else
        {
            ScrollAreaCharacter.Value -= 1 / ((ScrollAreaCharacter.ContentLength) - (ScrollAreaCharacter.VisibleAreaLength)) * 0.3f;
        }

    }

    private void ScrollRightOnClick()
    {
        if (bikesSelected)
        {
            ScrollAreaBike.Value += 1 / ((ScrollAreaBike.ContentLength) - (ScrollAreaBike.VisibleAreaLength)) * 0.3f;
        }
        else
        {
            ScrollAreaCharacter.Value += 1 / ((ScrollAreaCharacter.ContentLength) - (ScrollAreaCharacter.VisibleAreaLength)) * 0.3f;
        }
    }

    private void CoinButtonOnClick()
    {
        // Opens the shop on its coin page and passes this menu's name as the source.
        // GemButtonOnClick opens the gem page the same way.
        NMenuManager.Manager.DisplayShopMenu(NMenuManager.coin, "Character Select");
    }

    private void GemButtonOnClick()
    {
        NMenuManager.Manager.DisplayShopMenu(NMenuManager.gem, "Character Select");
    }

    private void BackButtonOnClick()
    {
        // DestroyAll runs before the m_Animating check, so it happens even if no hide starts.
        CharacterBikeManager.DestroyAll();
        if (!m_Animating)
        {

            GameAudioController.PlayMenuBack();

            StartCoroutine(AnimatedHide(() =>
            {
                
                    // The preview is destroyed before the menu is popped and the stack is cleared
                    // to the main menu.
                    if (bikeOrCharacter != null)
                    {
                        Destroy(bikeOrCharacter);
                        bikeOrCharacter = null;
                    }
                    NMenuManager.Manager.PopMenu();
                    NMenuManager.Manager.ClearToMainMenu();
                
            }));

        }
    }

    #endregion

    /// <summary>
    /// This is the single live preview instance, and each MakeCharacter or MakeBike call destroys
    /// it and replaces it.
    /// </summary>
    private GameObject bikeOrCharacter;





    #region Character/Bike UI data

    /// <summary>
    /// A serializable row set up in the inspector. GreyTick marks an owned character, and GreenTick
    /// marks the equipped one through SetGreenTick.
    /// </summary>
    [Serializable]
    public class CharacterSelectCharacterData
	{
		public tk2dSprite CharacterSprite;
		public tk2dSprite GreenTick;
		public tk2dSprite GreyTick;
		public BMXCharacterBikeIds.Characters CharacterId;
		public tk2dUIItem CharacterButton;
        private int costumeCount;
		
		
		public void Start()
		{
			CharacterButton.OnClick += CharacterButtonOnPress;
            // costumeCount decides how many costume toggles SetCostumes and InitCostume show for
            // this character.
            costumeCount = BMXCharaceBikeManager.Instance.GetCharacterCostumeCount((int)CharacterId);
		}
		
		public void CharacterButtonOnPress()
		{
			// The preview is built for costume 0 first, then SetCostumes shows this character's
			// toggles with toggle 0 on to match.
			menuCharacterSelect.MakeCharacter((int)CharacterId, 0);
            SetCostumes();
		}
		
		public void CheckIfCharacterOwned()
		{
			if (CharacterData.GetDataForID((int)CharacterId).IsUnlocked(0))
            {
                GreyTick.gameObject.SetActive(true);
            }
            else
            {
                GreyTick.gameObject.SetActive(false);
            }
		}
		
		public void SetGreenTick(int id)
		{
			if (id == (int)CharacterId)
            {
                GreenTick.gameObject.SetActive(true);
            }
            else
            {
                GreenTick.gameObject.SetActive(false);
            }
		}
        /// <summary>
        /// Shows the first costumeCount toggles and hides the rest, turning all of them off. It
        /// then updates the padlocks and turns toggle 0 on. A costumeCount above Outfits.Length
        /// simply shows every toggle.
        /// </summary>
        public void SetCostumes()
        {
            for (int i = 0; i < menuCharacterSelect.Outfits.Length; ++i)
            {
                menuCharacterSelect.Outfits[i].SetOn(false);
                if (i < costumeCount)
                {
                    menuCharacterSelect.Outfits[i].gameObject.SetActive(true);
                }
                else
                {
                    menuCharacterSelect.Outfits[i].gameObject.SetActive(false);
                }
            }
                SetPadlock((int)CharacterId);
                menuCharacterSelect.Outfits[0].SetOn(true);
        }
        /// <summary>
        /// Acts only on the row of the saved character and turns on the toggle at the saved costume
        /// index, so that index must be below Outfits.Length.
        /// </summary>
        public void InitCostume()
		{
			if (PlayerData.CharacterSelected == (int)CharacterId)
			{
	            for (int i = 0; i < menuCharacterSelect.Outfits.Length; ++i)
	            {
	                menuCharacterSelect.Outfits[i].SetOn(false);
	                if (i < costumeCount)
	                {
	                    menuCharacterSelect.Outfits[i].gameObject.SetActive(true);
	                }
	                else
	                {
	                    menuCharacterSelect.Outfits[i].gameObject.SetActive(false);
	                }
	            }
                SetPadlock((int)CharacterId);
                menuCharacterSelect.Outfits[PlayerData.CharacterCostumeSelected].SetOn(true);
			}
		}
        /// <summary>
        /// Costume 0 is skipped, since it is the character itself. Padlock i is shown when costume
        /// i is locked, and OutfitsPadlocks must be at least as long as Outfits.
        /// </summary>
        public void SetPadlock(int charId)
        {
            if (charId == (int)CharacterId)
			{
                for (int i = 1; i < menuCharacterSelect.Outfits.Length; ++i)
                {
                    if (CharacterData.GetDataForID((int)CharacterId).IsUnlocked(i))
                    {
                        menuCharacterSelect.OutfitsPadlocks[i].SetActive(false);
                    }
                    else
                    {
                        menuCharacterSelect.OutfitsPadlocks[i].SetActive(true);
                    }
                }
            }
        }
	} 
	
	/// <summary>
	/// The bike row counterpart: GreyTick marks an owned bike and GreenTick the equipped one.
	/// </summary>
	[Serializable]
    public class CharacterSelectBikeData
	{
		public tk2dSprite BikeSprite;
		public tk2dSprite GreenTick;
		public tk2dSprite GreyTick;
		public BMXCharacterBikeIds.Bikes BikeId;
		public tk2dUIItem BikeButton;
		
		public void Start()
		{
			BikeButton.OnClick += BikeButtonOnPress;
		}
		public void BikeButtonOnPress()
		{
			// MakeBike already hid the toggles, and SetCostumes hides them again, since bikes
			// offer no costume choice here.
			menuCharacterSelect.MakeBike((int)BikeId, 0);
			SetCostumes();
		}
		
		public void CheckIfBikeOwned()
		{
			if (WingsData.GetDataForID((int)BikeId).IsUnlocked)
            {
                GreyTick.gameObject.SetActive(true);
            }
            else
            {
                GreyTick.gameObject.SetActive(false);
            }
		}
		public void SetGreenTick(int id)
		{
			if (id == (int)BikeId)
			{
                GreenTick.gameObject.SetActive(true);
			}
			else
			{
                GreenTick.gameObject.SetActive(false);
			}
		}
		public void SetCostumes()
		{
			for (int i = 0; i < menuCharacterSelect.Outfits.Length; ++i)
	         {
	             menuCharacterSelect.Outfits[i].SetOn(false);
	             menuCharacterSelect.Outfits[i].gameObject.SetActive(false);
	         }
		}
	}
	#endregion


    /// <summary>
    /// Set by MakeCharacter and cleared by Update after the "Character_Picked" replay, so the idle
    /// clip starts only after the second run.
    /// </summary>
    private bool justStartedIdle;
}
