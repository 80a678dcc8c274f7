using System.Collections.Generic;
using DG.Tweening;
using UnityCommon;
using UnityEngine;

namespace GameEffects
{
    // One flight path of a missile effect: offsets from the straight line between start and end
    // (Points, placed along it by Weights), the tween's ease and path kind, and whether the effect
    // turns along it.
    [System.Serializable]
    public class EffectBallisticsPath
    {
        public Vector3[] Points = new Vector3[0];
        public float[] Weights = new float[0];
        public bool IsRotated;
        public Ease EaseFunc = Ease.Unset;
        public PathType PathType = PathType.CatmullRom;
        public float TraceT;
    }

    // A named set of flight paths (one picked per shot) and the range of lengths the flight keeps to.
    public class EffectBallisticsConfig : ScriptableObject
    {
        public ePathType PathType = ePathType.Line;
        public EffectBallisticsPath[] Paths = new EffectBallisticsPath[0];
        public float ZMaxLength;
        public float ZMinLength;
    }

    // The ballistics configs by name, loaded from Resources/Ballistics when the game starts.
    public class EffectBallisticsManager
    {
        public const string ResourcesFolder = "Ballistics";

        public Dictionary<string, EffectBallisticsConfig> BallisticsDict = new Dictionary<string, EffectBallisticsConfig>();

        public void Init()
        {
            BallisticsDict.Clear();
            foreach (var config in Resources.LoadAll<EffectBallisticsConfig>(ResourcesFolder))
            {
                if (config != null && !string.IsNullOrEmpty(config.name))
                {
                    BallisticsDict[config.name] = config;
                }
            }
        }
    }
}
