/*
 * Schedules ShowInterstitial to run half a second after start, alongside a displayed flag.
 */
using UnityEngine;

public class CallInterstitial : MonoBehaviour
{
    bool interstitialDisplayed = false;

    void Start()
    {

        Invoke("ShowInterstitial", 0.5f);
    }

    void ShowInterstitial()
    {
    }

    private void RequestNewInterstitial()
    {
    }
}
