// Issue 4: the title's asset download and what comes after it (J3 end, J6, J7, J8).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AssetTests : GameTest
{
	// Runs until cond, noting each progress text the title's download shows.
	static List<string> Run(Title title, System.Func<bool> cond)
	{
		Text progress = (Text)Kit.Get(Kit.Get(title, "downLoadBundle"), "textDownloadProgress");
		List<string> seen = new List<string>();
		Assert.True(Host.RunUntil(() => {
			if (progress.text != "" && (seen.Count == 0 || seen[seen.Count - 1] != progress.text)) seen.Add(progress.text);
			return cond();
		}));
		return seen;
	}

	static List<string> TapAndRun(Title title, System.Func<bool> cond)
	{
		title.OnTouchStart();
		return Run(title, cond);
	}

	static int Percent(string text) { return int.Parse(text.Substring("ダウンロード中... ".Length).TrimEnd('%')); }

	// J3/J6: after the login the title downloads every bundle with its progress shown, waits for the
	// sounds, closes the curtain and loads the menu (quest 1 cleared, quest 3 not: still a tutorial).
	[Fact]
	public void TitleDownloadsTheBundlesThenLoadsTheMenu()
	{
		Device();
		Title title = Boot();
		List<string> seen = TapAndRun(title, () => Host.loadedScene == "menu");

		Assert.Equal("ダウンロード中... 0%", seen.First());
		Assert.Equal("ダウンロード中... 100%", seen.Last());
		Assert.True(seen.Count > 3);
		Assert.Equal(seen.Select(Percent).OrderBy(p => p), seen.Select(Percent));
		Assert.Equal(Main.SCENE.MENU, Main.currentScene);
		Assert.True(StartScreen.Instance.IsClose());
		Assert.True(GameData.Instance.isTutorial);
		Assert.Null(Find<DialogOK>());
		Assert.DoesNotContain(server.Requests, r => r.name == "beginRunGame");
	}

	// J6: with no manifest on the server the download ends in DialogOK; its OK runs the download again
	// (as Title does), which now succeeds.
	[Fact]
	public void MissingManifestShowsTheDialogAndOkRetries()
	{
		server.manifestMissing = true;
		Device();
		Title title = Boot();
		List<string> seen = TapAndRun(title, () => Find<DialogOK>() != null);
		DialogOK dialog = Find<DialogOK>();
		Assert.Equal("ダウンロード", dialog.title.text);
		Assert.StartsWith("ダウンロードに失敗しました。", dialog.text.text);
		Assert.Equal(new[] { "ダウンロード中... 0%" }, seen);
		Host.RunFrames(50);
		Assert.Equal("title", Host.loadedScene);

		server.manifestMissing = false;
		dialog.OnOK();
		seen = Run(title, () => Host.loadedScene == "menu");
		Assert.Equal("ダウンロード中... 100%", seen.Last());
		Assert.Null(Find<DialogOK>());
	}

	// J7: the title's LoadData reads sound.json from the `sound` bundle and its clips, and the title
	// hands on only once they are in; once the menu has indexed them again (LoadData, as
	// MenuSceneController does) they play on the sources, BGM at the set volume times the track's own,
	// a jingle muting the BGM until it stops, voices from a set.
	[Fact]
	public void SoundsFromTheBundleLoadAndPlay()
	{
		Device();
		Title title = Boot();
		TapAndRun(title, () => Kit.Get(title, "state").ToString() == "HALT");
		AudioManager audio = AudioManager.Instance;
		Assert.True(audio.isLoadFinished());
		AudioBgmInfo bgm = audio.bgmList.Single(b => b.bgmName == "rq_bgm_001");
		Run(title, () => Host.loadedScene == "menu");
		Assert.Equal("rq_bgm_001_loop", bgm.loopClip.name);
		Assert.Equal("rq_bgm_001_intro", bgm.introClip.name);
		Assert.Equal(0.8f, bgm.volume);
		Assert.Equal("rq_se_221", audio.clipsSE.Single(c => c.audioClipName == "rq_se_221").audioClip.name);

		audio.LoadData();
		audio.PlayBGM(1);
		AudioSource loop = audio.GetComponents<AudioSource>().Single(s => s.clip == bgm.loopClip);
		Assert.True(loop.isPlaying);
		Assert.Equal(0.4f, loop.volume, 3);
		audio.SetBGMVolume(1f);
		Assert.Equal(0.8f, loop.volume, 3);

		audio.PlayJingle(3);
		Assert.True(loop.mute);
		Assert.True(audio.IsPlaying(audio.clipsJINGLE.Single(c => c.audioClipName == "rq_jin_03")));
		audio.StopJingle();
		Assert.False(loop.mute);

		audio.SetSEVolume(0.25f);
		audio.PlaySE(221);
		Assert.True(audio.IsPlayingSE(221));
		Assert.Equal(0.25f, audio.GetComponents<AudioSource>().Last(s => s.clip != null && s.clip.name == "rq_se_221").volume, 3);

		AudioVoiceSet voice = audio.LoadVoiceSet("310000");
		Assert.True(Host.RunUntil(() => voice.voices.Count > 0 && voice.voices.All(v => v.audioClip != null)));
		audio.SetVoiceVolume(0.3f);
		Assert.True(voice.Play(AudioVoiceSet.VOICE_PLY_JUMP));
		AudioSource spoken = audio.GetComponents<AudioSource>().Single(s => s.clip != null && s.clip.name == "vo_310000_12");
		Assert.True(spoken.isPlaying);
		Assert.Equal(0.3f, spoken.volume, 3);
	}

	// J7: before any download the title plays its music from the boot scene's local sounds, and the
	// button and cancel sounds play (a new device: the tap opens the terms, cancel closes them).
	[Fact]
	public void LocalSoundsPlayBeforeTheDownload()
	{
		Title title = Boot();
		AudioManager audio = AudioManager.Instance;
		Assert.False(audio.isLoadFinished());
		Assert.True(audio.IsPlaying(audio.FindBGM("RQ_BGM_MAIN").loopClip));
		Assert.True(audio.GetComponents<AudioSource>().Single(s => s.clip != null && s.clip.name == "rq_bgm_main_intro").isPlaying);

		title.OnTouchStart();
		Assert.True(audio.IsPlaying(audio.buttonSE));
		Host.Frame();
		Find<AgreementConf>().OnCancel();
		Assert.True(audio.IsPlaying(audio.CancelSE));
	}

	// J6: icons come from their bundles (and are cached); a missing bundle gives the default, which
	// AssetDataBank loaded from Resources (mend 14).
	[Fact]
	public void IconsComeFromBundlesOrTheDefaults()
	{
		Boot();
		AssetDataBank bank = AssetDataBank.Instance;
		Assert.Equal("icon_costume_210000", bank.iconDefaultCostume.name);

		Image found = Kit.Make<Image>("found");
		Image missing = Kit.Make<Image>("missing");
		found.gameObject.SetActive(false);
		missing.gameObject.SetActive(false);
		bank.GetIcon(AssetDataBank.ICON_TYPE.COSTUME, 210001, found);
		bank.GetIcon(AssetDataBank.ICON_TYPE.COSTUME, 299999, missing);
		Assert.True(Host.RunUntil(() => found.gameObject.activeSelf && missing.gameObject.activeSelf));
		Assert.Equal("icon_costume_210001", found.sprite.name);
		Assert.Same(bank.iconDefaultCostume, missing.sprite);

		Image again = Kit.Make<Image>("again");
		bank.GetIcon(AssetDataBank.ICON_TYPE.COSTUME, 210001, again);
		Assert.Same(found.sprite, again.sprite);
	}
}
