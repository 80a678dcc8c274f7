/*
 * Declares dialog inputs (task reference, task ID, dialog group and dialog index) and outputs
 * (icon ID, name, content and icon position) as shared variables. OnUpdate only returns Running.
 */
using BehaviorDesigner.Runtime;
using GameLogic;

namespace BehaviorDesigner.Runtime.Tasks
{
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/TaskDialogReader.png")]
    [TaskCategory("读取任务对话")]
    [TaskDescription("")]
    public class TaskDialogReader : Action
    {
        public AddFlowForce ReferenceTask;       // 引用任务
        public SharedInt InputTaskID;            // 引用任务ID
        public SharedInt InputWhichDialg;        // 引用任务的对话索引，比如引用第一种任务，第一段对话
        public SharedInt InputWhichDialogIndex;  // 引用对话的索引，没个pb有多个对话，全部引用
        public SharedInt OutputIcon;             // 输出的图片ID
        public SharedString OutputName;          // 输出的标题
        public SharedString OutputContent;       // 输出的内容
        public SharedInt OutputIconPosition;     // 输出的图标位置，是右边还是左边
        
        public override TaskStatus OnUpdate()
        {
            
            // Returning Running every tick keeps this branch active until the tree ends or aborts
            // it.
            return TaskStatus.Running;
        }

    }
}
