using System;
using UnityEngine;

/// <summary>
/// デバック用ラッパークラス.
/// </summary>
public static class Debug
{
	/// <summary>
	/// ブレイクポイントを作成する.
	/// </summary>
	public static void Break()
	{
		// All methods here do nothing unless isDebugBuild is true, which it always is in the
		// Editor. Code in the global namespace that calls Debug gets this class rather than
		// UnityEngine.Debug, so those calls are filtered too.
		if (IsEnable()) {
			UnityEngine.Debug.Break();
		}
	}
	/// <summary>
	/// エラーメッセージをログ出力する.
	/// </summary>
	/// <param name="message">ログ</param>
	public static void LogError(object message)
	{
		if (IsEnable()) {
			UnityEngine.Debug.LogError(message);
		}
	}
	/// <summary>
	/// エラーメッセージをログ出力する.
	/// 出力したメッセージをクリックするとcontextを選択する.
	/// </summary>
	/// <param name="message">ログ</param>
	/// <param name="context">遡及するobject</param>
	public static void LogError(object message, UnityEngine.Object context)
	{
		if (IsEnable()) {
			UnityEngine.Debug.LogError(message, context);
		}
	}
	/// <summary>
	/// 警告メッセージをログ出力する.
	/// </summary>
	/// <param name="message">ログ</param>
	public static void LogWarning(object message)
	{
		if (IsEnable()) {
			UnityEngine.Debug.LogWarning(message);
		}
	}
	/// <summary>
	/// 警告メッセージをログ出力する.
	/// 出力したメッセージをクリックするとcontextを選択する.
	/// </summary>
	/// <param name="message">ログ</param>
	/// <param name="context">遡及するobject</param>
	public static void LogWarning(object message, UnityEngine.Object context)
	{
		if (IsEnable()) {
			UnityEngine.Debug.LogWarning(message, context);
		}
	}
	/// <summary>
	/// ログを出力する.
	/// </summary>
	/// <param name="message">ログ</param>
	public static void Log(object message)
	{
		if (IsEnable()) {
			UnityEngine.Debug.Log(message);
		}
	}
	/// <summary>
	/// ログを出力する.
	/// 出力したメッセージをクリックするとcontextを選択する.
	/// </summary>
	/// <param name="message">ログ</param>
	/// <param name="context">遡及するobject</param>
	public static void Log(object message, UnityEngine.Object context)
	{
		if (IsEnable()) {
			UnityEngine.Debug.Log(message, context);
		}
	}

	/// <summary>
	/// Debug.Log() が有効化されているかを確認する.
	/// </summary>
	/// <returns>有効であればtrue</returns>
	private static bool IsEnable()
	{
		return UnityEngine.Debug.isDebugBuild;
	}
}
