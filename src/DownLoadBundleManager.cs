/*
 * Downloads every asset bundle named in the manifest and reports success or failure through a
 * callback, showing progress on an optional gauge and text. DownLoadAssetBundle resets state and
 * unloads loaded bundles. A coroutine then enables caching, fetches the manifest and queues each
 * listed bundle with AssetBundleManager. A second coroutine polls the manager's queue every frame
 * to drive progress until the queue empties or an error is flagged. On failure a dialog is shown,
 * and the error state and false callback are set only once the player confirms it; on success
 * bundles are unloaded and true is passed after a one-second pause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DownLoadBundleManager : AssetLoaderBase
{
	//進捗度合部分のテキストのフォーマット文字列定数　日本語版
	private const string FMT_DOWNLOAD_PROGRESS_JP = "ダウンロード中... {0:D}%";

	//進捗度合部分のテキストのフォーマット文字列定数　英語版
	private const string FMT_DOWNLOAD_PROGRESS_EN = "DOWNLOAD... {0:D}%";

	//ダウンロードの状態
	public enum DOWNLOAD_STATE
	{
		NONE,
		ERROR_MANIFEST,
		ERROR_ASSETBUNDLE
	};

	//ダウンロードしたアセットバンドルの本数
	public int downLoadCount{ get; private set; }
	//リトライ回数
	public int retryCount{ get; private set; }
	//ダウンロードの状態
	public DOWNLOAD_STATE state{ get; private set; }

	//ダウンロード進捗度合表示テキスト
	[SerializeField]
	private Text textDownloadProgress;

	//ダウンロード進捗度合表示ゲージ
	[SerializeField]
	private Image guageDownloadProgress;

	/// <summary>
	/// Set on each start or retry; the two error paths and the success path each call it once.
	/// </summary>
	private Action<bool> callBack;

	void Start ()
	{
	
	}

	void Update ()
	{
	
	}

	/// <summary>
	/// Takes progress in percent; for example, 62.5 fills the gauge to 0.625 and shows 63, since
	/// the text is rounded up.
	/// </summary>
	private void UpdateProgress (float progress)
	{
		if (guageDownloadProgress != null) {
			//ゲージを更新
			guageDownloadProgress.fillAmount = progress / 100.0f;
		}

		if (textDownloadProgress != null) {
			//進捗度合テキストを更新
			textDownloadProgress.text = string.Format (FMT_DOWNLOAD_PROGRESS_JP,
				Mathf.CeilToInt (progress));
		}
	}

	public void DownLoadAssetBundle(Action<bool> callback)
	{
		//初期化
		InitDownLoad ();
		callBack = callback;
		//マニフェストのダウンロード開始
		StartCoroutine (ManifestDownLoad ());
	}

	//ダウンロードのリトライ
	public void RetryDownLoadAssetBundle(Action<bool> callback)
	{
		//初期化
		state = DOWNLOAD_STATE.NONE;
		// Unlike the first start, a retry leaves the progress display where it was and does not
		// unload bundles.
		AssetBundleManager.Instance.DownLoadInit ();
		downLoadCount = 0;
		callBack = callback;
		//マニフェストのダウンロード開始
		StartCoroutine (ManifestDownLoad ());
	}

	private void InitDownLoad ()
	{
		//状態を初期化
		state = DOWNLOAD_STATE.NONE;

		//プログレス初期化
		UpdateProgress (0f);

		//アセットバンドル管理初期化
		AssetBundleManager.Instance.DownLoadInit ();

		//ダウンロードの本数を初期化
		downLoadCount = 0;

		//バンドルは全部アンロードする
		UnloadAllAssetBundle ();
	}

	//マニフェストをダウンロード
	private IEnumerator ManifestDownLoad ()
	{
		if (!Caching.enabled)
			Caching.enabled = true;

		// Waits one frame at a time until the cache is ready before anything is downloaded.
		while (!Caching.ready)
			yield return null;

		//マニフェストをダウンロードする
		yield return StartCoroutine (DownloadManifest ());

		//マニフェストがダウンロードされているかの確認
		if (AssetBundleManager.Instance.AssetBundleManifestObject == null) {
			Debug.LogError ("マニフェストのダウンロード失敗");
			// state and the callback are set inside the dialog's OK handler, so state stays NONE
			// until the player closes the dialog.
			MenuPopup.Instance.ShowDialogOK ("ダウンロード", "ダウンロードに失敗しました。\n通信が安定している場所で\n再度試してください。", () => {
				state = DOWNLOAD_STATE.ERROR_MANIFEST;
				//マニュフェストのダウンロード失敗を通知
				if (callBack != null) {
					callBack (false);
				}
			}, true);
			yield break;
		}

		//ダウンロード対象のアセットバンドル名を取得
		string[] bundles = AssetBundleManager.Instance.AssetBundleManifestObject.GetAllAssetBundles ();
		//ダウンロード対象リストを設定
		downloadABList = bundles;

		//ビルド後の新マニフェストがあった場合再取得する
		AssetBundleManager.Instance.UnloadAssetBundle (AssetBundleUtility.GetPlatformFolder ());

		//すべてのバンドルをダウンロード
		DownLoadAllAssetBundle ();
	}

	//すべてのバンドルをダウンロード
	private void DownLoadAllAssetBundle (bool ignoreStage = true)
	{
		foreach (string downloadTargetBundle in downloadABList) {
			AssetBundleManager.Instance.DownLoadAsync (downloadTargetBundle);
			// downLoadCount counts the queued bundles and serves as the denominator for progress.
			downLoadCount++;
		}

		//ダウンロード完了を確認する
		StartCoroutine (CheckDownLoadAll ());
	}

	private IEnumerator CheckDownLoadAll ()
	{
		float progress = 0f;

		while (IsDownLoading()) {

			// Computes the completed share of queued bundles; for example, 10 queued with 4 left
			// gives (10 - 4) / 10 * 100 = 60.
			progress = (float)(downLoadCount - AssetBundleManager.Instance.GetDownLoadQue ().Count) / 
				(float)downLoadCount  * 100;

			UpdateProgress (progress);
			yield return null;
		}

		// The loop also exits on error while bundles are still queued, so the error flag is
		// checked before reporting success.
		if (AssetBundleManager.Instance.isDownLoadError) {
			Debug.LogError ("バンドルのダウンロード失敗");
			MenuPopup.Instance.ShowDialogOK ("ダウンロード", "ダウンロードに失敗しました。\n通信が安定している場所で\n再度試してください。", () => {
				state = DOWNLOAD_STATE.ERROR_ASSETBUNDLE;
				//バンドルのダウンロード失敗を通知
				if (callBack != null) {
					callBack (false);
				}
			}, true);
			yield break;
		}

		UpdateProgress (100f);

		// Holds the full gauge on screen for one second before the callback runs.
		yield return new WaitForSeconds (1f);

		//一応ここでバンドルを全部アンロードする
		UnloadAllAssetBundle ();

		//バンドルのダウンロードに成功したことを通知する
		if(callBack!= null){
			callBack (true);
		}
	}

	private bool IsDownLoading ()
	{
		// Polling stops as soon as the queue is empty or an error is flagged.
		return AssetBundleManager.Instance.GetDownLoadQue ().Count > 0 
			&& !AssetBundleManager.Instance.isDownLoadError;
	}

	public bool UnloadAllAssetBundle ()
	{
		// Keys are copied first so the loop does not enumerate the dictionary itself, which would
		// throw if UnloadAssetBundle removes entries.
		List<string> bundleNames = 
			new List<string> (AssetBundleManager.Instance.DownloadedAssetBundleDic.Keys);

		foreach (string bundleName in bundleNames) {
			AssetBundleManager.Instance.UnloadAssetBundle (bundleName);
		}

		return true;
	}

	//バンドルを指定してダウンロード
	private void DownLoadAssetBundle (string bundlePath)
	{
		AssetBundleManager.Instance.DownLoadAsync (bundlePath);
	}

}
