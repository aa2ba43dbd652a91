using UnityEngine;

public class MenuPause : IMenu
{
    public tk2dUIItem ResumeButton;

    #region Unity/Override
    void Start()
    {
        ResumeButton.OnClick += ResumeButtonOnClick;
    }

    // Showing the menu is what pauses the run; the play menu's resume countdown undoes it.
    public override void Show()
    {
        base.Show();

        GameData.GameState = GameState.Pause;
        GameData.IsPaused = true;
        AudioManager.Manager.StopAll();
        csGranRun.Instance.PauseObstacleAudio(true);
    }

    public override void OnBackButtonPressed()
    {
        ResumeButtonOnClick();
    }

    // A pause ends with its scene: the next scene's run does not start paused.
    void OnDestroy()
    {
        GameData.IsPaused = false;
    }
    #endregion

    void ResumeButtonOnClick()
    {
        NMenuManager.Manager.ResumeGame();
        GameData.IsPaused = false;
    }
}
