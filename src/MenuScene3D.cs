/*
 * 3D set for one menu screen. Show(true) moves the scene's single main camera and menu character
 * from MenuSceneController onto this set's anchor nodes, resets their local transforms, and
 * activates the set. Show(false) only deactivates the set. Because the camera and character are
 * single objects, the set shown last holds them.
 */
using UnityEngine;

public class MenuScene3D : MonoBehaviour
{
	public Transform cameraNode;
	public Transform charactorNode;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {

	}

	public void Show(bool b)
    {
        // The controller is used only in the show branch.
        MenuSceneController menusc = FindObjectOfType<MenuSceneController>();

        if (b)
        {
            if (cameraNode != null)
            {
                Camera camera = menusc.MainCamera;
                if (camera != null)
                {
                    // Zero position and identity rotation put the camera exactly at the node,
                    // looking along its axes.
                    camera.transform.SetParent(cameraNode);
                    camera.transform.localPosition = Vector3.zero;
                    camera.transform.localScale = Vector3.one;
                    camera.transform.localRotation = Quaternion.identity;
                }
            }

            if (charactorNode != null)
            {
                var charactor = menusc.Charactor.gameObject;
                if (charactor != null)
                {
                    // The character is reparented in the same way, but at double scale relative to
                    // the node.
                    charactor.transform.SetParent(charactorNode);
                    charactor.transform.localPosition = Vector3.zero;
                    charactor.transform.localScale = Vector3.one * 2;
                    charactor.transform.localRotation = Quaternion.identity;
                    charactor.SetActive(true);
                }
            }
            gameObject.SetActive(true);
		}
        else
        {
            gameObject.SetActive(false);
        }
	}
}
