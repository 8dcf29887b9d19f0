using UnityEngine;

/// <summary>
/// Switches a screen effect on while emit is set and off while it is not.
/// </summary>
public class particle_emission : MonoBehaviour
{
	public bool emit;
	public GameObject effect;	// 出し入れするエフェクト(このオブジェクトの子)

	void Update()
	{
		if (effect != null && effect.activeSelf != emit) {
			effect.SetActive(emit);
		}
	}
}
