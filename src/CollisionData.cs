/*
 * Sphere-casts a sweep from this object and answers queries about what it hit, filtered by tag, by
 * name and by a forward cone, and optionally ordered nearest first. The cast runs on the first
 * query in a frame and its hits are cached. LateUpdate clears the cache so the next frame casts
 * again. SetStartPosition and SetNoneRelativeDirection override the start point and the direction,
 * and both stay in effect once set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CollisionData : MonoBehaviour
{
	public float Radius = 1;
	public float Distance = 3;
	public float Height = 2f;
	public LayerMask AffectedLayers;
	public bool OnlyForward = true;
	public float ForwardDegrees = 180;
	public float OffsetX;
	public Vector3 Direction;

	#region - Properties -

	/// <summary>
	/// Keeps the cached hits whose transform lies within half of ForwardDegrees of the local
	/// Direction, measured from this object's position rather than from the cast start. With 180,
	/// that is 90 degrees to each side.
	/// </summary>
	public ICollection<GameObject> GameObjectsInside{
		get
		{
			if(!_hasData)
				GetData();
			if(OnlyForward)
				return _objects.Select(hit => new {hit, angle = Vector3.Angle(hit.transform.position - transform.position, transform.TransformDirection(Direction))})
					.Where(i => i.angle <= ForwardDegrees/2 && i.angle >= 0)
					.Select(i => i.hit.collider.gameObject)
						.ToList();
			else
				return _objects.Select(hit => hit.collider.gameObject)
						.ToList();
			}
	}

	/// <summary>
	/// Uses the same cone filter, sorted by squared distance from this transform, which gives the
	/// same order as true distance.
	/// </summary>
	public ICollection<GameObject> GameObjectsInsideInOrderDepth{
		get
		{
			if(!_hasData)
				GetData();
			if(OnlyForward)
				return _objects.Select(hit => new {hit, angle = Vector3.Angle(hit.transform.position - transform.position, transform.TransformDirection(Direction))}) // finds all with forward vector angle
					.Where(i => i.angle <= ForwardDegrees/2 && i.angle >= 0) // all withing the forward angle
					.OrderBy(i => Vector3.SqrMagnitude(i.hit.transform.position - transform.position)) //orderby forward distance
					.Select(i => i.hit.collider.gameObject) // select them as gameobjects instead
						.ToList();
			else
				return _objects.OrderBy(hit => Vector3.SqrMagnitude(hit.transform.position - transform.position))
						.Select(hit => hit.collider.gameObject)
						.ToList();
		}
	}
	#endregion

	#region - Public Functions -



	/// <summary>
	/// Each tag or name query builds a fresh list from the cached hits.
	/// </summary>
	public ICollection<GameObject> GetGameObjectsWithTag(string tagToFind)
	{
		return 
			GameObjectsInside
				.Where(o => o.CompareTag(tagToFind))
					.ToList();
	}

	public ICollection<GameObject> GetGameObjectsWithTagInOrderDepth(string tagToFind)
	{
		return GameObjectsInsideInOrderDepth.Where(o => o.CompareTag(tagToFind)).ToList();
	}

	public ICollection<GameObject> GetGameObjectsWithName(string nameToFind)
	{
		return GameObjectsInside
				.Where(o => o.name.Equals(nameToFind))
					.ToList();
	}

	public ICollection<GameObject> GetGameObjectsWithNameInOrderDepth(string nameToFind)
	{
		return GameObjectsInsideInOrderDepth
				.Where(o => o.name.Equals(nameToFind))
					.ToList();
	}

	/// <summary>
	/// Once set, no shown method returns the cast to this object's own position.
	/// </summary>
	public void SetStartPosition(Vector3 position)
	{
		_hasOrigin = true;
		_origin = position;
	}

	/// <summary>
	/// The direction is normalized and treated as world space, and the lift then uses world up
	/// instead of this object's up.
	/// </summary>
	public void SetNoneRelativeDirection(Vector3 direction)
	{
		_hasNoneRelativeDirection = true;
		_noneRelativeDirection = direction.normalized;
	}


	#endregion

	#region - Unity functions -
	private void LateUpdate()
	{
		// Clearing here makes the next frame's first query cast again.
		_objects.Clear();
		_hasData = false;
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = new Color(0,1,0,0.1f);
		Gizmos.DrawSphere(_startPos, Radius);
		Gizmos.DrawLine(_startPos, _endPos);
		Gizmos.color = new Color(1,0,0,0.1f);
		Gizmos.DrawSphere(_endPos, Radius); 
	}
	#endregion

	#region - Private Fields -


	readonly List<RaycastHit> _objects = new List<RaycastHit>();
	private Vector3 _startPos = Vector3.zero;
	private Vector3 _endPos = Vector3.zero;
	private bool _hasData;
	private bool _hasOrigin;
	private Vector3 _origin;
	private bool _hasNoneRelativeDirection;
	private Vector3 _noneRelativeDirection;
	#endregion
	
	private void GetData()
	{
		// The start point is raised by Height along up and pushed OffsetX along the direction, and
		// the cast then sweeps Distance farther. Example: an unrotated object at the origin with
		// Height 2, OffsetX 0, Direction forward and Distance 3 casts from (0,2,0) to (0,2,3).
		_startPos = _hasOrigin ? _origin : transform.position;
		Vector3 direction = _hasNoneRelativeDirection ? _noneRelativeDirection : transform.TransformDirection(Direction);
		_startPos = _startPos + (_hasNoneRelativeDirection ? Vector3.up * Height : transform.up * Height) + direction * OffsetX;
		_endPos = _startPos + direction * Distance;
		var rc = UnityEngine.Physics.SphereCastAll(_startPos, Radius, direction, Distance, AffectedLayers.value);
		foreach (var raycastHit in rc)
		{
			_objects.Add(raycastHit);
		}

		_hasData = true;
	}
}
