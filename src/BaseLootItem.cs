using UnityEngine;

/// <summary>
/// Loot lying on the ground. Its trigger opens once the throw has landed (throwTime seconds after it
/// appears), and the main hero picks it up by walking into it.
/// </summary>
public class BaseLootItem : MonoBehaviour
{
    public Animation anim;
    public Collider triggerCollider;
    public float throwTime;

    public virtual void Awake()
    {
        triggerCollider.enabled = false;
    }

    public virtual void Start()
    {
        Invoke("Trigger", throwTime);
    }

    protected void Trigger()
    {
        triggerCollider.enabled = true;
    }

    public virtual void PickUpLoot()
    {
        triggerCollider.enabled = false;
        anim.gameObject.SetActive(false);
        Destroy(gameObject, 1f);
    }

    void OnTriggerEnter(Collider other)
    {
        if (triggerCollider.enabled && other.GetComponent<Hero>() != null)
        {
            PickUpLoot();
        }
    }
}
