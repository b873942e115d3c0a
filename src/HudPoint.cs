/*
 * Marks a transform where the lock-on marker is placed instead of the object's own origin.
 */
using UnityEngine;

public class HudPoint : MonoBehaviour 
{
	public Transform HUDpoint;
}
