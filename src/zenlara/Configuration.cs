/*
 * A lazily built singleton reads the three volumes from PlayerPrefs once. Callers change the
 * public fields and then call Save, since nothing is written before that.
 */
using UnityEngine;

namespace zenlara
{
	/// <summary>
	/// Sound volumes (0..1) chosen in the options, kept in PlayerPrefs as percentages.
	/// </summary>
	public class Configuration
	{
		private static Configuration _instance;
		public static Configuration Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new Configuration();
				}
				return _instance;
			}
		}

		public float bgm_volume;
		public float se_volume;
		public float voice_volume;

		private Configuration()
		{
			// Unsaved volumes start at AudioManager's 0.5.
			bgm_volume = PlayerPrefs.GetInt("bgm_volume", 50) / 100f;
			se_volume = PlayerPrefs.GetInt("se_volume", 50) / 100f;
			voice_volume = PlayerPrefs.GetInt("voice_volume", 50) / 100f;
		}

		public void Save()
		{
			// Rounding rather than truncating keeps a value just under a whole percent at that
			// percent: 0.6999 × 100 = 69.99 is stored as 70, not 69.
			PlayerPrefs.SetInt("bgm_volume", (int)System.Math.Round(bgm_volume * 100f));
			PlayerPrefs.SetInt("se_volume", (int)System.Math.Round(se_volume * 100f));
			PlayerPrefs.SetInt("voice_volume", (int)System.Math.Round(voice_volume * 100f));
		}
	}
}
