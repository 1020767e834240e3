using UnityEngine;

public class BallCustomiser : MonoBehaviour {
    [SerializeField]
    Color[] possibleColours;

	// Use this for initialization
	void Start () {
        // An unset key gives 0, the first colour. A stored index outside possibleColours throws.
        int colourNumber = PlayerPrefs.GetInt("Hamster Ball Colour");

        SetColour(colourNumber);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void SetColour(int number)
    {
        Material[] materials = GetComponent<Renderer>().materials;
        foreach (Material m in materials)
            m.SetColor("_Color", possibleColours[number]);
    }
}
