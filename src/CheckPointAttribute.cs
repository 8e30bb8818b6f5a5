using System;

/// <summary>
/// Marks a field of a skill's execution data as part of its check point (the state that is kept
/// while the skill runs).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class CheckPointAttribute : Attribute
{
}
