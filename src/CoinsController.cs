/*
 * When the hero picks up a coin pile, grants amount gold, plays particles and a sound, and shows a
 * gold label over the hero.
 */
using UnityEngine;

public class CoinsController : BaseLootItem
{
    public ParticleSystem pickUpParticles;
    public ParticleSystem shineEffect;
    public int amount = 5;

    public override void Awake()
    {
        base.Awake();
        // The throw ends 0.3 s before the clip does; a 1.0 s clip gives a throwTime of 0.7 s.
        throwTime = anim.clip.length - 0.3f;
    }

    public override void PickUpLoot()
    {
        // The trigger is disabled first so that the pile cannot be collected again during the 1 s
        // before it is destroyed.
        triggerCollider.enabled = false;
        anim.gameObject.SetActive(false);
        pickUpParticles.Play();
        shineEffect.enableEmission = false;
        Destroy(gameObject, 1f);

        GetComponent<SoundEffects>().OnSoundEvent("PickUpCoins");

        // The label is parented to the HUD root, not the coin, so it still lasts 2 s after the
        // coin is destroyed at 1 s.
        GameObject go = NGUITools.AddChild(HUDRoot.instance.gameObject, Resources.Load("HUDText", typeof(GameObject)) as GameObject);

        go.GetComponent<HUDText>().Add(Language.GetFormatted("Hero:Labels.Gold", amount), Color.white, 0);
        
        BaseGameManager.current.LootGold(amount);

        UIFollowTarget ft = go.AddComponent<UIFollowTarget>();
        ft.position = Hero.Position + new Vector3(0, 1, 0);
        ft.layer = Hero.Unit.gameObject.layer;

        Destroy(go, 2f);
    }
}
