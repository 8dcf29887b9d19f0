using UnityEngine;

/// <summary>
/// One asset load request: started with LoadRequest, polled with IsDone, read with GetAsset.
/// </summary>
public abstract class AssetBundleLoadBase
{
	// 読み込んだアセットを返す(型が違えばnull)
	public abstract T GetAsset<T>() where T : Object;

	// 読み込みを開始する(開始できればtrue)
	public abstract bool LoadRequest();

	// 読み込みが終わったか
	public abstract bool IsDone();
}
