using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A list row with no behaviour of its own.
/// </summary>
public class FriendSearchListItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
