/*
 * Each LateUpdate runs three steps in order: touch input, the microphone state machine, and idle
 * animation refill. Input uses the first touch in the Began, Moved or Ended phase. A hit on the UI
 * camera's ray cancels it, and otherwise the main-camera ray is tested against the "LightGirl"
 * layer for body spots and the "GUI2D" layer for face, gift, light and box targets. Touch input is
 * skipped while DAL.DALPetInfo.CanListen is true, and the microphone step runs only while it is
 * true. The microphone step also runs only in four named room scenes and only while the pet is
 * awake.
 */
using UnityEngine;

public class GLIptController : MonoBehaviour
{

	public GLMicController _micctl;
	public GLAniController _anictl;
	public Camera _uiCamera;
	/// <summary>
	/// Kept across frames, so an Ended touch is tested with the ray from an earlier touch.
	/// </summary>
	Ray m_ray = new Ray();
	Ray m_rayUI = new Ray();//UI相机 
	RaycastHit m_hit = new RaycastHit(); //碰撞信息
	Vector3 _begin_point = Vector3.zero;
	Vector3 _move_point = Vector3.zero;
	void Start()
	{
		_micctl = FindObjectOfType<GLMicController>();
		_anictl = FindObjectOfType<GLAniController>();

		if (_uiCamera == null)
		{
			try
			{
				// An exception from a missing tag or camera is swallowed and _uiCamera stays null,
				// which turns off the UI blocking check.
				_uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
			}
			catch (System.Exception)
			{ }

		}
	}

	void ProcessInput()
	{
		if (DAL.DALPetInfo.CanListen)
		{
			return;
		}

		bool bFind = false;
		bool bDown = false;
		bool bMove = false;
		bool bUp = false;

		for (int i = 0; i < Input.touchCount; i++)
		{
			// Only the first touch in the Began, Moved or Ended phase is used; Stationary and
			// Canceled touches are skipped.
			if (bFind) { break; }
			Touch t = Input.GetTouch(i);

			switch (t.phase)
			{
				case TouchPhase.Began:
				{
					bFind = true;
					bDown = true;

					m_ray = Camera.main.ScreenPointToRay(t.position);//从屏幕触摸点创建射线  
					_begin_point = t.position;
					if (_uiCamera != null)
					{
						// m_rayUI is refreshed only on Began, so Moved and Ended touches reuse an
						// older UI ray.
						m_rayUI = _uiCamera.ScreenPointToRay(t.position);
					}
					break;
				}
				case TouchPhase.Ended:
				{
					bFind = true;
					// An Ended phase sets bUp, which drives the face Touch. m_ray is not updated
					// here and still holds the last Began or Moved ray.
					bUp = true;
					break;
				}
				case TouchPhase.Moved:
				{
					bFind = true;
					// A Moved phase sets bMove, which drives the 3D spot Touch.
					bMove = true;
					_move_point = t.position;
					m_ray = Camera.main.ScreenPointToRay(t.position);//从屏幕触摸点创建射线  
					break;
				}
			}
		}

		if (_uiCamera != null)
		{
			// Uses all layers with a 1-unit range; any hit that close to the UI camera cancels
			// this frame's touch.
			if (Physics.Raycast(m_rayUI, 1))
			{
				bFind = false;
			}
		}

		LayerMask lightGirlMask = 1 << LayerMask.NameToLayer("LightGirl");
		if (bFind && Physics.Raycast(m_ray, out m_hit, 50, lightGirlMask.value))
		{
		    /*-3D触摸--**/
			TouchSpot touchSpot = m_hit.collider.GetComponent<TouchSpot>();
			if (touchSpot != null)
			{
				// Began calls Click with the start point and Moved calls Touch with the current
				// point; Ended does nothing for 3D spots.
				if (bDown)
				{
					touchSpot.Click(_anictl,_micctl,_begin_point);
				}
				else if (bMove)
				{
					touchSpot.Touch(_anictl, _micctl, _move_point);
				}
			}
		}


		LayerMask gui2dMask = 1 << LayerMask.NameToLayer("GUI2D");
		// Uses the same ray with a separate mask; this overwrites m_hit from the LightGirl test.
		if (bFind && Physics.Raycast(m_ray, out m_hit, 50, gui2dMask.value))
		{
			/*-脸触摸--**/
			TouchSpotFace touchSpot = m_hit.collider.GetComponent<TouchSpotFace>();
			if (touchSpot != null)
			{
				if (bDown)
				{
					touchSpot.Click(_anictl, _micctl);
				}
				else if (bUp)
				{
					touchSpot.Touch(_anictl, _micctl);
				}
			}
            else
			{
				if (bDown)
				{
					// Sent only when the collider has no TouchSpotFace; DontRequireReceiver keeps
					// a missing handler from raising an error.
					m_hit.collider.SendMessage("ClickFace", SendMessageOptions.DontRequireReceiver);
				}
			}

			/*触摸礼物*/
			TouchGift touchSpotGift = m_hit.collider.GetComponent<TouchGift>();
			// Gift, light and box are checked independently, so a collider carrying several of
			// them gets a Click on each for one Began touch.
			if (touchSpotGift != null && bDown)
			{
				touchSpotGift.Click();
			}

			LightHotSpot touchLightSpot = m_hit.collider.GetComponent<LightHotSpot>();
			if (touchLightSpot != null && bDown)
			{
				touchLightSpot.Click();
			}

			BoxGameShow touchBoxGame = m_hit.collider.GetComponent<BoxGameShow>();
			if (touchBoxGame != null && bDown)
			{
				touchBoxGame.Click();
			}
		}

	}

