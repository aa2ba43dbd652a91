/*
 * Loading screen: Start hides the label and spinners, sizes the background, shrinks the loader
 * panel and launches Load. Load grows the panel with a tween, fills the bar over six seconds and
 * shows the spinners. It then loads the "Demo" scene asynchronously at low background priority
 * while Update keeps the spinners turning.
 */
using System;
using UnityEngine;
using System.Collections;


public class LoadWebGame : MonoBehaviour
{
	public UISprite backgroundTexture;
	public GameObject LoaderParent;
	public UILabel loadingLabel;
	public UISprite loadingRotationSpriteOne;
	public UISprite loadingRotationSpriteTwo;
	public UIFilledSprite loadingBar;
	public ButtonEventHandler Box10Button;

	void Start(){
		NGUITools.SetActive(loadingLabel.gameObject, false);
		NGUITools.SetActive(loadingRotationSpriteOne.gameObject, false);
		NGUITools.SetActive(loadingRotationSpriteTwo.gameObject, false);

		Box10Button.onTouchUpInside += OnBox10Click;
		
		loadingBar.fillAmount = 0;
		DrawingSettings.DetectDimensions();
		// Scaled by width first from a 650x570 base. If that leaves it shorter than the screen, it
		// is rescaled by the height multiplier so it covers the screen vertically.
		backgroundTexture.transform.localScale = new Vector3(650 * DrawingSettings.WidthMultiplier, 570 * DrawingSettings.WidthMultiplier, 1);
		
		if (backgroundTexture.transform.localScale.y < Screen.height)
		{
			backgroundTexture.transform.localScale = new Vector3(650 * DrawingSettings.HeightMultiplier, 570 * DrawingSettings.HeightMultiplier, 1);
		}

		Application.targetFrameRate = 60;

		// Starts almost invisible so the tween in Load can grow it to full size.
		LoaderParent.transform.localScale = new Vector3(0.0001f,0.0001f,0.0001f);

		StartCoroutine(Load()); 
    }
	private void OnBox10Click (object sender, EventArgs e)
	{
	}

	IEnumerator FillLoadingBar (float barLoadingTime){
        
        float timeElapsed = 0;

        while (timeElapsed < barLoadingTime){
            timeElapsed += Time.deltaTime;
            // Fill is the elapsed fraction, so 1.5 s of 6 gives 0.25. The last step can pass 1,
            // and the line after the loop sets it to exactly 1.
            loadingBar.fillAmount = (1f/barLoadingTime) * (timeElapsed);
            yield return new WaitForEndOfFrame();
        }

        loadingBar.fillAmount = 1;
    }
    
	IEnumerator Load(){
        yield return new WaitForSeconds(0.25f);
        AVUtility.TweenScaleEaseInOut(LoaderParent, 0.75f, Vector3.one);
        yield return new WaitForSeconds(0.75f);

        yield return StartCoroutine(FillLoadingBar(6));

		NGUITools.SetActive(loadingLabel.gameObject, true);
		NGUITools.SetActive(loadingRotationSpriteOne.gameObject, true);
		NGUITools.SetActive(loadingRotationSpriteTwo.gameObject, true);

        Application.backgroundLoadingPriority = ThreadPriority.Low;
        AsyncOperation op = Application.LoadLevelAsync("Demo");

        if (op != null)
        {
            while(op.progress < 1)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    void Update ()
    {
        // 300 × 0.02 gives 6 degrees per second, and the second sprite turns the opposite way.
        loadingRotationSpriteOne.transform.Rotate (new Vector3 (0, 0, 1), 300 * Time.deltaTime * .02f);
        loadingRotationSpriteTwo.transform.Rotate (new Vector3 (0, 0, 1), -300 * Time.deltaTime * .02f);
    }
}
