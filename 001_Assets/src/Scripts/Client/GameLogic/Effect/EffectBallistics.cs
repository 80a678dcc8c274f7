/*
 * Defines ballistic path data as Unity assets and indexes them by name.
 * EffectBallisticsManager.Init loads every EffectBallisticsConfig under the Resources folder
 * "Ballistics" into BallisticsDict, keyed by asset name.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityCommon;
using UnityEngine;

namespace GameEffects
{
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

    public class EffectBallisticsConfig : ScriptableObject
    {
        public ePathType PathType = ePathType.Line;
        public EffectBallisticsPath[] Paths = new EffectBallisticsPath[0];
        public float ZMaxLength;
        public float ZMinLength;
    }

    public class EffectBallisticsManager
    {
        public const string ResourcesFolder = "Ballistics";

        public Dictionary<string, EffectBallisticsConfig> BallisticsDict = new Dictionary<string, EffectBallisticsConfig>();

        public void Init()
        {
            // The table is cleared first, so calling Init again rebuilds it. Configs without a
            // name are skipped, and a repeated name keeps the last one loaded.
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
