/*
 * Extends the property asset with arrays of colors and text assets.
 */
namespace GameDLLBridge
{
    using UnityEngine;

    public class GameDLLPropertyExtra : GameDLLProperty
    {
        public Color[] m_color_data;
        public TextAsset[] m_textAsset_data;
    }
}
