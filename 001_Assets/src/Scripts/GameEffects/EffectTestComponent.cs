/*
 * Lets the inspector fire one effect object from pointA toward pointB and watch it play. Fire
 * starts a coroutine that hooks the movement component's collision and timeout callbacks and the
 * particle controller's sleep callback back to this component, then activates the effect and runs
 * it. A collision spawns a hit effect and sleeps the particles, while a timeout only sleeps them.
 * When the controller reports sleep, the effect object is hidden again.
 */
using UnityEngine;
using System.Collections;
using GameLogic;
using GameEffects;   // 这边使用以后就不用再使用GameEffect.类型名字来描述
using AdvancedInspector;
namespace GameEffects
{
    /// <summary>
    /// 专门用来测试特效的类
    /// </summary>
    public class EffectTestComponent : MonoBehaviour
    {
        // 发射点的坐标
        [DescriptorAttribute( Name = "起始点" )]
        [SerializeField]
        public Transform pointA;

        [DescriptorAttribute( Name = "终点" )]
        [SerializeField]
        public Transform pointB;

        [SerializeField]
        public EffectObject mEffectObject;

        public ParticleSystemController mParticleSystemController;

        [DescriptorAttribute(Name = "碰撞特效")]
        [SerializeField]
        public Transform HitEffect;

        // 当前的特效能力
        [SerializeField]
        EffectMoveBase Path;

        [DescriptorAttribute(Name = "速度")]
        [SerializeField]
        public float Speed = 5.0f;

        [SerializeField]
        [DescriptorAttribute(Name = "发射点偏移量")]
        public Vector3 Offset = Vector3.zero;

        [Inspect]
        [DescriptorAttribute( Name = "特效" )]
        EffectObject EffectObject
        {
            // Hides the effect being replaced so only the newly assigned one stays visible; a null
            // previous effect is skipped.
            set
            {
                if (mEffectObject != null)
                {
                    mEffectObject.gameObject.SetActive(false);
                }
                mEffectObject = value;
            }
            get
            {
                return mEffectObject;
            }
        }

        [Inspect]
        [DescriptorAttribute(Name = "发射")]
        private void Fire()
        {
            StartCoroutine(_Fire());
        }

        IEnumerator _Fire()
        {
            yield return null;
            // 开始播放特效
            Path = mEffectObject.GetComponent<EffectMoveBase>();
            Path.onCollision = OnCollision;
            Path.onTimeout = OnTimeout;

            mEffectObject.TestInit();
            // The controller is read only after TestInit, and its sleep handler is set before
            // Wakeup.
            mParticleSystemController = mEffectObject.ParSysCtrl;
            mParticleSystemController.SleepHandler = OnEffectSleep;
            mEffectObject.gameObject.SetActive(true);
            mParticleSystemController.Wakeup(false);

            // bt is used only for tracing paths; if pointB has no Creature, bt is null and
            // SetTracing's argument throws.
            Creature bt = pointB.gameObject.GetComponent<Creature>();
            if (Path.IsTracing)
            {
                Path.SetTracing(bt.ThisWeakPtr);
            }

            Path.Speed = Speed;  // 全局速度
            // Offset is in pointA's local axes: Offset (0,0,1) with pointA turned 90° about Y
            // starts one unit along world +X from pointA.
            Vector3 start = pointA.position + pointA.rotation * Offset;
            
            Path.SetPositions(start, pointB.position);
            Path.Run();
        }

        [Inspect]
        [DescriptorAttribute(Name = "休眠")]
        private void RequestSleep()
        {
            mEffectObject.RequestSleep();
        }

        void Awake()
        {

        }

        public void DoHitEffect(Vector3 pos)
        {
            // Each hit makes a new clone that this component never destroys.
            GameObject obj = Instantiate(HitEffect.gameObject) as GameObject;

            obj.transform.position = pos;
        }

        public void OnEffectSleep(ParticleSystemController which)
        {
            mEffectObject.gameObject.SetActive(false);
        }

        private void OnTimeout(Vector3 pos)
        {
            mParticleSystemController.Sleep();
        }

        private void OnCollision(Vector3 pos)
        {
            DoHitEffect(pos);
            mParticleSystemController.Sleep();
        }
    }
}
