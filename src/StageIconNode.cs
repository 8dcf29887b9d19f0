/*
 * Component that tags a scene object with the stage id it stands for.
 */
using UnityEngine;

public class StageIconNode : MonoBehaviour {
	public int stageId;
}
