using UnityEngine;

// Where the camera stands and how it is turned (Euler angles) for a menu or cutscene view.
[System.Serializable]
public class CutsceneCameraTransform
{
    public Vector3 CamPosition;
    public Vector3 CamRotation;

    // In front of the rider at the start tile, looking back at them.
    public static readonly CutsceneCameraTransform AGR2_MAINMENU = new CutsceneCameraTransform { CamPosition = new Vector3(1.6f, 1.3f, -2.4f), CamRotation = new Vector3(9f, 205f, 0f) };

    // The first play's wider view, from the rider's other side.
    public static readonly CutsceneCameraTransform MAIN_MENU_FIRST_PLAY = new CutsceneCameraTransform { CamPosition = new Vector3(-2.2f, 1.6f, -2f), CamRotation = new Vector3(12f, 150f, 0f) };
}
