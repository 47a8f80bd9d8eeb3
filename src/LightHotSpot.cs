using UnityEngine;

/// <summary>
/// A lamp: a tap switches its light object on or off.
/// </summary>
public class LightHotSpot : MonoBehaviour
{
    public GameObject _Light;

    public void Click()
    {
        _Light.SetActive(!_Light.activeSelf);
    }
}
