/*
 * Drives the player ball. Each active frame, Update refreshes Grounded by raycast and eases
 * currentSpeed toward Speed. It also reads the speed keys and, while grounded, steers the
 * rigidbody's horizontal velocity toward the camera's flattened forward direction. A boost sets
 * the score modifier to 2 and speed to 1.25 times normal for five seconds. Die freezes the body
 * and calls GameManager.GameOver; ContinueGame restores the ball at LastSafeSpot. Collision
 * callbacks on objects tagged "Chunk" also write Grounded.
 */
using UnityEngine;
using System;

public class PlayerController : MonoBehaviour
{
    public bool Dead;
    public float Speed = 4;
    private float startSpeed = 6;
    public float MaxSpeed = 10;
    public MoveDirection MovementDirection = MoveDirection.South;
    public float Increment = 2.5f;

    public bool Grounded = true;

    /// <summary>
    /// This is the raycast length below groundCheckPoint; if the ground is farther than this,
    /// Grounded stays false.
    /// </summary>
    private const float GROUND_CHECK_MAX_DIST = 0.75f;

    #region Component Vars
    public AudioClip[] Sounds;
    public Rigidbody PlayerRigidBody;

    [SerializeField]
    private Transform groundCheckPoint;
    #endregion

    private GameManager gameManager;

    private float currentSpeed = 1;
    private bool started = false;

    private MoveDirection currentTiltDirection = MoveDirection.None;
    private bool tiltControls;

    private HUDMessage hudMessage;

    private System.DateTime lastTurn = System.DateTime.Now;
    private System.DateTime lastSpeedIncrease = System.DateTime.Now;

    private float sensitivityX = 2.5f;
    private float sensitivityY = 8;

    private float previousY = 0;
    public bool Boosted;
    private System.DateTime lastBoost = System.DateTime.Now;

    [SerializeField]
    private GameObject speedParticle;

    public Vector3 LastSafeSpot;
    private Quaternion startRotation;

    private Vector3 currentVector;
    private GameObject currentCollision;

    private void Start()
    {
        gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
        PlayerRigidBody = GetComponent<Rigidbody>();

        startSpeed = Speed;

        LastSafeSpot = transform.position;
        startRotation = transform.rotation;

        tiltControls = PlayerPrefs.GetInt("TiltControls") == 1;

        // Samples the height into previousY after one second, then every half second.
        InvokeRepeating("CheckY", 1f, 0.5f);
    }

    private void CheckY()
    {
        previousY = transform.position.y;
    }

    private void CheckGrounded()
    {
        // The mask covers the Player and IgnoreGroundCheck layers. Its complement goes to the
        // raycast, so the ball never hits its own collider or objects on the ignored layer.
        int dodgeMask = 1 << LayerMask.NameToLayer("Player") |
            1 << LayerMask.NameToLayer("IgnoreGroundCheck");

        // Cleared first, so a frame with no hit reports the ball as not grounded.
        Grounded = false;
        RaycastHit hit;
        if (Physics.Raycast(groundCheckPoint.position, -Vector3.up, out hit, GROUND_CHECK_MAX_DIST, ~dodgeMask))
        {
            Grounded = true;
            return;
        }
    }

    private void Update()
    {
        // While dead, paused or counting down, nothing moves and no speed keys are read.
        if (Dead || gameManager.Paused || gameManager.CountDown > 0)
        {
            return;
        }

        if (transform.position.y < -10f)
        {
            Die();
            return;
        }

        CheckGrounded();

        // Exponential easing: with Speed 8, currentSpeed 4 and deltaTime 0.02, currentSpeed
        // becomes 4 + 4 × 0.02 = 4.08.
        currentSpeed = Mathf.Lerp(currentSpeed, Speed, Time.deltaTime);

        // Keyboard controls for desktop or web player.
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            // Only key-down events count, so holding the key makes one call; IncreaseSpeed then
            // repeats on its own.
            IncreaseSpeed();
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            DecreaseSpeed();
        }

        float y = transform.position.y;
        float dY = y - previousY;

        float modifier = 1;

        float toSpeed = currentSpeed;

        // Clears any kinematic state left by Stop, so the body responds to physics again.
        PlayerRigidBody.isKinematic = false;

        // Check if boosted
        if (Boosted)
        {
            System.TimeSpan span = System.DateTime.Now - lastBoost;
            // The boost lasts 5000 ms from lastBoost; after that, StopBoost puts the score
            // modifier back to 1.
            if (span.TotalMilliseconds > 5000)
            {
                StopBoost();
            }
            else
            {
                gameManager.ScoreModifier = 2;

                modifier = 1.25f;
            }
        }

        toSpeed *= modifier;

