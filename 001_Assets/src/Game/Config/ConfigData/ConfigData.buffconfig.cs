namespace ConfigData{
	using System.Collections.Generic;
	using UnityEngine;
	public class buffconfig : RawData<int>
	{
		public string name;
		public int icon;
		public string desc;
		public List<List<List<int>>> descParam;
		public int buffType;
		public int groupId;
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
				return "5791e3f821b94175325bccc7cd2867cc";
			}
		}
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			name = RawFileReader.stringRead( file );
			icon = RawFileReader.intRead( file );
			desc = RawFileReader.stringRead( file );
			descParam = RawFileReader.List_List_List_intRead( file );
			buffType = RawFileReader.intRead( file );
			groupId = RawFileReader.intRead( file );
			return true;
		}
	}
}
