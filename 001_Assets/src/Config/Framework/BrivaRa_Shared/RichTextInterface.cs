/*
 * Loads a binary rich-text config on first use and answers icon lookups from it, as a
 * MonoBehaviour that publishes itself as the static Instance. RichTextConf.Read parses two counted
 * sections from a RawFile: icon format strings keyed by type, then image entries keyed by ID.
 * GetImageConf and GetIconName both load the file on their first call and share the loaded
 * RichTextConf after that.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using NetWorkUnit;
using ConfigData;

namespace Framework
{
    public class RichTextInterface : MonoBehaviour
    {
        /// <summary>
        /// 富文本图标配置项
        /// </summary>
        public class ImageConf
        {
            public string   sprite_name;
            public string   abname;
            public bool     setNative;

            public ImageConf ( string s, string a, bool n)
            {
                sprite_name = s;
                abname = a;
                setNative = n;
            }

        }


        /// <summary>
        /// 富文本图标配置
        /// </summary>
        public class RichTextConf
        {
            /// <summary>
            /// Key :ID/ Value :field
            /// </summary>
            public Dictionary<int, string>          icon_fmt    = new Dictionary<int, string>();

            /// <summary>
            /// Key :ID/ Value : ImageConf
            /// </summary>
            public Dictionary<int, ImageConf>       images      = new Dictionary<int, ImageConf>();


            public RichTextConf()
            {

            }


            public void Read(string url)
            {
                RawFile file = new RawFile();

                var fileUrl = url;

                // The url is read relative to RawDataConfig.s_RootPath, and everything below must
                // be read in the same order the file was written.
                file.ReadData(RawDataConfig.s_RootPath, fileUrl);

                /* ======================= 数据读取 ========================= */


                var icon_fmt_cnt = file.ReadInt();
                // The first section is a count, then that many (int id, string format) pairs. A
                // repeated id throws from Dictionary.Add, and so does calling Read a second time
                // on the same object.
                for( int i = 0; i < icon_fmt_cnt; ++i )
                {
                    var id = file.ReadInt();
                    var fmt = file.ReadString();
                    icon_fmt.Add(id, fmt);
                }

                // The image section follows straight after: a count, then that many entries of id,
                // sprite name, abname and a setNative bool.
                var image_cnt = file.ReadInt();
                for (int i = 0; i < image_cnt; ++i)
                {
                    var id = file.ReadInt();
                    var name = file.ReadString();
                    var abname = file.ReadString();
                    var snative = file.ReadBool();
                    images.Add(id, new ImageConf(name, abname, snative));
                }
            }
        }


        #region 成员变量
        [LuaInterface.NoToLuaAttribute]
        [HideInInspector]
        public static RichTextInterface Instance;

        public RichTextConf mRichTextConf;

        #endregion


        #region 公共函数

        public ImageConf GetImageConf(int id)
        {
            // The config is built once. If Read throws partway, mRichTextConf is already assigned,
            // so later calls use the partly filled tables and do not read the file again.
            if (mRichTextConf == null)
            {
                mRichTextConf = new RichTextConf();
                mRichTextConf.Read("config/rawsetting/richtext.bytes");
            }

            ImageConf ret = null;
            // For an unknown id, ret stays null and null is returned.
            mRichTextConf.images.TryGetValue(id, out ret);
            return ret;
        }

        public string GetIconName( int type, int id)
        {
            if (mRichTextConf == null)
            {
                mRichTextConf = new RichTextConf();
                mRichTextConf.Read("config/rawsetting/richtext.bytes");
            }

            string fmt;
            if( mRichTextConf.icon_fmt.TryGetValue(type, out fmt) )
            {
                // The stored format receives the id as its first argument. For example, a format
                // of "item_{0}" with id 12 gives "item_12".
                return string.Format(fmt, id);
            }

            // Returned when no format is set for the given type.
            return "icon_null";
        }

        #endregion


        #region MonoBehaviour methods

        void Awake()
        {
            // Instance is null until some component's Awake runs; when there are several, the last
            // one to wake replaces the others.
            Instance = this;
        }
        #endregion

    }
}
