using UnityEngine;

/// <summary>
/// Whether a point on the ground lies inside an attack's area: the footprint of the area's box
/// collider, whatever its height.
/// </summary>
public static class DragonAttackTrigger
{
    public static bool IsInside(Collider area, Vector3 point)
    {
        BoxCollider box = area as BoxCollider;
        if (box == null)
        {
            return false;
        }

        Vector3 local = box.transform.InverseTransformPoint(point) - box.center;
        return Mathf.Abs(local.x) <= box.size.x / 2 && Mathf.Abs(local.z) <= box.size.z / 2;
    }
}
