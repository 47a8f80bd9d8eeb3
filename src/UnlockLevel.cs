using UnityEngine;

/// <summary>
/// Has no behaviour of its own.
/// </summary>
public class UnlockLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	
}
