/*
 * Tells a short tap from a long press on a UI element. A press held for logtapThreshold seconds
 * fires onLongtap from Update, while an earlier release without dragging fires onClick. Timing
 * uses realtimeSinceStartup, so time scale does not change it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIEventLongTap : MonoBehaviour, IPointerDownHandler, IPointerUpHandler 
{
	[System.Serializable] public class TriggerEvent : UnityEvent { };

	public TriggerEvent onClick;
	public TriggerEvent onLongtap;

	private bool bTapped=false;
	public float logtapThreshold=0.3f;
	private float timeTapStart;

	void Update(){
		// Clearing bTapped here stops the later pointer-up from also firing onClick. Example:
		// pressed at 10.0 s with threshold 0.3, onLongtap fires on the first frame at or after
		// 10.3 s.
		if (bTapped&& (Time.realtimeSinceStartup-timeTapStart)>=logtapThreshold) {
			bTapped = false;
			if (onLongtap != null)
				onLongtap.Invoke ();
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		bTapped = true;
		timeTapStart=Time.realtimeSinceStartup;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (bTapped) {
			bTapped = false;
			// A press that turned into a drag fires neither event.
			if (!eventData.dragging && onClick != null)
				onClick.Invoke ();
		}
	}
}
