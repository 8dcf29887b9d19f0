using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J35-J40: the friend section (list, search and apply, approve or decline, release, mail), and the
// friend application after a run (J48's InGameFriend).
public class FriendTests : GameTest
{
	const string Main = "100000001", Second = "100000002";

	// The seeded pair are friends; for the tests they start as strangers.
	void Strangers()
	{
		lock (server.Sync) {
			User(Main)["friends"] = new JsonArray();
			User(Second)["friends"] = new JsonArray();
		}
	}

	// A user made through the server as the game makes one (device key, then the user).
	// Another user's session, as on another device: the game starts afresh (host, static singletons,
	// a PlayerPrefs file of its own) against the same server, and that user logs in up to the menu.
	MenuSceneController OtherDevice(string userId)
	{
		Restart(Path.Combine(Path.GetDirectoryName(Host.prefsPath), "device-" + userId + ".json"));
		return Menu(userId);
	}

	// Presses what sends the named message and runs frames until its reply is handled.
	JsonObject Send(string name, Action press)
	{
		int sent = server.Requests.Count(r => r.name == name);
		press();
		Assert.True(Host.RunUntil(() => server.Requests.Count(r => r.name == name) > sent && !Indicator.Instance.show), name);
		Host.Frame();
		return server.Requests.Last(r => r.name == name).request;
	}

	// The friend section from the side menu, on the page of the given tab (pressed as a player does).
	MenuFriend Friends(MenuSceneController menu, int tab)
	{
		Send("getFriendInfo", () => menu.menuheader.OnSideMenuFriend());
		MenuFriend friend = menu.scene_friend;
		friend.tabGroup.transform.GetChild(tab).GetComponent<UITab>().onClick.Invoke();
		Host.Frame();
		return friend;
	}

	// The composer's body input, which draws into the text the composer reads.
	static InputField Body(FriendMailCreate create)
	{
		return create.textMailBody.GetComponentInParent<InputField>();
	}

	static T[] Rows<T>(ScrollRect list) where T : Component
	{
		return list.content.GetComponentsInChildren<T>();
	}

	bool Friends(string a, string b)
	{
		lock (server.Sync) return ((JsonArray)User(a)["friends"]).Any(n => (string)n == b);
	}

	static string Badge(GameObject badge)
	{
		return badge.activeSelf ? badge.GetComponentInChildren<Text>().text : null;
	}

	// No error logged and no error dialog up.
	static void Clean()
	{
		NoErrors();
		Assert.Null(Find<DialogNetError>());
	}

