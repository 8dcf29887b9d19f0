// The host's builder for the menu scene: the controller, the header, the popup layer, the home map
// (stage select), the 3D anchors with the camera and the character, and each section the controller
// switches (each section's builder is in its own Scenes.Menu.<Section>.cs).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The areas of the home map: world, area, then the stages it holds a node for (the seeded
	// master's mstAreaList and mstStageList).
	static readonly int[][] MenuAreas = {
		new[] { 1, 1, 1 },
		new[] { 1, 2, 2 },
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
		menu.menuStageSelect.areaInfoList = MapAreas(menu.objectsMap.transform);

		// Rows and screens of the popups the menu opens.
		Kit.Prefab<MenuMenu>().prefabSupportForm = Kit.Prefab(typeof(Support));
		Kit.Prefab<LoginBonus>().prefabLoginbonusItem = Kit.Prefab(typeof(LoginBonusItem));
		QuestRow(Kit.Prefab<InGameQuest>());
		SupportForm(Kit.Prefab<Support>());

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

	// The home map: the area banner, the arrows (each button also pages the map), and the stage
	// piece MenuStageSelect puts over each stage node.
	static MenuStageSelect MenuStageSelect(Transform parent)
	{
		MenuStageSelect select = Kit.Make<MenuStageSelect>("MenuStageSelect", parent);
		select.stageSelectArea.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
			.State("Base Layer.hide")
			.State("Base Layer.show")
			.On("in", "Base Layer.show", null, true)
			.On("in", "Base Layer.hide", null, false);
		StageSelectArrow arrow = select.stageSelectArrow;
		arrow.gameObject.AddComponent<Animator>();
		arrow.buttonPrev.onClick.AddListener(arrow.OnClickPrev);
		arrow.buttonPrev.onClick.AddListener(select.OnPrevArea);
		arrow.buttonNext.onClick.AddListener(arrow.OnClickNext);
		arrow.buttonNext.onClick.AddListener(select.OnNextArea);
		select.prefabStageSelectPiece.gameObject.AddComponent<Button>();
		return select;
	}

	// The areas on the 3D map, each with a node (in front of the map's camera) for each of its stages.
	static MenuAreaInfo[] MapAreas(Transform map)
	{
		MenuAreaInfo[] areas = new MenuAreaInfo[MenuAreas.Length];
		for (int i = 0; i < areas.Length; i++) {
			int[] a = MenuAreas[i];
			MenuAreaInfo area = Kit.Make<MenuAreaInfo>("Area_" + a[0] + "_" + a[1], map);
			area.worldId = a[0];
			area.areaId = a[1];
			area.StatgeNodes = new GameObject[a.Length - 2];
			for (int n = 2; n < a.Length; n++) {
				StageIconNode node = Kit.Make<StageIconNode>("Stage_" + a[n], area.transform);
				node.stageId = a[n];
				node.transform.localPosition = new Vector3(-2f + 2f * (n - 2), 0f, 10f);
				area.StatgeNodes[n - 2] = node.gameObject;
			}
			areas[i] = area;
		}
		return areas;
	}

	// The quest list's row: four reward slots, each a frame holding the icon and the completion mark.
	static void QuestRow(InGameQuest list)
	{
		InGameQuestItem row = Kit.Prefab<InGameQuestItem>();
		list.prefabInGameQuestItem = row.gameObject;
		row.iconReward = new Image[4];
		row.iconRewardBG = new Image[4];
		row.iconRewardCmpl = new Image[4];
		for (int i = 0; i < 4; i++) {
			row.iconRewardBG[i] = Kit.Make<Image>("iconRewardBG" + i, row.transform);
			row.iconReward[i] = Kit.Make<Image>("iconReward", row.iconRewardBG[i].transform);
			row.iconRewardCmpl[i] = Kit.Make<Image>("iconRewardCmpl", row.iconRewardBG[i].transform);
		}
	}

	// The support form's inquiry types: toggles named "1" to "4" in one group, the first on.
	static void SupportForm(Support form)
	{
		for (int i = 1; i <= 4; i++) {
			Toggle t = Kit.Make<Toggle>(i.ToString(), form.InquiryType.transform);
			t.group = form.InquiryType;
			t.isOn = i == 1;
		}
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
