using UnityEngine;

/// <summary>
/// Drags the map: while the finger is down the camera moves against the finger's movement, so the
/// ground follows the finger. Switched off while a popup covers the map.
/// </summary>
public class FollowFinger : MonoBehaviour
{
    /// <summary>World units the camera moves for one pixel of finger movement.</summary>
    public float speed = 0.02f;

    private Vector3 lastPosition;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            lastPosition = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            Vector3 delta = Input.mousePosition - lastPosition;
            transform.position -= new Vector3(delta.x, 0f, delta.y) * speed;
            lastPosition = Input.mousePosition;
        }
    }
}
