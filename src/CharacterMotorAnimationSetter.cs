/*
 * Lets a single call, such as one from an event, make the given motor play its stored clip.
 */
using UnityEngine;

public class CharacterMotorAnimationSetter : MonoBehaviour 
{
	public AnimationClip Motion;
	public CharacterMotor CharacterMotor;

	public void Activate()
	{
		CharacterMotor.PlayMotion(Motion);
	}
}
