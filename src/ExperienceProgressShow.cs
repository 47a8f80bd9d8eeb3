using UnityEngine;

public class ExperienceProgressShow : MonoBehaviour
{
    public UISlider ExpSlider;
    public UISprite ExpOverlay;
    
    // Use this for initialization
    void Start()
   {


   }

    // Update is called once per frame
    void Update()
    {
        // The overlay's fill follows the slider value every frame.
        ExpOverlay.fillAmount = ExpSlider.value;
    }
}
