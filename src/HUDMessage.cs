/*
 * Shows a short HUD message. ShowMessage sets the label text, fires the animator's "Expand"
 * trigger and schedules HideMessage 1.5 seconds later. It first cancels any pending hide, so each
 * new message gets its full time.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Animator))]
public class HUDMessage : MonoBehaviour 
{
    private TMPro.TextMeshProUGUI label;
    private Animator animator;

	private DateTime lastMessage = DateTime.Now;

    // Use this for initialization
    private void Start() 
    {
        label = GetComponent<TMPro.TextMeshProUGUI>();
        animator = GetComponent<Animator>();

        // The label stays hidden until the first ShowMessage call.
        label.enabled = false;
    }

    // Update is called once per frame
    private void Update() 
    {
	
	}

    public void ShowMessage(string message)
    {
		CancelInvoke("HideMessage");

        label.text = message;
		animator.SetTrigger("Expand");
        label.enabled = true;
		lastMessage = DateTime.Now;

		Invoke("HideMessage", 1.5f);
    }

    public void HideMessage()
    {
        label.enabled = false;
    }
}
