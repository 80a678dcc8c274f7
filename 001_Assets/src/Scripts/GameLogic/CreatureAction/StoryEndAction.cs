/*
 * Asks StorySystem to end its black-side story presentation when the action starts, passing the
 * delay and whether normal UI should return, then succeeds on the first update.
 */
using GameLogic;
using Framework;


namespace ActionSystem
{

    public class StoryEndAction : Action
    {
        public float duration = 0.5f;//刷新UI倒计时
        public bool isShowNormalGUI = true;//显示普通UI
        public StoryEndAction()
        { }

        public override ActionType typeid
        {
            get { return ActionType.StoryEnd; }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            // Serialized order: duration, then isShowNormalGUI.
            duration = data.ReadFloat();
            isShowNormalGUI = data.ReadBool();
        }

        public override void OnAwake()
        {

        }

        public override void OnStart()
        {
            StorySystem.Instance.EndBlackSide(duration, isShowNormalGUI);
        }

        public override ActionStatus OnUpdate()
        {
            return ActionStatus.Success;
        }

        public override void OnEnd()
        {

        }

        public override void OnActionRunnerComplete()
        {

        }
    }
}
