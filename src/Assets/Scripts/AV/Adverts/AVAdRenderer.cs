/*
 * Shows a house advert's image on this object's renderer and passes taps on to that advert. Start
 * hooks Click onto a tk2d click item. Each OnEnable takes an ad for slotName from
 * AVHouseAdManager, asks again if it is null or links to this app's own id, then hands it to
 * SetAdvert. SetAdvert fires HideInactive when there is no active ad.
 */
using UnityEngine;
using System;

public class AVAdRenderer : MonoBehaviour {
    public string defaultLocationAndroid;
    public string defaultLocationAmazon;
    public string defaultLocationWP8;
    public string defaultLocationW8;
    public string defaultLocationWeb;
    public string defaultLocationIos;
    public string slotName;
    public Texture webDefault;
    public Texture WP8Default;
    private AVHouseAd advert;
    public tk2dUIItem clickItem;
    public Action HideInactive;
	// Use this for initialization
	void Start () {
        if(clickItem == null)
        {
            GetComponent<tk2dUIItem>().OnClick += Click;
        }
        else
        {
            clickItem.OnClick += Click;
        }
	}
	
	void OnEnable(){
        string appId = "com.torriro.carrunner"; 
        Debug.Log(slotName);
        AVHouseAd ad = AVHouseAdManager.Instance.GetAdFromSlot(slotName);
        // A null ad, or one whose adURL is this app's own id, is replaced by another request for
        // the same slot.
        if(ad == null || ad.adURL.Equals(appId))
        {
            ad = AVHouseAdManager.Instance.GetAdFromSlot(slotName);
        }

        SetAdvert(ad);

        if (ad != null) { 
            if(ad.adURL.Equals(appId)){
                ad = AVHouseAdManager.Instance.GetAdFromSlot(slotName);
            }
            SetAdvert(ad);	
        }

        if(advert == null)
        {
            if (HideInactive != null)
            {
                HideInactive();
            }
        }
	}

	internal void SetAdvert(AVHouseAd advert){
		this.advert = advert;
        if(advert == null || !advert.active)
        {
            if(HideInactive != null)
            {
                HideInactive();
            }
        }

        if (advert != null && advert.image != null) {
            GetComponent<Renderer>().material.mainTexture = advert.image;
		}
	}

    public void Click()
    {
        Debug.Log("ad click !" + advert);
        if (advert != null)
        {
            advert.AdvertPressed();
        }
    }
}
