/*
 * Creates slot item prefabs under the SlotItems container and scales them. The item can be a plain
 * item, a money or gold item chosen by type, or an experience item. Each method makes the new
 * object active and returns it. Each returns null without creating anything when the plain prefab
 * field is unassigned, whichever prefab it would use.
 */
using AdvancedInspector;
using UnityEngine;

namespace VELNOZO
{
    public class VELNOZOSlotItemPannel : MonoBehaviour
    {
        [Inspect, Group("Itemprefabs")]
        public GameObject prefab;
        [Inspect, Group("Itemprefabs")]
        public GameObject prefab_Money;
        [Inspect, Group("Itemprefabs")]
        public GameObject prefab_Gold;
        [Inspect, Group("Itemprefabs")]
        public GameObject prefab_Exp;
        [Inspect, Group("参数")]
        public int lineCount;
        [Inspect, Group("参数")]
        public float space;
        [Inspect, Group("组件")]
        public GameObject SlotItems;

        public  GameObject AddItem(int itemId,float scalX,float scalY)
        {
            if (this.prefab == null) return null;
            var go = Instantiate(this.prefab) as GameObject;
            // SetParent keeps the world transform here, so the item's local values are adjusted to
            // the container before its localScale is overwritten.
            go.transform.SetParent(SlotItems.transform);
            go.gameObject.SetActive(true);
            // Z is kept at 1, so only the 2D size is scaled.
            go.transform.localScale = new Vector3(scalX, scalY, 1);

            return go;
        }

        public GameObject AddItemMoney(int count,int type, float scalX, float scalY)
        {
            if (this.prefab == null) return null;
            GameObject go = null;
            // Type 1 picks the money prefab, and any other value, including 0 or a negative one,
            // picks gold.
            if (type == 1)
            {
                go = Instantiate(prefab_Money) as GameObject;
            }
            else
            {
                go = Instantiate(prefab_Gold) as GameObject;
            }
            go.transform.SetParent(SlotItems.transform);
            go.gameObject.SetActive(true);
            go.transform.localScale = new Vector3(scalX, scalY, 1);
            return go;
        }

        public GameObject AddItemExp(int count, float scalX, float scalY)
        {
            if (this.prefab == null) return null;
            var go = Instantiate(prefab_Exp) as GameObject;
            go.transform.SetParent(SlotItems.transform);
            go.gameObject.SetActive(true);
            go.transform.localScale = new Vector3(scalX, scalY, 1);
            return go;

        }
    }
}
