/*
 * Shows and hides the boss-entrance windows in response to the global create-window event, and
 * masks the other GUI layers while the main window is gone. After Init subscribes, OnCreateWindow
 * sends the main window to the masking logic and every other window to an asynchronous
 * asset-bundle load. When the load finishes, the window is built, cached under its name plus an
 * id, and, for boss-entrance windows, parented to the dialog layer and animated until it destroys
 * itself. The window cache and the mask handle live on one lazily created instance.
 */
using UnityEngine;
using System.Collections.Generic;
using Projection;
using Sensor;
using RAIN.Core;
using ActorSystem;
using GameCore;
using VELNOZO;
using System;
using Lua;
using DG.Tweening;
using UnityEngine.UI;
using Game;
using UIWidgets;
using GameAttr;
using Screensystem;
using Loaders;


namespace ActorSystem
{
    public class BossBornUIController
    {

        private GameObject guiRoot;

        /// <summary>
        /// Keyed by lower-cased window name, an underscore and the event's id argument, so each id
        /// gets its own cached window.
        /// </summary>
        private Dictionary<string, GameObject> uiCacheDic;
        /// <summary>
        /// Handle returned by MaskWindow; UnMaskWindow passes it back, so a mask must be taken
        /// before it can be released.
        /// </summary>
        private int currentMaskWindowValue;


        private static BossBornUIController mInstance;

        public static BossBornUIController Instance
        {
            get
            {
                // Created on first access, and InitData runs right away, so the cache and GUI_ROOT
                // lookup exist before any event arrives.
                if (mInstance == null)
                {
                    mInstance = new BossBornUIController();
                    mInstance.InitData();
                }
                return mInstance;
            }
        }

        private void InitData()
        {
            uiCacheDic = new Dictionary<string, GameObject>();
            FindGUIRoot();
        }

        public void Init()
        {
            MsgDispatcher.AddEventListener(GlobalEventType.ON_CREATE_WINDOW, OnCreateWindow);
        }

        /// <summary>
        /// Unsubscribes first, then closes every cached window, so no new window can be created
        /// during the teardown.
        /// </summary>
        public void UnRegesterEventListener()
        {
            MsgDispatcher.RemoveEventListener(GlobalEventType.ON_CREATE_WINDOW, OnCreateWindow);
            DestoryAll();
        }

        /// <summary>
        /// Expects param[0] as a bool create flag, param[2] as the window name, param[3] as an id,
        /// and on create param[4] as a boxed Vector4 and param[5] as a boxed float, because
        /// OnLoadedUI unboxes them with those exact types.
        /// </summary>
        public void OnCreateWindow(params object[] param)
        {
            if (param != null)
            {
                bool isCreate = (bool)param[0];
                string name = param[2] as string;
                name = name.ToLower();
                // The main window's appearance (isCreate true) lifts the mask, and its removal
                // masks the other layers.
                if (name.Equals("mainwin"))
                {
                    SetGUIRootState(isCreate);
                }
                else
                {
                    // For example, name "UIBossBorn" with id 3 gives the key "uibossborn_3".
                    string cacheName = name + "_" + param[3];
                    if (isCreate)
                    {
                        CreateUI(name, cacheName, param[4], param[5]);
                    }
                    else
                    {
                        DestoryUI(cacheName);
                    }
                }
            }
        }

        private void CreateUI(string name, string cacheName, object param1, object param2)
        {
            int refcount = 1;
            string path = string.Format("ui/windows/bossborn/{0}.ab", name);
            // The argument order matters, because OnLoadedUI reads the key at 0, the tween vector
            // at 1, the path at 2 and the hold time at 3.
            object[] args = new object[] { cacheName, param1, path, param2 };
            AssetLoader.LoadAssetAsGameObject(args, path, null, false, refcount, OnLoadedUI, null, AssetBundleBuilder.eABLoadPriority.eImportant);
        }

        private void OnLoadedUI(object[] args, GameObject go, Loaders.IAssetRef assetRef)
        {
            if (go!=null)
            {
                string path = (string)args[2];
                VELNOZOWindowLua w = UIManager.CreateWindow(go, -1, path);
                GameObject new_go = w.gameObject;
                string name = args[0] as string;
                new_go.name = name;
                Vector4 paramList = (Vector4)args[1];
                float second = (float)args[3];
                AddUI(new_go, name);

                // Only these windows are reparented and animated; any other bossborn window is
                // just created and cached.
                if (name.Contains("uibossborn"))
                {
                    TweenStart(new_go, paramList, second);
                }
            }
        }

