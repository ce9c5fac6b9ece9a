using System;

namespace JetBrains.Annotations
{
    /// <summary>
    /// Marks a field that is assigned in the Unity editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    [MeansImplicitUse(ImplicitUseKindFlags.Assign)]
    public sealed class EditorAssignedAttribute : Attribute
    {
    }
}
