using System;
using UnityEngine;

/// <summary>
/// A production (e.g. the gacha draw): Show(true) starts its animation, and when it has played
/// for its length, or on a tap, it removes itself and calls back.
/// </summary>
public class event_trigger_script : MonoBehaviour
{
	public float duration = 3f;		// 演出の長さ(秒)

	private Action onFinish;
	private float wait;

	public void Show(bool show, Action onFinish)
	{
		this.onFinish = onFinish;
		if (!show) {
			Finish();
			return;
		}

		gameObject.SetActive(true);
		Animator animator = GetComponent<Animator>();
		if (animator != null) {
			animator.SetTrigger("start");
		}
		wait = duration;
	}

	void Update()
	{
		if (wait > 0) {
			wait -= Time.deltaTime;
			if (wait <= 0) {
				Finish();
			}
		}
	}

	// タップで飛ばす
	public void OnSkip()
	{
		if (wait > 0) {
			Finish();
		}
	}

	private void Finish()
	{
		wait = 0;
		Action callback = onFinish;
		onFinish = null;
		Destroy(gameObject);
		if (callback != null) {
			callback();
		}
	}
}
