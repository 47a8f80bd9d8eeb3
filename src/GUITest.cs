/*
 * Draws two immediate-mode GUI toggles, one with a text label and one with a texture, and stores
 * each toggle's state back into its field on every OnGUI pass.
 */
using UnityEngine;

public class GUITest : MonoBehaviour {

	public Texture aTexture;
	private bool toggleTxt = false;
	private bool toggleImg = false;

	// Use this for initialization
	void Start () {
	
	}

	void OnGUI()
	{
		toggleTxt = GUI.Toggle (new Rect (10, 10, 100, 30), toggleTxt, "A Toggle text");
		toggleImg = GUI.Toggle (new Rect (10, 50, 50, 50), toggleImg, aTexture);
	}
}
