using UnityEngine;
using TMPro;

/// <summary>
/// Runs a menu scene: the saved gem total, scene changes from its buttons, and its sounds.
/// </summary>
public class MainMenuManager : MonoBehaviour 
{
    [SerializeField]
    private TextMeshProUGUI labelTotalGems;

    [SerializeField]
    private AudioClip audioUnlock;

    [SerializeField]
    private AudioClip audioError;

    private void Start()
    {
        UpdateTotalGems();

        FindObjectOfType<MusicManager>().PlayMusic(MusicMode.Menu);
    }

    public void UpdateTotalGems()
    {
        labelTotalGems.text = PlayerPrefs.GetInt("Gems").ToString();
    }

    public void GoToScene(string sceneName)
    {
        Application.LoadLevel(sceneName);
    }

    public void PlayAudioUnlock()
    {
        GetComponent<AudioSource>().PlayOneShot(audioUnlock);
    }

    public void PlayAudioError()
    {
        GetComponent<AudioSource>().PlayOneShot(audioError);
    }
}
