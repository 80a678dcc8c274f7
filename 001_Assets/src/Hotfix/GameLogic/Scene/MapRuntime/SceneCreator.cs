/*
 * Keeps itself across scene loads and, in its Start coroutine, sets up the looper, paths, logging
 * and the asset bundle cache. An on-screen button then asks MapManager to load the JSON scene.
 * OnLoadFinish, once called, creates a Player actor and an EasyTouch object and subscribes to
 * swipe events. The joystick methods set a flag that makes Update skip mouse raycasts while the
 * stick is held.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameCore;
using System;
using AssetBundleBuilder;
using AssetBundleEncrypt;
using Common;
using UnityCommon;
using HedgehogTeam.EasyTouch;

namespace SceneMap
{
    public class SceneCreator : MonoBehaviour
    {
        public EasyTouch easyTouch;
        public bool joyStick;
        public ActorSystem.Actor actor;
        /// <summary>
        /// The int 8 converts to a mask value with bit 3 set (binary 1000), so the click raycast
        /// only hits layer 3.
        /// </summary>
        public LayerMask NavMask = 8;
        public string jsonScene = "testScene.json";
        public Collider groundCollider;

        /// <summary>
        /// Start runs as a coroutine: the object is made persistent first, and Start does not
        /// finish until the loader setup coroutine has completed.
        /// </summary>
        IEnumerator Start()
        {
            DontDestroyOnLoad(gameObject);
            yield return StartCoroutine(InitAssetBundleLoader());
        }
        AsyncOperation changeOperation;
        void Update()
        {
            // While the joystick is in use, mouse clicks are ignored.
            if (joyStick) return;

            if (Camera.main == null)
                return;

            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                hit = new RaycastHit();
                // The ray runs from the main camera through the mouse position, reaches up to 9999
                // units and only hits layers in NavMask.
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 9999, NavMask))
                {
                    Vector3 pdest = new Vector3(hit.point.x, 0, hit.point.z);
                }
            }
            else if (Input.GetMouseButtonDown(1))
            {
            }
        }

        void OnGUI()
        {
            if (GUI.Button(new Rect(0, 80, 120, 60), new GUIContent("加载场景")))
            {
                MapManager.Instance.LoadLevel(jsonScene, String.Empty, 0);
            }
        }

        protected void OnLoadFinish(int result)
        {
            LoadEntity();
            GameObject goEasyTouch = new GameObject();
            goEasyTouch.name = "EasyTouch";
            easyTouch = goEasyTouch.AddComponent<EasyTouch>();
            // These are static events, so each call to OnLoadFinish adds one more subscription and
            // the handlers then fire once per call.
            EasyTouch.On_SwipeStart += EasyTouch_On_SwipeStart;
            EasyTouch.On_SwipeEnd += EasyTouch_On_SwipeEnd;
        }

        /// <summary>
        /// GamePath.Init runs before any GamePath property is read. The cache's writable and
        /// streaming paths are set before AssetBundleCacheManager.Initialize runs. If Initialize
        /// returns a request, that request is awaited as a nested coroutine.
        /// </summary>
        protected IEnumerator InitAssetBundleLoader()
        {
            Looper.CreateForTest();
            GamePath.Init();

            string subPath = Utility.GetPlatformName() + "/";
            string localPath = GamePath.WritablePath;
            GameLogger.Init(GamePath.LogPath + "log.txt", LogLevel.All);
            AssetBundleWWWLoader.Initialize();
            AssetBundleCacheManager.SetAssetBundleWritablePath(GamePath.WritableAssetBundlePath);
            AssetBundleCacheManager.SetAssetBundleStreamingPath(GamePath.StreamingAssetsPath);
            var request = AssetBundleCacheManager.Initialize();
            if (request != null)
                yield return StartCoroutine(request);
        }

        protected void LoadEntity()
        {
            GameObject player = new GameObject();
            player.name = "Player";
            actor = player.AddComponent<ActorSystem.Actor>();
        }
        public void JoyStickStart()
        {
            joyStick = true;
        }
        public void JoyStickMove(Vector2 vec2)
        {
            // A move also marks the stick as held, so input is blocked even if JoyStickStart was
            // never received.
            joyStick = true;
        }
        public void JoyStickEnd()
        {
            // Releasing the stick lets Update handle mouse clicks again.
            joyStick = false;
        }

        void EasyTouch_On_SwipeStart(Gesture gesture)
        {
            Debug.Log("EasyTouch_On_SwipeStart");
           
        }

        void EasyTouch_On_SwipeEnd(Gesture gesture)
        {
            
        }

    }
}
