/*
 * Wraps the AStar grid with world-space conversions. A world x or z divided by gridUnit and
 * truncated gives a cell index, and a cell centre is (index + 0.5) * gridUnit. Grid bytes are
 * parsed into node info and handed to AStar, and that same step sets gridUnit and the map size.
 * Ground height comes either from bilinear interpolation of the four surrounding cell heights or
 * from downward physics raycasts. Area, event and edge queries convert the position and then pass
 * straight through to AStar. Instance creates one shared GridMap on first use.
 */
using UnityEngine;
using AStarPathFinder;
using ConfigData;
using GameLogic;

namespace AStarPathFinder
{
    /// <summary>
    /// 自定义寻路g格子数据
    /// </summary>
    public class GridMap
    {

        /// <summary>
        /// 静态成员：寻路格子长宽
        /// </summary>
        public static float GRIDUNIT = 1;
        /// <summary>
        /// Computed once from GRIDUNIT when the type initialises, so later changes to GRIDUNIT do
        /// not update it.
        /// </summary>
        public static float HALFGRIDUNIT = GRIDUNIT/2;
        public static float kMoveEpsilon = 0.1f;


        public const int CENTERMETER = 100;

        //真正参与寻路的网格
        public AStar _aStar = null;

        /// <summary>
        /// 寻路格子坐标最大长宽
        /// </summary>
        public int GridMapWidth = 0;
        public int GridMapHeight = 0;
        public LayerMask NavMeshLayerMask;
        private int nNavMeshLayerID;
        public float EndTileX = 0;
        public float EndTileY = 0;
        public ObstacleTrigger DefaultObstacle;            // 静态障碍物
        public const float RayCastHeight = 65535;
        public const float RayCastDistance = 131070;
        public const float RayCastMinDistance = 10;
        public const float RayCastMinHeight = 5;
        /// <summary>
        /// A scratch buffer for the four corner heights, shared by every call and every instance of
        /// DetectGround.
        /// </summary>
        private static readonly float[] s_heightArray = new float[4];

        public bool UsingHeightMap = true;

        public GridMap()
        {
            _aStar = new AStar();
        }


        /// <summary>
        /// Starts as GRIDUNIT and is replaced by the file's unitLength when a grid is loaded.
        /// </summary>
        public float gridUnit = GRIDUNIT;

        public void initAStar(byte[] gridData)
        {
            // Null data leaves the current grid unchanged.
            if (gridData != null)
            {
                ASNodeInfoList nodeInfoList = new ASNodeInfoList();
                RawFile file = new RawFile();
                file.ReadFromBytes(gridData);
                nodeInfoList.Read(file);
                initASNodeInfoList(nodeInfoList);
            }
        }


