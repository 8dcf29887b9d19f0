/*
 * Tab switcher that keeps only pages[current] active; a negative tab index loads the title scene
 * instead of switching.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugMode : MonoBehaviour {

	public GameObject[] pages;
	private int current;

	// Use this for initialization
	void Start () {
		current = 0;
		UpdatePage();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void UpdatePage()
	{
		for( int i = 0; i < pages.Length; ++i ){
			pages[i].SetActive( i == current );
		}
	}

	public void OnSelectTab(int index)
	{
		if ( index < 0 ){
			Main.LoadScene( Main.SCENE.TITLE );
		} else {
			current = index;
			UpdatePage();	
		}
	}
}
