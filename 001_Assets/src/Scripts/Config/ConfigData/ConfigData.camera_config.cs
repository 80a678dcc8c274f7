/*
 * Holds the camera settings table. Each row has distances, angle lists, speeds and offsets, plus a
 * JSON column that DoneRead turns into camera_config_userdata, which carries a screen effect list.
 * RawDataIntDictionary builds the rows, calling Read and then DoneRead on each one.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using UnityEngine;
	public class camera_effect_data
	{
		public int id;
		public Vector3 positon;
		public Vector3 rotation;
	}
	public class camera_config_userdata
	{
		/// <summary>
		/// Stays -1 when the JSON omits it.
		/// </summary>
		public int screenEffectID = -1;
		public camera_effect_data[] effectList;
	}
	public class camera_config : RawData<int>
	{
		public float distance;
		public float min_distance;
		public float max_distance;
		public List<float> angles;
		public float translateSmoothTime;
		public float rotatespeed;
		public float zoomspeed;
		public List<float> secondTarget;
		public float hightOffset;
		public float angleYFixed;
		public string userDataJson;
		public camera_config_userdata userData;
		public static RawDataIntDictionary<camera_config> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<camera_config>( "config/rawdata/camera_config", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<camera_config>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		public static int MAXKEY
		{
			get
			{
				// Twelve, which matches the twelve values that Read takes.
				return 12;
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
				return "17a83857b06acd3eaa12d121d12c7e54";
			}
		}
		public override bool Read( RawFile file )
		{
			// The reads must follow the file's column order; swapping two lines shifts every later
			// value.
			id = RawFileReader.intRead( file );
			distance = RawFileReader.floatRead( file );
			min_distance = RawFileReader.floatRead( file );
			max_distance = RawFileReader.floatRead( file );
			angles = RawFileReader.List_floatRead( file );
			translateSmoothTime = RawFileReader.floatRead( file );
			rotatespeed = RawFileReader.floatRead( file );
			zoomspeed = RawFileReader.floatRead( file );
			secondTarget = RawFileReader.List_floatRead( file );
			hightOffset = RawFileReader.floatRead( file );
			angleYFixed = RawFileReader.floatRead( file );
			userDataJson = RawFileReader.stringRead( file );
			return true;
		}
		public override void DoneRead()
		{
			// Bad JSON is logged and leaves userData null, so callers must handle null even for
			// rows that have JSON.
			userData = null;
			if ( !string.IsNullOrEmpty( userDataJson ) )
			{
				try
				{
					userData = JsonConvert.DeserializeObject<camera_config_userdata>( userDataJson );
				}
				catch ( JsonException e )
				{
					Debug.LogErrorFormat( "camera_config {0}: bad userData {1}", id, e.Message );
				}
			}
			// The raw text is dropped once parsed, so calling DoneRead again would leave userData
			// null.
			userDataJson = null;
		}
	}
}
