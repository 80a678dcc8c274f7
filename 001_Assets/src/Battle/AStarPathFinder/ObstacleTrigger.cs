/*
 * Declares named list types for trigger rectangles and a reusable dictionary that maps int keys to
 * uint path lengths.
 */
using GameState;
using UnityEngine;
using SceneEditor;
using System.Collections.Generic;

namespace AStarPathFinder
{
	public class ObstacleTrigger:List<SETriggerRectData>{}

	public class EventTrigger:List<SETriggerRectData>{}

	/// <summary>
	/// 存储玩家与怪物的路径长度
	/// 为避免逐帧创建寻路路径长度变量
	/// 新增的结构
	/// </summary>
	public class PathCostMap
    {
        public Dictionary<int, uint> CostMap = new Dictionary<int, uint>();
    }
}
