/*
 * Junction marker that tells runners to change from one spline to another. Awake tags it as a
 * JUNCTION event and, when spline references are empty, fills them by name from the scene's
 * AreaObject. With the plane detector enabled, each physics step during play checks the player and
 * the current enemy for a crossing of this object's local z = 0 plane inside the detector
 * rectangle. On a crossing it sends itself to CharactorBase.OnMapEvent, which arms the switch that
 * MoveOnSpline completes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CourseJunction : MapEvent
{
  public enum TYPE
  {
    ONEWAY,
    BOTH,
  }

  [Header ("TRAFFIC TYPE :")]
  public TYPE type;

  [Header ("FROM :")]
  public Spline splineBefore;
  public bool reverseBefore;
  [Header ("TO :")]
  public Spline splineAfter;
  public bool reverseAfter;

  [Header ("PLANE DETECTOR :")]
  public bool enablePlaneDetector;
  public Vector2 sizePlaneDetector = new Vector2 (5.0f, 5.0f);

  /// <summary>
  /// Spline names kept alongside the references, so Awake can recover the splines through
  /// AreaObject.GetSpline when the references are missing.
  /// </summary>
  [SerializeField, HideInInspector]
  public string splineBeforeName;
  [SerializeField, HideInInspector]
  public string splineAfterName;

  PositioningOnSpline positioningOnSpline;

  // detector
  GameSceneController gameSceneController;

  class Detector
  {
    public CharactorBase target;
    public float lastPosition;
    public bool first;

    public Detector (CharactorBase target)
    {
      this.target = target;
      first = true;
    }
  }

  Detector playerDetector;
  Detector animalDetector;

  /// <summary>
  /// Setting evt here is what routes this object to the JUNCTION case in OnMapEvent.
  /// </summary>
  void Awake ()
  {
    evt = MAP_EVENT.JUNCTION;
    AreaObject areaObject = GameObject.FindObjectOfType<AreaObject>();
    if (areaObject != null)
    {
      if (splineBefore == null && splineBeforeName != null)
      {
        splineBefore = areaObject.GetSpline (splineBeforeName);
      }
      if (splineAfter == null && splineAfterName != null)
      {
        splineAfter = areaObject.GetSpline (splineAfterName);
      }
    }
    positioningOnSpline = GetComponent<PositioningOnSpline> ();
  }

	// Use this for initialization
  void Start ()
  {
  }
	
  // Update is called once per frame
  void Update ()
  {

  }

  void FixedUpdate ()
  {
    UpdateDetector ();
  }

  void UpdateDetector ()
  {
    // Both splines are required, since the crossing tests compare each of them with the target's
    // spline.
    if (splineBefore == null)
    {
      return;
    }
    if (splineAfter == null)
    {
      return;
    }
    if (enablePlaneDetector) 
    {
      if (gameSceneController == null) {
        gameSceneController = GameObject.FindObjectOfType<GameSceneController> ();
      }
      if (gameSceneController != null && gameSceneController.isInPlay) {
        CharactorBase player = gameSceneController.player;
        if (player != null)
        {
          // The player detector is created once and then kept. The enemy detector, by contrast, is
          // rebuilt whenever the current enemy changes.
          if (playerDetector == null)
          {
            playerDetector = new Detector (player);
          }
          UpdateDetector (playerDetector, player);
        }

        CharactorBase enemy = gameSceneController.currentEnemy;
        if (enemy != null)
        {
          // A new enemy gets a new detector, so its first sample only records its side.
          if (animalDetector == null || animalDetector.target != enemy)
          {
            animalDetector = new Detector (enemy);
          }
          UpdateDetector (animalDetector, enemy);
        }
      }
    }
  }

  void UpdateDetector (Detector detector, CharactorBase target)
  {
    if (detector != null && target != null && target.charactor != null)
    {
      Vector3 localPos = transform.InverseTransformPoint (target.charactor.transform.position);
      // A forward crossing counts only while the target runs splineBefore in the reverseBefore
      // direction. On a BOTH junction, a backward crossing counts only while the target runs
      // splineAfter against reverseAfter. These match the tests OnMapEvent applies before arming.
      // For example, a target on splineBefore with lastPosition -0.3 and a new sample at (1, 0,
      // 0.2) inside a (5, 5) rectangle receives the event.
      if (!detector.first)
      {
        // oneway
        if (splineBefore == target.spline
            && reverseBefore == target.splineReverse
            && detector.lastPosition < 0.0f
            && localPos.z >= 0.0f
            && -sizePlaneDetector.x < localPos.x && localPos.x < sizePlaneDetector.x
            && -sizePlaneDetector.y < localPos.y && localPos.y < sizePlaneDetector.y)
        {
          target.OnMapEvent (this);
        }

        // both
        if (type == TYPE.BOTH
            && splineAfter == target.spline
            && reverseAfter != target.splineReverse
            && detector.lastPosition > 0.0f
            && localPos.z <= 0.0f
            && -sizePlaneDetector.x < localPos.x && localPos.x < sizePlaneDetector.x
            && -sizePlaneDetector.y < localPos.y && localPos.y < sizePlaneDetector.y)
        {
          target.OnMapEvent (this);
        }
      }
      detector.first = false;
      detector.lastPosition = localPos.z;
    }
  }

  void OnDrawGizmos ()
  {
    float w = sizePlaneDetector.x * 2.0f;
    float h = sizePlaneDetector.y * 2.0f;
    Gizmos.matrix = this.transform.localToWorldMatrix;

    Color c= Color.white;
    Gizmos.color = c;
    Gizmos.DrawWireCube (Vector3.zero, new Vector3 (w, h, 0.2f));

    Gizmos.DrawLine (new Vector3 (-w/2.0f, 0.0f, 0.0f), new Vector3 (w/2.0f, 0.0f, 0.0f));
    Gizmos.DrawLine (new Vector3 (0.0f, -h/2.0f, 0.0f), new Vector3 (0.0f, h/2.0f, 0.0f));

    c.a = 1.0f;
    Gizmos.color = c;

    DrawArrowGizmo (false);

    if (type == TYPE.BOTH) {
      DrawArrowGizmo (true);
    }
  }

  void DrawArrowGizmo (bool revrese)
  {
    Vector3 posLast = new Vector3 (0.0f, 0.0f, 0.0f);
    Vector3 pos = new Vector3 (0.0f, 0.0f, (revrese) ? -5 : 5);
    Gizmos.DrawLine (posLast, pos);

    posLast = pos;
    pos.z = posLast.z + ((revrese) ? 1 : -1);
    pos.x = posLast.x - 1.0f;
    Gizmos.DrawLine (posLast, pos);

    pos.x = posLast.x + 1.0f;
    Gizmos.DrawLine (posLast, pos);
  }
}
