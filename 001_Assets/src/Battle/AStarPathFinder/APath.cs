/*
 * Holds a found path as an ordered list of x/z points with a read cursor. The pathfinder fills it
 * through AddNode, and callers read it with MoveToNextNode or GetNextNode, which hand out each
 * point once, in insertion order. Clear restores the empty, failed state so the object can be
 * reused.
 */
using LuaInterface;
using UnityEngine;
using System.Collections.Generic;

namespace AStarPathFinder
{
	public class APathNode
	{
		
		public float x;
		public float z;
	

		public APathNode(float _x, float _z)
		{

			x = _x;
			z = _z;
		}

		public override string ToString()
		{
			return "x:" + x + " z:" + z;
		}
	}
	
	

	public class APath 
	{
		[NoToLuaAttribute]
		public PathResultType resultType;
	
		[NoToLuaAttribute]
		public Vector3 startPosition;
		List<APathNode> nodeList = null;
		int nextNodeIndex;

		

		[NoToLuaAttribute]
		public APath () 
		{
			resultType = PathResultType.FIND_FAILED;
			nodeList = new List<APathNode> ();
			nextNodeIndex = 0;
		}
		[NoToLuaAttribute]
		public void Clear()
		{
			resultType = PathResultType.FIND_FAILED;
			nodeList.Clear ();
			nextNodeIndex = 0;
		}

		[NoToLuaAttribute]
		public void Init(Vector3 startPos)
		{
			startPosition = startPos;
		}
		public int TotalNun
		{
			get
			{
				return nodeList.Count;
			}
		}
		[NoToLuaAttribute]
		public int NextNodeIndex
		{
			get
			{
				return nextNodeIndex;
			}
			set
			{
				nextNodeIndex = value;
			}
		}
		[NoToLuaAttribute]
		public void AddNode(APathNode node)
		{
			nodeList.Add(node);
		}

		/// <summary>
		/// Returns the node at the cursor and then advances the cursor. Once every node has been
		/// read it returns null and leaves the cursor where it is.
		/// </summary>
		public APathNode MoveToNextNode()
		{
			if(NextNodeIndex >= TotalNun)
			{
				return null;
			}
			int index = NextNodeIndex ++;
			return nodeList[index];
		}
		//获取下一个坐标点,如果找到就返回true
		public bool GetNextNode(out float x, out float z)
		{
			APathNode node = MoveToNextNode();
			if(node == null)
			{
				x = 0;
				z = 0;
				return false;
			}
			x = node.x;
			z = node.z;
			return true;
			
		}

		public bool GetNode(int index ,out float x, out float z)
		{
			APathNode node = GetNodeByIndex(index);
			if(node == null)
			{
				x = 0;
				z = 0;
				return false;
			}
			x = node.x;
			z = node.z;
			return true;
			
		}

		public bool GetLastNode(out float x, out float z)
		{
			// On an empty list this asks for index -1, so it returns false with zeros.
			return GetNode(nodeList.Count-1,out x,out z);
		}

		/// <summary>
		/// True while the cursor points at the final unread node. With 3 nodes, after two
		/// MoveToNextNode calls the index is 2, which equals Count-1.
		/// </summary>
		public bool IsLastNode()
		{
			return NextNodeIndex == nodeList.Count-1;
		}

		public APathNode GetNodeByIndex(int index)
		{
			if(index >= 0 && nodeList.Count >index)
				return nodeList[index];

			return null;
		}

	}
}
