using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// J21: the gacha section: banners, single and multi draw, production, result cards, draw again,
// and the two refusals (crystals, costume box).
public class GachaTests : GameTest
{
	const string MainUser = "100000001";

	// The menu at HOME, then the gacha section from the side menu.
	MenuGacha OpenGacha()
	{
		MenuSceneController menu = Menu();
		menu.menuheader.OnSideMenuGacha();
		Host.RunFrames(5);
		return menu.scene_Gacha;
	}

	Gacha Banner(MenuGacha gacha, bool male)
	{
		return (male ? gacha.nodeGachaMale : gacha.nodeGachaFemale).GetComponentInChildren<Gacha>();
	}

	// The user's costumes on the server: serial -> costume id.
	Dictionary<long, int> Costumes()
	{
		lock (server.Sync) return ((JsonArray)User(MainUser)["userCostumeList"]).ToDictionary(c => (long)c["costumeSerialNo"], c => (int)c["costumeId"]);
	}

	// The costumes added since before, in the order they were drawn (serials rise).
	List<int> Drawn(Dictionary<long, int> before)
	{
		return Costumes().Where(c => !before.ContainsKey(c.Key)).OrderBy(c => c.Key).Select(c => c.Value).ToList();
	}

	// The client's costume box holds what the server's does.
	void BoxFollowsTheServer()
	{
		Assert.Equal(Costumes().OrderBy(c => c.Key), GameData.Instance._userInfo.userCostumeList
			.Select(c => new KeyValuePair<long, int>(c.costumeSerialNo, c.costumeId)).OrderBy(c => c.Key));
	}

	// The state the header's slide animator rests in ("stay" in, "stay_out" out).
	static bool HeaderIn(string state)
	{
		return Find<MenuHeader>().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash(state);
	}

	// What a costume id shows as on a card.
	static string Name(int costumeId) { return MasterData.Instance.mstCostumeList.FindById(costumeId).costumeName; }

	// Show puts up the female and male banners with the single and ten-draw costs of their rows.
	// A single draw: the confirmation shows the crystals before and after, OK sends gacha and slides
	// the header out, the production plays, then the card of the drawn costume (marked new unless the
	// user had one); the user's box grows by it. Next draws again from the same banner; cancelling
	// that brings the header back.
	[Fact]
	public void SingleDrawShowsTheDrawnCostumeAndNextDrawsAgain()
	{
		MenuGacha gacha = OpenGacha();
		Gacha female = Banner(gacha, false), male = Banner(gacha, true);
		Assert.Equal("女性専用ガチャ", female.textTitle.text);
		Assert.Equal("男性専用ガチャ", male.textTitle.text);
		Assert.Equal("300", female.textCostSingle.text);
		Assert.Equal("3,000", female.textCostMulti.text);
		Assert.True(male.buttonMulti.interactable);
		Assert.Equal("GachaBanner_m", male.imageBunner.sprite.name);
		Dictionary<long, int> before = Costumes();

		female.OnSingle();
		GachaConf conf = Find<GachaConf>();
		Assert.Equal("5,000", conf.textCurrentCrystal.text);
		Assert.Equal("4,700", conf.textAfterCrystal.text);
		conf.OnOK();
		Assert.True(Host.RunUntil(() => Find<event_trigger_script>() != null));
		Assert.Null(Find<GachaResultSingleItem>());
		Assert.True(Host.RunUntil(() => Find<GachaResultSingleItem>() != null));

		Assert.Equal(100001, (int)server.Requests.Last().request["gachaId"]);
		List<int> drawn = Drawn(before);
		Assert.Single(drawn);
		GachaResultSingleItem card = Find<GachaResultSingleItem>();
		Assert.Equal(Name(drawn[0]), card.textCostumeName.text);
		Assert.Equal(!before.ContainsValue(drawn[0]), card.iconNew.gameObject.activeSelf);
		BoxFollowsTheServer();
		Assert.Equal(4700, GameData.Instance._userData.crystal);
		Assert.True(HeaderIn("stay_out"));

		card.OnNext();
		Host.Frame();
		conf = Find<GachaConf>();
		Assert.Equal("4,400", conf.textAfterCrystal.text);
		conf.OnCancel();
		Host.RunFrames(20);
		Assert.True(HeaderIn("stay"));
		Assert.Single(server.Requests, r => r.name == "gacha");
		NoErrors();
	}

