/*
 * Gives UI canvases and renderers under one root consecutive sorting orders in hierarchy order,
 * starting from the root Canvas's sortingOrder. SetRoot stores the root and makes sure it carries
 * an agent. ReorderAll only raises a shared flag; the first agent whose LateUpdate runs that frame
 * clears it and reorders every active agent under the root once. Agents with isUI get their own
 * Canvas with overrideSorting, while other agents set sortingOrder on the renderers beneath them.
 * All of this state is static, so one root is served at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using AdvancedInspector;

// 用UI deptth sort来排序
// 使用方法: 在需要排序的游戏对象上添加本脚本，本脚本会使用SetRoot设置的根Canvas之sortingOrder进行排序
[DisallowMultipleComponent]
[AdvancedInspector]
public class SortOrderedRenderAgent : MonoBehaviour
{
    static GameObject _uiRoot;              // UIRoot
    static int _order;                     // 排序序列起点
    static bool _refreshAllFlag;           // 是否需要重新排序

    [NoToLua, Inspect]
    public int order;               // 所在排序序列
    [NoToLua, Inspect]
    public bool isUI;               // 是否UI

    private Canvas _canvas;         // 如果isUI==true，那么所属Canvas对象引用

    /// <summary>
    /// Shared scratch buffers, cleared after each use.
    /// </summary>
    private static List<Renderer> _rendererList = new List<Renderer>();
    private static List<SortOrderedRenderAgent> _agentList = new List<SortOrderedRenderAgent>();

    [GroupAttribute("测试")]
    [NoToLua, Inspect, Descriptor("Root")]
    public GameObject TestRoot;
    [NoToLua, Inspect, GroupAttribute("测试"), Descriptor("设置Root")]
    public void Test_SetRoot() 
    {
        SortOrderedRenderAgent.SetRoot(this.TestRoot);
    }

    [NoToLua, Inspect, GroupAttribute("测试"), Descriptor("重新排序")]
    public void Test_OnRefreshAllFlag()
    {
        SortOrderedRenderAgent.ReorderAll();
    }

    protected void Awake()
    {
		// An effect object is only recorded as CurUIEffectObj and gets no canvas.
		if (this.GetComponent<GameEffects.EffectObjectBase>())
		{
            CurUIEffectObj = this.gameObject;
			return;
		}

        // isUI is read only here, so it must be set before Awake; a new Canvas also gets a
        // GraphicRaycaster so UI beneath it still receives raycasts.
        if (isUI)
        {
            _canvas = GetComponent<Canvas>();

            if (_canvas == null)
            {
                _canvas = gameObject.AddComponent<Canvas>();
                gameObject.AddComponent<GraphicRaycaster>();
            }
        }
    }

    protected void OnDestroy()
    {
        _canvas = null;
    }

    protected void LateUpdate()
    {
        // Whichever agent's LateUpdate runs first handles the flag, so several ReorderAll calls in
        // one frame cause a single reorder.
        if (_refreshAllFlag)
        {
            _refreshAllFlag = false;
            DoReorderAll();
        }
    }

    void Refresh(string LayerName)
    {
        // Takes the next number from the shared counter.
        order = _order++;

        if (_canvas != null)
        {
            if (!_canvas.overrideSorting)
                _canvas.overrideSorting = true;
            if (_canvas.sortingOrder != order)
                _canvas.sortingOrder = order;
            if (_canvas.sortingLayerName != LayerName)
                _canvas.sortingLayerName = LayerName;
        }
        else
        {
            // Only active renderers are found; every renderer under this agent, including those
            // under nested agents, gets this order, and nested agents that come later in the list
            // overwrite their own subtrees.
            GetComponentsInChildren<Renderer>(false, _rendererList);

            for (int i = 0; i < _rendererList.Count; i++)
            {
                _rendererList[i].sortingLayerName = LayerName;
                _rendererList[i].sortingOrder = order;
            }

            _rendererList.Clear();
        }
    }

    // 场景上有新UI加入或减少，调用本方法，刷新排序序列
    public static void ReorderAll()
    {
        _refreshAllFlag = true;
    }

    static void DoReorderAll()
    {
        // Without a root, or with a root that has no Canvas, nothing is reordered, although the
        // flag has already been cleared.
        if (_uiRoot == null)
            return;

        Canvas _rootCanvas = _uiRoot.GetComponent<Canvas>();
        if (_rootCanvas == null)
            return;

        // E.g. a root sortingOrder of 10 with agents root, A and B in hierarchy order gives them
        // 10, 11 and 12.
        _order = _rootCanvas.sortingOrder;

        // Parents come before children in this list, so deeper agents override the root agent's
        // broad assignment.
        _uiRoot.GetComponentsInChildren<SortOrderedRenderAgent>(false, _agentList);

        for (int i = 0; i < _agentList.Count; i++)
            _agentList[i].Refresh(_rootCanvas.sortingLayerName);

        _agentList.Clear();

    }

    // 特效专用的添加UI裁切的示例代码
    static GameObject CurUIEffectObj;
	/// <summary>
	/// Projects the current effect's position to screen space with the parent canvas's camera, then
	/// adds an agent to each graphic under that point that is drawn above the parent graphic. This
	/// needs CurUIEffectObj to be set and its parent graphic's canvas to have a world camera.
	/// </summary>
	private static void CheckUIEffectPosCoverUI()
	{
		Graphic graphicContent = CurUIEffectObj.transform.parent.GetComponent<Graphic>();

		if (graphicContent && graphicContent.canvas)
		{
            List<Graphic> results = new List<Graphic>();
			Vector3 pos = graphicContent.canvas.worldCamera.WorldToScreenPoint(CurUIEffectObj.transform.position);
			SortOrderedRenderAgent.GetRaycastGraphic(
				graphicContent.canvas,
				graphicContent.canvas.worldCamera,
				pos,
				results,
				graphicContent.depth);

            foreach (var item in results)
            {
                if (!item.gameObject.GetComponent<SortOrderedRenderAgent>())
                {
                    item.gameObject.AddComponent<SortOrderedRenderAgent>();
                }
            }
		}
	}
    /// <summary>
    /// Tests each graphic registered to the canvas: first a rect check, then Graphic.Raycast, which
    /// applies the graphic's raycast filters; only graphics with depth above the given depth are
    /// kept.
    /// </summary>
    private static void GetRaycastGraphic(Canvas canvas, Camera eventCamera, Vector2 pointerPosition, List<Graphic> results, int depth)
    {
        IList<Graphic> foundGraphics = GraphicRegistry.GetGraphicsForCanvas(canvas);
		for (int i = 0; i < foundGraphics.Count; ++i)
		{
			Graphic graphic = foundGraphics[i];

            if (!RectTransformUtility.RectangleContainsScreenPoint(graphic.rectTransform, pointerPosition, eventCamera))
                continue;

			if (graphic.Raycast(pointerPosition, eventCamera))
            {
                if (graphic.depth > depth)
				    results.Add(graphic);
            }
		}
    }
	
	/// <summary>
	/// The root's agent supplies at least one LateUpdate to process the flag; SetRoot does not
	/// itself trigger a reorder.
	/// </summary>
	public static void SetRoot(GameObject Root)
	{
        _uiRoot = Root;
		SortOrderedRenderAgent l_agent = _uiRoot.gameObject.GetComponent<SortOrderedRenderAgent>();
		if (l_agent == null)
		{
			_uiRoot.gameObject.AddComponent<SortOrderedRenderAgent>();
		}
	}
}
