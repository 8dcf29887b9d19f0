// The host's builder for the game scene: the controller with its HUD, dialogs and popup prefabs, the
// camera rig, touch input, the runner with its two bodies, and the assets the run loads: the quest
// prefabs (bundle "quest", asset Quest_%03d) and the prefabs the animals' throw tables name
// (Resources "Blocker/", "Item/"). The character models (skeletons, model table, model and costume
// pieces) are the boot scene's, as the menu dresses its character from them too.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public static partial class Scenes
{
	static void BuildGame()
	{
		Kit.BeginScene();
		Popup();
		GameScene.RegisterRunAssets();

		TouchInput touch = Kit.Make<TouchInput>("TouchInput");
		touch.enableFlickDetector = true;

		Kit.Share(GameScene.CameraRig());
		Kit.Share(GameScene.Runner());

		GameSceneController game = Kit.Make<GameSceneController>("GameSceneController", null, typeof(Configration));
		// Filled at run time: the enemy comes from the quest, the quest from its bundle.
		GameScene.Drop(ref game.animal);
		GameScene.Drop(ref game.quest);
		game.bgmResult = "rq_bgm_006";
		Configration config = game.GetComponent<Configration>();
		config.DamageTable = new Configration.DamageTbl[] {
			new Configration.DamageTbl { RatioMin = 0f, A = 128f, B = 0f },
			new Configration.DamageTbl { RatioMin = 256f, A = 192f, B = 16f },
		};
	}

	// The game scene's objects and the assets its run loads.
	static class GameScene
	{
		internal static void Drop<T>(ref T field) where T : Component
		{
			if (field != null) Object.DestroyImmediate(field.gameObject);
			field = null;
		}

		// A plain 3D object (no RectTransform) under parent.
		static GameObject Node(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent.transform, false);
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

		// ---- camera ----

		// The follow camera: presets by the runner's animator state (slots 1-3 are the run speeds), the
		// camera itself as first child with the demo animation, the screen particles.
		internal static camera_game_script CameraRig()
		{
			GameObject rig = Node("CameraRig");
			GameObject cam = Node("Main Camera", rig, 0f, 2f, -5f);
			cam.tag = "MainCamera";
			Add<Camera>(cam);
			Add<Animation>(cam);
			camera_game_script control = Add<camera_game_script>(rig);
			control.followVec = 0.5f;
			control.cameraPreset = new camera_game_script.CameraEntry[] {
				Preset("idle", "IDLE_state01", 50f, 0f, 2.5f, -6f),
				Preset("run slow", "Walk_Cycle", 55f, 0f, 2f, -5f),
				Preset("run", "Walk_Cycle_Mid", 60f, 0f, 2f, -5.5f),
				Preset("run fast", "Walk_Cycle_Fast", 65f, 0f, 1.8f, -6f),
				Preset("jump", "Jumping", 60f, 0f, 3f, -6f),
			};
			GameObject particles = Node("ScreenParticle", rig);
			particle_emission emission = Add<particle_emission>(Node("SpeedLines", particles));
			emission.effect = Node("Effect", emission.gameObject);
			emission.effect.SetActive(false);
			control.screen_Particle = new GameObject[] { particles };
			return control;
		}

		static camera_game_script.CameraEntry Preset(string name, string state, float fov, float x, float y, float z)
		{
			return new camera_game_script.CameraEntry {
				Name = name, StateName = state, FOV = fov, OffsetPosition = new Vector3(x, y, z), smoothVector = 0.1f,
			};
		}

		// ---- the runner ----

		// The runner: two bodies (own character, partner) dressed by chr_customize_script, each with its
		// hit, tackle, sliding, stomping and touch triggers wired to Player's handlers (attached to the
		// skeleton's hips once it is loaded, so they move with its physics body).
		internal static Player Runner()
		{
			GameObject root = Node("Player");
			Player player = Add<Player>(root);
			player.rotation = Node("rotation", root);
			player.cameraFocusTarget = Node("CameraFocus", root, 0f, 1f, 2f);
			player.chr_customize = new chr_customize_script[2];
			player.collisionHit = new Collider[2];
			player.collisionAttackForward = new Collider[2];
			player.collisionAttackSliding = new Collider[2];
			player.collisionAttackStomping = new Collider[2];
			for (int i = 0; i < 2; i++) {
				GameObject body = Node("Body" + i, player.rotation);
				chr_customize_script chr = Add<chr_customize_script>(body);
				chr.instantiateTargetNode = body;
				chr.groupName = "Skins" + i;
				player.chr_customize[i] = chr;
				// The body itself; the tackle reaches ahead, the stomp below, the touch furthest ahead.
				player.collisionHit[i] = Trigger("Hit" + i, body, 0f, 0f, 0.4f, 1.6f, ColliderObject.TYPE.HIT, player.OnHitCollisionTrigerEnter, player.OnHitCollisionTrigerExit, true);
				player.collisionAttackForward[i] = Trigger("AttackForward" + i, body, 1f, 0f, 0.7f, 1.6f, ColliderObject.TYPE.ATTACK, player.OnAttackCollisionTrigerEnter, null, false);
				player.collisionAttackSliding[i] = Trigger("AttackSliding" + i, body, 0.6f, -0.5f, 0.5f, 1f, ColliderObject.TYPE.ATTACK, player.OnAttackCollisionTrigerEnter, null, false);
				player.collisionAttackStomping[i] = Trigger("AttackStomping" + i, body, 0f, -0.8f, 0.6f, 1.2f, ColliderObject.TYPE.ATTACK, player.OnStompingAttackCollisionTrigerEnter, null, false);
				Collider touch = Trigger("Touch" + i, body, 1.2f, 0f, 1f, 2f, ColliderObject.TYPE.HIT, player.OnTouchCollisionTrigerEnter, null, true);
				Collider[] triggers = { player.collisionHit[i], player.collisionAttackForward[i], player.collisionAttackSliding[i], player.collisionAttackStomping[i], touch };
				chr.Attachments = System.Array.ConvertAll(triggers, t => new chr_customize_script.Attachment { obj = t.gameObject, jointName = "_base_joint/hips" });
			}
			// Eggs of four sizes, then the magic crystal.
			player.prefabDropItems = new DroppedItem[5];
			for (int k = 0; k < 5; k++) {
				GameObject item = Node(k < 4 ? "DropEgg" + (k + 1) : "DropMagic");
				Add<Rigidbody>(item);
				player.prefabDropItems[k] = Add<DroppedItem>(item);
				Host.MakePrefab(item);
			}
			return player;
		}

		// A player trigger (its capsule forward and up from the hips): its collider, its owner tag and the
		// events the engine's contacts raise.
		static Collider Trigger(string name, GameObject parent, float forward, float up, float radius, float height, ColliderObject.TYPE type, UnityAction<Collider> enter, UnityAction<Collider> exit, bool enabled)
		{
			GameObject go = Node(name, parent, 0f, 1f, 0f);
			CapsuleCollider col = Capsule(go, new Vector3(0f, up, forward), radius, height);
			col.enabled = enabled;
			ColliderObject tag = Add<ColliderObject>(go);
			tag.owner = ColliderObject.OWNER.PLAYER;
			tag.type = type;
			ColliderEventHandler events = Add<ColliderEventHandler>(go);
			events.onTriggerEnter.AddListener(enter);
			if (exit != null) events.onTriggerExit.AddListener(exit);
			return col;
		}

		static CapsuleCollider Capsule(GameObject go, Vector3 center, float radius, float height)
		{
			CapsuleCollider col = Add<CapsuleCollider>(go);
			col.center = center;
			col.radius = radius;
			col.height = height;
			return col;
		}

		// The courses' floor layer, as the characters' floor masks and the course objects' ground masks
		// name it.
		static int FloorMask { get { return LayerMask.GetMask("Floor_Obstacle"); } }

		// A floor (box) on the floor layer, its top at y 0 unless center says otherwise.
		static GameObject Floor(string name, GameObject parent, Vector3 center, Vector3 size)
		{
			GameObject go = Node(name, parent);
			go.layer = LayerMask.NameToLayer("Floor_Obstacle");
			BoxCollider box = Add<BoxCollider>(go);
			box.center = center;
			box.size = size;
			return go;
		}

		// A box trigger standing on the course (events, areas, gimmicks), on the layer that the floor
		// rays and the animals' probes leave out.
		static void Area(GameObject go, float width, float height, float length)
		{
			go.layer = LayerMask.NameToLayer("Ignore Raycast");
			BoxCollider box = Add<BoxCollider>(go);
			box.center = new Vector3(0f, height * 0.5f, 0f);
			box.size = new Vector3(width, height, length);
		}

		// Character models: the skeleton by gender, the model and the costume pieces from their bundles.
		internal static ChrCustom_Table_Holder.Table ModelTable()
		{
			ChrCustom_Table_Holder.Table table = new ChrCustom_Table_Holder.Table();
			foreach (int id in new[] { 310000, 310001, 310002 }) {
				table.plyPresetList.Add(new ChrCustom_Table_Holder.PlyPreset {
					ID = id.ToString(), Gender = id == 310001 ? "m" : "f", pathName = "Charactor/" + id + "/chr_" + id,
				});
			}
			// Head, tops, bottoms of each costume set (the fourth and fifth sets have no bottoms).
			for (int set = 1; set <= 5; set++) {
				string head = (210000 + set).ToString(), body = (220000 + set).ToString(), leg = set <= 3 ? (230000 + set).ToString() : "";
				table.costPresetList.Add(new ChrCustom_Table_Holder.CostPreset {
					headID = head, bodyID = body, legID = leg,
					headPathName = "Costume/cos_" + head, bodyPathName = "Costume/cos_" + body, legPathName = leg == "" ? "" : "Costume/cos_" + leg,
				});
			}
			return table;
		}

		// ---- assets ----

		// Registers the assets once per host (a reset clears them; they are made again then).
		internal static void RegisterRunAssets()
		{
			if (Resources.Load<QuestInfo>("quest/Quest_001") != null) return;
			Host.RegisterAsset("Blocker/Blocker_Rock", Blocker("Blocker_Rock"));
			Host.RegisterAsset("Item/Item_710003", StageItem(710003, 10));
			for (int questId = 1; questId <= 4; questId++)
				Host.RegisterAsset("quest/Quest_" + questId.ToString("D3"), Quest(questId));
		}

		// The character models every scene dresses from: the skeletons (Resources) and the model and
		// costume pieces (bundles charactor_<id>, costume_<id>), once per host.
		internal static void RegisterModelAssets()
		{
			if (Resources.Load<GameObject>("fem_base_skin") != null) return;
			Host.RegisterAsset("fem_base_skin", Skeleton("fem_base_skin"));
			Host.RegisterAsset("male_base_skin", Skeleton("male_base_skin"));
			foreach (ChrCustom_Table_Holder.PlyPreset p in ModelTable().plyPresetList)
				Host.RegisterAsset("charactor_" + p.ID + "/chr_" + p.ID, Piece("chr_" + p.ID));
			foreach (ChrCustom_Table_Holder.CostPreset c in ModelTable().costPresetList) {
				foreach (string id in new[] { c.headID, c.bodyID, c.legID })
					if (id != "") Host.RegisterAsset("costume_" + id + "/cos_" + id, Piece("cos_" + id));
			}
		}

		// Animator controllers the bodies run: the states the actions wait for and the triggers they set
		// (the runner's skeleton also stands in the menu).
		static RuntimeAnimatorController RunnerBody()
		{
			return new RuntimeAnimatorController()
				.State("Base Layer.IDLE_state01")
				.State("Base Layer.Intro_State", null, 1.5f, "Base Layer.Walk_Cycle")
				.State("Base Layer.Walk_Cycle")
				.State("Base Layer.Attack_State", "attack", 0.4f, "Base Layer.Walk_Cycle")
				.State("Base Layer.slide_In", null, 0.2f, "Base Layer.Slide_Cycle")
				.State("Base Layer.Slide_Cycle", null, 0.6f, "Base Layer.Walk_Cycle")
				.State("Base Layer.Jumping", null, 0.8f, "Base Layer.Walk_Cycle")
				.State("Base Layer.hitWall01", null, 0.5f, "Base Layer.Walk_Cycle")
				.State("Base Layer.Touch_State", null, 0.4f, "Base Layer.Walk_Cycle")
				.State("Base Layer.Spell_State", null, 0.8f, "Base Layer.Walk_Cycle")
				.State("Base Layer.Win_State")
				.State("Base Layer.Lose_State")
				.On("Intro_Trigger", "Base Layer.Intro_State")
				.On("Intro_skip_trriger", "Base Layer.Walk_Cycle")
				.On("Attack_trigger", "Base Layer.Attack_State")
				.On("Slide_trigger", "Base Layer.slide_In")
				.On("Jumping_trigger", "Base Layer.Jumping")
				.On("Dam_hit_trigger", "Base Layer.hitWall01")
				.On("Touch_trigger", "Base Layer.Touch_State")
				.On("Spell_trigger", "Base Layer.Spell_State")
				.On("Win_trigger", "Base Layer.Win_State")
				.On("Loose_trigger", "Base Layer.Lose_State")
				// In the menu: the standing pose, and the level-up motion.
				.State("Base Layer.Menu_Idle")
				.State("Base Layer.Menu_LevelUp", null, 2f, "Base Layer.Menu_Idle")
				.On("Menu_bool", "Base Layer.Menu_Idle", "Base Layer.IDLE_state01", true)
				.On("Menu_Chr_LevelUp_trigger", "Base Layer.Menu_LevelUp");
		}

		static RuntimeAnimatorController AnimalBody()
		{
			return new RuntimeAnimatorController()
				.State("Base Layer.Walk_Cycle")
				.State("Base Layer.hitWall01", null, 0.5f, "Base Layer.Walk_Cycle")
				.State("Base Layer.Jumping", null, 0.8f, "Base Layer.Walk_Cycle")
				.State("Base Layer.Slide_Cycle", null, 0.6f, "Base Layer.Walk_Cycle")
				.State("Base Layer.Win_State")
				.State("Base Layer.Lose_State")
				.On("Dam_hit_trigger", "Base Layer.hitWall01")
				.On("Jumping_trigger", "Base Layer.Jumping")
				.On("Slide_trigger", "Base Layer.Slide_Cycle")
				.On("Intro_skip_trriger", "Base Layer.Walk_Cycle")
				.On("Win_trigger", "Base Layer.Win_State")
				.On("Loose_trigger", "Base Layer.Lose_State");
		}

		static RuntimeAnimatorController BossBody()
		{
			return new RuntimeAnimatorController()
				.State("Base Layer.Walk_Cycle")
				.State("Base Layer.Attack_State", "attack", 1.5f, "Base Layer.Walk_Cycle")
				.State("Base Layer.hitWall01", null, 0.5f, "Base Layer.Walk_Cycle")
				.State("Base Layer.Touch_State", null, 1f, "Base Layer.Walk_Cycle")
				.State("Base Layer.Stun_State")
				.State("Base Layer.Win_State")
				.State("Base Layer.Lose_State")
				.On("Stun_bool", "Base Layer.Stun_State", null, true)
				.On("Stun_bool", "Base Layer.Walk_Cycle", "Base Layer.Stun_State", false)
				.On("Attack_trigger", "Base Layer.Attack_State")
				.On("Dam_hit_trigger", "Base Layer.hitWall01")
				.On("Touch_trigger", "Base Layer.Touch_State")
				.On("Intro_skip_trriger", "Base Layer.Walk_Cycle")
				.On("Win_trigger", "Base Layer.Win_State")
				.On("Loose_trigger", "Base Layer.Lose_State");
		}

		// The runner's skeleton (Resources): the body's action, animator and physics body.
		static GameObject Skeleton(string name)
		{
			GameObject root = Node(name);
			Add<Animator>(root).runtimeAnimatorController = RunnerBody();
			Add<Rigidbody>(root);
			Capsule(root, new Vector3(0f, 0.9f, 0f), 0.3f, 1.8f);
			GameObject joint = Node("_base_joint", root);
			Node("hips", joint, 0f, 1f, 0f);
			Mesh(Node("mesh", root));
			PlayerAction action = Add<PlayerAction>(root);
			action.floorMask = FloorMask;
			action.base_joint = joint;
			action.effectNode = Node("effects", root, 0f, 1f, 0f).transform;
			action.prefabEffectShield = Effect("efx_shield");
			action.prefabEffectMagicLv1 = Effect("efx_magic_lv1");
			return root;
		}

		static void Mesh(GameObject go)
		{
			SkinnedMeshRenderer mesh = Add<SkinnedMeshRenderer>(go);
			mesh.material = new Material { name = "chr_mat", shader = Shader.Find("Toon/Basic") };
		}

		static GameObject Effect(string name)
		{
			GameObject go = Node(name);
			Host.MakePrefab(go);
			return go;
		}

		// A model or costume piece from a bundle: its mesh and the bone root cosplay_script binds.
		static GameObject Piece(string name)
		{
			GameObject root = Node(name);
			Node("hips", Node("_base_joint", root), 0f, 1f, 0f);
			Mesh(Node("mesh", root));
			return root;
		}

		// ---- quests ----

		// The quest asset: course spline and its ground, start, enemy and what the clear condition needs.
		static GameObject Quest(int questId)
		{
			GameObject root = Node("Quest_" + questId.ToString("D3"));
			QuestInfo quest = Add<QuestInfo>(root);
			Spline course = Add<Spline>(Node("Course", root));
			for (int i = 0; i <= 4; i++) Add<SplineNode>(Node("Node" + i, course.gameObject, 0f, 0f, 1000f * i));
			Floor("Ground", course.gameObject, new Vector3(0f, -0.5f, 2000f), new Vector3(12f, 1f, 4010f));
			quest.StartSpline = course;
			quest.StartSplineName = course.name;
			quest.StartOffset = 0f;
			quest.AnimalInitDistance = 10f;
			quest.timeZone = questId == 4 ? QuestInfo.TIMEZONE.NIGHT : QuestInfo.TIMEZONE.SUNNY;
			quest.bgm = "rq_bgm_00" + questId;
			quest.monsterList = new List<QuestInfo.MonsterInfo>();
			quest.blockerList = new List<QuestInfo.BlockerInfo> { new QuestInfo.BlockerInfo { prefabName = "Blocker_Rock", attack = 30, damage = 256 } };
			// A trick area over the course (jump or slide through it) and a jump event.
			Trick(Node("TrickArea", course.gameObject, 0f, 0f, 120f));
			MapEvent jump = Add<MapEvent>(Node("JumpEvent", course.gameObject, 0f, 0f, 200f));
			jump.evt = MAP_EVENT.ACTION_JUMP_0;
			jump.paramN = 1;
			jump.paramF = 7f;
			Area(jump.gameObject, 12f, 2f, 2f);
			switch (questId) {
			case 1:
				// The first run is the tutorial: every hint, a slow animal that runs off a short way.
				Add<TutorialInfo>(root);
				quest.prefabAnimal = Animal("Animal_901000", 901000, new float[] { 5f }, new float[] { 6f }, 15f);
				break;
			case 2:
				// A chase: the animal is slower than the runner, but near it only a held boost (long tap)
				// closes in to touch; rocks lie on the way.
				quest.prefabAnimal = Animal("Animal_901001", 901001, new float[] { 8f }, new float[] { 11.2f }, 12f);
				// It throws at its action times: rocks ahead of the runner, items ahead of itself.
				quest.prefabAnimal.actionActive = true;
				for (int i = 0; i < 2; i++) {
					GameObject rock = Blocker("Rock" + i);
					rock.transform.SetParent(course.transform, false);
					rock.transform.localPosition = new Vector3(0f, 0f, 300f + 40f * i);
				}
				// The animal jumps as it crosses this line.
				Add<CourseEventAnimalJump>(Node("AnimalJump", course.gameObject, 0f, 0f, 60f));
				break;
			case 3:
				// Slimes (the quest's target) along the course, no animal.
				quest.monsterList.Add(new QuestInfo.MonsterInfo { monsterId = 920001, attack = 1, damage = 1 });
				quest.monsterList.Add(new QuestInfo.MonsterInfo { monsterId = 920002, attack = 2, damage = 1 });
				for (int i = 0; i < 6; i++) {
					GameObject slime = Monster(920001, "Slime" + i);
					slime.transform.SetParent(course.transform, false);
					slime.transform.localPosition = new Vector3(2f * (i % 3 - 1), 0f, 150f + 60f * i);
				}
				CourseObjects(root, course);
				break;
			case 4:
				quest.prefabBoss = Boss();
				quest.option = new string[] { "SPEED_NORMAL=8", "HITS_STUN=1" };
				break;
			}
			return root;
		}

		// Quest 3's gimmicks (side lanes, then across the course), key items, a slime that comes out as
		// the runner nears, and a junction onto a second course.
		static void CourseObjects(GameObject root, Spline course)
		{
			GameObject speedUp = Node("SpeedUp", course.gameObject, 2f, 0f, 40f);
			Area(speedUp, 2f, 0.5f, 2f);
			Add<Gimmick_speedup_0>(speedUp);

			// The jump pad: its trigger, the animated mesh, and the floor that stands in while it plays.
			Gimmick_Jump_0 pad = Add<Gimmick_Jump_0>(Node("JumpPad", course.gameObject, -2f, 0f, 80f));
			Area(pad.gameObject, 2f, 0.5f, 2f);
			GameObject mesh = Node("mesh", pad.gameObject);
			Add<MeshCollider>(mesh);
			Add<Animation>(mesh).clip = Resources.Load<AnimationClip>("gimmick_jump_0");
			pad.virtualFloor = Floor("VirtualFloor", pad.gameObject, new Vector3(0f, -0.25f, 0f), new Vector3(2f, 0.5f, 2f));

			// Two key items in the left lane, placed by markers.
			KeyItemGenerator keys = Add<KeyItemGenerator>(Node("KeyItems", course.gameObject));
			for (int i = 0; i < 2; i++) OnCourse(Node("Marker" + i, keys.gameObject, -4f, 0f, 480f + 10f * i), course, -2);
			GameObject item = Node("KeyItem");
			Capsule(item, new Vector3(0f, 0.5f, 0f), 0.4f, 1f);
			KeyItem key = Add<KeyItem>(item);
			key.attack = 1;
			key.soundHit = "rq_se_030";
			key.objectPrefab = Effect("KeyItem_model");
			Host.MakePrefab(item);
			Kit.Set(keys, "prefabItem", item);

			GameObject dirt = Node("Dirt", course.gameObject, 0f, 0f, 540f);
			Area(dirt, 12f, 0.5f, 40f);
			Add<Gimmick_dirt_0>(dirt).brakeStayDirt = 0.5f;

			ObjectGenerator spawner = Add<ObjectGenerator>(OnCourse(Node("Spawner", course.gameObject, 0f, 0f, 600f), course, 0));
			spawner.prefab = Monster(920001, "Slime");
			Host.MakePrefab(spawner.prefab);
			spawner.playSpawnSound = true;
			spawner.enableApeear = true;
			spawner.distanceAppear = 40f;
			spawner.enableDisapeear = true;
			spawner.distanceDisppear = -5f;

			// The second course leaves at z 650, 45 degrees to the right, on a ground of its own.
			const float diagonal = 0.7071f;
			Spline second = Add<Spline>(Node("Course2", root));
			for (int i = 0; i <= 3; i++) Add<SplineNode>(Node("Node" + i, second.gameObject, 1000f * i * diagonal, 0f, 650f + 1000f * i * diagonal));
			GameObject ground = Floor("Ground", second.gameObject, new Vector3(0f, -0.5f, 0f), new Vector3(12f, 1f, 3010f));
			ground.transform.localPosition = new Vector3(1500f * diagonal, 0f, 650f + 1500f * diagonal);
			ground.transform.localRotation = Quaternion.Euler(0f, 45f, 0f);
			CourseJunction junction = Add<CourseJunction>(Node("Junction", course.gameObject, 0f, 0f, 650f));
			Area(junction.gameObject, 12f, 2f, 2f);
			junction.splineBefore = course;
			junction.splineAfter = second;
		}

		// A course object's place on the course (as the editor left it): position, lane, on the ground.
		static GameObject OnCourse(GameObject go, Spline course, int lane)
		{
			PositioningOnSpline at = Add<PositioningOnSpline>(go);
			at.spline = course;
			at.position = go.transform.localPosition.z / 4000f;
			at.lane = lane;
			at.onGround = true;
			at.maskGound = FloorMask;
			return go;
		}

		static void Trick(GameObject go)
		{
			Area(go, 12f, 2f, 20f);
			ColliderObject tag = Add<ColliderObject>(go);
			tag.owner = ColliderObject.OWNER.BLOCKER;
			tag.type = ColliderObject.TYPE.TRICK;
		}

		// The animal: its control on the root, its body (action, animator, collider) as charactor.
		static Animal Animal(string name, int animalId, float[] speedNormal, float[] speedTouch, float escape)
		{
			GameObject root = Node(name);
			Animal animal = animalId == 901000 ? (Animal)Add<Animal_901000_Control>(root) : Add<Animal_901001_Control>(root);
			AnimalParameter prm = Add<AnimalParameter>(root);
			prm.animalId = animalId;
			prm.ActivityNormalNormal = 4f;
			prm.ActivityNormalTouch = 3f;
			prm.ActivityLastNormal = 3f;
			prm.ActivityLastTouch = 2f;
			prm.AnimalDistanceEscape = escape;
			prm.SpeedNormalTable = speedNormal;
			prm.SpeedTouchTable = speedTouch;
			prm.ActionProbNormalTable = new List<AnimalParameter.ActionProb> {
				new AnimalParameter.ActionProb { actionId = 7, prob = 2 }, new AnimalParameter.ActionProb { actionId = 25, prob = 1 },
			};
			prm.ActionProbLastTable = prm.ActionProbNormalTable;
			// The monster table is empty, as a prefab's serialized list is.
			prm.ThrowMonsterProbTable = new List<AnimalParameter.ThrowMonsterProb>();
			prm.ThrowBlockerProbTable = new List<AnimalParameter.ThrowBlockerProb> { new AnimalParameter.ThrowBlockerProb { prefabName = "Blocker_Rock", prob = 1 } };
			prm.ThrowStageItemProbTable = new List<AnimalParameter.ThrowStageItemProb> { new AnimalParameter.ThrowStageItemProb { stageItemId = 710003, prob = 1 } };
			animal.animalParameter = prm;
			animal.voiceSetName = animalId.ToString();
			animal.soundEscape = "rq_se_221";
			GameObject bullet = Node("MonsterBullet");
			animal.prefabBullet = Add<MonsterBullet>(bullet);
			Host.MakePrefab(bullet);

			Kit.Set(animal, "probeMask", (LayerMask)LayerMask.GetMask("Default"));

			GameObject body = Node("body", root);
			Add<Animator>(body).runtimeAnimatorController = AnimalBody();
			Add<Rigidbody>(body);
			Capsule(body, new Vector3(0f, 0.5f, 0f), 0.5f, 1f);
			ColliderObject tag = Add<ColliderObject>(body);
			tag.owner = ColliderObject.OWNER.ANIMAL;
			tag.type = ColliderObject.TYPE.HIT;
			animal.charactor = animalId == 901000 ? (CharactorAction)Add<Animal_901000_Action>(body) : Add<AnimalAction>(body);
			animal.charactor.floorMask = FloorMask;
			Mesh(Node("mesh", body));
			Host.MakePrefab(root);
			return animal;
		}

		// The forest lord: runs ahead, throws seeds (sent back by a tackle), stuns, is beaten by a touch.
		static Boss_910000 Boss()
		{
			GameObject root = Node("Boss_910000");
			Boss_910000 boss = Add<Boss_910000>(root);
			boss.id = 910000;
			// It opens with the seed volleys from the middle lane.
			boss.actionType = Boss_910000.ACTON_TYPE.MOVE_CENTER;
			boss.onPlayfocusTarget = Node("PlayFocus", root, 0f, 3f, 0f);
			boss.onDemofocusTarget = Node("DemoCamera", root, 2f, 3f, -6f);
			boss.demoCameraAnimation = Resources.Load<AnimationClip>("boss_910000_demo");
			Kit.Set(boss, "floorMask", (LayerMask)FloorMask);

			GameObject seed = Node("Boss_910000_Seed");
			Add<Rigidbody>(seed);
			Capsule(seed, Vector3.zero, 0.3f, 0.6f);
			Boss_910000_Attack_Seed seedObject = Add<Boss_910000_Attack_Seed>(seed);
			seedObject.type = ObjectBase.TYPE.BULLET;
			seedObject.attack = 20;
			seedObject.damage = 128;
			seedObject.soundHit = "rq_se_027";
			Host.MakePrefab(seed);
			boss.prefabSeed = seedObject;
			boss.prefabRoots = Attack<Boss_910000_Attack_Roots>("Boss_910000_Roots");
			boss.prefabBranch = Attack<Boss_910000_Attack_Branch>("Boss_910000_Branch");

			GameObject body = Node("body", root);
			body.transform.localScale = new Vector3(3f, 3f, 3f);
			Add<Animator>(body).runtimeAnimatorController = BossBody();
			Capsule(body, new Vector3(0f, 1f, 0f), 0.5f, 2f);
			ColliderObject tag = Add<ColliderObject>(body);
			tag.owner = ColliderObject.OWNER.BOSS;
			tag.type = ColliderObject.TYPE.HIT;
			Boss_910000_Action action = Add<Boss_910000_Action>(body);
			action.floorMask = FloorMask;
			action.efx_lightning = Node("efx_lightning", body);
			Mesh(Node("mesh", body));
			boss.charactor = action;
			Host.MakePrefab(root);
			return boss;
		}

		static T Attack<T>(string name) where T : ObjectBase
		{
			GameObject go = Node(name);
			Capsule(go, new Vector3(0f, 1f, 0f), 0.8f, 2f);
			ColliderObject tag = Add<ColliderObject>(go);
			tag.owner = ColliderObject.OWNER.BLOCKER;
			tag.type = ColliderObject.TYPE.ATTACK;
			T attack = Add<T>(go);
			attack.type = ObjectBase.TYPE.BLOCKER;
			attack.attack = 30;
			attack.damage = 192;
			Host.MakePrefab(go);
			return attack;
		}

		// A monster standing on the course: the defeat of its kind counts for DEFEAT_MONSTER.
		static GameObject Monster(int monsterId, string name)
		{
			GameObject root = Node(name);
			Capsule(root, new Vector3(0f, 0.5f, 0f), 0.5f, 1f);
			ColliderObject tag = Add<ColliderObject>(root);
			tag.owner = ColliderObject.OWNER.MONSTER;
			tag.type = ColliderObject.TYPE.HIT;
			MonsterBase monster = Add<MonsterBase>(root);
			monster.id = monsterId;
			monster.attack = 1;
			monster.damage = 1;
			monster.hitTacle = true;
			monster.hitStomp = true;
			monster.voicesetName = monsterId.ToString();
			monster.seDeath = "rq_se_027";
			GameObject model = Node(name + "_model");
			Add<Animator>(model);
			Host.MakePrefab(model);
			monster.prefabMonster = model;
			return root;
		}

		static GameObject Blocker(string name)
		{
			// A rock in the way (a blocker hits as hard as its attack and damage say).
			GameObject root = Node(name);
			Capsule(root, new Vector3(0f, 0.6f, 0f), 0.6f, 1.2f);
			ColliderObject tag = Add<ColliderObject>(root);
			tag.owner = ColliderObject.OWNER.BLOCKER;
			tag.type = ColliderObject.TYPE.HIT;
			BlockerBase blocker = Add<BlockerBase>(root);
			blocker.type = ObjectBase.TYPE.BLOCKER;
			blocker.attack = 30;
			blocker.damage = 256;
			return root;
		}

		static GameObject StageItem(int stageItemId, int value)
		{
			GameObject root = Node("Item_" + stageItemId);
			Capsule(root, new Vector3(0f, 0.5f, 0f), 0.4f, 1f);
			ObjectBase item = Add<ObjectBase>(root);
			item.type = ObjectBase.TYPE.STAGE_ITEM;
			item.id = stageItemId;
			item.attack = value;
			item.soundHit = "rq_se_030";
			return root;
		}
	}
}
