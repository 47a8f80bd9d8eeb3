/*
 * Shows one of four tip bubbles, for clean, beau, sleep and eat, beside the girl's head. Each
 * PanelShow method checks and clears its own flag and schedules ResetShowState for 10 seconds
 * later. It then plays the bubble's scale tween, hides the other three through CheckObjVisible,
 * and starts a 5-second wait before the bubble's alpha fade. Update moves every active bubble to
 * the head each frame once WaitInit has found the head transform, and GetPosition maps that point
 * from the main camera into UI camera space with per-scene offsets. The PanelHide and PanelEnd
 * methods stop the fade and deactivate the bubble.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class TipBombBoxScirpt : MonoBehaviour {

	public static TipBombBoxScirpt instace = null;
	public GameObject _panel_obj_calen;
	public GameObject _panel_obj_beau;
	public GameObject _panel_obj_sleep;
	public GameObject _panel_obj_eat;

	/// <summary>
	/// Null until WaitInit finds the head transform, so Update places no bubble before then.
	/// </summary>
	private Transform _girl;

	/// <summary>
	/// Per-bubble cooldown flags: each is false after its bubble shows, until the next
	/// ResetShowState sets all four back to true.
	/// </summary>
	bool can_show_clean=true;
	bool can_show_beau=true;
	bool can_show_sleep=true;
	bool can_show_eat=true;

	Vector3 screenPos = Vector3.zero;
	Vector3 screenPos2= Vector3.zero;
	Vector3 _tmpPosition = Vector3.zero;

	void Awake()
	{
		instace = this;
	}


	void Start () {
		StartCoroutine (WaitInit ());
	}

	IEnumerator WaitInit()
	{
		yield return new WaitForSeconds (0.2f);
		// The path Girl, f02, HeadPosition has to exist after the 0.2-second wait; if Find returns
		// null there, this line throws.
		_girl = UnityEngine.GameObject.Find ("Girl").transform.Find ("f02").transform.Find ("HeadPosition");
	}

	void CheckObjVisible(GameObject obj)
	{
		// Hides every bubble other than obj; the hide methods return early for bubbles that are
		// already inactive.
		if (_panel_obj_calen != obj)
			PanelHideClean ();
		if (_panel_obj_beau != obj)
			PanelHideBeau ();
		if (_panel_obj_sleep != obj)
			PanelHideSleep ();
		if (_panel_obj_eat != obj)
			PanelHideEat ();
	}

	public void PanelShowClean(bool clean= false)
	{
		// Passing true clears the cooldown, so the bubble shows even within 10 seconds of its last
		// show.
		if (clean)
			can_show_clean = clean;
		if (!can_show_clean)
			return;

		can_show_clean = false;
		// Each show queues its own ResetShowState, which re-enables all four flags; a clean show
		// at 0 s and an eat show at 6 s are both ready again at 10 s.
		Invoke ("ResetShowState", 10.0f);

		if (_panel_obj_calen != null)
		{
			_panel_obj_calen.SetActive (true);
			TweenScale me = _panel_obj_calen.GetComponent<TweenScale> ();
			me.enabled = true;
			me.ResetToBeginning ();
			me.PlayForward ();

			StartCoroutine (HidPanleClean ());
			CheckObjVisible (_panel_obj_calen);
		}

		// Calling Update here places the new bubble at the head in the same frame instead of one
		// frame later.
		Update ();
	}

	public void PanelHideClean()
	{
		if (_panel_obj_calen != null) {
			if (!_panel_obj_calen.activeSelf)
				return;
			// The fade stops and alpha goes back to 1, so the next show starts opaque even when
			// another bubble cut the fade short.
			_panel_obj_calen.GetComponent<TweenAlpha> ().enabled = false;
			_panel_obj_calen.GetComponent<UISprite> ().alpha = 1;
			_panel_obj_calen.SetActive (false);
		}
	}

	IEnumerator HidPanleClean()
	{
		// The bubble stays fully visible for 5 seconds before its alpha fade begins.
		yield return new WaitForSeconds (5);

		TweenAlpha al = _panel_obj_calen.GetComponent<TweenAlpha> ();
		al.enabled = true;
		al.ResetToBeginning ();
		al.PlayForward ();
	}

	public void PanelCleanEnd()
	{
		PanelHideClean ();
	}

	/// <summary>
	/// Follows the same flow as PanelShowClean for its own bubble and flag, as do the sleep and eat
	/// versions below.
	/// </summary>
	public void PanelShowBeau(bool beau= false)
	{
		if (beau)
			can_show_beau = beau;
		if (!can_show_beau)
			return;

		can_show_beau = false;
		Invoke ("ResetShowState", 10.0f);

		if (_panel_obj_beau != null) {
			_panel_obj_beau.SetActive (true);
			TweenScale me = _panel_obj_beau.GetComponent<TweenScale> ();
			me.enabled = true;
			me.ResetToBeginning ();
			me.PlayForward ();
			StartCoroutine (HidPanleBeau ());
			CheckObjVisible (_panel_obj_beau);
		}
		Update ();
	}

	public void PanelHideBeau()
	{
		if (_panel_obj_beau != null)
		{
			if (!_panel_obj_beau.activeSelf)
				return;
			_panel_obj_beau.GetComponent<TweenAlpha> ().enabled = false;
			_panel_obj_beau.GetComponent<UISprite> ().alpha = 1;
			_panel_obj_beau.SetActive (false);
		}
	}

	IEnumerator HidPanleBeau()
	{
		yield return new WaitForSeconds (5);

		TweenAlpha al = _panel_obj_beau.GetComponent<TweenAlpha> ();
		al.enabled = true;
		al.ResetToBeginning ();
		al.PlayForward ();
	}

	public  void PanelBeauEnd()
	{
		PanelHideBeau ();
	}

	public void PanelShowSleep(bool sleep = false)
	{
		if (sleep)
			can_show_sleep = sleep;
		if (!can_show_sleep)
			return;

		can_show_sleep = false;
		Invoke ("ResetShowState", 10.0f);

		if (_panel_obj_sleep != null)
		{
			_panel_obj_sleep.SetActive (true);
			TweenScale me = _panel_obj_sleep.GetComponent<TweenScale> ();
			me.enabled = true;
			me.ResetToBeginning ();
			me.PlayForward ();
			StartCoroutine (HidPanleSleep ());
			CheckObjVisible (_panel_obj_sleep);
		}
		Update ();
	}

	public void PanelHideSleep()
	{
		if (_panel_obj_sleep != null)
		{
			if (!_panel_obj_sleep.activeSelf)
				return;
			_panel_obj_sleep.GetComponent<TweenAlpha> ().enabled = false;
			_panel_obj_sleep.GetComponent<UISprite> ().alpha = 1;
			_panel_obj_sleep.SetActive (false);
		}
	}

	IEnumerator HidPanleSleep()
	{
		yield return new WaitForSeconds (5);
		TweenAlpha al = _panel_obj_sleep.GetComponent<TweenAlpha> ();
		al.enabled = true;
		al.ResetToBeginning ();
		al.PlayForward ();
	}

	public  void PanelSleepEnd()
	{
		PanelHideSleep ();
	}

	public void PanelShowEat(bool eat=false)
	{
		if (eat)
			can_show_eat = eat;
		if (!can_show_eat)
			return;

		can_show_eat = false;
		Invoke ("ResetShowState", 10.0f);

		if (_panel_obj_eat != null)
		{
			_panel_obj_eat.SetActive (true);
			TweenScale me = _panel_obj_eat.GetComponent<TweenScale> ();
			me.enabled = true;
			me.ResetToBeginning ();
			me.PlayForward ();
			StartCoroutine (HidPanleEat ());
			CheckObjVisible (_panel_obj_eat);
		}
		Update ();
	}

	public void PanelHideEat()
	{
		if (_panel_obj_eat != null)
		{
			if (!_panel_obj_eat.activeSelf)
				return;
			_panel_obj_eat.GetComponent<TweenAlpha> ().enabled = false;
			_panel_obj_eat.GetComponent<UISprite>().alpha = 1;
			_panel_obj_eat.SetActive (false);
		}
	}
	IEnumerator HidPanleEat()
	{
		yield return new WaitForSeconds (5);

		TweenAlpha al = _panel_obj_eat.GetComponent<TweenAlpha> ();
		al.enabled = true;
		al.ResetToBeginning ();
		al.PlayForward ();
	}

	public  void PanelEatEnd()
	{
		PanelHideEat();
	}


	void ResetShowState()
	{
		can_show_clean = true;
		can_show_beau = true;
		can_show_sleep = true;
		can_show_eat = true;
	}

	void Update () 
	{
		if (_girl != null)
		{
			// GetPosition is recomputed for each active bubble, so every active bubble lands on
			// the same head point.
			if (_panel_obj_beau.activeSelf) {
				GetPosition ();
				_panel_obj_beau.transform.position = _tmpPosition;
			}

			if (_panel_obj_calen.activeSelf) {
				GetPosition ();
				_panel_obj_calen.transform.position = _tmpPosition;
			}
			if (_panel_obj_eat.activeSelf) {
				GetPosition ();
				_panel_obj_eat.transform.position = _tmpPosition;
			}
			if (_panel_obj_sleep.activeSelf) {
				GetPosition ();
				_panel_obj_sleep.transform.position = _tmpPosition;
			}
		}
	}

	void GetPosition()
	{
		// The head is projected to screen pixels with the main camera, then turned into UI camera
		// world space so the bubble widgets can be placed on it.
		screenPos = Camera.main.WorldToScreenPoint(_girl.position);
		screenPos2 =  UICamera.mainCamera.ScreenToWorldPoint(screenPos);

		if (SceneManager.GetActiveScene ().name == "BedRoom_Scene") {
			// Offsets depend on the scene; for example, a head at (0.2, 0.5) in BedRoom_Scene puts
			// the bubble at (0.1, -0.35, 0.1). Scenes not named here use the LivingRoom_Scene
			// offsets.
			_tmpPosition.Set (screenPos2.x - 0.1f, screenPos2.y - 0.85f, 0.1f);
		} else if (SceneManager.GetActiveScene ().name == "DiningRoom_Scene") {
			_tmpPosition.Set (screenPos2.x + 0.3f, screenPos2.y - 0.35f, 0.1f);
		} else if (SceneManager.GetActiveScene ().name == "LivingRoom_Scene") {
			_tmpPosition.Set (screenPos2.x + 0.3f, screenPos2.y + 0.2f, 0.1f);
		} else {
			_tmpPosition.Set (screenPos2.x + 0.3f, screenPos2.y + 0.2f, 0.1f);
		}
	}
}
