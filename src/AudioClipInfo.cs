/*
 * Serializable per-clip settings: a name, the clip, a volume kept between 0 and 1 in the
 * inspector, a loop flag and bundle lookup data.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioClipInfo
{
	public string audioClipName;
	public AudioClip audioClip;
	[Range (0, 1)]
	public float volume = 1;
	public bool loop;
	// AssetBundle内での名前(バリアント拡張子は含まない)
	public string bundleName;
	[HideInInspector]
	//アセットパス(検索用)
	public string assetPath;
}
