using UnityEngine;

public class InGameGameOver : MonoBehaviour {

	private float wait = 0;
	private float waitTime = 6.5f;	//アニメーションの時間+アニメーション後の待ち時間

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
		// Counts down waitTime after Show(true), then opens the continue confirmation once. A wait
		// of 0 means idle.
		if (wait > 0){
			wait -= Time.deltaTime;
			if (wait <= 0){
				wait = 0;
				GameSceneController controller = GameObject.FindObjectOfType<GameSceneController>();
				controller.ShowContinueConf();
			}
		}
	}

	public void OnOK(){
	}

	public void Show(bool b) {
		gameObject.SetActive(b);
		if (b) {
			this.wait = waitTime;
		}
	}

}