	// J35-J40 end to end: main finds the second user and applies; on the second user's device the
	// request shows on its tab, is approved, and a mail goes to main; on main's device the mail is
	// read, answered and deleted, and the friendship released.
	[Fact]
	public void TwoUsersFindEachOtherBecomeFriendsExchangeMailAndPart()
	{
		Strangers();
		MenuFriend friend = Friends(Menu(Main), 2);
		MenuFriendSearch search = friend.menuFriendSearch;
		Assert.True(search.gameObject.activeSelf);
		Assert.Equal(Main, search.textMyUserId.text);
		search.inputSearchId.text = Second;
		search.OnEditEnd();
		Assert.Equal(Second, (string)Send("searchFriend", search.OnSearch)["targetUserId"]);
		Assert.Equal("フレンドユーザー", search.textName.text);
		Assert.True(search.buttonApplication.gameObject.activeSelf);
		JsonObject apply = Send("applyFriend", search.OnApplicate);
		Assert.Equal(Second, (string)apply["targetUserId"]);
		Assert.Equal("フレンド申請済みです", search.textStatus.text);
		Assert.False(search.buttonApplication.gameObject.activeSelf);
		Clean();

		// The second user: the request badge counts it; approving makes both friends.
		MenuSceneController menu = OtherDevice(Second);
		friend = Friends(menu, 1);
		Assert.Equal("1", Badge(friend.menuFriendApproval.budgeApproval));
		FriendApprovalListItem request = Rows<FriendApprovalListItem>(friend.menuFriendApproval.scrollRect).Single();
		Assert.Equal("メインユーザー", request.textName.text);
		JsonObject reply = Send("replyFriend", request.OnOK);
		Assert.Equal(Main, (string)reply["targetUserId"]);
		Assert.True(Friends(Main, Second) && Friends(Second, Main));
		Assert.Null(Badge(friend.menuFriendApproval.budgeApproval));

		friend.tabGroup.transform.GetChild(0).GetComponent<UITab>().onClick.Invoke();
		Host.Frame();
		FriendListItem row = Rows<FriendListItem>(friend.menuFriendList.scrollRect).Single();
		Assert.Equal("メインユーザー", row.textName.text);
		Assert.Equal("1/" + GameData.Instance._userData.maxFriendCnt, friend.menuFriendList.textCount.text);
		row.OnCreateMail();
		FriendMailCreate create = Find<FriendMailCreate>();
		create.inputTitle.text = "はじめまして";
		Body(create).text = "よろしくお願いします";
		Host.Frame();
		Assert.True(create.buttonSend.interactable);
		JsonObject sent = Send("sendFriendMail", create.OnSend);
		Assert.Equal(Main, (string)sent["targetUserId"]);
		Assert.Null(Find<FriendMailCreate>());
		Assert.Equal("メールを送信しました", Find<DialogOK>().text.text);
		Find<DialogOK>().OnOK();
		Clean();

		// Main again: the new mail is unread beside the seeded one; reading it shows its body.
		menu = OtherDevice(Main);
		friend = Friends(menu, 3);
		Assert.Equal("2", Badge(friend.menuFriendMail.budgeMail));
		FriendMailListItem mail = Rows<FriendMailListItem>(friend.menuFriendMail.scrollRect)[0];
		Assert.Equal("はじめまして", mail.textTitle.text);
		Assert.Equal("フレンドユーザー", mail.textName.text);
		Assert.True(mail.iconNew.gameObject.activeSelf);
		JsonObject read = Send("operateFriendMail", mail.OnOpenMail);
		Assert.Equal(30, (int)read["operateType"]);
		Assert.Equal("1", Badge(friend.menuFriendMail.budgeMail));
		Assert.False(mail.iconNew.gameObject.activeSelf);
		FriendMailConf conf = Find<FriendMailConf>();
		Assert.Equal("よろしくお願いします", conf.textMailBody.text);

		conf.OnReply();
		create = Find<FriendMailCreate>();
		Assert.Null(Find<FriendMailConf>());
		// The reply keeps the received title and counts it.
		Body(create).text = "こちらこそ";
		Host.Frame();
		Assert.Equal("はじめまして", create.textMailTitle.text);
		Assert.Equal("6 / 15", create.textCountTitle.text);
		Assert.Equal("はじめまして", (string)Send("sendFriendMail", create.OnSend)["title"]);
		Find<DialogOK>().OnOK();
		lock (server.Sync) Assert.Equal("こちらこそ", User(Second)["mailBox"][0]["body"].GetValue<string>());

		mail.OnDeleteMail();
		JsonObject delete = Send("operateFriendMail", () => Find<DialogOKCancel>().OnOK());
		Assert.Equal(20, (int)delete["operateType"]);
		Assert.Equal(read["mailSeq"].GetValue<long>(), delete["mailSeq"].GetValue<long>());
		Assert.Single(Rows<FriendMailListItem>(friend.menuFriendMail.scrollRect));
		lock (server.Sync) Assert.Single((JsonArray)User(Main)["mailBox"]);

		// Parting: release from the friend list; the list empties on both sides.
		friend.tabGroup.transform.GetChild(0).GetComponent<UITab>().onClick.Invoke();
		Host.Frame();
		Rows<FriendListItem>(friend.menuFriendList.scrollRect).Single().OnBreakFriend();
		FriendRelease release = Find<FriendRelease>();
		Assert.StartsWith("フレンドユーザーさんと", release.textDescription.text);
		Assert.Equal(Second, (string)Send("breakFriend", release.OnOk)["targetUserId"]);
		Assert.Null(Find<FriendRelease>());
		Assert.Empty(Rows<FriendListItem>(friend.menuFriendList.scrollRect));
		Assert.True(friend.menuFriendList.textEmpty.gameObject.activeSelf);
		Assert.False(Friends(Main, Second) || Friends(Second, Main));
		Clean();
	}

	// Search: the id is padded to 9 digits; an unknown id finds nobody; one's own id is shown but
	// cannot be applied to.
	[Fact]
	public void SearchPadsTheIdFindsNobodyForAnUnknownIdAndRefusesOnesOwn()
	{
		MenuFriendSearch search = Friends(Menu(Main), 2).menuFriendSearch;
		search.inputSearchId.text = "4242";
		search.OnEditEnd();
		Host.Frame();
		Assert.Equal("000004242", search.inputSearchId.text);
		Assert.True(search.buttonSearch.interactable);
		Assert.Equal("000004242", (string)Send("searchFriend", search.OnSearch)["targetUserId"]);
		Assert.Equal("フレンドが見つかりませんでした。\nIDを確認してください", search.textResult.text);
		Assert.False(search.itemResult.activeSelf);

		search.inputSearchId.text = Main;
		Send("searchFriend", search.OnSearch);
		Assert.True(search.itemResult.activeSelf);
		Assert.Equal("あなた自身です", search.textStatus.text);
		Assert.False(search.buttonApplication.gameObject.activeSelf);
		Clean();
	}

