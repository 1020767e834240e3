using UnityEngine;

/// <summary>
/// Wipes every saved preference each time this object starts.
/// </summary>
public class ClearPlayerPrefs : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
		PlayerPrefs.DeleteAll();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
