/*
 * Holds one node of an action tree loaded from a binary stream, plus static helpers that read and
 * write single tagged values. ReadAction parses the node's type id, its typed data entries, shared
 * ids, keyed variables and then each child node recursively from the same reader. Typed entries go
 * into one list per type, and each list has its own byte cursor that the matching Read method
 * returns and advances, so values of one type come back in the order they were stored. BeginRead
 * rewinds every cursor and BeginWrite replaces every list with an empty one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace ActionSystem
{
	public class ActionData
	{
		public ActionType typeid;

		/// <summary>
		/// Ids appended by ReadAction, which never clears this list, so a second ReadAction on the
		/// same object adds to the earlier ids.
		/// </summary>
		public List<int> sharedVariables = new List<int>();

		/// <summary>
		/// Filled by ReadAction with boxed values from ReadValue; Dictionary.Add throws if the
		/// stream repeats a key.
		/// </summary>
		public Dictionary<int, object> nonSharedVariables = new Dictionary<int, object>();

		/// <summary>
		/// Stays null, not an empty array, when the stream gives zero children.
		/// </summary>
		public ActionData[] children;

		public List<int> int32data;

		public List<bool> booldata;

		public List<float> floatdata;

		public List<string> stringdata;

		public List<Vector3> vector3data;

		public List<long> longdata;

		public List<Vector4> vector4data;

		/// <summary>
		/// Cursor for the next ReadInt32. Each list has a matching byte cursor, and each cursor
		/// wraps from 255 back to 0, so only the first 256 entries of a list can be reached.
		/// </summary>
		public byte int32data_index;

		public byte booldata_index;

		public byte floatdata_index;

		public byte stringdata_index;

		public byte vector3data_index;

		public byte longdata_index;

		public byte vector4data_index;

		public ActionData()
		{
		}

		/// <summary>
		/// Discards any loaded entries and leaves no list null. ReadAction only creates lists for
		/// types present in the stream, so a Read call for an absent type hits a null list unless
		/// this ran first.
		/// </summary>
		public void BeginWrite()
		{
			this.int32data = new List<int>();
			this.booldata = new List<bool>();
			this.floatdata = new List<float>();
			this.stringdata = new List<string>();
			this.vector3data = new List<Vector3>();
			this.longdata = new List<long>();
			this.vector4data = new List<Vector4>();
		}

		/// <summary>
		/// Needed before reading the same entries a second time, since each Read method moves its
		/// cursor forward and nothing else rewinds it.
		/// </summary>
		public void BeginRead()
		{
			this.int32data_index = 0;
			this.booldata_index = 0;
			this.floatdata_index = 0;
			this.stringdata_index = 0;
			this.vector3data_index = 0;
			this.longdata_index = 0;
			this.vector4data_index = 0;
		}

		/// <summary>
		/// Takes the entry at the cursor and then advances the cursor; reading past the end of the
		/// list throws.
		/// </summary>
		public long ReadLong()
		{
			List<long> mlongdata = this.longdata;
			byte mlongdataindex = this.longdata_index;
			this.longdata_index = (byte)(mlongdataindex + 1);
			return mlongdata[mlongdataindex];
		}

		public static object ReadValue(BinaryReader br)
		{
			// The tag byte decides how many payload bytes follow and which boxed type is returned.
			ActionDefine.TypeIndex num = (ActionDefine.TypeIndex)br.ReadByte();
			switch (num)
			{
				case ActionDefine.TypeIndex.eTypeInt32:
					{
						return br.ReadInt32();
					}
				case ActionDefine.TypeIndex.eTypeBool:
					{
						return br.ReadBoolean();
					}
				case ActionDefine.TypeIndex.eTypeFloat:
					{
						return br.ReadSingle();
					}
				case ActionDefine.TypeIndex.eTypeString:
					{
						return br.ReadString();
					}
				case ActionDefine.TypeIndex.eTypeVector3:
					{
						Vector3 x = new Vector3(br.ReadSingle(), br.ReadSingle(), br.ReadSingle());
						return x;
					}
				case ActionDefine.TypeIndex.eTypeLong:
					{
						return br.ReadInt64();
					}
				case ActionDefine.TypeIndex.eTypeInt32List:
					{
						// A count comes before the elements: a count of 3 reads three more Int32
						// values, and a count of 0 returns an empty list.
						int num1 = br.ReadInt32();
						if (num1 == 0)
						{
							return new List<int>() { };
						}
						List<int> nums = new List<int>(num1);
						for (int i = 0; i < num1; i++)
						{
							nums.Add(br.ReadInt32());
						}
						return nums;
					}
				case ActionDefine.TypeIndex.eTypeVector4:
					{
						Vector4 v = new Vector4(br.ReadSingle(), br.ReadSingle(), br.ReadSingle(), br.ReadSingle());
						return v;
					}
			}
			// An unrecognized tag is logged and yields a boxed int 0.
			Debug.LogErrorFormat("unknow data type {0}", new object[] { num });
			return 0;
		}

		public int ReadInt32()
		{
			List<int> mint32data = this.int32data;
			byte mint32dataindex = this.int32data_index;
			this.int32data_index = (byte)(mint32dataindex + 1);
			return mint32data[mint32dataindex];
		}

		public bool ReadBool()
		{
			List<bool> mbooldata = this.booldata;
			byte mbooldataindex = this.booldata_index;
			this.booldata_index = (byte)(mbooldataindex + 1);
			return mbooldata[mbooldataindex];
		}

		public float ReadFloat()
		{
			List<float> mfloatdata = this.floatdata;
			byte mfloatdataindex = this.floatdata_index;
			this.floatdata_index = (byte)(mfloatdataindex + 1);
			return mfloatdata[mfloatdataindex];
		}

		public string ReadString()
		{
			List<string> mstringdata = this.stringdata;
			byte mstringdataindex = this.stringdata_index;
			this.stringdata_index = (byte)(mstringdataindex + 1);
			return mstringdata[mstringdataindex];
		}

		public Vector3 ReadVector3()
		{
			List<Vector3> mvector3data = this.vector3data;
			byte mvector3dataindex = this.vector3data_index;
			this.vector3data_index = (byte)(mvector3dataindex + 1);
			return mvector3data[mvector3dataindex];
		}

		public Vector4 ReadVector4()
		{
			List<Vector4> mvector4data = this.vector4data;
			byte mvector4dataindex = this.vector4data_index;
			this.vector4data_index = (byte)(mvector4dataindex + 1);
			return mvector4data[mvector4dataindex];
		}

		public Color ReadColor()
		{
			// Shares the Vector4 list and cursor with ReadVector4, so colors and Vector4 values
			// are taken in one combined order; x, y, z and w become r, g, b and a.
			List<Vector4> mvector4data = this.vector4data;
			byte mvector4dataindex = this.vector4data_index;
			this.vector4data_index = (byte)(mvector4dataindex + 1);
			Vector4 item = mvector4data[mvector4dataindex];
			return new Color(item.x, item.y, item.z, item.w);
		}

		public void ReadAction(BinaryReader br)
		{
			// Layout: a UInt16 type id, then four sections each led by a count byte (0 to 255):
			// tagged data entries, Int32 shared ids, Int32 key plus tagged value pairs, and child
			// actions.
			this.typeid = (ActionType)br.ReadUInt16();
			int num = br.ReadByte();
			for (int i = 0; i < num; i++)
			{
				this.ReadData(br);
			}
			num = br.ReadByte();
			for (int j = 0; j < num; j++)
			{
				this.sharedVariables.Add(br.ReadInt32());
			}
			num = br.ReadByte();
			for (int k = 0; k < num; k++)
			{
				int num1 = br.ReadInt32();
				object obj = ActionData.ReadValue(br);
				this.nonSharedVariables.Add(num1, obj);
			}
			num = br.ReadByte();
			if (num > 0)
			{
				this.children = new ActionData[num];
				// Each child consumes its whole subtree from the reader before the next child
				// starts, so nodes appear depth-first in the stream.
				for (int l = 0; l < num; l++)
				{
					ActionData actionDatum = new ActionData();
					actionDatum.ReadAction(br);
					this.children[l] = actionDatum;
				}
			}
		}

		public void ReadData(BinaryReader br)
		{
			// Unlike ReadValue, this method has no Int32List case; that tag falls to default and
			// is only logged.
			ActionDefine.TypeIndex num = (ActionDefine.TypeIndex)br.ReadByte();
			switch (num)
			{
				case ActionDefine.TypeIndex.eTypeInt32:
					{
						// Lists are created on first use, so a type absent from the stream keeps
						// whatever list it had before, or null.
						if (this.int32data == null)
						{
							this.int32data = new List<int>();
						}
						this.int32data.Add(br.ReadInt32());
						return;
					}
				case ActionDefine.TypeIndex.eTypeBool:
					{
						if (this.booldata == null)
						{
							this.booldata = new List<bool>();
						}
						this.booldata.Add(br.ReadBoolean());
						return;
					}
				case ActionDefine.TypeIndex.eTypeFloat:
					{
						if (this.floatdata == null)
						{
							this.floatdata = new List<float>();
						}
						this.floatdata.Add(br.ReadSingle());
						return;
					}
				case ActionDefine.TypeIndex.eTypeString:
					{
						if (this.stringdata == null)
						{
							this.stringdata = new List<string>();
						}
						this.stringdata.Add(br.ReadString());
						return;
					}
				case ActionDefine.TypeIndex.eTypeVector3:
					{
						if (this.vector3data == null)
						{
							this.vector3data = new List<Vector3>();
						}
						this.vector3data.Add(new Vector3(br.ReadSingle(), br.ReadSingle(), br.ReadSingle()));
						return;
					}
				case ActionDefine.TypeIndex.eTypeLong:
					{
						if (this.longdata == null)
						{
							this.longdata = new List<long>();
						}
						this.longdata.Add(br.ReadInt64());
						return;
					}
				case ActionDefine.TypeIndex.eTypeVector4:
					{
						if (this.vector4data == null)
						{
							this.vector4data = new List<Vector4>();
						}
						this.vector4data.Add(new Vector4(br.ReadSingle(), br.ReadSingle(), br.ReadSingle(), br.ReadSingle()));
						return;
					}
				default:
					{
						Debug.LogErrorFormat("unknow data type {0}", new object[] { num });
						return;
					}
			}
		}

		public void WriteAction(BinaryWriter bw)
		{
		}

		public static void WriteValue(BinaryWriter bw, object val)
		{
			// Matching is on the exact runtime type, so a value of any other type is logged and
			// nothing is written; a null value throws at GetType.
			Type type = val.GetType();
			if (type == ActionDefine.TypeInt32)
			{
				// A tag byte always comes before the payload; vectors are written as their float
				// components in x, y, z, w order.
				bw.Write((byte)0);
				bw.Write((int)val);
				return;
			}
			if (type == ActionDefine.TypeBool)
			{
				bw.Write((byte)1);
				bw.Write((bool)val);
				return;
			}
			if (type == ActionDefine.TypeFloat)
			{
				bw.Write((byte)2);
				bw.Write((float)val);
				return;
			}
			if (type == ActionDefine.TypeString)
			{
				bw.Write((byte)3);
				bw.Write(val as string);
				return;
			}
			if (type == ActionDefine.TypeVector3)
			{
				bw.Write((byte)4);
				Vector3 vector3 = (Vector3)val;
				bw.Write(vector3.x);
				bw.Write(vector3.y);
				bw.Write(vector3.z);
				return;
			}
			if (type == ActionDefine.TypeLong)
			{
				bw.Write((byte)5);
				bw.Write((long)val);
				return;
			}
			if (type == ActionDefine.TypeInt32List)
			{
				bw.Write((byte)6);
				List<int> nums = (List<int>)val;
				// The count is written first, then each element, which is the layout the list
				// branch of ReadValue reads.
				bw.Write(nums.Count);
				for (int i = 0; i < nums.Count; i++)
				{
					bw.Write(nums[i]);
				}
				return;
			}
			if (type != ActionDefine.TypeVector4)
			{
				Debug.LogErrorFormat("unknow data type {0}", new object[] { type.ToString() });
				return;
			}
			bw.Write((byte)7);
			Vector4 vector4 = (Vector4)val;
			bw.Write(vector4.x);
			bw.Write(vector4.y);
			bw.Write(vector4.z);
			bw.Write(vector4.w);
		}
	}
}
