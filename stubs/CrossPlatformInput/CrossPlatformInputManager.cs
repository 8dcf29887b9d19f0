// Stand-in for Unity Standard Assets' CrossPlatformInputManager: named virtual axes that the host or a touch control sets.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		// The axis value last set; 0 for an axis never set.
		public static float GetAxis(string name)
		{
			float v;
			return axes.TryGetValue(name, out v) ? v : 0f;
		}

		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}
	}
}
