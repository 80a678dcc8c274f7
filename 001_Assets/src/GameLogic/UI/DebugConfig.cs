/*
 * Unity component holding debug switches; in Awake it turns the Unity logger on or off according
 * to disableLog.
 */
using System;
using UnityEngine;
using AdvancedInspector;
using CFClient;
using ConfigData;
using LuaInterface;
using ClientService;
using MFAC;

namespace GameLogic
{
	public class DebugConfig:MonoBehaviour
	{	
		public static DebugConfig Instance;
        [System.Serializable]
        public class SceneIndexFromMapEntry
        {
            public string name;
            public int index;
        }

		public float StartDebugRecvTime = 0;


		[Inspect]
		private void DOTest()
		{}
		
		public bool disableLog = false;
        public bool blockload = false;

        void Awake()
        {
            // Awake runs once per component, so disableLog is read only at load. Changing the flag
            // later does not toggle logging through this method.
            UnityEngine.Debug.logger.logEnabled = !disableLog;
        }
	}
}
