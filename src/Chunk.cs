/*
 * Represents one piece of track that spawns at most one follower and destroys itself once far
 * behind the player. GameManager calls NextChunk on the newest chunk. That call picks left or
 * right at random, instantiates a prefab from GameManager's list at the matching spawner, mirrors
 * it on x and records the side on the new chunk. The spawned flag limits each chunk to one
 * follower. Update destroys the chunk when its z is below the player's and it is more than 200
 * units away.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MaterialColourizer))]
public class Chunk : MonoBehaviour {
    public GameObject SpawnerRight;
    public GameObject SpawnerLeft;
    public bool FirstChunk;
    public bool FacesLeft;
    public List<GameObject> DisallowedChildren = new List<GameObject>();

    bool spawned = false;
    GameManager gameManager;
    Vector3 endPosition;
    Vector3 startPosition;
    bool endPointSet = false;
    Transform playerTransform;

    // Use this for initialization
    void Start() {
        gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
        playerTransform = GameObject.Find("Player").transform;
    }

    // Update is called once per frame
    void Update() {
        // The player's point is moved to this chunk's height, so only horizontal distance counts.
        float dist = Vector3.Distance(transform.position, new Vector3(playerTransform.position.x, transform.position.y, playerTransform.position.z));

        if (transform.position.z < playerTransform.position.z && dist > 200)
        {
            Destroy(gameObject);
        }
    }

    public void SetEndPosition(Vector3 pos)
    {
        endPointSet = true;
        startPosition = transform.position;
        endPosition = pos;
    }

    public GameObject NextChunk()
    {
        if (spawned)
            return null;

        bool left = Random.Range(0, 2) == 0;

        return SpawnNextChunk(left);
    }

    GameObject SpawnNextChunk(bool left)
    {
        if (spawned)
            return null;

        Vector3 spawnPos = Vector3.zero;

        if (left)
            spawnPos = SpawnerLeft.transform.position;
        else
            spawnPos = SpawnerRight.transform.position;

        GameObject prefab = GetNextPrefab(left);

        GameObject next = Instantiate(prefab, spawnPos, prefab.transform.rotation);
        next.transform.position = new Vector3(next.transform.position.x, next.transform.position.y, next.transform.position.z);

        // Left mirrors the new chunk, and a parent that is already mirrored flips the sign back;
        // for example, a parent at x scale -1 spawning left gives mod 1.
        float mod = left ? -1 : 1;

        if (transform.localScale.x < 0)
            mod *= -1;

        next.transform.localScale = new Vector3(next.transform.localScale.x * mod, next.transform.localScale.y, next.transform.localScale.z);

        next.GetComponent<Chunk>().FacesLeft = left;
        spawned = true;
        return next;
    }

    GameObject GetNextPrefab(bool left)
    {
        // Looked up here too because GameManager.Awake can call NextChunk before this chunk's
        // Start has run.
        if (gameManager == null)
            gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();

        GameObject prefab = gameManager.PossibleChildren[Random.Range(0, gameManager.PossibleChildren.Length)];

        // TestChunk replaces the random pick but still goes through the disallowed re-roll below.
        if (gameManager.TestChunk != null)
            prefab = gameManager.TestChunk;

        int loop = 0;

        // Re-rolls up to 100 times; if every try is disallowed, the last pick is returned anyway.
        while (DisallowedChildren.Contains(prefab) && loop < 100)
        {
            loop++;
            prefab = gameManager.PossibleChildren[Random.Range(0, gameManager.PossibleChildren.Length)];
        }

        return prefab;
    }
}
