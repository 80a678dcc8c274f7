/*
 * Stores a scene's per-cell region index grid, reads and writes it through RawFile in a fixed
 * field order, and paints regions into the grid by rasterising polygons. LoadFromFile and
 * LoadFromBytes each create an instance and hand the RawFile to Read, while SaveToFile goes
 * through Write. Read and Write must stay mirror images, because no array length is stored. Fill
 * scans the polygon's clamped bounding box and calls IsPointInPolygon for each cell, which relies
 * on GetIntersection, Double2Int and the float Equals helper. FileVersion is static, so every Read
 * replaces the value shared by all instances.
 */
using AStarPathFinder;
using UnityEngine;
using ConfigData;

namespace SceneEditor
{
    /// <summary>
    /// 地图数据
    /// </summary>
    public class SEAreaRegionData
    {
        /// <summary>
        /// Shared by all instances: Read overwrites it with the version from the last loaded file,
        /// and Write emits whatever it currently holds.
        /// </summary>
        public static int FileVersion;
        public int sceneID;
        public string sceneName = string.Empty;

        public int sceneWidth = 0;
        public int sceneHeight = 0;

        /// <summary>
        /// Flat row-major grid where cell (x, y) lives at sceneWidth * y + x, so its length must
        /// equal sceneWidth * sceneHeight for Write and Read to agree.
        /// </summary>
        public int[] regionIdxs;

