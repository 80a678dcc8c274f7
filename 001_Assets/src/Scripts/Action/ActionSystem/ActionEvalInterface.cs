/*
 * Provides one static entry point for writing typed values into the global stores on
 * ActionVariable, each keyed by an integer, and for passing a named action to the shared
 * ActionEvalManagerGroup. Scalar values are assigned directly, while array inputs are copied into
 * new lists before they are stored.
 */
using UnityEngine;
using Framework.WorldStage;

namespace ActionSystem
{
    public static class ActionEvalInterface
    {
        public static void Set_GlobalVariable_int(int key, int value)
        {
            // Writes through the store's indexer, so any value already held under key is replaced;
            // the other scalar setters follow the same pattern with their own typed store.
            ActionVariable.s_GlobalVariable_int[key] = value;
        }
        public static void Set_GlobalVariable_uint(int key, uint value)
        {
            ActionVariable.s_GlobalVariable_uint[key] = value;
        }
        public static void Set_GlobalVariable_long(int key, long value)
        {
            ActionVariable.s_GlobalVariable_long[key] = value;
        }
        public static void Set_GlobalVariable_float(int key, float value)
        {
            ActionVariable.s_GlobalVariable_float[key] = value;
        }
        public static void Set_GlobalVariable_string(int key, string value)
        {
            ActionVariable.s_GlobalVariable_string[key] = value;
        }
        public static void Set_GlobalVariable_List_int(int key, int[] value)
        {
            // Copying into a new List means later edits to the caller's array never reach the
            // stored list. A null array makes the List constructor throw before the assignment, so
            // the previous entry stays.
            ActionVariable.s_GlobalVariable_List_int[key] = new System.Collections.Generic.List<int>(value);
        }
        public static void Set_GlobalVariable_List_uint(int key, uint[] value)
        {
            ActionVariable.s_GlobalVariable_List_uint[key] = new System.Collections.Generic.List<uint>(value);
        }
        public static void Set_GlobalVariable_List_long(int key, long[] value)
        {
            ActionVariable.s_GlobalVariable_List_long[key] = new System.Collections.Generic.List<long>(value);
        }
        public static void Set_GlobalVariable_List_ulong(int key, ulong[] value)
        {
            ActionVariable.s_GlobalVariable_List_ulong[key] = new System.Collections.Generic.List<ulong>(value);
        }
        public static void Set_GlobalVariable_List_float(int key, float[] value)
        {
            ActionVariable.s_GlobalVariable_List_float[key] = new System.Collections.Generic.List<float>(value);
        }
        public static void Set_GlobalVariable_List_string(int key, string[] value)
        {
            ActionVariable.s_GlobalVariable_List_string[key] = new System.Collections.Generic.List<string>(value);
        }

        public static void Set_ActionEvalManager(string name, string action)
        {
            // Looks up the shared singleton on each call and passes name and action through
            // unchanged, without checking either string here.
            UnityCommon.SharedSingletonBehaviour<ActionEvalManagerGroup>.Instance.SetEvalManager(name, action);
        }
    }
}
