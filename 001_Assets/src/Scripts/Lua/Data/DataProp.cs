/*
 * Int-keyed property bag. GetSingle converts a stored value to float and returns 0 when the key is
 * absent or its value is null.
 */
using System;
using System.Collections.Generic;

namespace Lua
{
    public class DataProp : Dictionary<int, object>
    {
        public float GetSingle(DataPropKey key)
        {
            object value;
            if (TryGetValue((int)key, out value) && value != null)
            {
                return Convert.ToSingle(value);
            }
            return 0f;
        }
    }
}
