// Stand-in for Behavior Designer's task attributes (plug-in not available here): called members only.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class TaskDescriptionAttribute : Attribute
    {
        public readonly string mDescription;

        public TaskDescriptionAttribute(string description)
        {
            mDescription = description;
        }

        public string Description
        {
            get { return mDescription; }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class TaskCategoryAttribute : Attribute
    {
        public readonly string mCategory;

        public TaskCategoryAttribute(string category)
        {
            mCategory = category;
        }

    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class TaskIconAttribute : Attribute
    {
        public readonly string mIconPath;

        public TaskIconAttribute(string iconPath)
        {
            mIconPath = iconPath;
        }

    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class HelpURLAttribute : Attribute
    {
        private readonly string mURL;

        public HelpURLAttribute(string url)
        {
            mURL = url;
        }

        public string URL
        {
            get { return mURL; }
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class TooltipAttribute : Attribute
    {
        public readonly string mTooltip;

        public TooltipAttribute(string tooltip)
        {
            mTooltip = tooltip;
        }

        public string Tooltip
        {
            get { return mTooltip; }
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class SharedRequiredAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class ObjectDrawerAttribute : Attribute
    {
    }
}

namespace BehaviorDesigner.Runtime.ObjectDrawers
{
    public class FloatSliderAttribute : Tasks.ObjectDrawerAttribute
    {
        public float min;
        public float max;

        public FloatSliderAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
