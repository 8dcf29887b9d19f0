using System;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Xunit;

// The event scene's script (J49), the camera (J56) and the course helpers (J55) during a run, and the
// character models the menu and the run dress (J57).
public class EventTests : GameTest
{
	// J57: the menu dresses its character from the user's character and the costumes it wears: the
	// skeleton by gender, the model and the head, tops and bottoms from their bundles, bound on the
	// skeleton's joints; the level-up screen's OK plays the model's level-up motion and voice.
	[Fact]
	public void MenuCharacterIsDressedFromItsCostumes()
	{
		MenuSceneController menu = Menu();
		chr_customize_script chr = null;
		Until(() => (chr = menu.Charactor.customizerList.FirstOrDefault(c => c.chrID == "310000")) != null
			&& chr.loaded && chr.vis_LegSkin != null && chr.vis_ChrSkin.activeSelf);
		Host.Frame();
		Assert.Equal("fem_base_skin(Clone)", chr.baseSkeleton.name);
		Assert.Same(chr.instantiateTargetNode.transform, chr.baseSkeleton.transform.parent);
		Assert.Equal(new[] { "chr_310000(Clone)", "cos_210001(Clone)", "cos_220001(Clone)", "cos_230001(Clone)" },
			new[] { chr.vis_ChrSkin, chr.vis_HeadSkin, chr.vis_BodySkin, chr.vis_LegSkin }.Select(p => p.name));
		Assert.Equal(4, chr.rootParent.Cast<Transform>().Count(t => t.name == "_base_joint(Clone)"));
		Animator body = chr.baseSkeleton.GetComponent<Animator>();
		Assert.Equal(Animator.StringToHash("Base Layer.Menu_Idle"), body.GetCurrentAnimatorStateInfo(0).fullPathHash);

		menu.menuheader.OnSideMenuCharactor();
		Host.RunFrames(5);
		menu.scene_charactor.OnLevelUp();
		Find<CharacterLevelUp>().OnOK();
		Until(() => GameData.Instance._userInfo.userCharacterList.FindBySerialNo(1001).characterLevel == 2);
		Host.Frame();
		Assert.Equal(Animator.StringToHash("Base Layer.Menu_LevelUp"), body.GetCurrentAnimatorStateInfo(0).fullPathHash);
		Assert.Contains(AudioManager.Instance.GetComponents<AudioSource>(), s => s.clip != null && s.clip.name == "vo_310000_17");
	}

	// J57: paging through the characters faster than their bundles download, the model shown is
	// the last one paged to, though one paged past arrives after it.
	[Fact]
	public void MenuCharacterShowsTheLastOnePagedTo()
	{
		Prepare(u => {
			u.A("userCharacterList").Add(new JsonObject {
				["characterSerialNo"] = 1002, ["characterId"] = 310001, ["characterLevel"] = 1, ["setCostumeList"] = new JsonArray(2009, 2007, 2011), ["isNew"] = false,
			});
			u.A("userCharacterList").Add(new JsonObject {
				["characterSerialNo"] = 1003, ["characterId"] = 310002, ["characterLevel"] = 1, ["setCostumeList"] = new JsonArray(2004, 2005, 2006), ["isNew"] = false,
			});
		});
		MenuSceneController menu = Menu();
		Until(() => menu.Charactor.customizerList.Any(c => c.chrID == "310000" && c.loaded && c.vis_LegSkin != null));
		menu.menuheader.OnSideMenuCharactor();
		Host.RunFrames(5);
		for (int i = 0; i < 3; i++) menu.scene_charactor.OnRightArrow();
		Until(() => AssetBundleManager.Instance.GetDownLoadQue().Count == 0 && menu.Charactor.customizerList.All(c => c.loaded));
		chr_customize_script chr = menu.Charactor.customizerList.Single(c => c.chrID == "310000");
		Assert.Equal(new[] { "chr_310000(Clone)", "cos_210001(Clone)", "cos_220001(Clone)", "cos_230001(Clone)" },
			new[] { chr.vis_ChrSkin, chr.vis_HeadSkin, chr.vis_BodySkin, chr.vis_LegSkin }.Select(p => p.name));
		Assert.Null(GameObject.Find("chr_310001(Clone)"));
	}

