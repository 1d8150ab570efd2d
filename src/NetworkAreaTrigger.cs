using UnityEngine;

/// <summary>
/// The trigger around a raid boss's lair. It counts the players standing inside it (the local hero
/// and the other players' heroes); the boss wakes once every player of the room is in, and then
/// switches the trigger off.
/// </summary>
public class NetworkAreaTrigger : MonoBehaviour
{
    public static int PlayersInArea;
    public static Collider colliderTrigger;

    void Awake()
    {
        PlayersInArea = 0;
        colliderTrigger = collider;
    }

    void OnTriggerEnter(Collider other)
    {
        if (IsPlayer(other))
        {
            PlayersInArea++;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (IsPlayer(other))
        {
            PlayersInArea--;
        }
    }

    private static bool IsPlayer(Collider other)
    {
        BaseUnit unit = other.GetComponent<BaseUnit>();
        return unit != null && (Hero.Is(unit) || unit.type == UnitType.NetworkHero);
    }
}
