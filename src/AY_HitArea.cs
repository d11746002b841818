/*
 * Relays pointer click, down, up, enter and exit events from this object to its parent. For each
 * event it looks up a component on the parent that implements the matching handler interface and
 * calls it with the same event data. If the parent has no such component, the event is dropped.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AY_HitArea : MonoBehaviour,IPointerUpHandler,IPointerClickHandler,IPointerDownHandler,IPointerEnterHandler,IPointerExitHandler{

	/// <summary>
	/// Cached once in Awake, so later reparenting is not picked up.
	/// </summary>
	private Transform parentTransform;
	// Use this for initialization
	void Awake () {
		parentTransform = transform.parent;
	}

	public void OnPointerClick (PointerEventData eventData)
	{
		// The lookup runs on every event, so handlers added to the parent later still receive
		// events.
		var parentHandler = parentTransform.GetComponent<IPointerClickHandler>();
		if(parentHandler!=null)
		{
			parentHandler.OnPointerClick(eventData);
		}
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		var parentHandler = parentTransform.GetComponent<IPointerDownHandler>();
		if(parentHandler!=null)
		{
			parentHandler.OnPointerDown(eventData);
		}
	}

	public void OnPointerEnter (PointerEventData eventData)
	{
		var parentHandler = parentTransform.GetComponent<IPointerEnterHandler>();
		if(parentHandler!=null)
		{
			parentHandler.OnPointerEnter(eventData);
		}
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		var parentHandler = parentTransform.GetComponent<IPointerExitHandler>();
		if(parentHandler!=null)
		{
			parentHandler.OnPointerExit(eventData);
		}
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		var parentHandler = parentTransform.GetComponent<IPointerUpHandler>();
		if(parentHandler!=null)
		{
			parentHandler.OnPointerUp(eventData);
		}
	}
}
