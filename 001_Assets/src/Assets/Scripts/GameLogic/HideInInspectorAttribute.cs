/*
 * Marker attribute for fields and properties. It is inherited and can be applied at most once.
 */
using System;

namespace TableConfig
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class HideInInspectorAttribute : Attribute
    {
    }
}
