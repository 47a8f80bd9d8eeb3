/*
 * Shows the level-up track, snaps it to the pet's level and, after a fresh level-up, moves the pet
 * marker one item forward. Start reads the level once into CurrentLevel. The centering coroutine
 * and the first-frame animation both use it to find items named "LevelupunlockItems - N", where N
 * is at least 1. Clicking any child button loads the rewards scene, and so does a call to
 * TweenMoveEnd.
 */
using UnityEngine;
using System.Collections;
using DAL;
using UnityEngine.SceneManagement;

public class LevelUp_UIController : MonoBehaviour {

    public GameObject PersonMove;
    private int CurrentLevel;
    public UILabel min_label;
    public GameObject _upgrade_spund;
    /// <summary>
    /// Lets Update run LevelUpAni exactly once, on the first frame after Start.
    /// </summary>
    private bool is_load = true;
    private string LevelUpSceneName ="Scene_LevelUpRewards";

	void Start () {
		
        CurrentLevel = DALPetExp.GetCurrentLevel ();

        StartCoroutine(CenterCurrentLevel()); //center at current level
	

        //register click button event
        foreach (Transform t in transform)
        {
            // Only direct children that carry a UIButton get the click handler; deeper descendants
            // are not visited.
            if (t.GetComponent<UIButton> () != null)
            {
                UIEventListener.Get(t.gameObject).onClick =  ClickButton;
            }
            
        }
        
    }

    void Update() {
        if (is_load) {
            is_load = false;
            LevelUpAni ();
        }
    }

    //点击任何按钮 都跳转到下一个场景
    public void ClickButton(GameObject Self)
    {
        SceneManager.LoadScene (LevelUpSceneName);
    }

    //center current level
    IEnumerator CenterCurrentLevel () {
        yield return new WaitForSeconds (0.2f);

        UICenterOnChild center = transform.GetComponent<UICenterOnChild>();
        print (CurrentLevel);
        print (center);
        // Example: at level 5 the target is item 5 and the start is item 4; at levels 0 and 1 both
        // resolve to item 1.
        Transform _target = transform.Find("LevelupunlockItems - " + (CurrentLevel < 1 ? 1 : CurrentLevel).ToString());
        Transform _from = transform.Find("LevelupunlockItems - " + (CurrentLevel - 1 < 1 ? 1 : CurrentLevel - 1).ToString());
        if (center!=null &&  _target.transform != null)
        {
            // A strength of 1000 makes the centering jump almost at once; a second later it drops
            // to 8, so later drags settle slowly.
            center.springStrength = 1000;
            // After a fresh level-up the view stays on the previous item, where LevelUpAni places
            // the pet before tweening it forward.
            if (UplevelController.NewLevelUp) {
                center.CenterOn (_from);
            } else {
                center.CenterOn (_target);
            }
        }
        // Every level from 1 through CurrentLevel gets the upgraded sprite, a hidden gift icon and
        // min_label's colors.
        for (int i = 1; i <= CurrentLevel; i++)
        {
            Transform t = transform.Find("LevelupunlockItems - " + i);
            if (t != null)
            {
                t.Find("gift - Sprite").gameObject.SetActive(false);
                t.GetComponent<UISprite>().spriteName = "LevelButton-Upgrade";
                t.GetComponent<UIButton>().normalSprite = "LevelButton-Upgrade";
                t.Find("Label").gameObject.GetComponent<UILabel>().effectColor = min_label.effectColor;
                t.Find("Label").gameObject.GetComponent<UILabel>().color = min_label.color;
            }
        }
        yield return new WaitForSeconds(1);
        center.springStrength = 8;

    }

    void LevelUpAni()
    {
        //person move to new level
        Transform _target = transform.Find("LevelupunlockItems - " + (CurrentLevel < 1 ? 1 : CurrentLevel).ToString());
        Transform _from = transform.Find("LevelupunlockItems - " + (CurrentLevel - 1 < 1 ? 1 : CurrentLevel - 1).ToString());
        // At level 1 the from and target items coincide, so the pet's start is lowered by 0.2 to
        // give it a visible step up to the target.
        Vector3 _from_position = _from.position;
        if (CurrentLevel == 1) {
            _from_position = _from_position - new Vector3 (0, 0.2f, 0);
        }
        print (_from);
        if (UplevelController.NewLevelUp)
        {
            // The pet starts 0.2 above the start item, and the tween carries it to 0.2 above the
            // target item, converted into this object's local space.
            PersonMove.transform.position = _from_position + new Vector3(0,0.2f,0);
            TweenPosition _tweenpos = PersonMove.GetComponent<TweenPosition>();
            if (_tweenpos != null) {
                _tweenpos.SetStartToCurrentValue ();
                _tweenpos.to = transform.InverseTransformPoint( _target.transform.position + new Vector3(0,0.2f,0));
                print (_tweenpos.to);
                _tweenpos.Toggle ();
                
            }

            _upgrade_spund.SetActive (true);

        }
        else {
            // Without a fresh level-up the pet is put straight on the current item, with no tween
            // or sound.
            PersonMove.transform.position = _target.position + new Vector3(0,0.2f,0);
        }
        

    }

    /// <summary>
    /// Once called, waits two seconds in WaitToLevelUpReward and then loads the same scene a button
    /// click loads.
    /// </summary>
    public void TweenMoveEnd () {
        StartCoroutine (WaitToLevelUpReward ());
    }

    IEnumerator WaitToLevelUpReward () {
        yield return new WaitForSeconds (2.0f);
        SceneManager.LoadScene (LevelUpSceneName);
    }
  
}
