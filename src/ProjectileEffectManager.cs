/*
 * Spawns hit effects for two notifications. An archer's third attack places a shoot effect and a
 * mass effect at the target position; a nova hit places a shoot effect on the enemy. Observers are
 * added in Start and removed in OnDestroy.
 */
using UnityEngine;

public class ProjectileEffectManager : MonoBehaviour {
	public GameObject shootEffectPrefab;
	public GameObject shootMassEffectPrefab;
	GameObject _shootEffect;
	GameObject _shootMassEffect;
	
	// Use this for initialization
	void Start ()
	{
		DelegateNotificationCenter.DefaultCenter.AddObserver(OnNovaDamageEffect, "OnNovaDamageEffect");
		DelegateNotificationCenter.DefaultCenter.AddObserver(OnArcherThirdAttack, "OnArcherThirdAttack");
	}
	
	void OnDestroy ()
	{
		DelegateNotificationCenter.DefaultCenter.RemoveObserver("OnNovaDamageEffect", OnNovaDamageEffect);
		DelegateNotificationCenter.DefaultCenter.RemoveObserver("OnArcherThirdAttack", OnArcherThirdAttack);
	}
	
	public void OnArcherThirdAttack (NotificationCenter.Notification notification)
	{
		Vector3 destPos = (Vector3)notification.data["destPosition"];
		// The height is overwritten: the shoot effect goes at 0.4 and the mass effect at 0.2,
		// whatever y the notification sent.
		destPos.y = 0.4f;
		// Not parented, so it stays at the target spot.
		Instantiate(shootEffectPrefab, destPos, Quaternion.identity);
		
		destPos.y = 0.2f;
		Instantiate(shootMassEffectPrefab, destPos, Quaternion.identity);
	}
	
	public void OnNovaDamageEffect (NotificationCenter.Notification notification)
	{
		GameObject enemy = (GameObject) notification.data["enemy"];
		GameObject effect = Instantiate(shootEffectPrefab, 
			enemy.transform.position + new Vector3(0f, 0.5f, 0f), 
			Quaternion.identity) as GameObject;
		// Placed 0.5 above the enemy's pivot and parented to it, so it follows the enemy.
		effect.transform.parent = enemy.transform;
		
	}
}
