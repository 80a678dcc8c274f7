/*
 * Masks or unmasks the HUD window and starts UI blocking through StorySystem when the action
 * starts, then succeeds on its first update.
 */
using GameLogic;
using Framework;
using VELNOZO;


namespace ActionSystem
{
    public class JumpOpenAction : Action
    {
        public bool isShowHUD = false;
        public bool isNotJokstrick = true;
        public JumpOpenAction() { }

        public override ActionType typeid
        {
            get { return ActionType.JumpOpen; }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            // Fields are read in serialized order: isShowHUD, then isNotJokstrick.
            isShowHUD = data.ReadBool();
            isNotJokstrick = data.ReadBool();
        }

        public override void OnAwake()
        {

        }

        public override void OnStart()
        {
            if (!isShowHUD)
            {
                // The mask value is kept on StorySystem so that a later JumpOpenAction with
                // isShowHUD set can pass it to UnMaskWindow; without an earlier masking run,
                // UnMaskWindow receives whatever value is stored there.
                StorySystem.Instance.JumpUIMaskValue = VELNOZOManager.Instance.MaskWindow(GUIWindowType.HUDName);
            }
            else
            {
                VELNOZOManager.Instance.UnMaskWindow(StorySystem.Instance.JumpUIMaskValue);
            }

            StorySystem.Instance.StartBlockUI(isNotJokstrick);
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
