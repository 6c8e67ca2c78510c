/*
 * Hit-tests a screen ray against a flat shape on this object, using only the ray origin's x and y.
 * The shape is an axis-aligned box, a box turned with the transform, or a circle. Awake copies the
 * inspector base size and radius into working values, which SetScale later multiplies. For the
 * rotated box, the inverse rotation is cached and rebuilt only when the transform's rotation
 * changes.
 */
using UnityEngine;

public class CTouchCollider : MonoBehaviour {
  public bool m_Touchable = false;
  public ETouchColliderType m_Type;

  public Vector2 m_BaseSize;
  public float   m_BaseRadius;

  private Vector2 m_Size;

  private float m_RadiusSqr;

  private Quaternion m_LastOrientation;
  private Matrix4x4  m_InverseTRS;

  void Awake() {
    m_Size      = m_BaseSize;

    // The radius is kept squared so the circle test can compare squared distance without a square
    // root.
    m_RadiusSqr = m_BaseRadius * m_BaseRadius;
  }

  private void UpdateOrientation() {
    if ( m_Type == ETouchColliderType.OBB && 
         m_LastOrientation != transform.rotation ) {
      m_LastOrientation = transform.rotation;

      // Only rotation is inverted here; IsTouched subtracts the position before applying this
      // matrix.
      m_InverseTRS = Matrix4x4.TRS( Vector3.zero, Quaternion.Inverse(transform.rotation), Vector3.one);
    }
  }

  void OnDrawGizmosSelected() {
    Gizmos.color = Color.yellow;
    if ( m_Type == ETouchColliderType.CIRCLE ) {
      //circle
      Vector3 last = transform.position + m_BaseRadius * new Vector3( Mathf.Cos( 0.0f ), Mathf.Sin( 0.0f ), 0.0f );
      Vector3 cur;
      // 33 points give 32 segments of pi/16, which close the circle. The gizmo shows base values,
      // not the SetScale result.
      for ( int i = 0; i <= 32; ++i ) {
        float angle = (Mathf.PI / 16.0f) * i;
        cur = transform.position + m_BaseRadius * new Vector3( Mathf.Cos( angle ), Mathf.Sin( angle ), 0.0f );
        Gizmos.DrawLine( last, cur );
        last = cur;
      }
    }
    else {
      //box
      Matrix4x4 m = Matrix4x4.TRS( Vector3.zero, transform.rotation, Vector3.one);
      Vector3 rt = transform.position + m.MultiplyPoint( 0.5f * new Vector3(  m_BaseSize.x,  m_BaseSize.y, 0.0f) );
      Vector3 rb = transform.position + m.MultiplyPoint( 0.5f * new Vector3(  m_BaseSize.x, -m_BaseSize.y, 0.0f) );
      Vector3 lb = transform.position + m.MultiplyPoint( 0.5f * new Vector3( -m_BaseSize.x, -m_BaseSize.y, 0.0f) );
      Vector3 lt = transform.position + m.MultiplyPoint( 0.5f * new Vector3( -m_BaseSize.x,  m_BaseSize.y, 0.0f) );

      Gizmos.DrawLine(rt, rb);
      Gizmos.DrawLine(rb, lb);
      Gizmos.DrawLine(lb, lt);
      Gizmos.DrawLine(lt, rt);
    }
  }

  public bool IsTouched(Ray ray) {
    UpdateOrientation();

    // Inactive or untouchable objects never report a hit, whatever the shape.
    if (!m_Touchable || !gameObject.active) {
      return false;                    
    }
    switch (m_Type) {
    case ETouchColliderType.AABB:
      // Ignores the transform's rotation, and points on the edges count as inside.
      return  transform.position.x - m_Size.x * 0.5f <= ray.origin.x &&
              transform.position.x + m_Size.x * 0.5f >= ray.origin.x &&
              transform.position.y - m_Size.y * 0.5f <= ray.origin.y &&
              transform.position.y + m_Size.y * 0.5f >= ray.origin.y;
    case ETouchColliderType.OBB:
      Vector3 sub = ray.origin - transform.position;
      // Depth is dropped so only the offset in the x-y plane is rotated into local space.
      sub.z = 0.0f;
      Vector3 local = m_InverseTRS.MultiplyPoint( sub );
      return  -m_Size.x * 0.5f <= local.x &&
               m_Size.x * 0.5f >= local.x &&
              -m_Size.y * 0.5f <= local.y &&
               m_Size.y * 0.5f >= local.y;
    case ETouchColliderType.CIRCLE:
      // Converting to Vector2 drops z, so the distance is measured in the x-y plane.
      Vector2 sub2 = ray.origin - transform.position;
      return sub2.sqrMagnitude <= m_RadiusSqr;
    }
    return false;
  }

  public void SetScale(float x, float y) {
    m_Size      = new Vector2(m_BaseSize.x * x, m_BaseSize.y * y);
    // The radius scales by the mean of the two factors: base 10 with x 1 and y 2 gives 15, stored
    // as 225.
    m_RadiusSqr = m_BaseRadius * 0.5f * (x + y);
    m_RadiusSqr = m_RadiusSqr * m_RadiusSqr;
  }
}
