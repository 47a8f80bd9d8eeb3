/*
 * Moves the character around the room with a NavMeshAgent in response to taps: to the floor, to
 * sofas and chairs, or to door points before another scene is loaded. A short tap that passes the
 * UI and state checks is raycast into the scene. OnGroundClick sets the target and a moving flag
 * in DAL.DALPetInfo, and Update then steers toward it each frame until it arrives or stalls.
 * Stopping then loads the chosen scene, runs the sit sequence or returns to idle, and releases the
 * follow camera. The sitting, moving and scene-change flags in DAL.DALPetInfo are the state these
 * methods share.
 */
using UnityEngine;
using System.Collections;

public class GirlMove : MonoBehaviour
{


    /// <summary>
    /// Set in Awake to the latest instance so other code can reach this component.
    /// </summary>
    public static GirlMove instance;

    private UnityEngine.AI.NavMeshAgent nav;
    private GLAniController _anictl;
    private Rigidbody _rig;

    /// <summary>
    /// Screen position where the current touch began, used to tell a tap from a drag.
    /// </summary>
    private Vector3 _begin_point = Vector3.zero;


    /// <summary>
    /// Target scene name, kept from SetGirlToOtherScene until the arrival that loads it.
    /// </summary>
    private string scene_name_o = string.Empty;


    /// <summary>
    /// Rotation blend rate per second used by Moving.
    /// </summary>
    public float turnSmoothing = 15f;
    public GameObject _safa_point;
    public Transform _tobedroom_position, _todinnerroom_position, _tocleanroom_position, _todressroom_position, _tofoodroom_position, _tooutdoor_position, _tohallwaydoor_position;
    /// <summary>
    /// _move_position is where the character walks before sitting and _sit_position is where it is
    /// placed; _is_move_sofa marks that approach as running.
    /// </summary>
    private Transform _move_position, _sit_position;
    private bool _is_move_sofa = false;

    private Quaternion start_r;
    private Quaternion end_r;

    /// <summary>
    /// Clears the shared flags so a newly loaded scene starts standing, idle and not leaving.
    /// </summary>
    void Awake()
    {
        instance = this;
        DAL.DALPetInfo.SetSitSoFa(false);
        DAL.DALPetInfo.SetMoving(false);
        DAL.DALPetInfo.SetIsToOtherScene(false);
    }

