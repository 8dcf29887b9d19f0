/*
 * Stands in for a bundle load by returning an object given at construction: it reports done at
 * once, makes no request, and casts on GetAsset.
 */
using UnityEngine;

public class AssetBundleLoadAssetEditorSimulation : AssetBundleLoadBase {
	private Object _simulatedObject;
	public AssetBundleLoadAssetEditorSimulation(Object simulatedObject) {
		this._simulatedObject = simulatedObject;
	}

	public override T GetAsset<T>() {
		return _simulatedObject as T;
	}

	public override bool LoadRequest() {
		return false;
	}

	public override bool IsDone() {
		return true;
	}
}
