/*
 * Extends the creature attributes with monster-specific values at indices 51 to 55. These are the
 * same indices actor_attr uses for weapon to strongEffect, so a store must be wrapped by the
 * subclass that matches the entity. Index 51 and 52 are read unsigned, and 53 to 55 signed.
 */
using LuaInterface;
using AdvancedInspector;
using Newtonsoft.Json;
using Common.TypeData;

namespace NetWorkUnit
{
    public class monster_attr : creature_attr
    {
        public monster_attr()
        {

        }
        [NoToLua]
        [Inspect]
        public uint title
        {
            get { return GetUInt( 51 ); }
            set { SetUInt( 51, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint pet_type
        {
            get { return GetUInt( 52 ); }
            set { SetUInt( 52, value , false ); }
        }

        /// <summary>
        /// Index 53 is read signed here but unsigned as hair in actor_attr.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int pet_xiuwei
        {
            get { return GetInt( 53 ); }
            set { SetInt( 53, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int monster_weapon
        {
            get { return GetInt( 54 ); }
            set { SetInt( 54, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int monster_time
        {
            get { return GetInt( 55 ); }
            set { SetInt( 55, value , false ); }
        }
    }
}
