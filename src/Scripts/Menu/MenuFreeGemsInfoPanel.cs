/*
 * Info panel that grants 5 gems once and then closes. Show scales ScaleParent from a quarter of
 * its size up to full over 0.75 seconds, and m_Animating blocks the button during that time. The
 * grant is recorded under the PlayerPrefs key "AwardedSaveMe". After the first claim the button
 * returns early and the panel stays open.
 */
using UnityEngine;
using System;
using System.Collections;


public class MenuFreeGemsInfoPanel : IMenu 
{
    bool m_Animating;
    public GameObject ScaleParent;

    public ButtonEventHandler ButtonGetFreeGems;

	void Start () 
    {
        ButtonGetFreeGems.onTouchUpInside += ButtonGetFreeGemsOnClick;
	}

    void ButtonGetFreeGemsOnClick(object sender, EventArgs e)
    {
        if (m_Animating || PlayerPrefs.GetInt("AwardedSaveMe", 0) != 0) return;

        PlayerPrefs.SetInt("AwardedSaveMe", 1);

        // Adds the gems to PlayerData, mirrors the total to GameData.GemsToSpend and then saves.
        // For example, 20 gems become 25 in both.
        PlayerData.Gems += 5;
        GameData.GemsToSpend = PlayerData.Gems;

        PlayerData.SaveAll();

        GameAudioController.PlayMenuBack();
        StartCoroutine(AnimatedHide(() => 
        {
            NMenuManager.Manager.PopMenu();
        }));
    }

    public override void Show()
    {  base.Show();
        StartCoroutine(AnimatedShow());
    }

    #region Animations
    IEnumerator AnimatedShow()
    {
        m_Animating = true;

        ScaleParent.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        TweenScale scaleTween = TweenScale.Begin(ScaleParent, 0.75f, Vector3.one);
        scaleTween.method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(0.75f);
        m_Animating = false;
    }

    IEnumerator AnimatedHide(Action finishAction)
    {
        m_Animating = true;

        finishAction();
        m_Animating = false;
        yield break;
    }
    #endregion

    void BackButtonOnClick(object sender, EventArgs e)
    {
        ButtonGetFreeGemsOnClick(null, null);
    }
}
