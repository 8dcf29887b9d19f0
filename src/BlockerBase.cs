/*
 * Obstacle that starts an animation on activateObj as the player approaches and can reset it after
 * the player has passed. Awake stops the animation, poses it at frame 0 and saves activateObj's
 * local transform. While play runs, Update measures the player's distance along the shared spline
 * when a PositioningOnSpline exists, or along the blocker's local z otherwise. ActivateObject and
 * DeactivateObject toggle the active flag between these states.
 */
using System;
using UnityEngine;

public class BlockerBase : ObjectBase
{
    public enum ObstructionType
    {
        UNKNOWN = 0,
        CUBE = 1,
        CUBE_BIG = 2,
        BAR = 3,
        PILLAR = 4,
        RAISED_FLOOR = 5,
        DOOR = 6,
        GATE = 7,
        PLATE = 8,
        HANGING_OBJ = 9,
        UPLAND = 10,
        PITFALL = 11
    }

    public ObstructionType obstructionType = ObstructionType.UNKNOWN;

    [Header("TO START ANIMATION APPROACH PLAYER :")]
    public bool enable_distance_activator = false;
    public float distance_activate = 0;
    public GameObject activateObj = null;

    private GameSceneController gameSceneController = null;
    private PositioningOnSpline positioningOnSpline = null;
    private UnityEngine.Animation animation = null;
    private Boolean active = false;
    /// <summary>
    /// activateObj's local transform from Awake, restored by DeactivateObject.
    /// </summary>
    new private Vector3 savedPosision = default(Vector3);
    new private Vector3 savedScale = default(Vector3);
    new private Quaternion savedRotation = default(Quaternion);

    [Header("TO RESET TRANSFORM & ANIMATION PAST PLAYER :")]
    public bool resetAtDeactivate = true;

    void Awake()
    {
        type = TYPE.BLOCKER;

        Activate(true);

        gameSceneController = FindObjectOfType<GameSceneController>();
        positioningOnSpline = GetComponent<PositioningOnSpline>();

        if(null == positioningOnSpline)
        {
            positioningOnSpline = GetComponentInParent<PositioningOnSpline>();
        }

        active = false;

        if(null != activateObj)
        {
            animation = activateObj.GetComponent<UnityEngine.Animation>();

            if(null == animation)
            {
                animation = activateObj.GetComponentInChildren<UnityEngine.Animation>();
            }

            // Held at frame 0 and disabled, so nothing plays until ActivateObject.
            if(null != animation)
            {
                animation.Stop();
                animation.playAutomatically = false;
                animation.clip.SampleAnimation(activateObj, 0f);
                animation.enabled = false;
            }

            savedScale = activateObj.transform.localScale;
            savedPosision = activateObj.transform.localPosition;
            savedRotation = activateObj.transform.localRotation;
        }
    }

    /// <summary>
    /// Repeats the parent lookup and the frame-0 pose.
    /// </summary>
    void Start()
    {
        if(null == positioningOnSpline)
        {
            positioningOnSpline = GetComponentInParent<PositioningOnSpline>();
        }

        if(null != animation)
        {
            animation.clip.SampleAnimation(activateObj, 0f);
        }
    }

    void Update()
    {
        if(null != gameSceneController && gameSceneController.isInPlay && enable_distance_activator)
        {
            Player player = gameSceneController.player;

            if(null != positioningOnSpline)
            {
                // Spline distances are compared only when the player and the blocker share a
                // spline.
                if(player.spline == positioningOnSpline.spline)
                {
                    // The normalised position times the spline length gives a distance. For
                    // example, 0.25 on a 400-long spline is 100; a blocker at 130 gives offset 30,
                    // which activates when distance_activate exceeds 30.
                    float playerCurrentPos = player.GetClampedPos() * player.spline.Length;
                    float blockerCurrentPos = positioningOnSpline.GetCurrentPos();
                    float offset = blockerCurrentPos - playerCurrentPos;

                    // Flipped so that a positive offset still means the blocker lies ahead.
                    if(player.splineReverse)
                    {
                        offset = -offset;
                    }

                    // More than 10 units behind the player; DeactivateObject resets the transform
                    // only if resetAtDeactivate is true.
                    if(offset < -10 && active)
                    {
                        DeactivateObject();
                    }

                    if(!active && 0 < offset && offset < distance_activate)
                    {
                        ActivateObject();
                    }
                }
            }
            else
            {
                // In local space, the activation range is a negative z down to −distance_activate,
                // and a z beyond 10 counts as passed.
                Vector3 relativePlayer = transform.InverseTransformPoint(player.transform.position);

                if(active && resetAtDeactivate && relativePlayer.z > 10)
                {
                    DeactivateObject();
                }

                if(!active && 0 > relativePlayer.z && relativePlayer.z > -distance_activate)
                {
                    ActivateObject();
                }
            }
        }
    }

    void ActivateObject()
    {
        Debug.Log("ActivateObject name="+this.name);
        active = true;

        if(null != animation)
        {
            animation.enabled = true;
            // Rewinding first makes each activation play from the start.
            animation.Rewind();
            animation.Play();
        }
    }

    void DeactivateObject()
    {
        Debug.Log("DeactivateObject name="+this.name);
        active = false;

        if(resetAtDeactivate)
        {
            activateObj.transform.localScale = savedScale;
            activateObj.transform.localPosition = savedPosision;
            activateObj.transform.localRotation = savedRotation;

            if(null != animation)
            {
                animation.Rewind();
                animation.Stop();
                animation.clip.SampleAnimation(activateObj, 0f);
                animation.enabled = false;
            }
        }
    }
}
