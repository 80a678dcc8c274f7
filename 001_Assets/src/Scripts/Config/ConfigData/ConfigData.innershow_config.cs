/*
 * Rows keyed by int id, each with an assetbundle name, five bool switches, rotationSpeed as an int
 * and jsonData. They are loaded from config/rawdata/innershow_config unless fileurl is set.
 */
namespace ConfigData{
	using UnityEngine;
	public class innershow_config : RawData<int>
	{
		public string assetbundle;
		public bool enableMirror;
		public bool enableBloom;
		public bool enableTouch;
		public int rotationSpeed;
		public bool reverseRotation;
		public bool autoRotation;
		public string jsonData;
		public static RawDataIntDictionary<innershow_config> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<innershow_config>( "config/rawdata/innershow_config", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<innershow_config>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		/// <summary>
		/// 9 = id + assetbundle + 5 bools + rotationSpeed + jsonData.
		/// </summary>
		public static int MAXKEY
		{
			get
			{
				return 9;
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
				return "5517787246be9ac53a0329c52a142668";
			}
		}
		/// <summary>
		/// rotationSpeed sits between enableTouch and reverseRotation in the record, so the five
		/// bool reads do not come in one unbroken run.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			assetbundle = RawFileReader.stringRead( file );
			enableMirror = RawFileReader.boolRead( file );
			enableBloom = RawFileReader.boolRead( file );
			enableTouch = RawFileReader.boolRead( file );
			rotationSpeed = RawFileReader.intRead( file );
			reverseRotation = RawFileReader.boolRead( file );
			autoRotation = RawFileReader.boolRead( file );
			jsonData = RawFileReader.stringRead( file );
			return true;
		}
	}
}
