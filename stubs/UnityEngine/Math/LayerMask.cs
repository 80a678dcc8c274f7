// Stand-in for Unity's UnityEngine.LayerMask (engine not available here): called members only.
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] s_LayerNames = BuiltinLayers();

        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            for (int i = 0; i < s_LayerNames.Length; i++)
            {
                if (s_LayerNames[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null)
            {
                throw new System.ArgumentNullException("layerNames");
            }
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }

        private static string[] BuiltinLayers()
        {
            string[] names = new string[32];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = "";
            }
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            // The project's own layers: its settings' layer list (ProjectSettings/TagManager.asset beside the data folder).
            string settings = System.IO.Path.Combine(Application.dataPath, "..", "ProjectSettings", "TagManager.asset");
            // Unlike Unity, which asks the engine for the layer names it has loaded, this stub
            // reads the settings file as text when it exists beside the data folder; without that
            // file, only the five built-in layers have names.
            if (System.IO.File.Exists(settings))
            {
                string[] lines = System.IO.File.ReadAllLines(settings);
                int first = System.Array.IndexOf(lines, "  layers:") + 1;
                for (int i = 0; first > 0 && i < names.Length && first + i < lines.Length && lines[first + i].StartsWith("  -"); i++)
                {
                    names[i] = lines[first + i].Substring(3).Trim();
                }
            }
            return names;
        }
    }
}
