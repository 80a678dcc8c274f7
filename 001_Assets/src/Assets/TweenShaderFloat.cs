/*
 * Animates a named float property on every material of the target's Renderer from StartValue to
 * EndValue over Duration with an ease. OnStart looks up the Renderer again only when the target
 * object has changed, and it resets the elapsed time. Each OnUpdate adds the frame time, computes
 * the eased value and writes it to all materials. Once the elapsed fraction passes 1, it writes
 * the exact end value and succeeds.
 */
using UnityEngine;
using System;
using DG.Tweening;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("特效")]
    [TaskDescription("")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/TweenShaderFloat.png")]
    public class TweenShaderFloat : Action
    {
        [Tooltip("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        
        public string ValueName = string.Empty;
        public float StartValue = 0;
        public float EndValue = 1;
        public float Duration = 1;
        public Ease EaseFunc = Ease.Linear;
        
        Renderer renderer;
        /// <summary>
        /// Cache key: the Renderer is fetched again only when the resolved target differs from
        /// this.
        /// </summary>
        GameObject prevGameObject;
        float mPassed = 0;

        public TweenShaderFloat()
        {
        }

        public override void OnAwake()
        {
            
        }
        public override void OnStart()
        {
            var currentGameObject = GetDefaultGameObject(targetGameObject.Value);
            if (currentGameObject != prevGameObject)
            {
                // Searches only the object itself, not its children; a target with no Renderer
                // makes OnUpdate fail.
                renderer = currentGameObject.GetComponent<Renderer>();
                prevGameObject = currentGameObject;
            }
            
            // When ValueName is empty, this returns before mPassed is reset, so elapsed time
            // carries over from the previous run.
            bool isValidName = !string.IsNullOrEmpty(ValueName);
            if (!isValidName) {
                return;
            }

            mPassed = 0;
        }

        public override TaskStatus OnUpdate()
        {
            //绑定过程中，如果被销毁，直接结束
            if (renderer == null)
            {
                return TaskStatus.Failure;
            }

            mPassed += Time.deltaTime;
            // With Duration 2 and 0.5 s elapsed the fraction is 0.25, which Linear eases to 0.25
            // of the way; with Duration 0, any positive elapsed time gives infinity and the end
            // value at once.
            float quotient = mPassed / Duration;

            // Strictly greater: a fraction of exactly 1 still takes the Running branch for one
            // more frame.
            if (quotient > 1)
            {
                UpdateShaderFloat(DOVirtual.EasedValue(StartValue, EndValue, 1.0f, EaseFunc));

                return TaskStatus.Success;
            }
            else {
                UpdateShaderFloat(DOVirtual.EasedValue(StartValue, EndValue, quotient, EaseFunc));
                return TaskStatus.Running;
            }
        }

        void UpdateShaderFloat(float value) {
            // Writes through Renderer.materials, which works on this renderer's own material
            // instances rather than on shared materials.
            for (int i = 0; i < renderer.materials.Length; ++i)
            {
                renderer.materials[i].SetFloat(ValueName, value);
            }
        }

        public override void OnReset()
        {
            // Reset the public properties back to their original values
            targetGameObject = null;
        }

        public override void OnBehaviorComplete()
        {
            
            base.OnBehaviorComplete();
        }

    }
}
