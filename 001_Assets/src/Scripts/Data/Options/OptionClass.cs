using UnityEngine;

namespace Framework
{
    /// <summary>
    /// 美术资源左右手挂点
    /// </summary>
    [System.Serializable]
    public class GameObjectIntPairing
    {
        /// <summary>
        /// 部件ID
        /// </summary>
        public int key;
        /// <summary>
        /// 挂点
        /// </summary>
        public GameObject go;
    }
}
