using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The arrow at the hero's feet that shows the way: through the scene's navigation points, in
/// order, then to the target. Each place the hero comes within stoppingDistance of is reported to
/// onTargetAchieve.
/// </summary>
public class PathShower : MonoBehaviour
{
    public delegate void OnTargetAchieve(GameObject target);

    public static PathShower Instance;

    public GameObject arrow;
    public List<Transform> navigationPoints = new List<Transform>();
    public float stoppingDistance = 2f;
    public OnTargetAchieve onTargetAchieve;

    private Transform target;

    public static Transform Target
    {
        set { Instance.target = value; }
    }

    public static void ShowArrow()
    {
        Instance.arrow.SetActive(true);
    }

    /// <summary>Does nothing in a scene without a path shower.</summary>
    public static void HideArrow()
    {
        if (Instance != null)
        {
            Instance.arrow.SetActive(false);
        }
    }

    void Awake()
    {
        Instance = this;
        arrow.SetActive(false);
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Update()
    {
        Transform place = navigationPoints.Count > 0 ? navigationPoints[0] : target;
        if (place == null || Hero.instance == null)
        {
            return;
        }

        Vector3 heroPosition = Hero.Position;
        arrow.transform.position = heroPosition;
        arrow.transform.LookAt(new Vector3(place.position.x, heroPosition.y, place.position.z));
        if (Vector3.Distance(heroPosition, place.position) > stoppingDistance)
        {
            return;
        }

        if (navigationPoints.Count > 0)
        {
            navigationPoints.RemoveAt(0);
        }
        else
        {
            target = null;
        }
        if (onTargetAchieve != null)
        {
            onTargetAchieve(place.gameObject);
        }
    }
}
