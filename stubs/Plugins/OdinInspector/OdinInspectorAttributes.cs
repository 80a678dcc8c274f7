// Stand-in for Sirenix Odin Inspector's attributes (plug-in not available here): called members only.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class ValueDropdownAttribute : Attribute
    {
        /// <summary>
        /// Only the getter name is kept; Odin's attribute also has dropdown options such as
        /// IsUniqueList.
        /// </summary>
        public string ValuesGetter;

        public ValueDropdownAttribute(string valuesGetter)
        {
            ValuesGetter = valuesGetter;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class LabelTextAttribute : Attribute
    {
        public string Text;

        public LabelTextAttribute(string text)
        {
            Text = text;
        }
    }
}
