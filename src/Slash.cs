/*
 * A melee skill that damages each tagged RPGCharacter in a sweep, passing the direction from the
 * attacker to the target. It then spawns the next slash effect prefab in turn.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Slash : RPGSkill 
{
	public CollisionData SphereCast;
	public string AffectedTag = "Enemy";
	public CharacterMotor CharMotor;
	public List<GameObject> SlashPrefabs;
	int _effectIndex;
	
	public override void Activate()
	{
		foreach(var target in 
			SphereCast.GetGameObjectsWithTag(AffectedTag).Select(o => o.GetComponent<RPGCharacter>()).Where(rc => rc != null))
		{
			target.Health.TakeDamage(Damage, target.transform.position - transform.position);
		}

		SpawnEffect();
		_effectIndex++;
		// Cycles through the prefabs, so with three of them the order is 0, 1, 2, 0.
		_effectIndex = _effectIndex % SlashPrefabs.Count;
	}

	public override void Deactivate()
	{
	}

	private void SpawnEffect()
	{
		// The effect is rotated -90 degrees about y from this object's facing.
		Instantiate(SlashPrefabs[_effectIndex], transform.position, Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(0,-90,0)));
	}

	private void Update()
	{
	}
}
