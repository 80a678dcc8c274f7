// Stand-in for TextMeshPro's TMPro.TMP_Text, TextMeshProUGUI and TMP_Settings (engine package not available here): called members only.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;
        private string m_Shown;

        // Drawn as a UI Text is: the Player's screen prints it when it changes or shows again.
        protected override void UpdateGeometry()
        {
            base.UpdateGeometry();
            if (UnityEngine.StandIn.Engine.Drawn != null && !string.IsNullOrEmpty(m_text) && m_text != m_Shown)
            {
                UnityEngine.StandIn.Engine.Drawn(m_text, this);
            }
            m_Shown = m_text;
        }

        protected override void OnDisable()
        {
            m_Shown = null;
            base.OnDisable();
        }

        public virtual string text
        {
            get { return m_text; }
            set
            {
                if (m_text == value)
                {
                    return;
                }
                m_text = value ?? string.Empty;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    // The project's TextMeshPro build loads its settings asset from an asset bundle; bundles hold no assets here,
    // so the settings are the defaults.
    public class TMP_Settings
    {
        private static TMP_Settings s_Instance;

        public static TMP_Settings instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new TMP_Settings();
                }
                return s_Instance;
            }
        }

        public static TMP_Settings CreateInstanceFromAssetBundle(string assetBundleName, string assetName)
        {
            s_Instance = new TMP_Settings();
            return s_Instance;
        }
    }
}
