/*
 * Base class for a runner that moves along a Spline, tracks how far it has gone, and switches onto
 * another spline at junctions. Unity's Awake, Start, FixedUpdate and Update are forwarded to
 * abstract hooks for subclasses. Initialize sets the starting spline and distance and snaps the
 * transform there. After that, MoveOnSpline advances a normalized offset on each call and moves
 * the transform toward the spline's pose. OnMapEvent either calls DoJump or arms a junction, which
 * MoveOnSpline then completes while carrying the mileage over. The Do and On action methods are
 * empty defaults.
 */
using UnityEngine;

public abstract class CharactorBase : MonoBehaviour
{
  public CharactorAction charactor;
  public GameObject rotation;
  public int id;

  public float speed;
  public float totalMileage;
  public float splitMileage;
  public Spline spline;
  public float splineOffset;
  public float splineOffsetNext;
  public float splineStartOffset;
  public bool splineReverse;
  protected Spline splineAfter;
  protected bool splineReverseAfter;

  protected bool bJunction;
  protected float timeJunction;

  protected Configration config;
  protected GameSceneController gameSceneController;
  protected LayerMask goundLayer;

  protected bool inTube;
  protected float rotZ;
  public bool enableControl;
  public bool enableUpdate;

  protected abstract void OnAwake ();
  protected abstract void OnStart ();
  protected abstract void OnFixedUpdate ();
  protected abstract void OnUpdate ();

  public abstract void UpdateFrame (float deltaTime);

  [SerializeField]
  protected float jumpPower = 4.0f;

  public virtual void Initialize (mstQuest mstquest, QuestInfo questinfo)
  {
    Initialize (questinfo.StartSpline, questinfo.StartOffset, questinfo.StartReverse, questinfo.AnimalInitDistance);
  }

  /// <summary>
  /// The starting distance becomes a normalized offset, negated when the spline is run in reverse.
  /// An initMileage of 50 on a spline of Length 200 gives 0.25, or -0.25 reversed. initSpline must
  /// be non-null because its Length is read.
  /// </summary>
  protected void Initialize (
    Spline initSpline,
    float initSplineStartOffset ,
    bool initSplineReverse,
    float initMileage)
  {
    gameSceneController = GameObject.FindObjectOfType<GameSceneController>();
    config = GameObject.FindObjectOfType<Configration>();
    goundLayer = goundLayer | LayerMask.GetMask("Floor_Obstacle");

    // SPLINE
    spline = initSpline;
    splineReverse = initSplineReverse;
    splineStartOffset = initSplineStartOffset;
    totalMileage = 0.0f;
    splitMileage = initMileage;
    float offset = initMileage / spline.Length;
    if (splineReverse)
    {
      offset *= -1;
    }
    splineOffsetNext = splineOffset = offset;

    enableUpdate = false;
    enableControl = false;
    // Calling with zero speed and forceReset places the transform exactly at the start pose
    // instead of easing toward it.
    MoveOnSpline(0.0f, 0.0f, true);
  }

  public virtual bool IsInitialized()
  {
    return (charactor != null);
  }

  void Awake ()
  {
    OnAwake();
  }

  void Start ()
  {
    OnStart();
  }

  void FixedUpdate ()
  {
    OnFixedUpdate();
  }

  void Update ()
  {
    OnUpdate();
  }

  public void MoveOnSpline (float speed_real, float deltaTime, bool forceReset = false)
  {
    if (spline != null)
    {
      {
        // An offset changed from outside, for example by SetMileage, makes this call snap to the
        // pose instead of easing toward it.
        if (splineOffset != splineOffsetNext)
        {
          forceReset = true;
        }
      }

      // speed_real is in normalized spline units per second and runs backwards when reversed.
      // splitMileage converts the offset back to distance: a reversed offset of -0.25 on Length
      // 200 gives 50.
      splineOffset = splineOffsetNext + deltaTime * (splineReverse ? (-speed_real) : (speed_real));
      splitMileage = ((splineReverse ? -1 : 1) * splineOffset) * spline.Length;

      var t = GetClampedPos();
      Vector3 pos = spline.GetPositionOnSpline(t);
      Quaternion rot = spline.GetOrientationOnSpline(t);
      if (splineReverse)
      {
        // Reversed travel turns the pose 180 degrees around up, so the character faces the
        // direction it moves.
        rot *= Quaternion.AngleAxis(180.0f, Vector3.up);
      }

      // An armed junction eases the pose toward the nearest point on splineAfter. On the first
      // call where timeJunction is positive, the runner adopts that spline, starting at the
      // nearest point's parameter with its offset zeroed. An offset of exactly 0 or 1 resets
      // timeJunction and so delays the switch. Distance run on the old spline is folded into
      // totalMileage, so GetMileage keeps counting.
      if (bJunction && splineAfter != null)
      {
        timeJunction += deltaTime;
        if (splineOffset == 1.0f || splineOffset == 0.0f)
        {
          timeJunction = 0.0f;
        }
        {
          float tA = splineAfter.GetClosestPointParam (pos, 10);
          Vector3 posA = splineAfter.GetPositionOnSpline (tA);
          Quaternion rotA = splineAfter.GetOrientationOnSpline (tA);
          if (splineReverseAfter)
          {
            rotA *= Quaternion.AngleAxis(180.0f, Vector3.up);
          }

          float t1 = Mathf.Clamp (timeJunction / 0.0f, 0.0f, 1.0f);
          pos = Vector3.Lerp (pos, posA, t1);
          rot = Quaternion.Lerp(rot, rotA, t1);

          if (timeJunction > 0.0f)
          {
            bJunction = false;
            timeJunction = 0.0f;
            spline = splineAfter;
            splineReverse = splineReverseAfter;
            splineStartOffset = tA;
            splineOffset = 0.0f;
            splineAfter = null;

            totalMileage += splitMileage;
            splitMileage = 0.0f;
          }
        }
      }

      // Keeping both offsets equal stops the next call from forcing a reset.
      splineOffsetNext = splineOffset;

      if (forceReset)
      {
        forceReset = false;
        transform.position = pos;
        transform.rotation = rot;
      }
      else
      {
        // x and z ease at 25 per second, y at 2 and rotation at 10. With a deltaTime of 0.02, x
        // and z cover 50% of the gap, y 4% and rotation 20%. Because Lerp clamps, x and z snap
        // fully once deltaTime reaches 0.04.
        pos.x = Mathf.Lerp (transform.position.x, pos.x, 25.0f * deltaTime);
        pos.z = Mathf.Lerp (transform.position.z, pos.z, 25.0f * deltaTime);
        pos.y = Mathf.Lerp (transform.position.y, pos.y, 2.0f * deltaTime);
        transform.position = pos;

        transform.rotation = Quaternion.Lerp (transform.rotation, rot, 10.0f * deltaTime);
      }
    }
  }

