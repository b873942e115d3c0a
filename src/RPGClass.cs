/*
  RPGClass.cs
  The base RPGClass.

  Characters can obtain this class and switch to it to access different Abilities than the previous
  class.
*/
using UnityEngine;
using System;
//Main class defining a character type. 
[Serializable]
public class RPGClass : MonoBehaviour
{
    /// <summary>
    /// A skill that is used with the X attack
    /// </summary>
    public RPGSkill ActionX;

    /// <summary>
    /// A skill that is used with the Y attack
    /// </summary>
    public RPGSkill ActionY;

    /// <summary>
    /// A skill that is used with the B attack
    /// </summary>
    public RPGSkill ActionB;

    /// <summary>
    /// The name of the class.
    /// </summary>
    public string Name;

    // Attributes determining base level of damage dealt and received 
    // by a character.
    public float Defence { get; set; }
    /// <summary>
    /// Like Defence, these are auto-properties, which Unity does not serialize, so values set on
    /// them are not saved with the scene or prefab.
    /// </summary>
    public float Agility { get; set; }
    public float Intelligence { get; set; }

    private float _defence;
    private float _agility;
    private float _intelligence;

    // Constructors
    public RPGClass(string name) 
    {
        // Sets the public Name field, which is also serialized and editable in the inspector.
        Name = name;
    }

    /// <summary>
    /// Chains to the name-only constructor, so Name is assigned before the three stats.
    /// </summary>
    public RPGClass(string name, float defence, float agility, float intelligence) : this(name)
    {
        Defence = defence;
        Agility = agility;
        Intelligence = intelligence;
    } 
}
