using System;
using UnityEngine;

/// <summary>
/// One BGM: an optional intro clip played once, then the loop clip.
/// </summary>
[Serializable]
public class AudioBgmInfo
{
	public string bgmName;
	public string introClipName;
	public AudioClip introClip;
	public string loopClipName;
	public AudioClip loopClip;
	[Range (0, 1)]
	public float volume = 1;
	// AssetBundle内での名前
	public string bundleName;
}
