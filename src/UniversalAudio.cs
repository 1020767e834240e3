using UnityEngine;

/// <summary>
/// The game's sound effects on this object's AudioSource. The gem sound has its own source with a
/// PitchIncreaser, so each gem sounds higher than the last.
/// </summary>
public class UniversalAudio : MonoBehaviour 
{
    [SerializeField]
    private AudioClip audioCountDown;

    [SerializeField]
    private AudioClip audioBoost;

    [SerializeField]
    private AudioClip audioMagnet;

    [SerializeField]
    private AudioClip audioGoal;

    [SerializeField]
    private PitchIncreaser gemPitchIncreaser;

    private AudioSource myAudio;

    private void Awake()
    {
        // GameManager.Start plays the first count-down sound, so the source is fetched here.
        myAudio = GetComponent<AudioSource>();
    }

    public void PlayCountDown()
    {
        myAudio.PlayOneShot(audioCountDown);
    }

    public void PlayGem()
    {
        gemPitchIncreaser.Play();
    }

    public void PlayBoost()
    {
        myAudio.PlayOneShot(audioBoost);
    }

    public void PlayMagnet()
    {
        myAudio.PlayOneShot(audioMagnet);
    }

    public void PlayGoal()
    {
        myAudio.PlayOneShot(audioGoal);
    }
}
