/*
 * Serializable description of one child scene: the asset bundle that holds it, the scene name
 * inside that bundle, whether it is marked as the main scene, and an array of ChildSceneOp values
 * to apply once it finishes loading.
 */
using System;
using UnityEngine;

namespace SceneMap
{
    [Serializable]
    public class ChildScene
    {
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Descriptor(Name = "assetbundleName")]
        public string abname;
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Descriptor(Name = "场景名字")]
        public string scenename;

        [AdvancedInspector.Inspect]
        [AdvancedInspector.Descriptor(Name = "标记为主场景")]
        public bool isMainScene;

        [AdvancedInspector.Inspect]
        [AdvancedInspector.Descriptor(Name = "加载结束的行为")]
        public ChildSceneOp[] PostLoadOperation;
    }

}
