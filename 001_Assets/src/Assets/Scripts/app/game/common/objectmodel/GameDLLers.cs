/*
 * Extends the property asset again with sprite and sprite animation arrays for GUI use.
 */
namespace GameDLLBridge
{
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;
    
    public class GameDLLGUIProperty : GameDLLPropertyExtra
    {
        public Sprite[] m_sprite_data;
        public SpriteAnimation[] m_sprite_animation_data;
    }
}
