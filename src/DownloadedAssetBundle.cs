/*
 * Pairs a loaded AssetBundle with a reference count that starts at one on creation.
 */
using UnityEngine;

public class DownloadedAssetBundle
{
	public AssetBundle assetBundle;
	public int referencedCount;
	
	public DownloadedAssetBundle(AssetBundle assetBundle)
	{
		this.assetBundle = assetBundle;
		referencedCount = 1;
	}
}
