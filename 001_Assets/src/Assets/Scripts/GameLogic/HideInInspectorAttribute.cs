using System;

namespace TableConfig
{
    // Marks a member (fields and the overridden properties of the entity classes) that the inspector must not show.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class HideInInspectorAttribute : Attribute
    {
    }
}
