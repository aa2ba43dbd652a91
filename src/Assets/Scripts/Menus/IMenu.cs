/*
 * Base component for menus. Show and Hide switch the Panel object on and off, and IsPanelShowing
 * reads Panel's own active flag. Subclasses override these virtual hooks.
 */
using UnityEngine;

public class IMenu : MonoBehaviour
{
	protected const float TWEEN_POSITION_TIME = 0.4f;
	protected const float TWEEN_SCALE_TIME = 0.35f;
	
	public bool RequiresAudioFilter;
	public bool RequiresShadowBackground;
	public bool RequiresPaintSplat;

	public int IPadCurrentCoinsOffset = 0;

	public GameObject Panel;

	public bool ShouldPlayMusic = true;
	
	public virtual void Show()
    {
		Panel.SetActive(true);
    }

	public virtual void Hide()
    {
		Panel.SetActive(false);
    }

	public virtual void OnBackButtonPressed()
	{
		// PopMenu runs before the warning, so menus without their own override still reach the
		// manager.
		NMenuManager.Manager.PopMenu();
		Debug.LogWarning("IMenu: OnBackButtonPressed Not Implemented!!!");
	}

	public virtual void StartCameraTransition()
	{
	}	
	
	public bool IsPanelShowing()
	{
		return Panel.activeSelf;	
	}
}
