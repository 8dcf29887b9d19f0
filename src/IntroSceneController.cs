using zenlara;
using zenlara.protocol;
using UnityEngine;


/// <summary>
/// Intro SceneController
/// </summary>
public class IntroSceneController : MonoBehaviour
{
	/// <summary>
	/// Start
	/// </summary>
	void Start()
	{
		
	}
	
	/// <summary>
	/// Update
	/// </summary>
	void Update()
	{
		
	}
}
