using System;
using UnityEngine;
using ConfigData;
using NetWorkUnit;
using LuaInterface;
using System.Collections.Generic;
using UnityCommon;
using PoolSystem;

namespace NetWorkUnit
{
    public class NetWorkProtocolParser : Singleton<NetWorkProtocolParser>
    {
        public enum eDataType
        {
            None = 0,
            Bool = 1,//bool
            Char = 2,//SByte
            UChar = 3,//Byte
            Short = 4,//Int16
            UShort = 5,//UInt16
            Int = 6,//Int32
            UInt = 7,//UInt32
            Int64 = 8,//Int64
            UInt64 = 9,//UInt64
            Float = 10,//single
            Unknow0 = 11,
            Struct = 12,
            Unknow1 = 13,
            String = 14,
            Array = 15,
            EndOfAttr = 255,
        }
        public enum eSkipMethod
        {
            eNone = 0,
            eLess = -1,
            eGreater = 1,
            eContain = 2,
            eNot_Contain = -2,
            eCompareValue = -255,
            eSwitchStruct = 100,
            eEqual = 255,
        }
        public class ProtocelSkipParams
        {
            public int index;
            public List<int> args;
        }
        public class ProtocelParams
        {
            public Byte type;
            public Int16 count;
            public Byte subtype;
            public int condition;
            public ProtocelSkipParams condition_args;
            public int typename_id;

            /// 为了给后面的脚本传参
            public string name = string.Empty;
        }

        public class Protocel
        {
            public int id;
            public Dictionary<int, PFunction> recv;
            public Dictionary<int, PFunction> send;
        }

        public class PFunction
        {
            public List<ProtocelParams> args;
            public Dictionary<int, int> typelookup;
            public int id;
			public string name = string.Empty;
        }

        public class NetWorkProtocolInfo
        {
            public Dictionary<int, Protocel> protos;
            public Protocel netstruct;
            public Protocel attrstruct;
            public Protocel gameattr;
            public Dictionary<string, Dictionary<int, int>> attrstruct_typelookup;
            public Dictionary<string, PFunction> structLookup;
            public Dictionary<int, PFunction> int_structLookup;
            public Dictionary<string, PFunction> variableLookup;
            public Dictionary<int, PFunction> int_variableLookup;

            public static Dictionary<int, PFunction> CreatePFunction(NetWorkProtocolInfo info, RawFile rawFile, int parentKey)
            {
                int count = rawFile.ReadInt();
                var D = new Dictionary<int, PFunction>(count); 
                for (int i = 0; i < count; ++i)
                {
                    var f = new PFunction();
                    int id = rawFile.ReadInt();
                    int arg_count = rawFile.ReadInt();
                    f.id = id;
                    f.name = rawFile.ReadString();
                    if (arg_count > 0)
                    {
                        var l = new List<ProtocelParams>(arg_count);
                        for (int j = 0; j < arg_count; ++j)
                        {
                            var arg = new ProtocelParams();
                            arg.type = rawFile.ReadByte();
                            arg.subtype = rawFile.ReadByte();
                            int count16 = rawFile.ReadInt();
                            arg.count = Convert.ToInt16(count16);
                            arg.name = rawFile.ReadString();
                            arg.typename_id = rawFile.ReadInt();
                            arg.condition = rawFile.ReadInt();
                            if (arg.condition != 0)
                            {
                                arg.condition_args = new ProtocelSkipParams();
                                arg.condition_args.index = rawFile.ReadInt();
                                int len = rawFile.ReadInt();
                                if (len > 0)
                                {
                                    var args = new List<int>(len);
                                    for (int k = 0; k < len; ++k)
                                    {
                                        args.Add(rawFile.ReadInt());
                                    }
                                    arg.condition_args.args = args;
                                }
                            }
                            l.Add(arg);
                        }
                        f.args = l;
                    }
                    else
                    {
                        f.args = new List<ProtocelParams>();
                    }
                    D.Add(id, f);
                }
                return D;
            }

            public static Protocel CreateProtocel(RawFile rawFile, NetWorkProtocolInfo info)
            {
                int id = rawFile.ReadInt();
                return new Protocel()
                {
                    id = id,
                    send = CreatePFunction(info, rawFile, id),
                    recv = CreatePFunction(info, rawFile, id),
                };
            }

            public static NetWorkProtocolInfo CreateNetWorkProtocolInfo(RawFile rawFile)
            {
                NetWorkProtocolInfo info = new NetWorkProtocolInfo();
                string gameattr_name = rawFile.ReadString();
                string nsmstruct_name = rawFile.ReadString();
                info.gameattr = new Protocel();
                info.gameattr.recv = CreatePFunction(null, rawFile, 0);
                info.variableLookup = new Dictionary<string, PFunction>();
                info.int_variableLookup = new Dictionary<int, PFunction>();

                var protocel = info.gameattr;
                if (protocel != null)
                {
                    foreach (var item in protocel.recv)
                    {
                        var f = item.Value;
                        info.variableLookup.Add(f.name, f);
                        info.int_variableLookup.Add(f.id, f);
                    }
                }
                else
                {
#if UNITY_EDITOR
                    Debug.LogWarning("unable to find GA protocel = " + gameattr_name);
#endif
                }

                string netstruct_name = rawFile.ReadString();
                info.netstruct = new Protocel();
                info.netstruct.send = CreatePFunction(info, rawFile, 0);
                info.netstruct.recv = CreatePFunction(info, rawFile, 0);

                string variable_name = rawFile.ReadString();
                info.attrstruct = new Protocel();
                info.attrstruct.send = CreatePFunction(null, rawFile, 0);
                info.attrstruct.recv = CreatePFunction(null, rawFile, 0);


                string type_pffset = rawFile.ReadString();
                int lu_len = rawFile.ReadInt();
                info.attrstruct_typelookup = new Dictionary<string, Dictionary<int, int>>(lu_len);
                for (int i = 0; i < lu_len; ++i)
                {
                    string pfunc_name = rawFile.ReadString();
                    int fun_look_len = rawFile.ReadInt();
                    var dic = new Dictionary<int, int>(fun_look_len);
                    for (int j = 0; j < fun_look_len; ++j)
                    {
                        dic.Add(rawFile.ReadInt(), rawFile.ReadInt());
                    }
                    info.attrstruct_typelookup[pfunc_name] = dic;
                }

                info.structLookup = new Dictionary<string, PFunction>();
                info.int_structLookup = new Dictionary<int, PFunction>();
                if (info.netstruct.recv != null)
                {
                    foreach (var item in info.netstruct.recv)
                    {
                        var f = item.Value;
                        if (info.structLookup.ContainsKey(f.name))
                        {
                            info.structLookup[f.name] = f;
                            Debug.LogWarningFormat("NetWorkProtocolParser struct dup {0}", f.name);
                        }
                        else
                        {
                            info.structLookup.Add(f.name, f);
                        }
                        info.int_structLookup[f.id] = f;
                    }
                }
                if (info.netstruct.send != null)
                {
                    foreach (var item in info.netstruct.send)
                    {
                        var f = item.Value;
                        if (info.structLookup.ContainsKey(f.name))
                        {
                            info.structLookup[f.name] = f;
                            Debug.LogWarningFormat("NetWorkProtocolParser struct dup {0}", f.name);
                        }
                        else
                        {
                            info.structLookup.Add(f.name, f);
                        }
                        info.int_structLookup[f.id] = f;
                    }
                }


                string protocol_name = rawFile.ReadString();
                int len = rawFile.ReadInt();
                info.protos = new Dictionary<int, Protocel>(len);
                for (int i = 0; i < len; ++i)
                {
                    var proto = CreateProtocel(rawFile, info);
                    info.protos.Add(proto.id, proto);
                }
                string end_flag = rawFile.ReadString();

                return info;
            }
        }

