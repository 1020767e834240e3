/*
 * Each Play sounds the AudioSource, then adds Increment to its pitch while it is below MaxPitch;
 * with the defaults, plays go 0.25, 0.35, 0.45.
 */
using UnityEngine;

public class PitchIncreaser : MonoBehaviour
{
	public float StartPitch = 0.25f;
	public float Increment = 0.1f;
	public float MaxPitch = 5f;
	// Start is called before the first frame update
	void Start()    {
		GetComponent<AudioSource>().pitch = StartPitch;
	}
	public void Play()
	{
		GetComponent<AudioSource>().Play();
		if (GetComponent<AudioSource>().pitch<MaxPitch)
		{
			GetComponent<AudioSource>().pitch += Increment;
		}
	}
}
