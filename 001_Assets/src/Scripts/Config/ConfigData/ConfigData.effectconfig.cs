/*
 * Effect definition rows keyed by int id. The factory picks config/rawdata/effectconfig when
 * fileurl is null or empty. Read fills three strings, two bools, the lifetime int, three float
 * lists and jsonData, in record order.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using UnityEngine;
	public class effectconfig : RawData<int>
	{
		public string assetbundleName;
		public string desc;
		public string prefab;
		public bool disableRotation;
		public bool playWhenDownloaded;
		public int lifetime;
		public List<float> Bounds;
		public List<float> localPosition;
		public List<float> localRotation;
		public string jsonData;
		public static RawDataIntDictionary<effectconfig> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<effectconfig>( "config/rawdata/effectconfig", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<effectconfig>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		/// <summary>
		/// 11 is id plus the 10 columns that follow it.
		/// </summary>
		public static int MAXKEY
		{
			get
			{
				return 11;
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
				return "dde596db66114f20bb4c60b8c0fed82d";
			}
		}
		/// <summary>
		/// Bounds, localPosition and localRotation all use List_floatRead. No element count is
		/// checked here, so each list is as long as the file makes it.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			assetbundleName = RawFileReader.stringRead( file );
			desc = RawFileReader.stringRead( file );
			prefab = RawFileReader.stringRead( file );
			disableRotation = RawFileReader.boolRead( file );
			playWhenDownloaded = RawFileReader.boolRead( file );
			lifetime = RawFileReader.intRead( file );
			Bounds = RawFileReader.List_floatRead( file );
			localPosition = RawFileReader.List_floatRead( file );
			localRotation = RawFileReader.List_floatRead( file );
			jsonData = RawFileReader.stringRead( file );
			return true;
		}
	}
}
