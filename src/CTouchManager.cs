/*
 * Finds the first listed touch collider hit by a ray, and tells whether a given object is
 * touchable.
 */
using UnityEngine;
using System.Collections.Generic;

public class CTouchManager : MonoBehaviour {
  public List<CTouchCollider> m_Colliders;

  public bool Raycast(Ray ray, out GameObject touchedGameobject) {

    // List order decides which collider wins when several overlap.
    foreach (CTouchCollider collider in m_Colliders) {
      if (collider.IsTouched(ray)) {
        touchedGameobject = collider.gameObject;
        return true;
      }
    }
    touchedGameobject = null;
    return false;
  }

  public bool IsTouchable(GameObject go) {
    if (!go.active) {
      return false;
    }
    
    foreach (CTouchCollider collider in m_Colliders) {
      if (collider.gameObject == go) {
        // Only the first collider in the list attached to that object is consulted.
        return collider.m_Touchable;
      }
    }
    return false;
  }
}
