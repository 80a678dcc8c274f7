/*
 * Per-entity script options from raw data: whether Lua creates the entity, event and spawn-step
 * flags, colliders, shadow type, and sets of attribute, buff, buff effect, buff group and effect
 * ids. Read turns int lists into bool flags and id sets, and CheckToLua tests a buff against the
 * buff sets.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using NetWorkUnit;
	using UnityEngine;
	public class entityscriptoptions : RawData<int>
	{
		/// <summary>
		/// spawnSteps always has at least this many entries, so indexes 0 to 5 are valid even when
		/// the file lists fewer.
		/// </summary>
		public const int SpawnStepCount = 6;
		public bool createEntityInLua;
		public List<bool> events;
		public List<bool> spawnSteps;
		public int behaviorCount;
		public bool collider2D;
		public bool collider3D;
		public int shadowType;
		public List<int> totable_options;
		public HashSet<int> attr_change_event_lookup;
		public HashSet<int> buff_lua_should_care_lookup;
		public HashSet<int> buff_effect_lua_should_care_lookup;
		public HashSet<int> buff_groupId_lua_should_care_lookup;
		public HashSet<int> eff_lua_should_care_lookup;
		public static RawDataIntDictionary<entityscriptoptions> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<entityscriptoptions>( "config/rawdata/entityscriptoptions", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<entityscriptoptions>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		public static int MAXKEY
		{
			get
			{
				return 14;
			}
		}
		public static int SPLITTER
		{
			get
			{
				return 1;
			}
		}
		public static string CRC
		{
			get 
			{
				return "754714bc753dc402685df75b861c9a29";
			}
		}
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			createEntityInLua = RawFileReader.boolRead( file );
			// A minimum of 0 means events has exactly as many flags as the file gives, possibly
			// none.
			events = ToFlags( RawFileReader.List_intRead( file ), 0 );
			spawnSteps = ToFlags( RawFileReader.List_intRead( file ), SpawnStepCount );
			behaviorCount = RawFileReader.intRead( file );
			collider2D = RawFileReader.boolRead( file );
			collider3D = RawFileReader.boolRead( file );
			shadowType = RawFileReader.intRead( file );
			totable_options = RawFileReader.List_intRead( file );
			// An empty or missing list becomes null, not an empty set, so each lookup needs a null
			// check.
			attr_change_event_lookup = ToLookup( RawFileReader.List_intRead( file ) );
			buff_lua_should_care_lookup = ToLookup( RawFileReader.List_intRead( file ) );
			buff_effect_lua_should_care_lookup = ToLookup( RawFileReader.List_intRead( file ) );
			buff_groupId_lua_should_care_lookup = ToLookup( RawFileReader.List_intRead( file ) );
			eff_lua_should_care_lookup = ToLookup( RawFileReader.List_intRead( file ) );
			return true;
		}
		/// <summary>
		/// Checks in order the buff id, then each effect type, then the group id from BufferModel;
		/// the first match returns true, and a null buffer returns false.
		/// </summary>
		public bool CheckToLua( otherPlayerbufferStruct buf )
		{
			if ( buf == null )
			{
				return false;
			}
			if ( buff_lua_should_care_lookup != null && buff_lua_should_care_lookup.Contains( buf.id ) )
			{
				return true;
			}
			if ( buff_effect_lua_should_care_lookup != null && buf.effects != null )
			{
				for ( int i = 0; i < buf.effects.Count; ++i )
				{
					if ( buf.effects[i] != null && buff_effect_lua_should_care_lookup.Contains( buf.effects[i].type ) )
					{
						return true;
					}
				}
			}
			if ( buff_groupId_lua_should_care_lookup != null )
			{
				// The buff config is fetched only when a group set exists; a null config falls
				// through to false.
				buffconfig config = GameState.BufferModel.Instance().GetBuffer( buf.id );
				if ( config != null && buff_groupId_lua_should_care_lookup.Contains( config.groupId ) )
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Nonzero becomes true, then false pads up to minCount: [1, 0, 3] with minCount 6 gives
		/// true, false, true, false, false, false; longer input is kept whole.
		/// </summary>
		private static List<bool> ToFlags( List<int> values, int minCount )
		{
			var flags = new List<bool>();
			if ( values != null )
			{
				for ( int i = 0; i < values.Count; ++i )
				{
					flags.Add( values[i] != 0 );
				}
			}
			while ( flags.Count < minCount )
			{
				flags.Add( false );
			}
			return flags;
		}
		private static HashSet<int> ToLookup( List<int> values )
		{
			return values == null || values.Count == 0 ? null : new HashSet<int>( values );
		}
	}
}
