/*
 * Picks targets for its unit from the global BaseUnit and Pilon lists, filtered by
 * targetEnemyTypes. ClosestUnit caches its pick, along with the distance measured at that moment,
 * until CleanClosestUnit clears it or the setter replaces it. ClosestUnitDistance and the
 * conditions from CheckDistance read that stored distance. The range queries build a new list on
 * each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemiesCollector : MonoBehaviour
{
	/// <summary>
	/// Pilons take priority only over units that are farther away than this distance.
	/// </summary>
	private const float pilonIgnoreRange = 4;
	
	public UnitType[] targetEnemyTypes;
	
	private BaseUnit closestUnit;
	private float distanceToUnit;
	public BaseUnit ClosestUnit {
		get {
			if  (closestUnit != null)
				return closestUnit;
			
			// A pilon is chosen only when no other unit is accepted, or when the pilon is nearer
			// than the best unit and that unit is beyond pilonIgnoreRange. For example, a unit at
			// 6 with a pilon at 3 picks the pilon, while a unit at 3 with a pilon at 2 keeps the
			// unit.
			float closestPilonDistance = float.MaxValue;
			Pilon closestPilon = null;
			foreach (Pilon pilon in Pilon.allPilons)
			{
				if (!AcceptsUnit(pilon))
					continue;
	
				float dist = Vector3.Distance(transform.position, pilon.transform.position);
				if (dist < closestPilonDistance)
				{
					closestPilon = pilon;
					closestPilonDistance = dist;
				}
			}
			
			distanceToUnit = float.MaxValue;
			foreach(var unit in BaseUnit.all) 
			{
				if (unit is Pilon || !AcceptsUnit(unit))
					continue;
				
				float curDist = Vector3.Distance(transform.position, unit.transform.position);
	            if (curDist >= distanceToUnit)
					continue;

				distanceToUnit = curDist;
				closestUnit = unit;
	        }
			
			if (closestUnit == null)
			{
				if (closestPilon != null)
				{
					closestUnit = closestPilon;
					distanceToUnit = closestPilonDistance;
				}
				
				return closestUnit;
			}
			
			if (closestPilon != null &&
				closestPilonDistance < distanceToUnit &&
				distanceToUnit > pilonIgnoreRange)
			{
				closestUnit = closestPilon;
				distanceToUnit = closestPilonDistance;
			}
			
			return closestUnit;
		}
		
		// value must not be null, since its transform is read to store the distance.
		set {
			closestUnit = value;
			distanceToUnit = Vector3.Distance(transform.position, value.transform.position);
		}
	}
	
	public float ClosestUnitDistance {
		get {
			if (ClosestUnit == null)
				return float.MaxValue;
			
			return distanceToUnit;
		}
	}
	
	public void CleanClosestUnit()
	{
		closestUnit = null;
	}
	
	public FiniteStateMachineList.Condition CheckDistance(float distance)
	{
		// The distance is read each time the condition is checked, not when the condition is
		// built. The test is strict, so a distance exactly equal to the limit fails.
		return new FiniteStateMachineList.DelegateCondition(() => {
			return ClosestUnitDistance < distance;
		});
	}
	
	public List<BaseUnit> FindEnemiesInRange(float range)
	{
		return FindEnemiesInRangeFromPosition(transform.position, range);
	}
	
	public List<BaseUnit> FindEnemies(UnitType[] targetTypes = null)
	{
		List<BaseUnit> units = new List<BaseUnit>();
		foreach (var unit in BaseUnit.all) 
		{
			if (AcceptsUnit(unit, targetTypes))
				units.Add(unit);
		}
		
		return units;
	}
	
	public List<BaseUnit> FindEnemiesInRangeFromPosition(Vector3 position, float range, UnitType[] targetTypes = null)
	{
		List<BaseUnit> units = new List<BaseUnit>();
		foreach (var unit in BaseUnit.all) 
		{
			if (!AcceptsUnit(unit, targetTypes))
				continue;
			
			float curDist = Vector3.Distance(position, unit.transform.position);
	        // Units at exactly range are left out.
	        if (range <= curDist)
				continue;

			units.Add(unit);
        }
		
		return units;
	}
	
	public bool AcceptsUnit(BaseUnit unit, UnitType[] targetTypes = null)
	{
		// A null targetTypes falls back to this collector's own list.
		targetTypes = targetTypes ?? this.targetEnemyTypes;
		if (unit.gameObject == gameObject || unit.IsDead || !unit.gameObject.activeInHierarchy)
			return false;
		
		// Acultist units of a listed type count only while isActive. Unlisted ones fall through to
		// the type loop below and are rejected there as well.
		if (unit is AcultistEnemy || unit is AcultistSpearEnemy)
		{
			foreach (var type in targetTypes)
			{
				if (unit.type != type)
					continue;
				
				if (unit is AcultistEnemy)
					return ((AcultistEnemy)unit).isActive;
				
				if (unit is AcultistSpearEnemy)
					return ((AcultistSpearEnemy)unit).isActive;
			}
		}
		
		foreach (var type in targetTypes)
		{
			if (unit.type == type)
				return true;
		}
		
		return false;
	}
}
