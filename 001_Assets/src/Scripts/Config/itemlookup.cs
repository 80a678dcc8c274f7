namespace ConfigData{
	using UnityEngine;
	public class itemlookup : RawData<int>
	{
		public string name;
		public int color;
		public int dropOutfit;
		public static RawDataIntDictionary<itemlookup> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<itemlookup>( "config/lookup/itemlookup", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<itemlookup>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		public static int MAXKEY
		{
			get
			{
				return 4;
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
				return "51d0e99a4f6c3069e557897423b86406";
			}
		}
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			name = RawFileReader.stringRead( file );
			color = RawFileReader.intRead( file );
			dropOutfit = RawFileReader.intRead( file );
			return true;
		}
	}
}
