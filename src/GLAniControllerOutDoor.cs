/*
 * Loads one outfit model for item type "T_top" and plays this character's animation and voice
 * clips through the required Animation and AudioSource. At Awake the first active item of the type
 * is chosen, or else the first item in its list; its prefab is instantiated, its "f02" and
 * "PelvisRoot" children are moved under this object, and their transforms are reset a frame later.
 * Every play call passes through PlayAnimation, which records m_currentAniClip. PlayRandom reads
 * that field to avoid repeating a clip, and MMoveIdle reads it to avoid restarting the walk.
 * _IsPlaInteractiveAnimation is set only by MStartInteractiveAnimation and is cleared by the idle,
 * walk and sofa methods.
 */
using System.Collections;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


using UnityEngine.UI;
/**
 * 动画播放控制（外出）
 * **/
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Animation))]
public class GLAniControllerOutDoor : MonoBehaviour
{

	public bool _IsPlaInteractiveAnimation = false;
	/// <summary>
	/// "f02_idle_00" is listed twice, so PlayRandom's first pick lands on it with a chance of 2 in
	/// 6.
	/// </summary>
	string[] _IdleAniNames = new string[] { "f02_idle_00", "f02_idle_00","f02_wink_00","f02_embar_00","f02_embar_01","f02_nod_01" };
	/// <summary>
	/// Empty, so PlayRandom never plays audio for the idle set.
	/// </summary>
	string[] _IdleSounds = new string[] { };
	string[] _MoveIdle = new string[] { "f02_walk_00" };
	string[] _MoveSitSofaIdle = new string[] { "f02_sit_00","f02_sit_01" };
	string _setDownSofa = "sitdown";

	/// <summary>
	/// Written only by PlayAnimation. It holds the clip that was actually started, which after
	/// "f02_down_20_p" is the getup clip rather than the one requested.
	/// </summary>
	public string m_currentAniClip = string.Empty;

	void Awake()
	{
		InitGameObj();
	}
	private void InitGameObj()
	{
		string id = "T_top";//正常时装
		DAL.DALItemType itemTypeObj = DAL.DALItemType.GetObjById(id);

		// When the type is missing, nothing is loaded and the existing children are left
		// untouched.
		if (itemTypeObj == null)
		{
			GLConsole.Log("Not Found Item Type Id : " + id + " @scene:" + SceneManager.GetActiveScene().name);
			return;
		}
		//选中的时装
		DAL.DALPetItem itemObj = null;

			// If the list is empty, itemObj stays null; LoadByItem still destroys the current
			// children, and then LoadGameObj logs and loads nothing.
			itemObj = GetActivedItemByItemType(itemTypeObj);
		//初始化获取的时装
		if (itemObj == null)
		{
			List<DAL.DALPetItem> itemList = itemTypeObj.GetItemList();
			if (itemList.Count > 0)
			{
				itemObj = itemList[0];
			}
		}

		//加载模型
		LoadByItem(itemObj);
	}



	/*获取选中的时装*/
	public static DAL.DALPetItem GetActivedItemByItemType(DAL.DALItemType itemTypeObj)
	{

		// Returns the first active item in list order, or null when none is active or the list is
		// empty.
		List<DAL.DALPetItem> itemList = itemTypeObj.GetItemList();
		foreach (DAL.DALPetItem itemObj in itemList)
		{
			if (itemObj.IsActive()) {
				return itemObj;
			}
		}

		return null;
	}

	/*----根据时装加载模型*/
	public void LoadByItem(DAL.DALPetItem itemObj)
	{
		//销毁已有时装
		foreach (Transform t in this.transform)
		{
			// Destroy takes effect at the end of the frame, so the old and new "f02" children
			// exist together until then. The one-frame wait in WaitResetPosition lets its Find see
			// only the new ones.
			Destroy(t.gameObject);
		}

		//添加要添加的时装
		LoadGameObj(itemObj);
	}

