using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class RPGSkill : MonoBehaviour
{
	public string SkillName = "Unnamed";
	[Multiline]
	public string Description = string.Empty;
	public float CooldownValue;
	public float ActionPointCost;
	public float Damage;
	public UnityEvent SkillActions;
	public UnityFloatEvent SkillDoneCallback;
	private bool IsReady => CooldownValue <= 0;

	[Serializable]
	public class UnityFloatEvent : UnityEvent<float>
	{
	}

	/// <summary>
	/// Unity Event names aren't working on release
	/// </summary>
	public virtual void Activate()
	{
		SkillActions.Invoke();
	}

	/// <summary>
	/// Unity Event names aren't working on release
	/// </summary>
	public virtual void Deactivate()
	{
	}
}
