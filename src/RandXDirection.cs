/*
 * With even odds, mirrors the object on its local x axis by flipping the sign of its x scale.
 */
using UnityEngine;

public class RandXDirection : MonoBehaviour 
{
    // Use this for initialization
    void Start () 
    {
        int ran = Random.Range(0, 2);
        float dir = ran == 0 ? 1 : -1;

        transform.localScale = new Vector3(transform.localScale.x * dir, transform.localScale.y, transform.localScale.z);
	}
}
