// Part of the plain stand-in for the game's server: the HTTP core (routes, wire format, reply header).
// The port it gives out is the front in Tls.cs (HTTPS and HTTP); the HttpListener behind it answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// Answers the game's messages on 127.0.0.1: POST .../&lt;name&gt;.syvolia (Base64 of UTF-8 JSON both
	/// ways, over HTTPS as Client sends them), POST .../&lt;name&gt;.rqn (raw JSON, DebugAPI's form) and
	/// GET .../assetbundle/&lt;platform&gt;/&lt;bundle&gt;.
	/// Every request is handled under one lock; the state lives in memory.
	/// </summary>
	public partial class Server
	{
		public int Port { get; private set; }
		public string Address { get { return "127.0.0.1:" + Port; } }
		/// <summary>Lock held while a request is handled; take it to read the state from another thread.</summary>
		public readonly object Sync = new object();
		/// <summary>Every message received, in order (the request as sent, and whether it came over HTTPS);
		/// a copy taken under the lock, so it may be read while requests come in.</summary>
		public List<(string name, JsonObject request, bool secure)> Requests { get { lock (Sync) return new List<(string name, JsonObject request, bool secure)>(requests); } }
		readonly List<(string name, JsonObject request, bool secure)> requests = new List<(string name, JsonObject request, bool secure)>();
		/// <summary>Prints one line per message when set (the command line sets it).</summary>
		public bool verbose;
		/// <summary>While set, the asset manifest is not served (404), as when the asset server lacks it;
		/// tests set it to see the game's download failure.</summary>
		public bool manifestMissing;

		static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		HttpListener listener;
		Dictionary<string, Func<JsonObject, JsonObject>> handlers;

		public static Server Start(int port = 0, string dataFile = null)
		{
			Server server = new Server();
			server.Load(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
			server.Listen(port);
			return server;
		}

		public void Stop()
		{
			if (listener == null) return;
			try { listener.Stop(); listener.Close(); front.Stop(); } catch (Exception) { }
			listener = null;
		}

		Server()
		{
			handlers = new Dictionary<string, Func<JsonObject, JsonObject>> {
				// Session.cs
				["createDeviceKey"] = CreateDeviceKey, ["createUser"] = CreateUser, ["login"] = Login, ["timeProc"] = TimeProc,
				["getMasterData"] = GetMasterData, ["changeName"] = ChangeName, ["registerAccount"] = RegisterAccount,
				["changePassword"] = ChangePassword, ["transferGameData"] = TransferGameData,
				// Menu.cs
				["resetNewFlg"] = ResetNewFlg, ["getPresentBoxInfo"] = GetPresentBoxInfo, ["receivePresentBox"] = ReceivePresentBox,
				["getMissionInfo"] = GetMissionInfo, ["receiveMissionReward"] = ReceiveMissionReward,
				["recoverActionPoint"] = RecoverActionPoint, ["buyCrystal"] = BuyCrystal,
				// Purchase.cs
				["declarePurchase"] = DeclarePurchase, ["purchase"] = Purchase, ["cancelPurchase"] = CancelPurchase,
				// Costume.cs
				["changeCharacter"] = ChangeCharacter, ["levelUpCharacter"] = LevelUpCharacter, ["buyCharacter"] = BuyCharacter,
				["putOnCostume"] = PutOnCostume, ["protectCostume"] = ProtectCostume, ["sellCostume"] = SellCostume,
				["conflateCostume"] = ConflateCostume,
				// Gacha.cs
				["gacha"] = Gacha,
				// Auction.cs
				["getAuctionInfo"] = GetAuctionInfo, ["bidAuction"] = BidAuction, ["putAuction"] = PutAuction,
				["cancelPutAuction"] = CancelPutAuction, ["getAuctionWinHistory"] = GetAuctionWinHistory,
				// Friend.cs
				["getFriendInfo"] = GetFriendInfo, ["searchFriend"] = SearchFriend, ["applyFriend"] = ApplyFriend,
				["replyFriend"] = ReplyFriend, ["breakFriend"] = BreakFriend, ["sendFriendMail"] = SendFriendMail,
				["operateFriendMail"] = OperateFriendMail,
				// Run.cs
				["beginRunGame"] = BeginRunGame, ["retireRunGame"] = RetireRunGame, ["continueRunGame"] = ContinueRunGame,
				["endRunGame"] = EndRunGame, ["getStagePartnerInfo"] = GetStagePartnerInfo,
			};
		}

		void Listen(int port)
		{
			// Two inner ports: the front passes plain connections to the first, decrypted ones to the second.
			for (int attempt = 0; ; attempt++) {
				int p = FreePort(), tls = FreePort();
				HttpListener l = new HttpListener();
				l.Prefixes.Add("http://127.0.0.1:" + p + "/");
				l.Prefixes.Add("http://127.0.0.1:" + tls + "/");
				try {
					l.Start();
				}
				catch (HttpListenerException) {
					// A free port can be taken between the probe and the start; try another.
					if (attempt >= 5) throw;
					continue;
				}
				listener = l;
				innerPort = p;
				innerTlsPort = tls;
				break;
			}
			Thread thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
			thread.Start(listener);
			ListenFront(port);
		}

		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		void Loop(object state)
		{
			HttpListener l = (HttpListener)state;
			while (l.IsListening) {
				HttpListenerContext ctx;
				try { ctx = l.GetContext(); }
				catch (Exception) { break; }
				ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			try {
				string path = ctx.Request.Url.AbsolutePath;
				int bundleAt = path.IndexOf("/assetbundle/", StringComparison.Ordinal);
				if (ctx.Request.HttpMethod == "GET" && bundleAt >= 0) {
					byte[] bundle = Bundle(path.Substring(bundleAt + "/assetbundle/".Length));
					Send(ctx, bundle == null ? 404 : 200, "application/octet-stream", bundle ?? new byte[0]);
					return;
				}
				bool base64 = path.EndsWith(".syvolia", StringComparison.Ordinal);
				if (ctx.Request.HttpMethod != "POST" || !(base64 || path.EndsWith(".rqn", StringComparison.Ordinal))) {
					Send(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
					return;
				}
				string name = Path.GetFileNameWithoutExtension(path);
				string body;
				using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
				JsonObject request = null;
				try {
					if (base64) body = Encoding.UTF8.GetString(Convert.FromBase64String(body.Trim()));
					request = JsonNode.Parse(body) as JsonObject;
				}
				catch (Exception) { }
				string reply = Dispatch(name, request, ctx.Request.LocalEndPoint.Port == innerTlsPort).ToJsonString(jsonOptions);
				if (base64) Send(ctx, 200, "text/plain", Encoding.ASCII.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(reply))));
				else Send(ctx, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(reply));
			}
			catch (Exception e) {
				Console.Error.WriteLine("[server] " + e);
				try { Send(ctx, 500, "text/plain", Encoding.UTF8.GetBytes("error")); } catch (Exception) { }
			}
		}

		static void Send(HttpListenerContext ctx, int status, string contentType, byte[] body)
		{
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = contentType;
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.OutputStream.Close();
		}

		/// <summary>Runs one message under the lock. Exposed so a test may call a message without HTTP.</summary>
		public JsonObject Dispatch(string name, JsonObject request, bool secure = false)
		{
			lock (Sync) {
				requests.Add((name, request == null ? null : (JsonObject)request.DeepClone(), secure));
				JsonObject reply;
				Func<JsonObject, JsonObject> handler;
				try {
					if (request == null) throw new Refusal("リクエストが正しくありません", 2, 400);
					if (!handlers.TryGetValue(name, out handler)) throw new Refusal("不明なAPIです: " + name, 2, 404);
					reply = handler(request);
				}
				catch (Refusal r) {
					reply = Header(r.resultType, r.resultCode, r.nextSceneType, r.Message);
				}
				catch (Exception e) {
					Console.Error.WriteLine("[server] " + name + ": " + e);
					reply = Header(2, 500, 0, "サーバーエラーが発生しました");
				}
				if (verbose) Console.WriteLine("[server] " + name + " " + (request == null ? "" : request.S("userId")) + " -> " + reply.I("resultType") + (reply.I("resultType") != 0 ? " " + reply.S("dialogMsg") : ""));
				return reply;
			}
		}

		/// <summary>The common header every reply carries (Protocol.Parse reads all six).</summary>
		JsonObject Header(int resultType, int resultCode, int nextSceneType, string dialogMsg)
		{
			return new JsonObject {
				["resultType"] = resultType, ["resultCode"] = resultCode, ["nextSceneType"] = nextSceneType,
				["dialogMsg"] = dialogMsg, ["serverIp"] = Address, ["storeUrl"] = Data["config"].S("storeUrl"),
			};
		}

		/// <summary>A success reply: header, the message's own fields, and for a known user the whole
		/// userData and userInfo.</summary>
		JsonObject Reply(JsonObject user, JsonObject fields = null)
		{
			JsonObject reply = Header(0, 0, 0, "");
			if (fields != null) {
				foreach (KeyValuePair<string, JsonNode> kv in fields) reply[kv.Key] = kv.Value == null ? null : kv.Value.DeepClone();
			}
			if (user != null) {
				Refresh(user);
				reply["userData"] = user["userData"].DeepClone();
				reply["userInfo"] = UserInfo(user);
			}
			return reply;
		}

		/// <summary>A bundle file: UTF-8 JSON of asset name -> text (objects and object arrays are sent as
		/// their JSON text) or string array; the bundle named after the platform folder is the manifest.</summary>
		byte[] Bundle(string rest)
		{
			string[] parts = rest.Split('/');
			if (parts.Length != 2) return null;
			JsonObject bundles = (JsonObject)Data["bundles"];
			JsonObject file = new JsonObject();
			if (parts[1] == parts[0]) {
				if (manifestMissing) return null;
				JsonArray names = new JsonArray();
				foreach (KeyValuePair<string, JsonNode> kv in bundles) names.Add(kv.Key);
				file["AssetBundleManifest"] = names;
			}
			else if (bundles[parts[1]] is JsonObject assets) {
				foreach (KeyValuePair<string, JsonNode> kv in assets) {
					JsonNode v = kv.Value;
					bool strings = v is JsonArray a && a.Count > 0 && a.All(e => e != null && e.GetValueKind() == JsonValueKind.String);
					if (v == null || v.GetValueKind() == JsonValueKind.String || strings) file[kv.Key] = v == null ? null : v.DeepClone();
					else file[kv.Key] = v.ToJsonString(jsonOptions);
				}
			}
			else return null;
			return Encoding.UTF8.GetBytes(file.ToJsonString(jsonOptions));
		}
	}

	/// <summary>A refused message: becomes a reply with resultType != 0 and the message as dialogMsg.</summary>
	public class Refusal : Exception
	{
		public int resultType, resultCode, nextSceneType;

		public Refusal(string message, int resultType = 1, int resultCode = 1, int nextSceneType = 0) : base(message)
		{
			this.resultType = resultType;
			this.resultCode = resultCode;
			this.nextSceneType = nextSceneType;
		}
	}
}
