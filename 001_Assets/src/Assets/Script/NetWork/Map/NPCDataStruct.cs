/*
 * Decodes map entities from a NetPacket, whose reads are sequential, so each Parse must read
 * fields in exactly the packet's order. NPCStructParser reads a common header (name, monster id,
 * handle, type), then picks NPCDataStruct when EntityDefines has data for the type and the plain
 * MapItemDataStruct otherwise. The chosen object's Parse reads the rest. NPCDataStruct first reads
 * the base block of position, target, body and direction, then its own fields, then two lists,
 * each prefixed by a byte count.
 */
using System.Collections.Generic;
using Framework;
using GateNetWork;
using MessageID;
using GameCore;
namespace NetWorkUnit{
	public class MapItemDataStruct{
		public string name ;
		public int monsterID;		//怪物的BaseID
		public long handle;
		public int type;			//为了客户端服相同,怪物的类型
		public int x;
		public int y;
		public int tx;				//玩家的目标（用于移动和发动技能
		public int ty;
		public int body;			//角色形象
		public ushort dir;			//朝向

		public MapItemDataStruct(){
		}

		public MapItemDataStruct(string input_name, int monID, long input_handle, int input_type ){
			this.name = input_name ;
			this.monsterID = monID ;
			this.handle = input_handle ;
			this.type = input_type ;
		}

		/// <summary>
		/// Reads only the block that follows the header. The header fields come from the
		/// constructor.
		/// </summary>
		public virtual void Parse(NetPacket np)
		{
			x = np.ReadInt();
			y = np.ReadInt();
			tx = np.ReadInt();
			ty = np.ReadInt();
			body = np.ReadInt();
			dir = np.ReadUShort();
		}
	}
		
	public class NPCDataStruct : MapItemDataStruct{
        public byte level ;
        public ulong hp;       //怪物当前的HP. 怪物攻击（技能）等事件的主要变更量, HP= 0 为死亡
        public uint modelinfo;
        public ulong maxHP;   //怪物最大血量
        public uint maxMP;    //怪物最大蓝量
        public ushort moveSpeed;		//怪物当前的移动速度
        public ushort attackSpeed;   //当前的攻击速度
        public uint state ;           //见ClientUnitState
        public uint standPoint;			//当前怪物的站立点
		public int nameColor;
		public byte monTitle;
		public int npcFunc;
		public int petTitle ;
		public ushort spell_skill_id;
		public byte spell_skill_lv;
		public int spell_skill_time;
		public int reserve1;
		public int bzValue;
		public int reserve3;	//保留3
		public long ownerHandle;
		public List<int> buffers;
		public List<effectStruct> effects;
	
		/// <summary>
		/// Assigns the header fields itself, because the implicit base call is to the parameterless
		/// constructor.
		/// </summary>
		public NPCDataStruct(string input_name, int monID, long input_handle, int input_type ){
			this.name = input_name ;
			this.monsterID = monID ;
			this.handle = input_handle ;
			this.type = input_type ;
		}

		public override void Parse (NetPacket np) {
			base.Parse( np );
			level = np.ReadByte() ;
            hp = np.ReadUInt64();
            modelinfo = np.ReadUInt();
            maxHP = np.ReadUInt64();
            maxMP = np.ReadUInt();
            moveSpeed = np.ReadUShort();
            attackSpeed = np.ReadUShort();
            state = np.ReadUInt();
            standPoint = np.ReadUInt();
			nameColor = np.ReadInt();
			monTitle = np.ReadByte();
			npcFunc = np.ReadInt();
			petTitle = np.ReadInt();
			spell_skill_id = np.ReadUShort();
			spell_skill_lv = np.ReadByte();
			spell_skill_time = np.ReadInt();
			reserve1 = np.ReadInt();
			bzValue = np.ReadInt();
			reserve3 = np.ReadInt();
			ownerHandle = np.ReadInt64();

			// Both counts are single bytes, so each list holds at most 255 entries. Each Parse
			// replaces both lists.
			byte buffersize = np.ReadByte();
			buffers = new List<int>();

			for (int ii=0; ii<buffersize; ++ii)
			{
				int  bufferId = np.ReadInt();
				buffers.Add(bufferId);
			}
			byte eftSize = np.ReadByte();
			effects = new List<effectStruct>();
			for (int ii = 0; ii < eftSize; ++ii)
			{
				// Each entry is built from the same packet, in sequence after the buffer ids.
				effectStruct effectEntity = effectStruct.Create(np);
				effects.Add(effectEntity);
			}
		}
    }

	public static class NPCStructParser
	{
		public static MapItemDataStruct Parse (NetPacket np) 
		{
			string name = np.ReadString();
			int monID = np.ReadInt() ;
			long handle = np.ReadInt64();
			int type  = np.ReadInt() ;
			MapItemDataStruct itemDataStruct = null ;

			// The entity type alone decides which class parses the rest of the packet.
			if(ConfigData.EntityDefines.HasEntityData(type))
			{
				itemDataStruct = new NPCDataStruct(name, monID, handle , type ) ;
				itemDataStruct.Parse(np);
				return itemDataStruct;
			}
			else
			{
				itemDataStruct = new MapItemDataStruct(name, monID, handle, type);
				itemDataStruct.Parse(np);
				return itemDataStruct;
			}
		}
	}
}
