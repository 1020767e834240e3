using UnityEngine;
using UnityEngine.UI;

public class RandomImageColour : MonoBehaviour 
{
    public Color[] PossibleColours;

    // Use this for initialization
    private void Start() 
    {
        NewColour();
    }

    // Update is called once per frame
    private void Update() 
    {

    }

    private void NewColour()
    {
        // The upper bound is exclusive, so every entry can be picked. PossibleColours needs at
        // least one entry.
        GetComponent<Image>().color = PossibleColours[Random.Range(0, PossibleColours.Length)];
    }
}
