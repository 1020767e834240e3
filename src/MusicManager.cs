using UnityEngine;
using System.Collections;

/// <summary>
/// One copy survives scene loads and plays random game tracks, or nothing in menu mode.
/// </summary>
public class MusicManager : MonoBehaviour 
{
	[SerializeField]
    private AudioClip[] musicGame;

    [SerializeField]
    private AudioClip musicMenu;

	private MusicMode currentMode = MusicMode.Unset;

    private AudioSource myAudio;
    private float startVolume;
    private float downVolume;
    private float downLevel = 0.25f;

	/// <summary>
    /// Called when the script is first added to the game object. Is only called once per object.
    /// </summary>
    void Awake()
    {
        // The count includes this object, so a duplicate from reloading a scene destroys itself
        // and the first copy keeps playing.
        GameObject[] musicManagers = GameObject.FindGameObjectsWithTag("MusicManager");
        if(musicManagers.Length > 1)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () 
	{
		myAudio = GetComponent<AudioSource>();

        startVolume = myAudio.volume;
        // With a start volume of 1, the menu level is 0.25.
        downVolume = startVolume * downLevel;

		// Start with music on low volume, assume we are at the menu.
        myAudio.volume = downVolume;
	}
	
	/// <summary>
    /// FixedUpdate is called every fixed framerate frame, if the MonoBehaviour is enabled.
    /// </summary>
    void FixedUpdate()
    {
        // When a clip ends, the mode is cleared so PlayMusic does not return early. Game mode then
        // picks a new random track.
        if(myAudio.isPlaying)
        {
            return;
        }

        if(currentMode != MusicMode.Unset)
        {
            MusicMode mode = currentMode;
            currentMode = MusicMode.Unset;

            PlayMusic(mode);
        }
    }

	public void PlayMusic(MusicMode mode)
	{
		// Repeating the current mode is ignored, so a playing game track is not restarted.
		if(mode == currentMode)
		{
			return;
		}

        // Muted requests return before currentMode changes.
        if(PlayerPrefs.GetInt("MuteMusic") == 1)
        {
            return;
        }

        switch(mode)
        {
            case MusicMode.Game:
                myAudio.clip = musicGame[Random.Range(0, musicGame.Length)];
                myAudio.Play();
                break;

            case MusicMode.Menu:
                myAudio.Stop();
                break;
        }

		currentMode = mode;
	}

	public void StopMusic()
	{
		myAudio.Stop();
	}

    public void FadeUp()
    {
		StopAllCoroutines();
        StartCoroutine(DoFadeUp());
    }

    private IEnumerator DoFadeUp()
    {
        while(myAudio.volume < startVolume)
        {
            // Rises 1.0 per second of frame time, so 0.25 to 1 takes 0.75 s. Any overshoot is
            // clamped below.
            myAudio.volume += Time.deltaTime;
            yield return null;
        }

        if(myAudio.volume > startVolume)
        {
            myAudio.volume = startVolume;
        }
    }

    public void FadeDown()
    {
		StopAllCoroutines();
        StartCoroutine(DoFadeDown());
    }

    private IEnumerator DoFadeDown()
    {
        while(myAudio.volume > downVolume)
        {
            // Falls at the same rate as the fade up and is clamped at downVolume.
            myAudio.volume -= Time.deltaTime;
            yield return null;
        }

        if(myAudio.volume < downVolume)
        {
            myAudio.volume = downVolume;
        }
    }

}
