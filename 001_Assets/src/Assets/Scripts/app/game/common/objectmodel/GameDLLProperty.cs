/*
 * A data asset holding a short type code plus arrays of vectors and strings.
 */
namespace GameDLLBridge
{
    using UnityEngine;

    public class GameDLLProperty : ScriptableObject
    {
        public short m_editor_type;
        public Vector4[] m_vector3_data;
        public string[] m_string_data;
    }
}