    void TouchBegin(Vector3 pos)
    {
        _begin_point = pos;
    }
    void TouchMove(Vector3 point)
    {

    }
    void TouchEnd(Vector3 point)
    {
        if (IsMouseOverUI || !IS_CanTouch() || Commondata.IsMouseOveUGUI)
        {
            return;
        }

        // Movement of 25 pixels or less counts as a tap; longer drags are ignored.
        float dis_move = Vector3.Distance(_begin_point, point);
        if (dis_move <= 25)
        {
            Ray ray = Camera.main.ScreenPointToRay(point);

            RaycastHit hit;

            // Only colliders on the OPenScene layer within 50 units are hit, and the collider name
            // decides between walking and sitting.
            LayerMask mask = 1 << LayerMask.NameToLayer("OPenScene");

            if (Physics.Raycast(ray, out hit, 50f, mask.value))
            {
                if (hit.collider.name.Contains("floor"))
                {
                    // This would cancel a pending sofa approach, but IS_CanTouch already refuses
                    // taps while one runs.
                    if (_is_move_sofa)//如果正在事件沙发的动作的话，那么取消执行
                    {
                        _is_move_sofa = false;
                    }
                    // The sit sequence disables the agent, so it is enabled again before a new
                    // walk.
                    nav.enabled = true;
                    OnGroundClick(hit.point);
                    DAL.DALPetInfo.SetSitSoFa(false);
                }
                else if (hit.collider.name.Contains("sofa") || hit.collider.name.Contains("chair"))
                {
                    // The sofa or chair needs children named MovePoint and SitPoint; Find returns
                    // null when one is missing.
                    SetGirlToSoFa(hit.collider.transform.Find("MovePoint").transform, hit.collider.transform.Find("SitPoint").transform);
                }
            }
        }

    }
    /// <summary>
    /// Maps the scene name to its door transform and walks there; a name not listed leaves the
    /// target at the world origin. While sleeping, the scene loads at once without walking.
    /// </summary>
    public void SetGirlToOtherScene(string scene_name)
    {
        Vector3 pos = Vector3.zero;

        scene_name_o = scene_name;

        if (scene_name_o == "BedRoom_Scene")
        {
            pos = _tobedroom_position.position;
        }
        else if (scene_name_o == "DiningRoom_Scene")
        {
            pos = _todinnerroom_position.position;
        }
        else if (scene_name_o == "CloakRoom_Scene")
        {
            pos = _todressroom_position.position;
        }
        else if (scene_name_o == "CleanRoom_Scene")
        {
            pos = _tocleanroom_position.position;
        }
        else if (scene_name_o == "Scene_PickFood")
        {
            pos = _tofoodroom_position.position;
        }
        else if (scene_name_o == "OutDoor_Scene")
        {
            pos = _tooutdoor_position.position;
        }
        else if (scene_name_o == "Scene_HallWay")
        {
            pos = _tohallwaydoor_position.position;
        }
        // chuqu 
        if (DAL.DALPetInfo.IsSleeping())
        {
            MoveEndToScene();
        }
        else
        {
            OnGroundClick(pos);
            // Marks the walk as a scene change so Stopping loads the scene on arrival.
            DAL.DALPetInfo.SetIsToOtherScene(true);
        }
    }
    private void MoveEndToScene()
    {
        // The fade runs only when a SleepSceneModifier object with a FadeIn component exists.
        if (GameObject.Find("SleepSceneModifier") != null && GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>() != null)
        {
            GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>().StartFadeIn(1.5f);
        }

        SceneChangerBehaviourScript.GotoScene(scene_name_o, true);
    }
    /// <summary>
    /// Does nothing while already seated; otherwise walks to the move point, and Stopping starts
    /// the sit sequence on arrival.
    /// </summary>
    public void SetGirlToSoFa(Transform _movetrs, Transform _sittrs)
    {
        if (DAL.DALPetInfo.IsSitSoFa())
        {
            return;
        }
        _move_position = _movetrs;
        _sit_position = _sittrs;
        _is_move_sofa = true;
        OnGroundClick(_move_position.position);
    }
    private void MoveEndSoFa()
    {
        _is_move_sofa = false;
        nav.enabled = false;
        _rig.isKinematic = true;
        DAL.DALPetInfo.SetSitSoFa(true);

        if (GameObject.Find("SleepSceneModifier") != null && GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>() != null)
        {
            GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>().StartFadeIn(1.5f);
        }
        gameObject.transform.position = _sit_position.position;
        gameObject.transform.rotation = _sit_position.rotation;
    }
    /// <summary>
    /// Sit sequence started by Stopping: disables the agent and physics, snaps to the sit point and
    /// turns to its rotation over 0.8 s, then plays the sit-down animation and, a second later, the
    /// seated idle.
    /// </summary>
    IEnumerator WaitResetGirlPosition()
    {
        nav.enabled = false;
        _rig.isKinematic = true;
        transform.position = _sit_position.position;
        iTween.RotateTo(transform.gameObject, _sit_position.transform.eulerAngles, 0.8f);
        yield return new WaitForSeconds(0.8f);
        // IS_CanTouch refuses taps while _is_move_sofa is set, so no floor tap clears it during
        // the waits.
        if (_is_move_sofa)
        {
            _anictl.MSitDownSofa();
            DAL.DALPetInfo.SetSitSoFa(true);
        }
        yield return new WaitForSeconds(1f);
        if (_is_move_sofa)
        {
            _anictl.MSitSofaIdle();
        }
        _is_move_sofa = false;
    }

    public void SetCameraToListen()
    { }
    public void SetCameraLeven()
    { }

