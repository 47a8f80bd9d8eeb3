/*
 * Shows the coin count in this label and eases the shown number toward the stored count instead of
 * jumping.
 */
using UnityEngine;
using DAL;

public class NowCoinsCountUpdater : MonoBehaviour
{
    UILabel uiLabelForCoins;
    public float NowCoinsCount;
    public int CurrentShowCoinsCount, TargetCoinsCount;
    // Use this for initialization
    void Start () {
        DALPetExp.Load();
        NowCoinsCount = DALPetExp.GetCoinCount();
        
        uiLabelForCoins = this.GetComponent<UILabel>();
        if (uiLabelForCoins != null)
        {
            uiLabelForCoins.text = DALPetExp.GetCoinCount().ToString("n0");
        }
    }

    void Update () {
        TargetCoinsCount = DALPetExp.GetCoinCount();

        if (TargetCoinsCount != CurrentShowCoinsCount)
        {

            // Each frame closes 20% of the gap: going from 0 to 100 shows 20, 36, 49 and so on,
            // until the rounded value equals the target.
            NowCoinsCount = Mathf.Lerp(NowCoinsCount, TargetCoinsCount, 0.2f);
            CurrentShowCoinsCount = Mathf.RoundToInt(NowCoinsCount);
            uiLabelForCoins.text = CurrentShowCoinsCount.ToString("n0");
        }
      
    }



}
