using UnityEngine;

/// <summary>
/// A bolt that homes in on its target, following it wherever it goes, and hits it on arrival.
/// </summary>
public class ArchmageTargetBullet : Bullet
{
    private bool flying;

    public override void Shoot(BaseUnit shooter, bool autoAim, BaseUnit target)
    {
        _shooter = shooter;
        _target = target;
        transform.parent = ArrowParent;
        PlayEffects();
        flying = true;
    }

    void Update()
    {
        if (!flying)
        {
            return;
        }
        if (_target == null)
        {
            flying = false;
            Missed();
            return;
        }

        Vector3 aim = _target.transform.position + new Vector3(0, _target.navMeshAgent.height / 2, 0);
        transform.position = Vector3.MoveTowards(transform.position, aim, speed * Time.deltaTime);
        if (transform.position == aim)
        {
            flying = false;
            UnitHit();
        }
    }
}
