/*
 * Forwards this object's trigger and collision messages to UnityEvents set in the inspector, so
 * other components can react without their own script on the collider. RequireComponent makes
 * Unity add a Collider alongside it.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent (typeof(Collider))]
public class ColliderEventHandler : MonoBehaviour
{
  /// <summary>
  /// Concrete non-generic Serializable subclasses let Unity serialize these events and show them in
  /// the inspector.
  /// </summary>
  [System.Serializable]
  public class TriggerEvent : UnityEvent<Collider> {}

  [System.Serializable]
  public class CollisonEvent : UnityEvent<Collision> {}

  public TriggerEvent onTriggerEnter;
  public TriggerEvent onTriggerExit;
  public TriggerEvent onTriggerStay;

  public CollisonEvent onCollisionEnter;
  public CollisonEvent onCollisionExit;
  public CollisonEvent onCollisionStay;

  void OnTriggerEnter(Collider other) {
    if (onTriggerEnter != null)
      onTriggerEnter.Invoke(other);
  }

  void OnTriggerExit(Collider other) {
    if (onTriggerExit != null)
      onTriggerExit.Invoke(other);
  }

  void OnTriggerStay(Collider other) {
    if (onTriggerStay != null)
      onTriggerStay.Invoke(other);
  }

  void OnCollisionEnter(Collision collisionInfo) {
    if (onCollisionEnter != null)
      onCollisionEnter.Invoke(collisionInfo);
  }

  void OnCollisionExit(Collision collisionInfo) {
    if (onCollisionExit != null)
      onCollisionExit.Invoke(collisionInfo);
  }

  void OnCollisionStay(Collision collisionInfo) {
    if (onCollisionStay != null)
      onCollisionStay.Invoke(collisionInfo);
  }
}
