using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads asset bundles one at a time from the server and keeps the loaded ones by name.
/// Created on first use on its own object that survives scene loads, which runs the downloads.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
	// マニフェストのアセット名
	private const string MANIFEST_ASSET_NAME = "AssetBundleManifest";

	private static AssetBundleManager _instance;

	public static AssetBundleManager Instance
	{
		get {
			if (_instance == null) {
				GameObject go = new GameObject("AssetBundleManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<AssetBundleManager>();
			}
			return _instance;
		}
	}

	// ダウンロードエラーが起きたか(DownLoadInitで戻す)
	public bool isDownLoadError { get; private set; }

	// マニフェスト(マニフェストのバンドルが読み込まれている間だけ)
	public AssetBundleManifest AssetBundleManifestObject { get; private set; }

	// 読み込み済みのバンドル
	public Dictionary<string, DownloadedAssetBundle> DownloadedAssetBundleDic { get; private set; } = new Dictionary<string, DownloadedAssetBundle>();

	// ダウンロード待ちのバンドル名(先頭がダウンロード中)
	private Queue<string> downLoadQue = new Queue<string>();

	private bool isDownLoading;

	/// <summary>
	/// Clears the error state before a new download pass; queued downloads carry on.
	/// </summary>
	public void DownLoadInit()
	{
		isDownLoadError = false;
	}

	public Queue<string> GetDownLoadQue()
	{
		return downLoadQue;
	}

	/// <summary>
	/// Queues a bundle; one already loaded or already queued is not queued again.
	/// </summary>
	public void DownLoadAsync(string assetBundleName)
	{
		if (DownloadedAssetBundleDic.ContainsKey(assetBundleName) || downLoadQue.Contains(assetBundleName)) {
			return;
		}
		downLoadQue.Enqueue(assetBundleName);

		if (!isDownLoading) {
			StartCoroutine(DownLoadQue());
		}
	}

	/// <summary>
	/// Unloads a bundle once nothing references it any more. Assets already taken out stay usable.
	/// </summary>
	public void UnloadAssetBundle(string assetBundleName)
	{
		DownloadedAssetBundle bundle;
		if (!DownloadedAssetBundleDic.TryGetValue(assetBundleName, out bundle)) {
			return;
		}

		bundle.referencedCount--;
		if (bundle.referencedCount <= 0) {
			DownloadedAssetBundleDic.Remove(assetBundleName);
			if (bundle.assetBundle != null) {
				bundle.assetBundle.Unload(false);
			}
			if (assetBundleName == AssetBundleUtility.GetPlatformFolder()) {
				AssetBundleManifestObject = null;
			}
		}
	}

	// キューが空になるまで順にダウンロード
	private IEnumerator DownLoadQue()
	{
		isDownLoading = true;
		while (downLoadQue.Count > 0) {
			string assetBundleName = downLoadQue.Peek();
			if (!DownloadedAssetBundleDic.ContainsKey(assetBundleName)) {
				yield return StartCoroutine(DownLoad(assetBundleName));
			}
			downLoadQue.Dequeue();
		}
		isDownLoading = false;
	}

	/// <summary>
	/// Downloads one bundle, retrying as DownLoadingError allows; after the last failure
	/// isDownLoadError is set and the bundle stays unloaded.
	/// </summary>
	private IEnumerator DownLoad(string assetBundleName)
	{
		string url = "http://" + Client.Instance.serverURL + "/assetbundle/"
			+ AssetBundleUtility.GetPlatformFolder() + "/" + assetBundleName;
		DownLoadingError error = null;

		while (true) {
			WWW www = new WWW(url);
			yield return www;

			AssetBundle assetBundle = null;
			string message = www.error;
			if (string.IsNullOrEmpty(message)) {
				assetBundle = AssetBundle.LoadFromMemory(www.bytes);
				if (assetBundle == null) {
					message = "not an asset bundle";
				}
			}
			www.Dispose();

			if (assetBundle != null) {
				assetBundle.name = assetBundleName;
				DownloadedAssetBundleDic[assetBundleName] = new DownloadedAssetBundle(assetBundle);
				if (assetBundleName == AssetBundleUtility.GetPlatformFolder()) {
					AssetBundleManifestObject = assetBundle.LoadAsset<AssetBundleManifest>(MANIFEST_ASSET_NAME);
				}
				yield break;
			}

			Debug.LogWarning("AssetBundle download failed : " + assetBundleName + " " + message);
			if (error == null) {
				error = new DownLoadingError(message);
			}
			if (!error.IsRetry()) {
				isDownLoadError = true;
				yield break;
			}
			error.CountUpRetry();
		}
	}
}
