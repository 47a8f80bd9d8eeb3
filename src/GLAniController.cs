/*
 * Loads a pet model and plays its animations and voice clips according to the pet's state and the
 * current scene. On Awake it picks an item of type "T_top", instantiates that item's prefab and
 * moves its "f02" and "PelvisRoot" children under this object. It then resets their local
 * transforms one frame later. On Start it loads the shared per-scene clip table from a JSON
 * resource and copies the current scene's entry into the public name and sound arrays. It also
 * draws the fixed per-visit indices and places the pet, and if the pet is sleeping it turns off
 * navigation and physics. The public M* methods check sofa, sleep and move state in that order and
 * fall back to the matching idle clip. Otherwise they go through PlayRandom, PlayAnimation and
 * PlayAudio. m_currentAniClip and _IsPlaInteractiveAnimation carry state between calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(AudioSource))]
public class GLAniController : MonoBehaviour {
    public bool _IsPlaInteractiveAnimation;
    /// <summary>
    /// One scene's entry in the JSON table, deserialized by LitJson with field names matching the
    /// JSON keys. Each clip-name array pairs with the "_a" array of audio ids, and "_wav" marks the
    /// waving variant. rec and spk are single clip names for the microphone record and speak
    /// states.
    /// </summary>
    [System.Serializable] public class AniCtLJSON{
        public string[] idls;
        public string[] idls_a;
        public string[] idls_wav;
        public string[] idls_a_wav;

        public string[] wantsleep;
        public string[] wantsleep_a;

        public string[] wanteat;
        public string[] wanteat_a;

        public string[] nothappy;
        public string[] nothappy_a;

        public string rec;
        public string spk;

    }
    /// <summary>
    /// Scene name to clip table, shared by every instance and filled by ReInit. A scene with no key
    /// leaves the instance's arrays at their inspector values.
    /// </summary>
    static Dictionary<string, AniCtLJSON> s_dict = new Dictionary<string, AniCtLJSON>();
    static bool s_inited = false;
    /// <summary>
    /// These name and sound arrays are overwritten by ReLoadData when the current scene has an
    /// entry in s_dict, so values set in the inspector only apply to scenes missing from the JSON.
    /// </summary>
    public string[] _IdleAniNames = new string[0];
    public string[] _IdleSounds = new string[0];

    public string[] _IdleAniWavingNames = new string[0];
    public string[] _IdleWavingSounds = new string[0];

    public string[] _WantSleepAniNames = new string[0];
    public string[] _WantSleepSounds = new string[0];

    public string[] _WantEatAniNames = new string[0];
    public string[] _WantEatSounds = new string[0];

    public string[] _NotHappyAniNames = new string[0];
    public string[] _NotHappySounds = new string[0];

    public string _RecordAniName = string.Empty;
    public string _SpeakAniName = string.Empty;

    /// <summary>
    /// Index into _SleepIdle, _ToSleep and _ToAwake, drawn once in Start from the _SleepIdle
    /// length. All three arrays have two entries, so the index is 0 or 1. It keeps the lying pose
    /// consistent between falling asleep, sleeping and waking.
    /// </summary>
    private int _current_bedscene_tag;

    private string[] _ToAwake = new string[] { "f02_liedown_04", "f02_liedown_00" };
    private string[] _ToSleep = new string[] { "f02_liedown_05", "f02_liedown_01" };
    private string[] _SleepIdle = new string[] { "f02_liedown_05", "f02_liedown_01" };

    /// <summary>
    /// Fixed indices into the want-sleep and want-eat name arrays, drawn once in Start after
    /// ReLoadData so they use the scene's lengths. Within the listed scenes the same clip repeats
    /// for the whole visit.
    /// </summary>
    private int _current_wantsleep_tag;
    private int _current_wanteat_tag;


    private string[] _MoveIdle = new string[] { "f02_walk_00" };

    private string[] _MoveSitSofaIdle = new string[] { "f02_sit_00", "f02_sit_01" };
    private string[] _ContinueClick = new string[] { "f02_damage_25_p" };
    private string[] _ContinueClickSound = new string[0];

    private string[] _ContinueClick2 = new string[] { "f02_down_20_p" };
    private string[] _ContinueClickSound2 = new string[0];


    private string[] _ToEat = new string[] { "f02_sit_01" };
    private string[] _ToEatSound = new string[0];
    private string _setDownSofa = "sitdown";



    /// <summary>
    /// Name of the clip last passed to Animation by PlayAnimation or SetMouseOpenNormalSize.
    /// Several methods compare against it to avoid restarting a clip or repeating a random pick.
    /// </summary>
    public string m_currentAniClip = string.Empty;

    public Transform _bedroom_position;
    public Transform _dinnerroom_position;
    public Transform _cleanroom_position;
    public Transform _dressroom_position;
    public Transform _outdoor_position;
    public Transform _otherroom_position;
    public Transform _sleep_position;
    public Transform _foodroom_position;
    public Transform _hallwayroom_position;


    private string _TouchFaceAniamtion = "f02_kiss_00";


    /// <summary>
    /// Clips cycled by MStartRandomAni. The sound list is indexed with the same position, so entry
    /// i of the sounds belongs to clip i.
    /// </summary>
    public AnimationClip[] _RandomAniAll = new AnimationClip[0];
    public string[] _RandomAniAllSound = new string[0];
    /// <summary>
    /// Cursor into _RandomAniAll. It starts at 0, but the first forward step plays index 1.
    /// </summary>
    private int current_random_ani = 0;
    void Awake()
    {
        InitGameObj();
    }

    void InitGameObj()
    {
        // The first active item of this type wins, otherwise the first item in the list. If the
        // list is empty, itemObj stays null and LoadGameObj only logs.
        string petItemType = "T_top";
        DAL.DALItemType itemTypeObj = DAL.DALItemType.GetObjById(petItemType);
        if (itemTypeObj == null){
            GLConsole.Log("Not Found Item Type Id : " + petItemType + " @scene:" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            return ;
        }
        
        DAL.DALPetItem itemObj = null;

        if (itemObj == null){
            itemObj = GetActivedItemByItemType(itemTypeObj);
        }

        if (itemObj == null){
            List<DAL.DALPetItem> itemObjs = itemTypeObj.GetItemList();
            if (itemObjs.Count > 0){
                itemObj = itemObjs[0];
            }
        }

        LoadByItem(itemObj);



    }

    /// <summary>
    /// Returns the first item in list order whose IsActive is true, or null when none is.
    /// </summary>
    public static DAL.DALPetItem GetActivedItemByItemType(DAL.DALItemType itemTypeObj)
    {
        List<DAL.DALPetItem> itemObjs = itemTypeObj.GetItemList();
        foreach(DAL.DALPetItem item in itemObjs){
            if (item.IsActive()){
                return item;
            }
        }
        return null;
    }

   

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the old children still exist right after
    /// this loop. WaitResetPosition yields before calling Find, so by then it finds the new "f02"
    /// rather than the destroyed one.
    /// </summary>
    public void LoadByItem(DAL.DALPetItem itemObj)
    {
        //destroy first
        foreach (Transform child in this.transform)
        {
            Destroy(child.gameObject);
        }

        LoadGameObj(itemObj);

    }
    void LoadGameObj(DAL.DALPetItem itemObj)
    {
        if (itemObj == null){
            GLConsole.Log("Not Found Default Item, Item Type Id : @scene:" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            return ;
        }
        GameObject go = itemObj.GetResourceObj() as GameObject;
        if (go == null){
            return ;
        }

        // The instance is only a carrier. Its two named children are reparented onto this object,
        // and the emptied root is destroyed. Setting Transform.parent keeps world position, so the
        // children arrive offset until WaitResetPosition zeroes their local transforms.
        GameObject instance = GameObject.Instantiate(go);
        instance.transform.Find("f02").parent = this.transform;
        instance.transform.Find("PelvisRoot").parent = this.transform;
        Destroy(instance);

        StartCoroutine(WaitResetPosition());
        // For these three prefabs, an item that is not active gets every material tinted black one
        // frame later.
        if (go.name == "f02_13" || go.name == "f02_14" || go.name == "f02_15")
        {
            if (!itemObj.IsActive())
            {
                StartCoroutine(WaitToResetColor());
            }
        }
        // Starts a 1.5-second fade-in when the scene holds a SleepSceneModifier object carrying a
        // FadeIn component.
        if (GameObject.Find("SleepSceneModifier") != null && GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>()!=null)
        {
            GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>().SceneFadeIn(1.5f);
        }
    }

    /// <summary>
    /// Chooses the spawn transform from the scene the player came from, defaulting to
    /// _otherroom_position. For example, arriving from "DiningRoom_Scene" gives
    /// _dinnerroom_position. Sleep overrides every case with _sleep_position.
    /// </summary>
    private Transform GetObjPosition()
    {
        Transform _position = this._otherroom_position;

        if (SceneChangerBehaviourScript.Last_Scene_Name == "BedRoom_Scene")
        {
            _position = this._bedroom_position;
        }
        else if (SceneChangerBehaviourScript.Last_Scene_Name == "DiningRoom_Scene")
        {
            _position = this._dinnerroom_position;
        }
        else if (SceneChangerBehaviourScript.Last_Scene_Name == "CloakRoom_Scene")
        {
            _position = this._dressroom_position;
        }
        else if (SceneChangerBehaviourScript.Last_Scene_Name == "CleanRoom_Scene")
        {
            _position = this._cleanroom_position;
        }
        else if (SceneChangerBehaviourScript.Last_Scene_Name == "OutDoor_Scene")
        {
            _position = this._outdoor_position;
        }
        else if (SceneChangerBehaviourScript.Last_Scene_Name == "Scene_PickFood")
        {
            _position = this._foodroom_position;
        }
        else if (SceneChangerBehaviourScript.Last_Scene_Name == "Scene_HallWay")
        {
            _position = this._hallwayroom_position;
        }

        if (DAL.DALPetInfo.IsSleeping())
        {
            _position = this._sleep_position;
        }
        return _position;
    }

    IEnumerator WaitResetPosition()
    {
        // A zero-second wait still suspends the coroutine until a later frame, after the
        // reparenting in LoadGameObj and the deferred Destroy calls have taken effect.
        yield return new WaitForSeconds(0.0f);
        Transform _f02 = this.transform.Find("f02");
        _f02.localPosition = Vector3.zero;
        _f02.localRotation = Quaternion.Euler(Vector3.zero);
        _f02.localScale = new Vector3(1, 1, 1);

        Transform _pelvisroot = this.transform.Find("PelvisRoot");
        _pelvisroot.localPosition = Vector3.zero;
        _pelvisroot.localRotation = Quaternion.Euler(Vector3.zero);
        _pelvisroot.localScale = new Vector3(1, 1, 1);
    }

    IEnumerator WaitToResetColor()
    {
        yield return new WaitForSeconds(0.0f);
        Transform _f02 = this.transform.Find("f02");
        SkinnedMeshRenderer[] _meshRender = _f02.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < _meshRender.Length; i++)
        {
            // Renderer.materials returns the renderer's own material instances, so tinting them
            // affects only this pet and not the shared assets.
            Material[] _mat = _meshRender[i].materials;
            for (int j = 0; j < _mat.Length; j++)
            {
                _mat[j].color = Color.black;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // Order matters: Init fills s_dict, ReLoadData copies this scene's arrays, and only then
        // are the fixed indices drawn from the loaded lengths. With Unity's integer Random.Range,
        // a length of 0 gives Range(0, 0), which returns 0.
        Init();
        ReLoadData();
        this._current_bedscene_tag = UnityEngine.Random.Range(0, this._SleepIdle.Length);
        this._current_wantsleep_tag = UnityEngine.Random.Range(0, this._WantSleepAniNames.Length);
        this._current_wanteat_tag = UnityEngine.Random.Range(0, this._WantEatAniNames.Length);

        // Repositioning happens only in the living room, and only when GetObjPosition returns a
        // non-null transform.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "LivingRoom_Scene")
        {
            Transform _position = GetObjPosition();
            if (_position != null)
            {
                this.transform.position = _position.position;
            }
            if(_position != null)
            {
                this.transform.rotation = _position.rotation;
            }
        }



        //if sleeping, no navigation
        if (DAL.DALPetInfo.IsSleeping())
        {
            // While sleeping, the agent is disabled and the body made kinematic so the pet stays
            // in the sleep pose. The camera anchor is raised to 0.8 on Y.
            if (this.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>())
            {
                this.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
            }

            if (transform.gameObject.GetComponent<Rigidbody>())
            {
                this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }


            com.ootii.Cameras.CameraController _com = FindObjectOfType<com.ootii.Cameras.CameraController>();
            if (_com != null)
            {
                _com.AnchorOffset = new Vector3(0, 0.8f, 0);
            }
        }
        else
        {
            if (this.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>())
            {
                this.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
            }

            if (transform.gameObject.GetComponent<Rigidbody>())
            {
                this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            }
        }
    }

    /// <summary>
    /// Returns true and replaces all eleven arrays and names when the active scene has an entry, or
    /// false and leaves them unchanged when it does not.
    /// </summary>
    public bool ReLoadData()
    {
        string currentScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        if (s_dict.ContainsKey(currentScene))
        {
            AniCtLJSON _clips = s_dict[currentScene];

            this._IdleAniNames = _clips.idls;
            this._IdleSounds = _clips.idls_a;

            this._IdleAniWavingNames = _clips.idls_wav;
            this._IdleWavingSounds = _clips.idls_a_wav;

            this._WantEatAniNames = _clips.wanteat;
            this._WantEatSounds = _clips.wanteat_a;

            this._WantSleepAniNames = _clips.wantsleep;
            this._WantSleepSounds = _clips.wantsleep_a;

            this._NotHappyAniNames = _clips.nothappy;
            this._NotHappySounds = _clips.nothappy_a;

            // MIC ANIMATION
            this._RecordAniName = _clips.rec;
            this._SpeakAniName = _clips.spk;
            return true;
        }
        return false;
    }




    #region Common API
    /// <summary>
    /// Records the speak clip as current even if another clip is playing. It only starts the clip
    /// when Animation is idle, which is why MStartMicSpeakAnimation stops playback first.
    /// </summary>
    public void SetMouseOpenNormalSize(float normalSize)
    {
        string aniClip = this._SpeakAniName;
        m_currentAniClip = aniClip;

        if (!this.GetComponent<Animation>().isPlaying)
        {
            this.GetComponent<Animation>().Play(aniClip);
        }
    }

    public bool IsAnimationPlaying()
    {
        return this.GetComponent<Animation>().isPlaying;
    }

    /// <summary>
    /// True only while a clip is playing and the last M* call marked it interactive. Waving and
    /// MStartInteractiveAnimation set the flag, and the other entry points clear it.
    /// </summary>
    public bool IsInteractiveAnimationPlaying()
    {
        return this.GetComponent<Animation>().isPlaying && this._IsPlaInteractiveAnimation;
    }

    public bool IsSoundPlaying()
    {
        return (this.GetComponent<AudioSource>() != null) && this.GetComponent<AudioSource>().isPlaying;
    }

    void StopAudioPlay()
    {
        if (this.GetComponent<AudioSource>())
        {
            this.GetComponent<AudioSource>().Stop();
        }
    }
    void PlayAudio(string audioClipName)
    {
        // A null or empty id clears the clip without playing. An id that ResourceMgr cannot
        // resolve also leaves the source with no clip, and Play is skipped.
        if (string.IsNullOrEmpty(audioClipName))
        {
            this.GetComponent<AudioSource>().clip = null;
            return;
        }
        AudioClip audioClip = DAL.ResourceMgr.GetAudioById(audioClipName);
        print("aniCtl:playAudio " + audioClipName + " " + (audioClip == null ? "not found res" : audioClip + ""));
        this.GetComponent<AudioSource>().clip = audioClip;
        if (this.GetComponent<AudioSource>().clip)
        {
            this.GetComponent<AudioSource>().Play();
        }
    }
    void PlayAnimation(string clipName)
    {
        // When the pet is lying in the "f02_down_20_p" pose, the requested clip is replaced by the
        // get-up clip, so the next request after that plays normally. CrossFadeQueued with PlayNow
        // starts a 0.1-second crossfade right away instead of waiting for the queue.
        if (m_currentAniClip == "f02_down_20_p")
        {
            m_currentAniClip = "f02_getup_20_p";
            this.GetComponent<Animation>().CrossFadeQueued("f02_getup_20_p", 0.1f, QueueMode.PlayNow);
        }
        else
        {
            m_currentAniClip = clipName;
            this.GetComponent<Animation>().CrossFadeQueued(clipName, 0.1f, QueueMode.PlayNow);
        }
    }

    /// <summary>
    /// Returns the played clip name, or null when names is null or empty, in which case nothing
    /// plays.
    /// </summary>
    string PlayRandom(string[] names, string[] audioNames)
    {
        if (names == null || names.Length == 0)
        {
            return null;
        }
        int length = names.Length;
        int index = Random.Range(0, length);
        string name = names[index];

        //在卧室时
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "BedRoom_Scene")
        {
            // In the bedroom the random pick is discarded and the fixed per-scene tag is used
            // instead, so the clip stays the same for the whole visit. The tag is drawn from the
            // _SleepIdle length, so it wraps on a shorter list.
            index = this._current_bedscene_tag % length;
        }
        else
        {
            // Outside the bedroom, a pick equal to the current clip steps to the next entry. For
            // example, with names [a, b, c], current b and index 1, it plays c. A single-entry
            // list wraps back to the same clip.
            if (name == this.m_currentAniClip)
            {
                index = (index + 1) % length;
                name = names[index];
            }
        }
        name = names[index];
        PlayAnimation(name);

        if (audioNames != null && audioNames.Length != 0)
        {
            int audioIndex;
            // Parallel arrays share the chosen index so each clip gets its own sound. Lists of
            // different lengths get an independent random sound.
            if (audioNames.Length == names.Length)
            {
                audioIndex = index;
            }
            else
            {
                audioIndex = Random.Range(0, audioNames.Length);
            }
            string audioClipName = audioNames[audioIndex];
            PlayAudio(audioClipName);
        }
        return name;
    }
    #endregion

    #region Animation API
    public void MStopAll()
    {
        StopAudioPlay();
        this.GetComponent<Animation>().Stop();
    }
    #endregion

    public void MStartIdleAnimation()
    {
        // The same guard order is used by the other idle variants: sofa beats sleep and sleep
        // beats move, so a pet both sleeping and on the sofa plays the sofa idle.
        if (DAL.DALPetInfo.IsSitSoFa()) { MSitSofaIdle(); return; }
        if (DAL.DALPetInfo.IsSleeping()) { MSleepIdle(); return; }
        if (DAL.DALPetInfo.IsMoving()) { MMoveIdle(); return; }

        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;
        PlayRandom(_IdleAniNames, _IdleSounds);
    }

    public void MStartIdleWavingAnimation()
    {
        if (DAL.DALPetInfo.IsSitSoFa()) { MSitSofaIdle(); return; }
        if (DAL.DALPetInfo.IsSleeping()) { MSleepIdle(); return; }
        if (DAL.DALPetInfo.IsMoving()) { MMoveIdle(); return; }
        StopAudioPlay();
        this._IsPlaInteractiveAnimation = true;
        PlayRandom(_IdleAniWavingNames, _IdleWavingSounds);
    }
    //For AR without walking
    public void MStartIdleAr()
    {
        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;
        PlayRandom(_IdleAniNames, _IdleSounds);
    }

    public void MStartIdleWantEat()
    {
        if (DAL.DALPetInfo.IsSitSoFa()) { MSitSofaIdle(); return; }
        if (DAL.DALPetInfo.IsSleeping()) { MSleepIdle(); return; }
        if (DAL.DALPetInfo.IsMoving()) { MMoveIdle(); return; }
        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;
        // In these five scenes the want-eat clip is the fixed one chosen in Start and no sound is
        // played. Elsewhere a random clip with its sound plays.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "BedRoom_Scene"
            && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "CloakRoom_Scene"
            && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "DiningRoom_Scene"
            && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "LivingRoom_Scene"
            && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "MakeUpRoom_Scene")
        {
            PlayRandom(_WantEatAniNames, _WantEatSounds);
        }
        else
        {
            PlayAnimation(this._WantEatAniNames[this._current_wanteat_tag]);
        }
        
    }

    public void MStartIdleWantSleep()
    {
        if (DAL.DALPetInfo.IsSitSoFa()) { MSitSofaIdle(); return; }
        if (DAL.DALPetInfo.IsSleeping()) { MSleepIdle(); return; }
        if (DAL.DALPetInfo.IsMoving()) { MMoveIdle(); return; }
        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;
        // Same scene split as MStartIdleWantEat, using the want-sleep lists and
        // _current_wantsleep_tag.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "BedRoom_Scene"
            && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "CloakRoom_Scene"
            && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "DiningRoom_Scene"
            && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "LivingRoom_Scene"
            && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "MakeUpRoom_Scene")
        {
            PlayRandom(_WantSleepAniNames, _WantSleepSounds);
        }
        else
        {
            PlayAnimation(this._WantSleepAniNames[this._current_wantsleep_tag]);
        }
    }

    public void MStartIdleNotHappy()
    {
        if (DAL.DALPetInfo.IsSitSoFa()) { MSitSofaIdle(); return; }
        if (DAL.DALPetInfo.IsSleeping()) { MSleepIdle(); return; }
        if (DAL.DALPetInfo.IsMoving()) { MMoveIdle(); return; }
        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;
        PlayRandom(_NotHappyAniNames, _NotHappySounds);
    }

    public void MStartIdleContinueClick()
    {
        if (DAL.DALPetInfo.IsSitSoFa()) { MSitSofaIdle(); return; }
        if (DAL.DALPetInfo.IsSleeping()) { MSleepIdle(); return; }
        if (DAL.DALPetInfo.IsMoving()) { MMoveIdle(); return; }
        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;
        // _ContinueClick has one clip and no sounds, so PlayRandom always plays it silently. A
        // second call while it is current still replays it, because the repeat check wraps to the
        // same entry.
        PlayRandom(_ContinueClick, _ContinueClickSound);
    }

    public void MStartIdleContinueClick2()
    {
        if (DAL.DALPetInfo.IsSitSoFa()) { MSitSofaIdle(); return; }
        if (DAL.DALPetInfo.IsSleeping()) { MSleepIdle(); return; }
        if (DAL.DALPetInfo.IsMoving()) { MMoveIdle(); return; }
        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;
        // This plays "f02_down_20_p", and the next PlayAnimation call afterwards is turned into
        // the get-up clip.
        PlayRandom(_ContinueClick2, _ContinueClickSound2);
    }


    public void ToEat()
    {
        if (DAL.DALPetInfo.IsSitSoFa()) { MSitSofaIdle(); return; }
        if (DAL.DALPetInfo.IsSleeping()) { MSleepIdle(); return; }
        if (DAL.DALPetInfo.IsMoving()) { MMoveIdle(); return; }
        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;
        PlayRandom(_ToEat, _ToEatSound);
    }
   

    public void ToSleep()
    {
        StopAudioPlay();
        // Animation and sound share a name, with the audio id prefixed by "c/". The shared
        // bed-scene index ties the fall-asleep clip to the matching sleep idle.
        PlayAnimation(_ToSleep[this._current_bedscene_tag]);
        PlayAudio("c/" + _ToSleep[this._current_bedscene_tag]);
    }

    public void ToAwake()
    {
        StopAudioPlay();
        PlayAnimation(_ToAwake[this._current_bedscene_tag]);
        PlayAudio("c/" + _ToAwake[this._current_bedscene_tag]);
    }

    void MSleepIdle()
    {
        this._IsPlaInteractiveAnimation = false;
        StopAudioPlay();
        // No sound is played, so the sleep idle is silent after StopAudioPlay.
        PlayAnimation(_SleepIdle[this._current_bedscene_tag]);
    }

    public void MMoveIdle()
    {
        this._IsPlaInteractiveAnimation = false;
        StopAudioPlay();
        // The walk clip is restarted only when another clip is current or playback has ended, so
        // repeated calls while walking do not restart it.
        if (m_currentAniClip != this._MoveIdle[0])
        {
            PlayAnimation(this._MoveIdle[0]);
        }
        else
        {
            if (!this.GetComponent<Animation>().isPlaying)
            {
                PlayAnimation(this._MoveIdle[0]);
            }
            
        }
    }


    public void MSitDownSofa()
    {
        this._IsPlaInteractiveAnimation = false;
        StopAudioPlay();
        PlayAnimation(this._setDownSofa);
    }

    public void MSitSofaIdle()
    {
        this._IsPlaInteractiveAnimation = false;
        StopAudioPlay();
        // Picks one of the two sofa clips at random on each call, with no check against the
        // current clip.
        PlayAnimation(this._MoveSitSofaIdle[Random.Range(0, this._MoveSitSofaIdle.Length)]);
    }

    public void MStartMicRecordAnimation()
    {
        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;
        string aniClip = this._RecordAniName;
        // The audio is stopped before this check, so calling again while recording silences sound
        // but keeps the record clip running.
        if (this.m_currentAniClip == aniClip)
        {
            return;
        }
        PlayAnimation(aniClip);
    }
    public void MStartMicSpeakAnimation()
    {
        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;
        // Stopping first makes the following SetMouseOpenNormalSize see no playing clip and start
        // the speak animation. If speak is already current, its clip keeps playing.
        if (this.m_currentAniClip != this._SpeakAniName)
        {
            this.GetComponent<Animation>().Stop();
        }
        else
        {
            return;
        }
        this.SetMouseOpenNormalSize(0);
    }

    public void MStartTouchFaceAniamtion()
    {
        this._IsPlaInteractiveAnimation = false;
        string aniClip = this._TouchFaceAniamtion;
        // A repeat call while the kiss clip is current does nothing, and unlike the other entry
        // points it leaves any playing audio untouched.
        if (this.m_currentAniClip == aniClip)
        {
            return;
        }
        PlayAnimation(aniClip);
    }

    public void MStartRandomAni(int tag = 1)//上下的切换 1上 0下
    {
        if (this._RandomAniAll.Length <= 0)
        {
            return;
        }

        if (DAL.DALPetInfo.IsSitSoFa()) { MSitSofaIdle(); return; }
        if (DAL.DALPetInfo.IsSleeping()) { MSleepIdle(); return; }
        if (DAL.DALPetInfo.IsMoving()) { MMoveIdle(); return; }


        StopAudioPlay();

        // For example, with three clips, cursor 2 and tag 1, the cursor becomes 3 and wraps to 0.
        // With cursor 0 and tag 0 it becomes -1 and wraps to 2.
        if (tag == 1)
        {
            this.current_random_ani++;
        }
        else
        {
            this.current_random_ani--;
        }
       

        if (this.current_random_ani < 0)
        {
            this.current_random_ani = this._RandomAniAll.Length-1;
        }
        if (this.current_random_ani >= this._RandomAniAll.Length)
        {
            this.current_random_ani = 0;
        }
        PlayAnimation(this._RandomAniAll[current_random_ani].name);
        if (this._RandomAniAllSound.Length != 0)
        {
            PlayAudio("c/" + this._RandomAniAllSound[this.current_random_ani]);
        }


    }
    #region TouchPetApi
    //动作完成点击清除动作
    //动作播放中点无效
    public string MStartInteractiveAnimation(string[] animtionNames, string[] audioNames, bool waitingOtherInteractive = false)
    {
        // With the wait flag set, a call made while an earlier interactive clip is still running
        // is dropped and returns null. Without the flag it interrupts that clip.
        if (waitingOtherInteractive && IsInteractiveAnimationPlaying())
        {
            return null;
        }

        StopAudioPlay();
        this._IsPlaInteractiveAnimation = true;
        return PlayRandom(animtionNames, audioNames);
    }
    #endregion


    #region Static api
    /// <summary>
    /// Loads the table only once per process, no matter how many controllers call it from Start.
    /// </summary>
    public static void Init()
    {
        if (s_inited)
            return;
        ReInit();
    }
        /// <summary>
        /// Sets the flag before loading and replaces the whole dictionary, so calling it again
        /// reloads "json/aniCtl" for every instance. Each instance only picks up the change on its
        /// next ReLoadData.
        /// </summary>
        public static void ReInit()
    {
        s_inited = true;
        TextAsset ta = Resources.Load<TextAsset>("json/aniCtl");
        s_dict = JsonMapper.ToObject<Dictionary<string, AniCtLJSON>>(ta.text);
    }
    #endregion

}
