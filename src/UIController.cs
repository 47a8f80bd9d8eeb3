/*
 * Helpers for UI events: one flips an object's active state, and the other activates it only if it
 * is inactive.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
    void Start()
    {
    }

    public void SetEnableOrDisable(GameObject UIObject)
    {
        UIObject.SetActive(!UIObject.activeSelf);
    }

     public void SetEnable(GameObject UIObject)
    {
        if (!UIObject.activeSelf)
        {
            UIObject.SetActive(true);
        }
    }
}
