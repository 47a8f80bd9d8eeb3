/*
 * Offers a button that refills a pet's sleep value. It uses a rewarded Unity Ads video when one is
 * ready and otherwise charges 50 coins. Start shows the component's object only when sleep is at
 * most 66, and picks the ad or coin option from ad readiness at that moment. A refill plays a
 * particle effect, wakes the animation controller and adds 100 to sleep. It then hides the object
 * only if the value reports almost full.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using DAL;

public class FullSleepValue : MonoBehaviour
{
    public ParticleSystem _sleep_full;
    public GameObject _obj_coin;
    public GameObject _obj_ads;
	void Start ()
    {
        // The threshold is inclusive: a sleep value of 66 shows the button, while 66.5 hides it.
        if (DALPetStatus.GetStatusObj_Sleep().GetValue() <= 66f)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }

        if (Advertisement.IsReady("rewardedVideoZone"))
        {
            if (_obj_ads)
            {
                _obj_ads.SetActive(true);
            }
            if (_obj_coin)
            {
                _obj_coin.SetActive(false);
            }
        }
        else
        {
            if (_obj_ads)
            {
                _obj_ads.SetActive(false);
            }
            if (_obj_coin)
            {
                _obj_coin.SetActive(true);
            }
        }
	}

    public void ButtonFullSleepValue()
    {
        // The choice follows whichever option Start made visible, not current ad readiness, and
        // _obj_ads must be assigned at this point.
        if (_obj_ads.activeSelf)
            AdsFullSleep();
        else
        CoinFullSleep();
    }

    void CoinFullSleep()
    {
        // With fewer than 50 coins the method returns with no refill and no charge.
        if (DALPetExp.GetCoinCount() < 50)
        {
            return;
        }
        DALPetExp.AddCoin(-50);
        FullSleepResult();
    }

    void AdsFullSleep()
    {
        ShowVideo();
    }

    void FullSleepResult()
    {
        _sleep_full.gameObject.SetActive(true);
        _sleep_full.Play();
        FindObjectOfType<GLAniController>().ToAwake();
        
        DALPetStatus.GetStatusObj_Sleep().AddValue(100);
                
		if (DALPetStatus.GetStatusObj_Sleep().IsAlmostFull())
		{
            gameObject.SetActive(false);
		}
		else
		{
            gameObject.SetActive(true);
		}
    }

    /// <summary>
    /// /////////////////////////////// ads
    /// </summary>
    public void ShowVideo()
    {
        // If the ad is no longer ready since Start, nothing is shown and no refill happens.
        if (Advertisement.IsReady("rewardedVideoZone"))
        {
            var options = new ShowOptions { resultCallback = FinshWatchVedio };
            Advertisement.Show("rewardedVideoZone", options);
        }
    }

    public void FinshWatchVedio(ShowResult result)
    {
        // Finished, skipped and failed results all grant the refill; only the log message differs.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                FullSleepResult();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                FullSleepResult();
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                FullSleepResult();
                break;
        }
    }
}
