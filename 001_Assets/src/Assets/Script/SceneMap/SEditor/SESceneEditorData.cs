/*
 * Holds the scene editor's saved scene data and the trigger rectangles inside it, serialised
 * through RawFile in a fixed field order. SESceneData.Read and Write walk the header, way points,
 * trigger rectangles, three SceneObjConfig lists, two asset bundle names and trailing padding,
 * handing each trigger to SETriggerRectData.Read or Write. At runtime a trigger's Initialize
 * resolves its args into scene object configs. Flipping IsActive then calls those objects' enter
 * or leave hooks and passes the new state to MapManager.ShowNavMeshObstacle. WriteObstacle and
 * Intersect treat the rectangle's bounds as grid cells.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AdvancedInspector;
using ConfigData;
using AStarPathFinder;
using SceneMap;

namespace SceneEditor
{

   /// <summary>
   /// 触发器数据
   /// </summary>
   public class SETriggerRectData
   {
       public int id;
       public string name;
       public int tag;
       /// <summary>
       /// Bounds in grid cells; Intersect and WriteObstacle both treat the edges as inside.
       /// </summary>
       public float left;
       public float bottom;
       public float right;
       public float top;
       /// <summary>
       /// Hidden from the inspector because IsActive exposes it and runs the side effects when it
       /// changes.
       /// </summary>
       [HideInInspector]
       public bool active;

       /// <summary>
       /// SceneObj配置唯一标识，设置里配置
       /// </summary>
       public List<string> args;
       //runtime
       public List<SceneObjConfig> sceneObjConfigList;

       public void Read(RawFile file)
       {
           id = RawFileReader.intRead(file);
           name = RawFileReader.stringRead(file);
           tag = RawFileReader.intRead(file);
           left = RawFileReader.floatRead(file);
           bottom = RawFileReader.floatRead(file);
           right = RawFileReader.floatRead(file);
           top = RawFileReader.floatRead(file);
           // Skips the reserved int that Write always stores as 0.
           RawFileReader.intRead(file);
           int count = RawFileReader.intRead(file);
           // args stays null when the count is zero, so code that reads args must check for null.
           if (count > 0)
           {
               args = new List<string>();
           }
           for (int i = 0; i < count; ++i)
           {
               args.Add(RawFileReader.stringRead(file));
           }
       }

       public void Write(RawFile file)
       {
           RawFileWritter.Write(file, id);
           RawFileWritter.Write(file, name);
           RawFileWritter.Write(file, tag);
           RawFileWritter.Write(file, left);
           RawFileWritter.Write(file, bottom);
           RawFileWritter.Write(file, right);
           RawFileWritter.Write(file, top);
           RawFileWritter.Write(file, 0);
           // A null or empty args list is written as a count of zero, which Read turns back into
           // null.
           if (args == null || args.Count == 0)
           {
               RawFileWritter.Write(file, 0);
           }
           else
           {
               RawFileWritter.Write(file, args.Count);
               for (int i = 0; i < args.Count; ++i)
               {
                   RawFileWritter.Write(file, args[i]);
               }
           }
       }


       [Inspect]
       public bool IsActive
       {
           get { return active; }
           set
           { 
               // Only a real change does anything, so setting the same value again does not repeat
               // the enter or leave calls.
               if (active != value)
               {
                   active = value;
                   if (active)
                   {
                       // The scene objects are notified first, then MapManager receives the new
                       // state for this trigger.
                       ActiveSceneObj();
                       MapManager.Instance.ShowNavMeshObstacle(this, active);
                   }
                   else
                   {
                       DisactiveSceneObj();
                       MapManager.Instance.ShowNavMeshObstacle(this, active);
                   }
               }
           }
       }

       public void WriteObstacle(byte flag)
       {
           GridMap GridData = GridMap.Instance;
           // Float bounds are truncated toward zero and both ends are inclusive; left 2.7 and
           // right 4.2 cover columns 2, 3 and 4.
           int gridLeft = (int)left;
           int gridRight = (int)right;
           int gridBottom = (int)bottom;
           int gridTop = (int)top;


           for (int iX = gridLeft; iX <= gridRight; ++iX)
           for (int iY = gridBottom; iY <= gridTop; ++iY)
           {
               GridData.WriteObstacleLayer(iX, iY, flag);
           }
       }

       // 是否检测到矩形区域内
       public bool Intersect(int x, int y)
       {
           // An inactive trigger never reports a hit; otherwise the edges count as inside, so x
           // equal to right passes.
           if (!active) return false;
           if (x < left || x > right || y < bottom || y > top)
               return false;
           return true;
       }

       public void Initialize()
       {
           // Without args there is nothing to resolve, and sceneObjConfigList is left as it was.
           if (args == null)
               return;
           // Resolving only when the list is null or empty keeps repeated calls from adding
           // duplicates; if layer 1 is missing or no name matches, the list stays empty and a
           // later call tries again.
           if (sceneObjConfigList == null || sceneObjConfigList.Count ==0)
           {
               sceneObjConfigList = new List<SceneObjConfig>();
               SceneObjectLayerManager.SceneObjectLayer lay = MapManager.Instance.GetSceneObjectLayer(1);
               if (lay != null)
               {
                    for (int i = 0; i < args.Count; ++i)
                    {
                        // Names not found in the layer are skipped.
                        SceneObjConfig config = lay.FindSceneObj(args[i]);
                        if (config != null)
                        {
                            sceneObjConfigList.Add(config);
                        }
                    }
               }
           }
       }

       public void ActiveSceneObj()
       {
           // Nothing happens while the list is still null, as it is before Initialize has built
           // it.
           if (sceneObjConfigList == null)
               return;
           for (int i = 0; i < sceneObjConfigList.Count; ++i)
           {
               sceneObjConfigList[i].OnEnterBound();
           }
       }

       public void DisactiveSceneObj()
       {
           if (sceneObjConfigList == null)
               return;
           for (int i = 0; i < sceneObjConfigList.Count; ++i)
           {
               sceneObjConfigList[i].OnLeaveBound();
           }
       }
    }


    /// <summary>
    /// An id and two corner points, with no behaviour of its own.
    /// </summary>
    public class SEServerRectData
    {
        public int       id;                                                         //唯一标识
        public int       x1;                                                         //起点X
        public int       y1;                                                         //起点Y
        public int       x2;                                                         //终点X
        public int       y2;                                                         //终点Y
    }

   /// <summary>
   /// 地图数据
   /// </summary>
   public class SESceneData
   {
        /// <summary>
        /// Static, and compared by Read: a file whose stored version differs is rejected.
        /// </summary>
        public static int               FileVersion;
        public int sceneID;
        public string sceneName = string.Empty;
        /// <summary>
        /// Defaults to GridMap.GRIDUNIT until a loaded file overrides it.
        /// </summary>
        public float gridUnit = GridMap.GRIDUNIT;
        /// <summary>
        /// Next free trigger id, recomputed on every SaveToFile.
        /// </summary>
        public int maxTriggerID;
        public Dictionary<int, SEWayPointData> wayPoints = new Dictionary<int, SEWayPointData>();
        public Dictionary<int, SETriggerRectData> triggetRects = new Dictionary<int, SETriggerRectData>();

        public string clientTriggerAssetbundleName = string.Empty;          
        public List<SceneObjConfig> SceneEffectList = new List<SceneObjConfig>();
        public List<SceneObjConfig> SceneChunkList = new List<SceneObjConfig>();
        public List<SceneObjConfig> SceneAudioList = new List<SceneObjConfig>();
        public string selectiveObstacleAssetbundleName = string.Empty;


        public static SESceneData LoadFromFile(string fullPath)
        {
            SESceneData data = new SESceneData();
            RawFile file = new RawFile();
            // A failed read is logged and the empty instance is returned anyway.
            if (file.ReadFileOnly(fullPath))
            {
                data.Read(file);
            }
            else
            {
                Debug.LogErrorFormat("unable to load {0}", fullPath);
            }
            return data;
        }

        public static SESceneData LoadFromBytes(TextAsset data)
        {
            SESceneData dataFile = new SESceneData();
            RawFile file = new RawFile();
            if (file.ReadFromBytes(data.bytes))
            {
                dataFile.Read(file);
            }
            else
            {
                Debug.LogErrorFormat("unable to load {0}", data.name);
            }
            return dataFile;
        }

        public void SaveToFile(string fullPath)
        {
            //计算触发器有效ID
            foreach (var pair in triggetRects)
            {
                if (pair.Value.id > maxTriggerID)
                    maxTriggerID = pair.Value.id;
            }
            ++maxTriggerID;

            RawFile file = new RawFile();
            file.StartWrite(1024 * 4);
            Write(file);
            file.EndWrite(fullPath);
            Debug.Log(string.Format("SESceneData Saved to {0}", fullPath));
        }

        public void Write(RawFile file)
        {
            // The order must match Read exactly, because no field tags are stored.
            RawFileWritter.Write(file, FileVersion);
            RawFileWritter.Write(file, sceneID);
            RawFileWritter.Write(file, sceneName);
            RawFileWritter.Write(file, gridUnit);
            RawFileWritter.Write(file, maxTriggerID);

            // Each dictionary goes out as its count followed by key and record pairs.
            RawFileWritter.Write(file, wayPoints.Count);
            foreach (var pair in wayPoints)
            {
                RawFileWritter.Write(file, pair.Key);
                pair.Value.Write(file);
            }

            RawFileWritter.Write(file, triggetRects.Count);
            foreach (var pair in triggetRects)
            {
                RawFileWritter.Write(file, pair.Key);
                pair.Value.Write(file);
            }

            // A null list is stored as a count of zero, the same as an empty one.
            if (SceneEffectList == null)
            {
                RawFileWritter.Write(file, 0);
            }
            else
            {
                RawFileWritter.Write(file, SceneEffectList.Count);
                for (int i = 0; i < SceneEffectList.Count; ++i)
                {
                    SceneEffectList[i].Write(file);
                }
            }

            if (SceneChunkList == null)
            {
                RawFileWritter.Write(file, 0);
            }
            else
            {
                RawFileWritter.Write(file, SceneChunkList.Count);
                for (int i = 0; i < SceneChunkList.Count; ++i)
                {
                    SceneChunkList[i].Write(file);
                }
            }

            if (SceneAudioList == null)
            {
                RawFileWritter.Write(file, 0);
            }
            else
            {
                RawFileWritter.Write(file, SceneAudioList.Count);
                for (int i = 0; i < SceneAudioList.Count; ++i)
                {
                    SceneAudioList[i].Write(file);
                }
            }

            RawFileWritter.Write(file, clientTriggerAssetbundleName);
            RawFileWritter.Write(file, selectiveObstacleAssetbundleName);

            // Trailing padding of one empty string and four zero ints, which Read skips.
            RawFileWritter.Write(file, string.Empty);
            RawFileWritter.Write(file, 0);
            RawFileWritter.Write(file, 0);
            RawFileWritter.Write(file, 0);
            RawFileWritter.Write(file, 0);
        }

        public void Read(RawFile file)
        {
            // The stored version is compared with the static FileVersion rather than replacing it;
            // on a mismatch the error is logged and every other field keeps its default.
            int oldFileVersion = RawFileReader.intRead(file);
            if (FileVersion != oldFileVersion)
            {
                Debug.LogErrorFormat("File version not match {0} {1} {2}", oldFileVersion, FileVersion, file.FileName);
                return;
            }
            sceneID = RawFileReader.intRead(file);
            sceneName = RawFileReader.stringRead(file);
            gridUnit = RawFileReader.floatRead(file);
            maxTriggerID = RawFileReader.intRead(file);

            int count = RawFileReader.intRead(file);
            for (int i = 0; i < count; ++i)
            {
                int id = RawFileReader.intRead(file);
                SEWayPointData data = new SEWayPointData();
                data.Read(file);
                // Dictionary.Add throws on a repeated id, so a file with duplicate keys stops the
                // read part way.
                wayPoints.Add(id, data);
            }

            count = RawFileReader.intRead(file);
            for (int i = 0; i < count; ++i)
            {
                int id = RawFileReader.intRead(file);
                SETriggerRectData data = new SETriggerRectData();
                data.Read(file);
                triggetRects.Add(id, data);
            }

            count = RawFileReader.intRead(file);
            // A zero count keeps the initial empty list instead of allocating a new one.
            if (count > 0)
            {
                SceneEffectList = new List<SceneObjConfig>(count);
                for (int i = 0; i < count; ++i)
                {
                    SceneObjConfig config = new SceneObjConfig();
                    config.Read(file);
                    SceneEffectList.Add(config);
                }
            }
            count = RawFileReader.intRead(file);
            if (count > 0)
            {
                SceneChunkList = new List<SceneObjConfig>(count);
                for (int i = 0; i < count; ++i)
                {
                    SceneObjConfig config = new SceneObjConfig();
                    config.Read(file);
                    SceneChunkList.Add(config);
                }
            }
            count = RawFileReader.intRead(file);
            if (count > 0)
            {
                SceneAudioList = new List<SceneObjConfig>(count);
                for (int i = 0; i < count; ++i)
                {
                    SceneObjConfig config = new SceneObjConfig();
                    config.Read(file);
                    SceneAudioList.Add(config);
                }
            }
            clientTriggerAssetbundleName = RawFileReader.stringRead(file);
            selectiveObstacleAssetbundleName = RawFileReader.stringRead(file);
            // Skips the padding written at the end of Write.
            RawFileReader.stringRead(file);
            RawFileReader.intRead(file);
            RawFileReader.intRead(file);
            RawFileReader.intRead(file);
            RawFileReader.intRead(file);
            // Leftover bytes mean the layout just read differs from what was written, so they are
            // reported.
            if (!file.EndOfFile())
            {
                Debug.LogErrorFormat("RawFile error {0}", file.FileName);
            }
        }
    }
}
