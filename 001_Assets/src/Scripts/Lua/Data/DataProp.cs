using System;
using System.Collections.Generic;

namespace Lua
{
    // A bag of values that Lua hands to the UI, keyed by DataPropKey (or by plain 1-based indices
    // when it holds a Lua array).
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
