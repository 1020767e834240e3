using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pickup : MonoBehaviour
{
	public float Value = 1f;
	public PickupType PickupType;
	private GameManager gameManager;
	private Transform playerTransform;
	private bool magnet = false;
	private float magnetDistance = 7.5f;
	private float magnetSpeed = 10f;

	// Start is called before the first frame update
	void Start()    {

	}

	// Update is called once per frame
	void Update()    {
		// Only gems react to the magnet.
		if (PickupType == PickupType.Gem)
		{
			if (gameManager == null)
			{
				gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
			}
			// Once pulled, a gem keeps following even if the magnet ends, since magnet is never
			// cleared.
			if (gameManager.Magnet)
			{
				if (playerTransform == null)
				{
					playerTransform = GameObject.Find("Player").transform;
				}
				if (Vector3.Distance(transform.position, playerTransform.position) < magnetDistance)
				{
					magnet = true;
				}
			}
			if (magnet)
			{
				// Lerping by a tenth of the gap per frame slows as it nears, but the trigger fires
				// before it arrives.
				transform.position = Vector3.Lerp(transform.position, playerTransform.position, Time.deltaTime * magnetSpeed);
			}
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			HandlePickup(other.transform.gameObject);
		}
	}
	void HandlePickup(GameObject other)
	{
		StartCoroutine(Shrink());
	}
	IEnumerator Shrink()
	{
		// Disabling the collider first stops a second trigger from counting the same item twice.
		GetComponent<BoxCollider>().enabled = false;
		GameObject.Find("Game Manager").GetComponent<GameManager>().PickupItem(PickupType);
		// Lerp only approaches zero, so shrinking stops once scale is within 0.25 of zero.
		while (Vector3.Distance(transform.localScale, Vector3.zero) > 0.25f)
		{
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 10f);
			yield return null;
		}
		KillMe();
	}
	void KillMe()
	{
		Destroy(gameObject);
	}
}
