/*
 * Spins the object about one local axis at a steady rate.
 */
using UnityEngine;

public class RotateContinuously : MonoBehaviour 
{
    public float RotationsPerMinute = 10;

    public RotationAxis Axis = RotationAxis.Y;

    private void Update() 
    {
        // One rotation per minute is 360 degrees in 60 seconds, or 6 degrees per second; at 10 rpm
        // and deltaTime 0.02 this is 1.2 degrees.
        float amount = 6 * RotationsPerMinute * Time.deltaTime;

        switch (Axis)
        {
            case RotationAxis.X:
                transform.Rotate(amount, 0, 0);
                break;

            case RotationAxis.Y:
                transform.Rotate(0, amount, 0);
                break;

            case RotationAxis.Z:
                transform.Rotate(0, 0, amount);
                break;
        }
        
    }
}
