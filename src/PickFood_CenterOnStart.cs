/*
 * After a short delay, centers the scroll view on the page whose name matches the saved current
 * page, then hides _sprite_bg 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;

public class PickFood_CenterOnStart : MonoBehaviour {

    public GameObject _sprite_bg;
    // Use this for initialization
    IEnumerator Start () {
        yield return new WaitForSeconds(.05f);
        Center();
        yield return new WaitForSeconds(.1f);
        _sprite_bg.SetActive(false);
    }
	
    void Center()
    {
        string pageName = DAL.DALPetInfo.CurrentPage;
        UICenterOnClick[] _pages = FindObjectsOfType<UICenterOnClick>();
        foreach (UICenterOnClick _page in _pages)
        {
            if (_page.name == pageName)
            {
                Debug.Log("center on : " + pageName);
                // A strength of 1000 makes the jump almost instant.
                FindObjectOfType<UICenterOnChild>().springStrength = 1000; 
                FindObjectOfType<UICenterOnChild>().CenterOn(_page.transform);
                return;
            }
        }


        // If no page name matches, only a warning is logged, and the background is still hidden.
        Debug.LogWarning("not found Page : "+ pageName);

        return;
    }
}