	/*获取时装用的GameObj*/
	void LoadGameObj(DAL.DALPetItem itemObj)
	{
		//无时装报错
		if (itemObj == null)
		{
			GLConsole.Log("Not Found Default Item, Item Type Id : @scene:"  + SceneManager.GetActiveScene().name);
			return;
		}

		// A missing resource or one that is not a GameObject returns silently, after the old
		// children were already destroyed.
		GameObject asset = itemObj.GetResourceObj() as GameObject;
		if (asset == null) { return; }

		//初始化已取的时装
		GameObject instance = Instantiate(asset);
		// Both parts are moved under this object before the wrapper is destroyed, so only the
		// wrapper and the prefab's other children go; a prefab lacking either child throws here.
		instance.transform.Find("f02").parent = this.transform;
		instance.transform.Find("PelvisRoot").parent = this.transform;
		Destroy(instance);

		StartCoroutine(WaitResetPosition());

			// Only these three asset names, and only while the item is not active, get their
			// materials turned black.
			if (asset.name == "f02_13" || asset.name == "f02_14" || asset.name == "f02_15")
			{
				if (!itemObj.IsActive())
				{
					StartCoroutine(WaitToResetColor());
				}
			}

		if (GameObject.Find("SleepSceneModifier") != null && GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>() != null)
		{
			// Fades the sleep-scene overlay in over 1.5 seconds, but only when that object exists
			// and has a FadeIn component.
			GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>().StartFadeIn(1.5f);
		}
	}

	IEnumerator WaitResetPosition()
	{
		yield return new WaitForSeconds(0);
		// Sets the local transforms to identity so both parts sit exactly on this object, whatever
		// offsets the prefab had. This throws if either child is missing.
		Transform f02 = transform.Find("f02");
		f02.localPosition = Vector3.zero;
		f02.localRotation = Quaternion.Euler(Vector3.zero);
		f02.localScale = new Vector3(1, 1, 1);

		Transform pelvisroot = transform.Find("PelvisRoot");
		pelvisroot.localPosition = Vector3.zero;
		pelvisroot.localRotation = Quaternion.Euler(Vector3.zero);
		pelvisroot.localScale = new Vector3(1, 1, 1);

	}

	IEnumerator WaitToResetColor()
	{
		yield return new WaitForSeconds(0);

		Transform f02 = transform.Find("f02");
		SkinnedMeshRenderer[] meshRender = f02.GetComponentsInChildren<SkinnedMeshRenderer>();

		for (int i = 0; i < meshRender.Length; ++i)
		{
			// Renderer.materials returns per-renderer instances, so only this model turns black
			// and the shared material assets are left as they were.
			Material[] mat = meshRender[i].materials;
			for(int m=0; m<mat.Length; m++)
			{
				mat[m].color = Color.black;
			}
		}
	}

	// Use this for initialization
	void Start()
	{
		if(gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>()){
			gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
		}

		if(gameObject.GetComponent<Rigidbody>())
		{
			gameObject.GetComponent<Rigidbody>().isKinematic = false;
		}
		// The call is made by name after 0.5 seconds and sets the camera's "Follow" motor distance
		// to 4.
		Invoke("InitCameraController",0.5f);
	}

	void InitCameraController()
	{
		com.ootii.Cameras.CameraController cameraController = FindObjectOfType<com.ootii.Cameras.CameraController>();
		if (cameraController != null) {
			com.ootii.Cameras.CameraMotor cameraFollow = cameraController.GetMotor<com.ootii.Cameras.CameraMotor>("Follow");
			cameraFollow.Distance = 4;
		}
	}

	public bool IsAnimationPlaying()
	{
		return this.GetComponent<Animation>().isPlaying;
	}

	public bool IsInteractiveAnimationPlaying()
	{
		return this.GetComponent<Animation>().isPlaying && _IsPlaInteractiveAnimation;
	}

	public bool IsSoundPlaying()
	{
		return this.GetComponent<AudioSource>() != null && this.GetComponent<AudioSource>().isPlaying;
	}

	//停止音频
	void StopAudioPlay()
	{
		if (this.GetComponent<AudioSource>())
		{
			this.GetComponent<AudioSource>().Stop();
		}
	}

