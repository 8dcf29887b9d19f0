/*
 * Destroys its own GameObject in Awake, so the object never remains in a running scene.
 */
using UnityEngine;

/// <summary>
/// エディタ内実行時のみ有効なオブジェクト
/// 起動時に自分自身を破棄する
/// </summary>
public class EdiorOnly : MonoBehaviour
{
	//////////////////////////////////////////////////////////
	// 関数
	//////////////////////////////////////////////////////////
	void Awake()
	{
		GameObject.Destroy(this.gameObject);
	}
}
