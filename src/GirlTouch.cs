using UnityEngine;
using DAL;

/// <summary>
/// Reads only the first touch. A release over NGUI, while sleeping, or in the WANTEAT or WANTSLEEP
/// status is ignored.
/// </summary>
public class GirlTouch : MonoBehaviour {

	//狗搜索到床点
	public GameObject _safa_point;

	Vector3 _begin_point = Vector3.zero;  //TouchBegin 存储的Point  

	// Use this for initialization
	void Awake () 
	{
	}

	// Use this for initialization  
	void Start () {

	}

	// Update is called once per frame 
	 void Update () {
		if (Input.touchCount > 0) {  ////当前拥有的 触摸数量
			Touch touch = Input.GetTouch (0); //只看第1个触摸点 
			switch (touch.phase) {
			case TouchPhase.Began :
				TouchBegin (touch.position);
				break; 
			case TouchPhase.Moved :
				TouchMove (touch.position); 
				break;
			case TouchPhase.Ended :
				TouchEnd (touch.position);
				break;
			}
		} 
	}

	void TouchBegin(Vector3 pos) { 
		_begin_point = pos;
	}

	void TouchMove(Vector3 point) {
    }

	void TouchEnd(Vector3 point) {
		//UGUI相关
		if (GirlTouch.IsMouseOverUI) {
			return;
		}

		if (!IS_CanTouch()) { 
			return; 
		}

		float distance = Vector3.Distance (_begin_point, point);
		// Unlike GirlMoveOutDoor, only drags of 25 pixels or more get past this test.
		if (distance >= 25f) {  
			//如果已经被触发了指令  则不允许操作。  避免产生不好的影响
			if (DALPetInfo.IsMoving()) {
				return;
			}

			if (DALPetInfo.IsSitSoFa()) {
				return;
			}

		}
	}


    public static bool IsMouseOverUI
	{
		get
		{
			Vector3 mousePosition = Input.mousePosition;

			GameObject collObject = UICamera.Raycast(mousePosition) ? UICamera.lastHit.collider.gameObject : null;
			if (collObject != null) 
			{
				return true;
			}
			return false;
		}
	}


	/// <summary>
	/// 确定是否可以点击
	/// </summary>
	/// <returns><c>true</c> if this instance is can touch; otherwise, <c>false</c>.</returns>
	bool IS_CanTouch()
	{
		bool b = true; 
		// Sleeping is checked before StatusController. A missing controller allows the touch.
		if (DALPetInfo.IsSleeping ()) {
			return false;
		}

        StatusController sc = StatusController.GetSingleton ();
		if (sc != null) { 
			switch (sc._CurrentStatus) { //状态不允许
			case StatusController.EnumStatus.WANTEAT:
				return false;
			case StatusController.EnumStatus.WANTSLEEP:
				return false;
			default:
				break;
			}
		}
		return b;
	} 
}
