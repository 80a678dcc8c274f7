/*
 * Player actor that keeps one model builder per model config ID, each added as a component on a
 * child object named modelRoot that Awake creates. Loading a model reuses the builder stored for
 * that ID or adds a new one wired to the actor's load callbacks. It then hides the attachments of
 * the previously current builder, makes the chosen builder current, shows its attachments and
 * starts its load. On destroy each builder's callbacks are cleared before the dictionary is
 * dropped.
 */
#region
using System.Collections.Generic;
using ConfigData;
using GameLogic;
using GameState;
using UnityEngine;
#endregion

namespace ActorSystem
{
    public class PlayerActor : Actor
    {
        /// <summary>
        /// Builders keyed by config.GetID(); switching back to an earlier ID reuses the builder
        /// already stored for it.
        /// </summary>
        protected Dictionary<int, ActorModelBuilder> actorModelBuilderDic = new Dictionary<int, ActorModelBuilder>();

        public PlayerActor() { }

        protected override void Awake()
        {
            this_transform = transform;

            var modelRootGo = new GameObject();
            modelRootGo.transform.SetParent(this_transform, false);
            modelRootGo.name = "modelRoot";
            _modelRoot = modelRootGo.transform;
            _modelRoot_rotation = modelRootGo.transform.localRotation;
        }

        public override void LoadMainAsset(charModelInfo config, bool queueLoad)
        {
            // A missing entry or a destroyed builder (a destroyed Unity object compares equal to
            // null) both make a fresh component overwrite the entry.
            if (!CheckIsContainBuilder(config.GetID()))
            {
                var modelBuilder_new = _modelRoot.gameObject.AddComponent<ActorModelBuilder>();
                modelBuilder_new.SetCallbacks(OnMainAssetLoaded, OnAttachmentLoaded);
                actorModelBuilderDic[config.GetID()] = modelBuilder_new;
            }

            InActiveCurrentBuilder();
            _modelBuilder = actorModelBuilderDic[config.GetID()];
            _modelBuilder.HideAllAttachmentAndMainAttachment(false);
            _modelBuilder.LoadMainAsset(config, queueLoad);
        }

        protected override void OnDestroy()
        {
            var itor = actorModelBuilderDic.Values.GetEnumerator();
            while (itor.MoveNext())
            {
                var modelBuilder_old = itor.Current;
                modelBuilder_old.SetCallbacks(null, null);
                modelBuilder_old = null;
            }

            actorModelBuilderDic = null;
        }

        protected void InActiveCurrentBuilder()
        {
            if (_modelBuilder != null)
                _modelBuilder.HideAllAttachmentAndMainAttachment(true);//把当前Builder下面的物体设置为非激活状态
        }

        protected bool CheckIsContainBuilder(int id)
        {
            if (!actorModelBuilderDic.ContainsKey(id))
                return false;

            var builder = actorModelBuilderDic[id];
            if (builder == null)
                return false;

            return true;
        }
    }
}
