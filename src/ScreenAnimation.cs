using UnityEngine;

public class ScreenAnimation : MonoBehaviour 
{
	public Texture[] _screene_texture;
	public MeshRenderer _meshrender;

	float time_add=0;

	int texture_index = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		time_add += Time.deltaTime;
		// Swaps the texture every 2 s in a loop. The array must not be empty, or indexing throws.
		if (time_add >= 2)
		{
			time_add = 0;
			_meshrender.material.mainTexture = _screene_texture[texture_index];
			texture_index++;
			if (texture_index >= _screene_texture.Length)
			{
				texture_index = 0;
			}
		}

	}
}