        public class DataBlock
        {
            const byte nil = 0;

            public string name;
            public object data;
            protected byte type;

            internal static Queue<DataBlock> _pool;

            public DataBlock()
            {
            }

            public void cleanup()
            {
                data = null;
                name = null;
            }

            public static DataBlock GetDataBlock(byte datatype)
            {
                DataBlock db = null;
                if (_pool.Count == 0)
                {
                    db = new DataBlock();
                }
                else
                {
                    db = _pool.Dequeue();
                    db.cleanup();
                }
                db.type = datatype;
                return db;
            }

            public static void Recycle(DataBlock block)
            {
                _pool.Enqueue(block);
            }

            public void Push(LuaFunction func, LuaState state)
            {
                bool needRecycle = true;
                switch ((eDataType)type)
                {
                    case eDataType.Bool: func.Push((bool)data); break;
                    case eDataType.Char: func.Push((int)(char)data); break;
                    case eDataType.UChar: func.Push((int)(byte)data); break;
                    case eDataType.Short: func.Push((int)(short)data); break;
                    case eDataType.UShort: func.Push((int)(ushort)data); break;
                    case eDataType.Int: func.Push((Int32)data); break;
                    case eDataType.UInt: func.Push((UInt32)data); break;
                    case eDataType.Int64: func.Push((Int64)data); break;
                    case eDataType.UInt64: func.Push((UInt64)data); break;
                    case eDataType.Float: func.Push((double)(float)data); break;
                    case eDataType.String:
                        {
                            var v = data as string;
                            if (v == null)
                            {
                                v = string.Empty;
                            }
                            func.Push(v);
                        }
                        break;
                    case eDataType.Array:
                        {
                            needRecycle = false;
                            this.Push(state);
                            func.PushOne();
                            break;
                        }
                    case eDataType.Struct:
                        {
                            needRecycle = false;
                            this.Push(state);
                            func.PushOne();
                            break;
                        }
                    default: break;
                }
                if (needRecycle)
                {
                    DataBlock.Recycle(this);
                }
            }

            public void Push(LuaState state)
            {
                switch ((eDataType)type)
                {
                    case eDataType.Bool: state.Push((bool)data); break;
                    case eDataType.Char: state.Push((UInt16)(char)data); break;
                    case eDataType.UChar: state.Push((Int16)(Byte)data); break;
                    case eDataType.Short: state.Push((Int16)data); break;
                    case eDataType.UShort: state.Push((UInt16)data); break;
                    case eDataType.Int: state.Push((int)data); break;
                    case eDataType.UInt: state.Push((uint)data); break;
                    case eDataType.Int64: state.Push((Int64)data); break;
                    case eDataType.UInt64: state.Push((UInt64)data); break;
                    case eDataType.Float: state.Push((float)data); break;
                    case eDataType.String:
                        {
                            var v = data as string;
                            if (v == null)
                            {
                                v = string.Empty;
                            }
                            state.Push(v);
                        }
                        break;
                    case eDataType.Array:
                        {
                            var l = data as List<DataBlock>;
                            if (l == null)
                            {
                                state.Push((Int16)0);
                            }
                            else
                            {
                                state.LuaCreateTable(l.Count, 0);
                                for (int i = 0; i < l.Count; ++i)
                                {
                                    var value = l[i];
                                    value.Push(state);
                                    state.LuaRawSetI(-2, i + 1);
                                }
                            }
                            break;
                        }
                    case eDataType.Struct:
                        {
                            var l = data as List<DataBlock>;
                            if (l == null)
                            {
                                state.Push((Int16)0);
                            }
                            else
                            {
                                state.LuaCreateTable(l.Count, 0);
                                for (int i = 0; i < l.Count; ++i)
                                {
                                    var value = l[i];
                                    state.Push(value.name);
                                    value.Push(state);
                                    state.LuaRawSet(-3);
                                }
                            }
                            break;
                        }
                    default: break;
                }
                DataBlock.Recycle(this);
            }
        }

        public NetWorkProtocolParser() : base()
        {
            NetWorkProtocolParser.DataBlock._pool = _pool;
        }
        public Queue<DataBlock> _pool = new Queue<DataBlock>();
        public const int STRUCT_RECV_PREFIX = 10000;
        public const int STRUCT_SEND_PREFIX = 11000;
        public const int GAMEATTR_PREFIX = 3000;
        public const int CHATTR_RECV_MONSTER = 20003;
        public const int CHATTR_RECV_ACTOR = 20004;
        private int _lastwritecount = 0;

        Dictionary<string, PFunction> _structLookup = new Dictionary<string, PFunction>();
        Dictionary<int, PFunction> _int_structLookup = new Dictionary<int, PFunction>();
        Dictionary<string, PFunction> _attrLookup = new Dictionary<string, PFunction>();
        Dictionary<string, PFunction> _variableLookup = new Dictionary<string, PFunction>();
        Dictionary<int, PFunction> _int_variableLookup = new Dictionary<int, PFunction>();
        Dictionary<string, int> _struct_name_hash = new Dictionary<string, int>();
        NetWorkProtocolInfo _info;
        public NetWorkProtocolInfo netWorkProtocolInfo
        {
            get
            {
                return _info;
            }
        }

        public static bool DebugLog = false;