	//播放音频
	void PlayAudio(string audioClipName)
	{
		if (string.IsNullOrEmpty(audioClipName))
		{
			this.GetComponent<AudioSource>().clip = null;
			return;
		}

		AudioClip clip = DAL.ResourceMgr.GetAudioById(audioClipName);
		print("aniCtl:playAudio "+ audioClipName+" "+(clip == null?"not found res":clip.ToString()));
		this.GetComponent<AudioSource>().clip = clip;

		if (this.GetComponent<AudioSource>().clip)
		{
			this.GetComponent<AudioSource>().Play();
		}
	}

	void PlayAnimation(string clipName)
	{
		// While the last clip is "f02_down_20_p", any request plays "f02_getup_20_p" instead and
		// the requested clip is dropped. The next call then plays normally.
		if (m_currentAniClip == "f02_down_20_p")
		{
			m_currentAniClip = "f02_getup_20_p";
			GetComponent<Animation>().CrossFadeQueued("f02_getup_20_p", 0.1f, QueueMode.PlayNow);
			return;
		}
		m_currentAniClip = clipName;
		// PlayNow starts the 0.1-second crossfade at once instead of waiting for the current clip
		// to end.
		GetComponent<Animation>().CrossFadeQueued(clipName, 0.1f, QueueMode.PlayNow);
	}

	//播放随机状态动画和音频
	string PlayRandom(string[] names, string[] audioNames)
	{
		if (names == null || names.Length == 0)
		{
			return null;
		}
		int index = UnityEngine.Random.Range(0, names.Length);
		string animName = names[index];

		// Steps forward one slot only. With 6 names, a pick at index 5 that matches the current
		// clip becomes index 0. In the idle set, index 0 moves to index 1, which is also
		// "f02_idle_00".
		if (animName == m_currentAniClip)
		{
			index = (index + 1) % names.Length;
			animName = names[index];
		}
		animName = names[index];
		PlayAnimation(animName);

		if (audioNames != null && audioNames.Length != 0)
		{
			// When the lengths match, the sound pairs with the clip: with 3 clips and 3 sounds,
			// index 2 plays sound 2. Otherwise the sound is chosen at random.
			int ai = audioNames.Length == names.Length ? index : UnityEngine.Random.Range(0, audioNames.Length);
			string audioName = audioNames[ai];
			PlayAudio(audioName);
		}

		// This is the name that was requested, which can differ from m_currentAniClip after the
		// getup override.
		return animName;
	}

	public void MStopAll()
	{
		StopAudioPlay();
		this.GetComponent<Animation>().Stop();
	}

	/*-开始空闲动画---*/
	public void MStartIdleAnimation()
	{
		// Walking takes priority over idle.
		if (GirlMoveOutDoor.instance.IsMove)
		{
			MMoveIdle();
			return;
		}
		StopAudioPlay();
		_IsPlaInteractiveAnimation = false;

		PlayRandom(_IdleAniNames, _IdleSounds);
	}
	public void MMoveIdle()
	{
		_IsPlaInteractiveAnimation = false;
		StopAudioPlay();

		// The walk restarts only if another clip was last or the animation has stopped, so calls
		// made every frame don't keep restarting the crossfade.
		if (m_currentAniClip != _MoveIdle[0])
		{
			PlayAnimation(_MoveIdle[0]);
		}
		else if (!GetComponent<Animation>().isPlaying)
		{
			PlayAnimation(_MoveIdle[0]);
		}
	}
	public void MSitDownSofa()
	{
		_IsPlaInteractiveAnimation = false;
		StopAudioPlay();

		PlayAnimation(_setDownSofa);
	}

	public void MSitSofaIdle()
	{
		_IsPlaInteractiveAnimation = false;
		StopAudioPlay();

		// The int overload of Random.Range excludes its upper bound, so this picks index 0 or 1.
		PlayAnimation(_MoveSitSofaIdle[UnityEngine.Random.Range(0, _MoveSitSofaIdle.Length)]);
	}
	public string MStartInteractiveAnimation(string[] animtionNames, string[] audioNames
		, bool waitingOtherInteractive = false)
	{

		// When waiting is requested and an interactive clip is still playing, it returns null and
		// leaves the audio, the flag and the clip unchanged.
		if (waitingOtherInteractive && IsInteractiveAnimationPlaying())
		{
			return null;
		}
		StopAudioPlay();

		_IsPlaInteractiveAnimation = true;
		return PlayRandom(animtionNames, audioNames);
	}




}
