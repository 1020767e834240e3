/*
 * Swings this object's local rotation back and forth between the MinPosition and MaxPosition Euler
 * angles, but only while the player is moving, alive and the countdown is zero. At start it also
 * spawns the chosen player model as a child, and ResetRotation restores the rotation it had then.
 */
using UnityEngine;

public class HamsterAnimator : MonoBehaviour
{
	public Vector3 MinPosition;
	public Vector3 MaxPosition;
	private Vector3 desiredPosition;
	private PlayerController playerController;
	private GameManager gameManager;
	private float desiredX;
	private Quaternion startRotation;
	public float Speed = 5f;
	private bool min = true;
	// Start is called before the first frame update
	void Start()    {
		startRotation = transform.localRotation;
		desiredPosition = MinPosition;
		desiredX = MinPosition.x;
		playerController = GameObject.Find("Player").GetComponent<PlayerController>();
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		SpawnModel();
	}
	void Update()    {
		if ((playerController.PlayerRigidBody.velocity == Vector3.zero) || (playerController.Dead) || (gameManager.CountDown != 0))
		{
			return;
		}
		float dist = Vector3.Distance(transform.localRotation.eulerAngles, desiredPosition);
		// Euler angles wrap at 360, so a gap near 360 also counts as arrival; each arrival flips
		// min and swaps the target.
		if ((dist < 1f) || ((dist > 359f)&&(dist<361f)))
		{
			min = !min;
			if (min)
			{
				desiredPosition = MinPosition;
			}
			else
			{
				desiredPosition = MaxPosition;
			}
		}
		transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(desiredPosition), Time.deltaTime * (playerController.Speed*2f));
	}
	void SpawnModel()
	{
		// The stored model index is zero-based, so index 0 loads Hammy1.
		GameObject model = Resources.Load("Player Models/Hammy" + (PlayerPrefs.GetInt("PlayerModel") + 1)) as GameObject;
		Instantiate(model, transform);
	}
	public void ResetRotation()
	{
		transform.localRotation = startRotation;
	}
}
