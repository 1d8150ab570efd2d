/*
 * When an enemy leaves this trigger standing on Default-only navmesh, toggles the MobSpawn area
 * bit of its agent and signals its state machine.
 */
using UnityEngine;

public class SurvivalTrigger : MonoBehaviour
{
	void OnTriggerExit(Collider other)
	{
		BaseEnemy enemy = other.gameObject.GetComponent<BaseEnemy>();
		if (enemy == null)
		{
			// Not an enemy
			return;
		}

		UnityEngine.NavMeshAgent agent = enemy.GetComponent<UnityEngine.NavMeshAgent>();
		if (agent.walkableMask != 1)
		{
			UnityEngine.NavMeshHit navMeshHitInfo = new UnityEngine.NavMeshHit();
			if (enemy.navMeshAgent.enabled)
			{
				UnityEngine.NavMesh.SamplePosition(enemy.transform.position, out navMeshHitInfo, 1.0f, enemy.navMeshAgent.walkableMask);
			}
			int defaultBitNumber = UnityEngine.NavMesh.GetNavMeshLayerFromName("Default");
			// With the agent disabled, the hit keeps its zero mask, which no shifted bit equals,
			// so nothing changes.
			if (navMeshHitInfo.mask == (1 << defaultBitNumber))
			{
				// static mask
				int mobSpawnBitNumber = UnityEngine.NavMesh.GetNavMeshLayerFromName("MobSpawn");
				agent.walkableMask ^= (1 << (mobSpawnBitNumber & 31));
				enemy.stateMachine.PushEvent("OnExitFromMobMesh");
			}
		}
	}
}
