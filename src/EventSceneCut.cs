/*
 * Holds one cut's toggleable objects, cameras and script text.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventSceneCut : MonoBehaviour {
	public GameObject[] objects;
	public Camera[] cameras;
	public TextAsset scriptAsset;
	public string script;
}
