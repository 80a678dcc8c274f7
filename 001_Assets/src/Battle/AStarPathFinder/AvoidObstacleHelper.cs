/*
 * Works out how a creature slides along a navmesh obstacle. It turns the hit normal into a
 * horizontal tangent by crossing it with up, picks the side of that tangent that agrees with the
 * intended direction, and reports eOK, eRedirect or eStop.
 */
using UnityEngine;
using UnityEngine.AI;
using Common;
using GameState;
/// <summary>
/// 寻路时的避障方案
/// </summary>

namespace AStarPathFinder
{
	public class AvoidObstacleHelper
	{
		public Transform transform;
		public const float obstacleDistance = 2;
		public const float redirectNormalDistance = 1.5f;

		public const float sMinDistance2Edge = 0.05f;
		public const float sValidDistance2Edge = 0.5f ;

		GameLogic.Creature m_mainPlayer; 

		public AvoidObstacleHelper(GameLogic.Creature cc)
		{
			transform = cc.transform;
			m_mainPlayer = cc;
		}

		public AvoidResult AvoidObstacleOnDirection(Vector3 direction,out Vector3 result,out float distance)
		{ 
			Vector3 start_pos = transform.position;
			Vector3 end_pos = transform.position + direction*65535f;

			NavMeshHit hitResult;
			if(!Common.PhysicsUtil.StraightLineCast(start_pos,end_pos,out hitResult,sValidDistance2Edge, sMinDistance2Edge))
			{
				// A false return from StraightLineCast hands the hit to AvoidObstacle, which tries
				// a sideways slide.
				AvoidResult ar = AvoidObstacle(hitResult,start_pos,direction,out result,out distance);
				return ar;
			}
			distance = hitResult.distance;
			result = hitResult.position;
			return AvoidResult.eOK;
		}

		private AvoidResult AvoidObstacle( NavMeshHit hit,Vector3 srcp,Vector3 direction,out Vector3 result,out float distance)
		{
			// 命中的地方没有法线，返回不能移动
			if ( hit.normal == Vector3.zero )
			{
				result = Vector3.zero;
				distance = 0;
				return AvoidResult.eStop;
			}

			Vector3 normalized_dire = direction;
			Vector3 startp = hit.position + hit.normal*redirectNormalDistance; //射线起点

			// 计算目标方向 
			Vector3 target_dir = Vector3.Cross(hit.normal,Vector3.up).normalized;
			target_dir.y = 0;

			float d = Vector3.Dot( new Vector3(normalized_dire.x,0,normalized_dire.z),  target_dir);
			if ( d < 0)
				target_dir = -target_dir; // 方向趋向于第一个（逆时针方向）
			else if ( d == 0 ) {
				// 终止条件，没法往前走了
				result = Vector3.zero;
				distance = 0;
				return AvoidResult.eStop;
			}

			Vector3 endp = startp + target_dir*65535f; //射线终点

			// 再转第一次方向发射射线
			if(Common.PhysicsUtil.StraightLineCast(srcp,endp,out hit, sValidDistance2Edge, sMinDistance2Edge))
			{
				result = hit.position;
				distance = hit.distance;
				return AvoidResult.eRedirect;
			}
			result = Vector3.zero;
			distance = 0;
			return AvoidResult.eStop;
		}

		public AvoidResult MeetObstacle(Vector3 target, NavMeshHit hit)
		{
			if ( hit.distance <= obstacleDistance )
			{
				Vector3 target_dir = (target- transform.position).normalized;

				// A zero-distance hit is replaced by the nearest navmesh edge, and that edge's
				// position and normal are used below.
				if ( hit.distance < System.Single.Epsilon )
					NavMesh.FindClosestEdge(transform.position, out hit, NavMesh.AllAreas);

				Vector3 startp = hit.position + hit.normal*redirectNormalDistance; //射线起点

				// 计算从原来的方向到目标方向增大的方向
				Vector3 target_direction = Vector3.Cross(hit.normal,Vector3.up).normalized;
				target_direction.y = 0;

				float d = Vector3.Dot(new Vector3(target_dir.x,0,target_dir.z), target_direction);

				if ( d < 0 )
					target_direction = -target_direction;
				else if ( d == 0 )
					return AvoidResult.eStop;

				// 再转第一次方向发射射线
				NavMesh.Raycast(startp,startp + target_direction*PhysicsUtil.MaxRaycastDistance, out hit, NavMesh.AllAreas);
				
				// Redirects only if the current joystick direction does not point against the
				// chosen tangent.
				float newd = Vector3.Dot(GameState.RemoteCmd.MoveManager.GetCurrJoystickMoveDirection(),target_direction);
				
				if ( newd < 0 )
					return AvoidResult.eStop;
				return AvoidResult.eRedirect;
			}
			return AvoidResult.eOK;
		}
	}
}
