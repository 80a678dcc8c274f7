/*
 * Int-keyed movie rows, loaded from config/rawdata/movieconfig by default. Each row holds a list
 * of bundleName strings, the hideNPC and hideMonster ints, a direction int list, type and
 * jsonData.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using UnityEngine;
	public class movieconfig : RawData<int>
	{
		public List<string> bundleName;
		public int hideNPC;
		public int hideMonster;
		public List<int> direction;
		public int type;
		public string jsonData;
		public static RawDataIntDictionary<movieconfig> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<movieconfig>( "config/rawdata/movieconfig", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<movieconfig>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		/// <summary>
		/// 7 is id plus the 6 columns that follow it.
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
				return "9730ddbda1a884911fc444045d5ad4a8";
			}
		}
		/// <summary>
		/// hideNPC and hideMonster are read as ints, not bools, so any value the file holds passes
		/// through unchanged.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			bundleName = RawFileReader.List_stringRead( file );
			hideNPC = RawFileReader.intRead( file );
			hideMonster = RawFileReader.intRead( file );
			direction = RawFileReader.List_intRead( file );
			type = RawFileReader.intRead( file );
			jsonData = RawFileReader.stringRead( file );
			return true;
		}
	}
}
