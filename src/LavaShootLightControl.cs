/*
 * Animates one pooled lava light as a falling lump. SetValues launches it, and Update moves it
 * under gravity while it brightens. At ground height Update switches from start particles to death
 * particles and dims the light until a coroutine hides it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class LavaShootLightControl : MonoBehaviour 
{
	Vector3 velosity;
	float currIntensity;
	bool onoff;
	public List<ParticleSystem> StartParticles = new List<ParticleSystem>();
	public List<ParticleSystem> DeathParticles = new List<ParticleSystem>();
	
	void Start () 
	{
	}
	
	public void SetValues (Vector3 pos)
	{
		transform.position = pos;
		// An upward speed of 9 to 16 against gravity of 9.8 puts the apex about 0.9 to 1.6 s after
		// launch.
		velosity = new Vector3(UnityEngine.Random.Range(-3f, 3f), UnityEngine.Random.Range(9f, 16f), UnityEngine.Random.Range(-3f, 3f));
		light.intensity = 0;
		// Target brightness; Update adds 0.2 per frame until the light reaches it.
		currIntensity = UnityEngine.Random.Range(5.2f, 5.5f);
		onoff = true;
		// Death particles are stopped first, so a light reused from the pool does not keep
		// emitting from its previous landing.
		EffectAction(false, ref DeathParticles);
		EffectAction(true, ref StartParticles);
	}
	
	void Update () 
	{		
		// -1.25 is the ground height here; onoff stays false after landing, so the landing branch
		// runs once per launch.
		if (transform.position.y > -1.25f && onoff) //if the position is above the ground - change pos and increase  luminosity
		{
			transform.position += velosity * Time.deltaTime;
			velosity += new Vector3(0, -9.8f * Time.deltaTime, 0); // the lump falls with graviation
			if (light.intensity < currIntensity)
			{
				light.intensity += 0.2f;	
			}
		}
		else if(onoff) // if position is below the ground - reduce luminosity
		{
			onoff = false;
			// Snaps the light to the ground height, so the death particles start there.
			transform.position = new Vector3(transform.position.x, -1.25f, transform.position.z);
			EffectAction(true, ref DeathParticles);
			EffectAction(false, ref StartParticles);
		}
		
		if (!onoff)
		{
			if (light.intensity > 0)
			{
				light.intensity -= 0.3f;
			} 
			else // if luminosity is zero - set light falce after time
			{
				// The light is hidden 4 s after its intensity reaches zero.
				StartCoroutine(this.Deactivate());
			}
		}
	}
	
	IEnumerator Deactivate ()
	{
			yield return new WaitForSeconds(4f);
			gameObject.SetActive(false);
	}
	
	void EffectAction (bool enable, ref List<ParticleSystem> effects)
	{
		foreach(ParticleSystem effect in effects)
		{
			// Disabling only stops emission, so particles already alive finish; Play(true) also
			// starts child systems.
			effect.enableEmission = enable;
			if (enable)
			{
				effect.Play( true );
			}
		}
	}
}
