/*
 * Activates the required UIRoot's object on Awake and pins its manual height.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
public class NGUIResolutionManager : MonoBehaviour
{
	private void Awake()
	{
		UIRoot uiRoot = base.GetComponent<UIRoot>();
		uiRoot.gameObject.SetActive(true);
		uiRoot.manualHeight = 1133;
	}
}
