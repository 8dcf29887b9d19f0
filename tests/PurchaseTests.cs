using System;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using Xunit;

// J20: the magic-crystal shop buying through the billing stand-in, which answers unpaid unless a test
// lets the next purchase pay.
public class PurchaseTests : GameTest
{
	// The main user holds 100 magic crystals, 20 of them paid; goods 12 gives 50 paid and 5 free.
	const int GOODS = 12;

	// Opens the shop from the header and confirms the pack of goods 12, as a player presses.
	ShopMagicCrystal Buy(MenuSceneController menu)
	{
		menu.menuheader.OnShopMagicCrystal();
		Host.Frame();
		ShopMagicCrystal shop = Find<ShopMagicCrystal>();
		ShopMagicCrystalItem[] rows = shop.scrollView.content.GetComponentsInChildren<ShopMagicCrystalItem>();
		Assert.Equal(new[] { "10 個", "50 個", "100 個" }, rows.Select(r => r.textNumber.text));
		Assert.Equal("￥ 600", rows[1].textPrice.text);
		rows[1].OnBuy();
		ShopMagicCrystalConf conf = Find<ShopMagicCrystalConf>();
		Assert.Equal("「魔水晶55個」を購入しますか", conf.textDescription.text);
		// The confirmation adds distMagicCrystal only; the bonus comes on top when credited.
		Assert.Equal("150", conf.textAfterMagicCrystal.text);
		conf.OnOK();
		return shop;
	}

	static bool Shown(string text)
	{
		return UnityEngine.Object.FindObjectsOfType<DialogOK>().Any(d => d.text.text.Contains(text));
	}

	JsonObject Transaction()
	{
		lock (server.Sync) return server.Purchases.Single();
	}

	// The store answers unpaid: the declared purchase is cancelled on the server, nothing is credited,
	// and the shop says the purchase was cancelled.
	[Fact]
	public void PurchaseFromTheShopEndsUnpaid()
	{
		MenuSceneController menu = Menu();
		// Login handed the store key out, so the store is set up.
		Assert.True(PurchaseManager.Instance.CanPurchase());
		Buy(menu);
		Assert.True(Host.RunUntil(() => Shown("購入はキャンセルされました。")));

		Assert.Equal(GOODS, Request("declarePurchase").I("goodsId"));
		JsonObject tx = Transaction();
		Assert.Equal(tx.L("purchaseTransactionId"), Request("cancelPurchase").L("purchaseTransactionId"));
		Assert.Equal("cancelled", tx.S("status"));
		Assert.DoesNotContain(server.Requests, r => r.name == "purchase");
		Assert.Equal(100, User("100000001")["userData"].I("magicCrystal"));
		Assert.Equal(100, GameData.Instance._userData.magicCrystal);
		Assert.Empty(GameData.Instance._userInfo.androidPurchaseList);
		Assert.True(PurchaseManager.Instance.CanPurchase());
	}

	// A test lets the store pay: the receipt goes to the server, the crystals are credited once (paid
	// and free apart), the receipt leaves the pending list, and the shop shows the new balance.
	[Fact]
	public void PaidPurchaseIsSentAndCredited()
	{
		MenuSceneController menu = Menu();
		Prime31.GoogleIAB.testPayNextPurchase = true;
		ShopMagicCrystal shop = Buy(menu);
		Assert.True(Host.RunUntil(() => Find<ShopMagicCrystalComp>() != null));

		ShopMagicCrystalComp comp = Find<ShopMagicCrystalComp>();
		Assert.Equal("100", comp.textBefore.text);
		Assert.Equal("155", comp.textAfter.text);
		JsonObject receipt = (JsonObject)Request("purchase")["androidPurchase"];
		JsonObject tx = Transaction();
		Assert.Equal(tx.L("purchaseTransactionId"), JsonNode.Parse(receipt.S("purchaseResultJson")).L("developerPayload"));
		Assert.Equal(receipt.S("signature"), tx.S("signature"));
		Assert.Equal("paid", tx.S("status"));
		Assert.DoesNotContain(server.Requests, r => r.name == "cancelPurchase");
		Assert.Equal(155, User("100000001")["userData"].I("magicCrystal"));
		Assert.Equal(70, GameData.Instance._userData.paidMagicCrystal);
		Assert.Empty(GameData.Instance._userInfo.androidPurchaseList);
		Assert.DoesNotContain(receipt.S("signature"), PlayerPrefs.GetString("androidPurchaseList", ""));

		Host.Frame();
		Assert.Equal("155", shop.textMagicCrystal.text);
		shop.OnShowBalance();
		Assert.True(Shown("有償魔水晶：70個\n無償魔水晶：85個"));
	}

	// The store paid but the game closed before the receipt reached the server: it stays pending in
	// PlayerPrefs, the next login resends it, the server credits it and the game drops it.
	[Fact]
	public void PendingPurchaseIsResentAtTheNextLoginAndRemovedOnceSettled()
	{
		MenuSceneController menu = Menu();
		Prime31.GoogleIAB.testPayNextPurchase = true;
		Buy(menu);
		Assert.True(Host.RunUntil(() => GameData.Instance._userInfo.androidPurchaseList.Count == 1));
		string signature = GameData.Instance._userInfo.androidPurchaseList[0].signature;
		Assert.Contains(signature, PlayerPrefs.GetString("androidPurchaseList", ""));
		Assert.DoesNotContain(server.Requests, r => r.name == "purchase");

		Restart();
		Menu();

		JsonArray resent = Request("login").A("androidPurchaseList");
		Assert.Equal(signature, Assert.Single(resent).S("signature"));
		Assert.Equal("paid", Transaction().S("status"));
		Assert.Equal(155, GameData.Instance._userData.magicCrystal);
		Assert.Empty(GameData.Instance._userInfo.androidPurchaseList);
		Assert.DoesNotContain(signature, PlayerPrefs.GetString("androidPurchaseList", ""));
	}
}