	// A request made after login reaches the badge when the section opens (getFriendInfo); declining
	// removes it without making friends, and the badge goes.
	[Fact]
	public void DecliningARequestLeavesBothStrangers()
	{
		Strangers();
		MenuSceneController menu = Menu(Main);
		Assert.Empty(GameData.Instance._userInfo.useFriendApplicationList);
		lock (server.Sync) User(Main)["applications"] = new JsonArray(Second);
		MenuFriend friend = Friends(menu, 1);
		Assert.Equal("1", Badge(friend.menuFriendApproval.budgeApproval));

		JsonObject reply = Send("replyFriend", Rows<FriendApprovalListItem>(friend.menuFriendApproval.scrollRect).Single().OnCancel);
		Assert.False((bool)reply["isAccept"]);
		Host.Frame();
		Assert.Null(Badge(friend.menuFriendApproval.budgeApproval));
		Assert.Empty(Rows<FriendApprovalListItem>(friend.menuFriendApproval.scrollRect));
		lock (server.Sync) Assert.Empty((JsonArray)User(Main)["applications"]);
		Assert.False(Friends(Main, Second) || Friends(Second, Main));
		Clean();
	}

	// A full friend list refuses an application: the server's message shows and nothing is sent on.
	[Fact]
	public void AFullFriendListRefusesToApply()
	{
		string stranger = NewUser("しんじん");
		lock (server.Sync) {
			JsonArray friends = (JsonArray)User(Main)["friends"];
			for (int i = friends.Count; i < 30; i++) friends.Add("9000000" + i.ToString("D2"));   // max 30 at rank 10
		}
		MenuFriendSearch search = Friends(Menu(Main), 2).menuFriendSearch;
		Assert.Equal("30/30", search.textCount.text);
		search.inputSearchId.text = stranger;
		Send("searchFriend", search.OnSearch);
		Send("applyFriend", search.OnApplicate);

		Assert.Contains("フレンド数が上限に達しています", Find<DialogNetError>().text.text);
		lock (server.Sync) Assert.Empty((JsonArray)User(stranger)["applications"]);
	}

	// The composer sends only a title of 1-15 and a body of 1-100 characters.
	[Theory]
	[InlineData("", "本文")]
	[InlineData("1234567890123456", "本文")]
	[InlineData("件名", "")]
	public void MailNeedsATitleAndABodyWithinTheirLengths(string title, string body)
	{
		MenuFriend friend = Friends(Menu(Main), 0);
		Rows<FriendListItem>(friend.menuFriendList.scrollRect).Single().OnCreateMail();
		FriendMailCreate create = Find<FriendMailCreate>();
		create.inputTitle.text = title;
		Body(create).text = body;
		Host.Frame();
		Assert.False(create.buttonSend.interactable);
		Assert.Equal(title.Length + " / 15", create.textCountTitle.text);

		create.OnSend();
		Host.RunFrames(5);
		Assert.DoesNotContain(server.Requests, r => r.name == "sendFriendMail");
		Assert.NotNull(Find<FriendMailCreate>());
	}

	// J48: after a run with a partner who is not a friend, InGameFriend applies to the partner with
	// screenType "2"; the button goes and OK hands on.
	[Fact]
	public void InGameFriendAppliesToTheRunPartner()
	{
		string partnerId = NewUser("パートナー");
		Menu(Main);
		stagePartner partner = GameData.Instance._userInfo.stagePartnerList.Find(p => p.partnerUserId == partnerId);
		InGameFriend dialog = ((GameObject)UnityEngine.Object.Instantiate(Kit.Prefab(typeof(InGameFriend)))).GetComponent<InGameFriend>();
		bool finished = false;
		dialog.SetData(partner, () => finished = true);
		Assert.Equal("パートナー", dialog.textPlayerName.text);
		Assert.True(dialog.buttonApplicate.gameObject.activeSelf);

		JsonObject apply = Send("applyFriend", dialog.OnApplicate);
		Assert.Equal(partnerId, (string)apply["targetUserId"]);
		Assert.Equal("2", (string)apply["screenType"]);
		Assert.False(dialog.buttonApplicate.gameObject.activeSelf);
		Assert.Equal("フレンド申請を送りました。", Find<DialogOK>().text.text);
		lock (server.Sync) Assert.Equal(Main, (string)User(partnerId)["applications"][0]);

		dialog.OnOK();
		Host.Frame();
		Assert.True(finished);
		Assert.Null(Find<InGameFriend>());
		Clean();
	}
}
