/*
 * Common base for placed game objects. It holds the type tag, id, attack and damage values, the
 * active, hit and dead flags and the hit sound. Subclasses override the virtual hooks, and Hit
 * plays soundHit by default.
 */
using UnityEngine;

/**
 * ゲーム内に配置されるオブジェクト基底クラス.
 */
public class ObjectBase : MonoBehaviour
{
	public enum TYPE
	{
		UNKOWON,
		BLOCKER,
		MONSTER,
		BULLET,
		STAGE_ITEM,
		KEY_ITEM,
	}

	public TYPE type;

	public int id;							// IDナンバー
	public int attack;						// 与ダメージ
	public int damage;                      // 被ダメージ
	[System.NonSerialized]
	public bool isActive;					// アクティブな状態か
	[System.NonSerialized]
	public bool isHit;						// 一度のアイテムと当たり判定制御用.ヒット処理する際に更新
	[System.NonSerialized]
	public bool isDead;						// アイテム消去時に更新
	public string soundHit;					// ヒット時のSE


	/**
	 * オブジェクト削除
	 */
	public virtual void Destroy()
	{
		// Calls the static UnityEngine.Object.Destroy on the whole GameObject, not just on this
		// component.
		Destroy(gameObject);
	}

	/**
	 * アクティブ状態の切り替え
	 */
	public virtual void Activate(bool b){
		isActive = b;
	}
	
	/**
	 * リセット
	 */
	public virtual void Reset()
	{
		isHit = false;
		isDead = false;
	}

	/**
	 * ヒット処理.
	 */
	public virtual void Hit()
	{
		AudioManager.Instance.PlaySE(soundHit, 0f);
	}

	/**
	 * プレイヤーの攻撃でヒットさせる.
	 */
	public virtual void HitAttack(Player.ATTACK_TYPE type)
	{
	}

	/**
	 * 消去目的で削除する.
	 */
	public virtual void Death(int type)
	{
	}
}
