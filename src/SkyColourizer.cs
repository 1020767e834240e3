/*
 * Picks a random sky colour at start and every 30 seconds, and blends the fog colour and the
 * skybox _Color2 toward it each frame.
 */
using UnityEngine;

public class SkyColourizer : MonoBehaviour {
    public Color[] PossibleColours;
    public float Duration = 5;
    public Color SkyColour = Color.red;
    public Color PreviousColour = Color.blue;
    float t = 0;

    // Use this for initialization
    void Start () {
        SkyColour = PossibleColours[Random.Range(0, PossibleColours.Length)];
        SetColour(SkyColour);
        InvokeRepeating("NewColour", 30, 30);
    }
	
	// Update is called once per frame
	void Update () {

        Color targetColour = new Color(SkyColour.r, SkyColour.g, SkyColour.b);

        // Blends from the current fog colour, which SetColour also copies to the skybox; t rises
        // by deltaTime/Duration and resets once the fog matches exactly.
        if (RenderSettings.fogColor != targetColour)
            SetColour(Color.Lerp(RenderSettings.fogColor, targetColour, t));
        else
            t = 0;

        if (t < 1)
            t += Time.deltaTime / Duration;
    }

    void NewColour()
    {
        PreviousColour = SkyColour;
        SkyColour = PossibleColours[Random.Range(0, PossibleColours.Length)];
    }

    void SetColour(Color c)
    {
        RenderSettings.skybox.SetColor("_Color2", c);
        RenderSettings.fogColor = c;
    }
}
