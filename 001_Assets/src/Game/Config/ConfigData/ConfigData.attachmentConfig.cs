/*
 * One attachment row from raw data keyed by int id: asset names, shader config, HP name, a hide
 * setting, component and effect lists, position, rotation and scale lists, nodes dropped on load,
 * and placeholder ids.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using UnityEngine;
	public class attachmentConfig : RawData<int>
	{
		public string AssetbundleName;
		public string SkinAB;
		public string Material;
		public string ShaderConfigName;
		public string HPName;
		public string HideOther;
		public List<int> Components;
		public List<strIntData> Effects;
		public List<float> Position;
		public List<float> Rotation;
		public List<float> Scale;
		public List<string> DropNodesOnLoad;
		public List<int> scenePlaceHolder;
		public List<int> guiPlaceHolder;
		/// <summary>
		/// 15 is the number of values Read takes per row, the id plus fourteen fields.
		/// </summary>
		public static int MAXKEY
		{
			get
			{
				return 15;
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
				return "7eb351847ae4907bdd66a5ecb250e093";
			}
		}
		/// <summary>
		/// Fields are read in file order with no tags, so adding or moving a field means changing
		/// this order and MAXKEY together.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			AssetbundleName = RawFileReader.stringRead( file );
			SkinAB = RawFileReader.stringRead( file );
			Material = RawFileReader.stringRead( file );
			ShaderConfigName = RawFileReader.stringRead( file );
			HPName = RawFileReader.stringRead( file );
			HideOther = RawFileReader.stringRead( file );
			Components = RawFileReader.List_intRead( file );
			Effects = RawFileReader.List_strIntDataRead( file );
			Position = RawFileReader.List_floatRead( file );
			Rotation = RawFileReader.List_floatRead( file );
			Scale = RawFileReader.List_floatRead( file );
			DropNodesOnLoad = RawFileReader.List_stringRead( file );
			scenePlaceHolder = RawFileReader.List_intRead( file );
			guiPlaceHolder = RawFileReader.List_intRead( file );
			return true;
		}
	}
}
