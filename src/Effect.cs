/*
 * Destroys its own GameObject once the assigned Animation stops playing, and with none assigned it
 * stays.
 */
using UnityEngine;

public class Effect : MonoBehaviour 
{
	public Animation AnimHandler;
	void Update()
	{
		if(AnimHandler != null && !AnimHandler.isPlaying)
			Destroy(gameObject);
	}
}
