/*
 * Central UI hub component. Awake publishes the instance as a static singleton, reads the scale of
 * the first canvas, and passes the UI camera to GameFrame. The toast, notify and error-box methods
 * each instantiate a prefab, write the text into its VELNOZOTextArea, and parent it as the last
 * sibling of the canvas at toastCanvasIndex, so it draws over that canvas's earlier children. The
 * remaining methods reparent UI under indexed canvases, assign cameras to canvases, switch
 * raycasting on a window's canvases, and forward masking calls to VELNOZOMaskManager.
 * StartupWindows only holds lists of names.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using LuaInterface;

namespace VELNOZO
{
    [AdvancedInspector.AdvancedInspector]
    public class VELNOZOManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so callers that read it before this component awakes get null.
        /// </summary>
        public static VELNOZOManager Instance;

        [AdvancedInspector.Inspect]
        public Camera UICamera;

        [AdvancedInspector.Inspect]
        public Camera BottomUICamera;

        #region 预制体
        [AdvancedInspector.Group("Runtime", Description = "一般配置")]
        [AdvancedInspector.Inspect]
        [SerializeField]
        public GameObject ToastPrefab;
        [AdvancedInspector.Group("Runtime", Description = "一般配置")]
        [AdvancedInspector.Inspect]
        [SerializeField]
        public GameObject NotifyPrefab;
        [AdvancedInspector.Group("Runtime", Description = "一般配置")]
        [AdvancedInspector.Inspect]
        [SerializeField]
        public GameObject ErrorBoxPrefab;
        #endregion

        #region 运行时动态生成的GameObject
        Transform this_transform;
        [AdvancedInspector.Group("Runtime", Description = "一般配置")]
        [AdvancedInspector.Inspect]
        [SerializeField]
        public Transform UIActorRoot;
        /// <summary>
        /// Ordered canvas roots, addressed by index in AddUIToCanvas and the Show methods. Awake
        /// reads element 0, so the list must not be empty at that point.
        /// </summary>
        [AdvancedInspector.Group("Runtime", Description = "一般配置")]
        [AdvancedInspector.Inspect]
        [SerializeField]
        public List<Transform> UICanvas = new List<Transform>();

        public int UITouchMaskID = 4;
        [NoToLua]
        [AdvancedInspector.Inspect]
        public Transform WndTouchMask;
        #endregion

        /// <summary>
        /// Starts at (1,1). Awake replaces it with the first canvas's localScale.
        /// </summary>
        private Vector2 mCanvasScaleValue = Vector2.one;
        [AdvancedInspector.Inspect]
        public Vector2 CanvasScaleValue
        {
            get
            {
                return mCanvasScaleValue;
            }
        }

        /// <summary>
        /// Index into UICanvas used by the toast, notify and error-box methods. With the default of
        /// 10, UICanvas needs at least 11 entries for those calls.
        /// </summary>
        [AdvancedInspector.Inspect]
        public int toastCanvasIndex = 10;

        void Awake()
        {
            VELNOZOManager.Instance = this;
            // The implicit Vector3 to Vector2 conversion keeps x and y and drops z.
            this.mCanvasScaleValue = UICanvas[0].GetComponent<RectTransform>().localScale;
            GameFrame.UICamera = this.UICamera;
        }

        void Start()
        {
            this_transform = transform;
        }    

        public void Initialize()
        {
        }

        /// <summary>
        /// 设置遮罩Mask的active状态
        /// </summary>
        /// <param name="active"></param>
        public void SetTouchActive(bool active)
        {
        }

        /// <summary>
        /// 注册出错时弹出错误提示框
        /// </summary>
        public void RegisterShowErrorBox(bool register)
        {
            // Delegate subscription stacks. Passing true twice adds the handler twice, so each
            // matching log opens two boxes. Each false call removes only one subscription.
            if (register)
            {
                Application.logMessageReceived += ShowErrorBox;
            }
            else
            {
                Application.logMessageReceived -= ShowErrorBox;
            }
        }

        #region Toast

        /// <summary>
        /// The delay, 3 seconds unless given, is stored on the VELNOZOToast component of the same
        /// instance once the toast is parented.
        /// </summary>
        public void ShowToast(string text, float delay = 3.0f)
        {
            GameObject go = Instantiate<GameObject>(this.ToastPrefab);
            VELNOZOTextArea Toast = go.GetComponent<VELNOZOTextArea>();
            Toast.Content = text;

            int index = toastCanvasIndex;

            // With worldPositionStays set to false, the prefab keeps its local layout relative to
            // the canvas. Its world position is not preserved.
            go.transform.SetParent(this.UICanvas[index].transform, false);
            go.transform.SetAsLastSibling();

            VELNOZOToast toast = go.GetComponent<VELNOZOToast>();
            toast.delay = delay;
        }

        #endregion

        /// <summary>
        /// The object argument is cast to GameObject, so any other type throws
        /// InvalidCastException. The component is looked up by its type name string.
        /// </summary>
        public Component GetCustomComponent(object gameObject, string componentType)
        {
            GameObject go = (GameObject)gameObject;
            Component component = go.GetComponent(componentType);

            return component;
        }

        /// <summary>
        /// Same placement as ShowToast, but no delay value is set.
        /// </summary>
        public void ShowNotify(string text)
        {
            GameObject go = Instantiate<GameObject>(this.NotifyPrefab);
            VELNOZOTextArea notify = go.GetComponent<VELNOZOTextArea>();
            notify.Content = text;

            int index = toastCanvasIndex;
            go.transform.SetParent(this.UICanvas[index].transform, false);
            go.transform.SetAsLastSibling();

        }

        /// <summary>
        /// The signature matches Application.logMessageReceived. Every type except Log opens a box.
        /// For example, Error with condition "x" gives "[Error]:x" followed by a CRLF and the stack
        /// trace.
        /// </summary>
        public void ShowErrorBox(string condition, string stackTrace, LogType type)
        {
            if (type != LogType.Log)
            {
                string errorContent = string.Format("[{0}]:{1}\r\n{2}", type, condition, stackTrace);

                GameObject go = Instantiate<GameObject>(this.ErrorBoxPrefab.gameObject);             
                VELNOZOTextArea textArea = go.GetComponentInChildren<VELNOZOTextArea>();
                textArea.Content = errorContent;


                int index = toastCanvasIndex;
                go.transform.SetParent(this.UICanvas[index].transform, false);
                go.transform.SetAsLastSibling();
                    
                ScrollRect scrollRect = go.GetComponentInChildren<ScrollRect>();
                // (0,1) scrolls the view to its top-left, so the start of the message shows first.
                scrollRect.normalizedPosition = new Vector2(0, 1);
            }
        }

        /// <summary>
        /// A null ui does nothing. An index outside UICanvas, including a negative one, parents the
        /// ui under this manager's own transform. For example, with 3 canvases, index 3 falls back
        /// to the manager.
        /// </summary>
        public void AddUIToCanvas(Transform ui, int index)
        {
            if (ui != null)
            {
                Transform parent = this.transform;

                if (index >= 0 && index < UICanvas.Count)
                {
                    parent = UICanvas[index];
                }

                ui.SetParent(parent, false);
            }
        }

        public void SetUIActorActive(bool value)
        {
            if (UIActorRoot == null)
            {
                Debug.LogWarning("UI Actor Root is null");
                return;
            }

            // Checking activeSelf first skips SetActive when the state already matches.
            if (UIActorRoot.gameObject.activeSelf != value)
            {
                UIActorRoot.gameObject.SetActive(value);
            }
        }

        public void SetCanvasCameraToBottom(Canvas canvas)
        {
            if (canvas != null)
            {
                // The render mode is forced to ScreenSpaceCamera so that worldCamera is used for
                // rendering.
                canvas.renderMode = RenderMode.ScreenSpaceCamera;
                canvas.worldCamera = BottomUICamera;
            }
        }

        /// <summary>
        /// Every masking overload forwards to VELNOZOMaskManager.Instance. The int form returns
        /// that manager's result unchanged.
        /// </summary>
        public int MaskWindow(int maskValue)
        {
            return VELNOZOMaskManager.Instance.MaskWindow(maskValue);
        }

        [NoToLua]
        public int MaskWindow(params GUIWindowType[] windiowType)
        {
            return VELNOZOMaskManager.Instance.MaskWindow(windiowType);
        }

        public void UnMaskWindow(int unMaskValue)
        {
            VELNOZOMaskManager.Instance.UnMaskWindow(unMaskValue);
        }

        [NoToLua]
        public void UnMaskWindow(params GUIWindowType[] windiowType)
        {
            VELNOZOMaskManager.Instance.UnMaskWindow(windiowType);
        }

        /// <summary>
        /// Only canvases under go that GetComponentsInChildren returns are changed. Each canvas
        /// object moves to uiLayer, and its GraphicRaycaster is disabled so pointer input stops
        /// reaching that canvas. Children of the canvas objects keep their own layer.
        /// </summary>
        public void MaskTargetWindow(GameObject go, int uiLayer)
        {
            if (go != null)
            {
                Canvas[] canvases = go.GetComponentsInChildren<Canvas>();
                if (canvases != null)
                {
                    for (int i = 0; i < canvases.Length; i++)
                    {
                        Canvas canvas = canvases[i];
                        canvas.gameObject.layer = uiLayer;

                        GraphicRaycaster ray = canvas.gameObject.GetComponent<GraphicRaycaster>();
                        if (ray != null)
                        {
                            ray.enabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors MaskTargetWindow. It sets the given layer and re-enables each canvas's
        /// GraphicRaycaster, so the caller must pass the layer the window should return to.
        /// </summary>
        public void UnMaskTargetWindow(GameObject go, int uiLayer)
        {
            if (go != null)
            {
                Canvas[] canvases = go.GetComponentsInChildren<Canvas>();
                if (canvases != null)
                {
                    for (int i = 0; i < canvases.Length; i++)
                    {
                        Canvas canvas = canvases[i];
                        canvas.gameObject.layer = uiLayer;

                        GraphicRaycaster ray = canvas.gameObject.GetComponent<GraphicRaycaster>();
                        if (ray != null)
                        {
                            ray.enabled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike SetCanvasCameraToBottom, the render mode is left as it is, and only the camera is
        /// assigned.
        /// </summary>
        public void SetCanvasCamera(GameObject canvasGameObject)
        {
            if (canvasGameObject != null)
            {
                Canvas canvas = canvasGameObject.GetComponent<Canvas>();

                if (canvas != null)
                {
                    canvas.worldCamera = UICamera;
                }
            }
        }
    }

    /// <summary>
    /// Plain data container with public list fields and no behavior.
    /// </summary>
    public class StartupWindows
    {
        public class Entry
        {
            public string name;
            public List<string> show_windows;

            /// <summary>
            /// Names listed per game-mode entry, separate from show_windows.
            /// </summary>
            public List<string> close_cachedGameUI_before_show_windows;
        }

        public List<string> fonts;
        public List<Entry> gamemodeUI;
        public List<string> cachedGameUI;
    }
}
