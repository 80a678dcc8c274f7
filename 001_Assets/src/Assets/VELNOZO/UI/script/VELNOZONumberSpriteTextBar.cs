/*
 * SetNumber ignores its argument; each call only logs an error.
 */
using UnityEngine;
using UnityEngine.UI;
namespace VELNOZO
{    
    public class VELNOZONumberSpriteTextBar : MonoBehaviour
    {
        public void SetNumber(int num)
        {
            Debug.LogErrorFormat("这个API已经废弃");
        }
    }
}
