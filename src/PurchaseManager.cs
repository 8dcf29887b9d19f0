/*
 * Runs one purchase at a time through a chain of callbacks. DoPurchase asks the server to declare
 * the purchase, and OnDeclarePurchase then opens the store. The store's success event sends the
 * receipt and ends in OnPurchase; its failure event cancels the declaration. Every path ends in
 * Finish, which reports the result once. onResult marks a purchase in progress, and isWaitingStore
 * marks that a store reply is due. InitManager must run and billingSupportedEvent must arrive
 * before CanPurchase is true.
 */
using UnityEngine;
using Prime31;

/// <summary>
/// Buys magic-crystal packs through the Google store plug-in. The server declares the purchase,
/// the store takes the payment, then the server checks the receipt and credits the crystals.
/// A receipt waits in userInfo.androidPurchaseList (saved) until the server has taken it; login
/// sends the ones still waiting. Created on first use on an object that survives scene loads.
/// </summary>
public class PurchaseManager : MonoBehaviour
{
	public enum RESULT
	{
		OK,
		FAILED,
		CANCEL
	}

	public delegate void OnPurchaseResult(RESULT result);

	// ストアのキャンセル応答(課金APIのユーザーキャンセルと、プラグインのユーザーキャンセル)
	private const int RESPONSE_USER_CANCELED = 1;
	/// <summary>
	/// A response of either code becomes CANCEL in purchaseFailedEvent; any other code gives
	/// FAILED.
	/// </summary>
	private const int RESPONSE_IAB_USER_CANCELED = -1005;

	// サーバーが保留にした受取結果(ログインと同じ扱い)
	private const int STATUS_PENDING = 10;

	private static PurchaseManager _instance;

	public static PurchaseManager Instance
	{
		get {
			if (_instance == null) {
				GameObject go = new GameObject("PurchaseManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<PurchaseManager>();
			}
			return _instance;
		}
	}

	private string key;						// ストアの公開鍵(サーバーから)
	private bool isBillingSupported;
	private mstShopMagicCrystal item;		// 購入中の商品
	private long purchaseTransactionId;
	private bool isWaitingStore;			// ストアの応答待ち
	private OnPurchaseResult onResult;		// null以外なら購入中

	/// <summary>
	/// The store events are static, so handlers are added in OnEnable and removed in OnDisable.
	/// This keeps exactly one subscription while the component is enabled.
	/// </summary>
	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
	}

	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
	}

	// サーバーからストアの鍵をもらう必要があるか
	public bool CheckKey()
	{
		return string.IsNullOrEmpty(key);
	}

	// サーバーからの鍵でストアを初期化(結果はbillingSupportedEvent / billingNotSupportedEvent)
	public void InitManager(string key)
	{
		this.key = key;
		// Stays false until billingSupportedEvent arrives for the new key.
		isBillingSupported = false;
		GoogleIAB.init(key);
	}

	// ストアが使えて、購入中でないか
	public bool CanPurchase()
	{
		return isBillingSupported && onResult == null;
	}

	/// <summary>
	/// Starts a purchase; false when it could not start (then onResult is never called).
	/// </summary>
	public bool DoPurchase(mstShopMagicCrystal item, OnPurchaseResult onResult)
	{
		if (!CanPurchase()) {
			return false;
		}

		this.item = item;
		this.onResult = onResult;
		purchaseTransactionId = 0;
		// If the declare request does not go out, item and onResult are cleared again. CanPurchase
		// becomes true and no callback follows.
		if (!Client.Instance.DeclarePurchase(item.goodsId, OnDeclarePurchase)) {
			this.item = null;
			this.onResult = null;
			return false;
		}
		return true;
	}

	// 購入宣言の結果 → ストアで購入
	void OnDeclarePurchase(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
	{
		if (result != Client.RESULTTYPE.SUCCESS) {
			Finish(RESULT.FAILED);
			return;
		}

		purchaseTransactionId = ((zenlara.protocol.declarePurchase)protocol).purchaseTransactionId;
		isWaitingStore = true;
		// The server's transaction id goes to the store as the purchase's payload string.
		// isWaitingStore is set first so that the store's reply is accepted.
		GoogleIAB.purchaseProduct(item.productId, purchaseTransactionId.ToString());
	}

	void billingSupportedEvent()
	{
		isBillingSupported = true;
	}

	void billingNotSupportedEvent(string error)
	{
		Debug.Log("PurchaseManager billingNotSupported : " + error);
		isBillingSupported = false;
	}

	// 支払い完了 → レシートを保存してサーバーへ送る
	void purchaseSucceededEvent(GooglePurchase purchase)
	{
		// A store event that arrives while no reply is awaited is ignored, and no receipt is saved
		// or sent for it.
		if (!isWaitingStore) {
			return;
		}
		isWaitingStore = false;

		androidPurchase android = new androidPurchase();
		android.signature = purchase.signature;
		android.purchaseResultJson = purchase.originalJson;
		androidPurchaseList list = GameData.Instance._userInfo.androidPurchaseList;
		// The receipt is added and saved before it is sent, so it is still held if the send or its
		// reply fails.
		list.Add(android);
		list.SavePurchaseList();

		string sku = purchase.productId;
		bool sent = Client.Instance.Purchase(null, android, delegate(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol) {
			OnPurchase(result, protocol, android.signature, sku);
		});
		if (!sent) {
			// レシートは保留のまま(次のログインで送る)
			Finish(RESULT.FAILED);
		}
	}

	// レシート送信の結果
	void OnPurchase(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol, string signature, string sku)
	{
		if (result != Client.RESULTTYPE.SUCCESS) {
			// レシートは保留のまま(次のログインで送る)
			Finish(RESULT.FAILED);
			return;
		}

		zenlara.protocol.purchase.DistAndroidPurchaseResult dist = ((zenlara.protocol.purchase)protocol).distAndroidPurchaseResult;
		// A PENDING status leaves the receipt in the saved list; any other status, or no result,
		// removes it. In both cases the product is consumed and OK is reported.
		if (dist == null || dist.status != STATUS_PENDING) {
			androidPurchaseList list = GameData.Instance._userInfo.androidPurchaseList;
			androidPurchase ap = list.FindBySignature(signature);
			if (ap != null) {
				list.Remove(ap);
			}
			list.SavePurchaseList();
		}

		GoogleIAB.consumeProduct(sku);
		Finish(RESULT.OK);
	}

	// 支払い失敗・キャンセル → サーバーの購入宣言を取り消す
	void purchaseFailedEvent(string error, int response)
	{
		if (!isWaitingStore) {
			return;
		}
		isWaitingStore = false;

		Debug.Log("PurchaseManager purchaseFailed : " + error + " " + response);
		RESULT ret = (response == RESPONSE_USER_CANCELED || response == RESPONSE_IAB_USER_CANCELED) ? RESULT.CANCEL : RESULT.FAILED;
		// Finish waits for the cancel reply but does not look at its result.
		bool sent = Client.Instance.CancelPurchase(purchaseTransactionId, delegate(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol) {
			Finish(ret);
		});
		if (!sent) {
			Finish(ret);
		}
	}

	void Finish(RESULT result)
	{
		// onResult is cleared before the callback runs, so the callback may start the next
		// purchase.
		OnPurchaseResult callback = onResult;
		onResult = null;
		item = null;
		if (callback != null) {
			callback(result);
		}
	}
}
