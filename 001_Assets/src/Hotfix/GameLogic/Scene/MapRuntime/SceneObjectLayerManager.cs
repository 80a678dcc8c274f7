/*
 * Throttles visibility updates for scene objects grouped into layers. A caller reports a new view
 * centre and radius through SetSceneLayerDirty. Update waits for the short enter interval, calls
 * OnEnterBound on listed objects inside the bound and SetCull(true) on visible active spheres.
 * Only then does it arm the leave check, which waits for the longer interval before calling
 * OnLeaveBound on objects now outside. Each layer keeps its own visible and all-object lists, and
 * the manager also holds a NavMeshObstacle pool and an id-to-obstacle map.
 */
using System.Collections;
using System.Collections.Generic;
using AmazingAssets.OutlinedWorld.Runtime;
using DG.Tweening;
using SceneEditor;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.PostProcessing;

namespace SceneMap
{
    public class SceneObjectLayerManager : MonoBehaviour
    {
        /// <summary>
        /// Wraps the static SceneObjConfig.LeaveKillTime, so editing it here changes the value for
        /// every SceneObjConfig, not only those of this manager.
        /// </summary>
        [AdvancedInspector.Inspect]
        public float SceneObjLeaveKillTime
        {
            get
            {
                return SceneObjConfig.LeaveKillTime;
            }
            set
            {
                SceneObjConfig.LeaveKillTime = value;
            }
        }


        /// <summary>
        /// One layer of scene objects. mVisObjects is the list that the visibility checks and
        /// CheckKill scan, and mAllObjects is the list that FindSceneObj and Kill scan. Both lists
        /// are the caller's own instances, stored by reference, so Kill also empties the caller's
        /// lists.
        /// </summary>
        public class SceneObjectLayer
        {
            public int id;

            protected Transform mParent = null;
            protected List<SceneObjConfig> mVisObjects; //可见的场景物件
            protected List<SceneObjConfig> mAllObjects; //所有的场景物

            public SceneObjectLayer(int _id, Transform parent, List<SceneObjConfig> activeobjects, List<SceneObjConfig> allobjects)
            {
                this.id = _id;
                this.mParent = parent;
                this.mVisObjects = activeobjects;
                this.mAllObjects = allobjects;
            }

			/// <summary>
			/// Linear search by exact name over all objects that returns the first match or null,
			/// so with duplicate names the later entries are never found.
			/// </summary>
			public SceneObjConfig FindSceneObj(string name)
            {

                for (int i = 0; i < this.mAllObjects.Count; i++)
                {
                    if (this.mAllObjects[i].name == name)
                    {
                        return this.mAllObjects[i];
                    }
                }

                return null;
            }

            /// <summary>
            /// Forces OnLeaveBound on visible-list objects flagged isTriggerReferenced, whatever
            /// the current view bound is.
            /// </summary>
            public void HideAllTriggeredEffects()
            {
                for (int i = 0; i < this.mVisObjects.Count; i++)
                {
                    var obj = this.mVisObjects[i];
                    if (obj.isTriggerReferenced)
                    {
                        obj.OnLeaveBound();
                    }
                }
            }

            /// <summary>
            /// Enter-only pass: objects outside the bound are left in whatever state they already
            /// had.
            /// </summary>
            public void CheckVisibleEnter(Vector3 pos, float radius)
            {
                for (int i = 0; i < this.mVisObjects.Count; i++)
                {
                    var config = this.mVisObjects[i];
                    if (config.CheckIsVisible(pos, radius))
                    {
                        config.OnEnterBound();
                    }
                }
            }

            /// <summary>
            /// Leave-only counterpart of CheckVisibleEnter: objects inside the bound are left
            /// untouched.
            /// </summary>
            public void CheckVisibleLeave(Vector3 pos, float radius)
            {
                for (int i = 0; i < this.mVisObjects.Count; i++)
                {
                    var config = this.mVisObjects[i];
                    if (!config.CheckIsVisible(pos, radius))
                    {
                        config.OnLeaveBound();
                    }
                }
            }

            /// <summary>
            /// Every object in the visible list gets exactly one call, either OnEnterBound or
            /// OnLeaveBound, depending on the current bound.
            /// </summary>
            public void CheckVisible(Vector3 pos, float radius)
            {
                for (int i = 0; i < this.mVisObjects.Count; i++)
                {
                    var config = this.mVisObjects[i];
                    if (config.CheckIsVisible(pos, radius))
                    {
                        config.OnEnterBound();
                    }
                    else
                    {
                        config.OnLeaveBound();
                    }
                }
            }

            /// <summary>
            /// Hands the decision to each visible object's own CheckKill.
            /// </summary>
            public void CheckKill()
            {
                for (int i = 0; i < this.mVisObjects.Count; i++)
                {
                    var scene = this.mVisObjects[i];
                    scene.CheckKill();
                }
            }

            /// <summary>
            /// Kills every object, walking from the end, then empties both lists; the layer itself
            /// stays registered in the manager.
            /// </summary>
            public void Kill()
            {
                for (int i = this.mAllObjects.Count - 1; i >= 0; i--)
                {
                    var scene = this.mAllObjects[i];
                    scene.Kill();
                }
                this.mVisObjects.Clear();
                this.mAllObjects.Clear();
            }

        }

        /// <summary>
        /// Seconds between enter passes; the field is static, so every manager shares it.
        /// </summary>
        public static float sVisibleCheckEnterInterval = 0.05f;
        /// <summary>
        /// Leave passes wait ten times as long (0.5 s against 0.05 s), so objects react to entering
        /// the bound sooner than to leaving it.
        /// </summary>
        public static float sVisibleCheckLeaveInterval = 0.5f;
        [AdvancedInspector.Inspect]
        protected bool mIsSceneLayerCheckEnterDirty = false;

