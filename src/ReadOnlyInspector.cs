using System;

/// <summary>Shows a field or property in the inspector without letting it be edited.</summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class ReadOnlyInspector : Attribute { }
