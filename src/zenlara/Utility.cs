using System;
using System.IO;
using UnityEngine;

namespace zenlara
{
	/// <summary>
	/// Small helpers shared by the screens.
	/// </summary>
	public static class Utility
	{
		/// <summary>
		/// Copies a prefab under parent, keeping the prefab's local position, rotation and scale.
		/// </summary>
		public static T Instantiate<T>(T prefab, GameObject parent) where T : UnityEngine.Object
		{
			if (parent == null)
			{
				return UnityEngine.Object.Instantiate<T>(prefab);
			}
			return UnityEngine.Object.Instantiate<T>(prefab, parent.transform);
		}

		/// <summary>
		/// Opens the mail app with a new mail to address.
		/// </summary>
		public static void OpenMailer(string address, string title, string body)
		{
			string url = "mailto:" + address
				+ "?subject=" + Uri.EscapeDataString(title ?? string.Empty)
				+ "&body=" + Uri.EscapeDataString(body ?? string.Empty);
			Application.OpenURL(url);
		}

		/// <summary>
		/// Writes text to fileName under the app's persistent data folder.
		/// </summary>
		public static void SaveLog(string fileName, string text)
		{
			string path = Path.Combine(Application.persistentDataPath, fileName);
			File.WriteAllText(path, text);
		}

		/// <summary>
		/// Server times are Unix seconds (UTC).
		/// </summary>
		public static DateTime ServerTimeToDateTime(long serverTime)
		{
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(serverTime);
		}

		/// <summary>
		/// Local time as "yyyy/MM/dd HH:mm".
		/// </summary>
		public static string ServerTimeToString(long serverTime)
		{
			return ServerTimeToDateTime(serverTime).ToLocalTime().ToString("yyyy/MM/dd HH:mm");
		}

		/// <summary>
		/// Re-finds each renderer's shader by name, so models loaded from a bundle draw with this
		/// build's shaders.
		/// </summary>
		public static void UpdateShader(GameObject go)
		{
			if (go == null)
			{
				return;
			}
			foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
			{
				Material m = r.material;
				if (m != null && m.shader != null)
				{
					Shader shader = Shader.Find(m.shader.name);
					if (shader != null)
					{
						m.shader = shader;
					}
				}
			}
		}
	}
}
