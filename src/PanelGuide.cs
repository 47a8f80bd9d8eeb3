/*
 * Shows a guide hand until HideGuideMove stores that in PlayerPrefs. Each frame it keeps the hand
 * over a scene object by converting that object's world position through the main camera into NGUI
 * camera space.
 */
using UnityEngine;

public class PanelGuide : MonoBehaviour {
	public static PanelGuide instace = null;

	//引导相关
	public Transform _guide;
	//引导的手
	public Transform _guidetransform;

	//字体该改变的位置
	private Vector3 screenPos = Vector3.zero;
	//字体要移动到的位置
	private Vector3 screenPos2 = Vector3.zero;
	//os移动到的位置
	private Vector3 _tmpPosition = Vector3.zero;
    void Awake() {
        instace = this;
    }

	// Use this for initialization
	void Start () {
        ShowGuideMove();
    }

    public void ShowGuideMove() {
        // A missing key reads as 0, so the guide appears on first run and keeps appearing until
        // HideGuideMove stores 1.
        if (PlayerPrefs.GetInt("ShowGuideMove") == 0) {
            _guide.gameObject.SetActive(true);
        }
        
    }

    public void HideGuideMove() {
        PlayerPrefs.SetInt("ShowGuideMove", 1);
        _guide.gameObject.SetActive(false);
    }
    void Update() {
        if (_guide != null && _guide.gameObject.activeSelf)
        {
            GetPosition();
            _guide.transform.position = _tmpPosition;  
        }
    }

	void GetPosition() {
        //坐标转换 ，从世界转换到屏幕坐标
        
        //世界坐标
        screenPos = Camera.main.WorldToScreenPoint(_guidetransform.position);
		//屏幕坐标 转换为ngui 相机坐标
		screenPos2 = UICamera.mainCamera.ScreenToWorldPoint(screenPos);
		//给 ngui 最终该设置的坐标  位置
         _tmpPosition.Set(screenPos2.x, screenPos2.y, 0.1f);
	}


}
