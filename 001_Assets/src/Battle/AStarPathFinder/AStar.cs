/*
 * Keeps the grid as an array indexed [z, x], where a null cell is not navigable, and answers
 * per-cell questions about movability, edges, area IDs, heights and event bits. Each node also
 * carries search state. The open list is a doubly linked list threaded through the nodes and
 * ordered by f, so the tail, _lastOpenNode, holds the lowest cost. openNode inserts into it,
 * reopenNode moves a node after its cost drops, and closeNode unlinks it. stepByStep makes a
 * greedy one-cell move toward a target.
 */
using UnityEngine;
using System;

namespace AStarPathFinder
{
	/// <summary>
	/// 节点类
	/// </summary>
	public class ASNode
	{
		/// <summary>
		/// A node goes from original to open when openNode links it, then to close in closeNode,
		/// and back to original in reset.
		/// </summary>
		public const int NODE_STATE_ORIGINAL = 0;
		public const int NODE_STATE_OPEN = 1;
		public const int NODE_STATE_CLOSE = 2;
		public ushort x;
		public ushort z;
		public float	 y;
		public UInt32 f;
		public UInt32 g;
		public UInt32 h;
		//是否可行走
		public bool walkable;

		public int prop;
		public int areaID;
		public int eventID;
		public int runtime_block_ref;
		public int markTag = -1;
        public byte state;
		public short prevX;
		public short prevZ;
		public ASNode prevNode;
		public ASNode nextNode;
	}

	public class AStar
	{
		public const int PATHFINDING_ERROR_NONE = 0;
		public const int PATHFINDING_ERROR_START_POINT = 1;
		public const int PATHFINDING_ERROR_TARGET_POINT = 2;
		public const int PATHFINDINT_ERROR_CANOTMOVE_START_POINT = 3;
		public const int PATHFINDINT_ERROR_CANOTMOVE_END_POINT = 4;
		public const int PATHFINDING_ERROR_NOT_FOUND = 5;
		public const int PATHFINDING_ERROR_START_END_SAME = 6;
		public const int DIAGONAL_COST = 14;
		public const int VERTICAL_COST = 10;

		/// <summary>
		/// Same values as VERTICAL_COST and DIAGONAL_COST. AROUND_X/AROUND_Z list the eight
		/// neighbour offsets in a fixed order, and that order decides ties in stepByStep.
		/// </summary>
		public static uint[] MOVE_COST = new uint[] { 10, 14 };
		public static int[] AROUND_X = new int[] { 0, 1, 1, 1, 0, -1, -1, -1 };
		public static int[] AROUND_Z = new int[] { -1, -1, 0, 1, 1, 1, 0, -1 };
		public static int[] EXTRA_ROUND_X = new int[] { 0, 0, 0, 0, 0, -1, 0, 0 };
		public static int[] EXTRA_ROUND_Z = new int[] { 0, -1, 0, 0, 0, 0, 0, 0 };

		private ASNode _lastOpenNode;
		internal ASNode[,] _nodes;
		public int _numCols;
		public int _numRows;
		private int _markTag;
		private ObstacleTrigger _userObstacle;
		internal byte[,] _ObstacleLayer;

		public ObstacleTrigger UserObstacle
		{
			get
			{
				return _userObstacle;
			}
			set
			{
				_userObstacle = value;
			}
		}

		/// <summary>
		/// Sizes both layers to numRow by numCol and stores each listed cell at [z, x]. Cells
		/// missing from the list stay null and count as not navigable. Every listed x and z must
		/// fall inside the declared size, or the array store throws.
		/// </summary>
		public void initGrid(ASNodeInfoList nodelist)
		{
			_numCols = nodelist.numCol;
			_numRows = nodelist.numRow;
			_nodes = new ASNode[_numRows, _numCols];
			_ObstacleLayer = new byte[_numRows, _numCols];
			for (int i = 0; i < nodelist.nodeArray.Count; i++)
			{
				ASNodeInfo info = nodelist.nodeArray[i];
				ASNode node = new ASNode();
				ushort nodeX = (ushort)info.x;
				ushort nodeZ = (ushort)info.z;
				node.prop = info.prop;
				node.areaID = info.areaID;
				node.eventID = info.eventID;
				node.x = nodeX;
				node.y = info.y;
				node.z = nodeZ;
				_nodes[nodeZ, nodeX] = node;
			}
		}

		private bool inBound(int x, int z)
		{
			return x >= 0 && x < _numCols && z >= 0 && z < _numRows;
		}

