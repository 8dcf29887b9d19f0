/*
 * Data-only tag for a collider: which kind of object owns it, which kind of hit it represents, and
 * which target kinds it affects.
 */
using UnityEngine;

public class ColliderObject : MonoBehaviour
{
  public enum TYPE
  {
    UNKNOWN,

    HIT,
    ATTACK,
    SHIELD,
    TRICK,
    BULLET
  }

  public enum OWNER
  {
    UNKNOWN,

    PLAYER,
    ANIMAL,
    BOSS,
    BLOCKER,
    MONSTER,
    ITEM,
    EVENT,
  }

  [Header ("OWNER :")]
  public OWNER owner;

  [Header ("TYPE :")]
  public TYPE type;

  [Header ("EFFECTIVE TARGET :")]
  public bool player = true;
  public bool animal = true;

  public bool monster;
  public bool boss;
}
