/*
 * Defines BackToMainGame with an empty body, so calling it does nothing.
 */
using UnityEngine;

public class CloakSceneBack : MonoBehaviour {

	public void BackToMainGame()
	{
	}
}
