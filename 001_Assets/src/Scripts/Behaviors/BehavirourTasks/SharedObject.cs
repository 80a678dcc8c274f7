/*
 * Serializable Behavior Designer shared-variable types for an effect pointer, a 64-bit integer and
 * lists of 64-bit integers, ints and strings. Each has an implicit conversion from the raw value
 * so fields can be assigned directly. The effect pointer type returns null from ToString and
 * GetValue when the pointer or its Object is missing.
 */
using System;
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedEffectPtr : SharedVariable<EffectPtr>
    {
        public static implicit operator SharedEffectPtr(EffectPtr value)
        {
            // Every conversion creates a new instance, and the list variants store the passed list
            // itself, so later edits to that list show through.
            return new SharedEffectPtr { mValue = value };
        }

		public override string ToString()
		{
			if (mValue == null || mValue.Object == null)
			{
				return null;
			}
			return mValue.Object.ToString();
		}

		public override object GetValue()
		{
			if ((mValue == null) || (mValue.Object == null))
			{
				return null;
			}
			// GetValue returns the EffectPtr itself, not its Object.
			return mValue;
		}
	}


    [System.Serializable]
    public class SharedInt64 : SharedVariable<Int64>
    {
        public static implicit operator SharedInt64(Int64 value)
        {
            return new SharedInt64 { mValue = value };
        }
    }


	[System.Serializable]
	public class SharedInt64List : SharedVariable<List<Int64>>
	{
		public static implicit operator SharedInt64List(List<Int64> value)
		{
			return new SharedInt64List { mValue = value };
		}
	}

	[System.Serializable]
	public class SharedIntList : SharedVariable<List<int>>
	{
		public static implicit operator SharedIntList(List<int> value)
		{
			return new SharedIntList { mValue = value };
		}
	}

	[System.Serializable]
	public class SharedStringList : SharedVariable<List<string>>
	{
		public static implicit operator SharedStringList(List<string> value)
		{
			return new SharedStringList { mValue = value };
		}
	}
}