        public static SEAreaRegionData LoadFromFile(string fullPath)
        {
            SEAreaRegionData data = new SEAreaRegionData();
            RawFile file = new RawFile();
            // When the file cannot be read, the error is logged and the default instance is still
            // returned with regionIdxs left null, so the caller gets no exception.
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

        public static SEAreaRegionData LoadFromBytes(TextAsset data)
        {
            SEAreaRegionData dataFile = new SEAreaRegionData();
            RawFile file = new RawFile();
            // Same failure handling as LoadFromFile, except the asset name is logged.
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
            RawFile file = new RawFile();
            file.StartWrite(1024 * 4);
            Write(file);
            file.EndWrite(fullPath);
            Debug.Log(string.Format("SEAreaRegionData Saved to {0}", fullPath));
        }

        public void Write(RawFile file)
        {
            RawFileWritter.Write(file, FileVersion);
            RawFileWritter.Write(file, sceneID);
            RawFileWritter.Write(file, sceneName);
            RawFileWritter.Write(file, sceneWidth);
            RawFileWritter.Write(file, sceneHeight);
            // Only the cells are written, not their count; Read rebuilds the array from sceneWidth
            // * sceneHeight, so regionIdxs must be allocated and match that size.
            for (int i = 0; i < regionIdxs.Length; ++i)
            {
                RawFileWritter.Write(file, regionIdxs [i]);
            }
            // Four empty strings and three zero ints pad the end of the record, and Read consumes
            // exactly the same sequence, so both sides must change together.
            RawFileWritter.Write(file, string.Empty);
            RawFileWritter.Write(file, string.Empty);
            RawFileWritter.Write(file, string.Empty);
            RawFileWritter.Write(file, string.Empty);
            RawFileWritter.Write(file, 0);
            RawFileWritter.Write(file, 0);
            RawFileWritter.Write(file, 0);
        }

        public void Read(RawFile file)
        {
            FileVersion = RawFileReader.intRead(file);
            sceneID = RawFileReader.intRead(file);
            sceneName = RawFileReader.stringRead(file);
            sceneWidth = RawFileReader.intRead(file);
            sceneHeight = RawFileReader.intRead(file);
            // The size comes from the header; for example, a 3 by 2 scene reads 6 ints in
            // row-major order.
            regionIdxs = new int[sceneWidth * sceneHeight];
            for (int i = 0; i < regionIdxs.Length; ++i)
            {
                regionIdxs[i] = RawFileReader.intRead(file);
            }
            // Discards the padding written at the end of Write.
            RawFileReader.stringRead(file);
            RawFileReader.stringRead(file);
            RawFileReader.stringRead(file);
            RawFileReader.intRead(file);
            RawFileReader.intRead(file);
            RawFileReader.intRead(file);
        }


        #region Method
        public bool Fill(UnityEngine.Vector2[] points, int idx)
        {
            // Fewer than three points cannot enclose an area, so nothing is painted and false is
            // returned.
            if (points.Length < 3)
                return false;

            int iLen = points.Length;

            // minX and minY start at the -1 sentinel so the first point sets them, maxX and maxY
            // start at 0, and all four are truncated to int.
            int maxY = 0;
            int minY = -1;
            int maxX = 0;
            int minX = -1;

            // Running to iLen inclusive revisits point 0 through the modulo, which leaves the
            // bounds unchanged.
            for (int i = 0; i <= iLen; ++i)
            {
                UnityEngine.Vector2 k = points[i % iLen];
                if (k.y > maxY)
                    maxY = (int)k.y;
                if (minY == -1 || k.y < minY)
                    minY = (int)k.y;

                if (k.x > maxX)
                    maxX = (int)k.x;
                if (minX == -1 || k.x < minX)
                    minX = (int)k.x;
            }

            // Clamps the box to the grid; the upper bounds are exclusive in the loops below, so
            // points (1,1), (4,1), (4,3) test columns 1 to 3 and rows 1 to 2.
            minX = UnityEngine.Mathf.Max(0, minX);
            minY = UnityEngine.Mathf.Max(0, minY);
            maxX = UnityEngine.Mathf.Min(sceneWidth, maxX);
            maxY = UnityEngine.Mathf.Min(sceneHeight, maxY);

            for (int i = minX; i < maxX; ++i)
            {
                for (int j = minY; j < maxY; ++j)
                {
                    UnityEngine.Vector2 p = new UnityEngine.Vector2(i, j);
                    if (IsPointInPolygon(points, p))
                    {
                        // A cell covered by a later call takes that call's idx, overwriting any
                        // earlier value.
                        regionIdxs [sceneWidth * j + i] = idx; 
                    }
                }
            }
            return true;
        }

        public bool IsPointInPolygon(UnityEngine.Vector2[] points, UnityEngine.Vector2 tp, int size = 1)
        {
            //判断参数是否正确
            if (points.Length < 3)
                return false;

            int iLen = points.Length;
            int iCount = 0;

            // Walks each edge from first to next, wrapping back to points[0] on the last step so
            // the polygon is closed.
            UnityEngine.Vector2 first = points [0];
            for (int i = 1; i <= iLen; ++i)
            {
                UnityEngine.Vector2 next = points [i % iLen];

                // A point on a vertex, or on a horizontal or vertical edge, counts as inside
                // straight away.
                if (first.x == tp.x && first.y == tp.y)
                {
                    return true;
                }

                if ((tp.x <= Mathf.Max(first.x, next.x)) && (tp.x >= Mathf.Min(first.x, next.x)) && (first.y == next.y) && (tp.y == first.y))
                {
                    return true;
                }

                if ((tp.y <= Mathf.Max(first.y, next.y)) && (tp.y >= Mathf.Min(first.y, next.y)) && (first.x == next.x) && (tp.x == first.x))
                {
                    return true;
                }

                // p1-p2 and p3-p4 are the two diagonals of the size by size cell whose lower-left
                // corner is tp; f and n are the edge ends moved by half a cell, so a cell that a
                // shifted edge crosses counts as inside.
                UnityEngine.Vector2 p1 = new UnityEngine.Vector2(tp.x, tp.y);
                UnityEngine.Vector2 p2 = new UnityEngine.Vector2(tp.x + size, tp.y + size);
                UnityEngine.Vector2 p3 = new UnityEngine.Vector2(tp.x + size, tp.y);
                UnityEngine.Vector2 p4 = new UnityEngine.Vector2(tp.x, tp.y + size);

                UnityEngine.Vector2 f = new UnityEngine.Vector2(first.x + 0.5f * size, first.y + 0.5f * size);
                UnityEngine.Vector2 n = new UnityEngine.Vector2(next.x + 0.5f * size, next.y + 0.5f * size);

                if (GetIntersection(p1, p2, f, n) || GetIntersection(p3, p4, f, n))
                {
                    return true;
                }

                // Ray casting counts non-horizontal edges whose y span holds tp.y and that cross
                // at or right of tp.x; the lower end is excluded so a shared vertex is not counted
                // twice, and an odd count means inside.
                if ((tp.y > Mathf.Min(first.y, next.y)) && (tp.y <= Mathf.Max(first.y, next.y)) && (tp.x <= Mathf.Max(first.x, next.x)) && (first.y != next.y))
                {
                    // x is where the edge crosses y = tp.y; an edge from (0,0) to (4,4) at tp.y 2
                    // gives x = 2, so tp.x 1 counts and tp.x 3 does not.
                    double x = (tp.y - first.y) * (next.x - first.x) / (next.y - first.y) + first.x;
                    if ((first.x == next.x) || (tp.x <= Double2Int(x)))
                    {
                        iCount++;
                    }
                }
                first = next;
            }

            return iCount % 2 != 0;
        }

        private bool GetIntersection(UnityEngine.Vector2 a1, UnityEngine.Vector2 a2, UnityEngine.Vector2 b1, UnityEngine.Vector2 b2)
        {
            UnityEngine.Vector2 pCross = UnityEngine.Vector2.zero;

            // Returns false when either segment has zero length or the segments are parallel,
            // since the denominator below would then be zero.
            if (Equals(Mathf.Abs(a2.y - a1.y) + Mathf.Abs(a2.x - a1.x) + Mathf.Abs(b2.y - b1.y) + Mathf.Abs(b2.x - b1.x), 0f))
            {
                return false;
            }

            if (Equals(Mathf.Abs(a2.y - a1.y) + Mathf.Abs(a2.x - a1.x), 0f))
            {
                return false;
            }

            if (Equals(Mathf.Abs(b2.y - b1.y) + Mathf.Abs(b2.x - b1.x), 0f))
            {
                return false;
            }

            if (Equals(Mathf.Abs((a2.y - a1.y) * (b1.x - b2.x) - (a2.x - a1.x) * (b1.y - b2.y)), 0f))
            {
                return false;
            }

            // Intersection of the two infinite lines; the y formula uses the same denominator with
            // its sign flipped.
            pCross.x = ((a2.x - a1.x) * (b1.x - b2.x) * (b1.y - a1.y) - b1.x * (a2.x - a1.x) * (b1.y - b2.y) + a1.x * (a2.y - a1.y) * (b1.x - b2.x)) / ((a2.y - a1.y) * (b1.x - b2.x) - (a2.x - a1.x) * (b1.y - b2.y));
            pCross.y = ((a2.y - a1.y) * (b1.y - b2.y) * (b1.x - a1.x) - b1.y * (a2.y - a1.y) * (b1.x - b2.x) + a1.y * (a2.x - a1.x) * (b1.y - b2.y)) / ((a2.x - a1.x) * (b1.y - b2.y) - (a2.y - a1.y) * (b1.x - b2.x));

            // The crossing must lie within both segments' x and y ranges, ends included.
            if ((pCross.x - a1.x) * (pCross.x - a2.x) <= 0f && (pCross.x - b1.x) * (pCross.x - b2.x) <= 0d && (pCross.y - a1.y) * (pCross.y - a2.y) <= 0f && (pCross.y - b1.y) * (pCross.y - b2.y) <= 0d)
            {
                // A crossing exactly at either end of segment a is not counted.
                if (Equals(a1.x, pCross.x) && Equals(a1.y, pCross.y) || Equals(a2.x, pCross.x) && Equals(a2.y, pCross.y))
                {
                    return false;
                }

                return true;// 点a在线段b上
            }

            return false;
        }

        private int Double2Int(double d)
        {
            // Nudges by 0.000005 away from zero before truncating, so 2.9999999 becomes 3 while
            // 2.5 still becomes 2.
            return (int)(d > 0 ? d + 0.000005 : d - 0.000005);
        }

        private bool Equals(float a, float b)
        {
            // float.Epsilon is the smallest positive float value, so this holds only when a - b is
            // exactly zero.
            return Mathf.Abs(a - b) < float.Epsilon;
        }
        #endregion
    }
}
