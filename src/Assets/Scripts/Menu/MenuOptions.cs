/*
 * Options menu with sound and music toggles and a sensitivity stepper; each change is written to
 * GameData and PlayerData and saved at once. Start wires the buttons and applies the kept sound
 * and music settings. Show sets the toggles and the sensitivity text from GameData each time the
 * menu opens.
 */
using UnityEngine;

public class MenuOptions : IMenu
{
    private const float SENSITIVITY_STEP = 0.1f;

    public tk2dUIItem BackButton;
    public tk2dUIToggleButton SoundToggle;
    public tk2dUIToggleButton MusicToggle;
    public tk2dUIItem SensitivityDown;
    public tk2dUIItem SensitivityUp;
    public tk2dTextMesh SensitivityText;

    #region Unity/Override
    void Start()
    {
        BackButton.OnClick += BackButtonOnClick;
        SoundToggle.OnToggle += SoundOnToggle;
        MusicToggle.OnToggle += MusicOnToggle;
        SensitivityDown.OnClick += SensitivityDownOnClick;
        SensitivityUp.OnClick += SensitivityUpOnClick;

        // The sound and the music start as they were kept.
        AudioManager.SFXMuted = PlayerData.Sound == 0;
        SetMusicVolume(PlayerData.Music);
    }

    public override void Show()
    {
        base.Show();

        SoundToggle.SetOn(GameData.OptionSoundVolume > 0);
        MusicToggle.SetOn(GameData.OptionMusicVolume > 0);
        ShowSensitivity();
    }

    /// <summary>
    /// The device back button behaves like the on-screen back button, playing its sound and popping
    /// this menu.
    /// </summary>
    public override void OnBackButtonPressed()
    {
        BackButtonOnClick();
    }
    #endregion

    void BackButtonOnClick()
    {
        GameAudioController.PlayMenuBack();
        NMenuManager.Manager.PopMenu();
    }

    void SoundOnToggle(tk2dUIToggleButton toggle)
    {
        // Stored as 1 or 0, so a toggle shows on whenever its kept value is above 0.
        GameData.OptionSoundVolume = PlayerData.Sound = toggle.IsOn ? 1 : 0;
        AudioManager.SFXMuted = !toggle.IsOn;
        PlayerData.SaveAll();
    }

    void MusicOnToggle(tk2dUIToggleButton toggle)
    {
        GameData.OptionMusicVolume = PlayerData.Music = toggle.IsOn ? 1 : 0;
        SetMusicVolume(GameData.OptionMusicVolume);
        PlayerData.SaveAll();
    }

    // SetVolume leaves muted music alone, so the mute is lifted first.
    void SetMusicVolume(float volume)
    {
        AudioManager.MusicMuted = false;
        GameAudioController.SetVolume(volume);
        AudioManager.MusicMuted = volume == 0;
    }

    void SensitivityDownOnClick()
    {
        SetSensitivity(GameData.OptionSensitivity - SENSITIVITY_STEP);
    }

    void SensitivityUpOnClick()
    {
        SetSensitivity(GameData.OptionSensitivity + SENSITIVITY_STEP);
    }

    void SetSensitivity(float sensitivity)
    {
        // Each step is 0.1, and the result never goes below SensitivityLowest or above 1; at 1.0
        // the up button leaves it at 1.
        GameData.OptionSensitivity = PlayerData.Sensitivity = Mathf.Clamp(sensitivity, GameConstants.SensitivityLowest, 1f);
        PlayerData.SaveAll();
        ShowSensitivity();
    }

    void ShowSensitivity()
    {
        // Rounding hides float drift from repeated steps, so 0.7000001 shows as 70%.
        SensitivityText.text = AVUtility.RoundFloatToInt(GameData.OptionSensitivity * 100) + "%";
    }
}