        //读取文件更新配置的工厂函数
        public void initASNodeInfoList(ASNodeInfoList nodeInfoList)
        {
            gridUnit = nodeInfoList.unitLength;
            GridMapWidth = nodeInfoList.numCol;
            GridMapHeight = nodeInfoList.numRow;
            _aStar.initGrid(nodeInfoList);
        }
        static GridMap _instance;
        public static GridMap Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GridMap();
                }
                return _instance;
            }
        }

        public void SetNavLayerMask(LayerMask mask)
        {
            NavMeshLayerMask = mask;
            // Physics.Raycast in DetectGroundRaycastHit receives this raw mask value.
            nNavMeshLayerID = mask.value;
        }



        /// <summary>
        /// 用来确定纯地面或坡面高度
        /// </summary>
        /// 
        public bool DetectGroundRaycastHit(float x ,float z, out RaycastHit hit)
        {
            //先找位置上是否有这个点
            float fy = 0.0f;
            // Floored x and z serve directly as cell indices. When the cell height is known, the
            // ray starts 5 above it and reaches 10 down. Otherwise it starts at 65535 and covers
            // 131070, down to -65535.
            if(_aStar.GetNodeHeight(Mathf.FloorToInt(x), Mathf.FloorToInt(z), out fy))
            {
                bool isHit = Physics.Raycast(new Vector3(x, fy + RayCastMinHeight, z), Vector3.down, out hit, RayCastMinDistance, this.nNavMeshLayerID);
                if(isHit)
                {
                    return true;
                }
                return false;
            }
            bool isHitEx = Physics.Raycast(new Vector3(x, RayCastHeight, z), Vector3.down, out hit, RayCastDistance, this.nNavMeshLayerID);
            if(isHitEx)
            {
                return true;
            }
            return false;
        }



        /// <summary>
        /// Gives a bilinear height from cells (col,row), (col+1,row), (col,row+1) and
        /// (col+1,row+1), weighted by the fractions of x and z inside the cell. Floored coordinates
        /// are used as indices without dividing by gridUnit.
        /// </summary>
        public bool DetectGround(float x, float z, ref float y)
        {
            int col = Mathf.FloorToInt(x);
            int row = Mathf.FloorToInt(z);
            float fx = x - col;
            float fz = z - row;

            // iLeft remembers a present corner in row `row` and iRight one in row+1; in each row,
            // the later corner found wins.
            int cnt = 0;
            int iLeft = -1;
            int iRight = -1;

            bool b_l1 = _aStar.GetNodeHeight(col, row, out s_heightArray[0]);
            if (b_l1)
            {
                cnt++;
                iLeft = 0;
            }
            bool b_r1 = _aStar.GetNodeHeight(col+1, row, out s_heightArray[1]);
            if (b_r1)
            {
                cnt++;
                iLeft = 1;
            }
            bool b_l2 = _aStar.GetNodeHeight(col, row+1, out s_heightArray[2]);
            if (b_l2)
            {
                cnt++;
                iRight = 2;
            }
            bool b_r2 = _aStar.GetNodeHeight(col+1, row+1, out s_heightArray[3]);
            if (b_r2)
            {
                cnt++;
                iRight = 3;
            }

            // If no surrounding cell has a height, y is left untouched and the method returns
            // false.
            if (cnt == 0)
                return false;

            // A missing corner copies a present corner from its own row, or from the other row
            // when its own has none. For x=3.25, z=7.5 with heights 2, 4, 6 and (4,8) missing:
            // (4,8) takes 6, m1 = lerp(2,4,0.25) = 2.5, m2 = 6, so y = lerp(2.5,6,0.5) = 4.25.
            if (cnt < 4)
            {
                if (iLeft == -1)
                    iLeft = iRight;
                else if (iRight == -1)
                    iRight = iLeft;

                s_heightArray[0] = b_l1 ? s_heightArray[0] : s_heightArray[iLeft];
                s_heightArray[1] = b_r1 ? s_heightArray[1] : s_heightArray[iLeft];
                s_heightArray[2] = b_l2 ? s_heightArray[2] : s_heightArray[iRight];
                s_heightArray[3] = b_r2 ? s_heightArray[3] : s_heightArray[iRight];
            }



            float m1 = Mathf.Lerp(s_heightArray[0],s_heightArray[1],fx);
            float m2 = Mathf.Lerp(s_heightArray[2],s_heightArray[3],fx);
            y = Mathf.Lerp(m1,m2,fz);
            return true;
        }

        public void SetAstarGridArea(Vector3 position, int _areaID)
        {
            int col, row;
            this.transVector3ToIndex(position, out col, out row);
            this._aStar.SetNodeArea(col, row, _areaID);
        }

        public void SetAstarGridArea(int col, int row, int _areaID)
        {
            this._aStar.SetNodeArea(col, row, _areaID);
        }

        public int GetAstarGridArea(Vector3 position)
        {
            int col, row;
            this.transVector3ToIndex(position, out col, out row);
            return this._aStar.GetNodeArea(col, row);
        }

        public int GetAStarGridArea(int x, int z)
        {
            return this._aStar.GetNodeArea(x, z);
        }

        public int GetAstarGridArea(int col, int row)
        {
            return this._aStar.GetNodeArea(col, row);
        }

        public bool CheckSameArea(Vector3 startPosition, Vector3 endPosition)
        {
            int col, row, col2, row2;
            this.transVector3ToIndex(startPosition, out col, out row);
            this.transVector3ToIndex(endPosition, out col2, out row2);
           return this._aStar.CheckSameArea(col, row, col2, row2);
        }

        public void SetAstarGridEvent(Vector3 position, int _eventID)
        {
            int col, row;
            this.transVector3ToIndex(position, out col, out row);
            this._aStar.SetNodeEvent(col, row, _eventID);
        }

        public void FindAvailableGird( Vector3 src, Vector3 target)
        {

        }

        public int GetAstarGridEvent(Vector3 position)
        {
            int col, row;
            this.transVector3ToIndex(position, out col, out row);
            return this._aStar.GetNodeEvent(col, row);
        }

        public int GetAstarGridEventByType(Vector3 position, int ty)
        {
            int col, row;
            this.transVector3ToIndex(position, out col, out row);
            return this._aStar.GetNodeEventByType(col, row, ty);
        }

        public void SetAstarGridEvent(int col, int row, int _eventID)
        {
            this._aStar.SetNodeEvent(col, row, _eventID);
        }

        public bool IsEdgeWithBound(Vector3 position)
        {
            int col, row;
            this.transVector3ToIndex(position, out col, out row);
            return this._aStar.isEdgeWithBound(col, row);
        }

        /// <summary>
        /// Snaps x and z to the centre of their cell and keeps y. With gridUnit 1, x = 3.7 becomes
        /// 3.5.
        /// </summary>
        public void CorrectPositionToGrid(ref Vector3 position)
        {
            int col, row;
            this.transVector3ToIndex(position,out col,out row);
            position.x = (col + 0.5f) * gridUnit;
            position.z = (row + 0.5f) * gridUnit;
        }


        public void InitObstacle(ObstacleTrigger userObstacle)
        {
            DefaultObstacle = userObstacle;
            _aStar.UserObstacle = userObstacle;
        }
        /// <summary>
        /// Indexed [z, x] with no bounds check. The flag blocks movement only while AStar has a
        /// UserObstacle.
        /// </summary>
        public void WriteObstacleLayer(int x, int z, byte flag)
        {
            this._aStar._ObstacleLayer[z, x] = flag;
        }


        /// <summary>
        /// The int cast truncates toward zero. With gridUnit 0.5, x = 3.7 gives 7, and x = -0.3
        /// gives 0, the same cell as 0.3.
        /// </summary>
        public void transVector3ToIndex(Vector3 position, out int indexX, out int indexZ)
        {
            indexX = (int)(position.x / gridUnit);
            indexZ = (int)(position.z / gridUnit);
        }

        /// <summary>
        /// Returns the cell's corner rather than its centre, with y taken from DetectGround. y
        /// stays 0 if no height is found.
        /// </summary>
        public Vector3 transIndexToVector(int x, int z)
        {
            Vector3 afterTransVector;
            afterTransVector = new Vector3();
            afterTransVector.x = x * gridUnit;
            afterTransVector.z = z * gridUnit;
            DetectGround(afterTransVector.x, afterTransVector.z, ref afterTransVector.y);
            return afterTransVector;
        }
        /// <summary>
        /// Like CorrectPositionToGrid, but it also fills y from DetectGround, leaving 0 when no
        /// height is found.
        /// </summary>
        public Vector3 AlignPosition(Vector3 position)
        {
            int row = (int)(position.x / gridUnit);
            int col = (int)(position.z / gridUnit);
            float x = (row + 0.5f) * gridUnit;
            float z = (col + 0.5f) * gridUnit;
            float y = 0;
            DetectGround(x, z, ref y);
            return new Vector3(x, y, z);
        }

        public void transFloat(float input, out int indexX)
        {
            indexX = (int)(input/gridUnit);
        }

        public void transVector3ToIndexV2(Vector2 position, out int indexX, out int indexZ)
        {
            indexX = (int)(position.x / gridUnit);
            indexZ = (int)(position.y / gridUnit);
        }

        public static float Vec2Len(float x0, float y0, float x1, float y1)
        {
            float rX = x0 - x1;
            float rY = y0 - y1;
            return Mathf.Sqrt(rX * rX + rY * rY);
        }



        /// <summary>
        /// A row-major flat index: with width 100, (5, 2) gives 205, and FromIndex turns 205 back
        /// into 5 and 2. Coordinates are truncated here, not divided by gridUnit.
        /// </summary>
        public int GetIndex(float x, float y)
        {
            return GridMapWidth * (int)y + (int)x;
        }

        public void FromIndex(int index, out int x, out int y)
        {
            x = index % GridMapWidth;
            y = index / GridMapWidth;
        }



        /// <summary>
        /// Snaps dst to its cell centre only when src lies on an in-bound edge cell.
        /// </summary>
        public void FixTargetPosition(Vector3 src, ref Vector3 dst)
        {
            if (IsEdgeWithBound(src))
            {
                CorrectPositionToGrid(ref dst);
            }
        }

        public bool GetNodeHeight(int x, int z, out float y)
        {
            return _aStar.GetNodeHeight(x,z,out y);
        }
    }

	/// <summary>
	/// 格子属性类
	/// </summary>
	public class ASNodeInfo
	{
		public int x;
		public int z;
		public int prop;
		public int areaID;
		public int eventID;
		public float y;

		public ASNodeInfo()
		{
		}

		public ASNodeInfo(int _x, float _y, int _z, int _prop, int _areaID, int _eventID)
		{
			x = _x;
			y = _y;
			z = _z;
			prop = _prop;
			areaID = _areaID;
			eventID = _eventID;
		}

        /// <summary>
        /// Flags combined with bitwise OR in a node's prop, which AStar tests with &amp;.
        /// </summary>
        public enum TileProp
        {
            None = 0,
            Edge = 1,                       // 是边界
            ClientCannotMove = 2,           // 服务器认为可以走的节点,客户端无法达到
        }
	}

	public class PropList
	{
		public int x;
		public int z;
	}
}
