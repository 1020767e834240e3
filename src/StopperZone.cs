/*
 * A trigger that, the first time an object tagged Player enters, cancels its horizontal and
 * angular velocity but keeps its vertical speed.
 */
using UnityEngine;

public class StopperZone : MonoBehaviour
{
    private bool stopped = false;

    private void OnTriggerEnter(Collider other)
    {
        if (stopped)
        {
            return;
        }

        if(other.tag == "Player")
        {
            // Set on the first stop, so the zone acts only once.
            stopped = true;

            Rigidbody rb = other.gameObject.GetComponent<Rigidbody>();

            rb.velocity = new Vector3(0, rb.velocity.y, 0);
            rb.angularVelocity = Vector3.zero;
        }
    }

}
