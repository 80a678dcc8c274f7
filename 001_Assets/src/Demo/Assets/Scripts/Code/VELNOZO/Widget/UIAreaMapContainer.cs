/*
 * Drives an area map widget that turns world X/Z positions into anchored positions on a rotated
 * map image, using the linear rate/offset mapping. For each registered map item it places a sign
 * icon, and each frame it moves and turns the player marker. While the player's nav path has nodes
 * left and the player is moving, it redraws evenly spaced route dots every 0.6 seconds. When a
 * teleport route has arrived through global events, the dots continue past the nav path along
 * precomputed NavMesh legs between teleport exits and the target. Clicks on the map are turned
 * back into world positions and handed to PlayerInput to start the walk.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LuaInterface;
using Framework;
using GameCore;
using ConfigData;
using AStarPathFinder;
using Common;
// 地图视图系统
namespace VELNOZO.UIMapSystem
{
    /// <summary>
    /// Handles pointer clicks itself through IPointerClickHandler, so the map must sit on a
    /// raycast-receiving UI object for OnPointerClick to fire.
    /// </summary>
    public class UIAreaMapContainer : VELNOZOWidgetBase, IPointerClickHandler
    {
        [NoToLuaAttribute]
        public bool Test = false;
        [NoToLuaAttribute]
        public bool isDebug = true;
        //收录所有需要绑定的图标。
        public List<Sprite> iconList = new List<Sprite>();

        private enum FindMode
        {
            NoFind = 0, //不寻路
            ClickFind = 1, //点击技能之后寻路
            ToggleFind = 2, //直接开始寻路
        }
        /*--------------下面是计算地图的-----------------start*/
        //地图的角度
        public float mapRot = 0;
        /// <summary>
        /// Added with mapRot to the player marker's Z rotation in Update, so the arrow can be
        /// aligned with the map art independently of the container rotation.
        /// </summary>
        public float rotOffset = 0;

        // 地图相关
        public Vector2 rate = Vector2.one;
        /// <summary>
        /// Together with rate this forms the mapping anchored = world * rate + offset, inverted by
        /// LocalPosToMapPos; rate components must be non-zero for the inverse to give finite
        /// values.
        /// </summary>
        public Vector2 offset = Vector2.zero;
        public Image mapImg;
        private int mapIconCallBackId;

        public Transform mapContainer;

        /// <summary>
        /// Parent of the pooled route dots; DrawPath reuses its children by index and only hides
        /// surplus ones, never destroys them.
        /// </summary>
        public Transform roadPointParent;
        public GameObject signPrefab;

        //寻路的路线节点 预设
        public GameObject RoadPointPrefab;
        public RectTransform myPlayerSign;
        /// <summary>
        /// flagSign, flyBtn_tran and NoMove_tran are counter-rotated by -mapRot in InitMapView so
        /// they stay upright while the container is rotated.
        /// </summary>
        public RectTransform flagSign;
        public RectTransform flyBtn_tran;
        public RectTransform NoMove_tran;
        public Text map_Name_Txt;
        public Text player_pos_Txt;
        public Text flyNum_Txt;
        //地图上的所有标记列表
        private List<UIAreaMapItem> staticItemList;

        //寻路路线节点间间隔
        public float roadPointLen = 5;

        //主角引用
        private GameLogic.PlayerAvatar myPlayer;

        /// <summary>
        /// Set only when a player exists at Awake; Update reads it through the myPlayer check.
        /// </summary>
        private Transform myPlayerTrans;

        //导航路线点 自动寻路主动立刻获取
        protected NavMeshPathEx m_NavMeshPathEx;

        //前端画的路线
        private float UpdateRoadPointTimer;

        //设置刷新画的路线 为了性能优化
        private float UpdateRoadPointTime = 0.6f;

        //设置是否启动寻路
        private bool isFindingPath;
        private FindMode findMode;
        /// <summary>
        /// Destination in world X/Z, kept so CalculateCurTransferList can append it as the last
        /// point after the teleports.
        /// </summary>
        private Vector2 _curTargetPos;

        //这些都是当前场景的传送点在配置表里面的ID
        private List<int> allTransferPointList;

        //这个是传送点的所有坐标（出口）和目标终点坐标   （注：前两个坐标为第一个出口和所在传送阵的坐标。）第二个出口和第二个传送阵以此类推
        private List<Vector3> curTransferPointList;
        // 这是传送阵列表里的终点坐标
        private int curTransferIndex;

        // 这个是索引的对应关系idnex是当前寻路到传送点的名次-1，即0的时候
        private List<int> transferIndexlist;

        // 传送点飞行状态
        public List<GameObject> transfer_ActiveList;

        /// <summary>
        /// Compared with LoadScene.sceneID in OnPointerClick so NavMesh snapping is only used when
        /// this map is the loaded scene.
        /// </summary>
        private int mapId;

        /// <summary>
        /// Abyss area signs, named by AreaId in InitSign so GodevilChange can find them by name.
        /// </summary>
        public List<GameObject> godevil_List;

        /// <summary>
        /// Reused every frame so the player marker update allocates no new vectors.
        /// </summary>
        private Vector3 tempPos;
        private Vector2 tempPos_1 = Vector2.zero;
        private Transform tempTrans;

        public Camera UICamera;

        /// <summary>
        /// Caches the player and its NavMeshPathEx once, then subscribes to the two teleport
        /// events; the same handlers are removed in OnDestroy so the dispatcher keeps no reference
        /// to a destroyed widget.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            staticItemList = new List<UIAreaMapItem>();

            myPlayer = GameState.PlayerAvatarControl.PlayerAvatar;
            // Without a player the marker is hidden and myPlayerTrans and m_NavMeshPathEx stay
            // unset.
            if (!GameState.PlayerAvatarControl.HasPlayer)
            {
                myPlayerSign.gameObject.SetActive(false);
            }
            else
            {
                myPlayerTrans = myPlayer.transform;
                myPlayerSign.gameObject.SetActive(true);
                m_NavMeshPathEx = myPlayer.NavMeshPathEx;
            }

            // GetTransferList receives the teleport chain for the current walk;
            // ArriveNextTransferPoint moves along it as each teleport is used.
            MsgDispatcher.AddEventListener((GlobalEventType)GlobalEvents.GetAllTransferPoint, GetTransferList);
            MsgDispatcher.AddEventListener((GlobalEventType)GlobalEvents.ArriveTransferPoint, ArriveNextTransferPoint);
        }

        void Start()
        {

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            MsgDispatcher.RemoveEventListener((GlobalEventType)GlobalEvents.GetAllTransferPoint, GetTransferList);
            MsgDispatcher.RemoveEventListener((GlobalEventType)GlobalEvents.ArriveTransferPoint, ArriveNextTransferPoint);
           
        }

        /// <summary>
        /// Per-frame work: optional live re-layout of signs, player marker position and heading,
        /// coordinate text, and the throttled route redraw.
        /// </summary>
        void Update()
        {
            // Test re-places every sign each frame so changes to rate or offset in the inspector
            // show immediately.
            if (Test)
            {
                for (int i = 0; i < staticItemList.Count; i++)
                {
                    CalculationSignPosition(staticItemList[i].SignRectTrans, staticItemList[i].MapPos);
                }
            }
            // 主角影子
            if (null != myPlayer)
            {
                tempPos = myPlayerTrans.position;
                // World Z becomes map Y, since the map is a top-down view of the X/Z plane.
                tempPos_1.x = tempPos.x;
                tempPos_1.y = tempPos.z;
                CalculationSignPosition(myPlayerSign, tempPos_1);

                // Yaw is negated because Unity yaw turns clockwise seen from above while a UI Z
                // rotation turns counter-clockwise; with yaw 90, rotOffset 0 and mapRot 0 the
                // marker gets Z = -90.
                myPlayerSign.rotation = Quaternion.Euler(0, 0, -myPlayerTrans.rotation.eulerAngles.y + rotOffset + mapRot);

                UpdatePlayerPosTxt();

                // The timer starts at 0, so the first redraw happens once Time.time reaches 0.6,
                // then again at least 0.6 s after each previous redraw.
                if (Time.time >= UpdateRoadPointTime + UpdateRoadPointTimer)
                {
                    UpdateRoadPointTimer = Time.time;
                    // The path is cleared only on the change from drawing to not drawing, tracked
                    // by isFindingPath, so idle frames do not touch the dot children.
                    if (m_NavMeshPathEx.HasNextNode() && myPlayer.IsMoving)
                    {
                        isFindingPath = true;
                        DrawPath();
                    }
                    else
                    {
                        if (isFindingPath)
                        {
                            isFindingPath = false;
                            ClearPath();
                        }

                    }
                }
            }

        }

        #region 逻辑函数

        /// <summary>
        /// Rotates the whole container by mapRot and gives the target markers -mapRot so they keep
        /// an upright screen orientation; signs get the same counter-rotation in InitSign.
        /// </summary>
        public void InitMapView(int mId, string mapName, string mapSourceName)
        {
            mapId = mId;
            SetMapImg(mapSourceName);
            if (map_Name_Txt)
            {
                map_Name_Txt.text = mapName;
            }
            Vector3 rot = transform.localEulerAngles;
            rot.z = mapRot;
            transform.localEulerAngles = rot;

            rot = flagSign.localEulerAngles;
            rot.z = -mapRot;
            flagSign.localEulerAngles = rot;

            rot = flyBtn_tran.localEulerAngles;
            rot.z = -mapRot;
            flyBtn_tran.localEulerAngles = rot;

            rot = NoMove_tran.localEulerAngles;
            rot.z = -mapRot;
            NoMove_tran.localEulerAngles = rot;
        }



        // 更新主角坐标显示
        [NoToLuaAttribute]
        void UpdatePlayerPosTxt()
        {
            // The int casts truncate toward zero, so a position of (-3.7, 12.9) displays as
            // (-3,12).
            if (player_pos_Txt)
            {
                player_pos_Txt.text = string.Format("({0},{1})", (int)myPlayerTrans.position.x, (int)myPlayerTrans.position.z);
            }
        }

        // 设置背景图
        [NoToLuaAttribute]
        public void SetMapImg(string n)
        {
            // A null name leaves the current image unchanged; loading goes through the inherited
            // spriteLoader.
            if (n == null)
            {
                return;
            }
            spriteLoader.LoadIconAsset(mapImg, n, false, true, true, true);
        }

        // 添加MapIcon的项
        public void AddMapItem(GameObject go)
        {
            // Items already in staticItemList are ignored, so adding the same object twice creates
            // no second sign.
            UIAreaMapItem item = go.GetComponent<UIAreaMapItem>();
                
            if (!staticItemList.Contains(item))
            {
                // 添加到列表
                staticItemList.Add(item);
                // Sign预设克隆
                InitSign(item);
            }
        }

        //显示一个特定ID的传送点
        public void ShowOneActiveTransfer(int transferId)
        {
            // Matches by GameObject name, which InitSign set to the TransferId string; every sign
            // with that name is shown.
            for (int i = 0; i < transfer_ActiveList.Count; i++)
            {
                if (transfer_ActiveList[i].name == transferId.ToString())
                {
                    transfer_ActiveList[i].SetActive(true);
                }
            }
        }

        //隐藏一个特定ID的传送点
        public void HideOneActiveTransfer(int transferId)
        {
            // Same name match as ShowOneActiveTransfer, hiding instead.
            for (int i = 0; i < transfer_ActiveList.Count; i++)
            {
                if (transfer_ActiveList[i].name == transferId.ToString())
                {
                    transfer_ActiveList[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Covers only teleport signs registered in InitSign, not other map items.
        /// </summary>
        public void ShowAllActiveTransfer()
        {
            for (int i = 0; i < transfer_ActiveList.Count; i++)
            {
                transfer_ActiveList[i].SetActive(true);
            }
        }

        public void HideAllActiveTransfer()
        {
            for (int i = 0; i < transfer_ActiveList.Count; i++)
            {
                transfer_ActiveList[i].SetActive(false);
            }
        }


        /// <summary>
        /// 基地攻防的地图提示随着颜色变化
        /// </summary>
        /// <param name="areaId"></param>
        /// <param name="colorId"></param>
        public void GodevilChange(int areaId, int colorId)
        {
            // Finds abyss signs by name and swaps the sprite: colorId 4 uses iconList[11], 2 uses
            // [12], 1 uses [13]; any other colorId leaves the sprite as it is.
            for (int i = 0; i < godevil_List.Count; i++)
            {
                if (godevil_List[i].name == areaId.ToString())
                {
                    switch (colorId)
                    {
                        case 4:
                            godevil_List[i].transform.GetComponent<Image>().sprite = iconList[11];
                            break;
                        case 2:
                            godevil_List[i].transform.GetComponent<Image>().sprite = iconList[12];
                            break;
                        case 1:
                            godevil_List[i].transform.GetComponent<Image>().sprite = iconList[13];
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        // 根据MapItem类型以及IconType类型加载不同的图片并设定坐标
        [NoToLuaAttribute]
        public void InitSign(UIAreaMapItem _item)
        {
            // Each sign is a new prefab instance under mapContainer; SetAsFirstSibling makes it
            // draw behind the siblings after it, such as the player and target markers.
            GameObject obj = Instantiate(signPrefab);
            Transform trans = obj.transform;
            trans.SetParent(mapContainer, false);
            trans.SetAsFirstSibling();
            trans.localScale = Vector3.one;

            Vector3 rot = trans.localEulerAngles;
            rot.z = -mapRot;
            trans.localEulerAngles = rot;

            Transform transTxt = trans.Find("Text");
            // Teleport signs start hidden and are registered so ShowOneActiveTransfer and
            // HideOneActiveTransfer can find them by id.
            if (_item.TransferType == (int)TransferType.Teleport)
            {
                trans.gameObject.name = _item.TransferId.ToString();
                trans.gameObject.SetActive(false);
                transfer_ActiveList.Add(trans.gameObject);
            }
            // SignTrans is set before InitView and later used by ShowOrHideSignByType to toggle
            // this sign.
            _item.SignTrans = trans;
            _item.InitView();

            // The sprite depends on ItemType; item types not listed here get no icon update from
            // this method.
            if (_item.ItemType == (int)MapItemType.MIT_NPC)
            {
                _item.UpdateIcon(GetNpcSignSprite(_item.TaskType, _item.IconType));
            }
            else if (_item.ItemType == (int)MapItemType.MIT_MONSTER)
            {
                _item.UpdateIcon(GetMonsterSignSprite(_item.IconType));

                // Monster labels show NameColor only when NameShow is set; otherwise the label is
                // hidden.
                if (_item.NameShow)
                {
                    transTxt.gameObject.SetActive(true);
                    transTxt.GetComponent<Text>().text = _item.NameColor;
                }
                else
                {
                    transTxt.gameObject.SetActive(false);
                }
            }
            else if (_item.ItemType == (int)MapItemType.MIT_TELEPORT)
            {
                _item.UpdateIcon(GetTransferSignSprite());
                transTxt.gameObject.SetActive(true);
                transTxt.GetComponent<Text>().text = _item.ItemName;
            }
            else if (_item.ItemType == (int)MapItemType.MIT_TREASURE)
            {
                _item.UpdateIcon(GetTreasureSignSprite());
                // Treasure items hide the item's own GameObject right after the icon is set.
                _item.gameObject.SetActive(false);
            }
            else if(_item.ItemType == (int)MapItemType.MIT_ABYSS)
            {
                _item.UpdateIcon(GetGodevilSignSprite());
                trans.gameObject.name = _item.AreaId.ToString();
                // One specific area name gets a 60x60 sign; every other abyss sign is 40x40.
                if (trans.gameObject.name == "1240007")
                {
                    trans.GetComponent<RectTransform>().sizeDelta = new Vector2(60, 60);
                }
                else
                {
                    trans.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 40);
                }
                godevil_List.Add(trans.gameObject);
                transTxt.gameObject.SetActive(true);
                transTxt.GetComponent<Text>().text = _item.ItemName;
            }

            // Placement happens last, after any renaming or resizing, using the item's world
            // position.
            CalculationSignPosition((RectTransform)trans, _item.MapPos);
        }

        // 根据类型更新map的显示
        public void ShowOrHideSignByType(int ty, bool b)
        {
            // Toggles the sign of every registered item whose ItemType equals ty, leaving the item
            // objects themselves untouched.
            for (int i = 0; i < staticItemList.Count; i++)
            {
                if (staticItemList[i].ItemType == ty)
                {
                    staticItemList[i].SignTrans.gameObject.SetActive(b);
                }
            }
        }

        // 设置Sign位置
        [NoToLuaAttribute]
        public void CalculationSignPosition(RectTransform targetRT, Vector2 _mapPos)
        {
            // Example: rate (2,2), offset (-100,-50) and world (30,40) give anchored (-40,30).
            Vector2 pos = new Vector2(_mapPos.x * rate.x + offset.x, _mapPos.y * rate.y + offset.y);
            targetRT.anchoredPosition = pos;
        }

        // 转换本地坐标
        [NoToLuaAttribute]
        public Vector2 LocalPosToMapPos(Vector2 _pos)
        {
            // Inverse of CalculationSignPosition: with the same rate and offset, (-40,30) maps
            // back to (30,40).
            Vector2 pos = new Vector2((_pos.x - offset.x) / rate.x, (_pos.y - offset.y) / rate.y);
            return pos;
        }
        /// <summary>
        /// Starts a walk from Lua with a world target: the old teleport chain is dropped so
        /// DrawPath stops extending past the nav path, and the fly button is placed by converting
        /// targetPos.
        /// </summary>
        public void LuaCall_WalkPath(Vector2 targetPos)
        {
            Debug.Log("开始寻路！！！！！！！！！");
            allTransferPointList = null;
            findMode = FindMode.ToggleFind;
            // 目标点图标
            CalculationSignPosition(flyBtn_tran, targetPos);
            _curTargetPos = targetPos;
            PlayerInput.OnClickAreaMap(targetPos);
        }

        /// <summary>
        /// mapPos is already a local point in the container from the click, so the markers take it
        /// directly without conversion; targetPos is the world destination.
        /// </summary>
        [NoToLuaAttribute]
        public void WalkPath(Vector2 mapPos, Vector2 targetPos)
        {
            allTransferPointList = null;
            findMode = FindMode.ClickFind;
            // 目标点图标
            flagSign.anchoredPosition = mapPos;
            flyBtn_tran.anchoredPosition = mapPos;
            NoMove_tran.anchoredPosition = mapPos;
            _curTargetPos = targetPos;
            PlayerInput.OnClickAreaMap(targetPos);
        }

        //画路径
        [NoToLuaAttribute]
        public void DrawPath()
        {
            //之前生成的有多少
            int childCount = roadPointParent.childCount;
            // Used as a loop bound only for the teleport legs further down.
            int pathCount = m_NavMeshPathEx.PathLength;
            Vector3 pos;
            // Starts from the player's flattened position so the first dot is measured from where
            // the player stands.
            Vector3 neighborPos = new Vector3(myPlayerTrans.position.x, 0, myPlayerTrans.position.z);
            int count = 0;

            int curIndex = m_NavMeshPathEx.CurIndex == 1 ? 1 : m_NavMeshPathEx.CurIndex;
            float lastLen = 0.0f;
            // Walks nav nodes from the current index until GetNode fails. Dots go every
            // roadPointLen of cumulative horizontal distance, and lastLen carries leftover
            // distance into the next segment. With length 5, a 12-unit segment gives dots at 5 and
            // 10 and leftover 2; a following 4-unit segment then gets a dot 3 units in, which is
            // 15 in total.
            for (int i = curIndex; m_NavMeshPathEx.GetNode(i, out pos); i++)
            {
                // Y is zeroed so spacing is measured on the ground plane only.
                pos = new Vector3(pos.x, 0, pos.z);
                Vector3 lastPos = neighborPos;
                float len = Vector3.Distance(lastPos, pos);
                if (lastLen > 0)
                {
                    if (len >= roadPointLen - lastLen)
                    {
                        lastPos = Vector3.Lerp(lastPos, pos, (roadPointLen - lastLen) / len);
                        ++count;
                        // count is a 1-based slot in the pooled children, so dots keep their order
                        // between redraws.
                        CalculationSignPosition(GetOrCreateRoadPathChild(count, childCount), new Vector2(lastPos.x, lastPos.z));
                        lastLen = 0;
                        len = Vector3.Distance(lastPos, pos);
                        if (len < roadPointLen) lastLen = len;
                    }
                    else
                    {
                        lastLen += len;
                    }
                }
                else if (len < roadPointLen)
                {
                    lastLen += len;
                }
                // Places any further whole steps in the same segment; once less than a step
                // remains, that remainder becomes lastLen.
                while (len >= roadPointLen)
                {
                    lastPos = Vector3.Lerp(lastPos, pos, roadPointLen / len);
                    ++count;
                    CalculationSignPosition(GetOrCreateRoadPathChild(count, childCount), new Vector2(lastPos.x, lastPos.z));
                    len = Vector3.Distance(lastPos, pos);
                    if (len < roadPointLen) lastLen = len;
                }
                neighborPos = pos;
            }

            // When a teleport chain is active, drawing continues from the last nav node through
            // curTransferPointList, starting at the offset stored for the current teleport, with
            // the same spacing and carried leftover so the dots stay even across the join.
            if (allTransferPointList != null && transferIndexlist != null && curTransferIndex < transferIndexlist.Count)
            {
                // 当前传送点下标
                int curT = transferIndexlist[curTransferIndex];
                pathCount = curTransferPointList.Count;
                for (int i = curT; i < pathCount; i++)
                {
                    pos = new Vector3(curTransferPointList[i].x, 0, curTransferPointList[i].z);
                    Vector3 lastPos = neighborPos;
                    float len = Vector3.Distance(lastPos, pos);
                    if (lastLen > 0)
                    {
                        if (len >= roadPointLen - lastLen)
                        {
                            lastPos = Vector3.Lerp(lastPos, pos, (roadPointLen - lastLen) / len);
                            ++count;
                            CalculationSignPosition(GetOrCreateRoadPathChild(count, childCount), new Vector2(lastPos.x, lastPos.z));

                            lastLen = 0;
                            len = Vector3.Distance(lastPos, pos);
                            if (len < roadPointLen) lastLen = len;
                        }
                        else
                        {
                            lastLen += len;
                        }
                    }
                    else if (len < roadPointLen)
                    {
                        lastLen += len;
                    }
                    while (len >= roadPointLen)
                    {
                        lastPos = Vector3.Lerp(lastPos, pos, roadPointLen / len);
                        ++count;
                        CalculationSignPosition(GetOrCreateRoadPathChild(count, childCount), new Vector2(lastPos.x, lastPos.z));

                        len = Vector3.Distance(lastPos, pos);
                        if (len < roadPointLen) lastLen = len;
                    }
                    neighborPos = pos;
                }
            }
            //清理
            if (childCount > 0)
            {
                // Children beyond this draw's count are hidden rather than destroyed, so a longer
                // route later can reuse them.
                for (int i = childCount; i > count; --i)
                {
                    roadPointParent.GetChild(i - 1).gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// idx is 1-based against the child count c taken before drawing began. Slots up to c reuse
        /// an existing child; higher slots instantiate and append. For example, with c = 3, slot 4
        /// becomes child index 3.
        /// </summary>
        private RectTransform GetOrCreateRoadPathChild(int idx, int c)
        {
            RectTransform trans;
            if (idx <= c)
            {
                trans = (RectTransform)roadPointParent.GetChild(idx - 1);
                trans.gameObject.SetActive(true);
            }
            else
            {
                GameObject obj = Instantiate(RoadPointPrefab);
                Transform tempTrans = obj.transform;
                tempTrans.SetParent(roadPointParent, false);
                tempTrans.localScale = Vector3.one;
                trans = (RectTransform)tempTrans;
            }

            return trans;
        }

        //清除路线 被隐藏
        public void ClearPath()
        {
            // Hides every dot but keeps them as children for reuse by the next DrawPath.
            int childCount = roadPointParent.childCount;
            if (childCount > 0)
            {
                for (int i = 0; i < childCount; ++i)
                {
                    roadPointParent.GetChild(i).gameObject.SetActive(false);
                }
            }
        }

        #endregion
        #region 触发器
        [NoToLuaAttribute]
        public void OnPointerClick(PointerEventData eventData)
        {
            // The click point is converted to a container-local point with the UI camera, then to
            // world X/Z.
            Vector2 localPoint;
            NavMeshHit hit;
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)mapContainer, eventData.position, VELNOZOManager.Instance.UICamera, out localPoint))
            {
                var mpos = LocalPosToMapPos(localPoint);
                // Points on the A* grid are walked to directly. Otherwise, if this map is the
                // loaded scene and NavMesh finds a point within 100 units of the terrain there,
                // the walk goes to that snapped point. In every other case the raw point is still
                // used.
                if (GridMap.Instance.GetAstarGridArea(new Vector3(mpos.x, 0, mpos.y)) >= 0)
                {
                    WalkPath(localPoint, mpos);
                }
                else if (NavMesh.SamplePosition(PhysicsUtil.GetTerrainPosition(new Vector3(mpos.x, 0, mpos.y)), out hit, 100, -1) && LoadScene.sceneID == mapId)
                {
                    Vector2 myMapPos = new Vector2(hit.position.x, hit.position.z);
                    WalkPath(localPoint, myMapPos);
                }
                else
                {
                    WalkPath(localPoint, mpos);
                }

            }
            else
            {
                // A click that cannot be mapped into the container leaves the walk unchanged and
                // only resets the mode.
                findMode = FindMode.NoFind;
            }
        }

        // 计算当前传送路线
        [NoToLuaAttribute]
        public void CalculateCurTransferList()
        {
            // Builds pairs of teleport entry (posx, posy) and exit (toPosx, toPosy) from config,
            // then appends the target. Each odd index is an exit, so a NavMesh path is computed
            // from each exit to the next point, and its corners are appended to
            // curTransferPointList. transferIndexlist records where each leg starts. With two
            // teleports and legs of 4 and 6 corners, the list holds 10 points and
            // transferIndexlist is [0,4].
            Dictionary<int, teleportconfig> data = ((RawDataDictionary<int, teleportconfig>)teleportconfig.CreateRawDataIntDictionary(null)).GetData();
				
            curTransferPointList = new List<Vector3>();
            List<Vector3> tempTransferPointList = new List<Vector3>();
         
				if(allTransferPointList!=null&&allTransferPointList.Count>0)
				{	
					for (int i = 0; i < allTransferPointList.Count; i++)
					{
                        teleportconfig config = null;
                        data.TryGetValue(allTransferPointList[i], out config);
                        // Ids missing from config add neither point of the pair, so exits stay on
                        // odd indices.
                        if (config!=null)
						{
							Vector3 p1=new Vector3(config.posx, 0, config.posy);
							tempTransferPointList.Add(p1);
                            Vector3 p2 = new Vector3(config.toPosx, 0, config.toPosy);
							tempTransferPointList.Add(p2);
						}
					}

                    tempTransferPointList.Add(new Vector3(_curTargetPos.x, 0, _curTargetPos.y));
                    
                    int currentLen=0;
                    int currentTransferIndex=0;
                    transferIndexlist = new List<int>();
                    
                    currentTransferIndex++;
                    transferIndexlist.Add(currentLen);
                    NavMeshPath navMeshPath=new NavMeshPath();
					
					for (int i = 0; i < tempTransferPointList.Count; i++)
					{	
						// A leg whose path cannot be computed adds no corners and no start offset.
						if(i%2==1 && i+1<tempTransferPointList.Count
						   && NavMesh.CalculatePath(PhysicsUtil.GetTerrainPosition(tempTransferPointList[i]),PhysicsUtil.GetTerrainPosition(tempTransferPointList[i+1]),-1,navMeshPath))
						{
							for (int k = 0; k < navMeshPath.corners.Length; k++)
							{
								curTransferPointList.Add(navMeshPath.corners[k]);
							}
							currentTransferIndex++;
							currentLen+=navMeshPath.corners.Length;
							// Caps the offsets at one per teleport, so the final leg to the target
							// adds corners but no entry.
							if(currentTransferIndex<=allTransferPointList.Count)
							transferIndexlist.Add(currentLen);
						}
					}
					
				}
        }

        //获取传送点
        [NoToLuaAttribute]
        public void GetTransferList(object[] message)
        {
            // Reset first so a null or invalid message leaves no old route points behind.
            curTransferPointList = new List<Vector3>();
            if (message == null)
            {
                curTransferIndex = 0;
                allTransferPointList = null;
                return;
            }

            // message[0] is the index of the teleport currently being headed to, and message[1] is
            // a Lua table of teleport config ids.
            curTransferIndex = Convert.ToInt32(message[0]);
            LuaTable lt = message[1] as LuaTable;
            object[] tempMsg = lt.ToArray();
            if (tempMsg == null)
            {
                curTransferIndex = 0;
                allTransferPointList = null;
                return;
            }
            Dictionary<int, teleportconfig> data = ((RawDataDictionary<int, teleportconfig>)teleportconfig.CreateRawDataIntDictionary(null)).GetData();
				allTransferPointList = new List<int>(message.Length-1);
				for (int i = 0; i < tempMsg.Length; ++i)
				{
					int x = Convert.ToInt32(tempMsg[i]);
					allTransferPointList.Add(x);
				}
            // An index already past the chain means no teleport is left, so the route is dropped
            // instead of computed.
            if (curTransferIndex >= allTransferPointList.Count)
            {
                allTransferPointList = null;
                return;
            }
            CalculateCurTransferList();
        }

        /// <summary>
        /// 到达下一个传送点/或者传送完毕返回0
        /// </summary>
        /// <param name='message'>当前传送点索引</param>
        [NoToLuaAttribute]
        public void ArriveNextTransferPoint(object[] message)
        {
            if (allTransferPointList == null)
            {
                return;
            }
			// Only the index changes; DrawPath then reads transferIndexlist at this index, so the
			// legs computed earlier stay in use.
			curTransferIndex = Convert.ToInt32(message[0]);
            // At or past the end the chain is dropped, and DrawPath falls back to the nav path
            // alone.
            if (curTransferIndex >= allTransferPointList.Count)
            {
                allTransferPointList = null;
                return;
            }
        }
        #endregion

        #region 资源以及数值

        /// <summary>
        /// IconType 0 uses iconList[0]; any other value uses iconList[1].
        /// </summary>
        [NoToLuaAttribute]
        public Sprite GetMonsterSignSprite(int ty)
        {
            if (ty == 0)
            {
                return iconList[0];
            }
            else
            {
                return iconList[1];
            }
        }

        /// <summary>
        /// For ty 3, 2 and 1, state 1 or 2 and state 0 pick different sprites per ty (7/6, 3/2,
        /// 5/4). Any other state or ty falls back to iconList[8].
        /// </summary>
        [NoToLuaAttribute]
        public Sprite GetNpcSignSprite(int ty, int _state)
        {
            // 任务NPC
            if (ty == 3)
            {
                if (_state == 2 || _state == 1)
                {
                    return iconList[7];
                }
                else if (_state == 0)
                {
                    return iconList[6];
                }
                return iconList[8];
            }
            // 支线NPC
            if (ty == 2)
            {
                if (_state == 2 || _state == 1)
                {
                    return iconList[3];
                }
                else if (_state == 0)
                {
                    return iconList[2];
                }
                return iconList[8];
            }
            // 主线NPC
            if (ty == 1)
            {
                if (_state == 2 || _state == 1)
                {
                    return iconList[5];
                }
                else if (_state == 0)
                {
                    return iconList[4];
                }
                return iconList[8];
            }
            return iconList[8];
        }


        /// <summary>
        /// Between them, these getters and GodevilChange index up to 13, so iconList needs at least
        /// 14 sprites.
        /// </summary>
        [NoToLuaAttribute]
        public Sprite GetTransferSignSprite()
        {
            return iconList[9];
        }

        //宝藏图标
        [NoToLuaAttribute]
        public Sprite GetTreasureSignSprite()
        {
            return iconList[10];
        }

        //炎魔图标
        [NoToLuaAttribute]
        public Sprite GetGodevilSignSprite()
        {
            return iconList[11];
        }

        #endregion

    }

    /*-------------------下面是计算地图的-----------------end */

}
