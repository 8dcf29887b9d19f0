// The host's builder for the menu scene: the controller, the header, the popup layer, the home map
// (stage select), the 3D anchors with the camera and the character, and each section the controller
// switches (each section's builder is in its own Scenes.Menu.<Section>.cs).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The stages placed on the home map: world, area, stage and the name on the piece (the seeded
	// master's mstStageList).
	static readonly object[][] MenuStages = {
		new object[] { 1, 1, 1, "ステージ1" },
		new object[] { 1, 2, 2, "ステージ2" },
	};

	static void BuildMenu()
	{
		Kit.BeginScene();
		Canvas canvas = Kit.Make<Canvas>("Canvas");
		MenuPopup popup = Popup();
		Kit.Make<WebViewController>("WebViewController");

		Camera camera = Kit.Make<Camera>("Main Camera");
		camera.gameObject.tag = "MainCamera";
		PlayerInMenu player = MenuPlayer();

		MenuSceneController menu = Kit.Object("MenuSceneController").AddComponent<MenuSceneController>();
		// The scene logs in by itself when it is started without the title (a session the title
		// already opened is kept).
		menu.needLogin = true;
		menu.bgm = new AudioClipInfo { audioClipName = "rq_bgm_001" };
		menu.MainCamera = camera;
		menu.Charactor = player;
		menu.menupopup = popup;
		menu.menuheader = MenuHeader(canvas.transform);
		menu.menuStageSelect = MenuStageSelect(canvas.transform);
		menu.scene_charactor = MenuCharacter(canvas.transform);
		menu.scene_costume = MenuCostume(canvas.transform);
		menu.scene_Gacha = MenuGacha(canvas.transform);
		menu.scene_auction = MenuAuction(canvas.transform);
		menu.scene_friend = MenuFriend(canvas.transform);
		menu.scene_select_game = MenuGameSelect(canvas.transform);
		menu.scene_select_area = Kit.Object("scene_select_area", canvas.transform);

		GameObject map = Kit.Object("Map3D");
		menu.objectsMap = Kit.Make<MenuScene3D>("objectsMap", map.transform);
		menu.objectsAuction = Kit.Make<MenuScene3D>("objectsAuction", map.transform);
		menu.objectsCharactor = Kit.Make<MenuScene3D>("objectsCharactor", map.transform);
		menu.objectsShop = Kit.Make<MenuScene3D>("objectsShop", map.transform);

		// Rows and screens of the popups the menu opens.
		Kit.Prefab<MenuMenu>().prefabSupportForm = Kit.Prefab(typeof(Support));
		Kit.Prefab<LoginBonus>().prefabLoginbonusItem = Kit.Prefab(typeof(LoginBonusItem));

		// The popup layer is drawn over the sections and the header (the last child of the canvas).
		popup.transform.SetParent(canvas.transform, false);
	}

	// The header: counters, side menu with its open/close buttons, the AP panel, and the animator
	// MenuGacha slides it with ("MenuHeader" is found by name).
	static MenuHeader MenuHeader(Transform parent)
	{
		MenuHeader header = Kit.Make<MenuHeader>("MenuHeader", parent);
		header.BtnMenuOn.AddComponent<Button>();
		header.BtnMenuOff.AddComponent<Button>();
		header.gameObject.AddComponent<Animator>().runtimeAnimatorController = SlideInOut();
		return header;
	}

	// A panel that rests in (stay) or out (stay_out) and slides with the bool "in".
	static RuntimeAnimatorController SlideInOut()
	{
		return new RuntimeAnimatorController()
			.State("Base Layer.stay")
			.State("Base Layer.out", null, 0.3f, "Base Layer.stay_out")
			.State("Base Layer.stay_out")
			.State("Base Layer.in", null, 0.3f, "Base Layer.stay")
			.On("in", "Base Layer.out", "Base Layer.stay", false)
			.On("in", "Base Layer.in", "Base Layer.stay_out", true);
	}

	// The home map: the area banner, the arrows, and a piece for each stage of the map.
	static MenuStageSelect MenuStageSelect(Transform parent)
	{
		MenuStageSelect select = Kit.Make<MenuStageSelect>("MenuStageSelect", parent);
		StageSelectArea area = Kit.Make<StageSelectArea>("StageSelectArea", select.transform);
		area.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
			.State("Base Layer.hide")
			.State("Base Layer.show")
			.On("in", "Base Layer.show", null, true)
			.On("in", "Base Layer.hide", null, false);
		StageSelectArrow arrow = Kit.Make<StageSelectArrow>("StageSelectArrow", select.transform);
		arrow.gameObject.AddComponent<Animator>();
		foreach (object[] s in MenuStages) {
			StageSelectPiece piece = Kit.Make<StageSelectPiece>("StageSelectPiece_" + s[0] + "_" + s[1] + "_" + s[2], select.transform, typeof(Button));
			piece.worldId = (int)s[0];
			piece.areaId = (int)s[1];
			piece.stageId = (int)s[2];
			piece.textStageName.text = (string)s[3];
		}
		return select;
	}

	// The character on the map: two models it swaps between while one loads.
	static PlayerInMenu MenuPlayer()
	{
		PlayerInMenu player = Kit.Make<PlayerInMenu>("PlayerInMenu");
		player.customizerList = new chr_customize_script[2];
		for (int i = 0; i < 2; i++) {
			chr_customize_script c = Kit.Object("chr_customize_" + i, player.transform).AddComponent<chr_customize_script>();
			c.instantiateTargetNode = c.gameObject;
			c.groupName = "skins";
			player.customizerList[i] = c;
		}
		return player;
	}

	// A tab strip of n tabs (UITabGroup finds its UITab children).
	static UITab[] Tabs(UITabGroup group, int n)
	{
		UITab[] tabs = new UITab[n];
		for (int i = 0; i < n; i++) tabs[i] = Kit.Make<UITab>("tab" + i, group.transform);
		return tabs;
	}

	// A costume grid (CostumeList) with its cell prefab.
	static void CostumeGrid(CostumeList list)
	{
		list.prefabCostumeItem = Kit.Prefab(typeof(CostumeItem));
	}
}