		internal bool isNavNode(int x, int z)
		{
			return _nodes[z, x] != null;
		}

		/// <summary>
		/// There is no bounds check, so callers must pass in-bound coordinates. The obstacle layer
		/// blocks a cell only while a UserObstacle is assigned.
		/// </summary>
		internal bool canMove(int x, int z)
		{
			if (_userObstacle != null && _ObstacleLayer[z, x] != 0)
				return false;

			ASNode node = _nodes[z, x];
			return node != null && (node.prop & (int)ASNodeInfo.TileProp.ClientCannotMove) == 0;
		}

		internal bool isEdge(int x, int z)
		{
			ASNode node = _nodes[z, x];
			if (node == null)
				return false;
			return isEdge(node);
		}

		internal bool isEdge(ASNode node)
		{
			return (node.prop & (int)ASNodeInfo.TileProp.Edge) != 0;
		}

		internal bool isClientCannotMove(int x, int z)
		{
			ASNode node = _nodes[z, x];
			if (node == null)
				return false;
			return (node.prop & (int)ASNodeInfo.TileProp.ClientCannotMove) != 0;
		}

		internal bool isEdgeWithBound(int x, int z)
		{
			if (!inBound(x, z))
				return false;
			return isEdge(x, z);
		}

		/// <summary>
		/// Besides clearing this node's search fields, this also forgets the whole open list by
		/// nulling _lastOpenNode, and it bumps _markTag.
		/// </summary>
		private void reset(int x, int z)
		{
			ASNode node = _nodes[z, x];
			node.f = 0;
			node.g = 0;
			node.h = 0;
			node.prevX = 0;
			node.prevZ = 0;
			node.state = ASNode.NODE_STATE_ORIGINAL;
			node.prevNode = null;
			node.nextNode = null;
			_lastOpenNode = null;
			_markTag++;
		}

		/// <summary>
		/// Only an open node is unlinked: its neighbours are joined to each other, and if it was
		/// the tail, the tail moves back to its predecessor.
		/// </summary>
		private void closeNode(ASNode node)
		{
			if (node.state == ASNode.NODE_STATE_OPEN)
			{
				if (node.prevNode != null)
					node.prevNode.nextNode = node.nextNode;
				if (node.nextNode != null)
					node.nextNode.prevNode = node.prevNode;
				if (node == _lastOpenNode)
					_lastOpenNode = node.prevNode;
			}
			node.state = ASNode.NODE_STATE_CLOSE;
		}

		// 开放列表按f值排序,_lastOpenNode为f值最小的节点
		private void openNode(ASNode node)
		{
			uint cost = node.g + node.h;
			ASNode cursor = _lastOpenNode;
			node.state = ASNode.NODE_STATE_OPEN;
			node.f = cost;
			if (cursor == null)
			{
				_lastOpenNode = node;
				node.prevNode = null;
				node.nextNode = null;
				return;
			}

			// Walks from the tail toward the head past every node cheaper than this one. Reaching
			// the head means the new node costs the most, so it becomes the new head.
			while (cursor.f < cost)
			{
				if (cursor.prevNode == null)
				{
					cursor.prevNode = node;
					node.prevNode = null;
					node.nextNode = cursor;
					return;
				}
				cursor = cursor.prevNode;
			}

			// Inserts after the first node with f >= cost. Among equal costs the newer node
			// therefore sits nearer the tail and is taken first. With no successor, it becomes the
			// tail.
			node.prevNode = cursor;
			if (cursor.nextNode != null)
			{
				node.nextNode = cursor.nextNode;
				cursor.nextNode.prevNode = node;
				cursor.nextNode = node;
			}
			else
			{
				node.nextNode = null;
				cursor.nextNode = node;
				_lastOpenNode = node;
			}
		}

		/// <summary>
		/// Runs after a node's g drops, so the node only ever moves toward the tail. If its
		/// successor already costs no more, the order still holds and nothing moves. Otherwise it
		/// skips the costlier successors and relinks before the first one that is not costlier, or
		/// at the tail.
		/// </summary>
		private void reopenNode(ASNode node)
		{
			uint cost = node.g + node.h;
			ASNode cursor = node.nextNode;
			node.f = cost;
			if (cursor == null || cursor.f <= cost)
				return;

			do
			{
				cursor = cursor.nextNode;
			} while (cursor != null && cursor.f > cost);

			if (node.prevNode != null)
				node.prevNode.nextNode = node.nextNode;
			if (node.nextNode != null)
				node.nextNode.prevNode = node.prevNode;

			if (cursor != null)
			{
				node.nextNode = cursor;
				if (cursor.prevNode != null)
				{
					node.prevNode = cursor.prevNode;
					cursor.prevNode.nextNode = node;
				}
				else
				{
					node.prevNode = null;
				}
				cursor.prevNode = node;
			}
			else
			{
				node.prevNode = _lastOpenNode;
				node.nextNode = null;
				_lastOpenNode.nextNode = node;
				_lastOpenNode = node;
			}
		}

