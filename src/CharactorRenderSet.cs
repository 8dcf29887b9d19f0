/*
 * Shows a customizable character model held in its menu pose. SetCharactor passes the character,
 * head, tops and bottoms ids to the customizer as strings. Every frame, Update reapplies the menu,
 * grounded and zero-movement animator parameters to the first Animator under charactorNode.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharactorRenderSet : MonoBehaviour {
    public chr_customize_script customizer;
    public GameObject charactorNode;

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
        //待機モードで固定
        Animator anim = charactorNode.GetComponentInChildren<Animator>();
        // The Animator is looked up each frame, so a model created later is still found; until one
        // exists nothing is set.
        if (anim != null) {
            anim.SetBool("Menu_bool", true);
            anim.SetBool("Grounded_bool", true);
            anim.SetFloat("Forward_float", 0f);
            anim.SetFloat("Rotate_float", 0f);
            anim.SetFloat("Height_float", 0f);
        }
    }

    public void SetCharactor(int charactorId, int headId, int topsId, int btmsId)
    {
        if (customizer != null)
        {
            customizer.chrID = charactorId.ToString();
            customizer.currentHeadID = headId.ToString();
            customizer.currentBodyID = topsId.ToString();
            customizer.currentLegID = btmsId.ToString();
        }
    }
}
