/*
 * Hides its first child, then after 0.1 seconds spawns one random prefab at its position under its
 * parent; a null entry spawns nothing.
 */
using UnityEngine;

public class PickupSpawner : MonoBehaviour
{
	[SerializeField]
	private GameObject[] prefabs;
	// Start is called before the first frame update
	void Start()    {
		transform.GetChild(0).gameObject.SetActive(false);
		Invoke("Spawn", 0.1f);
	}
	void Spawn()
	{
		GameObject newShape = prefabs[Random.Range(0, prefabs.Length)];
		if (newShape != null)
		{
			Instantiate(newShape, transform.position, Quaternion.identity, transform.parent);
		}
	}
}
