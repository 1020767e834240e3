/*
 * Erases all saved preferences on start, then loads the Splash scene.
 */
using UnityEngine;

public class ResetPlayerPrefs : MonoBehaviour 
{
	void Start () 
    {
        PlayerPrefs.DeleteAll();
        print("Done.");

        Application.LoadLevel("Splash");
	}
	
	void Update () 
    {
	
	}
}
