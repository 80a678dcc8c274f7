/*
 * Shows FloatMessage as overhead chat text on the owning creature and succeeds on its first
 * update.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("文字显示")]
    [TaskDescription("显示头顶飘字\n参数为FloatMessage")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112"), TaskIcon("Assets/Icons/Chat.png")]
    public class FloatText : Action
    {
        public SharedString FloatMessage;
        private GameLogic.Creature _mSceneObject;
        public override void OnAwake()
        {
            // Cached once in OnAwake. OnUpdate assumes a Creature is present.
            _mSceneObject = gameObject.GetComponent<GameLogic.Creature>();
        }
        public override void OnStart()
        {
        }
        public override TaskStatus OnUpdate()
        {
            // A null or empty message shows nothing, but the task still returns Success.
            if (!string.IsNullOrEmpty(FloatMessage.Value))
            {
                _mSceneObject.SetChat(FloatMessage.Value);
            }
            return TaskStatus.Success;
        }
    }
}