        private void AddUI(GameObject go, string name)
        {
            // Closes any window already cached under this key before the new one replaces it, so a
            // repeated create does not leave two windows open.
            DestoryUI(name);
            uiCacheDic[name] = go;
        }

        private void DestoryUI(string name)
        {
            if (uiCacheDic.ContainsKey(name))
            {
                GameObject go = uiCacheDic[name];
                // Unity's overloaded null check also treats a destroyed window as null, so a
                // window already destroyed by its tween is skipped.
                if (go != null)
                {
                    VELNOZOWindowLua velnozo = go.GetComponent<VELNOZOWindowLua>();
                    velnozo.Close();
                }
            }
        }

        private void DestoryAll()
        {
            foreach (var item in uiCacheDic)
            {
                if (item.Value != null)
                {
                    VELNOZOWindowLua velnozo = item.Value.GetComponent<VELNOZOWindowLua>();
                    velnozo.Close();
                }
            }
        }

        private void SetGUIRootState(bool state)
        {
            if (state)
            {
                VELNOZOMaskManager.Instance.UnMaskWindow(currentMaskWindowValue);
            }
            else
            {
                currentMaskWindowValue = VELNOZOMaskManager.Instance.MaskWindow(GUIWindowType.BottomUI, GUIWindowType.HUDFlow
                    , GUIWindowType.HUDName, GUIWindowType.SceneUI, GUIWindowType.WindowUI, GUIWindowType.ModelAnd3DUI
                    , GUIWindowType.UISystemMsgTip);
            }
        }

        private void FindGUIRoot()
        {
            if (guiRoot == null)
            {
                guiRoot = GameObject.Find("GUI_ROOT");
            }
        }

        private RectTransform m_goBossBornBG;
        private RectTransform m_goBossBornText;

        /// <summary>
        /// The paramList fields are x for the slide time, y for the final scale, z for that scale's
        /// duration and w for the fade duration, while second is how long the scale-to-1 tween
        /// lasts. With (0.3, 1.5, 0.2, 0.5) and second 1, both pieces slide for 0.3 s, hold at
        /// scale 1 for 1 s, then grow to 1.5 over 0.2 s while fading over 0.5 s, and the window is
        /// destroyed about 1.8 s after the start.
        /// </summary>
        private void TweenStart(GameObject go, Vector4 paramList, float second)
        {
            Transform parentTrans = guiRoot.transform.Find("DialogUIContain/Canvas_DialogLayer");

            go.transform.SetParent(parentTrans);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            m_goBossBornBG = go.transform.Find("BossBornBG").GetComponent<RectTransform>();
            m_goBossBornText = go.transform.Find("BossBornText").GetComponent<RectTransform>();
            Image imageBg = m_goBossBornBG.GetComponent<Image>();
            Image imageText = m_goBossBornText.GetComponent<Image>();

            Vector2 vector = new Vector2(0,256);

            // The background starts 512 units left of its target and the text starts 512 units
            // right of it, so they slide in from opposite sides and meet at (0, 256).
            m_goBossBornBG.anchoredPosition3D = new Vector3(-512, 256, 0);
            m_goBossBornText.anchoredPosition3D = new Vector3(512, 256, 0);

           m_goBossBornText.DOAnchorPos(vector, paramList.x).OnComplete(() =>
           {
               m_goBossBornText.DOScale(1, second).OnComplete(() =>
               {
                   m_goBossBornText.DOScale(paramList.y, paramList.z);
                   // Only this chain destroys the window, when the background fade ends; the other
                   // chain fades the text image over the same time.
                   imageBg.DOFade(0, paramList.w).OnComplete(()=> {
                        GameObject.Destroy(go);
                    });
               });
           });

            m_goBossBornBG.DOAnchorPos(vector, paramList.x).OnComplete(() =>
            {
                m_goBossBornBG.DOScale(1, second).OnComplete(() =>
                {
                    m_goBossBornBG.DOScale(paramList.y, paramList.z);
                    imageText.DOFade(0, paramList.w);
                });
            });
        }
    }
}
