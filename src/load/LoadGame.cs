/*
 * Runs the loading screen. Start caps the frame rate at 60, begins loading the main scene
 * asynchronously, and starts purchase-price, advert, analytics and push-notification setup. Update
 * maps load progress onto the loading bar's clip width. Load runs synchronously up to its first
 * yield, so op is assigned before the first Update reads it.
 */
using UnityEngine;
using System.Collections;

public class LoadGame : MonoBehaviour {
    public tk2dClippedSprite loadingBar;
    public tk2dTextMesh loadingText;
    private AsyncOperation op;

    string[] text = new string[]   {
			"Find special prizes inside of Gift Boxes!", 
			"You can buy Gift Boxes in the shop!",
			"Collect coins to start a coin bonus!", "Collect a word each day for bonuses!", "Increase your multiplier by completing missions!", 
			"Watch a free video to earn coins!", "Become top dog and beat your friends high score!",
			 "Collect a Magnet to attract lots of coins!", "Collect a X2 to double your score multiplier!", "Collect a Spring to double jump high!",
			 "Use the Coin Boost to earn more coins each run!","Use a Head Start to boost through the city!",
			 "Use a Shield to become invincible!", "Double tap to activate your Rainbow Shield!",
			 "Unlock new puppy and kitten friends!", "Collect special items to unlock new pets!", "Collect carrots to unlock the Rabbit!", 
			 "Collect bones to unlock the Husky!", "Ginger says that cats rule and dogs drool!", "Labrador says that cats smell of fish!",}
        ;

    void Start() {
        // This makes the progress bar more smooth
        Application.targetFrameRate = 60;
        StartCoroutine(Load());
        AVInAppUnity.Instance.RequestPurchasePrices();
        AVHouseAdManager.Instance.GetXMLFromServer(true);
        AVAdMobManager.Instance.CreateAdMobInterstitials();
        GoogleAnalytics.Instance.ToString(); //Force init

        AVAdMobVideoManager videoManager = AVAdMobVideoManager.Instance;
        DalvaTra.AVPushNotificationManager.Instance.Initialize();
    }

    /// <summary>
    /// True when the page URL contains a fixed host string; Application.absoluteURL holds a web
    /// page URL only on web builds.
    /// </summary>
    bool DetectSiteLock() {
        // Checks whether the page URL contains the expected host.
        return Application.absoluteURL.Contains("gamesite.example");
    }

    IEnumerator Load() {
        // High background priority makes the scene load faster at the cost of frame rate on the
        // loading screen.
        Application.backgroundLoadingPriority = ThreadPriority.High;
        op = Application.LoadLevelAsync("main");
        yield return op;
    }

    void Update() {
        // The clip width is half the load progress, so progress 0.9 shows 0.45 of the bar.
        loadingBar.ClipRect = new Rect(0, 0, op.progress / 2f, 1);
    }
}
