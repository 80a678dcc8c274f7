/*
 * Wraps a Unity NavMeshPath and steps through its corners one at a time. Callers assign Path, then
 * call ResetPath to cache the corner count. MoveToNextNode advances, while HasNextNode and
 * CurIndex report progress.
 */
using UnityEngine;
using UnityEngine.AI;

namespace AStarPathFinder
{
	/// <summary>
	/// 定制的路径描述
	/// </summary>
	public class NavMeshPathEx
	{
		private int m_pathid;
		private NavMeshPath m_path = new NavMeshPath();

		private int cur_index;
		private int m_totalNum;

		System.Collections.Generic.List<NavMeshPath> m_allpath = new System.Collections.Generic.List<NavMeshPath>();

		private int m_index = 1;

		public int pathID{ 
			get {
				return m_pathid;
			}
		}
		
		/// <summary>
		/// 目标路径
		/// </summary>
		/// <value>The path.</value>
		public NavMeshPath Path
		{
			get{
				return m_path;
			}
			set {
				m_path = value;
			}
		}
		
		
		public NavMeshPathStatus Status
		{
			get {
				return m_path.status;
			}
		}
		
		
		public bool HasPath{
			get {
				return m_path.corners.Length > 0;
			}
		}

		public int PathLength{
			get{
				return m_totalNum;
			}
		}

		public int CurIndex{
			get{
				return cur_index;
			}
		}

		/// <summary>
		/// Call this after assigning Path, because the step methods use this cached count, not the
		/// live corners. m_index starts at 1, so corner 0, the path's start, is skipped.
		/// </summary>
		public void ResetPath()
		{
			if ( m_path != null )
			{
				m_totalNum = m_path.corners.Length;
				m_index = 1;
	            cur_index = 0;
			}
		}
		
		/// <summary>
		/// Returns true once finished. With 3 corners, the first two calls yield corners[1] and
		/// corners[2]; the third returns true with Vector3.zero and sets CurIndex to 3.
		/// </summary>
		public bool MoveToNextNode( out Vector3 nextPos )
		{
			if( m_index >= m_totalNum)
			{
				nextPos = Vector3.zero;
				cur_index = m_totalNum;
				return true;
			}
			
			nextPos = m_path.corners[m_index];
			
			m_index++;
			cur_index++;

			return false;
		}

		public bool GetNode( int _idx, out Vector3 pos)
		{
			if( _idx >= m_totalNum )
			{
				pos = Vector3.zero;
				return false;
			}

			pos = m_path.corners[_idx];
			return true;
		}

		public bool HasNextNode()
		{
			if( m_path == null || m_path.corners.Length  <= 0)
				return false;
			
			if( cur_index >= m_totalNum )
			{
				return false;
			}
			
			return true;
		}


	}
}
