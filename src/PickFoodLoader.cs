/*
 * Fills one food card from the item data and sells the food either for coins or for a finished
 * rewarded video. Start sets the sprite, price and hunger gain and sets the free-video button's
 * state. Buy checks and charges coins, while the video path ends in GetFood, which grants the item
 * without charging. Both paths spawn the BuyOne effect under this object; the video path does so
 * after two seconds.
 */
using UnityEngine;
using DAL;
using UnityEngine.Advertisements;

public class PickFoodLoader : MonoBehaviour
{
    public GameObject BuyOne;
    public string _FoodItemId = string.Empty;
    public UILabel _UILabel_CostCoins;
    public string _UILabel_CostCoins_Str = "Sprite - CostCoinsNumber/Label - CostCoinsNumber";
    public UILabel _UILabel_AddEatingDegree;
    public string _UILabel_AddEatingDegree_Str = "Sprite - AddEatingDegree/Label - AddEatingDegree";
    public UISprite _UISprite_Food;
    public string _StatusId_Hunger = "S_hunger";
    public int _UpdateFrameCount = 10;

    void Start()
    {

        DALPetExp.Load();
        

        DALPetItem foodItem = DALPetItem.GetObjById(_FoodItemId);

        if (foodItem == null)
        {
            GLConsole.Log("PickFoodLoader:Start:Not Foud Item Id : " + _FoodItemId);
            return;
        }

        _UISprite_Food.spriteName = foodItem.GetResourceId();

        if (_UILabel_CostCoins == null)   {
            // The price label is searched under the parent, not under this object, using the path
            // in _UILabel_CostCoins_Str.
            Transform t = transform.parent.Find(_UILabel_CostCoins_Str);
            if (t != null)
            {
                _UILabel_CostCoins = t.GetComponent<UILabel>();
            }
        }

        _UILabel_CostCoins.text = foodItem.UnlockCoins.ToString();


        if ( _UILabel_AddEatingDegree == null){
            Transform t = transform.parent.Find(_UILabel_AddEatingDegree_Str);
            if (t!=null)
            {
                _UILabel_AddEatingDegree = t.GetComponent<UILabel>();
            }
        }

        double addEatVal = 0.0d;

        DALEvent eventFeed = DALEvent.E_EatItem(_FoodItemId);
        if (eventFeed != null)
        {
            try
            {

                // An eat event with no hunger entry throws here and the exception is swallowed, so
                // the label then shows "+0%".
                addEatVal = eventFeed.StatusEffectDict[_StatusId_Hunger];
            }
            catch
            {

            }


        }

        // A plus sign is added to a value of 0 or more; a negative value keeps its own minus sign.
        _UILabel_AddEatingDegree.text = (addEatVal >= 0.0d ? "+" : "")+ addEatVal.ToString()+ "%" ;

        if ( BuyOne == null) {
            // The effect prefab is loaded from a Resources asset named BuyOne only when none was
            // assigned.
            BuyOne = (GameObject)Resources.Load("BuyOne");
        }


        VedioButtonIsCanUse();
    }

    void VedioButtonIsCanUse () {
        // The "Hide" overlay covers the free button while no rewarded video is ready and is
        // removed once one is ready.
        if (transform.Find ("ButtonGetFree")) {
            if(Advertisement.IsReady("rewardedVideoZone")) {
                transform.Find ("ButtonGetFree").Find ("Hide").gameObject.SetActive(false);
            } else {
                transform.Find ("ButtonGetFree").Find ("Hide").gameObject.SetActive(true);
            }
        }
    }



    public void Buy()
    {
        
        DALPetExp.Load();
        DALPetItem foodItem = DALPetItem.GetObjById(_FoodItemId);

        if (foodItem == null)
        {
            GLConsole.Log("PickFoodLoader:Buy:Not Foud Item Id : " + _FoodItemId);
            return;
        }

        // Example: with 50 coins, a 30-coin item is bought and leaves 20; a 60-coin item only logs
        // and changes nothing.
        if (DALPetExp.GetCoinCount() < foodItem.UnlockCoins)
        {
            OnNotEnoughConis();
            return;
        }

        GameObject tmpBuyOne = GameObject.Instantiate(BuyOne);
        tmpBuyOne.transform.parent = transform;
        // The effect is placed 290 units above this object's origin, at unit scale.
        tmpBuyOne.transform.localPosition = new Vector3(0, 290, 0);
        tmpBuyOne.transform.localScale = new Vector3(1, 1, 1);

        foodItem.Buy();
        
        Debug.Log("Buy");

        print (DALPetExp.GetCoinCount ());
        // Coins are taken off after foodItem.Buy, using the same UnlockCoins value that was checked
        // above.
        DALPetExp.SubCoin(foodItem.UnlockCoins);
        print (DALPetExp.GetCoinCount ());

       
        OnBought();
    }

    public void FreeVedioGet () {
        // If no video is ready, nothing happens and no callback runs.
        if (Advertisement.IsReady("rewardedVideoZone")) {
            ShowOptions options = new ShowOptions {
                resultCallback = FinshWatchVedio
            };
            Advertisement.Show("rewardedVideoZone", options);
        }
    }

    void GetFood () {
        DALPetItem foodItem = DALPetItem.GetObjById(_FoodItemId);

        if (foodItem == null)
        {
            GLConsole.Log("PickFoodLoader:Buy:Not Foud Item Id : " + _FoodItemId);
            return;
        }

        // The effect appears two seconds later through Invoke, while the item is granted at once
        // with no coin check or charge.
        Invoke("ShowEffect",2);

        foodItem.Buy();

        Debug.Log("Buy");

        OnBought();

        VedioButtonIsCanUse ();
        // The button state is checked now and again five seconds later, so it updates if a new
        // video has become ready by then.
        Invoke("VedioButtonIsCanUse", 5.0f);
    }

    void ShowEffect () {
        GameObject tmpBuyOne = GameObject.Instantiate(BuyOne);
        tmpBuyOne.transform.parent = transform;
        tmpBuyOne.transform.localPosition = new Vector3(0, 290, 0);
        tmpBuyOne.transform.localScale = new Vector3(1, 1, 1);
    }

    public void FinshWatchVedio (ShowResult result) {
        switch (result) {
        // Only a finished video grants the food; skipped or failed views just log.
        case ShowResult.Finished:
            Debug.Log("The ad was successfully shown.");
            GetFood ();
            break;
        case ShowResult.Skipped:
            Debug.Log("The ad was skipped before reaching the end.");
            break;
        case ShowResult.Failed:
            Debug.LogError("The ad failed to be shown.");
            break;
        }
    } 

    void OnNotEnoughConis()
    {
        print("not engouth coins to buy " + _FoodItemId);
    }

    void OnBought()
    {
        print("bought " + _FoodItemId);
    }
}
