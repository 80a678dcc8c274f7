/*
 * Builds a persistent scene object that loads a stage prefab asynchronously, parents it under
 * itself, and then calls a Lua function once with the group. After that, callers place UIActor
 * models in indexed slots. Create makes the GameObject, adds the component and runs Init. Init
 * stores the role asset path and wraps the Lua function before starting the load.
 * OnLoadDisplayFinish instantiates the prefab unless DestorySelf has already set isDestroy.
 * Because Awake marks the object to survive scene loads, it lives until DestorySelf runs.
 */
#pragma warning disable ("CS0618")

using System;
using System.Collections.Generic;
using Framework;
using GameState.Battle;
using Loaders;
using LuaInterface;
using UnityEngine;
using UnityCommon;

namespace ActorSystem
{
	public class DisplayCharacterGroup : MonoBehaviour {
        Transform groupGameObject;
        DisplayCharacterGroup displayGroup;
        bool isDestroy;
        string roleDisplayAssetPath;
        List<UIActor> actorList = new List<UIActor>();
        AssetRefGameObjectLoaderMono m_Loader;
        Action<DisplayCharacterGroup> stageCreateFinish;


        /// <summary>
        /// Returns null when either path is empty; otherwise the group sits at pos and its role
        /// actors use roleDisplayAssetPath.
        /// </summary>
        public static DisplayCharacterGroup Create(string stageAssetPath, string roleDisplayAssetPath, Vector3 pos, LuaFunction func)
        {
            if (string.IsNullOrEmpty(stageAssetPath) || string.IsNullOrEmpty(roleDisplayAssetPath))
            {
                return null;
            }
            GameObject go = new GameObject("DisplayCharacterGroup");
            go.transform.position = pos;

            DisplayCharacterGroup result = go.AddComponent<DisplayCharacterGroup>();
            result.Init(go, result, stageAssetPath, roleDisplayAssetPath, func);
            return result;
        }

        protected void Init(GameObject go, DisplayCharacterGroup display, string assetPath, string roleAssetPath, LuaFunction func)
        {
            isDestroy = false;

            groupGameObject = go.transform;
            displayGroup = display;
            roleDisplayAssetPath = roleAssetPath;

            stageCreateFinish = (DisplayCharacterGroup displayComponent) =>
            {
                func.Call(displayComponent);
            };

            LoadDisplay(assetPath);
        }

		protected void LoadDisplay(string assetPath)
		{
            if (m_Loader == null)
            {
                m_Loader = gameObject.AddComponent<AssetRefGameObjectLoaderMono>();
            }

            m_Loader.LoadAsset(assetPath, null, OnLoadDisplayFinish, null, true, 0, AssetBundleBuilder.eABLoadPriority.eMid);
		}

        void OnLoadDisplayFinish(object[] args, GameObject prefab)
        {
            // A prefab that arrives after DestorySelf is dropped, so nothing is instantiated under
            // the group once it is marked destroyed.
            if (prefab != null && !isDestroy)
            {
                GameObject go = GameObject.Instantiate(prefab) as GameObject;
                go.transform.SetParent(groupGameObject, false);
                if (stageCreateFinish != null)
                {
                    stageCreateFinish(displayGroup);
                    // Cleared after the first call, so the Lua function fires at most once per
                    // group.
                    stageCreateFinish = null;
                }
            }
        }

        void Awake()
        {
            GameObject.DontDestroyOnLoad(gameObject);
        }

        public void ShowModel(int index, int modelId, int weaponId, int wingId, float scale, Vector3 pos)
        {
            // Slots must be filled in order, because a new actor is appended at the end: with one
            // actor, index 1 appends at position 1, but index 2 would then read past the list. An
            // existing index swaps the model instead.
            if (actorList.Count <= index)
            {
                UIActor actor = UIActor.Create(roleDisplayAssetPath, modelId);
                actor.transform.SetParent(transform, false);
                actor.transform.localRotation = Quaternion.identity;
                actorList.Add(actor);
            }
            else
            {
                actorList[index].ChangeModel(modelId);
            }

            // Weapon, back wing, position and uniform scale are applied on both paths; a scale of
            // 1.5 gives (1.5, 1.5, 1.5).
            actorList[index].LoadWeapon(weaponId);
            actorList[index].LoadAttachment((int)GameLogic.Entity.eAttachment.Attachment_WingBack, wingId);
            actorList[index].transform.localPosition = pos;
            actorList[index].transform.localScale = Vector3.one * scale;
        }

        public void DestorySelf()
        {
            // The flag makes a pending load finish do nothing. The list is nulled at the end, so
            // ShowModel must not be called after this.
            isDestroy = true;
            stageCreateFinish = null;
            stageCreateFinish = null;
            GameObject.Destroy(gameObject);

            for (int i = 0; i < actorList.Count; i++)
            {
                actorList[i].DestroySelf();
            }
            actorList = null;
        }
    }
}
