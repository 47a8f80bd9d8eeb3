/*
 * Lays out one full-width food page in a horizontal scroll view and shows a lock overlay when the
 * item named like this object needs a higher pet level. Each page keeps a list of all pages. When
 * the panel width stops matching the wrap item size, the page that notices resets the scroll and
 * lays out every page again.
 */
using UnityEngine;
using DAL;

public class LockFoodUI : MonoBehaviour {
    public GameObject LockedUI;
    public UI2DSprite Background;
    public int index;

    UIPanel ScrollPanel;
    UIWrapContent WrapContent;

    LockFoodUI[] LockFoodUIs;

	// Use this for initialization
	void Start () {
        if (LockedUI == null) {
            LockedUI = transform.Find("Locked").gameObject;
        }

        // The item is looked up by this GameObject's name; the overlay shows only when its unlock
        // level is strictly above the current level.
        LockedUI.SetActive(DALItemType.GetObjById(name).UnlockLevel > DALPetExp.GetCurrentLevel() ? true : false);

        LockedUI.transform.Find("1-Sprite-greenBG/2-Sprite-transparentBG/Label").GetComponent<UILabel>().text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("UnlockLevel{0}"), DALItemType.GetObjById(name).UnlockLevel.ToString());
        print (DALItemType.GetObjById (name).ItemTypeId + " unlock level" + DALItemType.GetObjById (name).UnlockLevel);

        if (Background == null)
        {
            Background = transform.Find("UISlicedSprite_Background").GetComponent<UI2DSprite>();
        }
        if (ScrollPanel == null)
        {
            ScrollPanel = GameObject.Find("Scroll View").GetComponent<UIPanel>();
        }
        if (WrapContent == null)
        {
            WrapContent = FindObjectOfType<UIWrapContent>();

        }

        LockFoodUIs = FindObjectsOfType<LockFoodUI>();

        SetPixelPerfect();
    }
    
    
    //计算该挂件 大小并且调整位置
    void SetPixelPerfect()
    {
        WrapContent.itemSize = (int)ScrollPanel.width;
        Background.SetDimensions((int)ScrollPanel.width, (int)ScrollPanel.height);
        LockedUI.GetComponent<UI2DSprite>().SetDimensions((int )ScrollPanel.width , (int)ScrollPanel.height);
        // Pages sit side by side: with a 720-wide panel, index 2 is placed at x 1440.
        transform.localPosition = new Vector3((float)index * (int)ScrollPanel.width, 0, 0);

        foreach (UISprite s in FindObjectsOfType<UISprite>())
        {
            s.ResetAnchors();
        }
       
    }

   



    // Update is called once per frame
    void Update () {
        // The first page to run this in a frame re-lays out every page and sets itemSize to the
        // width, so the other pages then see matching values.
        if (WrapContent.itemSize != (int)ScrollPanel.width)
        {
            ScrollPanel.transform.localPosition = new Vector3(0, 0, 0);
            ScrollPanel.clipOffset = new Vector2(0, 0);
            foreach (LockFoodUI page in LockFoodUIs)
            {
                page.SetPixelPerfect();
            }
        }
    }
}