        // While the ball is airborne its velocity is left alone, so gravity and collisions alone
        // move it.
        if (Grounded)
        {
            Vector3 forward = Camera.main.transform.forward;
            forward.y = 0;
            forward.Normalize();

            // This is the current horizontal heading; a zero velocity normalises to the zero
            // vector, so from rest the lerp below starts at zero length.
            Vector3 movement = PlayerRigidBody.velocity.normalized;
            movement.y = 0;
            movement.Normalize();

            // Each frame the heading moves 4 × deltaTime of the way toward the camera direction,
            // so turns are gradual. The result is not renormalised and can be shorter than 1
            // mid-turn.
            currentVector = Vector3.Lerp(movement, forward, Time.deltaTime * 4);

            if (!Boosted)
            {
                PlayerRigidBody.velocity = currentVector * toSpeed;
            }
            else
            {
                // While boosted, the ball skips the gradual turn and drives straight along the
                // camera direction.
                PlayerRigidBody.velocity = forward * toSpeed;
            }
        }
    }

    private void HandleTouches()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touches.Length; i++)
            {
                Touch touch = Input.touches[i];

                if (touch.phase != TouchPhase.Moved)
                {
                    continue;
                }

                // Filter out really small delta changes
                if (!(touch.deltaPosition.x <= -1) && !(touch.deltaPosition.x >= 1) && !(touch.deltaPosition.y <= -1) && !(touch.deltaPosition.y >= 1))
                {
                    continue;
                }

                float swipeDeltaX = touch.deltaPosition.x * 0.1f;
                float swipeDeltaY = touch.deltaPosition.y * 0.1f;

                swipeDeltaX = Mathf.Clamp(swipeDeltaX, -10, 10);
                swipeDeltaY = Mathf.Clamp(swipeDeltaY, -10, 10);

                if (swipeDeltaY > sensitivityY * -1 && swipeDeltaY < sensitivityY)
                {
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Maps the sign quadrant of the acceleration to a direction. Positive y gives West for
    /// negative x and North for positive x; negative y gives South or East. If either component is
    /// zero, the result is None.
    /// </summary>
    private MoveDirection GetTiltDirection()
    {
        Vector3 a = Input.acceleration;

        if (a.y > 0)
        {
            if (a.x < 0)
            {
                return MoveDirection.West;
            }
            else if (a.x > 0)
            {
                return MoveDirection.North;
            }
        }
        else if (a.y < 0)
        {
            if (a.x < 0)
            {
                return MoveDirection.South;
            }
            else if (a.x > 0)
            {
                return MoveDirection.East;
            }
        }

        return MoveDirection.None;
    }

    /// <summary>
    /// Adds Increment and calls itself again one second later until Speed reaches MaxSpeed. With 4,
    /// 2.5 and 10, Speed goes 4, 6.5, 9, 11.5 and then stops.
    /// </summary>
    public void IncreaseSpeed()
    {
        if (Speed < MaxSpeed)
        {
            Speed += Increment;

            Invoke("IncreaseSpeed", 1);
        }
    }

    private void DecreaseSpeed()
    {
        // Calls less than 200 ms apart are ignored.
        System.TimeSpan span = System.DateTime.Now - lastSpeedIncrease;
        if (span.TotalMilliseconds < 200)
        {
            return;
        }

        lastSpeedIncrease = System.DateTime.Now;

        // Drops Speed by twice Increment but never below startSpeed; 11.5 becomes 6.5.
        Speed -= Increment * 2;

        if (Speed < startSpeed)
        {
            Speed = startSpeed;
        }
    }

    /// <summary>
    /// Revives the player: Stop zeroes all motion, then gravity is restored and the ball is moved
    /// to LastSafeSpot. The camera orbit and model rotation are reset, and Speed returns to its
    /// starting value.
    /// </summary>
    public void ContinueGame()
    {
        Dead = false;

        Stop();

        PlayerRigidBody.isKinematic = false;
        PlayerRigidBody.useGravity = true;
        transform.rotation = Quaternion.Euler(Vector3.zero);
        transform.position = LastSafeSpot;

        Camera.main.gameObject.GetComponent<Orbit>().Reset();
        FindObjectOfType<HamsterAnimator>().ResetRotation();

        transform.rotation = startRotation;
        GameObject.Find("Hamster").transform.rotation = Quaternion.Euler(Vector3.zero);

        Speed = startSpeed;
    }

    public void Stop()
    {
        PlayerRigidBody.velocity = Vector3.zero;
        PlayerRigidBody.angularVelocity = Vector3.zero;

        // Made kinematic after zeroing, so physics leaves the body still until Update or
        // ContinueGame clears the flag.
        PlayerRigidBody.isKinematic = true;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Remembers the last chunk touched, so leaving an older chunk does not clear Grounded.
        if(collision.gameObject.tag == "Chunk")
        {
            currentCollision = collision.gameObject;
            Grounded = true;
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if(collision.gameObject.tag == "Chunk")
        {
            if(collision.gameObject == currentCollision)
            {
                Grounded = false;
            }
        }
    }

    public void Boost()
    {
        // Update times the boost from this stamp, so boosting again restarts the five seconds.
        Boosted = true;
        lastBoost = System.DateTime.Now;

        gameManager.StartMotionBlur();

        speedParticle.SetActive(true);

    }

    public void StopBoost()
    {
        Boosted = false;
        gameManager.ScoreModifier = 1;
        gameManager.StopMotionBlur();

        speedParticle.SetActive(false);
    }

    private void Die()
    {
        Dead = true;
        // Ends any boost, so motion blur and the doubled score stop at game over.
        StopBoost();

        // Disable Rigidbody so the Player Sphere stops
        PlayerRigidBody.isKinematic = true;
        PlayerRigidBody.useGravity = false;

        GameOver();
    }

    private void GameOver()
    {
        gameManager.GameOver();
    }

    private void Respawn()
    {
        Application.LoadLevel(0);
    }
}
