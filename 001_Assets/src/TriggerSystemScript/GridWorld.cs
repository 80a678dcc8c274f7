/*
 * Maps world X/Z to integer grid cells and packs a cell pair into one key.
 */
using UnityEngine;

namespace TriggerSystem
{
    public abstract class GridWorld : MonoBehaviour
    {
        public float CellSize = 4.0f;

        public int CellX(float x)
        {
            return Mathf.FloorToInt(x / CellSize);
        }

        public int CellZ(float z)
        {
            return Mathf.FloorToInt(z / CellSize);
        }

        public long CellKey(int x, int z)
        {
            // The uint cast keeps a negative z from sign-extending over x's high 32 bits.
            return ((long)x << 32) ^ (uint)z;
        }
    }
}
