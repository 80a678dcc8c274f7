/*
 * Loads the mount appearance table when the singleton is built, and GetMountConfig returns a row
 * by mount id.
 */
using UnityCommon;
using ConfigData;

namespace GameState
{
	public class MountModel : Singleton<MountModel>
	{
		RawDataIntDictionary<mountappearanceconf> _mountConfig;

		public MountModel()
		{
			_mountConfig = new RawDataIntDictionary<mountappearanceconf>("config/rawdata/mountappearanceconf", mountappearanceconf.MAXKEY, mountappearanceconf.SPLITTER, mountappearanceconf.CRC);
		}

		#region API
		public mountappearanceconf GetMountConfig(int mountID)
		{
			return _mountConfig.Get(mountID);
		}
		#endregion
	}
}
