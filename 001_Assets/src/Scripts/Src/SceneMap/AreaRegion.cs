/*
 * Stores a width-by-height grid of region indices in a flat row-major array. The array is either
 * empty or copied from saved scene data, and lookups outside the grid return -1. Fill stamps an
 * index onto each cell of a polygon's bounding box that IsPointInPolygon accepts. That test
 * combines exact checks for vertices and axis-aligned edges, a crossing test against the cell's
 * diagonals through GetIntersection, and ray-crossing parity.
 */
using UnityEngine;
using System;

namespace SceneMap
{
	/// <summary>
	/// 区域分块
	/// </summary>
	public class AreaRegion
	{
		/// <summary>
		/// Cell (x, y) lives at mWidth*y + x. The size-only constructor leaves every entry 0.
		/// </summary>
		private int[] mRegionIdxs;
		private int mWidth;
		private int mHeight;

		public AreaRegion(int width, int height)
		{
			mWidth = width;
			mHeight = height;
			mRegionIdxs = new int[mWidth * mHeight];
		}

		public AreaRegion(SceneEditor.SEAreaRegionData data)
		{
			mWidth = data.sceneWidth;
			mHeight = data.sceneHeight;
			mRegionIdxs = new int[mWidth * mHeight];

			// Copies the source array's full byte count, so the source may hold at most
			// width*height entries.
			Buffer.BlockCopy(data.regionIdxs, 0, mRegionIdxs, 0, data.regionIdxs.Length * sizeof(int));
		}

		public int GetRegionIdx(int x, int y)
		{
			if (x < 0 || y < 0 || x >= mWidth || y >= mHeight)
			{
				return -1;
			}

			return mRegionIdxs[mWidth * y + x];
		}

		public bool Fill(Vector2[] points, int idx)
		{
			if (points.Length < 3)
			{
				return false;
			}

			int count = points.Length;
			// The min bounds use -1 to mean unset, and the max bounds start at 0, so negative
			// coordinates never raise them. Values are truncated to int, and the loop visits
			// points[0] twice.
			int maxy = 0, miny = -1, maxx = 0, minx = -1;

			//寻找最大最小值
			for (int i = 0; i <= count; i++)//--闭合
			{
				Vector2 p = points[i % count];
				if (p.y > maxy)
				{
					maxy = (int)p.y;
				}

				if (miny == -1 || p.y < miny)
				{
					miny = (int)p.y;
				}

				if (p.x > maxx)
				{
					maxx = (int)p.x;
				}

				if (minx == -1 || p.x < minx)
				{
					minx = (int)p.x;
				}
			}

			// Clamps the box to the grid. The loops below exclude maxx and maxy, so a polygon
			// spanning x 2.0 to 5.0 tests columns 2, 3 and 4.
			minx = Mathf.Max(0, minx);
			miny = Mathf.Max(0, miny);
			maxx = Mathf.Min(mWidth, maxx);
			maxy = Mathf.Min(mHeight, maxy);

			for (int x = minx; x < maxx; x++)
			{
				for (int y = miny; y < maxy; y++)
				{
					Vector2 pt = new Vector2(x, y);
					// Each cell is tested by its integer corner (x, y), with the default size 1.
					if (IsPointInPolygon(points, pt))
					{
						mRegionIdxs[mWidth * y + x] = idx;
					}
				}
			}

			return true;
		}


