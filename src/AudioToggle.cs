using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so attaching it has no effect.
/// </summary>
public class AudioToggle : MonoBehaviour 
{
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
