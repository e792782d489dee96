using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A listener class to make it easy to receive common event callbacks such as onClick() events.
/// </summary>

public class ClickListener : MonoBehaviour, IPointerClickHandler
{
	/// <summary>
	/// Signature for handlers that receive the clicked object; onClickAction is the same hook
	/// without it.
	/// </summary>
	public delegate void EventHandler (GameObject go);
	public System.Action onClickAction;
	/// <summary>
	/// Onclick event handler. Only triggered on press-release of the same object.
	/// </summary>

	public EventHandler onClick;

	/// <summary>
	/// Get or add an event listener to the specified game object.
	/// </summary>

	static public ClickListener Get (GameObject go)
	{
		// Reuses an existing listener so repeated Get calls on one object never stack duplicate
		// handlers.
		ClickListener listener = go.GetComponent<ClickListener>();
		if (listener == null) listener = go.AddComponent<ClickListener>();
		return listener;
	}

	/// <summary>
	/// Triggers the click event. Call this function manually from within custom input handling logic.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		// Both delegates fire on each click, onClick first; either may be null.
		if(onClick!=null) onClick (gameObject);
		if(onClickAction!=null) onClickAction ();
	}
}
