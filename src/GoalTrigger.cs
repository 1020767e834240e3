/*
 * On the player's first entry, waits 0.125 s, then shows NEW RECORD on the HUD and plays the goal
 * sound once.
 */
using UnityEngine;

public class GoalTrigger : MonoBehaviour {
    bool scored;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !scored)
        {
            Invoke("ShowMessage", 0.125f);
            scored = true;
        }
    }

    void ShowMessage()
    {
        GameObject.Find("HUD Message").GetComponent<HUDMessage>().ShowMessage("NEW RECORD");
        GameObject.Find("Universal Audio").GetComponent<UniversalAudio>().PlayGoal();
    }
}
