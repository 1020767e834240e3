/*
 * Hovering the pointer selects this Selectable through the EventSystem unless a selection is
 * already underway; losing selection sends a pointer exit to clear its hover state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Selectable))]
public class HighlightFix : MonoBehaviour, IPointerEnterHandler, IDeselectHandler
{
	public void OnPointerEnter(PointerEventData eventData)
	{
		if (!EventSystem.current.alreadySelecting)
			EventSystem.current.SetSelectedGameObject(this.gameObject);
	}

	public void OnDeselect(BaseEventData eventData)
	{
		this.GetComponent<Selectable>().OnPointerExit(null);
	}
}
