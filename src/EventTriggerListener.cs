/*
 * Get returns the listener already on the GameObject or adds one, so all callers share one
 * onClick; a click hands the object and the event to onClick, or does nothing while it is null.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Like ClickListener, but the handler also receives the pointer event.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
	public delegate void VoidDelegate (GameObject go, PointerEventData eventData);

	public VoidDelegate onClick;

	static public EventTriggerListener Get (GameObject go)
	{
		EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
		if (listener == null) listener = go.AddComponent<EventTriggerListener>();
		return listener;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if(onClick!=null) onClick (gameObject, eventData);
	}
}
