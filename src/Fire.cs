/*
 * A skill that, while active, damages every tagged RPGCharacter inside a beam's sweep. It hits
 * once right away and then every DamageIntervalSec, and it plays particles until Deactivate.
 */
using UnityEngine;

public class Fire : RPGSkill 
{
	public CollisionData FireBeam;
	public ParticleSystem Particles;
	private bool _beamActive = false;
	public string TagToActivateOn = "Enemy";
	public float DamageIntervalSec = 1f;

	public override void Activate()
	{
		// Repeated Activate calls are ignored, so only one repeating damage loop runs.
		if(_beamActive) return;
		_beamActive = true;

		DoFireDamage();
		// The first repeat comes one interval after the immediate hit.
		InvokeRepeating("DoFireDamage", DamageIntervalSec, DamageIntervalSec);
		Debug.Log("Enable particles");
		if(Particles != null)
			Particles.Play();
	}

	public override void Deactivate()
	{
		_beamActive = false;

		CancelInvoke("DoFireDamage");
		Debug.Log("Disable particles");
		if(Particles != null)
			Particles.Stop();
	}

	public void DoFireDamage()
	{
		#region Debug
		int hits = 0;
		int eligable = 0;
		#endregion

		foreach(var enemy in FireBeam.GetGameObjectsWithTag(TagToActivateOn))
		{
			#region Debug
			eligable++;
			#endregion

			var rpgCharacter = enemy.GetComponent<RPGCharacter>();
			// Tagged objects without an RPGCharacter are skipped.
			if(rpgCharacter == null) continue;
			Debug.Log(rpgCharacter.name + " is burning");
			rpgCharacter.Health.TakeDamage(Damage);
			hits++;
		}
	}
}
