/*
 * Describes one row of the character model table. CreateRawDataIntDictionary builds a
 * RawDataIntDictionary from the built-in config/rawdata path or from a path the caller gives, and
 * passes it the static MAXKEY, SPLITTER and CRC values. Records in that dictionary are filled by
 * Read, which takes id and then 22 columns in a fixed order from one RawFile, so the order of the
 * reads in Read is the record layout. MAXKEY is 23, the number of values Read takes for one
 * record.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using UnityEngine;
	public class charactermodelconfig : RawData<int>
	{
		public string AssetbundleName;
		public string SkinAB;
		public string Material;
		public List<int> Components;
		public string ShaderConfigName;
		public List<strIntData> Effects;
		public List<float> Position;
		public List<float> Rotation;
		public List<float> Scale;
		public string UIAssetbundleName;
		public List<float> Bounds;
		public float ShadowScale;
		public float HitRadius;
		public float HitHeight;
		public float ModelNomalize;
		public float UIBodyOffset;
		public int SelectionType;
		public List<string> DropNodesOnLoad;
		public int ChangeBodyAction;
		public List<int> scenePlaceHolder;
		public List<int> guiPlaceHolder;
		public string jsonData;
		/// <summary>
		/// A null fileurl and an empty one both fall back to the built-in path; any other string is
		/// used exactly as given.
		/// </summary>
		public static RawDataIntDictionary<charactermodelconfig> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<charactermodelconfig>( "config/rawdata/charactermodelconfig", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<charactermodelconfig>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		/// <summary>
		/// Equals the number of values Read takes per record: 23 is id plus the 22 fields read
		/// below.
		/// </summary>
		public static int MAXKEY
		{
			get
			{
				return 23;
			}
		}
		public static int SPLITTER
		{
			get
			{
				return 1;
			}
		}
		/// <summary>
		/// Passed unchanged into the dictionary constructor, together with MAXKEY and SPLITTER.
		/// </summary>
		public static string CRC
		{
			get 
			{
				return "d9def53566dd7a71e4c61f0c583b4ba7";
			}
		}
		/// <summary>
		/// Each reader call takes only the file, so values come off in call order: id stays first
		/// and jsonData last, and moving one line gives every later field the wrong column. Read
		/// never reports failure itself and always returns true.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			AssetbundleName = RawFileReader.stringRead( file );
			SkinAB = RawFileReader.stringRead( file );
			Material = RawFileReader.stringRead( file );
			Components = RawFileReader.List_intRead( file );
			ShaderConfigName = RawFileReader.stringRead( file );
			Effects = RawFileReader.List_strIntDataRead( file );
			Position = RawFileReader.List_floatRead( file );
			Rotation = RawFileReader.List_floatRead( file );
			Scale = RawFileReader.List_floatRead( file );
			UIAssetbundleName = RawFileReader.stringRead( file );
			Bounds = RawFileReader.List_floatRead( file );
			ShadowScale = RawFileReader.floatRead( file );
			HitRadius = RawFileReader.floatRead( file );
			HitHeight = RawFileReader.floatRead( file );
			ModelNomalize = RawFileReader.floatRead( file );
			UIBodyOffset = RawFileReader.floatRead( file );
			SelectionType = RawFileReader.intRead( file );
			DropNodesOnLoad = RawFileReader.List_stringRead( file );
			ChangeBodyAction = RawFileReader.intRead( file );
			scenePlaceHolder = RawFileReader.List_intRead( file );
			guiPlaceHolder = RawFileReader.List_intRead( file );
			jsonData = RawFileReader.stringRead( file );
			return true;
		}
	}
}
