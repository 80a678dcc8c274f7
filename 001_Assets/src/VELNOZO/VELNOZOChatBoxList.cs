using Framework;
using UnityEngine;

namespace VELNOZO
{
    public class VELNOZOChatBoxList : MonoBehaviour
    {
        // The last chat message laid out; a hyperlink box copies it until Lua has set it up.
        public static ChatStruct _preChatStruct;
    }
}