	// J49: the event scene runs the script its cuts hold (given as input): BGM plays, the text is typed
	// a letter at a time with its colour tag kept closed, a tap shows the rest of the page at once,
	// PAGE waits for a tap, NEXT moves to the named cut (its camera and objects as the script sets
	// them), and LOADLEVEL loads the scene through Main.
	[Fact]
	public void EventScriptTypesItsTextThenMovesOnByItsTags()
	{
		Menu();
		Scenes.eventScripts = new[] {
			"<!opening><BGM=rq_bgm_002><color=#ff0000>Hi</color> there<PAGE>\nNext page<PAGE><NEXT=CUT2>",
			"<CAMERA=1><ACTIVE=0,OFF>Bye<PAGE><LOADLEVEL=TITLE>",
		};
		Host.LoadScene("event");
		EventSceneController ev = Find<EventSceneController>();
		Text text = ev.textOutput;
		Until(() => text.text == "<color=#ff0000>H</color>");
		AudioSource bgm = (AudioSource)Kit.Get(AudioManager.Instance, "bgmSource");
		Assert.Equal("rq_bgm_002_loop", bgm.clip.name);
		Until(() => text.text == "<color=#ff0000>Hi</color>");
		Until(() => ev.iconTouch.activeSelf);
		Assert.Equal("<color=#ff0000>Hi</color> there", text.text);
		Host.RunFrames(20);
		Assert.Equal("<color=#ff0000>Hi</color> there", text.text);

		Tap(ev);
		Until(() => text.text == "N");
		Tap(ev);
		Host.Frame();
		Assert.Equal("Next page", text.text);
		Assert.True(ev.iconTouch.activeSelf);

		EventSceneCut cut1 = ev.cutFolder.transform.Find("Cut1").GetComponent<EventSceneCut>();
		EventSceneCut cut2 = ev.cutFolder.transform.Find("Cut2").GetComponent<EventSceneCut>();
		Tap(ev);
		Until(() => text.text == "B");
		Assert.False(cut1.gameObject.activeSelf);
		Assert.True(cut2.gameObject.activeSelf);
		Assert.Equal(new[] { false, true }, cut2.cameras.Select(c => c.gameObject.activeSelf));
		Assert.False(cut2.objects[0].activeSelf);
		Assert.True(cut2.objects[1].activeSelf);

		Until(() => ev.iconTouch.activeSelf);
		Tap(ev);
		Until(() => Host.loadedScene == "title");
		Assert.Equal(Main.SCENE.TITLE, Main.currentScene);
	}

	// The script's timing: FADE darkens at once and FADEIN holds the script until the screen is clear
	// again, DELAY holds it for its seconds, WAIT sets the time per letter; with the window hidden a
	// tap does not skip; BR breaks the line and "<<" writes a "<".
	[Fact]
	public void EventScriptWaitsForItsFadesAndDelays()
	{
		Menu();
		Scenes.eventScripts = new[] { "<FADE=1><FADEIN=2>A<DELAY=0.5>B<WINDOW=OFF><WAIT=0.2>CD<BR>E<<F<PAGE>" };
		Host.LoadScene("event");
		EventSceneController ev = Find<EventSceneController>();
		Text text = ev.textOutput;
		float start = Time.time;
		Host.RunFrames(2);
		Assert.InRange(ev.fadeout.color.a, 0.9f, 0.99f);
		Assert.True(string.IsNullOrEmpty(text.text));
		Until(() => text.text == "A");
		Assert.Equal(0f, ev.fadeout.color.a);
		Assert.InRange(Time.time - start, 0.5f, 0.6f);
		float a = Time.time;
		Until(() => text.text == "AB");
		Assert.InRange(Time.time - a, 0.5f, 0.6f);

		Until(() => text.text == "ABC");
		Assert.False(ev.window.activeSelf);
		float c = Time.time;
		Tap(ev);
		Host.Frame();
		Assert.Equal("ABC", text.text);
		Until(() => text.text == "ABCD");
		Assert.InRange(Time.time - c, 0.19f, 0.21f);
		Until(() => ev.iconTouch.activeSelf);
		Assert.Equal("ABCD\nE<F", text.text);
	}

