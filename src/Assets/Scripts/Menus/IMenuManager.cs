/*
 * Declares the menu manager's operations as virtual methods: PopMenu plus one method per menu or
 * popup. Every body here throws NotImplementedException, so a derived manager has to override each
 * method its callers use. Any call it does not override fails at runtime instead of being ignored.
 * IMenu.OnBackButtonPressed reaches PopMenu through NMenuManager.Manager, so that override is
 * needed whenever the default back handling runs.
 */
using UnityEngine;
using System;

public class IMenuManager : MonoBehaviour
{
	/// <summary>
	/// This is the method the base menu class calls directly. Without an override, every default
	/// back press throws here, before IMenu gets to log its warning.
	/// </summary>
	public virtual void PopMenu()
	{ throw new NotImplementedException("IMenuManager: PopMenu Not Implemented"); }

	public virtual void DisplayMainMenu()
	{ throw new NotImplementedException("IMenuManager: DisplayMainMenu Not Implemented"); }

	public virtual void DisplaySettingsMenu()
	{ throw new NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented"); }

	public virtual void DisplayMoreCoinsMenu()
	{ throw new NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented"); }

	public virtual void DisplayAchievementsMenu()
	{ throw new NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented"); }

	public virtual void DisplayDailyTaskMenu()
	{ throw new NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented"); }

	public virtual void DisplayLevelEndMenu()
	{ throw new NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented"); }

	public virtual void DisplayMissionsMenu()
	{ throw new NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented"); }
	
	public virtual void DisplayPauseMenu()
	{ throw new NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented"); }

	public virtual void DisplayPlayMenu()
	{ throw new NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented"); }
	
	/// <summary>
	/// Virtual dispatch hands both arguments to a subclass override unchanged. This base version
	/// throws before reading either one.
	/// </summary>
	public virtual void DisplayShopMenu(int coinOrGem, string screenFrom)
	{ throw new NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented"); } 

	public virtual void DisplayGetJarMenu()      
	{ throw new NotImplementedException("IMenuManager: DisplayGetJarMenu Not Implemented"); }	

	public virtual void DisplayNotEnoughGemsMenu()      
	{ throw new NotImplementedException("IMenuManager: DisplayNotEnoughGems Not Implemented"); }	

	public virtual void HideNotEnoughGemsMenu()
	{throw new NotImplementedException("IMenuManager: HideNotEnoughGems Not Implemented");}

	public virtual void DisplayCharacterSelect()      
	{ throw new NotImplementedException("IMenuManager: CharacterSelect Not Implemented"); }			

	public virtual void DisplayFreeCoinsGemsMenu()      
	{ throw new NotImplementedException("IMenuManager: FreeCoinsGems Not Implemented"); }		
	
	public virtual void DisplayFriendsMenu()      
	{ throw new NotImplementedException("IMenuManager: DisplayFriendsMenu Not Implemented"); }	

	/// <summary>
	/// Like the other bool-taking methods below, the flag only matters to an override; this body
	/// ignores it and throws.
	/// </summary>
	public virtual void DisplayMissionCompleteMenu(bool gotMysteryBox)
	{
		throw new NotImplementedException("IMenuManager: DisplayMissionCompleteMenu Not Implemented");
	}

	public virtual void DisplayMenuHighScore(bool gotMysteryBox)
	{
		throw new NotImplementedException("IMenuManager: DisplayMenuHighScore Not Implemented");
	}
	
	/// <summary>
	/// The hide flag on this and the following popup methods is never read by the base versions.
	/// </summary>
	public virtual void DisplayDaredevilPopup(bool hide)
	{
		throw new NotImplementedException("IMenuManager: DisplayDaredevilPopup Not Implemented");
	}
	
	public virtual void DisplaySantaPopup(bool hide)
	{
		throw new NotImplementedException("IMenuManager: DisplaySantaPopup Not Implemented");
	}
	
	public virtual void DisplayMonthlyPopup()
	{
		throw new NotImplementedException("IMenuManger: DisplayMonthlyPopup Not Implemented");;	
	}
	
	/// <summary>
	/// Two overloads share this name. C# binds calls with no argument to this one and calls with a
	/// bool to the next, so a subclass must override each one separately.
	/// </summary>
	public virtual void DisplayMenuMysteryCard()
	{
		throw new NotImplementedException("IMenuManger: DisplayMenuMysteryCard Not Implemented");;	
	}
	
	public virtual void DisplayMenuMysteryCard(bool gotSanta)
	{
		throw new NotImplementedException("IMenuManger: DisplayMenuMysteryCard Not Implemented");;	
	}
	
	public virtual void DisplayMenuMysteryCardPopup(bool hide)
	{
		throw new NotImplementedException("IMenuManger: DisplayMenuMysteryCardPopup Not Implemented");;	
	}
	/// <summary>
	/// Takes a Tokens.TokenType value; the base body throws without using it.
	/// </summary>
	public virtual void DisplayMenuCardCharacterUnlock(Tokens.TokenType UnlockedCharacterType)
	{
		throw new NotImplementedException("IMenuManger: DisplayMenuCardCharacterUnlock Not Implemented");;	
	}
}
