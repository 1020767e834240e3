/*
 * Holds one swipe's starting touch position, its start time and whether it finished.
 */
using UnityEngine;

public class TouchInfo
{
	public Vector2 touchPosition;
	public bool swipeComplete;
	public float timeSwipeStarted;
}
