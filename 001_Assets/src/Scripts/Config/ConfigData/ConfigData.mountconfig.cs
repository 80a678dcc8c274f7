/*
 * Maps an int id to two ints, modelID and roleAnimationID, read from config/rawdata/mountconfig or
 * from a path the caller supplies.
 */
namespace ConfigData{
	using UnityEngine;
	public class mountconfig : RawData<int>
	{
		public int modelID;
		public int roleAnimationID;
		public static RawDataIntDictionary<mountconfig> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<mountconfig>( "config/rawdata/mountconfig", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<mountconfig>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		/// <summary>
		/// 3 values per record: id, modelID and roleAnimationID.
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
				return "e324df4e275bebe9085f372dd336899d";
			}
		}
		/// <summary>
		/// Three intRead calls in a row; Read always returns true.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			modelID = RawFileReader.intRead( file );
			roleAnimationID = RawFileReader.intRead( file );
			return true;
		}
	}
}
