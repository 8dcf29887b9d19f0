/*
 * Gate plane that makes the current enemy jump when its charactor crosses it. Each physics step
 * during play, the enemy's position is taken into this object's local space and its z is compared
 * with the previous sample. Crossing from negative to non-negative z inside the detector rectangle
 * calls ForceJump with this object's jumpPower and jumpSpeed. A BOTH gate also fires on the
 * reverse crossing. Gizmos draw the rectangle and the direction or directions that fire.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CourseEventAnimalJump : MonoBehaviour
{
  public enum TYPE
  {
    ONEWAY,
    BOTH,
  }

  [Header ("TRAFFIC TYPE :")]
  public TYPE type;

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
  public float jumpPower = 6.0f;
  public float jumpSpeed = 10.0f;

  [Header ("PLANE DETECTOR :")]
  public Vector2 sizePlaneDetector = new Vector2 (5.0f, 5.0f);

  void Awake ()
  {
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
    // The controller is looked up lazily and searched again for as long as it is missing.
    if (gameSceneController == null) {
      gameSceneController = GameObject.FindObjectOfType<GameSceneController> ();
    }
    if (gameSceneController != null && gameSceneController.isInPlay) {
      CharactorBase enemy = gameSceneController.currentEnemy;
      if (enemy != null) {
        // A new enemy gets a new detector, so its first sample only records its side.
        if (animalDetector == null || animalDetector.target != enemy) {
          animalDetector = new Detector (enemy);
        }
        UpdateDetector (animalDetector, enemy);
      }
	
    }
  }

  void UpdateDetector (Detector detector, CharactorBase target)
  {
    if (detector != null && target != null && target.charactor != null) {
      Vector3 localPos = transform.InverseTransformPoint (target.charactor.transform.position);
      // The rectangle spans plus or minus sizePlaneDetector on local x and y. With size (5, 5), a
      // last z of -0.3 and a new sample at (1, 0, 0.2), the enemy jumps. A sample landing exactly
      // on z = 0 fires only once, because the next sample starts from a last z that is not
      // negative.
      if (!detector.first) {

        // oneway
        if (detector.lastPosition < 0.0f
                  && localPos.z >= 0.0f
                  && -sizePlaneDetector.x < localPos.x && localPos.x < sizePlaneDetector.x
                  && -sizePlaneDetector.y < localPos.y && localPos.y < sizePlaneDetector.y) {
          target.ForceJump (jumpPower, jumpSpeed);
        }

        // both
        if (type == TYPE.BOTH
                  && detector.lastPosition > 0.0f
                  && localPos.z <= 0.0f
                  && -sizePlaneDetector.x < localPos.x && localPos.x < sizePlaneDetector.x
                  && -sizePlaneDetector.y < localPos.y && localPos.y < sizePlaneDetector.y) {
          target.ForceJump (jumpPower, jumpSpeed);
        }
      }
      detector.first = false;
      // z is stored even when nothing fires, so crossings are detected only between consecutive
      // physics steps.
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
