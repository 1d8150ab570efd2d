/*
 * After the base setup, tints the run-dust particles according to the loaded level's name.
 */
using UnityEngine;

public class RunDustEffect : ParticleAnimationEffect {

    protected override void Start () 
	{	
		base.Start();
		
		string levelName = Application.loadedLevelName;
		
		// The exact name is tested before the "Winter" substring check, so this level gets its own
		// tint and also retints the hero's "OnlyLight" child light.
		if (levelName.Equals("LevelWinter6"))
		{	
			particleEffect.startColor = new Color(0.52156866f, 0.4862745f, 0.6392157f, 0.38431373f);
			
			if (Hero.instance != null)
			{
				GameObject go = Hero.instance.transform.FindChild("OnlyLight").gameObject;
				Light light = go.GetComponent<Light>();
				light.color = new Color(1f, 0.89411765f, 0.78431374f, 1f);
				light.intensity = 0.8f;
			}
		}
		else
			if (levelName.Contains("Desert"))
			{
				particleEffect.startColor = new Color(1f, 0.8117647f, 0.42745098f, 0.57254905f);
			}
			else 
				if (levelName.Contains("Winter"))
						{
							particleEffect.startColor = new Color(0.7764706f, 0.8f, 0.8666667f, 1f);
						}
				else
					if (levelName.Contains("Castle") || levelName.Contains("SyncArena"))
					{
						// Dust is switched off in castle and arena levels.
						particleEffect.gameObject.SetActive(false);
					}
					else
					{
						// Every other level gets this default tint.
						particleEffect.startColor = new Color(0.28627452f, 0.17254902f, 0.015686275f, 0.6862745f);
					}
	}
    
}
