/*
 * When the hero picks up a bag, plays a sound, reports a silver or normal bag loot to the game
 * manager and fades out the bag's visuals. Half a second later it shows a floating label above the
 * hero, and the bag object is destroyed 4.8 seconds after pickup.
 */
using UnityEngine;

public class BagController : BaseLootItem
{
    public 	bool isSilverBag;
    public 	SoundEffects 	soundEffects;
    public	GameObject		mesh;
    public	ParticleSystem  pickUpParticles;
    public 	ParticleSystem	shineEffect;
    public 	ParticleSystem	sparkEffect1;
    public 	ParticleSystem	sparkEffect2;

    public override void PickUpLoot()
    {
        // play sound
        soundEffects.OnSoundEvent("PickUpBag");

        if(isSilverBag) 
            BaseGameManager.current.LootSilverBag();
        else            
            BaseGameManager.current.LootBag();

        pickUpParticles.Play();

        // detach sparks
        sparkEffect1.transform.parent = transform;
        sparkEffect2.transform.parent = transform;

        mesh.SetActive(false);
        shineEffect.enableEmission = false;
        sparkEffect1.enableEmission = false;
        sparkEffect2.enableEmission = false;

        // BasePickUpLoot runs by name 0.5 s after pickup. The destroy delay of 4.8 s is longer, so
        // the label is always shown before the bag goes away.
        Invoke("BasePickUpLoot", 0.5f);

        Destroy(gameObject, 4.8f);
    }

    private void BasePickUpLoot()
    {
        // The label is added under the HUD root rather than the bag, so it can outlive the bag; it
        // stands 1 unit above the hero, uses the hero's layer and is removed after 2 s.
        GameObject go = NGUITools.AddChild(HUDRoot.instance.gameObject, Resources.Load("HUDText", typeof(GameObject)) as GameObject);

        go.GetComponent<HUDText>().Add(Language.Get(isSilverBag ? "Hero:Labels.SilverBag" : "Hero:Labels.Bag"), Color.white, 0);
        UIFollowTarget ft = go.AddComponent<UIFollowTarget>();
        ft.position = Hero.Position + new Vector3(0, 1, 0);
        ft.layer = Hero.Unit.gameObject.layer;

        Destroy(go, 2f);
    }

    public override void Start()
    {
        base.Start();
        anim.Play();
    }
}