		/// <summary>
		/// 射线正方向相交数
		/// </summary>
		/// <param name="points">闭合多边形</param>
		/// <param name="tp">点</param>
		/// <param name="size">点的大小</param>
		public bool IsPointInPolygon(Vector2[] points, Vector2 tp, int size = 1)
		{
			if (points.Length < 3)
			{
				return false;
			}
			int count = points.Length;
			int intersectionNum = 0;
			Vector2 curPt = points[0];
			for (int i = 1; i <= count; i++)
			{
				//--从0开始添加实际上是从1开始
				Vector2 nextPt = points[i % count];

				if (curPt.x == tp.x && curPt.y == tp.y)
				{
					return true;
				}

				//--点在水平线段上
				if (tp.x <= Mathf.Max(curPt.x, nextPt.x) && tp.x >= Mathf.Min(curPt.x, nextPt.x)
					&& (curPt.y == nextPt.y) && tp.y == curPt.y)
				{
					return true;
				}

				//--点在垂直线段上
				if (tp.y <= Mathf.Max(curPt.y, nextPt.y) && tp.y >= Mathf.Min(curPt.y, nextPt.y)
					&& (curPt.x == nextPt.x) && tp.x == curPt.x)
				{
					return true;
				}

				// p1-p2 and p3-p4 are the two diagonals of the size-by-size square whose corner is
				// tp. p5-p6 is the current edge shifted by half a size, so vertex coordinates act
				// as cell centres; an edge that cuts the square crosses one of the diagonals.
				Vector2 p1 = new Vector2(tp.x, tp.y);
				Vector2 p2 = new Vector2(tp.x + size, tp.y + size);
				Vector2 p3 = new Vector2(tp.x + size, tp.y);
				Vector2 p4 = new Vector2(tp.x, tp.y + size);
				Vector2 p5 = new Vector2(curPt.x + 0.5f * size, curPt.y + 0.5f * size);
				Vector2 p6 = new Vector2(nextPt.x + 0.5f * size, nextPt.y + 0.5f * size);
				//--点与多边形的线段相交
				if (GetIntersection(p1, p2, p5, p6) || GetIntersection(p3, p4, p5, p6))
				{
					return true;
				}

				//==不在边的上下两边
				if (tp.y > Mathf.Min(curPt.y, nextPt.y) && tp.y <= Mathf.Max(curPt.y, nextPt.y) && tp.x <= Mathf.Max(curPt.x, nextPt.x) && curPt.y != nextPt.y)
				{
					// Computes the x where the edge meets the line y = tp.y. For example, edge
					// (0,0)-(4,8) with tp.y 2 gives xinters 1.
					double xinters = (tp.y - curPt.y) * (nextPt.x - curPt.x) / (nextPt.y - curPt.y) + curPt.x;
					if (curPt.x == nextPt.x || tp.x <= double2int(xinters))
					{
						intersectionNum++;
					}
				}
				curPt = nextPt;
			}

			// An odd number of crossings means the point is inside.
			return intersectionNum % 2 == 0 ? false : true;
		}

		/// <summary>
		/// 判断两条线是否相交
		/// </summary>
		private bool GetIntersection(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2)
		{
			// Returns false when either segment has zero length or the segments are parallel,
			// since the denominator below would be zero.
			Vector2 vInter = Vector2.zero;

			//开始去判断是否重合
			//double 转float 精度问题
			if (fequals(Mathf.Abs(a2.y - a1.y) + Mathf.Abs(a2.x - a1.x) + Mathf.Abs(b2.y - b1.y) + Mathf.Abs(b2.x - b1.x), 0))
			{
				return false;
			}
			else if (fequals(Mathf.Abs(a2.y - a1.y) + Mathf.Abs(a2.x - a1.x), 0))
			{
				return false;
			}
			else if (fequals(Mathf.Abs(b2.y - b1.y) + Mathf.Abs(b2.x - b1.x), 0))
			{
				return false;
			}
			else if (fequals(Mathf.Abs((a2.y - a1.y) * (b1.x - b2.x) - (a2.x - a1.x) * (b1.y - b2.y)), 0))//--防止0作除数
			{
				return false;
			}

			// Intersects the two infinite lines. The denominator in the y expression is the x one
			// negated, matching its reordered numerator.
			vInter.x = ((a2.x - a1.x) * (b1.x - b2.x) * (b1.y - a1.y) - b1.x * (a2.x - a1.x) * (b1.y - b2.y) + a1.x * (a2.y - a1.y) * (b1.x - b2.x)) / ((a2.y - a1.y) * (b1.x - b2.x) - (a2.x - a1.x) * (b1.y - b2.y));
			vInter.y = ((a2.y - a1.y) * (b1.y - b2.y) * (b1.x - a1.x) - b1.y * (a2.y - a1.y) * (b1.x - b2.x) + a1.y * (a2.x - a1.x) * (b1.y - b2.y)) / ((a2.x - a1.x) * (b1.y - b2.y) - (a2.y - a1.y) * (b1.x - b2.x));

			//判断交点是否在线段内
			if ((vInter.x - a1.x) * (vInter.x - a2.x) <= 0 && (vInter.x - b1.x) * (vInter.x - b2.x) <= 0 && (vInter.y - a1.y) * (vInter.y - a2.y) <= 0 && (vInter.y - b1.y) * (vInter.y - b2.y) <= 0)
			{
				//--重合点的情况
				if ((fequals(a1.x, vInter.x) && fequals(a1.y, vInter.y)) || fequals(a2.x, vInter.x) && fequals(a2.y, vInter.y))
				{
					// A crossing exactly at either end of segment a does not count.
					return false;
				}
				return true;
			}

			return false;
		}


		private bool fequals(float a, float b)
		{
			// float.Epsilon is the smallest positive float, so this holds only for equal values or
			// a subnormal difference.
			return (Mathf.Abs(a - b) < float.Epsilon);
		}

		private int double2int(double d)
		{
			// Nudges d by 0.000005 away from zero, then truncates toward zero. So 2.999999 becomes
			// 3, while 2.5 becomes 2.
			return (int)(d > 0 ? (d + 0.000005) : (d - 0.000005));
		}
	}
}
