/*
 * Sends movement requests and receives object moves. Unity positions in meters are scaled to
 * integer centimeters, with world x and z sent as the protocol's x and y. Recv_ObjMove passes
 * decoded paths only to SceneTrap entities and ignores all other entities. getAngle turns a 2D
 * direction into a heading in degrees.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NetWorkUnit;
using GameLogic;
using Protocols;
using UnityCommon;
using ActorSystem;

namespace GameState
{
	public class MoveControl : Singleton<MoveControl> ,IGameStateListener
	{
		/// <summary>
		/// The scale truncates: x = 1.239 m is sent as (int)123.9 = 123.
		/// </summary>
		private const float METER_TO_CMETER = 100f;

		public static List<locationStruct> WalkPool = new List<locationStruct>();

		public static int WalkPoolIndex = 0;

		public MoveControl()
		{
		}

		public void StartupApplication()
		{
			NetworkManager.Instance.Register((byte)1, (byte)1, Recv_ObjMove);
		}
		
		public void EnterGameState()
		{

		}
		public void LeaveGameState()
		{

		}
		
		public void QuitApplication()
		{
			
		}

		#region Common
		
		static public void Notify_Formation(Vector3 target)
		{
			//! 玩家实体必须存在
			PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
					
			if(!PlayerAvatarControl.HasPlayer)
			{
				return ;
			}

			List<FormationUnit> plist = player.CapturePosition(target);
			Framework.PetInterface.FormationChanged(plist);
		}

		static public void Req_MovePlayer(Vector3 src, Vector3 target)
		{
			PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;

			Int16 headerSpeed = 0;

			Protocol_1.Protocol_1_send((int)(src.x*METER_TO_CMETER), (int)(src.z * METER_TO_CMETER), headerSpeed, (int)(target.x * METER_TO_CMETER), (int)(target.z * METER_TO_CMETER), 0);
		}

		//! 请求宠物移动
		static public void Req_MovePet(Int64 handle, Vector3 src, Vector3 target)
		{

			Protocol_1.Protocol_4_send(handle, (int)(src.x*METER_TO_CMETER), (int)(src.z * METER_TO_CMETER), 0, (int)(target.x * METER_TO_CMETER),(int) (target.z * METER_TO_CMETER), 0);
		}

		//! battle只有点击和寻径
		static public void Req_EntityWalkQueued(Int64 handle, int actionID, Vector3 target)
		{
			// WalkPoolIndex is reset to 0 after every send, so each call reuses WalkPool[0]
			// (creating it on the first call) and sends a count of 1. Fields other than handle, x
			// and y keep the values they had before.
			locationStruct loc = null;
			if(WalkPool.Count == WalkPoolIndex)
			{
				loc = new locationStruct();
				WalkPool.Add(loc);
			}
			else
			{
				loc = WalkPool[WalkPoolIndex];
			}
			++WalkPoolIndex;
			loc.handle = handle;
			loc.x = (int)(target.x * METER_TO_CMETER);
			loc.y = (int)(target.z * METER_TO_CMETER);


			//! 0 状态 0 方向
			Protocol_1.Protocol_5_send(0, 0, (byte)WalkPoolIndex, WalkPool);
			WalkPoolIndex = 0;
		}
		
		static public void Req_Turn(UInt16 dir)
		{
			Protocol_1.Protocol_3_send(dir);

		}
		
		
		/// <summary>
		/// Returns the angle from +y toward +x in [0, 360). From (0,0), the point (1,0) gives 90,
		/// (0,-1) gives 180, and (-1,0) gives -90 + 360 = 270. Normalizing does not change the
		/// angle, but two equal points divide 1 by 0 and give NaN.
		/// </summary>
		static public float getAngle(float v1x,float v1y,float v2x,float v2y){			
			float dx = v2x - v1x;
			float dy = v2y - v1y;
			float det = dx * dx + dy * dy;
			if(det != 1.0){
				det = Mathf.Sqrt(det);
			}
			det = 1.0f/det;
			dx = dx * det;
			dy = dy * det;
			
			
			float ret = Mathf.Atan2(dx, dy) * Mathf.Rad2Deg;
			if( ret < 0.0 ){
				ret =  360.0f + ret;
			}
			return ret;
		}

		#endregion
		

		#region Network
		
		public static void Recv_ObjMove(NetWorkUnit.NetPacket np)
		{
			Int64 eHandle;
			Int32 src_x,src_y,speed,dir,actionID,offset;
			Protocol_1.Protocol_1_recv(np, out eHandle, out src_x, out src_y, out speed, out dir, out actionID, out offset);
			
			Creature entity = null;
			if (EntityManager.Instance.FindEntity(eHandle, out entity) && entity is SceneTrap)
			{
				((SceneTrap)entity).RunPath(src_x , src_y , speed , dir , actionID , offset);
			}
		}

		#endregion
	}
}
