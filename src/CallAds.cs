/*
 * Reads the NoAds preference at start and returns early when it equals 1.
 */
using UnityEngine;

public class CallAds : MonoBehaviour
{
    void Start()
    {
        if (PlayerPrefs.GetInt("NoAds") == 1)
            return;

    }

}
