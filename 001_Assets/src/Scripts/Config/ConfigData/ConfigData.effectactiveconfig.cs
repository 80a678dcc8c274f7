/*
 * Maps an int id to effectlist, a list of ints, read from config/rawdata/effectactiveconfig or
 * from a path the caller gives.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using UnityEngine;
	public class effectactiveconfig : RawData<int>
	{
		public List<int> effectlist;
		public static RawDataIntDictionary<effectactiveconfig> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<effectactiveconfig>( "config/rawdata/effectactiveconfig", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<effectactiveconfig>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		/// <summary>
		/// 2 values per record: id and effectlist.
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
				return "dc89ddcfd4531dc474174607add2cbe6";
			}
		}
		/// <summary>
		/// Reads id and then the list, and always returns true.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			effectlist = RawFileReader.List_intRead( file );
			return true;
		}
	}
}
