/*
 * Runs the main menu: Start parks the title, settings and tap-to-play groups off-screen and wires
 * every button. Picking a rider writes that rider's default choices to PlayerData, spawns rider
 * and bike models, then a coroutine destroys them, starts the game through NMenuManager and slides
 * the menu out. The settings button and a confirmed back press also slide the menu out with
 * AnimatedHide before running their action. m_Animating keeps hides from overlapping, and
 * selectedChar blocks further picks until Show clears it.
 */
using UnityEngine;
using System.Collections;

public class MenuMain : IMenu
{
	public TweenScale wobbleTween;
	
	private const float ADVERT_HEIGHT_OFFSET = 0;
	
	//----------Public vars
	
	public tk2dUIItem TapToPlayLeft;
	public tk2dUIItem TapToPlayRight;
	public tk2dUIItem BoyButton;
	public tk2dUIItem GirlButton;
	public tk2dUIItem Title;
	public tk2dUIItem Settings;
	public GameObject TapToPlayObject;
	public GameObject TitleObject;
	public GameObject SettingsObject;
	
	/// <summary>
	/// Static, so it is shared by every MenuMain; a confirmed quit resets it to false.
	/// </summary>
	public static bool ShownMenuBefore = false;
	
	/// <summary>
	/// Models are built only on the first pick while shown; Hide clears this so the next showing
	/// rebuilds them.
	/// </summary>
	private bool createdCharacter = false;
	
	private GameObject m_GirlObject;
	private GameObject m_BoyObject;
    private GameObject m_GirlBikeObject;
	private GameObject m_BoyBikeObject;
	
	private bool m_Animating = false;
	
	private Transform GirlTransform;
	private Transform BoyTransform;
	/// <summary>
	/// Set on the first rider pick so later taps on any of the four play buttons do nothing until
	/// Show resets it.
	/// </summary>
	private bool selectedChar = false;
	
	public BMXCharaceBikeManager CharacterBikeManager;
	
	public GameObject Preloader;
	public tk2dClippedSprite LoadingBar;
	public GameObject LoadingText;
	/// <summary>
	/// Guards MoveBottomButtons so a second call during a running tween returns at once.
	/// </summary>
	private bool movingButtons = false;
	
	//------Functions-------
	private void Start()
	{
		// Must run before the menu animates in, since AnimatedShow tweens from these off-screen
		// positions.
		ResetTransformsForAnimation();
		//bottom button Defaults
		TapToPlayRight.OnClick += TapToPlayRightOnClick;
		TapToPlayLeft.OnClick += TapToPlayLeftOnClick;
		//main title Defaults
		BoyButton.OnClick += TapToPlayLeftOnClick;
		GirlButton.OnClick += TapToPlayRightOnClick;
		
		Title.OnClick += OnLogoClick;
		
		//credits settings button
		
		Settings.OnClick += SettingsButtonOnClick;
		
		
		SetPreloaderSize();
	}
	
	private void OnLogoClick ()
	{
		// Enable, reset and play forward, so every logo tap restarts the wobble from its start.
		wobbleTween.enabled = true;
		wobbleTween.Reset();
		wobbleTween.Play(true);
	}
	
	private void TapToPlayRightOnClick ()
	{
		if (selectedChar == false)
		{
			TapToPlayOnClick(true);
		}
	}
	
	private void TapToPlayLeftOnClick ()
	{
		if (selectedChar == false)
		{
			TapToPlayOnClick(false);	
		}
	}
	
