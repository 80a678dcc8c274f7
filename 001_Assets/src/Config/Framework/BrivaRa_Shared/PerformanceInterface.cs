using System;
using System.Collections.Generic;
using UnityCommon;
using UnityEngine;
using AdvancedInspector;
using PoolSystem;
using GameLogic;

namespace Framework
{
    [Serializable]
    public class PerformanceSetting
    {
        [Inspect]
        [Descriptor(Name = "目标帧率")]
        public short TargetFPS = 60;

        [Inspect]
        [Descriptor(Name = "命中特效间隔")]
        [Group("特效", 0)]
        public float SkillEffects_CollideEffect_Interval = 0.1f;

        [Inspect]
        [Descriptor(Name = "同时加载ab数量")]
        [Group("加载", 0)]
        public int LoadHit_Scene_Threshold = 1;

        [Inspect]
        [Descriptor(Name = "同时下载ab数量")]
        [Group("下载", 0)]
        public int DownloadHit_Scene_Threshold = 1;
    }

    //ab过渡配置
    [Serializable]
    public class CachedAssetGroupDynamicOverride
    {
        public int m_CacheMAX = 4;
        public float m_TickTime = 0.1f; 
        public float m_CullTime = 0.1f;
        public eCachedAssetGroupDynamicID m_CacheID = eCachedAssetGroupDynamicID.eCommon;
    }

    /// <summary>
    /// 设定性能参数
    /// </summary>
    public class PerformanceInterface : SharedSingletonBehaviour<PerformanceInterface>
    {
        [Group("全局配置", 1)]
        [Inspect]
        [Descriptor(Name = "命中特效间隔")]
        public static float SkillEffects_CollideEffect_Interval = 0.1f;

        [Group("设置", 0)]
        [Descriptor(Name = "每N秒检查帧率")]
        public float UpdateInterval = 5;

        float m_LastInterval;
        int m_Frames;

        [Group("设置", 0)]
        [Descriptor(Name = "计算N次FPS后检查当前平均帧率")]
        public float checkPerformanceInCount = 6;

        [Group("设置", 0)]
        [Descriptor(Name = "当一段时间(30s)平均帧率小于等于该帧率发送给lua")]
        public float minFPSInCheck = 15;//15 帧

        [Group("设置", 0)]
        [Descriptor(Name = "当一段时间(30s)平均帧率大于该帧率发送给lua")]
        public float maxFPSInCheck = 40;//40 帧

        [Group("设置", 0)]
        [Descriptor(Name = "当前FPS")]
        public float FPS;


        private int caculateFPSCount = 0;//计算FPS次数
        private float totalFPS = 0;//总体FPS
                     
        //属性
        [SerializeField]
        [Group("效率分类", 0)]
        [Descriptor(Name = "1.低效率")]
        public PerformanceSetting LowPerformanceSetting = new PerformanceSetting();

        [SerializeField]
        [Group("效率分类", 1)]
        [Descriptor(Name = "2.中效率")]
        public PerformanceSetting MidPerformanceSetting = new PerformanceSetting();

        [SerializeField]
        [Group("效率分类", 2)]
        [Descriptor(Name = "3.高效率")]
        public PerformanceSetting HighPerformanceSetting = new PerformanceSetting();

        [Group("LevelLoadingManager->缓存配置", 2)]
        [Descriptor(Name = "缓存配置List")]
        public List<CachedAssetGroupDynamicOverride> mCachedAssetGroupDynamicOverride = new List<CachedAssetGroupDynamicOverride>();

        public static Action<float> OnPerformanceLevelChange;

        List<float> fpsList = new List<float>();//记录次数

        private PerformanceSetting ActivePerformanceSetting = new PerformanceSetting();

        private void Apply(PerformanceSetting setting)
        {
            if (this.ActivePerformanceSetting == setting)
                return;
            this.ActivePerformanceSetting = setting;
            SkillEffects_CollideEffect_Interval = setting.SkillEffects_CollideEffect_Interval;
            var groupManager = PoolSystem.AssetCacheManager.Instance;
            if (groupManager != null)
            {
                groupManager.LoadHit_Scene_Threshold = Mathf.Max(setting.LoadHit_Scene_Threshold, 1);
                groupManager.DownloadHit_Scene_Threshold = Mathf.Max(setting.DownloadHit_Scene_Threshold, 1);
            }
        }

        public void Pause()
        {
            ResetCheckData();
            this.enabled = false;
        }

        public void Resume()
        {
            this.enabled = true;
            m_Frames = 0;
            m_LastInterval = UnityEngine.Time.realtimeSinceStartup;
            ResetCheckData();
        }

        protected override void Awake()
        {
            base.Awake();
        }

        public void Update()
        {
            ++m_Frames;
            float now = UnityEngine.Time.realtimeSinceStartup;
            if (now > m_LastInterval + UpdateInterval)
            {
                float fps = m_Frames / (now - m_LastInterval);
                float ms = 1000.0f / Mathf.Max(fps, 0.00001f);
                if (fps < this.LowPerformanceSetting.TargetFPS)
                {
                    Apply(LowPerformanceSetting);
                }
                else if (fps > this.HighPerformanceSetting.TargetFPS)
                {
                    Apply(HighPerformanceSetting);
                }
                else
                {
                    Apply(MidPerformanceSetting);
                }

                FPS = fps;
                m_Frames = 0;
                m_LastInterval = now;

                DoCheckFPS(FPS);
            }
        }

        void OnApplicationFocus(bool focusStatus)
        {
            ResetCheckData();
        }



        private void DoCheckFPS(float fps)
        {
            //add list
            fpsList.Add(fps);
            totalFPS += fps;
            this.caculateFPSCount += 1;

            //calc
            if (this.caculateFPSCount >= this.checkPerformanceInCount)
            {
                //sort
                fpsList.Sort();
                //remove min
                fpsList.RemoveAt(0);
                //remove max
                fpsList.RemoveAt(fpsList.Count - 1);

                //add
                float tmp = 0f;
                int loneg = fpsList.Count;
                for (int i = 0; i < loneg; i++)
                {
                    tmp += fpsList[i];
                }
                float AvgFPS = tmp / loneg;
                if (AvgFPS <= this.minFPSInCheck || AvgFPS > this.maxFPSInCheck)
                {
#if UNITY_EDITOR
                    Debug.Log(string.Format("minFPSInCheck = {0},maxFPSInCheck = {1}", minFPSInCheck, maxFPSInCheck));
                    Debug.LogError("当前avgFPS = " + AvgFPS);
#endif
                    OnPerformanceLevelChange?.Invoke(this.FPS);
                }
                ResetCheckData();
            }
        }

        private void ResetCheckData() {
            this.caculateFPSCount = 0;
            this.totalFPS = 0;
            this.fpsList.Clear();
        }

    }
}
