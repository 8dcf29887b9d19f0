/*
 * Carries a download error message with its retry count; IsRetry allows retries while the count is
 * below three, so a count starting at zero permits three.
 */
using UnityEngine;

public class DownLoadingError
{
	//リトライ最大回数
	private const int maxRetryCount = 3;

	public DownLoadingError (string error, int retry = 0)
	{
		this.error = error;
		this.retry = retry;
	}

	//ダウンロードのエラー
	public string error{ get; private set; }
	//リトライ回数
	public int retry{ get; private set; }

	public bool IsRetry ()
	{
		//リトライ回数が制限回数を超えていなければリトライする
		return retry < maxRetryCount;
	}

	public void CountUpRetry ()
	{
		retry++;
	}
}
