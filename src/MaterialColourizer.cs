/*
 * Tints every material on this renderer with GameManager's ChunkColour at start, then blends
 * toward each new ChunkColour while keeping the current alpha.
 */
using UnityEngine;

public class MaterialColourizer : MonoBehaviour {
    public float Duration = 5;
    float t = 0;
    GameManager gameManager;

	// Use this for initialization
	void Start ()
    {
        gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
        Material[] materials = GetComponent<Renderer>().materials;
        foreach (Material m in materials)
            m.SetColor("_Color", gameManager.ChunkColour);
	}
	
	// Update is called once per frame
	void Update () {

        // Alpha comes from the first material, so the blend leaves transparency as it is.
        Color targetColour = new Color(gameManager.ChunkColour.r, gameManager.ChunkColour.g, gameManager.ChunkColour.b, GetComponent<Renderer>().material.color.a); ;

        // Each frame lerps from the current colour by a t that rises by deltaTime/Duration, so the
        // change speeds up until the colours match exactly; t then resets for the next change.
        if (GetComponent<Renderer>().material.color != targetColour)
        {
            Material[] materials = GetComponent<Renderer>().materials;
            foreach (Material m in materials)
                m.SetColor("_Color", Color.Lerp(GetComponent<Renderer>().material.color, 
                    targetColour, t));
        }
        else
            t = 0;

        if (t < 1)
            t += Time.deltaTime / Duration;
    }
}
