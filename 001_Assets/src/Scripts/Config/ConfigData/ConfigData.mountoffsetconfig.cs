/*
 * Int-keyed rows holding adBoardOffset, a float list, and jsonData. They are loaded from
 * config/rawdata/mountoffsetconfig unless fileurl is given.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using UnityEngine;
	public class mountoffsetconfig : RawData<int>
	{
		public List<float> adBoardOffset;
		public string jsonData;
		public static RawDataIntDictionary<mountoffsetconfig> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<mountoffsetconfig>( "config/rawdata/mountoffsetconfig", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<mountoffsetconfig>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		/// <summary>
		/// 3 values per record: id, adBoardOffset and jsonData.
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
				return "eb924d89cd70ab40f130c2930e38f6e2";
			}
		}
		/// <summary>
		/// adBoardOffset is as long as the file makes it, and nothing here checks its length.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			adBoardOffset = RawFileReader.List_floatRead( file );
			jsonData = RawFileReader.stringRead( file );
			return true;
		}
	}
}
