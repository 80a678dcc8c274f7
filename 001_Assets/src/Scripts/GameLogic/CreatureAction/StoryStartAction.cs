/*
 * Asks StorySystem to start its black-side story presentation when the action starts, passing the
 * delay, the jump flag and whether to show black, then succeeds on the first update.
 */
using GameLogic;
using Framework;


namespace ActionSystem
{

    public class StoryStartAction : Action
    {
        public float duration = 0.5f;//刷新UI倒计时
        public bool isJump = false;//只是跳过剧情，恢复会普通UI
        public bool isShowBlack = false;
        protected bool isLoad = false;


        public StoryStartAction()
        { }

        public override ActionType typeid
        {
            get { return ActionType.StoryStart; }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            // Serialized order: duration, isJump, isShowBlack.
            duration = data.ReadFloat();
            isJump = data.ReadBool();
            isShowBlack = data.ReadBool();
        }

        public override void OnAwake()
        {

        }

        public override void OnStart()
        {
            StorySystem.Instance.StartBlackSide(duration, isJump, isShowBlack);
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
