/*
 * Debug view that reads touch moves each frame and writes the swipe direction, with the current
 * time, to a label.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class TestSwipe : MonoBehaviour 
{
    public Text LabelInterpretation;

    private float sensitivityX = 0.5f;
    private float sensitivityY = 0.99f;

    // Use this for initialization
    private void Start () 
    {

    }

    // Update is called once per frame
    private void Update ()
    {
        HandleTouches();
    }

    private void HandleTouches()
    {
        if (Input.touchCount > 0)
        {
            // Each moving touch in a frame overwrites the label, so the last one wins.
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

                // Each value is scaled by 0.1 and then clamped to −1..1; a raw vertical move of 15
                // pixels gives 1.5, which is clamped to 1.
                float swipeDeltaX = touch.deltaPosition.x * 0.1f;
                float swipeDeltaY = touch.deltaPosition.y * 0.1f;

                swipeDeltaX = Mathf.Clamp(swipeDeltaX, -1, 1);
                swipeDeltaY = Mathf.Clamp(swipeDeltaY, -1, 1);

                // A scaled y strictly inside ±0.99 counts as horizontal; up or down needs a raw
                // vertical move of at least 9.9 pixels.
                if(swipeDeltaY > sensitivityY * -1 && swipeDeltaY < sensitivityY)
                {
                    // A horizontal swipe needs a scaled x beyond ±0.5, which is a raw move over 5
                    // pixels; smaller moves leave the label unchanged.
                    if(swipeDeltaX < sensitivityX * -1 && swipeDeltaX < 0)
                    {
                        LabelInterpretation.text = DateTime.Now + " swipe left";
                    }
                    else if(swipeDeltaX > sensitivityX && swipeDeltaX > 0)
                    {
                        LabelInterpretation.text = DateTime.Now + " swipe right";
                    }
                }

                else if (swipeDeltaY < sensitivityY * -1)
                {
                    LabelInterpretation.text = DateTime.Now + " swipe down";
                }

                else if (swipeDeltaY > sensitivityY)
                {
                    LabelInterpretation.text = DateTime.Now + " swipe up";
                }
            }
        }
    }
}