  public float GetMileage ()
  {
    return (splitMileage + totalMileage);
  }

  /// <summary>
  /// Inverse of GetMileage. With totalMileage 300 and p 350 on Length 200, splitMileage becomes 50
  /// and the next offset 0.25. The change takes effect, with a snap, on the next MoveOnSpline.
  /// </summary>
  public void SetMileage (float p) {
    splitMileage = p - totalMileage;
    splineOffsetNext = splitMileage / spline.Length;
    if (splineReverse) {
      splineOffsetNext = -splineOffsetNext;
    }
  }

  //spline offset -> time
  public float GetClampedPos(float offset = 0)
  {
    return WrapValue(spline, splineOffset + splineStartOffset + offset);
  }

  protected float WrapValue(Spline spline, float v)
  {
    // Closed splines wrap and open ones clamp. For example, 1.2 becomes 0.2 when closed or 1.0
    // when open, and -0.25 becomes 0.75 or 0.
    if (spline.AutoClose)
    {
      return Mathf.Repeat(v, 1);
    }
    else
    {
      return Mathf.Clamp(v, 0, 1);
    }
  }

  MapEvent lastEvtObj;

  public virtual void OnMapEvent (MapEvent evt)
  {
    // Only the most recent event object is remembered. The same event arriving twice in a row is
    // ignored, but it works again once another event has come in between.
    if (lastEvtObj != evt)
    {
      lastEvtObj = evt;
      Debug.Log("OnMapEvent " + this.gameObject.name + " evt = " + evt);

      var type = evt.evt;
      float paramF = evt.paramF;

      switch (type)
      {
        case MAP_EVENT.ACTION_JUMP_0:
        case MAP_EVENT.ACTION_JUMP_1:
          DoJump(paramF);
          break;
        case MAP_EVENT.JUNCTION:
          {
            // A JUNCTION event must be a CourseJunction. The first branch arms a move from
            // splineBefore to splineAfter when running splineBefore in its stated direction. For
            // BOTH junctions, the second branch arms the way back, from splineAfter to
            // splineBefore, with the direction flipped. Nothing is armed while another junction is
            // already pending.
            CourseJunction crs = (CourseJunction)evt;
            if (!bJunction && spline == crs.splineBefore && splineReverse == crs.reverseBefore)
            {
              splineAfter = crs.splineAfter;
              splineReverseAfter = crs.reverseAfter;
              bJunction = true;
              timeJunction = 0.0f;
            }
            else if (crs.type == CourseJunction.TYPE.BOTH && !bJunction && spline == crs.splineAfter && splineReverse != crs.reverseAfter)
            {
              splineAfter = crs.splineBefore;
              splineReverseAfter = !crs.reverseBefore;
              bJunction = true;
              timeJunction = 0.0f;
            }
          }
          break;
      }

    }
  }

  //以下各種動作命令
  public virtual void DoIntro (int type) { }
  public virtual void DoStart () { }
  public virtual void DoJump (float power) { }
  public virtual void DoSliding () { }
  public virtual void DoTackleForward () { }
  public virtual void DoTackleLeft () { }
  public virtual void DoTackleRight () { }
  public virtual void DoBoost () { }
  public virtual void DoDamage (int type) { }
  public virtual void DoWin () { }
  public virtual void DoLose () { }
  public virtual void DoMagic () { }
  public virtual void DoTouch () { }
  public virtual void DoCatch () { }
  public virtual void DoContinue () { }

  public virtual void OnTouch () { }
  public virtual void OnCatch () { }
  public virtual void ForceJump (float jumpPower, float jumpSpeed) { }
  public virtual void OnJump () { }
}
