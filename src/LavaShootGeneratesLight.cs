/*
 * Pairs emitted lava particles with pooled dynamic lights. Start creates one inactive light per
 * possible particle. Update hands the next light in the ring to each particle born this frame,
 * passing the particle's position to LavaShootLightControl.SetValues.
 */
using UnityEngine;

public class LavaShootGeneratesLight : MonoBehaviour
{
	public GameObject dynLightPrefab;
	
	int MaxParticles;
	ParticleSystem.Particle[] particles;
	GameObject[] lights;
	int nextLight = 0;
	
	void Start ()
	{
		MaxParticles = particleSystem.maxParticles;
		particles = new ParticleSystem.Particle[MaxParticles];
		lights = new GameObject[MaxParticles];
		
		for(int i = 0; i < MaxParticles; i++)
		{
			lights[i] = (GameObject) Instantiate(dynLightPrefab);
			lights[i].SetActive(false);
			lights[i].name = "LavaLight" + i;
		}
	}
	

	void Update()
	{
		int N = particleSystem.GetParticles(particles);
        for(int i = 0; i < N; i++)
		{
			// A particle counts as new when its age, startLifetime minus the remaining lifetime,
			// is under one frame's time.
			if (particles[i].startLifetime - particles[i].lifetime < Time.deltaTime) // if a particle is just emitted
			{
				lights[nextLight].SetActive(true);
				lights[nextLight].GetComponent<LavaShootLightControl>().SetValues(particles[i].position);
				nextLight++;
				// The index wraps around: with 3 lights the order is 0, 1, 2, 0, so the oldest
				// light is reset even if it is still glowing.
				if (nextLight == MaxParticles) 
				{
					nextLight = 0;
				}
			}
        }	
	}
}
