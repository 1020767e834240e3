/*
 * Puts this object on the target's position every frame. Once the countdown is zero, it also turns
 * the object to face the camera's horizontal forward direction.
 */
using UnityEngine;

public class StayAtPosition : MonoBehaviour 
{
    public Transform Target;

    private PlayerController playerController;
    private GameManager gameManager;

    // Use this for initialization
    private void Start()
    {
        playerController = Target.gameObject.GetComponent<PlayerController>();
        gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
    }

    // Update is called once per frame
    private void Update() 
    {
        transform.position = Target.position;

        Vector3 forward = Camera.main.transform.forward;
        // Flattened onto the ground plane so the facing never tilts up or down.
        forward.y = 0;
        forward.Normalize();

        if(gameManager.CountDown == 0)
        {
            transform.rotation = Quaternion.LookRotation(forward, Vector3.up);
        }
    }
}
