/*
 * Plays all game sound through one persistent instance. It owns two music sources (one for a
 * track's intro, one for its looping body), a growing pool of effect channels shared by effects,
 * jingles and voices, and lookup tables keyed by name that are built from the inspector lists.
 * LoadData builds those tables and, unless it is local-only, first starts an asynchronous bundle
 * read that adds or updates list entries and fetches their clips. Play calls turn an index or name
 * into a table entry, then take a free channel. A jingle mutes the music until Update sees it end.
 * AudioVoiceSet reads a voice list for one name and plays it through the same channel pool.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	[Header("Setting")]
	public int MaxSEChannel = 10;
	[Header("Local Sound")]
	public AudioClipInfo buttonSE;
	public AudioClipInfo CancelSE;

	[Header("Resoueces :")]
	public string resurcePath = "Assets/Sound/Resources/";
	public string jsonFile = "sound.json";
	public string bgmFolder = "bgm";
	/// <summary>
	/// jingleFolder and seFolder are the Resources subfolders LoadClipFromBundle reads from when a
	/// jingle or effect entry names no bundle.
	/// </summary>
	public string jingleFolder = "jingle";
	public string seFolder = "se";
	public string voiceFolder = "voice";

	[Header("Clips :")]
	public List<AudioBgmInfo> bgmList;
	public List<AudioClipInfo> clipsJINGLE;
	public List<AudioClipInfo> clipsSE;

	[NonSerialized]
	public float BGMVolume = 0.5f;
	[NonSerialized]
	public float SEVolume = 0.5f;
	[NonSerialized]
	public float VoiceVolume = 0.5f;

	/// <summary>
	/// Clip of the jingle now on an effect channel, or null; while it is set the music is muted and
	/// Update watches for the jingle's end.
	/// </summary>
	private AudioClip playingJingle;
	private bool isPauseSE = false;
	/// <summary>
	/// bgmSource plays the looping body of a track and bgmSource2 its one-shot intro; the two are
	/// muted, paused and stopped together.
	/// </summary>
	private AudioSource bgmSource;
	private AudioSource bgmSource2;
	private AudioSource voiceSource;
	/// <summary>
	/// Channel pool shared by effects, jingles and voices; it only grows, up to MaxSEChannel.
	/// </summary>
	private List<AudioSource> seSources;

	/// <summary>
	/// Keys are uppercased names, so lookups through these tables ignore case.
	/// </summary>
	private Dictionary<string, AudioBgmInfo> dictBGM;
	private Dictionary<string, AudioClipInfo> dictJINGLE;
	private Dictionary<string, AudioClipInfo> dictSE;

	private static AudioManager _instance;
	public static AudioManager Instance { get { return _instance; } }
	private bool isLoaded = false;
	/// <summary>
	/// Clip loads started from the bundle whose callbacks have not yet run; each load increments it
	/// and its callback decrements it.
	/// </summary>
	private int remainigLoadClip = 0;

	/// <summary>
	/// Turns true only after sound.json's callback has run and every counted clip load has
	/// answered, whether or not the clip arrived.
	/// </summary>
	public bool isLoadFinished()
	{
		return isLoaded && remainigLoadClip == 0;
	}

	/// <summary>
	/// Editor callback that copies each assigned clip's asset name into the matching name field, so
	/// lookups by name see the asset's own name.
	/// </summary>
	void OnValidate()
	{
		if (bgmList != null)
		{
			foreach (var clip in bgmList)
			{
				if (clip != null)
				{
					if (clip.introClip != null)
					{
						clip.introClipName = clip.introClip.name;
					}
					if (clip.loopClip != null)
					{
						clip.loopClipName = clip.loopClip.name;
					}
				}
			}
		}

		if (bgmList != null)
		{
			foreach (var info in bgmList)
			{
				if (info != null)
				{
					if (info.introClip != null)
					{
						info.introClipName = info.introClip.name;
					}
					if (info.loopClip != null)
					{
						info.loopClipName = info.loopClip.name;
					}
				}
			}
		}
		if (clipsJINGLE != null)
		{
			foreach (var info in clipsJINGLE)
			{
				if (info != null && info.audioClip != null)
				{
					info.audioClipName = info.audioClip.name;
				}
			}
		}
		if (clipsSE != null)
		{
			foreach (var info in clipsSE)
			{
				if (info != null && info.audioClip != null)
				{
					info.audioClipName = info.audioClip.name;
				}
			}
		}
	}

	void Awake()
	{
		// Only the first instance survives; any later copy destroys its own object and skips
		// setup.
		if (_instance != null)
		{
			Destroy(gameObject);
			return;
		}

		_instance = this;
		DontDestroyOnLoad(gameObject);

		// Carries the intro; PlayBGM sets its loop flag and volume for each track.
		bgmSource2 = gameObject.AddComponent<AudioSource>();

		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
		bgmSource.volume = BGMVolume;

		voiceSource = gameObject.AddComponent<AudioSource>();

		seSources = new List<AudioSource>();

		// Local-only: builds the tables from the inspector lists without reading the bundle.
		LoadData(true);
	}

	/// <summary>
	/// The bundle load is asynchronous, so isLoaded becomes true when sound.json arrives, before
	/// its clips do; isLoadFinished also waits for remainigLoadClip to reach zero.
	/// </summary>
	public void LoadData(bool localOnly = false, bool forceReload = false)
	{
		// A full load resets the counter and flag first, so isLoadFinished reports false until the
		// new bundle read completes.
		if (!localOnly)
		{
			remainigLoadClip = 0;
			isLoaded = false;
			LoadFromBundle();
		}

		// The tables take the entries present in the lists at this moment.
		dictBGM = new Dictionary<string, AudioBgmInfo>();
		dictJINGLE = new Dictionary<string, AudioClipInfo>();
		dictSE = new Dictionary<string, AudioClipInfo>();

		Action<Dictionary<string, AudioBgmInfo>, AudioBgmInfo> addBgmDict = (dict, c) =>
		{
			// Null entries are skipped and the first entry for a key wins: names "Title" and
			// "TITLE" both key to "TITLE", so the second is ignored.
			if (c != null && !dict.ContainsKey(c.bgmName.ToUpper()))
			{
				dict.Add(c.bgmName.ToUpper(), c);
			}
		};
		Action<Dictionary<string, AudioClipInfo>, AudioClipInfo> addClipDict = (dict, c) =>
		{
			if (c != null && !dict.ContainsKey(c.audioClipName.ToUpper()))
			{
				dict.Add(c.audioClipName.ToUpper(), c);
			}
		};

		bgmList.ForEach(s => addBgmDict(dictBGM, s));
		clipsJINGLE.ForEach(s => addClipDict(dictJINGLE, s));
		clipsSE.ForEach(s => addClipDict(dictSE, s));
	}

	void Update()
	{
		// A jingle ends either when its channel stops playing or when no channel holds its clip
		// any more; in both cases the music is unmuted and the channel is cleared so it can be
		// reused. A jingle paused with the SE is not over.
		if (playingJingle != null && !isPauseSE)
		{
			var source = seSources.Find(s => s.clip == playingJingle);
			// 再生し終わったら
			if (source == null || !source.isPlaying)
			{
				playingJingle = null;
				muteBGM(false);
				if (source != null)
				{
					source.Stop();
					source.clip = null;
				}
			}
		}
	}

	/// <summary>
	/// Mutes both sources, so an intro and its scheduled loop stay silent together.
	/// </summary>
	public void muteBGM(bool b)
	{
		bgmSource.mute = b;
		bgmSource2.mute = b;
	}

	/// <summary>
	/// Sets the music and effect levels; the voice level is left as it is.
	/// </summary>
	public void SetVolume(float vol)
	{
		SetBGMVolume(vol);
		SetSEVolume(vol);
	}

	public void SetBGMVolume(float vol)
	{
		BGMVolume = vol;
		if (bgmSource != null)
		{
			// Keeps the track's own scaling: a level of 0.6 with a track volume of 0.8 gives 0.48
			// on both sources.
			if (currentBGM != null)
			{
				bgmSource.volume = BGMVolume * currentBGM.volume;
			}
			else
			{
				bgmSource.volume = BGMVolume;
			}
			bgmSource2.volume = bgmSource.volume;
		}
	}

	public void SetSEVolume(float vol)
	{
		// Only sounds started afterwards pick this up, because the level is multiplied in when a
		// channel starts; channels already playing keep their volume.
		SEVolume = vol;
	}

	public void SetVoiceVolume(float vol)
	{
		VoiceVolume = vol;
	}

	private List<AudioVoiceSet> audioVoiceSetList = null;

	public void UnloadVoiceSet()
	{
		audioVoiceSetList = null;
	}

	/// <summary>
	/// Returns the cached set for this name, or creates, caches and starts loading a new one; the
	/// set comes back at once while its clips arrive later, and UnloadVoiceSet drops the cache so
	/// the next call reads the bundle again.
	/// </summary>
	public AudioVoiceSet LoadVoiceSet(string name)
	{
		if (audioVoiceSetList == null)
		{
			audioVoiceSetList = new List<AudioVoiceSet>();
		}
		var voice = audioVoiceSetList.Find(s => s.name == name);
		if (voice == null)
		{
			voice = new AudioVoiceSet();
			if (voice != null)
			{
				audioVoiceSetList.Add(voice);
				voice.Load(name);
			}
		}
		return voice;
	}

	AudioClipInfo FindJingleClip(string name)
	{
		// Uppercased to match the table keys, so "rq_jin_03" finds the key "RQ_JIN_03".
		name = name.ToUpper();
		if (dictJINGLE.ContainsKey(name))
		{
			return dictJINGLE[name];
		}
		return null;
	}

	public void PlayJingle(int idx, float volume = 1)
	{
		// D2 pads the index to two digits: 3 becomes "rq_jin_03", while 123 stays "rq_jin_123".
		PlayJingle("rq_jin_" + idx.ToString("D2"), volume);
	}

	public void PlayJingle(string name, float volume = 1)
	{
		var clipInfo = FindJingleClip(name);
		if (clipInfo != null)
		{
			// The caller's volume scales the entry's own: 0.8 times 0.5 gives 0.4, which PlaySE
			// then multiplies by SEVolume.
			PlayJingle(clipInfo.audioClip, clipInfo.volume * volume);
		}
	}

	public void PlayJingle(AudioClipInfo clipInfo)
	{
		if (clipInfo != null)
		{
			PlayJingle(clipInfo.audioClip, clipInfo.volume);
		}
	}

	public void PlayJingle(AudioClip clip, float volume = 1)
	{
		// The jingle is recorded and the music muted before a channel is sought; if none is free,
		// nothing plays and Update unmutes on its next frame.
		playingJingle = clip;
		muteBGM(true);
		PlaySE(playingJingle, false, volume);
	}

	public void StopJingle()
	{
		if (playingJingle != null)
		{
			// Stops every channel holding the clip and unmutes the music at once, without waiting
			// for Update.
			StopSE(playingJingle);
			playingJingle = null;
			muteBGM(false);
		}
	}

	AudioClipInfo FindSEClip(string seName)
	{
		seName = seName.ToUpper();
		if (dictSE.ContainsKey(seName))
		{
			return dictSE[seName];
		}
		return null;
	}

	public void PlaySE(int idx, float delay = 0)
	{
		// D3 pads to three digits: 7 becomes "rq_se_007".
		PlaySE("rq_se_" + idx.ToString("D3"), delay);
	}

	public void PlaySE(string name, float delay = 0)
	{
		PlaySE(FindSEClip(name), delay);
	}

	public void PlaySE(AudioClipInfo clipInfo, float delay = 0)
	{
		if (clipInfo != null)
		{
			if (clipInfo.audioClip != null)
			{
				PlaySE(clipInfo.audioClip, clipInfo.loop, clipInfo.volume, delay);
			}
			else
			{
				// An entry without a loaded clip is looked up again by its name; the table's entry
				// supplies the clip, while this entry's loop flag and volume are kept.
				var clip = FindSEClip(clipInfo.audioClipName);
				if (clip != null)
				{
					PlaySE(clip.audioClip, clipInfo.loop, clipInfo.volume, delay);
				}
			}
		}
	}

	public void PlaySE(AudioClip clip, bool loop = false, float volume = 1, float delay = 0)
	{
		if (clip != null)
		{
			AudioSource source = null;
			// False means every channel is busy and the pool is full; the sound is dropped without
			// error.
			if (!SearchAudioSource(out source))
			{
				return;
			}
			if (source == null)
			{
				return;
			}
			source.clip = clip;
			source.loop = loop;
			// Volume is fixed at start: an entry volume of 0.5 at SEVolume 0.5 plays at 0.25.
			source.volume = SEVolume * volume;
			if (delay > 0)
			{
				source.PlayDelayed(delay);
			}
			else
			{
				source.Play();
			}
		}
	}

	/// <summary>
	/// Same path as PlaySE but scaled by VoiceVolume; it draws from the same channel pool, so
	/// voices compete with effects and jingles for the MaxSEChannel slots.
	/// </summary>
	public void PlayVoice(AudioClip clip, bool loop = false, float volume = 1, float delay = 0)
	{
		if (clip != null)
		{
			AudioSource source = null;
			if (!SearchAudioSource(out source))
			{
				return;
			}
			if (source == null)
			{
				return;
			}
			source.clip = clip;
			source.loop = loop;
			source.volume = VoiceVolume * volume;
			if (delay > 0)
			{
				source.PlayDelayed(delay);
			}
			else
			{
				source.Play();
			}
		}
	}

	bool SearchAudioSource(out AudioSource source)
	{
		// Reuses the first channel that is not playing, and adds a new one only when all are busy;
		// with MaxSEChannel at 10 and ten busy channels it returns false.
		source = seSources.FirstOrDefault(s => !s.isPlaying);
		if (source == null)
		{
			if (seSources.Count >= MaxSEChannel)
			{
				return false;
			}
			source = gameObject.AddComponent<AudioSource>();
			seSources.Add(source);
		}
		return true;
	}

	public void StopSE()
	{
		// Stopped sources are no longer paused.
		isPauseSE = false;
		seSources.ForEach(s => s.Stop());
	}

	public void StopSE(int idx)
	{
		StopSE("rq_se_" + idx.ToString("D3"));
	}

	public void StopSE(string name)
	{
		var clipInfo = FindSEClip(name);
		if (clipInfo != null)
		{
			StopSE(clipInfo.audioClip);
		}
	}

	public void StopSE(AudioClipInfo clipInfo)
	{
		// Expects a non-null entry; one without a loaded clip is stopped by name through the
		// effect table.
		if (clipInfo.audioClip != null)
		{
			StopSE(clipInfo.audioClip);
		}
		else
		{
			StopSE(clipInfo.audioClipName);
		}
	}

	public void StopSE(AudioClip clip)
	{
		if (clip != null && seSources != null)
		{
			foreach (var s in seSources)
			{
				// Clearing the clip stops Update and later StopSE calls from matching this
				// channel; the channel itself stays in the pool for reuse.
				if (s.clip == clip)
				{
					s.Stop();
					s.clip = null;
				}
			}
		}
	}

	public void PauseSE(bool b)
	{
		isPauseSE = b;
		if (seSources != null)
		{
			foreach (var s in seSources)
			{
				// Only sources currently playing are paused; a paused source reports not playing,
				// so every source is unpaused.
				if (s.isPlaying || !b)
				{
					if (b)
					{
						s.Pause();
					}
					else
					{
						s.UnPause();
					}
				}
			}
		}
	}

	/// <summary>
	/// Looks the name up in the effect table only.
	/// </summary>
	public bool IsPlaying(string name)
	{
		return IsPlaying(FindSEClip(name));
	}

	public bool IsPlaying(AudioClipInfo info)
	{
		if (info != null && info.audioClip != null)
		{
			return IsPlaying(info.audioClip);
		}
		return false;
	}

	/// <summary>
	/// Matches the looping music source by its assigned clip alone, or any effect channel that is
	/// playing the clip.
	/// </summary>
	public bool IsPlaying(AudioClip clip)
	{
		if (clip == bgmSource.clip)
		{
			return true;
		}

		if (seSources != null)
		{
			foreach (var s in seSources)
			{
				if (s.isPlaying && s.clip == clip)
				{
					return true;
				}
			}
		}

		return false;
	}

	public bool IsPlayingSE(int idx)
	{
		return IsPlayingSE("rq_se_" + idx.ToString("D3"));
	}

	public bool IsPlayingSE(string name)
	{
		var clipInfo = FindSEClip(name);
		if (clipInfo != null && seSources != null)
		{
			foreach (var s in seSources)
			{
				if (s.isPlaying && s.clip == clipInfo.audioClip)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// The name is used exactly as given, so callers must pass the uppercased key, as
	/// PlayBGM(string) does.
	/// </summary>
	public AudioBgmInfo FindBGM(string name)
	{
		if (name != null && dictBGM.ContainsKey(name))
		{
			return dictBGM[name];
		}
		return null;
	}

	public void PlayBGM(int idx)
	{
		// 7 becomes "rq_bgm_007", which PlayBGM(string) uppercases before the lookup.
		PlayBGM("rq_bgm_" + idx.ToString("D3"));
	}

	public void PlayBGM(string bgmName)
	{
		bgmName = bgmName.ToUpper();
		PlayBGM(FindBGM(bgmName));
	}

	AudioBgmInfo currentBGM = null;

	public void PlayBGM(AudioBgmInfo bgmInfo)
	{
		if (bgmInfo != null)
		{
			AudioClip introClip = bgmInfo.introClip;
			AudioClip loopClip = bgmInfo.loopClip;
			// Asking for the track whose loop is already loaded does nothing, so it keeps playing
			// without restarting; StopBGM clears the clip so the same track can start again.
			if (loopClip != bgmSource.clip)
			{
				bgmSource2.Stop();
				bgmSource.Stop();
				currentBGM = bgmInfo;
				if (introClip != null && loopClip != null)
				{
					// The intro plays once on bgmSource2, and the loop is scheduled on the audio
					// clock to start as the intro ends: a 4.5 s intro starts the loop 4.5 s of
					// dspTime after now.
					bgmSource2.volume = BGMVolume * bgmInfo.volume;
					bgmSource2.loop = false;
					bgmSource2.clip = introClip;
					bgmSource.volume = BGMVolume * bgmInfo.volume;
					bgmSource.loop = true;
					bgmSource.clip = loopClip;
					bgmSource2.Play();
					bgmSource.PlayScheduled(AudioSettings.dspTime + introClip.length);
				}
				else if (loopClip != null)
				{
					bgmSource.volume = BGMVolume * bgmInfo.volume;
					bgmSource.loop = true;
					bgmSource.clip = loopClip;
					bgmSource.Play();
				}
			}
		}
	}

	public void StopBGM()
	{
		bgmSource2.Stop();
		bgmSource.Stop();
		bgmSource.clip = null;
	}

	public void PauseBGM(bool b)
	{
		if (bgmSource != null)
		{
			if (b)
			{
				bgmSource.Pause();
				bgmSource2.Pause();
			}
			else
			{
				bgmSource.UnPause();
				bgmSource2.UnPause();
			}
		}
	}

	public void PlayButtonSE()
	{
		PlaySE(buttonSE);
	}

	public void PlayCancelSE()
	{
		PlaySE(CancelSE);
	}

	public void LoadFromBundle()
	{
		// The callback runs later, parses sound.json and merges each section present into the
		// matching list; any exception is logged and isLoaded is still set, so a failed read still
		// lets isLoadFinished turn true once pending clips answer.
		BundleManager.Instance.LoadAsset("sound", "sound", typeof(TextAsset), (obj) =>
			{
				try
				{
					if (obj != null)
					{
						string json = ((TextAsset)obj).text;
						if (json != null)
						{
							JSONObject jo = JSONObject.Create(json, -2, false, false);
							if (jo != null)
							{
								if (jo.HasField("bgmList"))
								{
									LoadBgmFromBundle(jo.GetField("bgmList"));
								}
								if (jo.HasField("clipsJINGLE"))
								{
									LoadClipFromBundle(clipsJINGLE, jo.GetField("clipsJINGLE"), jingleFolder);
								}
								if (jo.HasField("clipsSE"))
								{
									LoadClipFromBundle(clipsSE, jo.GetField("clipsSE"), seFolder);
								}
							}
						}
					}
				}
				catch (System.Exception e)
				{
					Debug.LogError(e.ToString());
				}
				isLoaded = true;
			});
	}

	public void LoadBgmFromBundle(JSONObject joBGMList)
	{
		if (joBGMList != null && joBGMList.IsArray)
		{
			for (int i = 0; i < joBGMList.Count; i++)
			{
				var bgmName = joBGMList[i].GetField("bgmName").str;
				// Existing entries are matched by exact, case-sensitive name; an unknown name
				// appends a new entry.
				var info = bgmList.Find(o => o.bgmName == bgmName);
				if (info == null)
				{
					info = new AudioBgmInfo();
					info.bgmName = bgmName;
					bgmList.Add(info);
				}

				info.bundleName = joBGMList[i].GetField("bundleName").str;
				info.introClipName = joBGMList[i].GetField("introClipName").str;
				info.loopClipName = joBGMList[i].GetField("loopClipName").str;
				// JSON volumes are percentages: 80 becomes 0.8.
				info.volume = joBGMList[i].GetField("volume").n / 100f;

				// Only clips not yet assigned are fetched, and names shorter than two characters
				// count as absent; each fetch raises the pending count, and its callback lowers it
				// whether or not a clip came back.
				if (info.introClip == null && info.introClipName != null && info.introClipName.Length > 1)
				{
					remainigLoadClip++;
					// info is declared inside the loop body, so each callback writes to its own
					// entry.
					BundleManager.Instance.LoadAsset(info.bundleName, info.introClipName, typeof(AudioClip), (obj) =>
						{
							remainigLoadClip--;
							if (obj != null)
							{
								info.introClip = obj as AudioClip;
							}
						});
				}

				if (info.loopClip == null && info.loopClipName != null && info.loopClipName.Length > 1)
				{
					remainigLoadClip++;
					BundleManager.Instance.LoadAsset(info.bundleName, info.loopClipName, typeof(AudioClip), (obj) =>
						{
							remainigLoadClip--;
							if (obj != null)
							{
								info.loopClip = obj as AudioClip;
							}
						});
				}
			}
		}
	}

	public void LoadClipFromBundle(List<AudioClipInfo> list, JSONObject joList, string folder)
	{
		if (joList != null && joList.IsArray)
		{
			for (int i = 0; i < joList.Count; i++)
			{
				var audioClipName = joList[i].GetField("audioClipName").str;
				var info = list.Find(o => o.audioClipName == audioClipName);
				if (info == null)
				{
					info = new AudioClipInfo();
					info.audioClipName = audioClipName;
					list.Add(info);
				}

				info.bundleName = joList[i].GetField("bundleName").str;
				info.volume = joList[i].GetField("volume").n / 100f;
				info.loop = joList[i].GetField("loop").b;

				if (info.audioClip == null && info.audioClipName != null && info.audioClipName.Length > 1)
				{
					// An entry with no bundle name loads at once from Resources (folder "se" and
					// name "click" give "se/click") and does not touch the pending count.
					if (info.bundleName != null && info.bundleName.Length > 0)
					{
						remainigLoadClip++;
						BundleManager.Instance.LoadAsset(info.bundleName, info.audioClipName, typeof(AudioClip), (obj) =>
							{
								remainigLoadClip--;
								if (obj != null)
								{
									info.audioClip = obj as AudioClip;
								}
							});
					}
					else
					{
						info.audioClip = Resources.Load<AudioClip>(folder + "/" + info.audioClipName);
					}
				}
			}
		}
	}
}

/// <summary>
/// Voice list for one named set, read from the bundle's "voice_" text asset; entries exist as soon
/// as the text is parsed, and each clip is filled in when its own load answers.
/// </summary>
[Serializable]
public class AudioVoiceSet
{
	/// <summary>
	/// Voice indexes that Play(int) matches against each entry's index field.
	/// </summary>
	public const int VOICE_PLY_TITLE = 1;
	public const int VOICE_PLY_ATTACK1 = 2;
	public const int VOICE_PLY_ATTACK2 = 3;
	public const int VOICE_PLY_ATTACK3 = 4;
	public const int VOICE_PLY_MAGIC = 5;
	public const int VOICE_PLY_AUTOMAG = 6;
	public const int VOICE_PLY_TRICK = 7;
	public const int VOICE_PLY_DAMAGE1 = 8;
	public const int VOICE_PLY_DAMAGE2 = 9;
	public const int VOICE_PLY_DAMAGE3 = 10;
	public const int VOICE_PLY_DASH = 11;
	public const int VOICE_PLY_JUMP = 12;
	public const int VOICE_PLY_SLIDING = 13;
	public const int VOICE_PLY_GETITEM = 14;
	public const int VOICE_PLY_TOUCH = 15;
	public const int VOICE_PLY_CAPTURE = 16;
	public const int VOICE_PLY_WIN = 17;
	public const int VOICE_PLY_LOSE = 18;
	public const int VOICE_PLY_START = 19;

	// Names Player and PlayerInMenu use for the voice indexes above.
	public enum CONDITION
	{
		ATTACK = VOICE_PLY_ATTACK1,
		LONGTAP = VOICE_PLY_AUTOMAG,
		TRICK_SUCCESS = VOICE_PLY_TRICK,
		DAMAGE_SMALL = VOICE_PLY_DAMAGE1,
		SPURT = VOICE_PLY_DASH,
		JUMP = VOICE_PLY_JUMP,
		SLIDING = VOICE_PLY_SLIDING,
		CATCH = VOICE_PLY_CAPTURE,
		GOAL = VOICE_PLY_WIN,
		MISS = VOICE_PLY_LOSE
	}
	public enum kind
	{
		LEVELUP = VOICE_PLY_WIN
	}

	public string name;
	public List<AudioVoiceInfo> voices;

	[Serializable]
	public class AudioVoiceInfo
	{
		public int index;
		public string bundleName;
		public string audioClipName;
		public AudioClip audioClip;
		/// <summary>
		/// Not read from the JSON, so loaded entries keep the default of 1.
		/// </summary>
		[Range(0f, 1f)]
		public float volume = 1;
	}

	/// <summary>
	/// Replaces any previous entries and starts the asynchronous read; the result is always true,
	/// because LoadFromBundle returns true before the read completes.
	/// </summary>
	public bool Load(string name)
	{
		this.name = name;
		voices = new List<AudioVoiceInfo>();
		return LoadFromBundle();
	}

	bool LoadFromBundle()
	{
		BundleManager.Instance.LoadAsset("sound", "voice_" + this.name, typeof(TextAsset), (obj) =>
			{
				try
				{
					if (obj != null)
					{
						string json = ((TextAsset)obj).text;
						if (json != null)
						{
							JSONObject jo = JSONObject.Create(json, -2, false, false);
							if (jo != null)
							{
								if (jo.IsArray)
								{
									var joList = jo;
									for (int i = 0; i < joList.Count; i++)
									{
										AudioVoiceInfo info = new AudioVoiceInfo();
										// The JSON number is truncated to an int.
										info.index = (int)joList[i].GetField("index").n;
										info.bundleName = joList[i].GetField("bundleName").str;
										info.audioClipName = joList[i].GetField("audioClipName").str;

										// These loads are not added to AudioManager's pending
										// count, so isLoadFinished does not wait for voices.
										BundleManager.Instance.LoadAsset(info.bundleName, info.audioClipName, typeof(AudioClip), (asset) =>
											{
												if (asset != null)
												{
													info.audioClip = asset as AudioClip;
												}
											});

										// Added before its clip arrives, so Play can find the
										// entry while its clip is still null.
										voices.Add(info);
									}
								}
							}
						}
					}
				}
				catch (System.Exception e)
				{
					Debug.LogError(e.ToString());
				}
			});
		return true;
	}

	/// <summary>
	/// Finds the first entry with this index; true means an entry was found, not that a sound
	/// started, since a null clip or a full pool makes PlayVoice do nothing.
	/// </summary>
	public bool Play(int index, float delay = 0)
	{
		if (voices != null)
		{
			var clip = voices.Find(s => s.index == index);
			if (clip != null)
			{
				AudioManager.Instance.PlayVoice(clip.audioClip, false, clip.volume, delay);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same as Play(int), but matched by exact clip name.
	/// </summary>
	public bool Play(string audioClipName, float delay = 0)
	{
		if (voices != null)
		{
			var clip = voices.Find(s => s.audioClipName == audioClipName);
			if (clip != null)
			{
				AudioManager.Instance.PlayVoice(clip.audioClip, false, clip.volume, delay);
				return true;
			}
		}
		return false;
	}
}
