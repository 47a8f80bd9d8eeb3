/*
 * Moves the pet around an outdoor scene in response to single-finger taps. Update feeds the first
 * touch into TouchBegin and TouchEnd; a tap on the floor sends the NavMeshAgent there, and a tap
 * on a chair or desk walks the pet to that object's move point and then seats it. While IsMove is
 * set, Update re-sends the destination every frame, turns the pet by hand and ramps the follow
 * camera, until Stopping ends the walk on arrival or when progress stalls. In seat mode, Stopping
 * starts a coroutine that snaps the pet onto the seat and plays the sit animations, and
 * _is_move_sofa blocks further taps until that coroutine clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DAL;

public class GirlMoveOutDoor : MonoBehaviour {

	//Touch
	public static GirlMoveOutDoor instance;

	/// <summary>
	/// Kept enabled while walking; it is disabled once the pet is placed on a seat and re-enabled
	/// by OnGroundClick.
	/// </summary>
	private UnityEngine.AI.NavMeshAgent nav;
	private Vector3 _begin_point = Vector3.zero;  //TouchBegin 存储的Point  
	private GLAniControllerOutDoor _anictl;
	public float turnSmoothing = 15f;
	/// <summary>
	/// lastpositon and lastsnappositon are xz samples taken 0.5 s apart and used by Update to
	/// detect a stalled walk.
	/// </summary>
	private Vector2 lastpositon = Vector2.zero;
	private Vector2 lastsnappositon = Vector2.zero;
	public bool IsMove = false;  //是否在移动中
	public bool IsMoveSifaChair=false;
	public Vector3 _snap_pos = Vector3.zero;

	//外出场景里拖入的沙发床 等需要交互的物件 点击后的坐下站起点坐标
	private Transform _sofa_position;
	private Transform _sofa_pet_position;
	private Rigidbody _rig;
	/// <summary>
	/// True from the moment a chair or desk is tapped until the sit coroutine finishes or a floor
	/// tap cancels it; while true, IS_CanTouch rejects taps.
	/// </summary>
	private bool _is_move_sofa = false;

	private Quaternion start_r;
	private Quaternion end_r;


	void Awake()
	{
		instance = this;
	}

	void TouchBegin(Vector3 pos) {
		_begin_point = pos;
	}

	float time_move_add = 0;
	void TouchMove(Vector3 point) {
	}

	/// <summary>
	/// A touch counts as a tap only if it ends within 25 screen pixels of where it began; for
	/// example, a finger that slides 40 pixels is ignored.
	/// </summary>
	void TouchEnd(Vector3 point) {
		//UGUI相关
		if (GirlMoveOutDoor.IsMouseOverUI) {
			return;
		}

		if (!IS_CanTouch()) {
			return;
		}

		float distance = Vector3.Distance(_begin_point, point);
		if (distance <= 25f) {
			{  //点地板射线检测
				Ray ray = Camera.main.ScreenPointToRay(point);
				RaycastHit hitinfo;
				LayerMask Layer;
				// The mask holds only the "OPenScene" layer, and the ray is cast at most 50 units,
				// so colliders on other layers or farther away are never hit.
				Layer = 1 << LayerMask.NameToLayer ("OPenScene"); //射线只检查Layer，不检查其他层
				if (Physics.Raycast (ray, out hitinfo, 50,Layer.value)) {
					//击中区域角色为空，射线点到地板
					if(hitinfo.collider.name.Contains("floor")){
						if (_is_move_sofa) {
							_is_move_sofa = false;// 寻路坐标点为地板点则，取消移动上床的模式
						}
						//接上寻路
						nav.enabled=true;
						OnGroundClick (hitinfo.point);
					}//点击 椅子
					else if(hitinfo.collider.name.Contains("chair")){
						// The tapped collider's parent must have children named "MovePosition" and
						// "SitPosition"; the pet walks to the first and is then placed on the
						// second.
						SetGirlToSoFa(hitinfo.collider.transform.parent.Find("MovePosition").transform,
							hitinfo.collider.transform.parent.Find("SitPosition").transform);
					}//桌子
					else if(hitinfo.collider.name.Contains("desk")){
						SetGirlToSoFa(hitinfo.collider.transform.parent.Find("MovePosition").transform,
							hitinfo.collider.transform.parent.Find("SitPosition").transform);
					}
				}
			}
		}
	}

	/// <summary>
	/// 设定狗狗到沙发床上去。
	/// </summary>
	public void SetGirlToSoFa(Transform _movetrs,Transform _sittrs)
	{
		//move point
		_sofa_position = _movetrs;
		//sit point
		_sofa_pet_position = _sittrs;
		_is_move_sofa = true;

		OnGroundClick (_sofa_position.position);
	}

	private void MoveEndSoFa()
	{
		_is_move_sofa = false;
		nav.enabled = false;
		_rig.isKinematic = true;
		IsMoveSifaChair = true;

		if (GameObject.Find ("SleepSceneModifier") != null && GameObject.Find ("SleepSceneModifier").GetComponent<FadeIn> () != null) {
			GameObject.Find ("SleepSceneModifier").GetComponent<FadeIn> ().StartFadeIn (1.5f);
		}

		//set到床上
		this.transform.position = _sofa_pet_position.position;
		this.transform.rotation= _sofa_pet_position.rotation;
	}

	//等到移动到了床   设置狗狗位置
	private IEnumerator WaitResetGirlPosition()
	{
		// Turning off the agent and making the body kinematic keeps navigation and physics from
		// pulling the pet off the seat once it is placed there.
		nav.enabled = false;
		_rig.isKinematic = true;
		IsMoveSifaChair = true;

		this.transform.position = _sofa_pet_position.position;
		iTween.RotateTo(this.gameObject,_sofa_pet_position.transform.eulerAngles,0.8f);
		//set到床上
		//等待0.8秒 播放坐下的动画
		yield return new WaitForSeconds(0.8f);
		// Both checks re-read _is_move_sofa after each wait, so the sit animation and the idle
		// pose play only while seat mode is still on.
		if (_is_move_sofa) {
			_anictl.MSitDownSofa();
			DALPetInfo.SetSitSoFa (true);
		}
		//等待1秒 播放坐着待机的动画
		yield return new WaitForSeconds(1f);
		if (_is_move_sofa) {
			_anictl.MSitSofaIdle();
		}

		_is_move_sofa = false;
	}

	/// <summary>
	/// Returns true when UICamera.Raycast at the current mouse position hits a UI collider;
	/// TouchEnd uses this to ignore taps over the interface.
	/// </summary>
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
		if (_is_move_sofa) {
			return false;
		}
		return b;
	}


    // Use this for initialization
    void Start ()
	{
		nav = GetComponent <UnityEngine.AI.NavMeshAgent>();
		_anictl = FindObjectOfType<GLAniControllerOutDoor> ();
		_rig = GetComponent<Rigidbody> ();
		// Rotation is left to Moving, which turns toward the agent's desired velocity itself; the
		// agent still drives the position.
		nav.updateRotation = false;
		nav.updatePosition = true;
    }

    float time_cameramove_speed = 5;
	float time_cameramove_max = 60;
	void Update ()
	{
		if (Input.touchCount > 0) {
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

		if (IsMove) {
			// The destination is re-sent and the agent resumed on every frame of the walk, not
			// only once when the tap arrives.
			nav.SetDestination (_snap_pos);
			nav.Resume (); 

            float distanceToTarget = Vector3.Distance (_snap_pos, transform.position);
			// Arrival means being within the agent's stoppingDistance of the target, which
			// OnGroundClick places at y = 0.1.
			if (distanceToTarget > (nav.stoppingDistance)) { //没到达  
				Moving ();
			} else { //到达
				Stopping ();
			}

			time_move_add += Time.deltaTime;
			// Every 0.5 s the xz position is compared with the one from 0.5 s earlier. A change of
			// 0.1 or less counts as arrived or stuck, and the pet stops, unless it arrived this frame.
			if (time_move_add >= 0.5f) {//已经运行了0.5秒了
				time_move_add = 0;
				lastsnappositon.Set (transform.position.x, transform.position.z); //上一次的位置
				if (IsMove && Vector2.Distance (lastpositon, lastsnappositon) <= 0.1f) { //两次的位置进度 小于0.1 并且已经走过了0.5秒 则
					Stopping ();
				}
				lastpositon = lastsnappositon;
			}
		}
	}

	private void Stopping() //到达终点
	{
		IsMove = false;

		if (_is_move_sofa) {
			StartCoroutine (WaitResetGirlPosition());
		} else {
			_anictl.MStartIdleAnimation ();
		}
		SetCameraYawAndPitch (true);
	}

	private void Moving() //移动中 
	{
		_anictl.MMoveIdle (); 
		Quaternion targetRotation = Quaternion.LookRotation (nav.desiredVelocity);
		// The blend factor is turnSmoothing times the frame time; at 15 and 0.016 s, that is 0.24
		// of the remaining turn on each frame.
		transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, turnSmoothing*Time.deltaTime);
		SetCameraYawAndPitch (false);
	}

	/// <summary>
	/// When stopping, this resets the ramp to 5 and clears the follow motor's target yaw and pitch.
	/// While moving, it aims the camera at yaw 0 with the motor's current pitch, and the speed
	/// rises by 200 per second up to 60; for example, 0.1 s of walking takes it from 5 to 25.
	/// </summary>
	private void SetCameraYawAndPitch(bool value)
	{
		if (value) {
			time_cameramove_speed = 5;
			_camera.GetMotor<com.ootii.Cameras.YawPitchMotor> ("Follow").ClearTargetYawPitch ();
		} else {
			float pitch = _camera.GetMotor<com.ootii.Cameras.YawPitchMotor> ("Follow").LocalPitch;
			time_cameramove_speed += Time.deltaTime * 200;
			if (time_cameramove_speed >= time_cameramove_max) {
				time_cameramove_speed = time_cameramove_max;
			}
			_camera.SetTargetYawPitch (0,pitch, time_cameramove_speed,false);
		}
	}

	public com.ootii.Cameras.CameraController _camera;

	// 点地板，开始寻路 
	public void OnGroundClick(Vector3 position)
	{
		// If the pet is seated, this turns navigation and physics back on before the new walk,
		// undoing what the sit coroutine switched off.
		if (IsMoveSifaChair) {
			IsMoveSifaChair = false;
			nav.enabled = true;
			_rig.isKinematic = false;
		}

		IsMove = true;
		_snap_pos.Set(position.x,0.1f,position.z);
		// Resetting the timer and taking a fresh xz sample makes the stall check measure progress
		// from this point, rather than from an earlier walk.
		time_move_add = 0;
		lastpositon.Set (transform.position.x, transform.position.z);
        DALPetStatus.GetStatusObj_Happy().AddValue(2);
    }
		
}
