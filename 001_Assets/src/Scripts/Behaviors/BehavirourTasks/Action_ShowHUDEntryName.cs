/*
 * Spawns a name banner for the actor. It clones the SpawnNameUI prefab from
 * ActorEntryAnimationSettings under the task's object, optionally sets its icon, and parents it to
 * the first VELNOZOManager UI canvas. A missing settings component or prefab only logs a warning.
 * OnUpdate succeeds regardless.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using VELNOZO;
using ActorAnimator;

namespace BehaviorDesigner.Runtime.Tasks
{
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/ShowHUDEntryName.png")]
    [TaskCategory("镜头")]
    [TaskDescription("显示名字")]
    public class ShowHUDEntryName : Action
    {
        public string IconName = string.Empty;

        public override void OnStart()
        {
            ActorEntryAnimationSettings actorEntryAnimationSettings =
                        gameObject.GetComponentInChildren<ActorEntryAnimationSettings>();

            if (actorEntryAnimationSettings == null)
            {
                Debug.LogWarning("ShowHUDEntryName has no ActorEntryAnimationSettings");
                return;
            }

            if (actorEntryAnimationSettings.SpawnNameUI == null)
            {
                Debug.LogWarning("ShowHUDEntryName has no SpawnNameUI");
                return;
            }

            // The task keeps no reference to the clone, so it never removes it.
            var entryname = GameObject.Instantiate(actorEntryAnimationSettings.SpawnNameUI.gameObject);
            CSGUIHUDEntryName ehn = entryname.GetComponent<CSGUIHUDEntryName>();
            Transform root = VELNOZOManager.Instance.UICanvas[0].transform;

            // An empty IconName leaves the icon the prefab already has.
            if (!string.IsNullOrEmpty(IconName))
            {
                ehn.SetIcon(IconName);
            }

            // Passing false re-bases the clone's transform on the canvas instead of keeping its
            // world position.
            ehn.transform.SetParent(root, false);
        }
        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
