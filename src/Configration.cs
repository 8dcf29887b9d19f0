/*
 * Scene-wide tuning values for damage, stamina, lanes, speed and distance ranges, held on one
 * object. CharactorBase finds it with FindObjectOfType.
 */
using UnityEngine;

public class Configration : MonoBehaviour
{
  [Header ("ABOUT DAMAGE :")]
  public DamageTbl[] DamageTable;
  [Header ("STAMINA DECREASE PER SECOND :")]
  public float stamiinaDec = 0.0f;

  [Header ("ABOUT LANE :")]
  public int LaneMax = 5;
  public float LaneWidth = 2.0f;

  [Header ("ABOUT SPEED :")]
  public float SpeedMultiplier = 1.0f;

  [Header ("ABOUT RANGE :")]
  public float distanceTouch = 7.0f;
  public float distanceDangerA = 50.0f;
  public float distanceDangerB = 60.0f;
  public float distanceGameover = 73.0f;

  [System.Serializable]
  public class DamageTbl
  {
    public float RatioMin;
    public float A;
    public float B;
  }

}
