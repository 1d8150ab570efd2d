/*
 * Moves the hero, with the Door layer allowed, to the first teleport position, then after 0.3
 * seconds plays the door effect and loads the scene.
 */
using Gameplay;
using System.Collections;
using UnityEngine;

public class CastleTeleport : ArenaTeleport {
    public ParticleSystem doorEffect;

    protected override void Start() {
    }

    protected override IEnumerator DoTeleport() {
        Hero.AllowLayer("Door", true);
        Hero.Unit.ForcePosition(teleportPositions[0]);

        yield return new WaitForSeconds(0.3f);

        doorEffect.Play(true);
        SceneLoader.LoadScene(sceneLoadName, true);
    }
}
