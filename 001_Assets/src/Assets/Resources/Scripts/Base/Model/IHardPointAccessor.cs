/*
 * Declares a lookup that finds a named hard-point Transform and reports success.
 */
using UnityEngine;

namespace ActorSystem
{
    public interface IHardPointAccessor
    {
        bool GetHardPoint(string name, out Transform node, bool findAll, bool logError);
    }
}
