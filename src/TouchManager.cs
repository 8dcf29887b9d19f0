using System;
using UnityEngine;

/// <summary>
/// Receives the gestures the detectors recognise and raises them as events.
/// Created on first use if the scene holds none.
/// </summary>
public class TouchManager : MonoBehaviour
{
	private static TouchManager _instance;

	public static TouchManager Instance
	{
		get {
			if (_instance == null) {
				_instance = new GameObject("TouchManager").AddComponent<TouchManager>();
			}
			return _instance;
		}
	}

	public event EventHandler<CustomInputEventArgs> TouchStart;
	public event EventHandler<CustomInputEventArgs> TouchEnd;
	public event EventHandler<CustomInputEventArgs> Drag;

	void Awake()
	{
		if (_instance == null) {
			_instance = this;
		}
	}

	public void OnTouchStart(CustomInput input)
	{
		Raise(TouchStart, input);
	}

	public void OnTouchEnd(CustomInput input)
	{
		Raise(TouchEnd, input);
	}

	public void OnDrag(CustomInput input)
	{
		Raise(Drag, input);
	}

	private void Raise(EventHandler<CustomInputEventArgs> handler, CustomInput input)
	{
		if (handler != null) {
			handler(this, new CustomInputEventArgs(input));
		}
	}
}
