/*
 * Attribute description rows keyed by int id, loaded from config/rawdata/entity_attr_desc unless a
 * path is given. Read takes four text columns, the show_type int and jsonData.
 */
namespace ConfigData{
	using UnityEngine;
	public class entity_attr_desc : RawData<int>
	{
		public string desc;
		public string up_desc;
		public string down_desc;
		public string num_desc;
		public int show_type;
		public string jsonData;
		public static RawDataIntDictionary<entity_attr_desc> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<entity_attr_desc>( "config/rawdata/entity_attr_desc", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<entity_attr_desc>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		/// <summary>
		/// 7 values per record: id, four description strings, show_type and jsonData.
		/// </summary>
		public static int MAXKEY
		{
			get
			{
				return 7;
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
				return "7d446325cdaae1b5a49da9853d72f1bb";
			}
		}
		/// <summary>
		/// The field order here is the column order of the record. Read always returns true.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			desc = RawFileReader.stringRead( file );
			up_desc = RawFileReader.stringRead( file );
			down_desc = RawFileReader.stringRead( file );
			num_desc = RawFileReader.stringRead( file );
			show_type = RawFileReader.intRead( file );
			jsonData = RawFileReader.stringRead( file );
			return true;
		}
	}
}
