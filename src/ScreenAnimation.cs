using UnityEngine;

public class ScreenAnimation : MonoBehaviour 
{
	public Texture[] _screene_texture;
	public MeshRenderer _meshrender;

	float time_add=0;

	int tag1 = 0;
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
			_meshrender.material.mainTexture = _screene_texture[tag1];
			tag1++;
			if (tag1 >= _screene_texture.Length)
			{
				tag1 = 0;
			}
		}

	}
}
