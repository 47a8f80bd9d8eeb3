/*
 * Loads the saved game scene, or DefaultSceneName when none is saved, behind a progress bar, and
 * tries to show one interstitial ad during the load. The bar creeps toward the real load progress,
 * then fills to 1 before the scene may activate.
 */
using UnityEngine;
using System.Collections;
using DAL;

using UnityEngine.SceneManagement;

public class LoadingGameScene : MonoBehaviour {
    private string WillLoadSceneName;
    public UISlider mLoadingProgressBar;
    public string DefaultSceneName = "LivingRoom_Scene";
    private AsyncOperation async;
    public int fps = 1;
    private AsyncOperation op;
    
    void Awake(){
        if (!GoogleMobileAd.IsInited) {
            GoogleMobileAd.Init();
        }
    }

    
	// Use this for initialization
	void Start () {
        if (string.IsNullOrEmpty(DALPetInfo.GetCurrentSence()))
        {
            WillLoadSceneName = DefaultSceneName;
        }
        else
        {
            WillLoadSceneName = DALPetInfo.GetCurrentSence();
        }


        StartCoroutine(StartLoading(WillLoadSceneName));


        GoogleMobileAd.StartInterstitialAd();
        GoogleMobileAd.LoadInterstitialAd();
    }

    void ShowAds()
    {
        // The shared flag is cleared only when the ad is actually shown, so later calls return
        // here.
        if (!Commondata.is_loadingads_show) {
            return;
        }
        if (GoogleMobileAd.IsInterstitialReady)
        {
            Commondata.is_loadingads_show = false;
            GoogleMobileAd.ShowInterstitialAd();
        }
    }

    IEnumerator StartLoading(string scene)
    {
       op = SceneManager.LoadSceneAsync(scene);

        float displayProgress = 0.0f;
        float toProgress = 0.0f;
        op.allowSceneActivation = false;
       
        // While activation is held off, Unity's load progress stops at 0.9, so this loop ends
        // there and the next loop fills the rest.
        while (op.progress < 0.9f)
        {
            toProgress = op.progress;
            while (displayProgress<toProgress)
            {
                // Steps of 0.01, one per frame end, mean a full bar takes at least about 100
                // frames even when loading is instant.
                displayProgress += 0.01f;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForEndOfFrame();
            }
            if (op.progress>0.3f) {
                ShowAds();
            }
            yield return null;
        }
        toProgress = 1.0f;
        while (displayProgress < toProgress)
        {
            displayProgress += 0.01f;
            SetLoadingPercentage(displayProgress);
            yield return new WaitForEndOfFrame();
        }

        


        op.allowSceneActivation = true;

    }

    void SetLoadingPercentage(float displayProgress)
    {
        mLoadingProgressBar.value = displayProgress;
    }

   
}
