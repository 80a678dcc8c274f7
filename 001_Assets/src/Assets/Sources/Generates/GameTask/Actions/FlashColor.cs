/*
 * Fades every renderer material under an actor's model root, or under the task's own object, out
 * and back in. OnAwake gathers the material instances once. OnStart resets the leg counter and the
 * direction. OnUpdate advances Now by frame time and maps it linearly onto the _MainTexOpacity
 * float, flipping direction whenever a Duration-long leg ends. With count at 2, one fade-out leg
 * and one fade-in leg play before Success.
 */
using UnityEngine;
using System.Collections.Generic;
 
using System;
using ActorSystem;
namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("效果")]
    [TaskDescription("闪烁效果")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112"),TaskIcon("Assets/Icons/FlashColor.png")]
    public class FlashColor : Action
    {
        private Shader fadeOutShader;
        private List<UnityEngine.Material>  materials;
        public float Duration;
        public float Now;
        private float alpha = 1f;
        /// <summary>
        /// Legs still to play; each finished leg decrements it, and the task succeeds once it
        /// reaches zero.
        /// </summary>
        private int count = 2;
        private bool pingPong = true;
        public override void OnAwake()
        {
            var a = gameObject.GetComponent<Actor>();
            Transform modelTransform=null;
            if (a != null)
            {
                modelTransform = a.GetModelRoot();
            }
            else
            {
                modelTransform = this.gameObject.transform;
            }
            // With no renderers found, materials stays null and OnUpdate fails at once.
            var rs = modelTransform.GetComponentsInChildren<Renderer>();
            if(rs != null && rs.Length > 0)
            {
                materials = new List<Material>();
                for(int i=0;i<rs.Length;++i)
                {
                    var m = rs[i].material;//剥离当前物体上的材质，保证互不影响
                    materials.Add(m);
                }
            }
            count = 2;
            pingPong = true;
        }
        public override void OnStart()
        {
            count = 2;
            pingPong = true;
        }
        public override TaskStatus OnUpdate()
        {
            if (materials == null) return TaskStatus.Failure;
            Now += Time.deltaTime;
            // Progress through the current leg, clamped to 1; e.g. Duration 0.5 and Now 0.2 give x
            // 0.4, so a fade-out leg writes alpha 0.6.
            float x = Now / Duration;
            if (x >= 1f)
                x = 1f;
            if (pingPong)
            {
                alpha = DG.Tweening.DOVirtual.EasedValue(1f, 0f, x, DG.Tweening.Ease.Linear);
            }
            else
            {
                alpha = DG.Tweening.DOVirtual.EasedValue(0f, 1f, x, DG.Tweening.Ease.Linear);
            }
            
            for (int i=0;i<materials.Count;++i)
            {
                var m = materials[i];
                m.SetFloat("_MainTexOpacity", alpha);
            }
            // Now restarts at 0, so time past Duration is not carried into the next leg.
            if(x>=1f)
            {
                pingPong = !pingPong;
                Now = 0f;
                count--;
            }
            if (count > 0) return TaskStatus.Running;

            return TaskStatus.Success;
        }
    }
}
