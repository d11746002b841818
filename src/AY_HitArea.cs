using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Passes each pointer event on to the matching handler on the parent, so a child graphic can widen
/// the parent's hit area.
/// </summary>
public class AY_HitArea : MonoBehaviour,IPointerUpHandler,IPointerClickHandler,IPointerDownHandler,IPointerEnterHandler,IPointerExitHandler{

	private Transform parentTransform;
	// Use this for initialization
	void Awake () {
		// The parent is cached once, so events keep going to the original parent after
		// reparenting. On a root object this is null.
		parentTransform = transform.parent;
	}

	public void OnPointerClick (PointerEventData eventData)
	{
		// Only the first matching component on the parent gets the event. If there is none, the
		// event is dropped.
		var pop = parentTransform.GetComponent<IPointerClickHandler>();
		if(pop!=null)
		{
			pop.OnPointerClick(eventData);
		}
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		var pop = parentTransform.GetComponent<IPointerDownHandler>();
		if(pop!=null)
		{
			pop.OnPointerDown(eventData);
		}
	}

	public void OnPointerEnter (PointerEventData eventData)
	{
		var pop = parentTransform.GetComponent<IPointerEnterHandler>();
		if(pop!=null)
		{
			pop.OnPointerEnter(eventData);
		}
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		var pop = parentTransform.GetComponent<IPointerExitHandler>();
		if(pop!=null)
		{
			pop.OnPointerExit(eventData);
		}
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		var pop = parentTransform.GetComponent<IPointerUpHandler>();
		if(pop!=null)
		{
			pop.OnPointerUp(eventData);
		}
	}
}
