/*
 * Cycles through tagged targets found by a sweep, nearest first, and moves a HUD marker to the
 * chosen one. Activate shows the marker only if something is in range. Update refreshes the list
 * while active, and each LockOnTarget call returns the next target, wrapping around.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LockOn : MonoBehaviour
{

	public string TagToActivateOn = "Enemy";
	public CollisionData SphereCast;
	public HUDScreenPosition LockOnMarker;
	private List<GameObject> _enemies;
	private int _lockedOnIndex;
	private bool _isActive;

	private void Start()
	{
		LockOnMarker.gameObject.SetActive(false);
	}

	public void Activate()
	{
		_enemies = SphereCast.GetGameObjectsWithTagInOrderDepth(TagToActivateOn).ToList();

		if (!_enemies.Any())
		{
			Debug.Log("No enemies to lock on to!");
			return;
		}
		LockOnMarker.gameObject.SetActive(true);
		_isActive = true;
	}

	private void Update()
	{
		if (!_isActive) return;

		_enemies = SphereCast.GetGameObjectsWithTagInOrderDepth(TagToActivateOn).ToList();
	}

	public Transform LockOnTarget()
	{
		// Returns null when inactive or when the refreshed list is empty.
		if(!_isActive || !_enemies.Any()) return null;

		CheckIndex();

		var target = _enemies[_lockedOnIndex];
		var hudpoint = target.GetComponent<HudPoint>();
		// Falls back to the target's own transform when it has no HudPoint.
		var hudpointtransform = hudpoint != null ? hudpoint.HUDpoint : target.transform;
		LockOnMarker.SetTargetTween(LockOnMarker.Target, hudpointtransform);
		// The index advances after use and is wrapped on the next call, so with three targets the
		// calls return 0, 1, 2, 0. Because the list is refreshed each frame, the same index can
		// name a different object.
		_lockedOnIndex++;

		return target.transform;
	}

	public void Deactivate()
	{
		_isActive = false;
		// Resetting the index makes the next activation start from the nearest target.
		_lockedOnIndex = 0;
		LockOnMarker.gameObject.SetActive(false);
	}


	private void CheckIndex()
	{
		_lockedOnIndex = _lockedOnIndex % _enemies.Count();
	}
}
