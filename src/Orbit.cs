/*
 * Keeps this camera circling the player. Each frame, the mouse or Horizontal axis rotates a stored
 * offset about world up, and the camera sits at the player plus that offset and looks at the
 * player. Start hides and locks the cursor, takes the camera's starting world position as the
 * offset, and sets the turn speed from the Sensitivity preference. An intro shift starts 7.5 units
 * back on z. Nothing moves while the player is dead or the game is paused, and Reset restores the
 * starting values.
 */
using UnityEngine;

public class Orbit : MonoBehaviour {
    Transform target;
    Quaternion startRot;
    Vector3 startPos;
    Vector3 offset;
    Vector3 startOffset;
    private PlayerController player;
    private GameManager gameManager;
    float turnSpeed = 6f;
    float panSpeed = 2.5f;
    float minZoom = 2.0f;
    float maxZoom = 15.0f;
    float turnAmount;
    float introOffset = -7.5f;

	// Use this for initialization
	void Start () {
        turnSpeed = GetSensitivity();
        player = GameObject.Find("Player").GetComponent<PlayerController>();
        gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
        Cursor.visible = false;
        Screen.lockCursor = true;
        target = GameObject.Find("Player").transform;
        offset = transform.position;
        startOffset = offset;
        startRot = transform.rotation;
        startPos = transform.position;
	}

    private void FixedUpdate()
    {
        if (introOffset < 0)
        {
            // -7.5 closes at 5 units per second, reaching 0 after 1.5 s; the check below stops any
            // overshoot past 0.
            introOffset += Time.deltaTime * 5;
        }

        if (introOffset > 0)
        {
            introOffset = 0;
        }
    }

    void Update () {

        if (player.Dead || gameManager.Paused)
            return;

        turnAmount = GetTurnAmount();
        
        // Rotating the accumulated offset keeps the distance to the player fixed while turns add
        // up across frames.
        offset = Quaternion.AngleAxis(turnAmount * turnSpeed, Vector3.up) * offset;
        transform.position = target.position + offset + new Vector3(0, 0, introOffset);
        transform.LookAt(target.position);
	}

    float GetTurnAmount()
    {
        // ControlMethod 0, also returned when the key is unset, selects the mouse; any other value
        // uses the Horizontal axis.
        if (PlayerPrefs.GetInt("ControlMethod") == 0)
            return Input.GetAxis("Mouse X");

        return Input.GetAxis("Horizontal");
    }

    public void Reset()
    {
        offset = startOffset;
        transform.rotation = startRot;
        transform.position = startPos;
    }

    float GetSensitivity()
    {
        Sensitivity sensitivity = (Sensitivity)PlayerPrefs.GetInt("Sensitivity");

        switch (sensitivity)
        {
            case Sensitivity.VHIGH: return 5f;
            case Sensitivity.HIGH: return 4f;
            case Sensitivity.MEDIUM: return 3f;
            case Sensitivity.LOW: return 2f;
            case Sensitivity.VLOW: return 1f;
            // Unrecognised stored values fall back to the MEDIUM speed.
            default: return 3f;
        }
    }
}