	private void SetPreloaderSize ()
	{
		//check aspect ratio:
		//if ipad style, don't scale. ~1.666.
		//else scale appropriatesly.
		float ipadRatio = 1.6666666f;
		// Height over width, so taller screens give bigger values; ratios up to 1.67 leave the
		// preloader unscaled.
		float curRatio = (float)Screen.height / (float)Screen.width;
		
		if (curRatio > 1.67f)
		{
			// For a 2436 by 1125 screen the ratio is about 2.165; since it exceeds 1.6667, the max
			// picks 2.165 / 1.6667, about 1.30. The scale is multiplied, so a second call would
			// compound it.
			Preloader.transform.localScale *= Mathf.Max(ipadRatio / curRatio, curRatio / ipadRatio);
		}
	}
	
	
	/// <summary>
	/// Boy gets character 0, bike 4 and wings 4; girl gets character 4, bike 1, glider 1 and wings
	/// 1. Both use costume 0 and bike costume 0, and both mark the player as having played.
	/// </summary>
	private void TapToPlayOnClick (bool isGirl)
	{
		selectedChar = true;
		if (createdCharacter == false)
		{
			CreateCharacterModels();
			createdCharacter = true;
		}
		if (isGirl == false)
		{
			PlayerData.CharacterSelected = 0;
			PlayerData.CharacterCostumeSelected = 0;
			
			PlayerData.BikeSelected = 4;
			GameData.CurrentBikeCostume = 0;
			
			CharacterData.GetDataForID(0).UnlockAndSelect(0);
			WingsData.GetDataForID(4).UnlockAndSelect();
		
			// Models were just created above, so BoyTransform and GirlTransform are set by this
			// point.
			StartCoroutine(PlayTap(BoyTransform.GetComponent<Animation>()));
		}
		else
		{
			PlayerData.CharacterSelected = 4;
			PlayerData.CharacterCostumeSelected = 0;
			
			PlayerData.BikeSelected = 1;
			PlayerData.GliderSelected = 1;
			GameData.CurrentBikeCostume = 0;
			
			CharacterData.GetDataForID(4).UnlockAndSelect(0);
			WingsData.GetDataForID(1).UnlockAndSelect();
			
			StartCoroutine(PlayTap(GirlTransform.GetComponent<Animation>()));
		}
		
		PlayerData.PlayedBefore = true;
	}
	
	private IEnumerator PlayTap (Animation anim)
	{
		// Waits until the frame ends before tearing down the models and starting the game.
		yield return new WaitForEndOfFrame();
		//Destory the character
		if (m_GirlObject != null)
		{
			Destroy(m_GirlObject);
			m_GirlObject = null;
		}
		
		if (m_BoyObject != null)
		{
			Destroy(m_BoyObject);
			m_BoyObject = null;
		}
		
		if (m_GirlBikeObject != null)
		{
			Destroy(m_GirlBikeObject);
			m_GirlBikeObject = null;
		}
		
		if (m_BoyBikeObject != null)
		{
			Destroy(m_BoyBikeObject);
			m_BoyBikeObject = null;
		}

		// The game is started before the hide animation, so AnimatedHide gets an empty finish
		// action here.
		NMenuManager.Manager.PlayGame();
		
		// If a hide is already running, the game still starts, but no second hide or sound plays.
		if (m_Animating == false)
		{
			StartCoroutine(AnimatedHide(delegate()
			{
				//nothinghere
			}));
			
			AudioManager.Manager.PlaySound(GameAudioController.Instance.MenuBongoTry);
		}
	}
	
	private void SettingsButtonOnClick ()
	{
		if (m_Animating == false)
 		{
			StartCoroutine(AnimatedHide(delegate()
			{
				NMenuManager.Manager.DisplaySettingsMenu();
			}));
			
   			GameAudioController.PlayMenuForward();
		}
	}
	
