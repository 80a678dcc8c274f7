/*
 * Exposes game functions to Lua as tolua C callbacks. Each one reads its arguments by stack
 * position, calls into the entity manager, the skill interface or a UI panel, pushes its results
 * and returns how many values it left for Lua. Entities spawned or created here get a Lua table
 * attached and are registered with EntityManager by Handle; the lookup and area-detection
 * callbacks later hand those tables back, or a fallback array when none is attached. Two
 * serializers turn an entity's attribute store into a Lua table keyed by attribute number, adding
 * buff and effect lists selected by flag bits. A recursive helper turns Lua arrays into object
 * arrays for the skill calls, and exceptions are caught and reported to Lua through tolua.
 */
using System;
using ConfigData;
using NetWorkUnit;
using GameLogic;
using System.Collections.Generic;
using UnityCommon;
using UnityEngine;
using LuaInterface;
using GameState;
using Framework;
using ActorSystem;

namespace Lua
{
    public static class LuaCustomExport
    {
        #region velnozo
        /// <summary>
        /// Lets the method be handed to the Lua runtime as a native function pointer, which AOT
        /// platforms such as IL2CPP require. Arguments are (window, table), and nothing is returned
        /// to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        internal static int BindWindow(System.IntPtr L)
        {
            try
            {
                var tableIndex = 2;
                // Exactly two arguments are accepted. A wrong count, or a first argument that is
                // not a VELNOZOWindowLua, is reported as an error through the catch below.
                ToLua.CheckArgsCount(L, 2);
                VELNOZOWindowLua panel = (VELNOZOWindowLua)ToLua.CheckObject(L, 1, typeof(VELNOZOWindowLua));
                LuaTable obj = ToLua.CheckLuaTable(L, tableIndex);
                // The panel receives the table wrapped in a LuaStringMethodTable, not the raw
                // LuaTable.
                var script = new LuaStringMethodTable(obj);
                panel.SetScriptObject(script);
                // Zero results: nothing was pushed back onto the Lua stack.
                return 0;
            }
            catch (System.Exception e)
            {
                // Reports the exception to Lua through tolua, and its return value becomes this
                // callback's result.
                return LuaDLL.toluaL_exception(L, e);
            }

        }
        #endregion

        #region EntityManager