	/*---处理麦克风控制-----*/
	void ProcessMicCtl()
	{
		if (_micctl == null) { return; }
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "BedRoom_Scene" &&
			UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "CloakRoom_Scene" &&
			UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "DiningRoom_Scene" &&
			UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "LivingRoom_Scene")
		{
			return;
		}

		//不能说话 —— 睡着
		if (!DAL.DALPetInfo.CanListen) {
			return;
		}

		// While sleeping, the microphone is stopped every frame.
		if (DAL.DALPetInfo.IsSleeping())
        {
			_micctl.MStop();
			return;
        }

		// The speaking flag holds the NONE and LISTEN states, but RECORD and PLAY still advance.
		bool bIsSpeaking = false;
		//other hotspot is shining
		if (AudioHotSpot.IsAnyHotSpotPlaying())
		{
			bIsSpeaking = true;
		}
		if (_anictl.IsSoundPlaying())
		{
			bIsSpeaking = true;
		}
		if (_anictl.IsInteractiveAnimationPlaying())
		{
			bIsSpeaking = true;
		}

        //处理音量逻辑
		switch (_micctl._Status)
		{
			case GLMicController.StatusEnum.NONE:
			{
				if (bIsSpeaking)
				{
					break;
				}
				if (!_anictl.IsInteractiveAnimationPlaying())
				{
					_micctl.MStartListen(0.3f);
				}
				break;
			}
			case GLMicController.StatusEnum.LISTEN:
			{
				if (bIsSpeaking) { break; }

				if (_micctl.IsFromListenToRecord())
				{
					_micctl.MStartRecord();
					_anictl.MStartMicRecordAnimation();
				}

				break;
			}

			case GLMicController.StatusEnum.RECORD:
			{
				if (_micctl.IsFromRecordToPlay())
				{
					_micctl.MStartPlay();
					_anictl.MStartMicSpeakAnimation();
				}
				break;
			}

			case GLMicController.StatusEnum.PLAY:
			{
				if (_micctl.IsFromPlayToListen())//当前音量结束，转回监听
				{
					_micctl.MStartListen(0.3f);
					_anictl.MStopAll();
				}
				else {
					// While playback continues, the current talk level is passed on each frame.
					_anictl.SetMouseOpenNormalSize(_micctl._TalkValNormal);
				}
				break;
			}
		}
	}

	/*---处理肢体控制-----*/
	void ProcessAniCtl()
	{
		//当前动画播放完毕,播放场景动画
		if (_anictl == null)
		{
			return;
		}

		// A new clip is chosen only after the current one ends. With no StatusController, the
		// plain idle is used.
		if (!_anictl.IsAnimationPlaying())
		{
			StatusController status = StatusController.GetSingleton();
			if (status == null)
			{
				_anictl.MStartIdleAnimation();
			}
			else
			{
				switch (status._CurrentStatus)
				{
					case StatusController.EnumStatus.WANTEAT:
						_anictl.MStartIdleWantEat();
						break;
					case StatusController.EnumStatus.WANTSLEEP:
						_anictl.MStartIdleWantSleep();
						break;
					case StatusController.EnumStatus.NOTHAPPY:
						_anictl.MStartIdleNotHappy();
						break;
					default:
						_anictl.MStartIdleAnimation();
						break;
				}
			}
		}
	}

	void LateUpdate()
	{
		// The order matters: the microphone step reads the animation and sound state left by this
		// frame's touch handlers, and the idle refill runs last.
		ProcessInput();
		ProcessMicCtl();
		ProcessAniCtl();
	}

	public void ResetCharaterAction()
	{
		if (_micctl != null)
		{
			_micctl.MStop();
		}

		if (_anictl != null)
		{
			_anictl.MStopAll();
		}

			// Runs at once so an idle can begin without waiting for the next LateUpdate, if no
			// animation is playing after the stop.
			ProcessAniCtl();
	}
}
