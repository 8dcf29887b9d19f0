/*
 * Singleton loading overlay controlled through the static Show and Hide. Update turns the mask on
 * as soon as show is set, and the spinner only after timeDelay seconds of frame time. Once show is
 * cleared it turns both off and resets the timer.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class Indicator : MonoBehaviour {

    [FormerlySerializedAs("mask")] public Image mask;
    [FormerlySerializedAs("indicator")] public Image indicator;

	private static Indicator _instance;
	public bool show = false;

	float timeElapsed;
    [FormerlySerializedAs("timeDelay")] public float timeDelay = 1f;

    public static Indicator Instance { get { return _instance; } }

	void Awake()
	{
		// Any later copy destroys itself, so the static calls reach only the first instance.
		if (_instance != null)
		{
			DestroyImmediate(transform.gameObject);
		}
		else
		{
			_instance = this;
		}
	}

	// Use this for initialization
	void Start () 
	{
		Hide ();
	}

	// Update is called once per frame
	void Update () 
	{
		if( show )
		{
			mask.gameObject.SetActive (true);

			timeElapsed += Time.deltaTime;
			if( timeElapsed > timeDelay )
			{
				indicator.gameObject.SetActive (true);
			}
		}
		else
		{
			timeElapsed = 0f;

			mask.gameObject.SetActive (false);
			indicator.gameObject.SetActive (false);
		}


	}

	public static void Show(bool immidiate = false)
	{
		if (_instance != null)
		{
			_instance.show = true;
			if (immidiate) {
				// Starting the timer at the delay skips the wait; because the test is strictly
				// greater, the spinner appears on the first Update with a positive deltaTime.
				_instance.timeElapsed = _instance.timeDelay;
			}
		}
	}

	public static void Hide()
	{
		if (_instance != null)
		{
			_instance.show = false;
		}
	}
}