        /// <summary>
        /// Takes (lookupId, x, y, table) for a creature already held in Creature's lookup. It
        /// attaches the table, places the creature at the coordinates and registers it with the
        /// manager under its Handle. The int casts truncate, so a Lua 3.9 becomes 3. An unknown id
        /// is only logged, and Lua gets no result in either case.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        internal static int SpawnCreature(System.IntPtr L)
        {
            try
            {
                // tableIndex doubles as the required argument count because the table is the
                // fourth and last argument.
                int tableIndex = 4;
                ToLua.CheckArgsCount(L, tableIndex);
                int id = (int)LuaDLL.luaL_checknumber(L, 1);
                Creature creature = null;
                if (Creature.GetObject(id, out creature))
                {
                    int x = (int)LuaDLL.luaL_checknumber(L, 2);
                    int y = (int)LuaDLL.luaL_checknumber(L, 3);
                    LuaTable table = ToLua.CheckLuaTable(L, tableIndex);
                    // The table is attached before spawning and registering, so the creature
                    // already carries it when the manager first sees it.
                    creature.SetLuaTable(table);
                    EntityManager.SpawnCreature(creature, x, y);
                    // Registration is by Handle; FindEntity below asks the same manager instance
                    // using an int64 handle.
                    EntityManager.Instance.AddEntity(creature.Handle, creature);
                }
                else
                {

                    // With an unknown id, x, y and the table are never read and nothing is
                    // spawned.
                    Debug.LogErrorFormat("SpawnCreature creature is Null {0}", id);
                }
                return 0;
            }
            catch (System.Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }

        }
        /// <summary>
        /// Takes (lookupId, table) and sets the Lua table of an existing creature without spawning
        /// or registering it again. An unknown id is logged and the table argument is left
        /// unchecked.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        internal static int CreatureSetTable(System.IntPtr L)
        {
            try
            {
                int tableIndex = 2;
                ToLua.CheckArgsCount(L, tableIndex);
                int id = (int)LuaDLL.luaL_checknumber(L, 1);
                Creature creature = null;
                if (Creature.GetObject(id, out creature))
                {
                    LuaTable table = ToLua.CheckLuaTable(L, tableIndex);
                    creature.SetLuaTable(table);
                }
                else
                {
                    Debug.LogErrorFormat("CreatureSetTable creature is Null {0}", id);
                }
                return 0;
            }
            catch (System.Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }

        }
        /// <summary>
        /// Takes (monster_attr, entityType, x, y, table) and builds a creature with the factory
        /// that entityType selects. It pushes the creature's objectLookupID as the single result,
        /// then initialises it from attr, attaches the table, spawns it at (x, y) and registers it
        /// by Handle.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        internal static int CreateNPC(System.IntPtr L)
        {
            try
            {
                int tableIndex = 5;
                ToLua.CheckArgsCount(L, tableIndex);
                monster_attr attr = ToLua.CheckObject<monster_attr>(L, 1);
                int type = (int)LuaDLL.luaL_checknumber(L, 2);
                int x = (int)LuaDLL.luaL_checknumber(L, 3);
                int y = (int)LuaDLL.luaL_checknumber(L, 4);
                Creature creature = null;
                // The number is cast straight to eEntityType. For example, a value equal to
                // ENTITY_NPC_FOR_TASK goes to CreateNPC, and a value matching no listed case falls
                // through to the summon-or-monster default.
                switch ((eEntityType)type)
                {
                    case eEntityType.ENTITY_TYPE_PET:
                    case eEntityType.ENTITY_TYPE_PET_BABY:
                        // Pets split on ownership. An owner equal to the local player's handle
                        // gets the player-pet factory, and any other owner gets the other-pet
                        // factory. Unlike the default case, this comparison has no owner != 0
                        // test.
                        if (attr.owner == PlayerAvatarModel.Instance().PlayerHandle)
                        {
                            var pet = EntityManager.CreatePlayerPet(attr);
                            creature = pet;
                            ToLua.Push(L, creature.objectLookupID);
                        }
                        else
                        {
                            var pet = EntityManager.CreateOtherPet(attr);
                            creature = pet;
                            ToLua.Push(L, creature.objectLookupID);
                        }
                        break;
                    case eEntityType.ENTITY_MAP_OBJECT_CAMERALINE:
                    case eEntityType.ENTITY_MAP_OBJECT_TRANSMIT:
                    case eEntityType.ENTITY_MAP_OBJECT_COLLECT:
                        {
                            var npc = EntityManager.CreateMapObject(attr);
                            creature = npc;
                            ToLua.Push(L, creature.objectLookupID);
                        }
                        break;
                    case eEntityType.ENTITY_NPC:
                    case eEntityType.ENTITY_NPC_FOR_TASK:
                        {
                            var npc = EntityManager.CreateNPC(attr);
                            creature = npc;
                            ToLua.Push(L, creature.objectLookupID);
                        }
                        break;
                    case eEntityType.ENTITY_SCENE_TRAP:
                        {
                            var sceneTrap = EntityManager.CreateSceneTrap(attr);
                            creature = sceneTrap;
                            ToLua.Push(L, creature.objectLookupID);
                        }
                        break;
                    case eEntityType.ENTITY_MAP_OBJECT_MONSTER:
                        {
                            var obj = EntityManager.CreateCollectableCreature(attr);
                            creature = obj;
                            ToLua.Push(L, creature.objectLookupID);
                        }
                        break;
                    case eEntityType.ENTITY_SPRITE_DROP_PACKAGE:
                        {
                            var obj = EntityManager.CreateDropObject(attr);
                            creature = obj;
                            ToLua.Push(L, creature.objectLookupID);
                        }
                        break;
                    case eEntityType.ENTITY_MONSTERHUMAN:
                        {
                            var obj = EntityManager.CreateHumanMonster(attr);
                            creature = obj;
                            ToLua.Push(L, creature.objectLookupID);
                        }
                        break;
                    default:
                        {
                            // 我的召唤兽
                            if ((attr.owner != 0)
                                && attr.owner == PlayerAvatarModel.Instance().PlayerHandle)
                            {
                                // Because owner must be non-zero, an owner of 0 never counts as
                                // the player's even if PlayerHandle were 0. Unowned creatures
                                // therefore always go to CreateMonster.
                                var monster = EntityManager.CreateSummon(attr);
                                creature = monster;
                                ToLua.Push(L, creature.objectLookupID);
                            }
                            else
                            {
                                var monster = EntityManager.CreateMonster(attr);
                                creature = monster;
                                ToLua.Push(L, creature.objectLookupID);
                            }
                        }
                        break;
                }
                if (creature == null)
                {
                    return 0;
                }
                // Index 5 is absolute, so it still finds the table even though the lookup ID now
                // sits on top of the stack.
                LuaTable table = ToLua.CheckLuaTable(L, tableIndex);
                // InitWithAttr runs first, then table attachment, spawning and registration in the
                // same order SpawnCreature uses.
                creature.InitWithAttr(attr);
                creature.SetLuaTable(table);
                EntityManager.SpawnCreature(creature, x, y);
                EntityManager.Instance.AddEntity(creature.Handle, creature);
                // One result: the lookup ID pushed inside the switch.
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }

        }
        /// <summary>
        /// Same flow as CreateNPC for a player built from actor_attr, with arguments (attr, type,
        /// x, y, table). It returns the new player's objectLookupID.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        internal static int CreateOtherPlayer(System.IntPtr L)
        {
            try
            {
                int tableIndex = 5;
                ToLua.CheckArgsCount(L, tableIndex);
                actor_attr attr = ToLua.CheckObject<actor_attr>(L, 1);
                int type = (int)LuaDLL.luaL_checknumber(L, 2);
                int x = (int)LuaDLL.luaL_checknumber(L, 3);
                int y = (int)LuaDLL.luaL_checknumber(L, 4);
                var player = EntityManager.CreateOtherPlayer(attr);
                LuaTable table = ToLua.CheckLuaTable(L, 5);
                player.InitWithAttr(attr);
                player.SetLuaTable(table);
                EntityManager.SpawnCreature(player, x, y);
                EntityManager.Instance.AddEntity(player.Handle, player);
                // The ID is pushed only after registration, so Lua receives it only when every
                // earlier step succeeded. Any exception skips the push and goes to the catch.
                ToLua.Push(L, player.objectLookupID);
                return 1;
            }
            catch (Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
        }
        /// <summary>
        /// Matches CreateOtherPlayer except that EntityManager.CreatePlayer builds the actor.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        internal static int CreatePlayer(System.IntPtr L)
        {
            try
            {
                int tableIndex = 5;
                ToLua.CheckArgsCount(L, tableIndex);
                actor_attr attr = ToLua.CheckObject<actor_attr>(L, 1);
                int type = (int)LuaDLL.luaL_checknumber(L, 2);
                int x = (int)LuaDLL.luaL_checknumber(L, 3);
                int y = (int)LuaDLL.luaL_checknumber(L, 4);
                var player = EntityManager.CreatePlayer(attr);
                LuaTable table = ToLua.CheckLuaTable(L, tableIndex);
                player.InitWithAttr(attr);
                player.SetLuaTable(table);
                EntityManager.SpawnCreature(player, x, y);
                EntityManager.Instance.AddEntity(player.Handle, player);
                ToLua.Push(L, player.objectLookupID);
                return 1;
            }
            catch (Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
        }
        #endregion

        /// <summary>
        /// Converts an EntityAttribute into a Lua table keyed by attribute number, listing only the
        /// keys named in the entity type's script options. Arguments are (attr, entityType, flag).
        /// Flag bit 1 adds a filtered 'buffs' array and bit 2 a filtered 'effs' array. Returns the
        /// table, or nothing when the type has no script options or no totable_options.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        internal static int entity_attr_totable(System.IntPtr L)
        {
            int tmp = 0;

            try
            {
                ToLua.CheckArgsCount(L, 3);
                EntityAttribute attr = ToLua.CheckObject<EntityAttribute>(L, 1);
                int type = (int)LuaDLL.luaL_checknumber(L, 2);
                int flag = (int)LuaDLL.luaL_checknumber(L, 3);

                // The per-type options decide which attribute keys, buffs and effects are exposed
                // to Lua.
                var entityScriptOption = CommonConfigModel.GetEntityscriptoptions(type);

                var datas = attr._data;
                var dataTypeLookup = attr._typelookup;

                if (entityScriptOption != null)
                {
                    var options = entityScriptOption.totable_options;
                    if (options == null)
                    {
                        // 不需要取值的类型
                        return 0;
                    }
                    // The hash part is preallocated with one slot per option. Keys that fail the
                    // type lookup below are simply absent from the result.
                    var count = options.Count;
                    LuaDLL.lua_createtable(L, 0, options.Count);
                    for (int i = 0; i < count; i++)
                    {
                        var k = options[i];
                        var t = 0;
                        // The check comes before the key is pushed, so a skipped key leaves the
                        // stack as it was.
                        if (!dataTypeLookup.TryGetValue(k, out t))
                        {
                            Debug.LogErrorFormat("unable to find attr from lookup {0} of entity {1}", k, type);
                            continue;
                        }
                        var realType = (NetWorkProtocolParser.eDataType)(t);
                        // The key is pushed first, and every case below pushes exactly one value
                        // so the rawset after the switch pairs them.
                        LuaDLL.lua_pushnumber(L, k);
                        switch (realType)
                        {
                            case NetWorkProtocolParser.eDataType.Bool:
                            case NetWorkProtocolParser.eDataType.Char:
                            case NetWorkProtocolParser.eDataType.UChar:
                            case NetWorkProtocolParser.eDataType.Short:
                            case NetWorkProtocolParser.eDataType.UShort:
                            case NetWorkProtocolParser.eDataType.Int:
                                // All integer kinds up to 32 bits, plus Bool, are read through
                                // GetInt and arrive in Lua as plain numbers.
                                LuaDLL.lua_pushnumber(L, attr.GetInt(k));
                                break;
                            case NetWorkProtocolParser.eDataType.UInt:
                                LuaDLL.lua_pushnumber(L, attr.GetUInt(k));
                                break;
                            case NetWorkProtocolParser.eDataType.Int64:
                                // 64-bit values are pushed as tolua int64 and uint64 userdata
                                // rather than doubles, so values beyond 2^53 keep every bit.
                                LuaDLL.tolua_pushint64(L, attr.GetLong(k));
                                break;
                            case NetWorkProtocolParser.eDataType.UInt64:
                                LuaDLL.tolua_pushuint64(L, attr.GetULong(k));
                                break;
                            case NetWorkProtocolParser.eDataType.Float:
                                LuaDLL.lua_pushnumber(L, attr.GetFloat(k));
                                break;
                            case NetWorkProtocolParser.eDataType.String:
                                var v = attr.GetString(k);
                                // A null string becomes the empty string so the key still receives
                                // a string value.
                                if (v != null)
                                {
                                    LuaDLL.lua_pushstring(L, v);
                                }
                                else
                                {
                                    LuaDLL.lua_pushstring(L, string.Empty);
                                }
                                break;
                            default:
                                Debug.LogErrorFormat("unknown type {0}", k);
                                // An unknown type still pushes 0, because the key is already on
                                // the stack and rawset needs a value under it.
                                LuaDLL.lua_pushnumber(L, 0);
                                break;
                        }
                        // The stack is table, key, value. rawset at -3 stores table[key] = value
                        // and pops both, leaving the table on top for the next key.
                        LuaDLL.lua_rawset(L, -3);
                    }
                }
                else
                {
                    // No script options for this type: nothing was pushed, so Lua gets no result.
                    return 0;
                }
                // entityScriptOption is non-null here, because the null case returned above. For
                // example, flag 3 adds both lists and flag 2 adds only effs.
                if ((flag & 1) != 0) {
                    // Buffs are considered only if at least one of the three buff lookups is
                    // configured. Each buff is then kept or dropped by CheckToLua.
                    if (entityScriptOption.buff_lua_should_care_lookup != null
                        || entityScriptOption.buff_effect_lua_should_care_lookup != null
                        || entityScriptOption.buff_groupId_lua_should_care_lookup != null) {
                        var buffs = attr.buffs;
                        if (buffs != null && buffs.Count > 0) {
                            LuaDLL.lua_pushstring(L, "buffs");
                            // The array is sized for every buff even when some are filtered out.
                            // If all of them are rejected, an empty array is still stored under
                            // 'buffs'.
                            LuaDLL.lua_createtable(L, buffs.Count, 0);
                            // n counts only buffs that pass the filter, so the array has no gaps.
                            // With three buffs where the second is rejected, entries land at 1 and
                            // 2.
                            for (int i = 0, n = 0; i < buffs.Count; i++) {
                                var buff = buffs[i];
                                if (!entityScriptOption.CheckToLua(buff)) {
                                    continue;
                                }
                                LuaDLL.lua_createtable(L, 0, 4);
                                LuaDLL.lua_pushstring(L, "handle");
                                LuaDLL.tolua_pushint64(L, buff.buff_handle);
                                LuaDLL.lua_rawset(L, -3);
                                LuaDLL.lua_pushstring(L, "id");
                                LuaDLL.lua_pushnumber(L, buff.id);
                                LuaDLL.lua_rawset(L, -3);
                                LuaDLL.lua_pushstring(L, "time");
                                LuaDLL.lua_pushnumber(L, buff.reset_time);
                                LuaDLL.lua_rawset(L, -3);
                                LuaDLL.lua_pushstring(L, "count");
                                LuaDLL.lua_pushnumber(L, buff.count);
                                LuaDLL.lua_rawset(L, -3);
                                LuaDLL.lua_pushstring(L, "layer");
                                LuaDLL.lua_pushnumber(L, buff.layer);
                                LuaDLL.lua_rawset(L, -3);
                                // The stack is table, 'buffs', array, buff table. rawseti at -2
                                // appends the buff table at index n and pops it.
                                LuaDLL.lua_rawseti(L, -2, ++n);
                            }
                            // Stores the finished array under 'buffs' in the attribute table.
                            LuaDLL.lua_rawset(L, -3);
                        }
                    }
                }
                if ((flag & 2) != 0) {
                    // Effects are kept only when eff.id is in eff_lua_should_care_lookup. Without
                    // that lookup, no 'effs' key is added at all.
                    if (entityScriptOption.eff_lua_should_care_lookup != null) {
                        var effs = attr.effs;
                        if (effs != null && effs.Count > 0) {
                            LuaDLL.lua_pushstring(L, "effs");
                            LuaDLL.lua_createtable(L, effs.Count, 0);
                            // The same gap-free numbering as the buff loop: n advances only for
                            // effects that pass the filter.
                            for (int i = 0, n = 0; i < effs.Count; i++) {
                                var eff = effs[i];
                                if (!entityScriptOption.eff_lua_should_care_lookup.Contains(eff.id)) {
                                    continue;
                                }
                                LuaDLL.lua_createtable(L, 0, 3);
                                LuaDLL.lua_pushstring(L, "type");
                                LuaDLL.lua_pushnumber(L, eff.type);
                                LuaDLL.lua_rawset(L, -3);
                                LuaDLL.lua_pushstring(L, "id");
                                LuaDLL.lua_pushnumber(L, eff.id);
                                LuaDLL.lua_rawset(L, -3);
                                LuaDLL.lua_pushstring(L, "time");
                                LuaDLL.lua_pushnumber(L, eff.left_time);
                                LuaDLL.lua_rawset(L, -3);
                                // The stack is table, 'effs', array, effect table. rawseti at -2
                                // appends the effect table to the array.
                                LuaDLL.lua_rawseti(L, -2, ++n);
                            }
                            LuaDLL.lua_rawset(L, -3);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogErrorFormat("key was {0}", tmp);
                return LuaDLL.toluaL_exception(L, e);
            }
            // One result: the attribute table, still on top of the stack after the buff and effect
            // arrays were stored into it.
            return 1;
        }
        /// <summary>
        /// Takes an int64 handle and returns the entity's attached Lua table. It returns nothing
        /// when the handle is unknown or no table is attached, so Lua sees nil in both cases.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int FindEntity(System.IntPtr L)
        {
            try
            {
                ToLua.CheckArgsCount(L, 1);
                long handle = LuaDLL.tolua_checkint64(L, 1);
                Creature o = null;
                if (EntityManager.Instance.FindEntity(handle, out o) == false)
                {
                    return 0;
                }
                var table = o.GetLuaTable();
                if (table == null)
                {
                    return 0;
                }
                // Pushes the stored table reference, so Lua gets the entity's own table rather
                // than a copy.
                table.Push();
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
        }
        /// <summary>
        /// Takes (handle, type, radius) and returns two results: the closest matching entity's
        /// table and its distance. If no entity is found or it has no table attached, nothing is
        /// returned, so the distance is dropped too.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int FindClosestEntity(System.IntPtr L)
        {
            try
            {
                ToLua.CheckArgsCount(L, 3);
                long handle = LuaDLL.tolua_checkint64(L, 1);
                int type = (int)LuaDLL.luaL_checknumber(L, 2);
                float radius = (float)LuaDLL.luaL_checknumber(L, 3);
                float dist;

                var creature = EntityManager.Instance.FindClosestEntity(handle, type, radius, out dist);
                if (creature == null)
                {
                    return 0;
                }
                var table = creature.GetLuaTable();
                if (table == null)
                {
                    return 0;
                }
                table.Push();
                LuaDLL.lua_pushnumber(L, dist);
                return 2;
            }
            catch (System.Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
        }
        /// <summary>
        /// Works like FindClosestEntity but passes an id number to EntityManager in place of an
        /// entity type.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int FindClosestEntityByID(System.IntPtr L)
        {
            try
            {
                ToLua.CheckArgsCount(L, 3);
                long handle = LuaDLL.tolua_checkint64(L, 1);
                int id = (int)LuaDLL.luaL_checknumber(L, 2);
                float radius = (float)LuaDLL.luaL_checknumber(L, 3);
                float dist;

                var creature = EntityManager.Instance.FindClosestEntityByID(handle, id, radius, out dist);
                if (creature == null)
                {
                    return 0;
                }
                var table = creature.GetLuaTable();
                if (table == null)
                {
                    return 0;
                }
                table.Push();
                LuaDLL.lua_pushnumber(L, dist);
                return 2;
            }
            catch (System.Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
        }



        /// <summary>
        /// Converts the array part of the Lua table at tableindex into an object[] whose length is
        /// what tolua_objlen reports. Numbers become double, strings string, booleans bool, int64
        /// and uint64 userdata long and ulong, nested tables nested object[], and anything else
        /// null. Example: {1, "a", {true}} becomes [1.0, "a", [true]].
        /// </summary>
        internal static object[] _TableToObjectArray(System.IntPtr L, int tableindex)
        {
            var tablelength = LuaDLL.tolua_objlen(L, tableindex);
            object[] list = new System.Object[tablelength];
            for (int i = 0; i < tablelength; ++i)
            {
                // Lua arrays are 1-based, so element i + 1 fills slot i. Each value is popped at
                // the end of its iteration, which keeps a relative index such as -1 pointing at
                // the table on the next pass. The recursive call relies on this.
                LuaDLL.lua_rawgeti(L, tableindex, i + 1);
                switch (LuaDLL.lua_type(L, -1))
                {
                    case LuaTypes.LUA_TNUMBER:
                        list[i] = LuaDLL.lua_tonumber(L, -1);
                        break;
                    case LuaTypes.LUA_TSTRING:
                        list[i] = LuaDLL.lua_tostring(L, -1);
                        break;
                    case LuaTypes.LUA_TBOOLEAN:
                        list[i] = LuaDLL.lua_toboolean(L, -1);
                        break;
                    case LuaTypes.LUA_TUSERDATA:
                        // Userdata that is neither int64 nor uint64 leaves the slot at its default
                        // null.
                        if (LuaDLL.tolua_isint64(L, -1))
                        {
                            list[i] = LuaDLL.tolua_toint64(L, -1);
                        }
                        else if (LuaDLL.tolua_isuint64(L, -1))
                        {
                            list[i] = LuaDLL.tolua_touint64(L, -1);
                        }
                        break;
                    case LuaTypes.LUA_TTABLE:
                        // The nested table is the value just pushed, hence index -1.
                        list[i] = _TableToObjectArray(L, -1);
                        break;
                    case LuaTypes.LUA_TNIL:
                    default:
                        list[i] = null;
                        break;
                }
                // Popping keeps the stack balanced, so the caller's stack is unchanged when this
                // returns.
                LuaDLL.lua_pop(L, 1);
            }
            return list;
        }

        /// <summary>
        /// Exposes the converter to Lua. The resulting object[] is pushed back through ToLua.Push
        /// as a C# array object, not as a Lua table.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int TableToObjectArray(System.IntPtr L)
        {
            try
            {
                ToLua.CheckArgsCount(L, 1);
                var list = _TableToObjectArray(L, 1);
                ToLua.Push(L, list);
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
        }

        #region PlayerModel

        /// <summary>
        /// Takes (initSkillId, skillList), converts the list with _TableToObjectArray and passes it
        /// to SkillInterface without a creature, unlike the Creature variant below. It returns
        /// nothing to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int GameInterface_InitWithNetSkillList(System.IntPtr L)
        {
            try
            {
                ToLua.CheckArgsCount(L, 2);
                int initskillid = (int)LuaDLL.luaL_checknumber(L, 1);
                SkillInterface.InitWithNetSkillList(_TableToObjectArray(L, 2), initskillid);
            }
            catch (System.Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
            return 0;
        }



        #endregion


        #region Creature
        /// <summary>
        /// Takes (lookupId, initSkillId, skillList) for one creature. If the id is unknown, it is
        /// logged and the skill list is never converted.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int GameInterface_Creature_InitWithNetSkillList(System.IntPtr L)
        {
            try
            {
                ToLua.CheckArgsCount(L, 3);
                int id = (int)LuaDLL.luaL_checknumber(L, 1);
                int initskillid = (int)LuaDLL.luaL_checknumber(L, 2);
                Creature creature = null;
                if (Creature.GetObject(id, out creature))
                {
                    SkillInterface.InitWithNetSkillList(creature, _TableToObjectArray(L, 3), initskillid);
                }
                else
                {
                    Debug.LogErrorFormat("GameInterface_Creature_InitWithNetSkillList creature is Null {0}", id);
                }

            }
            catch (System.Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
            return 0;

        }
        /// <summary>
        /// Takes (lookupId, skillList) and updates that creature's skills through SkillInterface.
        /// An unknown id is logged and nothing else happens.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int GameInterface_Creature_UpdateEntitySkill(System.IntPtr L)
        {
            try
            {
                ToLua.CheckArgsCount(L, 2);
                int id = (int)LuaDLL.luaL_checknumber(L, 1);
                Creature creature = null;
                if (Creature.GetObject(id, out creature))
                {
                    SkillInterface.UpdateEntitySkill(creature, _TableToObjectArray(L, 2));
                }
                else
                {
                    Debug.LogErrorFormat("GameInterface_Creature_UpdateEntitySkill unable to find creature {0}", id);
                }

            }
            catch (System.Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
            return 0;
        }


        #endregion


        #region Collider2D

        /// <summary>
        /// Pushes one array with an entry per hit, and each entry is itself {entity, distance,
        /// angle}. The entity is the creature's attached Lua table or, if there is none, the
        /// fallback array from CreateResultTable.
        /// </summary>
        private static void PushCollider2DResult(System.IntPtr L, List<ActorSystem.ActorEasyCollider2D.CollideInfo> result)
        {
            LuaDLL.lua_createtable(L, result.Count, 0);
            for (int i = 0; i < result.Count; i++)
            {
                var data = result[i];
                Creature creature = data.entity;
                var table = creature.GetLuaTable();
                // The 3-slot entry is created before the entity value is pushed, so the rawseti at
                // -2 below writes into the entry.
                LuaDLL.lua_createtable(L, 3, 0);
                if (table == null)
                {
                    CreateResultTable(L, creature);
                }
                else
                {
                    table.Push();
                }
                // The stack is outer, entry, entity. The entity goes to entry[1], then distance
                // and angle go to entry[2] and entry[3] the same way.
                LuaDLL.lua_rawseti(L, -2, 1);
                LuaDLL.lua_pushnumber(L, data.distance);
                LuaDLL.lua_rawseti(L, -2, 2);
                LuaDLL.lua_pushnumber(L, data.angle);
                LuaDLL.lua_rawseti(L, -2, 3);
                // Appends the entry at outer[i + 1], keeping the order in which EntityManager
                // returned the hits.
                LuaDLL.lua_rawseti(L, -2, i + 1);
            }
        }
        /// <summary>
        /// Builds the positional array {Handle, id, type, x, y, z} for a creature with no attached
        /// table, using the transform's world position at call time. For example, handle 42 with id
        /// 7 and type 3 at (1, 2, 0) gives {42, 7, 3, 1, 2, 0}, with the handle as int64 userdata.
        /// </summary>
        private static void CreateResultTable(System.IntPtr L, Creature o)
        {
            var position = o.ThisTransform.position;
            LuaDLL.lua_createtable(L, 5, 0);
            LuaDLL.tolua_pushint64(L, o.Handle);
            LuaDLL.lua_rawseti(L, -2, 1);
            LuaDLL.lua_pushnumber(L, o.mEntityAttr.id);
            LuaDLL.lua_rawseti(L, -2, 2);
            LuaDLL.lua_pushnumber(L, o.mEntityAttr.type);
            LuaDLL.lua_rawseti(L, -2, 3);
            LuaDLL.lua_pushnumber(L, position.x);
            LuaDLL.lua_rawseti(L, -2, 4);
            LuaDLL.lua_pushnumber(L, position.y);
            LuaDLL.lua_rawseti(L, -2, 5);
            LuaDLL.lua_pushnumber(L, position.z);
            LuaDLL.lua_rawseti(L, -2, 6);
        }
        /// <summary>
        /// Like PushCollider2DResult, but each array element is the entity table or fallback array
        /// alone, without distance or angle.
        /// </summary>
        private static void PushCollider2DResultSimple(System.IntPtr L, List<ActorSystem.ActorEasyCollider2D.CollideInfo> result)
        {
            LuaDLL.lua_createtable(L, result.Count, 0);
            for (int i = 0; i < result.Count; ++i)
            {
                var table = result[i].entity.GetLuaTable();
                if (table == null)
                {
                    var o = result[i].entity;
                    CreateResultTable(L, o);
                }
                else
                {
                    result[i].entity.GetLuaTable().Push();
                }
                LuaDLL.lua_rawseti(L, -2, i + 1);
            }
        }
        /// <summary>
        /// Takes (handle, type, radius, includeSelf, sortByRadius, simpleResult) and runs a circle
        /// query through EntityManager. It returns one array built by one of the two pushers above.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int DetectEntityInCircle(System.IntPtr L)
        {
            try
            {
                ToLua.CheckArgsCount(L, 6);
                long handle = LuaDLL.tolua_checkint64(L, 1);
                int type = (int)LuaDLL.luaL_checknumber(L, 2);
                float radius = (float)LuaDLL.luaL_checknumber(L, 3);
                bool includeSelf = LuaDLL.luaL_checkboolean(L, 4);
                bool sortByRadius = LuaDLL.luaL_checkboolean(L, 5);
                bool simpleResult = LuaDLL.luaL_checkboolean(L, 6);
                var result = EntityManager.Instance.DetectEntityInCircle(handle, type, radius, includeSelf, sortByRadius);
                // An empty hit list returns nothing, so Lua gets nil rather than an empty table.
                if (result.Count == 0)
                {
                    return 0;
                }
                // simpleResult selects bare entity values; otherwise each entry also carries
                // distance and angle.
                if (simpleResult)
                {
                    PushCollider2DResultSimple(L, result);
                }
                else
                {
                    PushCollider2DResult(L, result);
                }
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
        }


        /// <summary>
        /// Same pattern as DetectEntityInCircle, with width and height in place of the radius, for
        /// seven arguments in all.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int DetectEntityInRect(System.IntPtr L)
        {
            try
            {
                ToLua.CheckArgsCount(L, 7);
                long handle = LuaDLL.tolua_checkint64(L, 1);
                int type = (int)LuaDLL.luaL_checknumber(L, 2);
                float width = (float)LuaDLL.luaL_checknumber(L, 3);
                float height = (float)LuaDLL.luaL_checknumber(L, 4);
                bool includeSelf = LuaDLL.luaL_checkboolean(L, 5);
                bool sortByRadius = LuaDLL.luaL_checkboolean(L, 6);
                bool simpleResult = LuaDLL.luaL_checkboolean(L, 7);
                var result = EntityManager.Instance.DetectEntityInRect(handle, type, width, height, includeSelf, sortByRadius);
                if (result.Count == 0)
                {
                    return 0;
                }
                if (simpleResult)
                {
                    PushCollider2DResultSimple(L, result);
                }
                else
                {
                    PushCollider2DResult(L, result);
                }
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
        }

        /// <summary>
        /// Same pattern with a radius and an angle. How the fan is oriented and what units the
        /// angle uses are decided inside EntityManager.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int DetectEntityInFan(System.IntPtr L)
        {
            try
            {
                ToLua.CheckArgsCount(L, 7);
                long handle = LuaDLL.tolua_checkint64(L, 1);
                int type = (int)LuaDLL.luaL_checknumber(L, 2);
                float radius = (float)LuaDLL.luaL_checknumber(L, 3);
                float angle = (float)LuaDLL.luaL_checknumber(L, 4);
                bool includeSelf = LuaDLL.luaL_checkboolean(L, 5);
                bool sortByRadius = LuaDLL.luaL_checkboolean(L, 6);
                bool simpleResult = LuaDLL.luaL_checkboolean(L, 7);
                var result = EntityManager.Instance.DetectEntityInFan(handle, type, radius, angle, includeSelf, sortByRadius);
                if (result.Count == 0)
                {
                    return 0;
                }
                if (simpleResult)
                {
                    PushCollider2DResultSimple(L, result);
                }
                else
                {
                    PushCollider2DResult(L, result);
                }
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
        }
        #endregion




        /// <summary>
        /// Builds the same kind of attribute table as entity_attr_totable, but finds the attributes
        /// by handle and ignores script options. Every stored key is exported and every buff and
        /// effect is listed unfiltered. Arguments are (handle, mask, flag); the low bit of the
        /// second chooses all attributes or an empty table. Example: (h, 0, 1) returns a table
        /// holding only 'buffs'.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        internal static int entity_handle_totable(System.IntPtr L)
        {
            int tmp = 0;

            try
            {
                ToLua.CheckArgsCount(L, 3);
                long handle = LuaDLL.tolua_checkint64(L, 1);
                int type = (int)LuaDLL.luaL_checknumber(L, 2);
                int flag = (int)LuaDLL.luaL_checknumber(L, 3);

                var attr = EntityManager.Instance.FindAttr(handle);

                var datas = attr._data;
                var dataTypeLookup = attr._typelookup;
                if ((type & 1) != 0)
                {
                    // Hash space is preallocated for every stored attribute, and keys missing from
                    // the type lookup are skipped.
                    LuaDLL.lua_createtable(L, 0, datas.Count);

                    foreach (var it in datas)
                    {
                        // tmp records the key being processed so the catch block can log which key
                        // was in progress when something threw.
                        tmp = it.Key;
                        var t = 0;
                        // The lookup comes before the key is pushed, so a skipped key leaves the
                        // stack unchanged.
                        if (!dataTypeLookup.TryGetValue(tmp, out t))
                        {
                            Debug.LogErrorFormat("unable to find attr from lookup {0} of entity {1}", it, type);
                            continue;
                        }
                        var realType = (NetWorkProtocolParser.eDataType)(t);
                        // Each switch case pushes one value so the rawset below pairs it with this
                        // key.
                        LuaDLL.lua_pushnumber(L, tmp);
                        switch (realType)
                        {
                            case NetWorkProtocolParser.eDataType.Bool:
                            case NetWorkProtocolParser.eDataType.Char:
                            case NetWorkProtocolParser.eDataType.UChar:
                            case NetWorkProtocolParser.eDataType.Short:
                            case NetWorkProtocolParser.eDataType.UShort:
                            case NetWorkProtocolParser.eDataType.Int:
                                LuaDLL.lua_pushnumber(L, attr.GetInt(tmp));
                                break;
                            case NetWorkProtocolParser.eDataType.UInt:
                                LuaDLL.lua_pushnumber(L, attr.GetUInt(tmp));
                                break;
                            case NetWorkProtocolParser.eDataType.Int64:
                                LuaDLL.tolua_pushint64(L, attr.GetLong(tmp));
                                break;
                            case NetWorkProtocolParser.eDataType.UInt64:
                                LuaDLL.tolua_pushuint64(L, attr.GetULong(tmp));
                                break;
                            case NetWorkProtocolParser.eDataType.Float:
                                LuaDLL.lua_pushnumber(L, attr.GetFloat(tmp));
                                break;
                            case NetWorkProtocolParser.eDataType.String:
                                var v = attr.GetString(tmp);
                                if (v != null)
                                {
                                    LuaDLL.lua_pushstring(L, v);
                                }
                                else
                                {
                                    LuaDLL.lua_pushstring(L, string.Empty);
                                }
                                break;
                            default:
                                Debug.LogErrorFormat("unknown type {0}", it);
                                // The key is already pushed, so a value is still needed for rawset
                                // even when the type is unknown.
                                LuaDLL.lua_pushnumber(L, 0);
                                break;
                        }
                        // rawset at -3 stores table[key] = value and pops both, leaving the table
                        // on top.
                        LuaDLL.lua_rawset(L, -3);
                    }
                }
                else
                {
                    // When the mask's low bit is clear, an empty table still serves as the
                    // container for the buff and effect lists.
                    LuaDLL.lua_createtable(L, 0, 0);
                }
                if ((flag & 1) != 0)
                {
                    var buffs = attr.buffs;
                    if (buffs != null && buffs.Count > 0)
                    {
                        LuaDLL.lua_pushstring(L, "buffs");
                        LuaDLL.lua_createtable(L, buffs.Count, 0);
                        // Nothing is filtered here, so i + 1 already gives contiguous indices.
                        for (int i = 0; i < buffs.Count; i++)
                        {
                            var buff = buffs[i];
                            LuaDLL.lua_createtable(L, 0, 5);
                            LuaDLL.lua_pushstring(L, "handle");
                            LuaDLL.tolua_pushint64(L, buff.buff_handle);
                            LuaDLL.lua_rawset(L, -3);
                            LuaDLL.lua_pushstring(L, "id");
                            LuaDLL.lua_pushnumber(L, buff.id);
                            LuaDLL.lua_rawset(L, -3);
                            LuaDLL.lua_pushstring(L, "time");
                            LuaDLL.lua_pushnumber(L, buff.reset_time);
                            LuaDLL.lua_rawset(L, -3);
                            LuaDLL.lua_pushstring(L, "count");
                            LuaDLL.lua_pushnumber(L, buff.count);
                            LuaDLL.lua_rawset(L, -3);
                            LuaDLL.lua_pushstring(L, "layer");
                            LuaDLL.lua_pushnumber(L, buff.layer);
                            LuaDLL.lua_rawset(L, -3);
                            // The stack is table, 'buffs', array, buff table. rawseti at -2
                            // appends the buff table to the array.
                            LuaDLL.lua_rawseti(L, -2, i + 1);
                        }
                        // Stores the finished array under 'buffs' in the result table.
                        LuaDLL.lua_rawset(L, -3);
                    }
                }
                if ((flag & 2) != 0)
                {
                    var effs = attr.effs;
                    if (effs != null && effs.Count > 0)
                    {
                        LuaDLL.lua_pushstring(L, "effs");
                        LuaDLL.lua_createtable(L, effs.Count, 0);
                        for (int i = 0; i < effs.Count; i++)
                        {
                            var eff = effs[i];
                            LuaDLL.lua_createtable(L, 0, 3);
                            LuaDLL.lua_pushstring(L, "type");
                            LuaDLL.lua_pushnumber(L, eff.type);
                            LuaDLL.lua_rawset(L, -3);
                            LuaDLL.lua_pushstring(L, "id");
                            LuaDLL.lua_pushnumber(L, eff.id);
                            LuaDLL.lua_rawset(L, -3);
                            LuaDLL.lua_pushstring(L, "time");
                            LuaDLL.lua_pushnumber(L, eff.left_time);
                            LuaDLL.lua_rawset(L, -3);
                            // Appends the effect table to the 'effs' array, which the rawset after
                            // the loop stores in the result table.
                            LuaDLL.lua_rawseti(L, -2, i + 1);
                        }
                        LuaDLL.lua_rawset(L, -3);
                    }
                }


            }
            catch (System.Exception e)
            {
                Debug.LogErrorFormat("key was {0}", tmp);
                return LuaDLL.toluaL_exception(L, e);
            }
            // One result: the table, still on top of the stack.
            return 1;
        }

        /// <summary>
        /// Takes (skillList), converts it and passes it to SkillInterface.UpdateWithNetSkillList.
        /// It returns nothing to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int GameInterface_Creature_UpdateWithNetSkillList(System.IntPtr L)
        {
            try
            {
                ToLua.CheckArgsCount(L, 1);
                SkillInterface.UpdateWithNetSkillList(_TableToObjectArray(L, 1));
            }
            catch (System.Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
            return 0;

        }



    }
}
