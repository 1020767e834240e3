/*
 * Debug view that prints the raw accelerometer vector and its tilt reading to two labels every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestTilt : MonoBehaviour 
{
    public Text LabelVector;
    public Text LabelInterpretation;

    MoveDirection tiltDirection = MoveDirection.None;

    // Update is called once per frame
    void Update () 
    {
        LabelVector.text = Input.acceleration.ToString();
        LabelInterpretation.text = GetTiltDirection().ToString();
    }

    /// <summary>
    /// Uses the same quadrant mapping as PlayerController. Positive y gives West or North for
    /// negative or positive x, negative y gives South or East, and a zero axis gives None.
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
}
