/*
 * Waypoint record with an id, a position and linked waypoint ids, read from and written to a
 * RawFile in one fixed field order.
 */
using System.Collections.Generic;
using UnityEngine;
using ConfigData;

namespace SceneEditor
{
    /// <summary>
    /// 路点数据
    /// </summary>
    public class SEWayPointData
    {
        public int id;
        public Vector3 position;
        public List<int> links = new List<int>();

        /// <summary>
        /// The field order must match Write: id, x, y, z, link count, then each link id.
        /// </summary>
        public void Read(RawFile file)
        {
            id = RawFileReader.intRead(file);
            position.x = RawFileReader.floatRead(file);
            position.y = RawFileReader.floatRead(file);
            position.z = RawFileReader.floatRead(file);
            int count = RawFileReader.intRead(file);
            // A negative count gives zero capacity, and the loop then adds nothing, so the list is
            // empty.
            links = new List<int>(count > 0 ? count : 0);
            for (int i = 0; i < count; ++i)
            {
                links.Add(RawFileReader.intRead(file));
            }
        }

        /// <summary>
        /// Mirrors Read's order, so a change to either method must be made to both.
        /// </summary>
        public void Write(RawFile file)
        {
            RawFileWritter.Write(file, id);
            RawFileWritter.Write(file, position.x);
            RawFileWritter.Write(file, position.y);
            RawFileWritter.Write(file, position.z);
            RawFileWritter.Write(file, links.Count);
            for (int i = 0; i < links.Count; ++i)
            {
                RawFileWritter.Write(file, links[i]);
            }
        }
    }
}
