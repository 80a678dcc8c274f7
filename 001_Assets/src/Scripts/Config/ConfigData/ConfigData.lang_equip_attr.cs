/*
 * Keyed by int: each id maps to language_string. The table is loaded from
 * config/rawdata/lang_equip_attr by default.
 */
namespace ConfigData{
	using UnityEngine;
	public class lang_equip_attr : RawData<int>
	{
		public string language_string;
		public static RawDataIntDictionary<lang_equip_attr> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<lang_equip_attr>( "config/rawdata/lang_equip_attr", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<lang_equip_attr>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		/// <summary>
		/// 2 values per record: the int id and the one string.
		/// </summary>
		public static int MAXKEY
		{
			get
			{
				return 2;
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
				return "2a7b9a9aed41bb22a61791c6b89a2ffe";
			}
		}
		/// <summary>
		/// id uses intRead here, unlike the string-keyed tables, so this class fits
		/// RawData&lt;int&gt;.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			language_string = RawFileReader.stringRead( file );
			return true;
		}
	}
}
