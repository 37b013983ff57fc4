/*
 * Forwards pointer down, up and click events from this object to target1 when target1 is among the
 * UI objects under the pointer, letting input pass through an overlay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class EventPermeate : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
	[HideInInspector]
	public GameObject target1;
	[HideInInspector]
	public GameObject target2;
	
	public void OnPointerDown(PointerEventData eventData)
    {
		PassEvent (eventData, ExecuteEvents.pointerDownHandler);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
		PassEvent (eventData, ExecuteEvents.pointerUpHandler);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
		// A click sends submit before click.
		PassEvent (eventData, ExecuteEvents.submitHandler);
		PassEvent (eventData, ExecuteEvents.pointerClickHandler);
    }

	/// <summary>
	/// Raycasts everything under the pointer and runs the handler only on the first hit equal to
	/// target1.
	/// </summary>
	public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function)
		where T : IEventSystemHandler
	{
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(data, results);
		for(int i = 0; i < results.Count; i++)
		{
			if(target1 == results[i].gameObject)
			{
				ExecuteEvents.Execute(results[i].gameObject, data, function);
					return;
			}
		}
	}
}
