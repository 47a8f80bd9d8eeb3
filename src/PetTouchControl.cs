/*
 * Turns touches into dragging, turning, tapping and pinch-zooming of the pet model. With one
 * finger, TouchBegin raycasts the "LightGirl" layer: hitting a TouchSpot selects dragging, and
 * missing the layer selects turning. TouchMove applies whichever mode is set until TouchEnd clears
 * both, and a touch that barely moved counts as a tap that calls the TouchSpot's Click. With two
 * or more fingers, MultipleMove compares finger spacing and flags a scale step, which LateUpdate
 * applies. LateUpdate also restarts the idle animation whenever is_animation is set and nothing is
 * playing.
 */
using UnityEngine;

public class PetTouchControl : MonoBehaviour
{
	public GameObject Obj_pet;
	public GLAniController _anictl;

	public static PetTouchControl instance;

	bool is_move,is_roation;

	public  bool is_animation=true;


	public UIButton button_pause;

	Vector3 begin_position = Vector3.zero;
	Vector3 begin_pet_positon = Vector3.zero;
	Vector3 begin_pet_roation = Vector3.zero;

	Vector3 snap_position = Vector3.zero;



	/// <summary>
	/// Finger positions from the previous multi-touch frame, compared with the current ones to
	/// detect a pinch.
	/// </summary>
	private Vector2 oldPosition1;
	private Vector2 oldPosition2;
	public float moveSpeed = 1f;
	float distance = 5f;
	bool scale_pending;



	void Awake()
	{
		_anictl = FindObjectOfType<GLAniController> ();
		instance = this;
	}


	void Start ()
	{

	}

	void Update ()
	{
		if (Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch (0);

			switch (touch.phase) {
			case TouchPhase.Began:
				TouchBegin (touch.position);
				break;
			case TouchPhase.Moved:
				TouchMove (touch.position);
				break;
			case TouchPhase.Ended:
				TouchEnd (touch.position);
				break;
			}
		}
		else if(Input.touchCount > 1 )
		{
			MultipleMove ();
		}
	}

	void LateUpdate ()
	{
		if (is_animation)
		{
			if (_anictl == null)
				return;
			if (!_anictl.IsAnimationPlaying ())
			{
				_anictl.MStartIdleAr ();
			}
		}
		if (scale_pending)
		{
			Vector3 size = Obj_pet.transform.localScale;
			// Grows or shrinks the scale by about deltaTime of its own size each frame; at 60 fps
			// that is about 1.7%. scale_pending clears, so each pinch frame applies one step.
			Obj_pet.transform.localScale += new Vector3(size.x * Time.deltaTime * moveSpeed, size.y * Time.deltaTime * moveSpeed, size.z * Time.deltaTime * moveSpeed);
			scale_pending = false;
		}
	}


	void TouchBegin(Vector3 position)
	{
		begin_position = position;
		begin_pet_positon = Obj_pet.transform.position;
		begin_pet_roation = Obj_pet.transform.rotation.eulerAngles;

		//layersmask
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitinfo;
		LayerMask Layersmask = 1 << LayerMask.NameToLayer ("LightGirl");
		// A hit on the layer without a TouchSpot sets neither mode, so that touch does nothing
		// until it ends.
		if (Physics.Raycast(ray, out hitinfo,50, Layersmask.value))
		{
			TouchSpot tschip = hitinfo.collider.GetComponent<TouchSpot>();
			if( tschip != null)
			{
				is_move = true;
			}
		}else
		{
			is_roation = true;
		}
	}

	void TouchMove(Vector3 position)
	{
		if (is_move)
		{
			MovePet (position);
		}
		if (is_roation)
			RoationPet (position);
	}

	void TouchEnd(Vector3 position)
	{
		is_move = false;
		is_roation = false;

		// Under 0.1 pixels means the finger stayed put, so the touch counts as a tap rather than a
		// drag.
		if (Vector3.Distance (begin_position, position) < 0.1f)
		{

			//layersmask
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitinfo;
			LayerMask Layersmask = 1 << LayerMask.NameToLayer ("LightGirl");
			if (Physics.Raycast(ray, out hitinfo,50, Layersmask.value))
			{
				TouchSpot tschip = hitinfo.collider.GetComponent<TouchSpot>();
				if( tschip != null)
				{
					tschip.Click (_anictl);
				}
			}
		}
	}

	void MovePet(Vector3 position)
	{
		// Each pixel of drag moves the pet 0.005 units from where it began; for example, 200
		// pixels right gives +1 on x. z keeps its current value.
		snap_position.Set ((position.x - begin_position.x) * 0.005f + begin_pet_positon.x, (position.y - begin_position.y) * 0.005f + begin_pet_positon.y, Obj_pet.transform.position.z);
		Obj_pet.transform.position = snap_position;
	}
	void RoationPet(Vector3 position)
	{
		// Yaw falls by half a degree per pixel dragged right from the starting yaw, so 100 pixels
		// right turns it 50 degrees.
		float yaw = begin_pet_roation.y - (position.x - begin_position.x) * 0.5f;
		Obj_pet.transform.rotation = Quaternion.Euler( Obj_pet.transform.rotation.x, yaw, Obj_pet.transform.rotation.z);
	}

	public void ResetPOsition()
	{
		if (CamerControl.instance.info_is_visible)
			return;
		Obj_pet.transform.position = new Vector3 (0,-3,-5);
		Obj_pet.transform.rotation = Quaternion.Euler (0,180,0);
		Obj_pet.transform.localScale = new Vector3 (4,4,4);
	}


	public void PauseAnimation()
	{
		if (CamerControl.instance.info_is_visible)
			return;
		if (is_animation)
		{
			is_animation = false;
			_anictl.MStopAll ();
			button_pause.normalSprite = "bofang";
		} else
		{
			// Resuming only sets the flag; LateUpdate then finds nothing playing and starts the
			// idle animation.
			is_animation = true;
			button_pause.normalSprite = "zanting";
		}
	}

	void MultipleMove()
	{
		Vector2 nowPosition1 = Input.GetTouch (0).position;
		Vector2 nowPosition2 = Input.GetTouch (1).position;
		if (IsEnlarge (oldPosition1, oldPosition2, nowPosition1, nowPosition2)) {
			// distance moves in 0.1 steps between 1 and 10 from its start at 5, which limits the
			// zoom to about 50 steps up and 40 down.
			if (distance < 10 ) {
				distance += 0.1f;    
				// moveSpeed carries the direction into LateUpdate's scale step: +1 to grow and -1
				// to shrink.
				moveSpeed = 1;
				scale_pending = true;
			}

		} else {
			if (distance > 1 ) {
				distance -= 0.1f;
				moveSpeed = -1;
				scale_pending = true;
			}
		}
		// Stored for the next frame's comparison.
		oldPosition1 = nowPosition1;
		oldPosition2 = nowPosition2;
	}
	bool IsEnlarge(Vector2 oP1,Vector2 oP2,Vector2 nP1,Vector2 nP2){
		float length1 = Mathf.Sqrt((oP1.x-oP2.x)*(oP1.x-oP2.x)+(oP1.y-oP2.y)*(oP1.y-oP2.y));
		float length2 = Mathf.Sqrt ((nP1.x-nP2.x)*(nP1.x-nP2.x)+(nP1.y-nP2.y)*(nP1.y-nP2.y));
		// Equal spacing counts as shrinking; for example, going from 100 to 120 pixels apart
		// counts as enlarging.
		if (length1 < length2) {
			//enLarge
			return true;
		} else {
			//narrow
			return false;
		}
	}
}
