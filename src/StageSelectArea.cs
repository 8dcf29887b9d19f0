using UnityEngine;
using UnityEngine.UI;

public class StageSelectArea : MonoBehaviour
{

	public Text	textAreaName;

	private Animator animator;

	private bool	bShow;


	//--------------------------------------------------------------------------
	// Use this for initialization
	void Awake ()
	{
		animator = GetComponent<Animator>();
		bShow = false;
		// Hidden from Awake until Show finds a matching area record.
		this.gameObject.SetActive(bShow);
	}
	
	// Update is called once per frame
	void Update ()
	{
			
	}

	/// <summary>
	/// Nothing changes when there is no animator or the world/area pair is not in master data.
	/// </summary>
	public void Show(int worldId,int areaId){
		if(animator != null){
			mstArea mst = MasterData.Instance.mstAreaList.FindById(worldId,areaId);
			if(mst != null){
				textAreaName.text = mst.areaName;
				bShow = true;
				this.gameObject.SetActive(bShow);
				// Set after activating, since activation resets the animator's parameters.
				animator.SetBool("in", true);
			}
		}
	}
	public void Hide(){
		// Hiding only plays the out animation; the object stays active.
		if(bShow)
			animator.SetBool("in", false);
	}
}
