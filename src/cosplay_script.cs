/*
 * Binds a loaded costume's own bone copies onto a character skeleton and later releases them. Init
 * stores the skeleton root, and Start pairs bones by name, parenting each of the piece's bones
 * under its match with the same pose. Five frames later Update enables the piece's Cloth
 * components, with no world motion influence in the "menu" scene and half elsewhere. Unload hands
 * the bones back before destroying the piece.
 */
using UnityEngine;
using System;

public class cosplay_script : MonoBehaviour {

	private Transform parentObj;
	private bool costumeUnload;
	private Transform[] myT;
	private bool isInited;
	int waitActiveCloth = 5;

	public void Init(Transform parentObj) {
		this.parentObj = parentObj;
	}

	void Start() {
		isInited = true;

		int i = 0;
		Transform[] t = parentObj.GetComponentsInChildren<Transform>(true);
		// The piece's bones sit under a child named like the skeleton root, and both lists are
		// read in hierarchy order.
		myT = transform.FindChild(t[0].name).GetComponentsInChildren<Transform>();
		bool ret;
    	for(int j = 0; j < myT.Length; ++j){
    		i = j;
    		if(j < t.Length){
				if(myT[j].name != t[j].name){
					// A mismatch scans forward only; if no later skeleton bone has the name, Start
					// returns and the remaining bones stay unbound.
					do{
						++i;
						if(i >= t.Length){
							return;
						}
						ret = (myT[j].name != t[i].name);
					}while(ret);
					myT[j].parent = t[i];
					myT[j].transform.position = t[i].position;
					myT[j].transform.rotation = t[i].rotation;
					myT[j].transform.localScale = t[i].localScale;
					myT[j].name = myT[j].name + "(Clone)";
				}
				else{
					myT[j].parent = t[j];
					myT[j].transform.position = t[i].position;
					myT[j].transform.rotation = t[i].rotation;
					myT[j].transform.localScale = t[i].localScale;
					myT[j].name = myT[j].name + "(Clone)";
				}
        	}
        }


	}

	void Update() {
		if(costumeUnload) {
			Unload();
		} else {
			if(waitActiveCloth > 0) {
				if((--waitActiveCloth == 0)) {
					Cloth[] cs = GetComponentsInChildren<Cloth>(true);
					foreach(Cloth c in cs) {
						if(Application.loadedLevelName == "menu") {
							c.worldVelocityScale = 0;
							c.worldAccelerationScale = 0;

						} else {
							c.worldVelocityScale = 0.5f;
							c.worldAccelerationScale = 0.5f;
						}
						c.gameObject.SetActive(true);
					}
				}
			}
		}
	}

	public void Unload () {
		try {
			if(parentObj != null && myT != null) {
				for(int i = 0; i < myT.Length; ++i) {
					myT[i].parent = transform;
				}
			}
		}catch(System.Exception e) {
			Debug.Log(e);
		}

		Destroy(gameObject);
	}
}
