/*
 * Applies server buff messages to entities on the client. StartupApplication registers four static
 * receive handlers with the network manager. Each handler decodes its packet through Protocol_4
 * and then updates one of two targets: the live Creature for the entity handle or, when no live
 * entity is found, the buff list on its entity_attr record. A message whose handle matches neither
 * is dropped. Client-side buff handles come from a static counter that counts down from zero.
 */
using UnityEngine;
using UnityCommon;
using System;
using System.Collections.Generic;

using NetWorkUnit;
using GameLogic;
using Protocols;

namespace GameState
{
	

	public class BufferControl : Singleton<BufferControl> ,IGameStateListener
	{
		public static long s_clientBuffHandle = 0L;


		#region Net Handler
		public const Int64 BUFF_HANDLE_NONE    = 0L;


		#endregion

		public BufferControl()
		{
		}

		#region Common

		/// <summary>
		/// The counter is decremented before it is returned, so the first call gives -1 and the
		/// next gives -2. Client handles therefore stay negative and never equal BUFF_HANDLE_NONE.
		/// </summary>
		static public long GeneraterClientBufferHandle()
		{
			return s_clientBuffHandle -= 1L;
		}
		#endregion



		public void StartupApplication()
		{
			NetWorkUnit.NetworkManager.Instance.Register((byte)4, (byte)1, Recv_AddBuffer);
			NetWorkUnit.NetworkManager.Instance.Register((byte)4, (byte)2, Recv_DelOneBuffer);
			NetWorkUnit.NetworkManager.Instance.Register((byte)4, (byte)3, Recv_DelOneTypeBuffer);
			NetWorkUnit.NetworkManager.Instance.Register((byte)4, (byte)4, Recv_InitData);
		}

		public void LeaveGameState()
		{
		}
		
		
		public void EnterGameState()
		{
		}

		public void QuitApplication()
		{
		}



		#region Network
		//! 添加（1）
		public static void Recv_AddBuffer(NetWorkUnit.NetPacket np) {


			Int64 eHandle;
			
			NetWorkUnit.otherPlayerbufferStruct bufferInfo;
			
			Protocols.Protocol_4.Protocol_1_recv(np, out eHandle, out bufferInfo);



			Creature entity = null;
			
			// A live entity takes the buff through its own AddBuffer; otherwise the raw entry is
			// appended to the attribute record's buff list.
			if (EntityManager.Instance.FindEntity(eHandle, out entity))
			{
				entity.AddBuffer(bufferInfo);				
			}
			else
			{
				entity_attr entityAttr = EntityManager.Instance.FindAttr(eHandle);

				if(null != entityAttr)
				{
					entityAttr.buffs.Add(bufferInfo);
				}
				
			}
		}

		//! 删除一个Buffer发送（2）
		public static void Recv_DelOneBuffer(NetWorkUnit.NetPacket np) {
			


			Int64 eHandle;
			Int64 bufferHandle;

			
			Protocols.Protocol_4.Protocol_2_recv(np, out eHandle, out bufferHandle);

			Creature entity = null;

			if (EntityManager.Instance.FindEntity(eHandle, out entity))
			{
				entity.RemoveBuffer(bufferHandle);	
				// RevisitBuffer is called only after the removal, so it works on the updated buff
				// set.
				entity.RevisitBuffer();


			}
			else
			{
				entity_attr entityAttr = EntityManager.Instance.FindAttr(eHandle);
				
				if(null != entityAttr)
				{
					List<otherPlayerbufferStruct> buffs = entityAttr.buffs;
					if(null == buffs)
					{
						return;
					}				
					for(int i = 0 ; i < buffs.Count; ++i)
					{
						otherPlayerbufferStruct buffer = buffs[i];
						
						if(buffer.buff_handle != bufferHandle)
						{
							continue;
						}
						
						// Only the first entry with a matching buff_handle is removed, because
						// break ends the scan; a second entry with the same handle would stay.
						buffs.RemoveAt(i);	
						break;
					}
					
				}
				
			}


		}
		
		///! 删除一类Buffer发送（3）
		public static void Recv_DelOneTypeBuffer(NetWorkUnit.NetPacket np) {
			
			

			
			Int64 eHandle;
			byte bufferType;
			
			Protocols.Protocol_4.Protocol_3_recv(np, out eHandle,out bufferType);

			Debug.Log("Recv_DelOneTypeBuffer====>>>>>>>>>>eHandle:"+eHandle+" bufferType:"+bufferType);
			Creature entity = null;
			
			if (EntityManager.Instance.FindEntity(eHandle, out entity))
			{
				entity.RemoveOneTypeBuffer(bufferType);	
				entity.RevisitBuffer();
			}
			else
			{
				entity_attr entityAttr = EntityManager.Instance.FindAttr(eHandle);
				
				if(null != entityAttr)
				{
					List<otherPlayerbufferStruct> buffs = entityAttr.buffs;
					if(null == buffs)
					{
						return;
					}	

					// The loop walks backward so that RemoveAt does not shift entries it has not
					// yet visited. Every buff whose configured buffType matches is removed; with
					// types [A, B, A], both A entries go.
					for(int i = buffs.Count - 1; i >= 0 ; --i)
					{
						otherPlayerbufferStruct buffer = buffs[i];
						ConfigData.buffconfig tar = Singleton<BufferModel>.Instance().GetBuffer(buffer.id);

						if(tar.buffType != bufferType)
						{
							continue;
						}
						
						buffs.RemoveAt(i);	
					}

				}

			}
		}
		
		///! 初始化Buffer发送（4）
		public static void Recv_InitData(NetWorkUnit.NetPacket np) {

		
			
			Byte count;
			List<otherPlayerbufferStruct> buffers;
			
			// The packet is decoded before the player check, and the loop below uses buffers.Count
			// rather than count.
			Protocols.Protocol_4.Protocol_4_recv(np, out count, out buffers);

		
			PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;

			
			// Without a player, the decoded buffs are discarded and not kept anywhere for later.
			if(!PlayerAvatarControl.HasPlayer)
			{
				return;
			}
			
			for(int i = 0 ; i < buffers.Count; ++i)
			{
				player.AddBuffer(buffers[i]);	
			}
		}
		#endregion
		
	}

}
