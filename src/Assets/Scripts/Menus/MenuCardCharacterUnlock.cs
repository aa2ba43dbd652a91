/*
 * Shows an unlock screen for a newly won character or bike. SetCharacter picks the model and
 * whether it is a bike. Show then spawns that model under CharacterHolder, plays a sting and the
 * starburst animation, and starts a coroutine that brings the music back in. Show reads the fields
 * SetCharacter writes, so SetCharacter has to run first. Tapping to continue or pressing back
 * closes the menu and runs the shop check, unless the Santa unlock flag is set, in which case it
 * clears the flag.
 */
using System;
using UnityEngine;
using System.Collections;

public class MenuCardCharacterUnlock : IMenu 
{	
	public tk2dUIItem TapToContinue;
	public tk2dTextMesh CharacterTitle;
	private Vector3 InitialPlayerPos;
	
	private GameObject m_PlayerObject;
	public BMXCharaceBikeManager CharacterBikeManager;
	public GameObject CharacterHolder;
	public GameObject Starburst;
	
	/// <summary>
	/// Index passed to the bike manager; it stays 0 for the bike tokens and for the default case.
	/// </summary>
	private int characterToShow;
	private bool isBike;
	
	// Use this for initialization
	void Start () 
	{
		TapToContinue.OnClick += new System.Action(TapToContinueOnClick);
	}
		
	/// <summary>
	/// The Santa path skips the shop check and resets the flag, so the next unlock takes the normal
	/// path.
	/// </summary>
	void TapToContinueOnClick()
	{	
		if(GameData.UnlockedSanta == false)
		{			
			NMenuManager.Manager.PopMenu();
			
			NMenuManager.Manager.CheckShop();
		}
		else
		{
			GameData.UnlockedSanta = false;
			NMenuManager.Manager.PopMenu();
		}
	}
	
	public override void OnBackButtonPressed()
	{
		TapToContinueOnClick();
	}
	
	public override void Show()
	{
		base.Show();
		
		// Removes the model from an earlier Show so that repeated showings do not stack instances.
		if(m_PlayerObject != null)
		{
			Destroy(m_PlayerObject);
		}
		
		
		CharacterBikeManager.ClearCharacters();
		
		if(isBike == false)
		{
			// The asset is loaded on demand first; both branches then instantiate the same
			// ObjectData.
			if(!CharacterBikeManager.GetCharacter(characterToShow, GameData.CharacterCostumeUsedOnRun).IsLoaded())
			{
				CharacterBikeManager.GetCharacter(characterToShow, GameData.CharacterCostumeUsedOnRun).Load();
				
				m_PlayerObject = Instantiate(CharacterBikeManager.GetCharacter(characterToShow, GameData.CharacterCostumeUsedOnRun).ObjectData) as GameObject;			
			}
			else
			{
				m_PlayerObject = Instantiate(CharacterBikeManager.GetCharacter(characterToShow, GameData.CharacterCostumeUsedOnRun).ObjectData) as GameObject;
			}
			
			m_PlayerObject.animation.Play("IdleStart");
	
			m_PlayerObject.transform.parent = CharacterHolder.transform;
	
			m_PlayerObject.transform.localPosition = new Vector3(0, 0, 0);
		}
		else
		{
			if(!CharacterBikeManager.GetBike(characterToShow, GameData.BikeCostumeUsedOnRun).IsLoaded())
			{
				CharacterBikeManager.GetBike(characterToShow, GameData.BikeCostumeUsedOnRun).Load();
				
				m_PlayerObject = Instantiate(CharacterBikeManager.GetBike(characterToShow, GameData.BikeCostumeUsedOnRun).ObjectData) as GameObject;			
			}
			else
			{
				m_PlayerObject = Instantiate(CharacterBikeManager.GetBike(characterToShow, GameData.BikeCostumeUsedOnRun).ObjectData) as GameObject;
			}
			
			m_PlayerObject.animation.Play("SelectScreenIdle");
	
			m_PlayerObject.transform.parent = CharacterHolder.transform;
	
			// Bikes sit 0.25 units above the holder origin, while characters sit at the origin.
			m_PlayerObject.transform.localPosition = new Vector3(0, .25f, 0);
		}
		
		m_PlayerObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		
		
		// Records the resting position before the model is moved one unit to the left.
		InitialPlayerPos = m_PlayerObject.transform.localPosition;
		
		m_PlayerObject.transform.localPosition += Vector3.left;
		
		GameAudioController.PlayHighScoreSting();
		
		StartCoroutine(FadeInMusic());
		
		Starburst.animation.Play("Start");
		Starburst.animation.PlayQueued("Spin");
	}
	
	/// <summary>
	/// Only sets which model Show will spawn, so call it before Show.
	/// </summary>
	public void SetCharacter(Tokens.TokenType UnlockedCharacterType)
	{
		characterToShow = 0;
		switch(UnlockedCharacterType)
		{
			case Tokens.TokenType.BUBBLES:
				isBike = false;
				characterToShow = BMXCharacterBikeIds.BUGGY_2;
				break;
			case Tokens.TokenType.ERICA:
				isBike = false;
				characterToShow = BMXCharacterBikeIds.COUNTACH;
				break;
			case Tokens.TokenType.COREY:
				isBike = false;
				characterToShow = BMXCharacterBikeIds.BUGGY;
				break;
			case Tokens.TokenType.BUBBLES_BIKE:	
				isBike = true;
				break;
			case Tokens.TokenType.ERICA_BIKE:
				isBike = true;
				break;
			case Tokens.TokenType.COREY_BIKE:
				isBike = true;
				break;
			case Tokens.TokenType.SANTA:
				isBike = false;
				characterToShow = BMXCharacterBikeIds.FORDGT_2;
				break;
			default:
				isBike = false;
				break;
		}
					
		
	}
	
	
	
	private IEnumerator FadeInMusic()
	{
		float timeToWait = 2.0f;
		
		float t = 0.0f;
			
		// Waits two seconds of unpaused time, since paused frames add nothing, and stops if the
		// menu becomes disabled.
		while(t < timeToWait)
		{
			if(GameData.GameState != GameState.Pause)
			{
				t += Time.deltaTime;
			}
			
			if(!this.isActiveAndEnabled)
			yield break;
			
			yield return new WaitForEndOfFrame();
		}
		
		float vol = 0.0f;
						
		if(this.isActiveAndEnabled)
		{			
			// When music is muted, vol starts at 1, so the fade loop is skipped and music is never
			// resumed.
			if (!AudioManager.MusicMuted)
			{
				GameAudioController.ResumeMusic();
				GameAudioController.SetVolume(0.0f);
			}
			else
			{
				vol = 1.0f;
			}
			
			while(vol < 1.0f)
			{
				if(GameData.GameState != GameState.Pause)
				{
					// Volume rises by half the frame time, so it reaches 1 after two unpaused
					// seconds, for example about 120 frames at 60 fps.
					vol += Time.deltaTime/2.0f;
				}
				
				// If the menu closes mid-fade, the volume is restored to full before exiting.
				if(!this.isActiveAndEnabled)
				{
					GameAudioController.SetVolume(1.0f);
					yield break;
				}
				
				GameAudioController.SetVolume(vol);
				
				yield return new WaitForEndOfFrame();
			}
		}
	}
}
