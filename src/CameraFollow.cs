/*
 * Each physics step, eases this camera toward a point behind the player, where "behind" depends on
 * the player's movement direction. It maps the direction to a yaw angle and builds a rotation with
 * a fixed pitch. It then places the target six units back along that rotation, plus Offset, and
 * lerps both rotation and position toward it.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
    public Transform Player;
    public Vector3 Offset;
    PlayerController playerController;

    // Use this for initialization
    void Start () {
        playerController = Player.gameObject.GetComponent<PlayerController>();
    }
	
	// Update is called once per frame
	void FixedUpdate () {

        float distance = 6;
        float pitch = 0.5f; // radians
        float yaw = 180f;   // degrees

        switch (playerController.MovementDirection)
        {
            case MoveDirection.North: yaw = 0;
                break;
            case MoveDirection.South: yaw = 180;
                break;
            case MoveDirection.East: yaw = 90;
                break;
            case MoveDirection.West: yaw = -90;
                break;
        }

        // EulerAngles takes radians, so only yaw is converted; pitch is already in radians.
        Quaternion rotation = Quaternion.EulerAngles(pitch, yaw * Mathf.Deg2Rad, 0.0f);
        Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + Player.position + Offset;

        transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * 5f);
        transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * 4.5f);
	}
}
