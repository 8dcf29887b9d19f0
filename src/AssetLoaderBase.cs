using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the download screens: fetches the manifest bundle through AssetBundleManager.
/// </summary>
public class AssetLoaderBase : MonoBehaviour
{
	// ダウンロード対象のバンドル名リスト
	protected string[] downloadABList;

	/// <summary>
	/// Queues the manifest bundle and waits until it has loaded or failed; the result is
	/// AssetBundleManager.AssetBundleManifestObject (null on failure).
	/// </summary>
	protected IEnumerator DownloadManifest()
	{
		string manifestName = AssetBundleUtility.GetPlatformFolder();
		AssetBundleManager.Instance.DownLoadAsync(manifestName);

		while (AssetBundleManager.Instance.GetDownLoadQue().Contains(manifestName)) {
			yield return null;
		}
	}
}
