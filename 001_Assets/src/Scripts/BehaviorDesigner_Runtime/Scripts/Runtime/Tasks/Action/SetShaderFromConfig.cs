/*
 * A behavior-tree action that animates one shader parameter on this object's Creature. OnStart
 * looks up a shader config by ShaderName. If one is found, OnStart hands it to a StateEffectShader
 * with a new client buffer handle and starts that state. Each update then eases ValueName from
 * StartValue to EndValue over Duration seconds with EaseFunc, and succeeds once the time is used
 * up. When the behavior completes, the shader state is stopped.
 */
using UnityEngine;
using GameLogic;
using GameState.Effect;
using DG.Tweening;
using configs;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("实体")]
    [TaskDescription("Start a new behavior tree and return success after it has been started.")]
    [TaskIcon("{SkinColor}SetShaderFromConfig.png"), HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=20")]
    public class SetShaderFromConfig : Action
    {
        private Creature mCreature;
        public string ShaderName = string.Empty;
        public string ValueName = string.Empty;
        public float StartValue = 0;
        public float EndValue = 1.0f;
        public float Duration = 1.0f;
        public Ease EaseFunc = Ease.Linear;

        /// <summary>
        /// One StateEffectShader per task instance, started in OnStart and stopped in
        /// OnBehaviorComplete.
        /// </summary>
        private StateEffectShader mShaderState = new StateEffectShader();
        private float mPassed;

        public override void OnStart()
        {
            mCreature = GetComponent<Creature>();
            ConfigData.shaderconfig _shaderConfig = Framework.CommonConfigModel.GetShader(ShaderName);
            // If no config matches ShaderName, the state is not started, but the tween below still
            // calls TweenValue on it.
            if (_shaderConfig != null)
            {
                mShaderState.mShaderConfig = _shaderConfig;
                mShaderState.m_handle = GameState.BufferControl.GeneraterClientBufferHandle();
                mShaderState.OnStart(mCreature);
            }

            // An empty ShaderName sets Duration to 0 so OnUpdate succeeds at once. This overwrites
            // the field for later runs of the same task.
            if (string.IsNullOrEmpty(ShaderName))
            {
                Duration = 0.0f;
            }
            else
            {
                // Elapsed time is reset only when a name is given, since the empty-name path never
                // reads it.
                mPassed = 0.0f;
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (Duration <= 0.0f)
            {
                return TaskStatus.Success;
            }

            mPassed += Time.deltaTime;
            // This is the fraction of Duration that has passed. For example, Duration 2 and
            // mPassed 0.5 give 0.25. With Linear, Start 0 and End 1, that writes 0.25.
            float _timePassed = mPassed / Duration;
            // Once the fraction passes 1, the exact end value is written before success, so the
            // final frame does not stop short of EndValue.
            if (_timePassed > 1.0f)
            {
                mShaderState.TweenValue(ValueName, DOVirtual.EasedValue(StartValue, EndValue, 1.0f, EaseFunc));
                return TaskStatus.Success;
            }
            mShaderState.TweenValue(ValueName, DOVirtual.EasedValue(StartValue, EndValue, _timePassed, EaseFunc));
            return TaskStatus.Running;
        }

        public override void OnBehaviorComplete()
        {
            mShaderState.OnStop();
        }
    }

}
