/*
 * Holds one reward row keyed by a count, with three integer reward values, filled from JSON.
 */
using UnityEngine;
using zenlara;

public class rewardAnimalCatch : IJsonBasedObject {
	public int	cnt;				// 回数
	public int	magicPowerEffect;	// 玉出現率アップ
	public int	dropItemEffect;		// アイテムドロップ確率アップ
	public int	magicPower;			// ジニー力

	public rewardAnimalCatch() {
	}

	/// <summary>
	/// There are no HasField checks: all four keys are read unconditionally, and the numbers are
	/// truncated to int.
	/// </summary>
	public bool ParseJSON(JSONObject json) {
		cnt = (int)json.GetField("cnt").n;
		magicPowerEffect = (int)json.GetField("magicPowerEffect").n;
		dropItemEffect = (int)json.GetField("dropItemEffect").n;
		magicPower = (int)json.GetField("magicPower").n;

		return true;
	}

	public override string ToString () {
		string s = "androidPurchase:\n";
		s += "{\n";
		s += " cnt = " + cnt + "\n";
		s += " magicPowerEffect = " + magicPowerEffect + "\n";
		s += " dropItemEffect = " + dropItemEffect + "\n";
		s += " magicPower = " + magicPower + "\n";
		s += "}\n";
		return s;
	}
};
