using System;

/// <summary>
/// Marks a property to be shown in the inspector like a field.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ExposePropertyAttribute : Attribute
{
}
