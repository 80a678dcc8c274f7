/*
 * Runs the same comparison as the entity version, but reads the attribute from the player avatar
 * instead of the input object. When there is no player the result is forced to -1, so the task
 * behaves as if the attribute were below the target value.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("EvalCompareEntityAttrToValue")]
    [TaskCategory("逻辑条件/EvalComparePlayerAttrToValue")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112"), TaskIcon("Assets/Icons/EvalComparePlayerAttrToValue.png")]
    public class EvalComparePlayerAttrToValue : EvalCompareEntityAttrBase
    {
        [Sirenix.OdinInspector.ValueDropdown("AllKeys"), EntityAttrKey(IsSrc = true, IsEvalWithPlayer = true)]
        public int src_key;
        public ActionSystem.eCompareType flag;
        public int globalVarID;
        public long localVar;

        public override TaskStatus OnUpdate()
        {
            int ret = 0;
            if (!GameState.PlayerAvatarControl.HasPlayer)
            {
                // With ret at -1, only not_equal, less and less_equal succeed. Equal, greater and
                // greater_equal fail.
                ret = -1;
            }
            else
            {
                GameLogic.PlayerAvatar pa = GameState.PlayerAvatarControl.PlayerAvatar;
                // globalVarID 0 compares with the constant localVar. Any other value compares with
                // the global variable that has that id.
                if (globalVarID == 0)
                {
                    ret = ActionSystem.ActionVariable.EvalAttr2Number(dataType, pa.EntityAttr, src_key, localVar);
                }
                else
                {
                    ret = ActionSystem.ActionVariable.EvalAttr2Value(dataType, pa.EntityAttr, src_key, globalVarID);
                }
            }
            
            // The sign of ret picks the outcome: zero means equal, positive means greater,
            // negative means less. Any flag not listed returns Failure.
            switch(flag)
            {
                case ActionSystem.eCompareType.equal:
                    if (ret == 0) return TaskStatus.Success; break;
                case ActionSystem.eCompareType.not_equal:
                    if (ret != 0) return TaskStatus.Success; break;
                case ActionSystem.eCompareType.greater:
                    if (ret > 0) return TaskStatus.Success; break;
                case ActionSystem.eCompareType.greater_equal:
                    if (ret >= 0) return TaskStatus.Success; break;
                case ActionSystem.eCompareType.less:
                    if (ret < 0) return TaskStatus.Success; break;
                case ActionSystem.eCompareType.less_equal:
                    if (ret <= 0) return TaskStatus.Success; break;
            }
            return TaskStatus.Failure;
        }
    }
}
