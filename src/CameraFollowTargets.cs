using UnityEngine;

/// <summary>
/// Keeps the camera on its target at an offset scaled by a distance factor: 1.3 is the normal
/// distance, lower factors move it closer. Changes of target and distance are eased unless asked to
/// happen immediately; a shake jitters the position for a while.
/// </summary>
public class CameraFollowTargets : MonoBehaviour
{
    private const float normalDistance = 1.3f;
    private const float closeDistance = 0.9f;

    public Transform target;
    /// <summary>The camera's position relative to the target at distance factor 1.</summary>
    public Vector3 offset = new Vector3(0f, 8f, -6f);
    public float followSpeed = 5f;

    private float distance = normalDistance;
    private float wantedDistance = normalDistance;
    private float shakeAmount;
    private float shakeEndTime;

    public void SetTarget(Transform newTarget, bool immediately)
    {
        target = newTarget;
        MoveCameraToTarget(immediately);
    }

    public void MoveCameraToTarget(bool immediately)
    {
        if (immediately && target != null)
        {
            distance = wantedDistance;
            transform.position = target.position + offset * distance;
        }
    }

    public void MoveCameraToDistance(float newDistance, bool immediately)
    {
        wantedDistance = newDistance;
        if (immediately)
        {
            distance = newDistance;
        }
    }

    public void MoveCameraToNormalDistance(bool immediately = false)
    {
        MoveCameraToDistance(normalDistance, immediately);
    }

    public void MoveCameraToCloseDistance(bool immediately)
    {
        MoveCameraToDistance(closeDistance, immediately);
    }

    public void ShakeCamera(float amount, float time)
    {
        shakeAmount = amount;
        shakeEndTime = Time.time + time;
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        float t = followSpeed * Time.deltaTime;
        distance = Mathf.Lerp(distance, wantedDistance, t);
        Vector3 position = Vector3.Lerp(transform.position, target.position + offset * distance, t);
        if (Time.time < shakeEndTime)
        {
            position += new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0f);
        }
        transform.position = position;
    }
}
