/*
 * Shows the new best score with a 3D preview of the character and bike used on the last run, then
 * brings the music back. Show destroys any preview left from an earlier showing and loads the
 * run's character and bike assets when they are not loaded. It then instantiates them with the
 * bike parented under the character and starts two coroutines. ScaleForward grows and slides the
 * preview into place, and FadeInMusic restores the music after the high-score sting. A tap or the
 * back button goes to the death menu.
 */
using System.Collections;
using UnityEngine;



public class MenuHighScore : IMenu
{
    public tk2dUIItem TapToContinue;
    public tk2dTextMesh HighScore;
    private Vector3 InitialPlayerPos;

    private GameObject m_PlayerObject;
    private GameObject m_PlayerBikeObject;

    public BMXCharaceBikeManager CharacterBikeManager;

    public GameObject CharacterHolder;

    #region Unity/Override
    // Use this for initialization
    void Start ()
    {
        TapToContinue.OnClick += TapToContinueOnClick;
    }

    void TapToContinueOnClick()
    {
        NMenuManager.Manager.OnDeathMenuShow(false);
    }

    public override void OnBackButtonPressed()
    {
        TapToContinueOnClick();
    }

    public override void Show()
    {  base.Show();

        if (m_PlayerObject != null)
        {
            Destroy(m_PlayerObject);
        }
        if (m_PlayerBikeObject != null)
        {
            Destroy(m_PlayerBikeObject);
        }
        CharacterBikeManager.ClearCharacters();

        // Loads the asset first if it is not yet loaded, then instantiates its ObjectData in
        // either branch.
        if (CharacterBikeManager.GetCharacter(GameData.CharacterUsedOnRun, GameData.CharacterCostumeUsedOnRun).IsLoaded())
        {
            m_PlayerObject = (GameObject)Instantiate(CharacterBikeManager.GetCharacter(GameData.CharacterUsedOnRun, GameData.CharacterCostumeUsedOnRun).ObjectData);
        }
        else
        {
            CharacterBikeManager.GetCharacter(GameData.CharacterUsedOnRun, GameData.CharacterCostumeUsedOnRun).Load();
            m_PlayerObject = (GameObject)Instantiate(CharacterBikeManager.GetCharacter(GameData.CharacterUsedOnRun, GameData.CharacterCostumeUsedOnRun).ObjectData);
        }
        if (CharacterBikeManager.GetBike(GameData.BikeUsedOnRun, GameData.BikeCostumeUsedOnRun).IsLoaded())
        {
            m_PlayerBikeObject = (GameObject)Instantiate(CharacterBikeManager.GetBike(GameData.BikeUsedOnRun, GameData.BikeCostumeUsedOnRun).ObjectData);
        }
        else
        {
            CharacterBikeManager.GetBike(GameData.BikeUsedOnRun, GameData.BikeCostumeUsedOnRun).Load();
            m_PlayerBikeObject = (GameObject)Instantiate(CharacterBikeManager.GetBike(GameData.BikeUsedOnRun, GameData.BikeCostumeUsedOnRun).ObjectData);
        }


        m_PlayerObject.transform.parent = CharacterHolder.transform;
        // The bike is a child of the character, so the rotation, scale and slide applied to the
        // character move both together.
        m_PlayerBikeObject.transform.parent = m_PlayerObject.transform;
        m_PlayerObject.transform.localPosition = Vector3.zero;
        m_PlayerBikeObject.transform.localPosition = Vector3.zero;
        m_PlayerObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 31.3f, 0));

        // Recursively sets layer 9 on the character and everything under it, bike included.
        MoveToLayer(m_PlayerObject.transform, 9);

        HighScore.text = GameData.BestScore + string.Empty;

        // The preview starts at 0.08 scale and one unit to the left, and ScaleForward then lerps
        // it toward the origin and a scale of 0.7.
        m_PlayerObject.transform.localScale = new Vector3(.08f, .08f, .08f);
        InitialPlayerPos = m_PlayerObject.transform.localPosition;
        m_PlayerObject.transform.localPosition += Vector3.left;

        StartCoroutine(ScaleForward());

        GameAudioController.PlayHighScoreSting();

        //Fading in the music to make up for the high score music fading.
        StartCoroutine(FadeInMusic());
    }

    #endregion
    /// <summary>
    /// Counts 2 seconds of unpaused time. If music is not muted, it then resumes the music at
    /// volume 0 and adds deltaTime/2 each unpaused frame, so the volume reaches 1 after about 2
    /// more seconds. If the menu goes inactive during the wait, it stops without changing the
    /// music. If the menu goes inactive during the fade, it sets the volume to 1 first.
    /// </summary>
    IEnumerator FadeInMusic()
    {
        float timeToWait = 2f;
        float t = 0;
        while (t < timeToWait)
        {
            if (GameData.GameState != GameState.Pause)
            {
                t += Time.deltaTime;
            }
            if (!isActiveAndEnabled) yield break;
            yield return new WaitForEndOfFrame();
        }

        float vol = 0;
        if (isActiveAndEnabled)
        {
            if (!AudioManager.MusicMuted)
            {
                GameAudioController.ResumeMusic();
                GameAudioController.SetVolume(0f);
            }
            else
            {
                // When music is muted, starting vol at 1 skips the fade loop, so the volume is not
                // touched.
                vol = 1f;
            }

            while (vol < 1f)
            {
                if (GameData.GameState != GameState.Pause)
                {
                    vol += Time.deltaTime / 2f;
                }
                
                if (!isActiveAndEnabled)
                {
                    GameAudioController.SetVolume(1f);
                    yield break;
                }
                GameAudioController.SetVolume(vol);
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Each frame moves the position and scale a fraction of the remaining distance toward their
    /// targets. Since the scale approaches 0.7, the x &lt; 1 check stays true, so the loop ends
    /// only when the preview is gone or the coroutine stops.
    /// </summary>
    IEnumerator ScaleForward()
    {
        while (m_PlayerObject != null && m_PlayerObject.transform.localScale.x < 1f)
        {
            m_PlayerObject.transform.localPosition = Vector3.Lerp(m_PlayerObject.transform.localPosition, Vector3.zero, Time.deltaTime * 1.2f);
            m_PlayerObject.transform.localScale = Vector3.Lerp(m_PlayerObject.transform.localScale, Vector3.one * 0.7f, Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
    }


    void MoveToLayer(Transform root, int layer)
    {
        root.gameObject.layer = layer;

        foreach (Transform child in root)
            MoveToLayer(child, layer);
    }
}
