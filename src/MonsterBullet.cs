/*
 * Flies a thrown object along an arc for 2 / speed seconds, then instantiates the carried prefab
 * at the end point and destroys itself. Init must run first, because Update does nothing until
 * then.
 */
using UnityEngine;

/// <summary>
/// Something an animal throws: flies in an arc from the thrower to the landing point, then puts
/// the thrown blocker, monster or item there and removes itself.
/// </summary>
public class MonsterBullet : MonoBehaviour
{
	public enum BULLET_TYPE
	{
		BLOCKER,
		MONSTER,
		ITEM
	}

	// 飛ぶ時間は 2 / speed 秒(Animalの着地点の先読みと同じ)
	public float speed = 2f;
	// 放物線の高さ
	public float height = 3f;
	// 着地時の出現エフェクト(出したオブジェクトの子になる)
	public GameObject prefabSpawnEffect;

	private Vector3 from;
	private Vector3 to;
	private Quaternion rot;
	private ObjectBase prefabObject;
	private bool showSpawnEffect;
	private BULLET_TYPE type;
	private float time;
	private bool isFlying;

	public void Init(Vector3 from, Vector3 to, Quaternion rot, ObjectBase prefabObject, bool showSpawnEffect, BULLET_TYPE type)
	{
		this.from = from;
		this.to = to;
		this.rot = rot;
		this.prefabObject = prefabObject;
		this.showSpawnEffect = showSpawnEffect;
		this.type = type;
		time = 0f;
		isFlying = true;
		transform.position = from;
		transform.rotation = rot;
	}

	void Update()
	{
		if (!isFlying) {
			return;
		}

		time += Time.deltaTime;
		// t runs from 0 to 1. With speed 2, t is 0.5 after 0.5 s and the flight takes 1 s. The arc
		// term below, 4 × height × t × (1 − t), is 0 at both ends and equals height at t = 0.5, so
		// the bullet lands exactly on to.
		float t = Mathf.Clamp01(time * speed / 2f);
		// 直線移動 + 放物線の高さ
		transform.position = Vector3.Lerp(from, to, t) + Vector3.up * (height * 4f * t * (1f - t));

		if (t >= 1f) {
			isFlying = false;
			// Land runs before Destroy. The new object takes the bullet's parent, so it outlives
			// the bullet.
			Land();
			Destroy(gameObject);
		}
	}

	// 着地点に投げたものを置く
	private void Land()
	{
		// With no prefab nothing is placed, but Update still destroys the bullet.
		if (prefabObject == null) {
			return;
		}

		ObjectBase obj = Instantiate<ObjectBase>(prefabObject);
		obj.transform.parent = transform.parent;
		obj.transform.position = to;
		obj.transform.rotation = rot;
		// 配置されたものと同じく当たる状態で置く
		obj.Activate(true);

		// 配置されたものと同じ強さにする
		GameSceneController gameSceneController = GameSceneController.Instance;
		if (gameSceneController != null) {
			// ITEM gets no status change. Without a GameSceneController, the prefab's own attack
			// and damage stay.
			switch (type) {
			case BULLET_TYPE.MONSTER:
				gameSceneController.GetMonsterStatus(obj.id, ref obj.attack, ref obj.damage);
				break;
			case BULLET_TYPE.BLOCKER:
				gameSceneController.GetBlockerStatus(prefabObject.name, ref obj.attack, ref obj.damage);
				break;
			}
		}

		if (showSpawnEffect && prefabSpawnEffect != null) {
			GameObject effect = Instantiate<GameObject>(prefabSpawnEffect);
			effect.transform.parent = obj.transform;
			effect.transform.localPosition = Vector3.zero;
			effect.SetActive(true);
		}
	}
}
