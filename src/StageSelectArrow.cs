/*
 * Drives the previous and next stage arrows. SetData stores whether each direction is available
 * and sets the buttons' interactable state, and Update copies the same flags into the Animator
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSelectArrow : MonoBehaviour
{
	public Button buttonPrev;
	public Button buttonNext;

	private bool	enablePrev;
	private bool	enableNext;

	//--------------------------------------------------------------------------
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// The Animator is fetched every frame. Without one, only the buttons reflect the flags.
		Animator animator = this.GetComponent<Animator>();
		if(animator != null){
			animator.SetBool("enablePrev",enablePrev);
			animator.SetBool("enableNext",enableNext);
		}
	}

	/// <summary>
	/// This is the only place the flags change, so the buttons and the animation parameters stay in
	/// agreement.
	/// </summary>
	public void SetData(bool enablePrev, bool enableNext){
		this.enablePrev = enablePrev;
		this.enableNext = enableNext;

		buttonPrev.interactable = enablePrev;
		buttonNext.interactable = enableNext;
	}

	/// <summary>
	/// Clicks on a disabled direction make no sound.
	/// </summary>
	public void OnClickPrev(){
		if(enablePrev == true){
			AudioManager.Instance.PlayButtonSE();
		}
	}

	public void OnClickNext(){
		if(enableNext == true){
			AudioManager.Instance.PlayButtonSE();
		}
	}
}
