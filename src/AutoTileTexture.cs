using UnityEngine;

public class AutoTileTexture : MonoBehaviour {
    public UnityEngine.Texture Texture;
    public float ScaleToTilesWall = 1;

	// Use this for initialization
	void Start () {
        GetComponent<Renderer>().material.mainTexture = Texture;
        // Tiling follows world scale, so a lossy scale of 4×2 with a factor of 1 repeats the
        // texture 4 by 2. It is set only once, at Start.
        GetComponent<Renderer>().material.mainTextureScale = new Vector2(transform.lossyScale.x * ScaleToTilesWall, transform.lossyScale.y * ScaleToTilesWall);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
