/// <summary>
/// Helpers for the asset bundle paths.
/// </summary>
public static class AssetBundleUtility
{
	// 配信するプラットフォームのフォルダ名(マニフェストのバンドル名でもある)
	public static string GetPlatformFolder()
	{
		return "Android";
	}
}
