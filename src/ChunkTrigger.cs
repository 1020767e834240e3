/*
 * On the player's first entry, records the parent's position as the safe spot and, after 0.1 s,
 * has GameManager spawn another chunk.
 */
using UnityEngine;

public class ChunkTrigger : MonoBehaviour {
    bool triggered = false;

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player" && !triggered)
        {
            other.gameObject.GetComponent<PlayerController>().LastSafeSpot = transform.parent.position;
            Invoke("NextChunk", 0.1f);
            triggered = true;
        }
    }

    void NextChunk()
    {
        GameObject.Find("Game Manager").GetComponent<GameManager>().NextChunk();
    }
	
}