	/// <summary>
	/// Girl rider is character 4, costume 0, on bike 1; boy rider is character 0, costume 0, on
	/// bike 4. If a model isn't loaded, the manager's cached characters or bikes are cleared before
	/// that one is loaded and instantiated.
	/// </summary>
	private void CreateCharacterModels ()
	{	
		//Clean them up first
		if (m_GirlObject != null)
		{
			Destroy(m_GirlObject);
			m_GirlObject = null;
		}
		
		if (m_BoyObject != null)
		{
			Destroy(m_BoyObject);
			m_BoyObject = null;	
		}
		
		if (CharacterBikeManager.GetCharacter(4, 0).IsLoaded() == true)
		{
			m_GirlObject = (GameObject)Instantiate(CharacterBikeManager.GetCharacter(4, 0).ObjectData);
		}
		else
		{
			CharacterBikeManager.ClearCharacters();
			CharacterBikeManager.GetCharacter(4, 0).Load();
			m_GirlObject = (GameObject)Instantiate(CharacterBikeManager.GetCharacter(4, 0).ObjectData);
		}
		
		m_GirlObject.transform.position = new Vector3(0.0f, 0.02f, -5.65f);
		m_GirlObject.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 90.0f, 0.0f));
		
		
		if (CharacterBikeManager.GetCharacter(0, 0).IsLoaded() == true)
		{
			m_BoyObject = (GameObject)Instantiate(CharacterBikeManager.GetCharacter(0, 0).ObjectData);
		}
		else
		{
			CharacterBikeManager.ClearCharacters();
			CharacterBikeManager.GetCharacter(0, 0).Load();
			m_BoyObject = (GameObject)Instantiate(CharacterBikeManager.GetCharacter(0, 0).ObjectData);
		}
		
		m_BoyObject.transform.position = new Vector3(0.0f, 0.02f, -6.13f);
		m_BoyObject.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 50.0f, 0.0f));
		
		
		/////////BIKES/////////
		
		if (CharacterBikeManager.GetBike(1, 0).IsLoaded() == true)
		{
			m_GirlBikeObject = (GameObject)Instantiate(CharacterBikeManager.GetBike(1, 0).ObjectData);
		}
		else
		{
			CharacterBikeManager.ClearBikes();
			CharacterBikeManager.GetBike(1, 0).Load();
			m_GirlBikeObject = (GameObject)Instantiate(CharacterBikeManager.GetBike(1, 0).ObjectData);
		}
		
		// Each bike is parented to its rider at local zero so it follows the rider's placement and
		// rotation.
		GirlTransform = m_GirlObject.transform;
		m_GirlBikeObject.transform.parent = GirlTransform;
		m_GirlBikeObject.transform.localPosition = Vector3.zero;
		
        if (CharacterBikeManager.GetBike(4, 0).IsLoaded() == true)
		{
			m_BoyBikeObject = (GameObject)Instantiate(CharacterBikeManager.GetBike(4, 0).ObjectData);
		}
		else
		{
			CharacterBikeManager.ClearBikes();
			CharacterBikeManager.GetBike(4, 0).Load();
			m_BoyBikeObject = (GameObject)Instantiate(CharacterBikeManager.GetBike(4, 0).ObjectData);
		}
		
		BoyTransform = m_BoyObject.transform;
		m_BoyBikeObject.transform.parent = BoyTransform;
		m_BoyBikeObject.transform.localPosition = Vector3.zero;
		
        // Bikes stay inactive, so only the riders show on the menu.
        m_GirlBikeObject.SetActive(false);
        m_BoyBikeObject.SetActive(false);
	}
	
	public override void Show()
	{
		base.Show ();
		
		// First run gets the same defaults as picking the boy, so a selection exists before any
		// tap.
		if (PlayerData.PlayedBefore == false)
		{
			PlayerData.CharacterSelected = 0;
			PlayerData.CharacterCostumeSelected = 0;
			
			PlayerData.BikeSelected = 4;
			GameData.CurrentBikeCostume = 0;
			
			CharacterData.GetDataForID(0).UnlockAndSelect(0);
			WingsData.GetDataForID(4).UnlockAndSelect();
			
			PlayerData.PlayedBefore = true;
		}
		
		NMenuManager.Manager.PopMenu(false);
		NMenuManager.Manager.DisplayMainMenu();
		
		// Re-enables rider picks each time the menu is shown.
		selectedChar = false;
	}
	
	private IEnumerator FakeLoading()
	{
		float waitTime = 0.0f;
		float timeToWait = 6.0f;
		// Stops early once the panel is no longer showing, so hiding the menu ends the loading
		// loop.
		while (waitTime < timeToWait && IsPanelShowing())
		{
			waitTime += Time.deltaTime;
			// The bar starts half full and fills over six seconds; after 3 seconds the width is
			// 0.5 + 0.5 × 0.5 = 0.75.
			LoadingBar.ClipRect = new Rect(0,0,0.5f + (0.5f * (waitTime / timeToWait)), 1.0f);
			yield return new WaitForEndOfFrame();
		}
		
		StartCameraTransition();
		
		Preloader.SetActive(false);
		LoadingBar.gameObject.SetActive(false);
		LoadingText.gameObject.SetActive(false);
		
		// These match the shown positions AnimatedShow tweens to; AnimatedShow first resets them
		// off-screen.
		TitleObject.transform.localPosition = new Vector3(0.0f, -0.5f, 0.2f);
		SettingsObject.transform.localPosition = new Vector3(-0.12f, -0.12f, 0.2f);
		TapToPlayObject.transform.localPosition = new Vector3(0.0f, -0.64f, 0.6912702f);
		
		StartCoroutine(AnimatedShow());
	}
	
	public override void StartCameraTransition ()
	{		
		csGranRun.Instance.ApplyInstantCameraTransform(CutsceneCameraTransform.MAIN_MENU_FIRST_PLAY, true);
	}
	
	public override void Hide()
	{
		// Cleared before the base hide so the next rider pick rebuilds the models.
		createdCharacter = false;
		base.Hide ();
	}
	
	private IEnumerator MoveBottomButtons (Vector3 pos)
	{
		if (movingButtons == true)
		{
			yield break;
		}
		
		movingButtons = true;
		
		// Only the settings group moves; the flag clears after the tween time has passed.
		AVUtility.TweenPositionEaseInOut(SettingsObject, TWEEN_POSITION_TIME, pos);
		
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		
		movingButtons = false;
	}
	
	private IEnumerator AnimatedShow()
	{
		ResetTransformsForAnimation();
				
		// Targets here are the resting on-screen positions; ResetTransformsForAnimation gives the
		// starting ones.
		AVUtility.TweenPositionEaseInOut(TitleObject, TWEEN_POSITION_TIME, new Vector3(0.0f, -0.5f, 0.2f));
		AVUtility.TweenPositionEaseInOut(SettingsObject, TWEEN_POSITION_TIME, new Vector3(-0.12f, -0.12f, 0.2f));
		AVUtility.TweenPositionEaseInOut(TapToPlayObject, TWEEN_POSITION_TIME, new Vector3(0.0f, -0.64f, 0.6912702f));
		
		yield break;
	}
	
	/// <summary>
	/// Fades tap-to-play out and moves all three groups back to the off-screen x and y used by
	/// ResetTransformsForAnimation, waits out the tween, then runs finishAction and clears
	/// m_Animating.
	/// </summary>
	private IEnumerator AnimatedHide(System.Action finishAction)
	{
		m_Animating = true;
		
		TweenAlpha.Begin(TapToPlayObject, TWEEN_POSITION_TIME, 0.0f);
		AVUtility.TweenPositionEaseInOut(TitleObject, TWEEN_POSITION_TIME, new Vector3(0.0f, 1.0f, 0.2f));
		AVUtility.TweenPositionEaseInOut(SettingsObject, TWEEN_POSITION_TIME, new Vector3(3.0f, -0.15f, 0.2f));
		AVUtility.TweenPositionEaseInOut(TapToPlayObject, TWEEN_POSITION_TIME, new Vector3(0.0f, -1.0f, 0.6912702f));
		
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		
		finishAction();
		m_Animating = false;
		
		yield break;
	}
	
	private void ResetTransformsForAnimation()
	{
		// Off-screen starting points: title above, settings to the right, tap-to-play below.
		TitleObject.transform.localPosition = new Vector3(0.0f, 1.0f, 0.0f);
		SettingsObject.transform.localPosition = new Vector3(3.0f, -0.15f, 0.0f);
		TapToPlayObject.transform.localPosition = new Vector3(0.0f, -1.0f, 0.6912702f);
	}
	
	public override void OnBackButtonPressed()
	{
		if (AVMsgBox.IsShowingDialog() == false)
		{
			// Saving happens before the question, so data is saved whether the player answers yes
			// or no.
			PlayerData.SaveAll();
			
			// The text names the currently selected character, looked up through CharacterData.
			AVMsgBox.Show("Are You Sure?", CharacterData.GetDataForID(PlayerData.CharacterSelected).Name + " still needs your help!" + System.Environment.NewLine + "Are you sure you want to quit?", AVMsgBoxType.YES_NO, 
				delegate(AVMsgBoxResponse response)
				{
					if (response == AVMsgBoxResponse.YES)
					{
						// A hide already in progress makes a yes answer do nothing.
						if (m_Animating == false)
						{
							MenuMain.ShownMenuBefore = false;
							
							StartCoroutine(AnimatedHide(delegate()
							{
								//Do da normal back button
								NMenuManager.Manager.PopMenu();
							}));
						}
					}
				});
		}
	}
}
