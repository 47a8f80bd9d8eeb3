/*
 * Runs the AR screen's camera feed and photo flow. Awake starts InitWebCam, which asks for camera
 * permission, builds front and rear WebCamTextures and plays the rear one. Update then puts
 * activeCam on camera_texture's material each frame, and ChangeTextureSize orients that quad for
 * whichever feed is active. Photo hides the main UI and pauses the feed and, if it is running, the
 * pet animation; the capture coroutine then reads the screen into screenshot and shows it in the
 * preview panel, where it can be saved, shared or discarded. info_is_visible, toggled by Info,
 * blocks most buttons here and in PetTouchControl.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CamerControl : MonoBehaviour
{
	private WebCamTexture frontWebcamTexture;
	private WebCamTexture rearWebcamTexture;
	private WebCamDevice[] devices;
	/// <summary>
	/// Holds frontWebcamTexture or rearWebcamTexture, or stays null until permission is granted;
	/// the other methods play, pause and swap only this one.
	/// </summary>
	[HideInInspector]
	public WebCamTexture activeCam;
	public MeshRenderer camera_texture;
	public static CamerControl instance;
	public bool info_is_visible=false;
	public GameObject panel_info;
	public GameObject ObjMain;
	public GameObject ObjPhoto;
	public UITexture texture_pothto;

	public SceneChangerBehaviourScript scenechange;

	Texture2D screenshot;
	bool photo_paused_animation;


	void Awake ()
	{
		AndroidCamera.Instance.OnImageSaved += OnAndroidImageSaved; 
		StartCoroutine (InitWebCam());
		ChangeTextureSize ();
		instance = this;
		// The stored flag makes the info panel open by itself only on the first AR load, and later
		// loads skip it.
		if( PlayerPrefs.GetInt ("Is_First_LoadAr", 0) == 0)
		{
			PlayerPrefs.SetInt ("Is_First_LoadAr", 1);
			Info ();
		}
	}

	IEnumerator InitWebCam()
	{
		yield return new WaitForSeconds (0.5f);
		// If the user refuses, nothing below runs, activeCam stays null and the null-guarded
		// camera methods do nothing.
		yield return Application.RequestUserAuthorization (UserAuthorization.WebCam);

		if (Application.HasUserAuthorization (UserAuthorization.WebCam))
		{
			devices = WebCamTexture.devices;

			string front = string.Empty;
			string rear = string.Empty;

			// When several devices face the same way, the last one listed is kept.
			for (int i = 0; i < devices.Length; i++)
			{
				if (devices [i].isFrontFacing)
				{
					front = devices [i].name;
				} else
				{
					rear = devices [i].name;
				}
			}

			frontWebcamTexture = new WebCamTexture(front);
			rearWebcamTexture = new WebCamTexture(rear);
			// Both textures start stopped, so only the feed chosen below is opened.
			frontWebcamTexture.Stop ();
			rearWebcamTexture.Stop ();


			activeCam = rearWebcamTexture;


			PlayCamera ();
		}
	}


	void PlayCamera()
	{
		if (activeCam != null) {
			
			activeCam.Play ();
			ChangeTextureSize ();

		}
	}

	void PauseCamera()
	{
		if (activeCam != null) {
			
			activeCam.Pause ();

		}
	}

	bool HasFrontCamera()
	{
		if (Application.isEditor)
			return false;
		return frontWebcamTexture.deviceName != string.Empty;
	}

	public void ExchangeCamera()
	{
		if (info_is_visible)
			return;
		
		if (activeCam == null)
		{
			
			return;
		}

		// In the editor HasFrontCamera returns false, so the swap never happens there.
		if (!HasFrontCamera())
		{
			return;
		}


		if (activeCam != null) {
			// The current feed stops before the other one plays, so only one device is open at a
			// time.
			activeCam.Stop ();
			if (activeCam == frontWebcamTexture) {
				activeCam = rearWebcamTexture;
			} else {
				activeCam = frontWebcamTexture;
			}

			activeCam.Play ();
			ChangeTextureSize ();
		}
	}

	public void Info()
	{
		if (info_is_visible) {
			info_is_visible = false;
		} else {
			info_is_visible = true;
		}
		if (panel_info != null)
			panel_info.SetActive (info_is_visible);
	}

	public void Photo()
	{
		if (info_is_visible)
			return;
		if (ObjMain != null)
			ObjMain.SetActive (false);
		
		// The capture coroutine reads the screen about a second later, after ObjMain was hidden
		// above, so the main UI stays out of the image; pausing the feed now freezes the frame
		// that gets captured.
		SaveImage ();
		PauseCamera ();
		photo_paused_animation = PetTouchControl.instance.is_animation;
		if (photo_paused_animation)
		{
			PetTouchControl.instance.PauseAnimation ();
		}
	}

	void WaitSaveImage()
	{
		if (ObjPhoto != null)
			ObjPhoto.SetActive (true);

		if (screenshot != null)
		{
			texture_pothto.mainTexture = screenshot;
		}
	}

	public void CloseObjMain()
	{
		if (ObjMain != null)
			ObjMain.SetActive (true);
		if (ObjPhoto != null)
			ObjPhoto.SetActive (false);
		if (screenshot != null) {
			Destroy (screenshot);
		}
		PlayCamera ();
		// PauseAnimation toggles, so this resumes the animation only when Photo paused it.
		if (photo_paused_animation)
			PetTouchControl.instance.PauseAnimation ();
	}

	public void Left()
	{
		
	}
	public void Right()
	{
		
	}

	public void Deleat()
	{
		if (screenshot != null) {
			Destroy (screenshot);
		}
		CloseObjMain ();
	}


	string shareLink = "https://play.google.com/store/apps/details?id=talking.dalvilio.girl";
	public void Share()
	{
		// Without a captured photo, Share does nothing.
		if (screenshot != null)
		{
			Debug.LogWarning ("share screen shot ...");

			UM_ShareUtility.ShareMedia("Share to Friends", "I found a Cool talking Game,the link is " + shareLink + " ,I Wish play with you.Come join me!", screenshot);
		}
	}


	void ChangeTextureSize()
	{
		
		if (activeCam != null) {
			if (activeCam == frontWebcamTexture) {
				if (camera_texture != null) {
					// The front feed gets a negated z scale and the rotation opposite to the rear
					// feed's, which flips the quad for that camera.
					camera_texture.transform.localScale = new Vector3 (1, 1, -0.8f);
					camera_texture.transform.rotation = Quaternion.Euler (0, 90, -90);
				}
			} else if (activeCam == rearWebcamTexture) {
				if (camera_texture != null) {
					camera_texture.transform.localScale = new Vector3 (1, 1, 0.8f);
					camera_texture.transform.rotation = Quaternion.Euler (0, -90, 90);
				}
			}
		}

	}


	public void Back()
	{
		if (info_is_visible)
			return;
		scenechange.ARBackMethod ();
	}


	void Update()
	{
		if (camera_texture != null) {
			if (activeCam != null) {
				// Reassigned every frame, so a change of activeCam appears on the next frame with
				// no further work.
				camera_texture.material.mainTexture = activeCam;
			}
		}
	}


	public void SaveImage()
	{
		StartCoroutine (getTexture2d ());
	}

	IEnumerator getTexture2d()
	{
		if (GameObject.Find ("SleepSceneModifier").GetComponent<FadeIn> () != null) {
			GameObject.Find ("SleepSceneModifier").GetComponent<FadeIn> ().StartFadeIn (1);
		}

		// The one-second wait lets the hidden UI take effect, and WaitForEndOfFrame lets
		// ReadPixels read the fully rendered frame.
		yield return new WaitForSeconds (1);
		yield return new WaitForEndOfFrame();

		// RGB24 with no mipmaps; Apply uploads the read pixels so the texture can be shown in
		// texture_pothto.
		screenshot = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,false);
		screenshot.ReadPixels(new Rect(0,0,Screen.width,Screen.height),0,0,false);
		screenshot.Apply();

		WaitSaveImage ();
	}


	void OnDestroy()
	{
		// Unsubscribing stops the Android plugin from calling into this destroyed object.
		if( AndroidCamera.Instance != null) {
			AndroidCamera.Instance.OnImageSaved -= OnAndroidImageSaved; 
		}

		print ("Script was destroyed");
		// Both feeds are stopped so the device camera is released when this object goes away.
		if (frontWebcamTexture != null) {
			frontWebcamTexture.Stop ();
			frontWebcamTexture = null;
		}
		if (rearWebcamTexture != null) {
			rearWebcamTexture.Stop ();
			rearWebcamTexture = null;
		}
		activeCam = null;
	}

	public void Save()
	{
		SaveImageToGalalry (screenshot);
	}

	public void SaveImageToGalalry(Texture2D image) {
		// Only Android and iOS save; on other platforms the call does nothing. The Android result
		// comes back through OnAndroidImageSaved.
		switch(Application.platform) {
		case RuntimePlatform.Android:
			AndroidCamera.Instance.SaveImageToGallery (image, "Screenshot");
			break;
		case RuntimePlatform.IPhonePlayer:
			IOSCamera.Instance.SaveTextureToCameraRoll(image);
			break;
		}
	}

	//--------------------------------------
	// Android Events
	//--------------------------------------
	private void OnAndroidImageSaved(GallerySaveResult res) {
		// Converts the Android plugin's result into the shared result type so one popup handler
		// can serve it.
		OnImageSaved(new UM_ImageSaveResult(res.imagePath, res.IsSucceeded));
	}

	//--------------------------------------
	// GUI Events
	//--------------------------------------
	private void OnImageSaved(UM_ImageSaveResult result) {
		if(result.IsSucceeded) {
			MNPopup p1 = new MNPopup("Image Saved", result.imagePath);
			p1.AddAction("Ok", () => { });
			p1.Show();
		} else {
			MNPopup p1 = new MNPopup("Failed", "Image Save Failed");
			p1.AddAction("Ok", () => { });
			p1.Show();
		}
	}

}
