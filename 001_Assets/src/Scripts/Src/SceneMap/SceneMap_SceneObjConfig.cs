/*
 * Holds one placed scene object's serialized placement data together with the runtime state that
 * streams it in and out. A caller tests CheckIsVisible against a viewer position and radius, calls
 * OnEnterBound or OnLeaveBound as the result changes, and polls CheckKill so an object left
 * outside long enough is destroyed. Entering starts an asynchronous AssetLoader request whose
 * callback builds the instance through MapLoader only if the record is still active and not
 * killed. Write and Read serialize placement, light-map entries and bound data in one fixed order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Loaders;
using GameLogic;

namespace SceneMap
{
    public class SceneObjConfig
    {
        public string name;
        public bool isTriggerReferenced;

        public string prefabName;

        //tmp
        public string assetBundleName;

        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;

        /// <summary>
        /// Keyed light-map records; stays null after Read when the stored count is zero.
        /// </summary>
        public Dictionary<string, LightMapConfig> lightMapping;

        //////////////////////////////////////////////////////////////////////////
        // will be reserved for latter usage
        protected ISceneObj mISceneObj;

        protected bool mIsLoading = false;
        protected bool mIsKilled = false;

        protected Transform mParent = null;

        /// <summary>
        /// Zero means no kill is pending; otherwise it is the Time.time after which CheckKill
        /// destroys the object.
        /// </summary>
        protected float mKillTime = 0.0f;
        protected bool mIsActive = false;

        static public float LeaveKillTime = 30.0f;

        // reserved for Lod
        public Vector3  activeBoundOffset;
        public float    activeBoundRadius;   
        public int      activeLOD;

        ////////////////////////////////////////////////////////////////////////
        public bool IsActive
        {
            get { return mIsActive; }
        }
        // for load cull
        public bool CheckIsVisible(Vector3 input_pos, float input_radius )
        {
            // Horizontal circle overlap: y is dropped and squared distances are compared. E.g.
            // input_radius 10 and activeBoundRadius 5 give a limit of 225, so a horizontal offset
            // of 14 (196) is visible while 15 (225) is not, as the test is strict.
            Vector3 pos = input_pos - (this.position + this.activeBoundOffset);
            pos.y = 0;

            float r1 = input_radius;
            float r2 = this.activeBoundRadius;
            float dis = (r1 + r2) * (r1 + r2);

            return pos.sqrMagnitude < dis;
        }

        public void CheckKill()
        {
            // A kill time of zero, the initial value or one reset by OnEnterBound, means no
            // removal is scheduled.
            if (Mathf.Abs(mKillTime) <= float.Epsilon)
                return;
            
            if (Time.time > this.mKillTime)
            {
                this.Kill();
            }
        }

        public void OnEnterBound()
        {
            // Repeated calls while active do nothing; clearing mKillTime below cancels any kill
            // scheduled by an earlier OnLeaveBound.
            if (this.mIsActive)
                return;
            
            this.mIsActive = true; 
            
            this.mKillTime = 0;

            if (this.mISceneObj != null)
            {
                if (this.mISceneObj.IsObjActive() == false)
                {
                    this.mISceneObj.SetObjActive(true);
                }
            }
            else
            {
                // Without an instance, a load starts only if none is in flight; mIsLoading blocks
                // duplicate requests until the callback runs.
                if (this.mIsLoading == false)
                {
                    this.mIsLoading = true;

                    int arg = 1;
                    AssetLoader.LoadAssetAsGameObject(null, this.assetBundleName, null, true, arg, this.OnLoadSceneObject, null, AssetBundleBuilder.eABLoadPriority.eMid);
                }
            }
        }

        public void OnLeaveBound()
        {
            if (this.mIsActive == false)
                return;
            
            this.mIsActive = false; 
            
            // With the default 30, leaving at Time.time 100 lets CheckKill kill the object after
            // 130 unless OnEnterBound resets the time first.
            this.mKillTime = Time.time + LeaveKillTime;

            if (this.mISceneObj != null )
            {
                if (this.mISceneObj.IsObjActive())
                {
                    this.mISceneObj.SetObjActive(false);
                }
            }
        }

        public void Kill()
        {
            // Set before destroying so a load still in flight is discarded by OnLoadSceneObject
            // instead of creating a new instance.
            this.mIsKilled = true;

            if (this.mISceneObj != null)
            {
                this.mISceneObj.DestroyObj();
            }	        
        }

        public void SetParent(Transform parent)
        {
            this.mParent = parent;
        }

        void OnLoadSceneObject(object[] args, GameObject prefab, IAssetRef assetRef)
        {
			if (null == prefab)
                return;

            this.mIsLoading = false;

            // A result arriving after Kill or after the object left its bound is dropped without
            // instantiation.
            if (this.mIsKilled)
                return;

            if (!this.mIsActive)
                return;

            // InitGameObject receives the parent stored by SetParent and this record; if the
            // result has no ISceneObj component, mISceneObj stays null and only an error is
            // logged.
            mISceneObj = MapLoader.InitGameObject(prefab, assetRef, this.mParent, this).GetComponent<ISceneObj>();
            if (null == mISceneObj)
            {
                Debug.LogErrorFormat("OnLoadSceneObject Object is not contain ISceneObj");
            }
        }

        public void InitGeometryInfo(GameObject go)
        {
        }

        public void Write(ConfigData.RawFile file)
        {
            ConfigData.RawFileWritter.Write(file, this.name);
            ConfigData.RawFileWritter.Write(file, this.prefabName);
            ConfigData.RawFileWritter.Write(file, this.assetBundleName);

            ConfigData.RawFileWritter.Write(file, this.position);
            ConfigData.RawFileWritter.Write(file, this.rotation);
            ConfigData.RawFileWritter.Write(file, this.scale);
            ConfigData.RawFileWritter.Write(file, this.isTriggerReferenced);

            // A null or empty dictionary is written as count 0; otherwise each key string is
            // followed by its LightMapConfig in enumeration order.
            if (this.lightMapping == null || this.lightMapping.Count == 0)
            {
                ConfigData.RawFileWritter.Write(file, 0);
            }
            else
            {
                ConfigData.RawFileWritter.Write(file, this.lightMapping.Count);
                foreach (var itr in this.lightMapping)
                {
                    ConfigData.RawFileWritter.Write(file, itr.Key);
                    itr.Value.Write(file);
                }
            }

            ConfigData.RawFileWritter.Write(file, this.activeBoundRadius);
            ConfigData.RawFileWritter.Write(file, this.activeBoundOffset);
            ConfigData.RawFileWritter.Write(file, this.activeLOD);

            // reserved
            ConfigData.RawFileWritter.Write(file, (int)0);
            ConfigData.RawFileWritter.Write(file, (int)0);
            ConfigData.RawFileWritter.Write(file, (int)0);
            ConfigData.RawFileWritter.Write(file, string.Empty);
        }

        public void Read(ConfigData.RawFile file)
        {
            this.name = ConfigData.RawFileReader.stringRead(file);
            this.prefabName = ConfigData.RawFileReader.stringRead(file);
            this.assetBundleName = ConfigData.RawFileReader.stringRead(file);

            this.position = ConfigData.RawFileReader.ReadVector3(file);
            this.rotation = ConfigData.RawFileReader.ReadQuaternion(file);
            this.scale = ConfigData.RawFileReader.ReadVector3(file);

            this.isTriggerReferenced = ConfigData.RawFileReader.boolRead(file);

            int sz = ConfigData.RawFileReader.intRead(file);
            if (sz > 0)
            {
                this.lightMapping = new Dictionary<string, LightMapConfig>();
                for (int i = 0; i < sz; ++i)
                {
                    var key = ConfigData.RawFileReader.stringRead(file);
                    var value = new LightMapConfig();
                    value.Read(file);

                    // Dictionary.Add throws on a repeated key, so a file with duplicate light-map
                    // keys fails here.
                    this.lightMapping.Add(key, value);
                }
            }

            this.activeBoundRadius      = ConfigData.RawFileReader.floatRead(file);
            this.activeBoundOffset      = ConfigData.RawFileReader.ReadVector3(file);
            this.activeLOD              = ConfigData.RawFileReader.intRead(file);

            // reserved
            ConfigData.RawFileReader.intRead(file);
            ConfigData.RawFileReader.intRead(file);
            ConfigData.RawFileReader.intRead(file);
            ConfigData.RawFileReader.stringRead(file);
        }
    }
}
