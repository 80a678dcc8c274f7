// Stand-in for Behavior Designer's shared variables (plug-in not available here): called members only.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
        [SerializeField]
        private bool mIsShared;
        [SerializeField]
        private string mName;

        public bool IsShared
        {
            get { return mIsShared; }
            set { mIsShared = value; }
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public bool IsNone
        {
            get { return mIsShared && string.IsNullOrEmpty(mName); }
        }

        public void ValueChanged()
        {
        }

        public abstract object GetValue();

        public abstract void SetValue(object value);
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        [SerializeField]
        protected T mValue;

        public T Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public override object GetValue()
        {
            return Value;
        }

        public override void SetValue(object value)
        {
            if (value == null)
            {
                mValue = default(T);
            }
            else if (value is T)
            {
                mValue = (T)value;
            }
            else if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)) && !typeof(T).IsEnum)
            {
                mValue = (T)Convert.ChangeType(value, typeof(T));
            }
            else
            {
                mValue = (T)value;
            }
        }

        public override string ToString()
        {
            return Value == null ? "(null)" : Value.ToString();
        }
    }

    [Serializable]
    public class SharedInt : SharedVariable<int>
    {
        public static implicit operator SharedInt(int value)
        {
            return new SharedInt { mValue = value };
        }
    }

    [Serializable]
    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value)
        {
            return new SharedFloat { mValue = value };
        }
    }

    [Serializable]
    public class SharedBool : SharedVariable<bool>
    {
        public static implicit operator SharedBool(bool value)
        {
            return new SharedBool { mValue = value };
        }
    }

    [Serializable]
    public class SharedString : SharedVariable<string>
    {
        public static implicit operator SharedString(string value)
        {
            return new SharedString { mValue = value };
        }
    }

    [Serializable]
    public class SharedVector3 : SharedVariable<Vector3>
    {
        public static implicit operator SharedVector3(Vector3 value)
        {
            return new SharedVector3 { mValue = value };
        }
    }

    [Serializable]
    public class SharedGameObject : SharedVariable<GameObject>
    {
        public static implicit operator SharedGameObject(GameObject value)
        {
            return new SharedGameObject { mValue = value };
        }
    }

    [Serializable]
    public class SharedObject : SharedVariable<UnityEngine.Object>
    {
        public static explicit operator SharedObject(UnityEngine.Object value)
        {
            return new SharedObject { mValue = value };
        }
    }

    [Serializable]
    public class GenericVariable
    {
        [SerializeField]
        public string type = "SharedString";
        [SerializeField]
        public SharedVariable value;
    }

    [Serializable]
    public class NamedVariable : GenericVariable
    {
        [SerializeField]
        public string name = "";
    }

    [Serializable]
    public class SharedNamedVariable : SharedVariable<NamedVariable>
    {
        public SharedNamedVariable()
        {
            mValue = new NamedVariable();
        }

        public static implicit operator SharedNamedVariable(NamedVariable value)
        {
            return new SharedNamedVariable { mValue = value };
        }
    }

    // Holds a value set by name on a tree that declared no variable of that name.
    [Serializable]
    internal sealed class SharedValue : SharedVariable<object>
    {
    }
}
