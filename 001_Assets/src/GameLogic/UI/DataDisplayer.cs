/*
 * An empty MonoBehaviour marked with the AdvancedInspector attribute; it declares no fields or
 * methods.
 */
using UnityEngine;
using UnityEngine.Profiling;
using AdvancedInspector;
using GameLogic;

namespace GameLogic
{
    [AdvancedInspector(true)]
    public class DataDisplayer: UnityEngine.MonoBehaviour
    {
    }
}
