/*
 * A raw data row that holds only an int id.
 */
namespace ConfigData{
	using UnityEngine;
	public class buff_effect_lua_should_care : RawData<int>
	{
		/// <summary>
		/// A null or empty fileurl loads config/rawdata/buff_effect_lua_should_care; otherwise the
		/// given path is used, with the same MAXKEY, SPLITTER and CRC.
		/// </summary>
		public static RawDataIntDictionary<buff_effect_lua_should_care> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<buff_effect_lua_should_care>( "config/rawdata/buff_effect_lua_should_care", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<buff_effect_lua_should_care>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		public static int MAXKEY
		{
			get
			{
				return 1;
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
				return "7aaab6fec930ce0ee50aa0f9c89c9a12";
			}
		}
		/// <summary>
		/// Only the id is read, matching a MAXKEY of 1.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			return true;
		}
	}
}
