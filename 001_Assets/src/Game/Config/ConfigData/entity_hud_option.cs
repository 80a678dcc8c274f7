/*
 * Holds one row of an int-keyed HUD option table that is read from a binary raw-data file.
 * CreateRawDataIntDictionary builds the table over a file, using this type's MAXKEY, SPLITTER and
 * CRC values. Read fills each row's fields in a fixed order, and DoneRead then indexes entity_conf
 * by id into entity_dict. Read must run before DoneRead, because entity_dict is built only from
 * the list that Read fills.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using UnityEngine;
	public class entity_hud_option : RawData<int>
	{
		public int name_flag;
		public int hp_flag;
		public bool overriding;
		public List<entity_hud_option_mt_conf> monster_type_conf;
		public List<entity_hud_option_entity_conf> entity_conf;
		public Dictionary<int, entity_hud_option_entity_conf> entity_dict;
		public static RawDataIntDictionary<entity_hud_option> CreateRawDataIntDictionary( string fileurl = null )
		{
			// A null or empty url falls back to the table's built-in path.
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<entity_hud_option>( "config/rawdata/entity_hud_option", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<entity_hud_option>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		public static int MAXKEY
		{
			get
			{
				return 6;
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
				return "7f36186635110ce6d2c3dea6a6c527a0";
			}
		}
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			name_flag = RawFileReader.intRead( file );
			hp_flag = RawFileReader.intRead( file );
			overriding = RawFileReader.boolRead( file );
			// Each list is preceded by its item count, and each item is three ints in the order
			// id, name_flag, hp_flag.
			int count = file.ReadInt();
			monster_type_conf = new List<entity_hud_option_mt_conf>( count );
			for ( int i = 0; i < count; ++i )
			{
				monster_type_conf.Add( new entity_hud_option_mt_conf { id = file.ReadInt(), name_flag = file.ReadInt(), hp_flag = file.ReadInt() } );
			}
			count = file.ReadInt();
			entity_conf = new List<entity_hud_option_entity_conf>( count );
			for ( int i = 0; i < count; ++i )
			{
				entity_conf.Add( new entity_hud_option_entity_conf { id = file.ReadInt(), name_flag = file.ReadInt(), hp_flag = file.ReadInt() } );
			}
			return true;
		}
		public override void DoneRead()
		{
			// Reset first, so entity_dict stays null when entity_conf is null or empty; callers
			// must check for null.
			entity_dict = null;
			if ( entity_conf == null || entity_conf.Count == 0 )
			{
				return;
			}
			entity_dict = new Dictionary<int, entity_hud_option_entity_conf>( entity_conf.Count );
			for ( int i = 0; i < entity_conf.Count; ++i )
			{
				// Indexing instead of Add lets a later duplicate id replace an earlier one rather
				// than throw.
				entity_dict[entity_conf[i].id] = entity_conf[i];
			}
		}
	}
}