	// A ten-draw: the production for the best rarity, then each card in turn (a tap moves on once the
	// card has shown for 1.5 s; new only at a costume's first copy), then the summary of all ten; the
	// box grows by the same ten, and Continue draws again.
	[Fact]
	public void MultiDrawShowsEachCardThenTheSummary()
	{
		lock (server.Sync) User(MainUser)["userData"]["crystal"] = 6000;
		MenuGacha gacha = OpenGacha();
		Dictionary<long, int> before = Costumes();

		Banner(gacha, true).OnMulti();
		Find<GachaConf>().OnOK();
		Assert.True(Host.RunUntil(() => Find<event_trigger_script>() != null));
		List<int> drawn = Drawn(before);
		Assert.Equal(10, drawn.Count);
		Assert.Equal(100004, (int)server.Requests.Last().request["gachaId"]);
		int best = drawn.Max(id => MasterData.Instance.mstCostumeList.FindById(id).rarityType);
		Host.Frame();
		event_trigger_script production = Find<event_trigger_script>();
		Assert.Equal("GachaProduction" + best + "(Clone)", production.name);
		Assert.Equal(Animator.StringToHash("play"), production.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).shortNameHash);
		Assert.Null(Find<GachaResultMultiItem>());
		Assert.True(Host.RunUntil(() => Find<GachaResultMultiItem>() != null));

		List<string> shown = new List<string>();
		HashSet<int> owned = new HashSet<int>(before.Values);
		for (int i = 0; i < 10; i++) {
			GachaResultMultiItem card = Find<GachaResultMultiItem>();
			shown.Add(card.textCostumeName.text);
			Assert.Equal(owned.Add(drawn[i]), card.iconNew.gameObject.activeSelf);
			card.OnClick();		// too early: the card stays
			Host.Frame();
			Assert.Same(card, Find<GachaResultMultiItem>());
			Host.RunFrames(80);
			card.OnClick();
			Host.Frame();
		}
		Assert.Equal(drawn.Select(Name), shown);
		GachaResult summary = Find<GachaResult>();
		Assert.Equal(10, summary.gridView.GetComponentsInChildren<GachaResultItem>().Length);
		BoxFollowsTheServer();

		summary.OnContinue();
		Host.Frame();
		Assert.Equal("0", Find<GachaConf>().textAfterCrystal.text);
		NoErrors();
	}

	// Too few crystals: nothing is sent; the dialog offers the crystal shop, and OK opens it.
	[Fact]
	public void TooFewCrystalsOpensTheCrystalShop()
	{
		lock (server.Sync) User(MainUser)["userData"]["crystal"] = 299;
		MenuGacha gacha = OpenGacha();

		Banner(gacha, false).OnSingle();
		Assert.Null(Find<GachaConf>());
		Find<DialogOKCancel>().OnOK();
		Host.Frame();

		Assert.NotNull(Find<ShopCrystal>());
		Assert.DoesNotContain(server.Requests, r => r.name == "gacha");
		NoErrors();
	}

	// A box without room for the whole draw: nothing is sent; OK goes to the costume screen.
	[Fact]
	public void FullBoxSendsThePlayerToTheCostumeScreen()
	{
		lock (server.Sync) User(MainUser)["userData"]["maxCostumeCnt"] = Costumes().Count + 9;
		MenuGacha gacha = OpenGacha();

		Banner(gacha, false).OnMulti();
		Assert.Null(Find<GachaConf>());
		Find<DialogOKCancel>().OnOK();
		Host.RunFrames(5);

		MenuSceneController menu = Find<MenuSceneController>();
		Assert.Equal(MenuSceneController.SCENE.COSTUME, menu.activeScene);
		Assert.True(menu.scene_costume.gameObject.activeSelf);
		Assert.DoesNotContain(server.Requests, r => r.name == "gacha");
		NoErrors();
	}
}
