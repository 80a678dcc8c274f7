// Stand-in for the AdvancedInspector plug-in's attributes (editor-only inspector hints; the plug-in is not available here): the attributes and arguments the files use.
using System;

namespace AdvancedInspector
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
    public class AdvancedInspectorAttribute : Attribute
    {
        public AdvancedInspectorAttribute() { }
        public AdvancedInspectorAttribute(bool inspectDefaultItems) { InspectDefaultItems = inspectDefaultItems; }
        public bool InspectDefaultItems { get; set; }
    }

    [Flags]
    public enum InspectorFlags { Show = 1, ReadOnly = 2 }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class InspectAttribute : Attribute
    {
        public InspectAttribute() { }
        public InspectAttribute(InspectorFlags flags) { Flags = flags; }
        public InspectorFlags Flags { get; set; }
        public int Priority { get; set; }
        public bool Expandable { get; set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class GroupAttribute : Attribute
    {
        public GroupAttribute(string name) { Name = name; }
        public GroupAttribute(string name, int priority) { Name = name; Priority = priority; }
        public GroupAttribute(string name, bool expandable, string description, params object[] args) { Name = name; Expandable = expandable; Description = description; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Priority { get; set; }
        public bool Expandable { get; set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class DescriptorAttribute : Attribute
    {
        public DescriptorAttribute() { }
        public DescriptorAttribute(string name) { Name = name; }
        public DescriptorAttribute(string name, string description) { Name = name; Description = description; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Comment { get; set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class ReadOnlyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class InspectorDisplayNameAttribute : Attribute
    {
        public InspectorDisplayNameAttribute(string name) { Name = name; }
        public string Name { get; set; }
    }
}
