/*
 * Keeps one process-wide list of map effect controllers attached to avatars. The Create_* helpers
 * resolve a creature from an entity handle, add the matching controller component if it is absent
 * and register it. Controllers remove themselves when destroyed through the base class, and
 * RemovePlayerEffect unregisters all of a creature's controllers at once. ResetAllEffectConfig
 * passes a reset to every registered controller, while PlayMapCameraAnimation drives the map
 * camera without touching the list.
 */
using System.Collections.Generic;
using GameLogic;

namespace Framework
{
    //地表事件管理接口
    public class MapEventInterface
    {
        List<MapEventControlerBase> list;
        private static MapEventInterface _instance;

        MapEventInterface()
        {
            list = new List<MapEventControlerBase>();
        }

        /// <summary>
        /// Created lazily on first access; because the constructor is private, this getter is the
        /// only way to obtain an instance.
        /// </summary>
        public static MapEventInterface Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MapEventInterface();
                }
                return _instance;
            }
        }

        //给角色添加MonoBehaviour接口,实现一些协程和轮询的接口函数
        public static void Create_Ground_RunEffectControl(long handler)
        {
            Creature creature = null;
            // An unknown handle is ignored silently, so calling this before the entity exists adds
            // nothing.
            if (!EntityManager.Instance.FindEntity(handler, out creature))
            {
                return;
            }

            MapEvent_Ground_RunEffectControl trigger = creature.GetComponent<MapEvent_Ground_RunEffectControl>();
            // A component already on the creature is neither added again nor re-registered, so
            // repeated calls leave one component and one list entry.
            if (trigger == null)
            {
                trigger = creature.gameObject.AddComponent<MapEvent_Ground_RunEffectControl>();
                Instance.Add(trigger);
            }
        }

        //给角色添加MonoBehaviour接口,实现一些协程和轮询的接口函数,现在在角色生成的部分加入
        public static void Create_Ground_FogEffectControl(long handler)
        {
            Creature creature = null;
            if (!EntityManager.Instance.FindEntity(handler, out creature))
            {
                return;
            }

            MapEvent_Ground_FogEffectControler trigger = creature.GetComponent<MapEvent_Ground_FogEffectControler>();
            if (trigger == null)
            {
                trigger = creature.gameObject.AddComponent<MapEvent_Ground_FogEffectControler>();
                Instance.Add(trigger);
            }
        }

        public static void Create_Ground_CameraEffectControl(long handler)
        {
            Creature creature = null;
            if (!EntityManager.Instance.FindEntity(handler, out creature))
            {
                return;
            }

            MapEvent_Ground_CameraEffectControler trigger = creature.GetComponent<MapEvent_Ground_CameraEffectControler>();
            if (trigger == null)
            {
                trigger = creature.gameObject.AddComponent<MapEvent_Ground_CameraEffectControler>();
                Instance.Add(trigger);
            }
        }

        public static void Create_Ground_EnvirSoundControl(long handler)
        {
            Creature creature = null;
            if (!EntityManager.Instance.FindEntity(handler, out creature))
            {
                return;
            }

            MapEvent_Ground_EnvirSoundControler trigger = creature.GetComponent<MapEvent_Ground_EnvirSoundControler>();
            if (trigger == null)
            {
                trigger = creature.gameObject.AddComponent<MapEvent_Ground_EnvirSoundControler>();
                Instance.Add(trigger);
            }
        }

        /// <summary>
        /// Removing before adding keeps each controller in the list only once and moves a re-added
        /// controller to the end.
        /// </summary>
        public void Add(MapEventControlerBase ctrl)
        {
            if (list.Contains(ctrl))
            {
                list.Remove(ctrl);
            }
            list.Add(ctrl);
        }

        public void Remove(MapEventControlerBase ctrl)
        {
            if (list.Contains(ctrl))
            {
                list.Remove(ctrl);
            }
        }

        public void RemovePlayerEffect(long handler)
        {
            Creature creature = null;
            if (EntityManager.Instance.FindEntity(handler, out creature))
            {
                // Controllers are only unregistered here. The components stay on the creature
                // until destroyed, and their OnDestroy then calls Remove, which does nothing
                // because the entry is already gone.
                MapEventControlerBase[] controlers = creature.GetComponents<MapEventControlerBase>();
                if(null != controlers && controlers.Length > 0)
                {
                    for(int i = 0;i < controlers.Length;i ++)
                    {
                        Remove(controlers[i]);
                    }
                }
                controlers = null;
            }
        }


        //重置所有地图环境效果的配置
        public void ResetAllEffectConfig()
        {
            if(null != list && list.Count > 0)
            {
                for(int i = 0; i < list.Count; i++)
                {
                    // Because the elements are Unity objects, this check also skips controllers
                    // whose GameObject has been destroyed but which are still in the list.
                    if(null != list[i])
                    {
                        list[i].ResetEffectConfig();
                    }
                }
            }
             
        }


        //播放美术设置的相机动画（中世）
        public void PlayMapCameraAnimation()
        {
            // Nothing happens without a path animation; once the animation starts, the camera
            // position is reset right away.
            if (null != Cameras.MapCamera.Instance._PathAnimation)
            {
                Cameras.MapCamera.Instance._PathAnimation.Play();
                Cameras.MapCamera.Instance.ResetCameraPositionNow();

            }

        }


    }
}
