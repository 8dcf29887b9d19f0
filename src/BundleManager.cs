using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Loads single assets out of asset bundles, downloading the bundle through AssetBundleManager
/// first when it is not loaded. The bundle stays loaded for later requests.
/// </summary>
public class BundleManager
{
	private static BundleManager _instance;

	public static BundleManager Instance
	{
		get {
			if (_instance == null) {
				_instance = new BundleManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Calls onLoaded with the asset, or with null when the bundle or the asset is missing.
	/// A GameObject comes back as a new instance in the scene, as the callers place it directly.
	/// With the bundle already loaded, onLoaded runs before this returns.
	/// </summary>
	public void LoadAsset(string bundleName, string assetName, Type type, Action<Object> onLoaded)
	{
		AssetBundleManager manager = AssetBundleManager.Instance;
		manager.StartCoroutine(Load(manager, bundleName, assetName, type, onLoaded));
	}

	private IEnumerator Load(AssetBundleManager manager, string bundleName, string assetName, Type type, Action<Object> onLoaded)
	{
		if (!manager.DownloadedAssetBundleDic.ContainsKey(bundleName)) {
			manager.DownLoadAsync(bundleName);
			// 失敗してもキューからは外れる
			while (manager.GetDownLoadQue().Contains(bundleName)) {
				yield return null;
			}
		}

		Object asset = null;
		DownloadedAssetBundle downloaded;
		if (manager.DownloadedAssetBundleDic.TryGetValue(bundleName, out downloaded)) {
			asset = downloaded.assetBundle.LoadAsset(assetName, type);
			if (asset is GameObject) {
				asset = Object.Instantiate(asset);
			}
		}

		if (asset == null) {
			Debug.Log("BundleManager : not found " + bundleName + "/" + assetName);
		}
		if (onLoaded != null) {
			onLoaded(asset);
		}
	}
}