        public bool ParseOnePass(int sid, int pid, NetPacket packet)
        {
            this.longCompareValue = 0;
            this.bCompareValueSet = false;
            _lastwritecount = 0;
            Protocel p = null;
            if (_info.protos.TryGetValue(sid, out p))
            {
                PFunction f = null;
                if (p.recv.TryGetValue(pid, out f))
                {
                    int param_count = f.args.Count;
                    if (param_count == 0)
                    {
                        this.Do_SendToLua(sid, pid, _OnRecvPacket);
                        return true;
                    }
                    int beginTop = _state.LuaGetTop();
                    LuaFunction func = _OnRecvPacket;
                    func.BeginPCall();
                    func.Push(sid);
                    func.Push(pid);
                    int argIndex = 0;
                    try
                    {
                        if (f.args.Count > readunpackcount)
                        {
                            //table
                            _state.LuaCreateTable(f.args.Count, 0);
                            func.PushOne();
                            RecvOnePass(sid, pid, packet, f, false, null, out argIndex);
                        }
                        else
                        {
                            RecvOnePass(sid, pid, packet, f, false, _OnRecvPacket, out argIndex);
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        func.EndPCall();
                        return false;
                    }
                    func.PCall();
                    func.EndPCall();

                    int top = _state.LuaGetTop();
                    if (top != 0)
                    {
                        Debug.LogErrorFormat("{0} {1} Lua Stack Error beginTop = {2} endTop = {3}", sid, pid, beginTop, top);
                    }
                }
            }
            return false;
        }

        void LuaState_SetTable(bool naming, int i)
        {
            if (naming)
                _state.LuaRawSet(-3);
            else
                _state.LuaRawSetI(-2, i + 1);
        }

        internal bool RecvOnePass(int sid, int pid, NetPacket packet, PFunction f, bool naming, LuaFunction func, out int argIndex)
        {
            var args = f.args;
            bool needrecursive = true;
            int savedarraycount = 0;
            const int cCompareValueSkip = (int)eSkipMethod.eCompareValue;

            for (int i = 0; i < args.Count; ++i)
            {
                var arg = args[i];
                switch ((eSkipMethod)arg.condition)
                {
                    case eSkipMethod.eEqual:
                        {
                            bCompareValueSet = false;
                            ProtocelSkipParams skip = arg.condition_args;
                            if (longCompareValue != skip.args[0])
                            {
                                argIndex = i; return true;
                            }
                        }
                        break;
                    case eSkipMethod.eGreater:
                        {
                            bCompareValueSet = false;
                            ProtocelSkipParams skip = arg.condition_args;
                            if (longCompareValue <= skip.args[0])
                            {
                                argIndex = i; return true;
                            }
                        }
                        break;
                    case eSkipMethod.eLess:
                        {
                            bCompareValueSet = false;
                            ProtocelSkipParams skip = arg.condition_args;
                            if (longCompareValue >= skip.args[0])
                            {
                                argIndex = i; return true;
                            }
                        }
                        break;
                    case eSkipMethod.eContain:
                        {
                            bCompareValueSet = false;
                            ProtocelSkipParams skip = arg.condition_args;
                            if (!skip.args.Contains(Convert.ToInt32(longCompareValue)))
                            {
                                argIndex = i; return true;
                            }
                        }
                        break;
                    case eSkipMethod.eNot_Contain:
                        {
                            bCompareValueSet = false;
                            ProtocelSkipParams skip = arg.condition_args;
                            if (skip.args.Contains(Convert.ToInt32(longCompareValue)))
                            {
                                argIndex = i; return true;
                            }
                        }
                        break;
                    case eSkipMethod.eNone: break;
                    case eSkipMethod.eCompareValue: break;
                    case eSkipMethod.eSwitchStruct:
                        {
                            bCompareValueSet = false;
                            ProtocelSkipParams skip = arg.condition_args;
                            int index = Convert.ToInt32(longCompareValue);
                            if (index >= skip.args.Count)
                            {
                                Debug.LogErrorFormat("unable to find eSwitchStruct index {0}", index);
                                index = 0;
                            }
                            var structindex = skip.args[index];
                            if (structindex < 0)
                            {
                                argIndex = i; return true;
                            }
                            structindex = NetWorkProtocolParser.STRUCT_RECV_PREFIX + structindex;
                            if (!this._int_structLookup.TryGetValue(structindex, out f))
                            {
                                argIndex = i;
                                Debug.LogError("unable to find nextstructindex " + structindex); return true;
                            }
                            args = f.args;
                            i--;
                            continue;
                        }
                    default: throw new System.Exception(string.Format("condition error {0} {1}", sid, pid));
                }

                var size = arg.count;
                var datatype = arg.type;
                if (naming)
                {
                    if (string.IsNullOrEmpty(arg.name))
                    {
                        arg.name = i.ToString();
                    }
                    this._state.Push(arg.name);
                }
                switch ((eDataType)datatype)
                {
                    case eDataType.None:
                    case eDataType.Unknow0:
                    case eDataType.Unknow1:
                        needrecursive = false; break;
                    case eDataType.Bool:
                        {
                            if ((LuaBaseRef)func != (LuaBaseRef)null)
                            {
                                func.Push(packet.ReadBool());
                            }
                            else
                            {
                                _state.Push(packet.ReadBool());
                                LuaState_SetTable(naming, i);
                            }
                            break;
                        }
                    case eDataType.Char:
                        {
                            var v = packet.ReadChar();
                            if (size > 0)
                            {
                                savedarraycount = v;
                            }
                            if (arg.condition == cCompareValueSkip)
                            {
                                longCompareValue = (long)v;
                                bCompareValueSet = true;
                            }
                            if ((LuaBaseRef)func != (LuaBaseRef)null)
                                func.Push((int)v);
                            else
                            {
                                _state.Push((Int16)v);
                                LuaState_SetTable(naming, i);
                            }
                            break;
                        }
                    case eDataType.UChar:
                        {
                            var v = packet.ReadByte();
                            if (size > 0)
                            {
                                savedarraycount = v;
                            }
                            if (arg.condition == cCompareValueSkip)
                            {
                                longCompareValue = (long)v;
                                bCompareValueSet = true;
                            }
                            if ((LuaBaseRef)func != (LuaBaseRef)null)
                                func.Push((int)v);
                            else
                            {
                                _state.Push((Int16)v);
                                LuaState_SetTable(naming, i);
                            }
                            break;
                        }
                    case eDataType.Short:
                        {
                            var v = packet.ReadShort();
                            if (size > 0)
                            {
                                savedarraycount = v;
                            }
                            if (arg.condition == cCompareValueSkip)
                            {
                                longCompareValue = (long)v;
                                bCompareValueSet = true;
                            }
                            if ((LuaBaseRef)func != (LuaBaseRef)null)
                                func.Push((int)v);
                            else
                            {
                                _state.Push((v));
                                LuaState_SetTable(naming, i);
                            }
                            break;
                        }
                    case eDataType.UShort:
                        {
                            var v = packet.ReadUShort();
                            if (size > 0)
                            {
                                savedarraycount = v;
                            }
                            if (arg.condition == cCompareValueSkip)
                            {
                                longCompareValue = (long)v;
                                bCompareValueSet = true;
                            }
                            if ((LuaBaseRef)func != (LuaBaseRef)null)
                                func.Push((int)v);
                            else
                            {
                                _state.Push(v);
                                LuaState_SetTable(naming, i);
                            }
                            break;
                        }
                    case eDataType.Int:
                        {
                            var v = packet.ReadInt();
                            if (arg.condition == cCompareValueSkip)
                            {
                                longCompareValue = (long)v;
                                bCompareValueSet = true;
                            }
                            if ((LuaBaseRef)func != (LuaBaseRef)null)
                                func.Push(v);
                            else
                            {
                                _state.Push(v);
                                LuaState_SetTable(naming, i);
                            }
                        }
                        break;
                    case eDataType.UInt:
                        {
                            var v = packet.ReadUInt();
                            if (arg.condition == cCompareValueSkip)
                            {
                                longCompareValue = (long)v;
                                bCompareValueSet = true;
                            }
                            if ((LuaBaseRef)func != (LuaBaseRef)null)
                                func.Push(v);
                            else
                            {
                                _state.Push(v);
                                LuaState_SetTable(naming, i);
                            }
                            break;
                        }
                    case eDataType.Int64:
                        {
                            if ((LuaBaseRef)func != (LuaBaseRef)null)
                                func.Push(packet.ReadInt64());
                            else
                            {
                                _state.Push(packet.ReadInt64());
                                LuaState_SetTable(naming, i);
                            }
                            break;
                        }
                    case eDataType.UInt64:
                        {
                            if ((LuaBaseRef)func != (LuaBaseRef)null)
                                func.Push(packet.ReadUInt64());
                            else
                            {
                                _state.Push(packet.ReadUInt64());
                                LuaState_SetTable(naming, i);
                            }
                            break;
                        }
                    case eDataType.Float:
                        {
                            if ((LuaBaseRef)func != (LuaBaseRef)null)
                                func.Push((double)(float)packet.ReadFloat());
                            else
                            {
                                _state.Push((double)(float)packet.ReadFloat());
                                LuaState_SetTable(naming, i);
                            }
                            break;
                        }
                    case eDataType.Struct:
                        {
                            PFunction newF = null;
                            if (_int_structLookup.TryGetValue(arg.typename_id, out newF))
                            {
                                this._state.LuaCreateTable(0, newF.args.Count);
                                int newargindex = -1;
                                if (this.RecvOnePass(sid, pid, packet, newF, true, null, out newargindex))
                                {
                                    if ((LuaBaseRef)func != (LuaBaseRef)null)
                                        func.PushOne();
                                    else
                                        LuaState_SetTable(naming, i);
                                }
                                else
                                {
                                    needrecursive = false;
                                }
                            }
                            else
                            {
                                throw new System.Exception(string.Format("unable to find struct {0}", GetStructName(arg.typename_id)));
                            }
                        }
                        break;
                    case eDataType.String:
                        {
                            if ((LuaBaseRef)func != (LuaBaseRef)null)
                                func.Push(packet.ReadString());
                            else
                            {
                                _state.Push(packet.ReadString());
                                LuaState_SetTable(naming, i);
                            }
                            break;
                        }
                    case eDataType.Array:
                        {
                            if (arg.count > 0)
                            {
                                savedarraycount = Convert.ToInt16(arg.count);
                            }
                            if (savedarraycount > 0)
                            {
                                this._state.LuaCreateTable(savedarraycount, 0);
                                needrecursive = ParseReadArrayOnePass(sid, pid, packet, savedarraycount, arg);
                                savedarraycount = 0;
                            }
                            else
                            {
                                _state.LuaPushNil();
                            }
                            if ((LuaBaseRef)func != (LuaBaseRef)null)
                                func.PushOne();
                            else
                                LuaState_SetTable(naming, i);
                            break;
                        }
                    default: break;
                }
                if (!needrecursive)
                {
                    throw new System.Exception(string.Format("unable to parse netpacket {0} {1}", sid, pid));
                }
            }
            argIndex = -1;
            return true;
        }
        internal void ParseVariableAttr(int sid, int pid, NetPacket packet, int lastarraycount, PFunction _var_struct)
        {
            this._state.LuaCreateTable(0, 2);
            var v = packet.ReadByte();
            if (v >= _var_struct.args.Count)
            {
                throw new System.Exception("struct GAMEATTRSHORT utype overflows args.Count");
            }
            this._state.Push("type");
            this._state.Push((Int16)v);
            this._state.LuaRawSet(-3);

            this._state.Push("value");
            var args = _var_struct.args[v];

            switch ((eDataType)args.type)
            {
                case eDataType.Float:
                    {
                        var value = packet.ReadFloat();
                        _state.Push((double)value);
                    }
                    break;
                case eDataType.UInt:
                    {
                        var value = packet.ReadUInt();
                        _state.Push(value);
                    }
                    break;
                default:
                    {
                        var value = packet.ReadInt();
                        _state.Push(value);
                    }
                    break;
            }
            this._state.LuaRawSet(-3);
        }

        internal bool ParseReadArrayOnePass(int sid, int pid, NetPacket packet, int lastarraycount, ProtocelParams arg)
        {
            PFunction subf = null;
            var elemType = (eDataType)arg.subtype;
            switch (elemType)
            {
                case eDataType.Char:
                    {
                        for (int l = 0; l < lastarraycount; ++l)
                        {
                            _state.Push((Int16)packet.ReadChar());
                            this._state.LuaRawSetI(-2, l + 1);
                        }
                        break;
                    }
                case eDataType.UChar:
                    {
                        for (int l = 0; l < lastarraycount; ++l)
                        {
                            _state.Push((Int16)packet.ReadByte());
                            this._state.LuaRawSetI(-2, l + 1);
                        }
                        break;
                    }
                case eDataType.Short:
                    {
                        for (int l = 0; l < lastarraycount; ++l)
                        {
                            _state.Push(packet.ReadShort());
                            this._state.LuaRawSetI(-2, l + 1);
                        }
                        break;
                    }
                case eDataType.UShort:
                    {
                        for (int l = 0; l < lastarraycount; ++l)
                        {
                            _state.Push(packet.ReadUShort());
                            this._state.LuaRawSetI(-2, l + 1);
                        }
                        break;
                    }
                case eDataType.Int:
                    {
                        for (int l = 0; l < lastarraycount; ++l)
                        {
                            _state.Push(packet.ReadInt());
                            this._state.LuaRawSetI(-2, l + 1);
                        }
                        break;
                    }
                case eDataType.UInt:
                    {
                        for (int l = 0; l < lastarraycount; ++l)
                        {
                            _state.Push(packet.ReadUInt());
                            this._state.LuaRawSetI(-2, l + 1);
                        }
                        break;
                    }
                case eDataType.Int64:
                    {
                        for (int l = 0; l < lastarraycount; ++l)
                        {
                            _state.Push((packet.ReadInt64()));
                            this._state.LuaRawSetI(-2, l + 1);
                        }
                        break;
                    }
                case eDataType.UInt64:
                    {
                        for (int l = 0; l < lastarraycount; ++l)
                        {
                            _state.Push((packet.ReadUInt64()));
                            this._state.LuaRawSetI(-2, l + 1);
                        }
                        break;
                    }
                case eDataType.String:
                    {
                        for (int l = 0; l < lastarraycount; ++l)
                        {
                            _state.Push(packet.ReadString());
                            this._state.LuaRawSetI(-2, l + 1);
                        }
                        break;
                    }
                default:
                    {
                        if (_int_structLookup.TryGetValue(arg.typename_id, out subf))
                        {
                            int k = 0;
                            //struct
                            for (int l = 0; l < lastarraycount; ++l)
                            {
                                this._state.LuaCreateTable(0, subf.args.Count);
                                this.RecvOnePass(sid, pid, packet, subf, true, null, out k);

                                this._state.LuaRawSetI(-2, l + 1);
                            }
                        }
                        else if (_int_variableLookup.TryGetValue(arg.typename_id, out subf))
                        {
                            for (int l = 0; l < lastarraycount; ++l)
                            {
                                ParseVariableAttr(sid, pid, packet, lastarraycount, subf);

                                this._state.LuaRawSetI(-2, l + 1);
                            }

                        }
                        else
                        {
                            throw new System.Exception(string.Format("{0} {1} unable to find struct {2}", sid, pid, GetStructName(arg.typename_id)));
                        }
                        break;
                    }
            }
            return true;
        }

        public void Init()
        {
            _state = LuaClient.GetMainState();
            _OnRecvPacket = _state.GetFunction("OnRecvPacket");
            _OnPrintPacket = _state.GetFunction("OnPrintPacket");
            NetworkManager.Instance.SetOnSocketReceviePacketDelegate(Parse);
        }

        public void OnLuaQuit()
        {
            _state = null;
            if (_OnRecvPacket != null)
            {
                _OnRecvPacket.Dispose();
                _OnRecvPacket = null;
            }
            if (_OnPrintPacket != null)
            {
                _OnPrintPacket.Dispose();
                _OnPrintPacket = null;
            }
        }

        void Do_SendToLua(int sid, int pid, LuaFunction func)
        {
            func.Call(sid, pid);
        }

        const int VARIABLE_GAMEATTR = 3000;

        private long longCompareValue = 0;
        private bool bCompareValueSet = false;

        LuaFunction _OnRecvPacket;
        LuaFunction _OnPrintPacket;
        LuaState _state;

        const int readunpackcount = 5;

        const string cDataPath = "config/protocol/protocols.bytes";

        internal bool Parse(int sid, int pid, NetPacket packet, ref bool IsExpensivePacket)
        {
            if (ParseAttr(sid, pid, packet))
            {
                IsExpensivePacket = true;
                return true;
            }
            Protocel p = null;
            if (_info.protos.TryGetValue(sid, out p))
            {
                PFunction f = null;
                if (p.recv == null)
                {
                    Debug.LogErrorFormat("undefined protocel {0} {1}", sid, pid);
                    return false;
                }
                if (p.recv.TryGetValue(pid, out f))
                {
                    if(f.args == null || f.args.Count == 0)
                    {
                        //no parameter, call recv directly
                        this.Do_SendToLua(sid, pid, _OnRecvPacket);
                        return true;
                    }
                    int param_count = f.args.Count;
                    ParseOnePass(sid, pid, packet);
                    return true;
                }
            }
            else
            {
                if (!NetworkManager.Instance.ShouldProtocolHandleByCSharp(sid, pid))
                {
                    Debug.LogErrorFormat("undefined protocel {0} {1}", sid, pid);
                }
                return false;
            }
            return false;
        }

        void ParesEntityName(entity_attr attr)
        {
            string[] parts = attr.name.Split('\\');
            attr.name = parts[0];
            for (int i = 1; i < parts.Length; ++i)
            {
                attr.SetString(-300 - i, parts[i], false);
            }
        }

        private bool ParseAttr(int sid, int pid, NetPacket packet)
        {
            switch (sid)
            {
                ///玩家
                case 0:
                    switch (pid)
                    {
                        case 2: NonPlayerRecvAttr(sid, pid, packet); return true;
                        case 3: PlayerRecvAttr(sid, pid, packet); return true;
                        case 4: OtherPlayerRecvAttr(sid, pid, packet); return true;
                        case 52: NonPlayerRecvAttr(sid, pid, packet, true, 14); return true;
                    }
                    break;
                //宝箱
                case 15://eSCSpecialType
                    switch (pid)
                    {
                        case 2://GameServWorldSvrSendObjSpecialAttr
                            monster_attr box = NonPlayerRecvAttr(sid, pid, packet, true, 22, "dropitem");
                            return true;
                    }
                    break;
                default: break;
            }
            return false;
        }

        void SetAttr(EntityAttribute attr, ProtocelParams arg, NetPacket packet)
        {
            switch ((eDataType)arg.type)
            {
                case eDataType.Bool: attr.SetInt(arg.count, packet.ReadBool() ? 1 : 0, false); break;
                case eDataType.Char: attr.SetInt(arg.count, packet.ReadChar(), false); break;
                case eDataType.UChar: attr.SetInt(arg.count, packet.ReadByte(), false); break;
                case eDataType.Short: attr.SetInt(arg.count, packet.ReadShort(), false); break;
                case eDataType.UShort: attr.SetInt(arg.count, packet.ReadUShort(), false); break;
                case eDataType.Int: attr.SetInt(arg.count, packet.ReadInt(), false); break;
                case eDataType.UInt: attr.SetUInt(arg.count, packet.ReadUInt(), false); break;
                case eDataType.Int64: attr.SetLong(arg.count, packet.ReadInt64(), false); break;
                case eDataType.UInt64: attr.SetULong(arg.count, packet.ReadUInt64(), false); break;
                case eDataType.Float: attr.SetFloat(arg.count, packet.ReadFloat(), false); break;
                case eDataType.String: attr.SetString(arg.count, packet.ReadString(), false); break;
                default: break;
            }
        }

        bool ParseNonPlayerRecvAttr(PFunction f, NetPacket packet, EntityAttribute attr, bool notbuff)
        {
            attr._typelookup = _info.attrstruct_typelookup[f.name];
            var args = f.args;
            for (int i = 0; i < args.Count; ++i)
            {
                var arg = args[i];
                if (arg.subtype == (byte)eDataType.EndOfAttr)
                {
                    break;
                }
                switch ((eSkipMethod)arg.condition)
                {
                    case eSkipMethod.eEqual:
                        {
                            ProtocelSkipParams skip = arg.condition_args;
                            int value = attr.GetInt(skip.index);
                            if (value != skip.args[0])
                            {
                                return true;
                            }
                        }
                        break;
                    case eSkipMethod.eGreater:
                        {
                            ProtocelSkipParams skip = arg.condition_args;
                            int value = attr.GetInt(skip.index);
                            if (value <= skip.args[0])
                            {
                                return true;
                            }
                        }
                        break;
                    case eSkipMethod.eLess:
                        {
                            ProtocelSkipParams skip = arg.condition_args;
                            int value = attr.GetInt(skip.index);
                            if (value >= skip.args[0])
                            {
                                return true;
                            }
                        }
                        break;
                    case eSkipMethod.eContain:
                        {
                            ProtocelSkipParams skip = arg.condition_args;
                            int value = attr.GetInt(skip.index);
                            if (!skip.args.Contains(value))
                            {
                                return true;
                            }
                        }
                        break;
                    case eSkipMethod.eNot_Contain:
                        {
                            ProtocelSkipParams skip = arg.condition_args;
                            int value = attr.GetInt(skip.index);
                            if (skip.args.Contains(value))
                            {
                                return true;
                            }
                        }
                        break;
                    case eSkipMethod.eNone: break;
                    default:
                        Debug.LogFormat("condition error");
                        return true;
                }
                SetAttr(attr, arg, packet);
            }
            if (notbuff)
            {
                return true;
            }
            byte buffCount = packet.ReadByte();
            var buffs = attr.buffs;
            for (int i = 0; i < buffCount; ++i)
            {
                buffs.Add(otherPlayerbufferStruct.Create(packet));
            }
            byte effCount = packet.ReadByte();
            var effs = attr.effs;
            for (int i = 0; i < effCount; ++i)
            {
                effs.Add(effectStruct.Create(packet));
            }
            attr.buffs = buffs;
            attr.effs = effs;
            return true;
        }

        monster_attr NonPlayerRecvAttr(int sid, int pid, NetPacket packet, bool notbuff = false, int input_type = -1, string name = null)
        {
            var poolManager = ContainerObjectPoolManager.Instance;
            monster_attr attr = poolManager.Alloc<monster_attr>(null);
            Protocel p = null;
            PFunction f = null;
            if (_info.protos.TryGetValue(sid, out p) && p.recv.TryGetValue(pid, out f) && !ParseNonPlayerRecvAttr(f, packet, attr, notbuff))
            {
                return null;
            }
            if (f == null)
            {
                Debug.LogErrorFormat("NonPlayerRecvAttr not sid {0} pid {1}", sid, pid);
                return null;
            }
            if (attr == null)
            {
                Debug.LogErrorFormat("NonPlayerRecvAttr error sid {0} pid {1}", sid, pid);
                return null;
            }
            if (input_type >= 0)
            {
                attr.type = input_type;
            }
            if (name != null)
            {
                attr.name = name;
            }
            int entityType = attr.type;
            entityscriptoptions options = Framework.CommonConfigModel.GetEntityscriptoptions(entityType);
            if (!options.createEntityInLua)
            {
                var creature = GameLogic.EntityManager.CreateNonPlayer(attr);
                GameLogic.EntityManager.SpawnAndAddCreature(creature, attr, entityType, -1);
                return attr;
            }
            if (attr.type == 4 && GameState.PlayerAvatarControl.HasPlayer && attr.owner == GameState.PlayerAvatarControl.PlayerAvatar.Handle)
            {
                attr.type = 21;
            }
            ParesEntityName(attr);
            LuaFunction func = _OnRecvPacket;
            func.BeginPCall();
            func.Push(sid);
            func.Push(pid);
            func.Push(attr.handle);
            func.Push(attr.name);
            func.Push(attr.id);
            func.Push(attr.type);
            func.PushObject(attr);
            func.Push(attr.handle.ToString());
            func.PCall();
            func.EndPCall();
            return attr;
        }

        void OtherPlayerRecvAttr(int sid, int pid, NetPacket packet, bool notbuff = false)
        {
            var poolManager = ContainerObjectPoolManager.Instance;
            actor_attr attr = poolManager.Alloc<actor_attr>(null);
            Protocel p = null;
            PFunction f = null;
            if (_info.protos.TryGetValue(sid, out p) && p.recv.TryGetValue(pid, out f) && !ParseNonPlayerRecvAttr(f, packet, attr, false))
            {
                return;
            }
            if (f == null)
            {
                Debug.LogErrorFormat("OtherPlayerRecvAttr not sid {0} pid {1}", sid, pid);
                return;
            }
            if (attr == null)
            {
                Debug.LogErrorFormat("OtherPlayerRecvAttr error sid {0} pid {1}", sid, pid);
                return;
            }
            ParesEntityName(attr);
            if (!GameLogic.EntityManager.Instance.CanEntityCreate(attr))
            {
                return;
            }
            LuaFunction func = _OnRecvPacket;
            func.BeginPCall();
            func.Push(sid);
            func.Push(pid);
            func.Push(attr.handle);
            func.Push(attr.name);
            func.Push(attr.id);
            func.Push(attr.type);
            func.PushObject(attr);
            func.Push(attr.handle.ToString());
            func.PCall();
            func.EndPCall();
        }

        actor_attr ParsePlayerRecvAttr(PFunction f, NetPacket packet)
        {
            actor_attr attr = new actor_attr();
            attr._typelookup = _info.attrstruct_typelookup[f.name];
            var args = f.args;
            long handle = packet.ReadInt64();
            packet.ReadUShort();
            attr.handle = handle;
            var attrArg = args[2];
            PFunction attrFunc = null;
            if (!_attrLookup.TryGetValue(f.name, out attrFunc))
            {
                Debug.LogErrorFormat("ParsePlayerRecvAttr unable to find {0}", f.name);
                return null;
            }
            var attrArgs = attrFunc.args;
            for (int i = 0; i < attrArgs.Count; ++i)
            {
                SetAttr(attr, attrArgs[i], packet);
            }
            attr.name = packet.ReadString();
            for (int i = 4; i < args.Count; ++i)
            {
                SetAttr(attr, args[i], packet);
            }
            return attr;
        }

        void PlayerRecvAttr(int sid, int pid, NetPacket packet)
        {
            actor_attr attr = null;
            Protocel p = null;
            PFunction f = null;
            if (_info.protos.TryGetValue(sid, out p) && p.recv.TryGetValue(pid, out f))
            {
                attr = ParsePlayerRecvAttr(f, packet);
            }
            if (f == null)
            {
                Debug.LogErrorFormat("NonPlayerRecvAttr not sid {0} pid {1}", sid, pid);
                return;
            }
            if (attr == null)
            {
                Debug.LogErrorFormat("NonPlayerRecvAttr error sid {0} pid {1}", sid, pid);
                return;
            }
            ParesEntityName(attr);
            LuaFunction func = _OnRecvPacket;
            func.BeginPCall();
            func.Push(sid);
            func.Push(pid);
            func.Push(attr.handle);
            func.Push(attr.name);
            func.Push(attr.id);
            func.Push(attr.type);
            func.PushObject(attr);
            func.Push(attr.handle.ToString());
            func.PCall();
            func.EndPCall();
        }

        public string GetStructName(int typeid)
        {
            return typeid.ToString();
        }
        public void Load(string fileName)
        {
            RawFile rawFile = RawFile.CreateFromFileSystem(fileName, false);
            if (rawFile == null)
            {
                return;
            }
            _info = NetWorkProtocolInfo.CreateNetWorkProtocolInfo(rawFile);
            var netstruct = _info.netstruct;
            if (netstruct == null)
            {
                return;
            }
            var serverAttrInfo = _info.attrstruct;
            _structLookup = _info.structLookup;
            _int_structLookup = _info.int_structLookup;
            _variableLookup = _info.variableLookup;
            _int_variableLookup = _info.int_variableLookup;
            var attr_type_lookup = _info.attrstruct_typelookup;

            if (serverAttrInfo.recv != null)
            {
                foreach (var item in serverAttrInfo.recv)
                {
                    var f = item.Value;
                    if (_attrLookup.ContainsKey(f.name))
                    {
                        _attrLookup[f.name] = f;
                        Debug.LogWarningFormat("NetWorkProtocolParser struct dup {0}", f.name);
                    }
                    else
                    {
                        _attrLookup.Add(f.name, f);
                    }

                    Dictionary<int, int> lookup = null;
                    if (attr_type_lookup.TryGetValue(f.name, out lookup))
                    {
                        f.typelookup = lookup;
                    }
                }
            }
            Debug.Log("Proto read Done");
        }

        static void stackDump(IntPtr L)
        {
            int i;
            int top = LuaDLL.lua_gettop(L);
            Debug.LogWarningFormat(" ----------------  Stack Dump ----------------");
            for (i = top; i > 0; i--)
            {
                LuaTypes t = LuaDLL.lua_type(L, i);

                switch (t)
                {
                    case LuaTypes.LUA_TSTRING:  /* strings */
                        Debug.LogWarningFormat("{0}:]\"{1}\" as {2}", i, LuaDLL.lua_tostring(L, i), t.ToString());
                        break;

                    case LuaTypes.LUA_TBOOLEAN:  /* booleans */
                        Debug.LogWarningFormat("{0}: {1} as {2}", i, LuaDLL.lua_toboolean(L, i) ? "true" : "false", t.ToString());
                        break;

                    case LuaTypes.LUA_TNUMBER:  /* numbers */
                        Debug.LogWarningFormat("{0}: {1} as {2}", i, LuaDLL.lua_tonumber(L, i), t.ToString());
                        break;

                    default:  /* other values */
                        Debug.LogWarningFormat("{0}: {1}", i, t.ToString());
                        break;

                }
            }
            Debug.LogWarningFormat("--------------- Stack Dump Finished ---------------");
        }

        bool Write(IntPtr L, NetPacket pack, int param_index, ProtocelParams param)
        {
            eDataType type = (eDataType)param.type;
            var lop = LuaDLL.lua_type(L, param_index);


            switch(type)
            {
                case eDataType.None:
                case eDataType.Unknow0:
                case eDataType.Unknow1:
                    break;
                case eDataType.Bool:
                    if (lop == LuaTypes.LUA_TNUMBER)
                    {
                        var num = LuaDLL.lua_tonumber(L, param_index);
                        pack.WriteBool(num != 0);
                        return true;
                    }
                    else
                    {
                        Debug.LogErrorFormat("write {2} {0} expect number go {1}", param.name, lop.ToString(), param_index);
                        return false;
                    }
                case eDataType.Char:
                    if (lop == LuaTypes.LUA_TNUMBER)
                    {
                        var num = (SByte)LuaDLL.lua_tonumber(L, param_index);
                        _lastwritecount = num;
                        pack.WriteSByte(num);
                        return true;
                    }
                    else
                    {
                        Debug.LogErrorFormat("write {2} {0} expect number go {1}", param.name, lop.ToString(), param_index);
                        return false;
                    }
                case eDataType.UChar:
                    if (lop == LuaTypes.LUA_TNUMBER)
                    {
                        _lastwritecount = (UInt16)LuaDLL.lua_tonumber(L, param_index);
                        pack.WriteByte((byte)_lastwritecount);
                        return true;
                    }
                    else
                    {
                        Debug.LogErrorFormat("write {2} {0} expect number go {1}", param.name, lop.ToString(), param_index);
                        return false;
                    }
                case eDataType.Short:
                    if (lop == LuaTypes.LUA_TNUMBER)
                    {
                        var num = (Int16)LuaDLL.lua_tonumber(L, param_index);
                        _lastwritecount = num;
                        pack.WriteShort(num);
                        return true;
                    }
                    else
                    {
                        Debug.LogErrorFormat("write {2} {0} expect number go {1}", param.name, lop.ToString(), param_index);
                        return false;
                    }
                case eDataType.UShort:
                    if (lop == LuaTypes.LUA_TNUMBER)
                    {
                        _lastwritecount = (UInt16)LuaDLL.lua_tonumber(L, param_index);
                        pack.WriteUShort((ushort)_lastwritecount);
                        return true;
                    }
                    else
                    {
                        Debug.LogErrorFormat("write {2} {0} expect number go {1}", param.name, lop.ToString(), param_index);
                        return false;
                    }
                case eDataType.Int:
                    if (lop == LuaTypes.LUA_TNUMBER)
                    {
                        var num = (Int32)LuaDLL.lua_tonumber(L, param_index);
                        pack.WriteInt(num);
                        return true;
                    }
                    else
                    {
                        Debug.LogErrorFormat("write {2} {0} expect number go {1}", param.name, lop.ToString(), param_index);
                        return false;
                    }
                case eDataType.UInt:
                    if (lop == LuaTypes.LUA_TNUMBER)
                    {
                        var num = (UInt32)LuaDLL.lua_tonumber(L, param_index);
                        pack.WriteUInt(num);
                        return true;
                    }
                    else
                    {
                        Debug.LogErrorFormat("write {2} {0} expect number go {1}", param.name, lop.ToString(), param_index);
                        return false;
                    }
                case eDataType.Int64:
                    if (lop == LuaTypes.LUA_TUSERDATA && LuaDLL.tolua_isint64(L, param_index))
                    {
                        var num = (Int64)LuaDLL.tolua_toint64(L, param_index);
                        pack.WriteInt64(num);
                        return true;
                    }
                    else
                    {
                        Debug.LogErrorFormat("write {2} {0} expect int64 go {1}", param.name, lop.ToString(), param_index);
                        return false;
                    }
                case eDataType.UInt64:
                    if (lop == LuaTypes.LUA_TUSERDATA && LuaDLL.tolua_isuint64(L, param_index))
                    {
                        var num = LuaDLL.tolua_touint64(L, param_index);
                        pack.WriteUInt64(num);
                        return true;
                    }
                    else
                    {
                        Debug.LogErrorFormat("write {2} {0} expect uint64 go {1}", param.name, lop.ToString(), param_index);
                        return false;
                    }
                case eDataType.Float:
                    if (lop == LuaTypes.LUA_TNUMBER)
                    {
                        var num = (float)LuaDLL.lua_tonumber(L, param_index);
                        pack.WriteFloat(num);
                        return true;
                    }
                    else
                    {
                        Debug.LogErrorFormat("write {2} {0} expect number go {1}", param.name, lop.ToString(), param_index);
                        return false;
                    }
                case eDataType.String:
                    if (lop == LuaTypes.LUA_TSTRING)
                    {
                        var str = LuaDLL.lua_tostring(L, param_index);
                        pack.WriteString(str);
                        return true;
                    }
                    else
                    {
                        Debug.LogErrorFormat("write {0} expect string go {1}", param.name, lop.ToString());
                        return false;
                    }
                case eDataType.Struct:
                    if (lop == LuaTypes.LUA_TTABLE)
                    {
                        PFunction f = null;
                        if (_int_structLookup.TryGetValue(param.typename_id, out f))
                        {
                            int size = LuaDLL.tolua_objlen(L, param_index);
                            var l = f.args;
                            if(size != l.Count)
                            {
                                Debug.LogWarningFormat("not match struct {0}", f.name);
                                return false;
                            }
                            for (int i = 0; i < size; ++i)
                            {
                                LuaDLL.lua_rawgeti(L, param_index, i + 1);
                                var ret = Write(L, pack, -1, l[i]);
                                if(!ret)
                                {
                                    Debug.LogErrorFormat("write {0} {1} struct error", param_index, i);
                                    return false;
                                }
                                //state pops the value
                                LuaDLL.lua_pop(L, 1);
                            }
                            return true;
                        }
                        else
                        {
                            Debug.LogErrorFormat("write {0} struct not found", param.name, GetStructName(param.typename_id));
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogErrorFormat("write {0} expect table go {1}", param.name, lop.ToString());
                        return false;
                    }
                case eDataType.Array:
                    if (lop == LuaTypes.LUA_TTABLE)
                    {
                        bool hadpredefined = false;
                        if (param.count != 0)
                        {
                            _lastwritecount = param.count;
                            hadpredefined = true;
                        }
                        if (_lastwritecount == 0) return true;
                        int size = LuaDLL.tolua_objlen(L, param_index);
                        if (hadpredefined && size != _lastwritecount)
                        {
                            Debug.LogErrorFormat("write {0} lastwritecount error", param.name);
                            return false;
                        }
                        _lastwritecount = 0;
                        int i = 1;
                        if (param.subtype == 0)//struct
                        {
                            var p = new ProtocelParams();
                            p.type = (byte)eDataType.Struct;
                            p.typename_id = param.typename_id;
                            while (i <= size)
                            {
                                LuaDLL.lua_rawgeti(L, param_index, i);
                                i++;
                                var ret = Write(L, pack, -1, p);
                                if (!ret)
                                {
                                    return false;
                                }
                                LuaDLL.lua_pop(L, 1);
                            }
                            return true;
                        }
                        else
                        {
                            var p = new ProtocelParams();
                            p.type = param.subtype;
                            while (i <= size)
                            {
                                LuaDLL.lua_rawgeti(L, param_index, i);
                                i++;
                                var ret = Write(L, pack, -1, p);
                                if (!ret)
                                {
                                    return false;
                                }
                                LuaDLL.lua_pop(L, 1);
                            }
                            return true;
                        }
                    }
                    else
                    {
                        Debug.LogErrorFormat("write {0} expect table go {1}", param.name, lop.ToString());
                        return false;
                    }
            }
            Debug.LogWarningFormat("unsupported type");
            return false;
        }

        NetPacket _CreateNetPacketNoParams(IntPtr L)
        {
            byte s = (byte)LuaDLL.lua_tonumber(L, 1);
            byte p = (byte)LuaDLL.lua_tonumber(L, 2);
            int c = (int)LuaDLL.lua_tonumber(L, 3);
            var netpack = NetworkManager.Instance.CreatePacket(s, p, c);
            Protocel protocletab = null;
            PFunction pff = null;
            if (_info.protos.TryGetValue(s, out protocletab))
            {
                protocletab.send.TryGetValue(p, out pff);
            }
            if (pff == null)
            {
                throw new LuaException(string.Format("{0} {1} has no event found", s, p));
            }
            if (pff.args != null && pff.args.Count != 0)
            {
                throw new LuaException(string.Format("{0} {1} {2} should have args {3}", s, p, "_CreateNetPacketNoParams", pff.args.Count));
            }
            return netpack;
        }

        NetPacket _CreateNetPacketNumber(IntPtr L)
        {
            byte s = (byte)LuaDLL.lua_tonumber(L, 1);
            byte p = (byte)LuaDLL.lua_tonumber(L, 2);
            int c = (int)LuaDLL.lua_tonumber(L, 3);
            var netpack = NetworkManager.Instance.CreatePacket(s, p, c);
            Protocel protocletab = null;
            PFunction pff = null;
            if (_info.protos.TryGetValue(s, out protocletab))
            {
                protocletab.send.TryGetValue(p, out pff);
            }
            if (pff != null && pff.args.Count != 0)
            {
                throw new LuaException(string.Format("{0} {1} should have args", "_CreateNetPacketNoParams", pff.args.Count));
            }
            return netpack;
        }
        NetPacket _CreateNetPacket(IntPtr L)
        {
            try
            {
                int top = LuaDLL.lua_gettop(L);
                if (top < 3)
                {
                    throw new LuaException(string.Format("no overload for method '{0}' takes '{1}' arguments", "_CreateNetPacket", top));
                }
                else if (top == 3)
                {
                    return _CreateNetPacketNoParams(L);
                }
                byte s = (byte)LuaDLL.lua_tonumber(L, 1);
                byte p = (byte)LuaDLL.lua_tonumber(L, 2);
                int c = (int)LuaDLL.lua_tonumber(L, 3);
                Protocel protocletab = null;
                PFunction pff = null;
                _lastwritecount = 0;
                if (_info.protos.TryGetValue(s, out protocletab))
                {
                    protocletab.send.TryGetValue(p, out pff);
                }
                if (pff == null)
                {
                    LuaDLL.luaL_throw(L, string.Format("{0} {1} no Protocel found", s, p));
                    return null;
                }
                var netpack = NetworkManager.Instance.CreatePacket(s, p, c);
                netpack.ChannelIndex = c;
                int actualParamCount = top - 3;
                if (actualParamCount != pff.args.Count)
                {
                    LuaDLL.luaL_throw(L, string.Format("Protocel {0} {1} args expected {2} get {3}", s, p, pff.args.Count, actualParamCount));
                    return null;
                }
                var lp = pff.args;
                bool error = false;
                for (int i = 0; i < actualParamCount; ++i)
                {
                    if (!Write(L, netpack, 4 + i, lp[i]))
                    {
                        error = true;
                        break;
                    }
                }
                if (error)
                {
                    LuaDLL.luaL_throw(L, string.Format("Protocel {0} {1} arg not match", s, p));
                    return null;
                }
                LuaDLL.lua_settop(L, top);
                return netpack;
            }
            catch (Exception ex)
            {
                stackDump(L);
                LuaDLL.toluaL_exception(L, ex);
                return null;
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static internal int CreateNetPacket(IntPtr L)
        {
            var pack = Singleton<NetWorkProtocolParser>._mInstance._CreateNetPacket(L);
            if (pack != null)
            {
                ToLua.PushObject(L, pack);
            }
            else
            {
                return 0;
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static internal int SendNetPacket(IntPtr L)
        {
            var pack = Singleton<NetWorkProtocolParser>._mInstance._CreateNetPacket(L);
            if (pack != null)
            {
                NetworkManager.Instance.SendPacket(pack, pack.ChannelIndex);
            }
            return 0;
        }
    }
}