        [AdvancedInspector.Inspect]
        protected float mSceneLayerCheckEnterPassed = 0f;

        [AdvancedInspector.Inspect]
        protected bool mIsSceneLayerCheckLeaveDirty = false;

        /// <summary>
        /// Reset to 0 each time the leave check is armed.
        /// </summary>
        [AdvancedInspector.Inspect]
        protected float mSceneLayerCheckLeavePassed = 0f;

        /// <summary>
        /// Last centre and radius given to SetSceneLayerDirty; both passes test against them.
        /// </summary>
        [AdvancedInspector.Inspect]
        protected Vector3 mVisibleBoundCenter = Vector3.zero;

        [AdvancedInspector.Inspect]
        protected float mVisibleBoundRadius = 0f;

        public List<SceneObjectLayer> mSceneObjectLayers = new List<SceneObjectLayer>();

        /// <summary>
        /// Tested against the same bound as the layers: visible spheres get SetCull(true) in the
        /// enter pass, and spheres outside get SetCull(false) in the leave pass.
        /// </summary>
        public List<SEActiveSphere> mActiveSphere = new List<SEActiveSphere>();

        public Queue<NavMeshObstacle> mNavMeshObstaclePool = new Queue<NavMeshObstacle>();

        [AdvancedInspector.Inspect]
        public Dictionary<int, NavMeshObstacle> NavMeshObstacleMap = new Dictionary<int, NavMeshObstacle>();

        /// <summary>
        /// Only records the bound and marks enter work as pending. Repeated calls before the pass
        /// simply overwrite the bound, so the pass uses the latest one. Example: with an interval
        /// of 0.05 s, calls at 0.00 s and 0.03 s lead to a single enter pass around 0.05 s that
        /// uses the second position.
        /// </summary>
        public void SetSceneLayerDirty(Vector3 pos, float radius)
        {
            this.mIsSceneLayerCheckEnterDirty = true;
            this.mVisibleBoundCenter = pos;
            this.mVisibleBoundRadius = radius;
        }

        /// <summary>
        /// The id is not checked, so duplicate ids can be added, but GetSceneObjectLayer returns
        /// only the first layer with that id.
        /// </summary>
        public void AddSceneObjectLayer(int id, Transform parent, List<SceneObjConfig> os, List<SceneObjConfig> alo)
        {
            mSceneObjectLayers.Add(new SceneObjectLayer(id, parent, os, alo));
        }

        /// <summary>
        /// Linear search that returns null when no layer has the id.
        /// </summary>
        public SceneObjectLayer GetSceneObjectLayer(int id)
        {
            for (int i = 0; i < mSceneObjectLayers.Count; i++)
            {
                if (mSceneObjectLayers[i].id == id)
                    return mSceneObjectLayers[i];
            }

            return null;
        }

        /// <summary>
        /// 刷新场景物件特效的显示隐藏
        /// </summary>
        protected virtual void Update()
        {
            // The leave check runs before the enter check, so when an enter pass arms the leave
            // check, the leave timer starts counting from the next frame.
            if (this.mIsSceneLayerCheckLeaveDirty)
            {
                this.UpdateCheckLeave();
            }

            if (this.mIsSceneLayerCheckEnterDirty)
            {
                this.UpdateCheckEnter();
            }
        }

        protected void UpdateCheckLeave()
        {
            this.mSceneLayerCheckLeavePassed += Time.deltaTime;
            if (this.mSceneLayerCheckLeavePassed < sVisibleCheckLeaveInterval)
            {
                return;
            }
            for (int i = 0; i < this.mSceneObjectLayers.Count; i++)
            {
                var layer = this.mSceneObjectLayers[i];
                // Layers with id 2 are left out of both the leave and the enter pass.
                if (layer.id == 2)
                {
                    continue;
                }
                layer.CheckVisibleLeave(this.mVisibleBoundCenter, this.mVisibleBoundRadius);
            }

            for (int i = 0; i < mActiveSphere.Count; i++)
            {
                if (!mActiveSphere[i].CheckIsVisible(this.mVisibleBoundCenter, this.mVisibleBoundRadius))
                {
                    mActiveSphere[i].SetCull(false);
                }
            }
        }

        protected void UpdateCheckEnter()
        {
            this.mSceneLayerCheckEnterPassed += Time.deltaTime;

            if (this.mSceneLayerCheckEnterPassed < sVisibleCheckEnterInterval)
            {
                return;
            }
            // The timer and flag are reset before the scan, so a SetSceneLayerDirty call after
            // this frame starts a fresh 0.05 s wait.
            this.mSceneLayerCheckEnterPassed = 0f;
            this.mIsSceneLayerCheckEnterDirty = false;

            for (int i = 0; i < this.mSceneObjectLayers.Count; i++)
            {
                var layer = this.mSceneObjectLayers[i];
                if (layer.id == 2)
                {
                    continue;
                }
                layer.CheckVisibleEnter(this.mVisibleBoundCenter, this.mVisibleBoundRadius);
            }

            for (int i = 0; i < mActiveSphere.Count; i++)
            {
                if (mActiveSphere[i].CheckIsVisible(this.mVisibleBoundCenter, this.mVisibleBoundRadius))
                {
                    mActiveSphere[i].SetCull(true);
                }
            }

            // The check is armed only when it is not already armed, so later enter passes do not
            // restart a pending leave timer.
            if (!this.mIsSceneLayerCheckLeaveDirty)
            {
                this.mSceneLayerCheckLeavePassed = 0f;
                this.mIsSceneLayerCheckLeaveDirty = true;
            }
        }

    }
}
