// Stand-in for a house advert (AVHouseAd): its link, state and image; pressing it opens the link.
using UnityEngine;

public class AVHouseAd
{
    public string adURL = "";
    public bool active;
    public Texture image;

    public void AdvertPressed() { Application.OpenURL(adURL); }
}