    public static bool IsMouseOverUI
    {
        get
        {
            Vector3 pos = Input.mousePosition;

            // True when UICamera.Raycast hits something at the mouse position.
            UnityEngine.GameObject go = UICamera.Raycast(pos) ? UICamera.lastHit.collider.gameObject : null;

            if (go != null)
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Taps are refused while sleeping, while heading to another scene, while
    /// DAL.DALPetInfo.CanListen is set, or during a sofa approach.
    /// </summary>
    bool IS_CanTouch()
    {
        bool ret = true;
        if (DAL.DALPetInfo.IsSleeping())
        {
            return false;
        }
        if (DAL.DALPetInfo.IsToOtherScene())
        {
            return false;
        }
        if (DAL.DALPetInfo.CanListen)
        {
            return false;
        }
        if (_is_move_sofa)
        {
            return false;
        }
        return ret;
    }
    void Start()
    {
        nav = GetComponent<UnityEngine.AI.NavMeshAgent>();
        _anictl = FindObjectOfType<GLAniController>();
        _rig = GetComponent<Rigidbody>();
        // Position follows the agent but rotation does not; Moving turns the character itself.
        nav.updateRotation = false;
        nav.updatePosition = true;
    }

    private float time_move_add = 0;

    Vector2 lastpositon = Vector2.zero;
    Vector2 lastsnappositon = Vector2.zero;

    float time_cameramove_speed = 5;
    float time_cameramove_max = 60;

    void Update()
    {
        // Only the first touch is handled.
        if (Input.touchCount > 0)
        {
            var touch = Input.GetTouch(0);

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    TouchBegin(touch.position);
                    break;
                case TouchPhase.Moved:
                    TouchMove(touch.position);
                    break;
                case TouchPhase.Ended:
                    TouchEnd(touch.position);
                    break;
            }
        }

        if (DAL.DALPetInfo.IsMoving())
        {
            // The destination is reapplied every frame while moving, and arrival is measured
            // against _snap_pos, whose height is fixed at 0.1.
            nav.SetDestination(_snap_pos);
            nav.Resume();

            float dis = Vector3.Distance(_snap_pos, transform.position);

            if (dis > nav.stoppingDistance)
            {
                Moving();
            }
            else
            {
                Stopping();
            }

            time_move_add += Time.deltaTime;

            // Stall check every 0.5 s: if the position moved 0.1 units or less since the previous
            // sample, the walk ends as if it had arrived.
            if (time_move_add >= 0.5f)
            {
                time_move_add = 0;

                lastsnappositon.Set(transform.position.x, transform.position.z);

                // lastpositon holds the sample from 0.5 s earlier; OnGroundClick sets it to the
                // start point and restarts the timer. An arrival in this frame has already stopped.
                if (DAL.DALPetInfo.IsMoving() && Vector2.Distance(lastpositon, lastsnappositon) <= 0.1f)
                {
                    Stopping();
                }
                lastpositon = lastsnappositon;
            }
        }
    }


    private void Stopping()
    {

        // Clears the moving flag first so the stall check in Update cannot call Stopping a second
        // time for the same walk.
        DAL.DALPetInfo.SetMoving(false);

        nav.Stop();

        if (DAL.DALPetInfo.IsToOtherScene())
        {

            DAL.DALPetInfo.SetIsToOtherScene(false);

            MoveEndToScene();
        }

        if (_is_move_sofa)
        {
            StartCoroutine(WaitResetGirlPosition());
        }
        else
        {
            _anictl.MStartIdleAnimation();
        }

        // Releases the camera's target yaw and pitch and resets its speed.
        SetCameraYawAndPitch(true);
    }

    /// <summary>
    /// Walk target; Update steers toward it while DAL.DALPetInfo reports moving.
    /// </summary>
    public Vector3 _snap_pos = Vector3.zero;

    private void Moving()
    {
        _anictl.MMoveIdle();

        Quaternion rotation = Quaternion.LookRotation(nav.desiredVelocity);

        // Blends by turnSmoothing * deltaTime, so at 15 and a 0.016 s frame the character covers
        // 0.24 of the remaining turn each frame.
        transform.rotation = Quaternion.Lerp(transform.rotation, rotation, turnSmoothing * Time.deltaTime);

        SetCameraYawAndPitch(false);
    }

    public com.ootii.Cameras.CameraController _camera;
    private void SetCameraYawAndPitch(bool value)
    {
        if (value)
        {
            time_cameramove_speed = 5;
            _camera.GetMotor<com.ootii.Cameras.YawPitchMotor>("Follow").ClearTargetYawPitch();
        }
        else
        {
            // Keeps the current pitch and swings yaw toward 0, with a speed that rises by 200 per
            // second from 5 to the cap of 60, reached after (60 - 5) / 200 = 0.275 s of moving.
            float pitch = _camera.GetMotor<com.ootii.Cameras.YawPitchMotor>("Follow").LocalPitch;
            time_cameramove_speed += Time.deltaTime * 200;

            if (time_cameramove_speed >= time_cameramove_max)
            {
                time_cameramove_speed = time_cameramove_max;
            }

            _camera.SetTargetYawPitch(0, pitch, time_cameramove_speed, false);
        }
    }
    /// <summary>
    /// Starts a walk to position: stands up first if seated, then sets the moving flag, resets the
    /// camera speed and stall timer, and takes the current position as the first stall sample.
    /// </summary>
    public void OnGroundClick(Vector3 position)
    {
        if (PanelGuide.instace)
        {
            PanelGuide.instace.HideGuideMove();
        }
        //点击屏幕移动这一点：

        if (DAL.DALPetInfo.IsSitSoFa())
        {
            DAL.DALPetInfo.SetSitSoFa(false);

            if (GameObject.Find("SleepSceneModifier") != null && GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>() != null)
            {
                GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>().StartFadeIn(1.5f);
            }
            nav.enabled = true;

            _rig.isKinematic = false;
        }

        DAL.DALPetInfo.SetMoving(true);

        time_cameramove_speed = 5;

        // The target height is fixed at 0.1 whatever the height of the given position.
        _snap_pos.Set(position.x, 0.1f, position.z);

        time_move_add = 0;
        lastpositon.Set(transform.position.x, transform.position.z);
    }
}
