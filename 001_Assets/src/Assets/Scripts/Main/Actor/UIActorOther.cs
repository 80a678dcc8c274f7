/*
 * Keeps one stage instance under this object, loaded by name. SetObject chooses whether to hide,
 * reactivate or request a load, and OnLoadStageFinish replaces any existing instance with a clone
 * of the loaded prefab.
 */
using UnityEngine;
using Loaders;

namespace ActorSystem
{
    public class UIActorOther : AssetRefGameObjectLoaderMono
    {
        string mStageName;
        GameObject mStage;

        public void DestroySelf()
        {
            GameObject.Destroy(gameObject);
        }

        public void SetObject(string stage)
        {
            if (!string.IsNullOrEmpty(stage))
            {
                //舞台
                if (string.Compare(stage, mStageName) != 0)
                {
                    mStageName = stage;
                    if (mStage != null)
                    {
                        mStage.SetActive(false);
                    }
                    LoadAsset(stage, null, OnLoadStageFinish);
                }
                else if (mStage != null)
                {
                    mStage.SetActive(true);
                }
                else
                {
                    // The name is unchanged but there is no instance yet, so the load is requested
                    // again; whichever load finishes last keeps its instance.
                    LoadAsset(stage, null, OnLoadStageFinish);
                }
            }
            else if (mStage != null)
            {
                mStage.SetActive(false);
            }
        }

        void OnLoadStageFinish(object[] args, GameObject prefab)
        {
            if (prefab != null)
            {
                // A null prefab leaves the old stage as it is; otherwise the old stage is
                // destroyed at once before the new one is made.
                if (mStage != null)
                {
                    GameObject.DestroyImmediate(mStage);
                    mStage = null;
                }
                mStage = GameObject.Instantiate(prefab) as GameObject;
                mStage.transform.SetParent(transform, false);
                // Parenting with worldPositionStays false and then copying the parent's position
                // puts the stage at this object's origin.
                mStage.transform.position = transform.position;
                mStage.SetActive(true);
            }
        }
    }
}
