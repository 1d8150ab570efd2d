/*
 * Flies a projectile with iTween in one of three ways: auto-aimed at a unit, straight ahead along
 * the shooter's facing, or toward a DestructableObject. A flight ends in one of two ways. Either
 * iTween's "oncomplete" calls UnitHit or Missed by method name, or, when the collider is enabled,
 * OnTriggerEnter resolves a collision first. Shoot fills _shooter, _target and
 * isDestructableObjShoot, which the hit callbacks read later. Child particle systems are gathered
 * in Awake and then played, stopped or emitted as a group, and every fired bullet is reparented
 * under one shared "Arrows Parent" object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bullet : MonoBehaviour
{
    /// <summary>
    /// Colliders on this layer count as destructable objects and are never treated as unit targets;
    /// colliders on any other layer may be units.
    /// </summary>
    private const int DestructableLayer = 13;

    public Collider bulletCollider;
    public float speed;
    public bool effectPlayOnStart;
    public OnArrowHit onArrowHit;

    public delegate void OnArrowHit(BaseUnit target, Bullet bullet);

    protected List<ParticleSystem> arrowEffects = new List<ParticleSystem>();
    protected BaseUnit _shooter;
    protected BaseUnit _target;
    private bool isDestructableObjShoot;
    
    /// <summary>
    /// Shared by all bullets and created lazily. Unity's null comparison treats a destroyed object
    /// as null, so the parent is recreated if it has been destroyed.
    /// </summary>
    private static GameObject arrowsParent = null;
    public static Transform ArrowParent
    {
        get
        {
            if (arrowsParent == null)
                arrowsParent = new GameObject("Arrows Parent");

            return arrowsParent.transform;
        }
    }

    protected virtual void Awake()
    {
        arrowEffects.AddRange(GetComponentsInChildren<ParticleSystem>());
    }

    /// <summary>
    /// Stores shooter and target for UnitHit and OnTriggerEnter. Auto-aim needs a non-null target;
    /// without one, the straight-line branch is used even when autoAim is true.
    /// </summary>
    public virtual void Shoot(BaseUnit shooter, bool autoAim, BaseUnit target)
    {
        _shooter = shooter;
        _target = target;

        transform.parent = ArrowParent;
        
        // When effectPlayOnStart is set, PlayEffects is skipped here.
        if (!effectPlayOnStart)
            PlayEffects();

        if (autoAim && target != null)
        {
            // Aims at the target's position raised by half its NavMeshAgent height, and finishes
            // through UnitHit, so an auto-aimed shot always reports a hit when it arrives.
            transform.rotation = Quaternion.LookRotation(target.transform.position - shooter.transform.position);
            iTween.MoveTo(gameObject,
            iTween.Hash("position", target.transform.position + new Vector3(0, target.navMeshAgent.height/2, 0),
                        "speed", speed,
                        "orienttopath", true,
                        "easetype", iTween.EaseType.linear,
                        "space", Space.World,
                        "oncomplete", "UnitHit"));
        }
        else
        {            
            bulletCollider.enabled = true;
            // Distance and the 5 second tween keep the real speed equal to speed: for example,
            // speed 10 gives 50 units in 5 s. Only a trigger contact counts as a hit; otherwise
            // Missed destroys the bullet.
            var distance = speed * 5;
            
            transform.rotation = Quaternion.LookRotation(shooter.transform.forward, shooter.transform.up);
            iTween.MoveTo(gameObject,
            iTween.Hash("position", shooter.transform.forward*distance + shooter.transform.position,
                        "lookahead", 1,
                        "time", 5f,
                        "easetype", iTween.EaseType.linear,
                        "space", Space.World,
                        "oncomplete", "Missed"));
        }    
    }

    /// <summary>
    /// The bullet is aimed before the tween is built, so transform.forward here points at the
    /// object and the end point lies one unit past its centre, raised by half the obstacle height.
    /// Only OnTriggerEnter crashes the object; reaching the end point calls Missed.
    /// </summary>
    public void Shoot(BaseUnit shooter, DestructableObject destrObject)
    {
        _shooter = shooter;
        transform.parent = ArrowParent;
        PlayEffects();
        isDestructableObjShoot = true;

        bulletCollider.enabled = true;
        transform.rotation = Quaternion.LookRotation(destrObject.transform.position - shooter.transform.position);
        iTween.MoveTo(gameObject,
        iTween.Hash("position", destrObject.transform.position + transform.forward + new Vector3(0, destrObject.navMeshObstacle.height/2, 0),
                    "speed", speed,
                    "orienttopath", true,
                    "easetype", iTween.EaseType.linear,
                    "space", Space.World,
                    "oncomplete", "Missed"));
    }

    /// <summary>
    /// Emits the given number of particles from each collected particle system at once.
    /// </summary>
    public void EmitEffect(int parts)
    {
        if (arrowEffects.Count > 0)
        {
            foreach (var effect in arrowEffects)
            {
                effect.Emit(parts);
            }
        }
    }

    protected virtual void Missed()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Effects stop before the callback runs. The callback fires only when both a target and a
    /// handler are set. The tween is stopped before destruction so it does not keep driving a dying
    /// object.
    /// </summary>
    protected virtual void UnitHit()
    {
        StopEffects();

        if (_target != null && onArrowHit != null)
            onArrowHit(_target, this);

        iTween.Stop(gameObject);
        Destroy(gameObject);
    }

    /// <summary>
    /// In destructable mode, only the destructable layer matters and every other collider is
    /// ignored. Otherwise the destructable layer is skipped, and a hit needs a BaseUnit that is not
    /// the shooter and that the shooter's enemiesCollector accepts.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (isDestructableObjShoot)
        {
            if (other.gameObject.layer == DestructableLayer)
            {
                other.GetComponent<DestructableObject>().CrashObject();
                iTween.Stop(gameObject);
                Destroy(gameObject);
            }
            return;
        }

        if (other.gameObject.layer != DestructableLayer)
        {
            BaseUnit target = other.GetComponent<BaseUnit>();

            if (target != null && target != _shooter && _shooter.enemiesCollector.AcceptsUnit(target))
            {
                _target = target;
                UnitHit();
            }
        }
    }

    protected virtual void PlayEffects()
    {
        if (arrowEffects.Count > 0)
        {
            foreach (var effect in arrowEffects)
            {
                effect.Play();
            }
        }
    }

    protected virtual void StopEffects()
    {
        if (arrowEffects.Count > 0)
        {
            foreach (var effect in arrowEffects)
            {
                effect.Stop();
            }
        }
    }

    /// <summary>
    /// Turns off emission and the collider so nothing new spawns or hits, then destroys the object
    /// after delay seconds.
    /// </summary>
    protected virtual void DestroyWithDelay(float delay)
    {
        foreach (var effect in arrowEffects)
            effect.enableEmission = false;

        bulletCollider.enabled = false;
        
        Destroy(gameObject, delay);
    }
}
