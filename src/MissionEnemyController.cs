/*
 * Sets one enemy entry's level text and avatar sprite, named after the enemy type; a missing
 * sprite is logged but the name is still assigned.
 */
using UnityEngine;

public class MissionEnemyController : MonoBehaviour 
{
	public UISprite avatar;
	public UILabel levelLabel;
	
	public void Init(MissionDetails details, MissionDetails.EnemyDetails enemy)
	{
		levelLabel.text = Language.GetFormatted("Screens:MissionDetails.EnemyLevel", details.GetLevel(enemy.type));
		if (avatar.atlas.GetSprite(enemy.type.ToString()) == null)
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "No enemy sprite: {0}.", enemy.type);
		avatar.spriteName = enemy.type.ToString();
	}
}
