using Framework;
using UnityEngine;

namespace VELNOZO
{
    // The chat window's list of chat boxes.
    public class VELNOZOChatBoxList : MonoBehaviour
    {
        // The last chat message laid out; a hyperlink box copies it until Lua has set it up.
        public static ChatStruct _preChatStruct;
    }
}