		/// <summary>
		/// Among the in-bound, movable neighbours of (sx, sz), writes the one nearest (tx, tz) by
		/// squared distance back into tx/tz, and the first in AROUND order wins ties. From (5,5)
		/// toward (8,5), (6,5) scores 4 and beats (6,4) and (6,6) at 5. If no neighbour can be
		/// entered, it returns false and leaves tx/tz unchanged.
		/// </summary>
		public bool stepByStep(int sx, int sz, ref int tx, ref int tz)
		{
			int minDist = int.MaxValue;
			int targetX = tx;
			int targetZ = tz;
			for (int i = 0; i < 8; i++)
			{
				int nx = sx + AROUND_X[i];
				int nz = sz + AROUND_Z[i];
				if (inBound(nx, nz) && canMove(nx, nz))
				{
					int dx = targetX - nx;
					int dz = targetZ - nz;
					int dist = dx * dx + dz * dz;
					if (dist < minDist)
					{
						minDist = dist;
						tx = nx;
						tz = nz;
					}
				}
			}
			return minDist != int.MaxValue;
		}

		internal bool CheckSameArea(ASNode a, ASNode b)
		{
			if (a == null || b == null)
				return false;
			return a.areaID == b.areaID;
		}

		internal bool CheckSameArea(int x1, int z1, int x2, int z2)
		{
			ASNode first = _nodes[z1, x1];
			ASNode second = _nodes[z2, x2];
			if (first == null || second == null)
				return false;
			return first.areaID == second.areaID;
		}

		public void SetNodeArea(int x, int z, int _areaID)
		{
			if (!inBound(x, z))
				return;
			ASNode node = _nodes[z, x];
			if (node != null)
				node.areaID = _areaID;
		}

		public void ClearNodeArea(int x, int z)
		{
			if (!inBound(x, z))
				return;
			ASNode node = _nodes[z, x];
			if (node != null)
				node.areaID = 0;
		}

		public int GetNodeArea(int x, int z)
		{
			if (!inBound(x, z))
				return -1;
			ASNode node = _nodes[z, x];
			if (node == null)
				return -1;
			return node.areaID;
		}

		public bool GetNodeHeight(int x, int z, out float y)
		{
			y = 0;
			if (!inBound(x, z))
				return false;
			ASNode node = _nodes[z, x];
			if (node == null)
				return false;
			y = node.y;
			return true;
		}

		public void SetNodeEvent(int x, int z, int _eventID)
		{
			if (!inBound(x, z))
				return;
			ASNode node = _nodes[z, x];
			if (node != null)
				node.eventID = _eventID;
		}

		/// <summary>
		/// Overwrites only when the cell still holds oldId or no event (0).
		/// </summary>
		public void ReplaceNodeEvent(int x, int z, int oldId, int newId)
		{
			if (!inBound(x, z))
				return;
			ASNode node = _nodes[z, x];
			if (node == null)
				return;
			if (node.eventID == oldId || node.eventID == 0)
				node.eventID = newId;
		}

		public int GetNodeEvent(int x, int z)
		{
			if (!inBound(x, z))
				return 0;
			ASNode node = _nodes[z, x];
			if (node == null)
				return 0;
			return node.eventID;
		}

		// 每种事件类型占5位,返回该类型下第一个被设置的位
		public int GetNodeEventByType(int x, int z, int ty)
		{
			if (!inBound(x, z))
				return 0;
			ASNode node = _nodes[z, x];
			if (node == null)
				return 0;
			// Checks bit ty*5+level for levels 0-4. For ty = 1 and eventID 64 (bit 6) it returns
			// level 1. A result of 0 means either that level 0's bit is set or that no bit is set.
			for (int level = 0; level < 5; level++)
			{
				int mask = 1 << (ty * 5 + level);
				if ((node.eventID & mask) == mask)
					return level;
			}
			return 0;
		}
	}
}
