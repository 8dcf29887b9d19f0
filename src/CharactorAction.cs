/*
 * Base component for a character's visible body, which sits under a CharactorBase and is held on
 * its path every physics step. Awake runs Initialize, which finds a Rigidbody on this object or
 * its children, turns off its built-in gravity, and looks up the parent CharactorBase and the
 * scene's GameSceneController. OnFixedUpdate pins local z to 0 and local rotation to identity, may
 * lift the body onto the floor with a raycast, then moves the Rigidbody there and applies gravity
 * itself. Subclasses override the Do and Is members, whose defaults all return false.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class CharactorAction : MonoBehaviour
{
  public LayerMask floorMask;
  protected Rigidbody rigidbody;
  protected GameSceneController gameSceneController;
  [System.NonSerialized]
  public Animator animator;
  protected CharactorBase charactorBase;

  protected bool forceCheckGround;

  public float Forward_float;
  public float Rotate_float;
  public float Height_float;
  public bool isActive;

  public abstract bool IsInitialized();

  public virtual bool DoIntroDemo(int type) { return false; }
  public virtual bool DoStart() { return false; }
  public virtual bool DoJump(float jumpPower) { return false; }
  public virtual bool DoSliding() { return false; }
  public virtual bool DoBoost(bool b) { return false; }
  public virtual bool DoDamage(int type) { return false; }
  public virtual bool DoWin() { return false; }
  public virtual bool DoLose() { return false; }
  public virtual bool DoSpell(int type) { return false; }
  public virtual bool DoAttack(int type) { return false; }
  public virtual bool DoContinue() { return false; }

  public virtual bool IsOnGround() { return false; }
  public virtual bool IsJumping() { return false; }
  public virtual bool IsSliding() { return false; }
  public virtual bool IsAttack() { return false; }
  public virtual bool IsIntro() { return false; }

  void Awake ()
  {
    Initialize();
  }

  public virtual void Initialize ()
  {
    isActive = true;
    // The Rigidbody is searched on this object first, then in its children. A body a subclass
    // assigned before calling this is kept.
    if (rigidbody == null)
    {
      rigidbody = GetComponent<Rigidbody> ();
    }
    if (rigidbody == null)
    {
      rigidbody = GetComponentInChildren<Rigidbody> ();
    }
    if (rigidbody != null)
    {
      // Built-in gravity is switched off because OnFixedUpdate adds its own gravity force every
      // step.
      rigidbody.useGravity = false;
    }
    charactorBase = GetComponentInParent<CharactorBase> ();
    gameSceneController = GameObject.FindObjectOfType<GameSceneController> ();

    CheckShader(this.gameObject);
  }

  /// <summary>
  /// Every Renderer and Projector, inactive children included, has its material's shader replaced
  /// by whatever Shader.Find returns for the same shader name.
  /// </summary>
  void CheckShader(GameObject go)
  {
    Renderer[] list1 = go.GetComponentsInChildren<Renderer> (true);
    foreach (var i in list1) {
      Material mat = i.material;
      mat.shader = Shader.Find(mat.shader.name);
    }

    Projector[] list2 = go.GetComponentsInChildren<Projector> (true);
    foreach (var i in list2) {
      Material mat = i.material;
      mat.shader = Shader.Find(mat.shader.name);
    }

  }

  /// <summary>
  /// Sounds play only while this action is active and the scene controller reports play in
  /// progress. If no controller was found, nothing plays.
  /// </summary>
  protected void PlayInGameSE (string seName)
  {
    if (isActive && gameSceneController != null && gameSceneController.isInPlay)
    {
      AudioManager.Instance.PlaySE(seName);
    }
  }

  protected void PlayInGameSE (int index)
  {
    if (isActive && gameSceneController != null && gameSceneController.isInPlay)
    {
      AudioManager.Instance.PlaySE(index);
    }
  }

  void Update ()
  {
    OnUpdate ();
  }

  protected virtual void OnUpdate ()
  {
  }

  void FixedUpdate ()
  {
    OnFixedUpdate ();
  }

  protected virtual void OnFixedUpdate ()
  {
    var v = transform.localPosition;
    v.z = 0;

    // forceCheckGround is set at the end of the previous step when the body was falling faster
    // than 4 units per second, so the floor check runs only after a fast fall.
    if (forceCheckGround)
    {
      Vector3 pos;

      if (charactorBase != null && charactorBase.spline != null)
      {
        //変数名が同じなのでチート気味だがOnFixedUpDate後半で書き込んでいるので有効
        var t = charactorBase.GetClampedPos();
        pos = charactorBase.spline.GetPositionOnSpline (t);

        var rot = charactorBase.spline.GetOrientationOnSpline(t);
        pos += rot * new Vector3 (v.x, 1.0f, v.z);
      }
      else
      {
        pos = transform.parent.TransformPoint (new Vector3 (v.x, 1.0f, v.z));
      }

      var dir = transform.parent.TransformVector (Vector3.down);

      RaycastHit hit;
      var ray = new Ray (pos, dir);
      // The ray starts 1 unit above the body and reaches 4 units down, and the code treats 1 -
      // hit.distance as the floor's local height. With hit.distance 1.5 the floor is at -0.5, so a
      // v.y of -0.8 is raised to -0.495, just above it.
      if (Physics.Raycast(ray, out hit, 4.0f, floorMask) && v.y < -(hit.distance - 1.0f))
      {
        v.y = -(hit.distance - 1.0f) + 0.005f;
      }
    }

    transform.localPosition = v;
    // Only local x and y are kept. Resetting z and the local rotation keeps the body aligned with
    // its parent's track frame.
    transform.localRotation = Quaternion.identity;

    if (rigidbody != null)
    {
      // The Rigidbody follows the transform here rather than driving it.
      rigidbody.MovePosition (transform.position);
      rigidbody.rotation = transform.rotation;

      var gforce = Physics.gravity;
      gforce *= rigidbody.mass;
      // Gravity is scaled by mass and applied as a force in local axes, so the body falls at g
      // whatever its mass and "down" follows the parent's orientation along the track.
      rigidbody.AddRelativeForce (gforce, ForceMode.Force);

      forceCheckGround = (rigidbody.velocity.y < -4.0f);
    }
  }

}
