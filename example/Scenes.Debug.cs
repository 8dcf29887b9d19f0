// The host's builder for the debug scene: DebugMode and its tab pages (API, master data, user data,
// billing). Opened by the host after boot, as nothing in the game loads it.
using UnityEngine;

public static partial class Scenes
{
	// The store products the billing pages offer (the magic-crystal packs of the shop).
	static readonly string[] debugProducts = { "magic_crystal_10", "magic_crystal_50", "magic_crystal_100" };

	static void BuildDebug()
	{
		Kit.BeginScene();
		Popup();
		DebugMode mode = Kit.Make<DebugMode>("DebugMode");
		DebugAPI api = Kit.Make<DebugAPI>("API", mode.transform);
		// The server this machine runs, in place of the addresses written in the file.
		api.ServerList = new string[] { server };
		DebugMaster master = Kit.Make<DebugMaster>("Master", mode.transform);
		DebugData data = Kit.Make<DebugData>("Data", mode.transform);
		DebugPurchase purchase = Kit.Make<DebugPurchase>("Purchase", mode.transform);
		DebugPurchaseAndroid android = purchase.pageANDROID.AddComponent<DebugPurchaseAndroid>();
		Kit.Fill(android, 1);
		android.products = debugProducts;
		DebugPurchaseIOS ios = purchase.pageIOS.AddComponent<DebugPurchaseIOS>();
		Kit.Fill(ios, 1);
		ios.productIdentifiers = debugProducts;
		// Tab index -> page.
		mode.pages = new GameObject[] { api.gameObject, master.gameObject, data.gameObject, purchase.gameObject };
	}
}