	// J56: during a run the camera takes its preset from the runner's animator state: while running,
	// the run presets by speed (Forward_float) as the runner speeds up, the offset and field of view
	// blended between the slowest and the fastest, the speed lines on at full speed; a jump switches
	// to the jump preset (the camera rises toward it), and landing switches back.
	[Fact]
	public void CameraTakesItsPresetFromTheRunnersState()
	{
		GameSceneController game = StartRun(3);
		camera_game_script cam = game.cameraControl;
		camera_game_script.CameraEntry[] presets = cam.cameraPreset;
		particle_emission speedLines = cam.screen_Particle[0].GetComponentInChildren<particle_emission>();
		// The runner speeds up from the start: slow, mid, then full speed.
		Until(() => cam.cam_state == 2);
		Assert.False(speedLines.emit);
		Until(() => cam.cam_state == 3);
		Assert.True(speedLines.emit);
		float forward = cam.parentPlayer.Forward_float;
		Assert.InRange(forward, 0.65f, 1f);
		// (the camera blends at the speed the runner had when the camera updated, a step behind)
		Near(Vector3.Lerp(presets[1].OffsetPosition, presets[3].OffsetPosition, forward), cam.position);
		Assert.InRange(cam.FOV, Mathf.Lerp(presets[1].FOV, presets[3].FOV, forward) - 0.1f, Mathf.Lerp(presets[1].FOV, presets[3].FOV, forward) + 0.1f);

		FlickUp();
		Until(() => cam.cam_state == 4);
		Assert.Equal(presets[4].OffsetPosition, cam.position);
		Assert.Equal(presets[4].FOV, cam.FOV);
		float height = cam.myCamTrans.transform.localPosition.y;
		Host.RunFrames(10);
		Assert.True(cam.myCamTrans.transform.localPosition.y > height);
		Until(() => !game.player.currentPlayerAction.IsJumping());
		Until(() => cam.cam_state == 3);
	}

	// J55: objects the quest's course holds are placed along a spline by PositioningOnSpline (lane and
	// offset in the spline's frame; a child further along by metres), and a junction on the course
	// switches the runner to the branch when it crosses the junction's plane.
	[Fact]
	public void CourseObjectsLieOnTheSplineAndAJunctionSwitchesTheRunner()
	{
		GameSceneController game = StartRun(3, null, course => {
			// A straight branch leaving the course at z 120 at 45 degrees, a marker on it, a junction
			// on the course where the branch starts.
			Spline branch = Piece<Spline>("Branch", course.transform.parent);
			for (int i = 0; i < 3; i++) Piece<SplineNode>("Node" + i, branch.transform).transform.localPosition = new Vector3(40f * i, 0f, 120f + 40f * i);
			PositioningOnSpline marker = Piece<PositioningOnSpline>("Marker", course.transform.parent);
			marker.spline = branch;
			marker.position = 0.5f;
			marker.lane = -1;
			marker.offset = new Vector3(0f, 0.5f, 0f);
			PositioningOnSplineChild child = Piece<PositioningOnSplineChild>("Next", marker.transform);
			child.positionOffset = 10f;
			child.positionOffsetIsMeter = true;
			child.lane = 1;
			PositioningOnSpline at = Piece<PositioningOnSpline>("Fork", course.transform);
			at.spline = course.GetComponent<Spline>();
			at.position = 120f / 4000f;
			CourseJunction junction = at.gameObject.AddComponent<CourseJunction>();
			junction.splineBefore = at.spline;
			junction.splineAfter = branch;
			junction.enablePlaneDetector = true;
		});
		Transform quest = game.quest.transform;
		float lane = game.GetComponent<Configration>().LaneWidth;
		Quaternion along = Quaternion.Euler(0f, 45f, 0f);
		Near(new Vector3(40f, 0f, 160f) + along * new Vector3(-lane, 0.5f, 0f), quest.Find("Marker").position);
		Near(new Vector3(40f, 0f, 160f) + along * new Vector3(0f, 0f, 10f), quest.Find("Marker/Next").position);
		Near(new Vector3(0f, 0f, 120f), quest.Find("Course/Fork").position);

		Spline branch = quest.Find("Branch").GetComponent<Spline>();
		Until(() => game.player.spline == branch);
		float mileage = game.player.GetMileage();
		Assert.InRange(mileage, 119f, 122f);
		Host.RunFrames(100);
		Vector3 runner = game.player.transform.position;
		Assert.True(runner.x > 5f);
		Assert.InRange(runner.z - runner.x, 119.5f, 120.5f);
		Assert.True(game.player.GetMileage() > mileage);
	}

	// A tap on the event's screen (its touch panel's down and up).
	static void Tap(EventSceneController ev)
	{
		ev.OnTouchDown();
		ev.OnTouchUp();
	}

	// A new part of an asset (it gets no messages until an instance of the asset is made).
	static T Piece<T>(string name, Transform parent) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	static void Near(Vector3 expected, Vector3 actual, float within = 0.01f)
	{
		Assert.True((expected - actual).magnitude < within, "expected " + expected + ", was " + actual);
	}
}
