/*
 * Each row is keyed by int id and holds appearance, an int list, and a jsonData string. Rows are
 * loaded from config/rawdata/haloconfig by default.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using UnityEngine;
	public class haloconfig : RawData<int>
	{
		public List<int> appearance;
		public string jsonData;
		public static RawDataIntDictionary<haloconfig> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<haloconfig>( "config/rawdata/haloconfig", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<haloconfig>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		/// <summary>
		/// 3 values per record: id, appearance and jsonData.
		/// </summary>
		public static int MAXKEY
		{
			get
			{
				return 3;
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
				return "9d150e3defa9e9b7f127e7d8fba9174c";
			}
		}
		/// <summary>
		/// appearance is read before jsonData; if the two reads were swapped, both fields would get
		/// the wrong values.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			appearance = RawFileReader.List_intRead( file );
			jsonData = RawFileReader.stringRead( file );
			return true;
		}
	}
}
