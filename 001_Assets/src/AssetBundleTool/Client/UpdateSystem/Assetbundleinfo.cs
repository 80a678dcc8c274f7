/*
 * Describes downloadable asset bundles: AssetBundleInfo holds one bundle's path, version,
 * checksum, size and group, AssetBundleInfoList gathers these entries along with a base bundle
 * entry, and FileAssetInfo stores a version and group pair as a fixed binary record.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace UpdateSystem
{
	public class AssetBundleInfo : System.IComparable<AssetBundleInfo> 
	{
		public string filePath;
		public int version;
		public long crc;
		public long fileSize;
		public int group;

        //前端最新svn版本号
        public int svn;
		
	    public AssetBundleInfo()
	    {
	    }
	    
		
		#region IComparable[AssetBundleInfo] implementation
		/// <summary>
		/// Sorts by group ascending, then by version descending within a group; for two group 1
		/// bundles with versions 5 and 3, this.version 5 gives 3 - 5 = -2, so version 5 comes
		/// first.
		/// </summary>
		public int CompareTo (AssetBundleInfo info)
		{
			if(this.group-info.group!=0)
				return this.group-info.group;
			else
				return info.version - this.version;
		}
		#endregion

		public string GetWritePath()
		{
				// Plain string concatenation, so any path separator must already be part of one of
				// the two pieces.
				return Common.GamePath.WritableAssetBundlePath + this.filePath;
		}

		public AssetBundleInfo CloneAssetBundleInfo()
		{
			AssetBundleInfo info = new AssetBundleInfo
			{
				filePath = filePath,
				version = version,
				crc = crc,
				fileSize = fileSize,
				group = group,
                svn = this.svn
			};
			return info;
		}
	}

    public class AssetBundleInfoList
    {
        public int svn_version;   //svn整包生成时的版本号        
        public string prefix_res;  //强更包的前缀
        public AssetBundleInfo baseAb;

        public List<AssetBundleInfo> list;

        public AssetBundleInfoList()
        {
            list = new List<AssetBundleInfo>();            
        }

        public void Clear()
        {
            baseAb = null;
            list.Clear();
        }
    }


	public struct  FileAssetInfo
	{
		public int version;
		public int group;
		
		/// <summary>
		/// Writes two Int32 values, eight bytes in all; Read must consume them in the same order.
		/// </summary>
		public static void Write(FileAssetInfo input, BinaryWriter bw)
		{
			bw.Write(input.version);
			bw.Write(input.group);	
		}
		
		public static FileAssetInfo Read( BinaryReader br)
		{
			int version = br.ReadInt32();
			int group = br.ReadInt32();

			return new FileAssetInfo {version = version,group = group};
		}
	}


}
