/*
 * Moves an arrow in a straight, level line for 3 seconds over speed × 3 units, calling "Missed" at
 * the end, and reports a hit with the target stored at Shoot.
 */
using UnityEngine;

public class ArcherBullet : Bullet
{
    public override void Shoot(BaseUnit shooter, bool autoAim, BaseUnit target)
    {
        _shooter = shooter;
        _target = target;
        transform.parent = ArrowParent;

        bulletCollider.enabled = true;

        float distance = speed * 3.0f;

        // bound end position by Y axis
        Vector3 endPos = transform.forward * distance;
        // Zeroing the height keeps a tilted arrow at its spawn height instead of flying into the
        // ground or upward.
        endPos.y = 0;

        iTween.MoveBy(gameObject, iTween.Hash("amount", endPos, "time", 3.0f, "easetype", iTween.EaseType.linear, "space", Space.World, "oncomplete", "Missed"));

        PlayEffects();
    }

    protected override void UnitHit()
    {
        if (onArrowHit != null)
        {
            onArrowHit(_target, this);
        }
    }
}
