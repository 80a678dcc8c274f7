/*
 * Loads per-shader settings keyed by a string id, including nested lists of color and float
 * properties. Read fills the lists straight from file. DoneRead then turns each color's list of
 * 0–255 channels into a UnityEngine.Color and each property name into the int from
 * Shader.PropertyToID. After DoneRead the name and raw value fields of the nested objects are
 * cleared to null, so only color, hash and the float value remain usable.
 */
using System;
using Debugger;
using System.Collections.Generic;
using UnityEngine;

namespace ConfigData 
{
    /// <summary>
    /// One named color property. value holds the raw channels until DoneRead converts them into
    /// color and then sets both value and name to null.
    /// </summary>
    public class shaderconfig_color
    {
        public Color color;

        public int hash;

        public string name;

        public List<float> value;
    }

    /// <summary>
    /// One named float property. DoneRead replaces name with hash and keeps value.
    /// </summary>
    public class shaderconfig_floats
    {
        public int hash;

        public string name;

        public float value;
    }

    public class shaderconfig : RawData<string>
    {
        /// <summary>
        /// Multiplier that maps a 0–255 channel onto Color's 0–1 range; for example, 128 becomes
        /// about 0.502.
        /// </summary>
        const float oneOver255 = 1f / 255f;
        /// <summary>
        /// add to the same name property of shader, don't pass the value, such as BuildScript.DirtyShaderPath
        /// </summary>
        public string name;

        /// <summary>
        /// full path of the shader
        /// </summary>
        public string postfix;

        public bool supportAlphaModifier;

        public List<string> textures;

        public List<shaderconfig_color> colors;

        public List<shaderconfig_floats> floats;

        // End of properties

        public override void DoneRead()
        {
            if (colors != null)
            {
                for (int i = 0; i < colors.Count; ++i)
                {
                    var color = colors[i];
                    // Three channels give an opaque color with alpha 1, and four or more use the
                    // fourth as alpha and ignore any extra entries. Fewer than three entries would
                    // throw on indexing. Example: [255, 0, 0] becomes (1, 0, 0, 1).
                    if (color.value.Count < 4)
                    {
                        color.color = new Color(color.value[0] * oneOver255, color.value[1] * oneOver255, color.value[2] * oneOver255, 1);
                    }
                    else
                    {
                        color.color = new Color(color.value[0] * oneOver255, color.value[1] * oneOver255, color.value[2] * oneOver255, color.value[3] * oneOver255);
                    }
                    // DoneRead must run only once per object, because value is null from here on
                    // and a second pass would fail on value.Count.
                    color.value = null;

                    // Shader.PropertyToID maps the name to Unity's int property id, and after this
                    // point the property is identified through hash.
                    color.hash = Shader.PropertyToID(color.name);
                    color.name = null;
                }
            }

            // A null colors or floats list is skipped, so a row without either list passes through
            // unchanged.
            if (floats != null)
            {
                for (int i = 0; i < floats.Count; ++i)
                {
                    var f = floats[i];
                    f.hash = Shader.PropertyToID(f.name);
                    f.name = null;
                }
            }
        }

        /// <summary>
        /// Uses the string-keyed RawDataDictionary to match the string id that Read stores. A null
        /// or empty fileurl selects config/rawdata/shaderconfig.
        /// </summary>
        public static RawDataDictionary<string, shaderconfig> CreateRawDataDictionary(string fileurl = null)
        { 
            if (string.IsNullOrEmpty(fileurl)) {
                return new RawDataDictionary<string, shaderconfig>("config/rawdata/shaderconfig", MAXKEY, SPLITTER, CRC);
            }
            else {
                return new RawDataDictionary<string, shaderconfig>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }

        public static int MAXKEY { get { return 7; } }
		public static int SPLITTER { get { return 1; } }
		public static string CRC { get { return "5e3222b3e6b5981a0b93f1a7f2afae12";} }

        /// <summary>
        /// Reads the string key, then the scalar settings, then the texture, color and float lists
        /// through dedicated list readers. The color and hash fields on the nested objects stay
        /// unset until DoneRead.
        /// </summary>
        public override bool Read(RawFile file) 
        { 
            base.id = RawFileReader.stringRead(file);
            name = RawFileReader.stringRead(file);
            postfix = RawFileReader.stringRead(file);
            supportAlphaModifier = RawFileReader.boolRead(file);
            textures = RawFileReader.List_stringRead(file);
            colors = RawFileReader.List_shaderconfig_colorRead(file);
            floats = RawFileReader.List_shaderconfig_floatsRead(file);

            return true;
        }
    }
}
