using System.Collections;
using UnityEngine;

// One mission's tab on the mission menus: what to do, how far along, its stars and the skip button with its price.
public class MissionTabObject : MonoBehaviour
{
    private const float SLIDE_TIME = 0.4f;
    private const float SLIDE_OFFSET = 10f;

    public tk2dUIItem SkipMissionButton;
    public tk2dTextMesh Description;
    public tk2dTextMesh Progress;
    public tk2dTextMesh Stars;
    public tk2dTextMesh SkipPrice;

    public bool IsAnimating { get; private set; }

    public void UpdateWithMission(Mission mission, bool showSkip)
    {
        Description.text = Mission.GenerateDescriptionFromMission(mission);
        Progress.text = ((int)Mathf.Min(mission.Progress, mission.Goal)).ToString("N0") + "/" + mission.Goal.ToString("N0");
        Stars.text = new string('*', mission.Stars);
        SkipPrice.text = (mission.Stars * GameConstants.PricePerMissionStar).ToString("N0");
        SkipMissionButton.gameObject.SetActive(showSkip && mission.Progress < mission.Goal);
    }

    // Slides the finished mission out and the new one in.
    public void AnimateComplete(Mission newMission)
    {
        StartCoroutine(AnimatedComplete(newMission));
    }

    private IEnumerator AnimatedComplete(Mission newMission)
    {
        IsAnimating = true;
        Vector3 home = transform.localPosition;
        AVUtility.TweenPositionEaseInOut(gameObject, SLIDE_TIME, home + Vector3.left * SLIDE_OFFSET);
        yield return new WaitForSeconds(SLIDE_TIME);
        UpdateWithMission(newMission, true);
        AVUtility.TweenPositionEaseInOut(gameObject, SLIDE_TIME, home);
        yield return new WaitForSeconds(SLIDE_TIME);
        IsAnimating = false;
    }
}
