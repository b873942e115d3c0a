/*
 * A skill that, on each activation, raycasts a row of pillars along the ground ahead of the
 * character, spawning one prefab per step after a delay. Each pillar gets a CollisionData that
 * damages tagged objects once on spawn, with the surface normal as direction, and then repeatedly
 * through a second coroutine. Activations cycle through SlashPrefabs in order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Smash : RPGSkill
{
    public CollisionData SphereCast;

    public string AffectedTag = "Enemy";

    public LayerMask AffectedLayer;

    public LayerMask SpawnLayer;

    public CharacterMotor CharMotor;

    public List<GameObject> SlashPrefabs;

    public float DistanceBetweenPillars = 2;

    public int NumberOfPillars;

    public float PillerHeight;

    public float PillarRadius;

    public float TimeBetweenSpawn = 1;

    public float TimeBetweenDamga = 0.5f;

    private List<CollisionData> _collisions = new List<CollisionData>();

    private int _effectIndex;

    private Vector3 _spawnPosition;

    private Vector3 dir; // Forward

    private Vector3 _lastSpawnNormal = Vector3.up;

    public override void Activate()
    {
        SpawnEffect();
        _effectIndex++;
        // With 3 prefabs, successive activations use prefabs 0, 1, 2, then 0 again.
        _effectIndex = _effectIndex%SlashPrefabs.Count;
    }

    public override void Deactivate()
    {
    }

    private void SpawnEffect()
    {
        // The first pillar is placed half a spacing ahead of the character.
        _spawnPosition = transform.position + transform.forward*(DistanceBetweenPillars/2);
        dir = transform.forward;
        // The coroutines are started by name so UpdateCollision can be stopped and restarted by
        // name, keeping one damage loop across activations; InstansiatePillar is not stopped, so
        // an earlier row can keep spawning alongside a new one.
        StartCoroutine("InstansiatePillar");
        StopCoroutine("UpdateCollision");
        StartCoroutine("UpdateCollision");
    }

    private IEnumerator InstansiatePillar()
    {
        for (int i = 0; i < NumberOfPillars; i++)
        {
            // casting down
            Ray r = new Ray(_spawnPosition + Vector3.up*2, -_lastSpawnNormal);
            RaycastHit hit;
            // The ray starts 2 units above the spawn point and points against _lastSpawnNormal,
            // which stays Vector3.up here, so it casts straight down; with no SpawnLayer ground
            // within 10 units the row ends early.
            if (!Physics.Raycast(r, out hit, 10, SpawnLayer.value))
            {
                yield break;
            }
            Vector3 pos = hit.point + Vector3.up*0.3f;

            Vector3 normal = hit.normal;

            // Projects the facing direction onto the surface plane as normal × (dir × normal), so
            // the row follows slopes; on flat ground with an up normal this equals dir.
            Vector3 forward = Vector3.Cross(normal, Vector3.Cross(dir, normal));
            Quaternion rotation = Quaternion.LookRotation(normal);
            rotation *= Quaternion.LookRotation(Vector3.down);
            var pillar = Instantiate(SlashPrefabs[_effectIndex], pos, rotation) as GameObject;
            pillar.AddComponent<CollisionData>();
            var col = pillar.GetComponent<CollisionData>();
            setCollisionData(col, pos, dir);
            ApplyDamage(col.GetGameObjectsWithTag(AffectedTag), normal);
            _collisions.Add(col);
            _spawnPosition += forward*DistanceBetweenPillars;

            yield return new WaitForSeconds(TimeBetweenSpawn);
        }
    }

    private void setCollisionData(CollisionData collisionData, Vector3 position, Vector3 direction)
    {
        collisionData.SetNoneRelativeDirection(direction);
        collisionData.SetStartPosition(position);
        collisionData.Distance = 2;
        collisionData.Radius = 1;
        collisionData.OffsetX = -3;
        collisionData.AffectedLayers = AffectedLayer;
        collisionData.OnlyForward = false;
    }

    private IEnumerator UpdateCollision()
    {
        while (true)
        {
            for (int i = 0; i < _collisions.Count; i++)
            {
                if (_collisions[i] == null)
                {
                    // Destroyed pillars compare equal to null; decrementing i after RemoveAt keeps
                    // the following element from being skipped.
                    _collisions.RemoveAt(i--);
                }
                else
                {
                    ApplyDamage(_collisions[i].GetGameObjectsWithTag(AffectedTag));
                }
            }
            yield return new WaitForSeconds(TimeBetweenDamga);
        }
    }

    private void ApplyDamage(IEnumerable<GameObject> affacted, Vector3 direction)
    {
        foreach (var i in affacted)
        {
            ApplyDamage(i, direction);
        }
    }

    private void ApplyDamage(IEnumerable<GameObject> affacted)
    {
        foreach (var i in affacted)
        {
            ApplyDamage(i);
        }
    }

    private void ApplyDamage(GameObject affected, Vector3 direction)
    {
        IHealth en = affected.GetComponent<IHealth>();
        if (en != null)
        {
            en.TakeDamage(Damage, direction);
        }
    }

    private void ApplyDamage(GameObject affected)
    {
        IHealth en = affected.GetComponent<IHealth>();
        if (en != null)
        {
            en.TakeDamage(Damage);
        }
    }

    void Update()
    {
    }
}
