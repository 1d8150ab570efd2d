using UnityEngine;

/// <summary>
/// The boss of the intro fight: on arrival it walks to its destination and waits there until the
/// story's boss fight lets it go (UnitStart).
/// </summary>
public class TutorialBoss : BaseEnemy
{
    public Transform moveDestination { get; set; }

    protected override void Start()
    {
        base.Start();
        if (moveDestination != null)
        {
            ForcePosition(moveDestination);
        }
    }
}
