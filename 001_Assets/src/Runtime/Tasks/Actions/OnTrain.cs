/*
 * Behavior Designer movement action that only declares its inputs: a shared target point,
 * direction, train ID and station ID, plus two camera settings. OnAwake is empty and no other task
 * method is overridden, so the task runs with the base Action behavior.
 */
using UnityEngine;
using DG.Tweening;
using BehaviorDesigner.Runtime;
using GameCore;
using GameLogic;
using Cameras;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("搭火车")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/MoveTo.png")]
     [TaskCategory("位移")]
    public class OnTrain:Action
    {
         public SharedVector3 TargetPoint;
         public SharedInt DIR;				// 方向
         public SharedInt TrainID;			// 搭火车的ID
         public SharedInt TrainStationID;		// 火车站的ID

         /// <summary>
         /// These two are plain fields rather than shared variables, so they are set on each task
         /// in the inspector and not bound to tree variables.
         /// </summary>
         public bool CameraLookAtGroundOnly = false;
         public float CameraFollowSpeedRatio = 1.0f;	

        public override void OnAwake()
        {
            
        }
        
    }
}
