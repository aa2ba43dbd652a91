/*
 * Each frame, sets holder's local y to the advert height converted from screen pixels into a
 * viewport fraction through cam.
 */
using UnityEngine;

[System.Serializable]
public class AdAdjuster : MonoBehaviour {

    public GameObject holder;
    public Camera cam;
	
	// Update is called once per frame
	void Update () {
        holder.transform.localPosition = new Vector3(0, cam.ScreenToViewportPoint(new Vector3(0, AVAdMobManager.Instance.GetAdvertHeight(), 0)).y, 0);

    }
}
