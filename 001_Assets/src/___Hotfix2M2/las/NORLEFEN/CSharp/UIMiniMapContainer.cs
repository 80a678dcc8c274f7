/*
 * Shows a minimap widget. It places icons on a map image by turning world X/Z positions into
 * anchored UI positions with `pos * rate + offset`, and back again for clicks. Lua fills the map
 * settings through SetMapData and the icons through SetSignData; SetMapData should run first,
 * because icons are placed with the `rate` and `offset` current when they are created. Each frame,
 * Update moves and turns the player marker. Every 0.6 s it redraws a dotted route from the
 * player's nav path, followed by the walking legs between teleports. A click starts a walk through
 * PlayerInput. Two global messages keep the teleport route state (`allTransferPointList`,
 * `transferIndexlist`, `curTransferPointList`, `curTransferIndex`) current.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine.EventSystems;
using ConfigData;
using Framework;
using GameState;
using Debugger;
using AStarPathFinder;
using UnityEngine.AI;
using Common;


namespace VELNOZO.UIMapSystem{


	/// <summary>
	/// One icon on the map. It holds the type and state that pick the sprite, the position it is
	/// placed from, and the RectTransform created for it.
	/// </summary>
	public class UIMiniMapSignData{
		public int mType=0;
		public int mState=0;
		/// <summary>
		/// Horizontal world coordinates, placed with CalculationSignPosition. Callers of AddMapItem
		/// must put the world Z value in the y component.
		/// </summary>
		public Vector2 mPos=Vector2.zero;
		/// <summary>
		/// Set by InitSign. It stays null until InitSign has run on this entry.
		/// </summary>
		public RectTransform mRTrans;
	}

		
	/// <summary>
	/// The Lua-facing methods are the ones without NoToLuaAttribute: ShowOrHideSignByType,
	/// LuaCall_WalkPath and ClearPath. The message handlers are registered in Awake and removed in
	/// OnDestroy.
	/// </summary>
	public class UIMiniMapContainer : VELNOZOWidgetBase, IPointerClickHandler
	{
		
		/// <summary>
		/// Only gates the red log lines written by ShowLog.
		/// </summary>
		[NoToLuaAttribute]
		public bool isDebug = true;
		
		/// <summary>
		/// When true, Update repositions every static icon each frame, so edits to `rate` or
		/// `offset` show at once.
		/// </summary>
		[NoToLuaAttribute]
		public bool Test = false;
		
		/// <summary>
		/// Both components must be nonzero: LocalPosToMapPos divides by them.
		/// </summary>
		[NoToLuaAttribute]
		public Vector2 rate = Vector2.one;		// 缩放比
		
		[NoToLuaAttribute]
		public Vector2 offset = Vector2.zero;	// 偏移
		
		/// <summary>
		/// Z rotation in degrees applied to the whole widget. Icons and the flag are turned by the
		/// negative amount so they stay upright.
		/// </summary>
		[NoToLuaAttribute]
		public float mapRot = 0f;
		
		/// <summary>
		/// Added to the player marker's rotation to line the arrow sprite up with the map.
		/// </summary>
		[NoToLuaAttribute]
		public float rotOffset = 0f;
		
		[NoToLuaAttribute]
		public Image mapImg;
		private int mapIconCallBackId = 0;
		
		[NoToLuaAttribute]
		public Transform mapContainer;
		
		[NoToLuaAttribute]
		public Transform roadPointParent;
		
		/// <summary>
		/// The instantiated copy must have a RectTransform, because InitSign casts to it. It should
		/// also carry an Image, which InitSign reads when a sprite is found.
		/// </summary>
		[NoToLuaAttribute]
		public GameObject signPrefab;
		
		[NoToLuaAttribute]
		public GameObject RoadPointPrefab;
		
		[NoToLuaAttribute]
		public RectTransform myPlayerSign;
		
		[NoToLuaAttribute]
		public RectTransform flagSign;
		
		/// <summary>
		/// Every icon added through AddMapItem, kept so that Update and ShowOrHideSignByType can
		/// reach them.
		/// </summary>
		private List<UIMiniMapSignData> staticItemList;

		private GameLogic.PlayerAvatar myPlayer;
		private Transform myPlayerTrans;
		/// <summary>
		/// The player's path, read by Update and DrawPath. It is only assigned when a player exists
		/// in Awake.
		/// </summary>
		protected AStarPathFinder.NavMeshPathEx m_NavMeshPathEx;

		private float UpdateRoadPointTime = 0.6f;						/// 定时刷新路径的时间
		/// <summary>
		/// Holds the Time.time of the last path refresh.
		/// </summary>
		private float UpdateRoadPointTimer = 0f;
		private Vector2 tempPos_1 = Vector2.zero;
		private Vector3 tempPos;
		private Transform tempTrans;
		
		[NoToLuaAttribute]
		public float roadPointLen = 5f;	/// 点的间距
		
		/// <summary>
		/// Makes sure ClearPath runs only once each time the player stops following a path.
		/// </summary>
		private bool isFindingPath = false;		/// 是否进行着路线查找
		
		/// <summary>
		/// Must hold at least 11 sprites, since the Get*SignSprite methods index up to 10.
		/// </summary>
		[NoToLuaAttribute]
		public List<Sprite> iconList = new List<Sprite>();
		
		/// <summary>
		/// Teleport ids in route order, taken from the MINIMAP_GET_TRANSFER_LIST message. Null
		/// means no teleport legs are drawn.
		/// </summary>
		private List<int> allTransferPointList;
		/// <summary>
		/// Nav corners of every walking leg after each teleport, joined end to end.
		/// </summary>
		private List<Vector3> curTransferPointList;
		/// <summary>
		/// How many teleports of the route have been passed. It selects the leg in
		/// `transferIndexlist` where drawing resumes.
		/// </summary>
		private int curTransferIndex;
		/// <summary>
		/// Entry k is the index in `curTransferPointList` where the legs after teleport k begin.
		/// </summary>
		private List<int> transferIndexlist;
		/// <summary>
		/// Only ClickFind lets Update show the destination flag while a path is being followed.
		/// </summary>
		private FindMode findMode = FindMode.NoFind;
		private enum FindMode
		{
			NoFind=0,
			ClickFind,
			ToggleFind
		}


		/// <summary>
		/// Destination in world X/Z. It is also appended as the last point of the teleport route.
		/// </summary>
		private Vector2 _curTargetPos;
		
		[NoToLuaAttribute]
		public Vector2 CurTargetPos  
		{
			get { return this._curTargetPos; }
		}
		
		private int mapId;
		private string mapName;
		private string mapSourceName;		// 使用的图片的配置名
		/* ------------------------------------------------ */
		#region life cycle
		// Use this for initialization
		protected override void Awake() 
		{
			// Runs first so the base widget finishes its own setup (including `spriteLoader`,
			// which SetMapImg uses) before this class reads the player.
			base.Awake ();
			/// 静态数据
			staticItemList = new List<UIMiniMapSignData>();
			
			
			/// 获取 player
			myPlayer = PlayerAvatarControl.PlayerAvatar;
			
			/// 如果不存在则禁用 自身标记
			if (!PlayerAvatarControl.HasPlayer) {
				// Without a player, `myPlayerTrans` and `m_NavMeshPathEx` stay unset.
				this.myPlayerSign.gameObject.SetActive(false);
			} else {
				this.myPlayerTrans = this.myPlayer.transform;
				this.myPlayerSign.gameObject.SetActive(true);
				m_NavMeshPathEx = myPlayer.NavMeshPathEx;
			}
			// These handlers fill and advance the teleport route state that DrawPath reads.
			GameCore.MsgDispatcher.AddEventListener(GameCore.GlobalEventType.MINIMAP_GET_TRANSFER_LIST, this.GetTransferList);
			GameCore.MsgDispatcher.AddEventListener(GameCore.GlobalEventType.MINIMAP_ARRIVE_NEXT_TRANSFER_POINT, this.ArriveNextTransferPoint);

		}

		// Use this for initialization
		void Start() {
			
		}
		
		protected override void OnDestroy() 
		{
			base.OnDestroy ();

			// The same method references are removed, so the dispatcher holds no handlers of this
			// destroyed widget.
			GameCore.MsgDispatcher.RemoveEventListener(GameCore.GlobalEventType.MINIMAP_GET_TRANSFER_LIST, this.GetTransferList);
			GameCore.MsgDispatcher.RemoveEventListener(GameCore.GlobalEventType.MINIMAP_ARRIVE_NEXT_TRANSFER_POINT, this.ArriveNextTransferPoint);
		}	
		
		// Update is called once per frame
		void Update() {
			// Uses each icon's stored position with the current `rate` and `offset`.
			if (Test) {
				for (int i = 0; i < staticItemList.Count; i++) {
					CalculationSignPosition (staticItemList [i].mRTrans, staticItemList [i].mPos);
				}
			}
			// World X/Z becomes map X/Y. Yaw is negated because UI Z rotation turns the other way.
			if (null != myPlayer) {
				/// 自身标记的位置和朝向
				tempPos = myPlayerTrans.position;
				tempPos_1.x = tempPos.x;
				tempPos_1.y = tempPos.z;
				CalculationSignPosition (myPlayerSign, tempPos_1);
				myPlayerSign.rotation = Quaternion.Euler (0f, 0f, -myPlayerTrans.rotation.eulerAngles.y + rotOffset + mapRot);

				/// 定时刷新路径
				if (Time.time >= UpdateRoadPointTime + UpdateRoadPointTimer) {
					// Storing the time here spaces refreshes `UpdateRoadPointTime` seconds apart.
					UpdateRoadPointTimer = Time.time;
					// The route is drawn only while the path has nodes left and the avatar is
					// actually moving.
					if (m_NavMeshPathEx.HasNextNode () && myPlayer.IsMoving) {
						if (findMode == FindMode.ClickFind) {
							this.flagSign.gameObject.SetActive (true);
						}
						isFindingPath = true;
						DrawPath ();
					} else {
						// The dots are hidden once when following stops. The flag is hidden on
						// every refresh while idle.
						if (isFindingPath) {
							isFindingPath = false;
							ClearPath ();
						}
						this.flagSign.gameObject.SetActive (false);
					}
				}
			}
		}
		#endregion
		
		/* ------------------------------------------------ */



		/// <summary>
		/// 重新设置地图
		/// </summary>
		[NoToLuaAttribute]
		public void InitMapView() {	
			// A null `mapSourceName`, meaning SetMapData got no image name, leaves the current
			// image as it is.
			SetMapImg(this.mapSourceName);
			
			Vector3 eulerAngles = transform.localEulerAngles;
			eulerAngles.z = this.mapRot;
			transform.localEulerAngles = eulerAngles;
			
			// Counter-rotates the flag so it stays upright on the rotated map.
			eulerAngles = this.flagSign.localEulerAngles;
			eulerAngles.z = -this.mapRot;
			this.flagSign.localEulerAngles = eulerAngles;
		}
		
		/// <summary>
		/// 设置地图图片
		/// </summary>
		[NoToLuaAttribute]
		public void SetMapImg(string n) 
		{
			if (n == null) {
				return;
			}
			// The image is loaded through the base widget's loader. The four flags are passed as
			// they stand.
			spriteLoader.LoadIconAsset (mapImg, n, false, true, true, true);
		}

		/// <summary>
		/// 添加标记
		/// </summary>
		[NoToLuaAttribute]
		public void AddMapItem(int _type, int _state, Vector3 _pos) {
	
			UIMiniMapSignData data = new UIMiniMapSignData ();
			data.mType = _type;
			data.mState = _state;
			// The Vector3 argument is narrowed to its x and y, and its z is dropped.
			data.mPos = _pos;
			this.staticItemList.Add (data);
			InitSign(data);
		}
		//数据类型 1:npc  2:怪物  3:传送点  4:宝藏
		/// <summary>
		/// 初始化标记
		/// </summary>
		[NoToLuaAttribute]
		public void InitSign(UIMiniMapSignData data) {
			
			// Each call creates a new object. Calling it twice on the same data leaves the first
			// object orphaned from `mRTrans`.
			GameObject signGameObject = GameObject.Instantiate(this.signPrefab) as GameObject;
			Transform t = signGameObject.transform;
			t.SetParent(mapContainer, false);
			// Moves the icon to the front of the sibling list, so it is drawn beneath later UI
			// siblings such as the player marker.
			t.SetAsFirstSibling();
			t.localScale = Vector3.one;

			Vector3 eulerAngles = t.localEulerAngles;
			// Cancels the map's rotation so the icon stays upright.
			eulerAngles.z = -this.mapRot;
			t.localEulerAngles = eulerAngles;

			data.mRTrans = t.GetComponent<RectTransform> ();
			// 图标的颜色
			Color setColor = Color.white;
			// NPCs in state 1 are tinted gray; every other icon keeps white.
			if (data.mType == 1 && data.mState == 1) {
				setColor = Color.gray;
			}

			// A type outside 1 to 4 gets no sprite, and the prefab's own image is left as it is.
			Sprite sp = null;
			if (data.mType == 1) {
				sp = GetNpcSignSprite (data.mType, data.mState);
			} else if (data.mType == 2) {
				sp = GetMonsterSignSprite (data.mType);
			} else if (data.mType == 3) {
				sp = GetTransferSignSprite ();
			} else if (data.mType == 4) {
				sp = GetTreasureSignSprite ();
			}
			
			// SetNativeSize makes the icon match its sprite's pixel size.
			if (sp != null) {
				Image signImg = t.GetComponent<Image> ();
				signImg.sprite = sp;
				signImg.SetNativeSize ();
				signImg.transform.localScale = Vector3.one;
				signImg.color = setColor;
			}
			// Placed with the `rate` and `offset` in effect now.
			CalculationSignPosition ((RectTransform)t, data.mPos);

		}

		/// <summary>
		/// 根据标记类型主动显示或隐藏标记
		/// </summary>
		/// <param name="ty"></param>
		/// <param name="b"></param>
		public void ShowOrHideSignByType(int ty,bool b){
			// Entries whose object was never created (`mRTrans` null) would throw here.
			for (int i = 0; i < staticItemList.Count; i++) {
				if (staticItemList [i].mType == ty) {
					staticItemList [i].mRTrans.gameObject.SetActive(b);
				}
			}
		}
		
		/// <summary>
		/// 计算标记的位置
		/// </summary>
		[NoToLuaAttribute]
		public void CalculationSignPosition(RectTransform targetRT, Vector2 _mapPos) {
			// Example: with `rate` (2,2) and `offset` (10,-5), world (3,4) gives anchored (16,3).
			targetRT.anchoredPosition = new Vector2(_mapPos.x * rate.x + offset.x, _mapPos.y * rate.y + offset.y);
		}
		
		/// <summary>
		/// 坐标转换:将点击坐标转为图片坐标
		/// </summary>
		[NoToLuaAttribute]
		public Vector2 LocalPosToMapPos(Vector2 _pos){
			// Inverse of CalculationSignPosition. Example: (16,3) with `rate` (2,2) and `offset`
			// (10,-5) gives back (3,4).
			Vector2 nTargetPos = new Vector2((_pos.x - this.offset.x) / this.rate.x, (_pos.y - this.offset.y) / this.rate.y);
			return nTargetPos;
		}
		


		/// <summary>
		/// lua调用，点击按钮 寻路
		/// </summary>
		/// <param name="targetPos"></param>
		public void LuaCall_WalkPath(Vector2 targetPos){
			// Drops any old teleport route until a new MINIMAP_GET_TRANSFER_LIST message arrives.
			this.allTransferPointList = null;
			// In ToggleFind mode the flag stays hidden while the player walks.
			this.findMode = FindMode.ToggleFind;
			this.flagSign.gameObject.SetActive (false);
			this._curTargetPos = targetPos;
			PlayerInput.OnClickAreaMap (targetPos);
		}
		
		/// <summary>
		/// 寻路
		/// </summary>
		/// <param name="mapPos"></param>
		/// <param name="targetPos"></param>
		[NoToLuaAttribute]
		public void WalkPath(Vector2 mapPos, Vector2 targetPos){
			// ClickFind shows the flag at the clicked spot, and Update keeps it shown while the
			// player moves.
			this.allTransferPointList = null;
			this.findMode = FindMode.ClickFind;
			this.flagSign.gameObject.SetActive (true);
			// `mapPos` is the click point in the map container's local space, not in world units.
			this.flagSign.anchoredPosition = mapPos;
			this._curTargetPos = targetPos;
			PlayerInput.OnClickAreaMap (targetPos);
		}
		
		
 
		/// <summary>
		/// Resamples the remaining path into dots spaced `roadPointLen` apart in world units.
		/// `curLen` carries the length left unused at the end of one segment into the next.
		/// Example: `roadPointLen` 5, player at (0,0), nodes (3,0) and (10,0). The first segment is
		/// 3, so `curLen` becomes 3. On the second, 5-3=2 fits in 7, so a dot goes at (5,0). The
		/// remaining 5 then puts a dot at (10,0).
		/// </summary>
		[NoToLuaAttribute]
		public void DrawPath(){

			// Number of dot children that already exist before this pass. Dots beyond it are
			// created new.
			int c = this.roadPointParent.childCount;
			int d = this.m_NavMeshPathEx.PathLength;
			Vector3 nd;
			// The path is measured flat, with Y set to 0, from the player's current position.
			Vector3 prePos = new Vector3(myPlayerTrans.position.x, 0f, myPlayerTrans.position.z);
			int insertCount = 0;

			// Starts at the node the player is heading to, so segments already walked are not
			// drawn.
			int startIdx = m_NavMeshPathEx.CurIndex == 1 ? 1 : m_NavMeshPathEx.CurIndex;//从当前已经运动到的Index开始
			float curLen = 0;//保存之前两个点距离中剩余的长度
			while (m_NavMeshPathEx.GetNode(startIdx, out nd))
			{
				nd = new Vector3(nd.x, 0f, nd.z);
				Vector3 predealPos = prePos;
				float preDistance = Vector3.Distance (predealPos, nd);
				//如果curLen != 0,说明之前剩下的长度需要在此时补满，然后再进行曲线运算
				if (curLen > 0)//需要处理
				{
					//之前已经存在了少量的长度
					if (preDistance >= roadPointLen - curLen) {
						// Fills up the carried length first: the dot lands `roadPointLen - curLen`
						// along this segment.
						predealPos = Vector3.Lerp (predealPos, nd,  (roadPointLen - curLen) / preDistance);
						insertCount ++;
						CalculationSignPosition (GetOrCreateRoadPathChild (insertCount, c), new Vector2 (predealPos.x, predealPos.z));
						curLen = 0;
						preDistance = Vector3.Distance (predealPos, nd);
						//如果补满之后还剩余一点，则再加上
						if (preDistance < roadPointLen) {
							curLen = preDistance;
						}
					} else {
						//两个点的长度之和仍然不够一个lenth,则继续加
						curLen += preDistance;
					}
				} else if (preDistance < roadPointLen) {//刚开始的时候需要判断，如果距离小于设定的距离，则需要累加
					curLen += preDistance;
					//这时需要记录少量的长度，为下一次准备
				} 
				// Places one dot every `roadPointLen` until less than one spacing of the segment
				// is left.
				while (preDistance >= roadPointLen) {//多次插入的情况
					predealPos = Vector3.Lerp(predealPos, nd, roadPointLen / preDistance);
					insertCount ++;
					CalculationSignPosition (GetOrCreateRoadPathChild (insertCount, c), new Vector2 (predealPos.x, predealPos.z));
					preDistance = Vector3.Distance (predealPos, nd);
					//如果剩余的部分还是不够roadPointLen，则需要将此时的preDistance赋值给curLen
					if (preDistance < roadPointLen) {
						curLen = preDistance;
					}
				}
				// Each segment starts where the previous node ended, so the spacing stays even
				// across nodes.
				prePos = nd;   //每次循环结束之后将当前点赋值给prepos
				startIdx ++;

			}
			//传送相关
			if (this.allTransferPointList != null && this.curTransferIndex < this.transferIndexlist.Count) {
				// Continues the dots from the last nav node into the legs that follow the
				// teleports already passed. The spacing logic is the same as above.
				int startTransferPointIndex = this.transferIndexlist [this.curTransferIndex];
				d = this.curTransferPointList.Count;
				for (int i = startTransferPointIndex; i < d; i++) {
					nd = new Vector3(this.curTransferPointList [i].x, 0f, this.curTransferPointList [i].z);
					Vector3 predealPos = prePos;
					float preDistance = Vector3.Distance (predealPos, nd);
					//如果curLen != 0,说明之前剩下的长度需要在此时补满，然后再进行曲线运算
					if (curLen > 0)//需要处理
					{
						//之前已经存在了少量的长度
						if (preDistance >= roadPointLen - curLen) {
							predealPos = Vector3.Lerp (predealPos, nd,  (roadPointLen - curLen) / preDistance);
							insertCount ++;
							CalculationSignPosition (GetOrCreateRoadPathChild (insertCount, c), new Vector2 (predealPos.x, predealPos.z));
							curLen = 0;
							preDistance = Vector3.Distance (predealPos, nd);
							//如果补满之后还剩余一点，则再加上
							if (preDistance < roadPointLen) {
								curLen = preDistance;
							}
						} else {
							//两个点的长度之和仍然不够一个lenth,则继续加
							curLen += preDistance;
						}
					} else if (preDistance < roadPointLen) {//刚开始的时候需要判断，如果距离小于设定的距离，则需要累加
						curLen += preDistance;
						//这时需要记录少量的长度，为下一次准备
					} 
					while (preDistance >= roadPointLen) {//多次插入的情况
						predealPos = Vector3.Lerp(predealPos, nd, roadPointLen / preDistance);
						insertCount ++;
						CalculationSignPosition (GetOrCreateRoadPathChild (insertCount, c), new Vector2 (predealPos.x, predealPos.z));
						preDistance = Vector3.Distance (predealPos, nd);
						//如果剩余的部分还是不够roadPointLen，则需要将此时的preDistance赋值给curLen
						if (preDistance < roadPointLen) {
							curLen = preDistance;
						}
					}
					prePos = nd;   //每次循环结束之后将当前点赋值给prepos
				}
				
			}
			// Hides leftover dots from an earlier, longer route and keeps them for reuse.
			if (c > 0) {
				//删除之前留下不需要的
				for (int i = c; i > insertCount; i--) {
					this.roadPointParent.GetChild (i - 1).gameObject.SetActive (false);
				}
			}
			
		}
		
		/// <summary>
		/// 获取路径点
		/// </summary>
		/// <param name="idx"></param>
		/// <param name="c">已经存在的孩子数目</param>
		/// <returns></returns>
		private RectTransform GetOrCreateRoadPathChild(int idx, int c){
			// `idx` is 1-based. Any `idx` above `c` makes a new dot, appended last, so the child
			// order keeps matching the dot order.
			RectTransform _rect;
			if (idx <= c) {   //有对应的孩子，直接取，然后设置为激活
				_rect = (RectTransform)this.roadPointParent.GetChild (idx - 1);
				_rect.gameObject.SetActive (true);
			} else {
				GameObject roadPointObj = GameObject.Instantiate(this.RoadPointPrefab) as GameObject;
				Transform t = roadPointObj.transform;
				t.SetParent(roadPointParent, false);
				t.localScale = Vector3.one;
				_rect = (RectTransform)t;
			}
			return _rect;
		}
		/// <summary>
		/// Hides every dot but destroys none, so GetOrCreateRoadPathChild can reuse them.
		/// </summary>
		public void ClearPath(){
			//删除之前留下不需要的
			int c = this.roadPointParent.childCount;
			if (c > 0) {
				//删除之前留下不需要的
				for (int i = 0; i < c; i++) {
					this.roadPointParent.GetChild (i).gameObject.SetActive (false);
				}
			}
		}

		private void ShowLog(string s){
			// Wraps the text in a rich-text color tag.
			if (this.isDebug) {
				Debug.Log (string.Format ("<color=red>{0}</color>", s));
			}
		}
		/// <summary>
		/// 鼠标事件
		/// </summary>
		/// <param name="eventData"></param>
		[NoToLuaAttribute]
		public void OnPointerClick(PointerEventData eventData) {
			//本地坐标
			Vector2 resultPos;
			// Turns the screen click into the container's local space, using the UI camera.
			if (RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)this.mapContainer, eventData.position, VELNOZOManager.Instance.UICamera, out resultPos)) {
				Vector2 mapPos = LocalPosToMapPos (resultPos);
				// An area index of 0 or more counts as walkable ground, so the clicked point is
				// used as is.
				if (GridMap.Instance.GetAstarGridArea(new Vector3(mapPos.x, 0f, mapPos.y))>=0)
				{
					WalkPath (resultPos, mapPos);
				}
				else{
					NavMeshHit nm_hit = new NavMeshHit();
					// Otherwise it casts along the nav mesh from the player toward the clicked
					// ground. Only when the ray is stopped does the player walk to the stopping
					// point. An unblocked ray starts no walk.
					if (NavMesh.Raycast (myPlayerTrans.position, Common.PhysicsUtil.GetTerrainPosition(new Vector3(mapPos.x, 0f, mapPos.y)), out nm_hit, NavMesh.AllAreas)) {
						//这时候没有图，要根据寻路到的坐标换算出地图的坐标
						Vector2 temp = new Vector2 (nm_hit.position.x, nm_hit.position.z);
						WalkPath (resultPos, temp);
					} 
				}
			} else {
				// A click outside the container cancels the flag and the mode.
				findMode = FindMode.NoFind;
				this.flagSign.gameObject.SetActive (false);
			}         
		}



		/// <summary>
		/// Builds the route after each teleport. For every known teleport id it adds the entry
		/// point and then the exit point, and it appends the target last. It then finds a nav path
		/// from each exit to the next entry, or to the target. Example with teleports A and B:
		/// points [A in, A out, B in, B out, target]. Legs A-out→B-in (3 corners) and B-out→target
		/// (4 corners) give `transferIndexlist` [0,3] and 7 points in all.
		/// </summary>
		[NoToLuaAttribute]
		public void CalculateCurTransferList(){
			Dictionary<int, teleportconfig>  data = teleportconfig.CreateRawDataIntDictionary(null).GetData();
			this.curTransferPointList = new List<Vector3> ();
			List<Vector3> allDirectionPointList = new List<Vector3> ();
			if (this.allTransferPointList != null && this.allTransferPointList.Count > 0) {
				for (int i = 0; i < this.allTransferPointList.Count; i++) {
					teleportconfig tpCfg = null;
					data.TryGetValue (this.allTransferPointList [i], out tpCfg);
					if (tpCfg != null) {
						//正向的点
						Vector3 pos0 =  new Vector3(tpCfg.posx, 0f, tpCfg.posy);
						allDirectionPointList.Add(pos0);
						//反向的点
						Vector3 pos1 =  new Vector3(tpCfg.toPosx, 0f, tpCfg.toPosy);
						allDirectionPointList.Add(pos1);
					}
				}
				// The target closes the list, so the last exit has a leg to walk.
				allDirectionPointList.Add (new Vector3 (this._curTargetPos.x, 0f, this._curTargetPos.y));
				//=====
				int startPointIdx = 0;
				int startIdx = 0;
				transferIndexlist = new List<int> ();
				startIdx = startIdx + 1;
				transferIndexlist.Add (startPointIdx);
				NavMeshPath p = new NavMeshPath ();
				for (int i = 0; i < allDirectionPointList.Count; i++) {
					// Odd indices are exits. Each leg runs from an exit to the point after it.
					if (i % 2 == 1 && i + 1 < allDirectionPointList.Count) {
						if (NavMesh.CalculatePath (PhysicsUtil.GetTerrainPosition(allDirectionPointList [i]), PhysicsUtil.GetTerrainPosition(allDirectionPointList [i + 1]), NavMesh.AllAreas, p)) {
							for (int j = 0; j < p.corners.Length; j++) {
								curTransferPointList.Add (p.corners [j]);
							}
							startIdx += 1;
							// A failed leg adds no corners and no index entry.
							startPointIdx += p.corners.Length;
							//如果路线传送点列表还有这个传送点就不添加,这是之前传送点列表的index
							//只要已经当前传送点列表的index开始的传送点
							if (startIdx <= allTransferPointList.Count) {
								transferIndexlist.Add (startPointIdx);
							}
						}
					}
				}
				//======
			}
			string s = "最新传送点:";
			for (int i = 0; i < allDirectionPointList.Count; i++) {
				s += string.Format ("({0},{1})", allDirectionPointList [i].x, allDirectionPointList [i].z) + "   ";
			}
			ShowLog (s);
			s = "最新传送点路径:";
			for (int i = 0; i < curTransferPointList.Count; i++) {
				s += string.Format ("({0},{1})", curTransferPointList [i].x, curTransferPointList [i].z) + "   ";
			}
			ShowLog (s);

			ShowLog ("传送点新进度：" + this.curTransferIndex);
		}
		
		[NoToLuaAttribute]
		public void GetTransferList(object[] message){
			this.curTransferPointList = new List<Vector3> ();
			//拿到传送点的列表
			LuaTable t = message[0] as LuaTable;
			LuaDictTable td = t.ToDictTable();
			Hashtable hs = td.ToHashtable();
			IDictionaryEnumerator etr = hs.GetEnumerator();
			this.allTransferPointList = new List<int> ();
			Dictionary<int, teleportconfig> tmp_data = teleportconfig.CreateRawDataIntDictionary(null).GetData();
			string s = "获得传送点:";
			while (etr.MoveNext()){
				// Each value is parsed from its string form, so a value that is not a number
				// throws.
				int transferPointId = int.Parse (etr.Value.ToString ());
				this.allTransferPointList.Add (transferPointId);
				s += transferPointId + "   ";
			}
			// An empty list, or progress already past the last teleport, means no teleport legs
			// are drawn.
			if (this.allTransferPointList.Count <= 0) {
				this.allTransferPointList = null;
				return;
			}
			ShowLog (s);
			this.curTransferIndex = int.Parse (message [1].ToString ());
			if (this.curTransferIndex >= this.allTransferPointList.Count) {
				this.allTransferPointList = null;
				return;
			}
			CalculateCurTransferList ();
		}



		[NoToLuaAttribute]
		public void ArriveNextTransferPoint(object[] message){
			if (this.allTransferPointList == null) {
				return;
			}
			// `message[0]` is the new count of teleports passed. `transferIndexlist` is not
			// rebuilt; DrawPath only reads a different entry of it.
			this.curTransferIndex = int.Parse (message [0].ToString ());
			// Once every teleport has been passed, the teleport legs stop being drawn.
			if (this.curTransferIndex >= this.allTransferPointList.Count) {
				this.allTransferPointList = null;
			} 
			ShowLog ("传送点新进度：" + this.curTransferIndex);
		}

		/// <summary>
		/// A `ty` of 0 selects sprite 0; any other value selects sprite 1.
		/// </summary>
		[NoToLuaAttribute]
		public Sprite GetMonsterSignSprite(int ty){
			if (ty == 0) {
				return this.iconList [0];
			} else {
				return this.iconList [1];
			}
		}
		/// <summary>
		/// For `ty` 1, 2 and 3, state 0 and states 1–2 each have their own sprite (4/5, 2/3, 6/7).
		/// Any other state or type uses sprite 8.
		/// </summary>
		[NoToLuaAttribute]
		public Sprite GetNpcSignSprite(int ty, int _state){
			if (ty == 3) {
				if (_state == 2 || _state == 1) {
					return this.iconList [7];
				} else if (_state == 0) {
					return this.iconList [6];
				} else {
					return this.iconList [8];
				}
			} else if (ty == 2) {
				if (_state == 2 || _state == 1) {
					return this.iconList [3];
				} else if (_state == 0) {
					return this.iconList [2];
				} else {
					return this.iconList [8];
				}
			} else if (ty == 1) {
				if (_state == 2 || _state == 1) {
					return this.iconList [5];
				} else if (_state == 0) {
					return this.iconList [4];
				} else {
					return this.iconList [8];
				}
			} else {
				return this.iconList [8];
			}
		}

		[NoToLuaAttribute]
		public Sprite GetTransferSignSprite(){
			return this.iconList [9];
		}

		[NoToLuaAttribute]
		public Sprite GetTreasureSignSprite(){
			return this.iconList [10];
		}

		/// <summary>
		/// Reads map settings by key and ignores unknown keys, then applies the image and rotation.
		/// `map_rate` and `map_offset` must arrive as boxed Vector2 values, or the cast throws.
		/// </summary>
		[NoToLuaAttribute]
		public void SetMapData(LuaTable t){
			LuaDictTable td = t.ToDictTable();
			Hashtable hs = td.ToHashtable();
			IDictionaryEnumerator etr = hs.GetEnumerator();
			while (etr.MoveNext()){
				switch (etr.Key.ToString()){
				case "mapId":
					this.mapId =int.Parse( etr.Value.ToString());
					break;
					
				case "mapName":
					this.mapName =etr.Value.ToString();
					break;
					
				case "map_rate":
					this.rate =(Vector2) etr.Value;
					break;
					
				case "map_offset":
					this.offset =(Vector2) etr.Value;
					break;
					
				case "rotOffset":
					this.rotOffset =float.Parse( etr.Value.ToString());
					break;
					
				case "mapRot":
					this.mapRot =float.Parse( etr.Value.ToString());
					break;
					
				case "map_image_name":
					this.mapSourceName =etr.Value.ToString();
					break;
					
				default: break;
				}
			}

			// Applies `mapSourceName` and `mapRot` once every key has been read.
			InitMapView ();
		}

		/// <summary>
		/// Missing keys default to type 0, state 0 and position (0,0). The position value must be a
		/// boxed Vector2.
		/// </summary>
		[NoToLuaAttribute]
		public void SetSignData(LuaTable t){
			LuaDictTable td = t.ToDictTable();
			Hashtable hs = td.ToHashtable();
			IDictionaryEnumerator etr = hs.GetEnumerator();
			int icon_type = 0;
			int icon_state = 0;
			Vector2 icon_pos = Vector2.zero;
			while (etr.MoveNext()){
				switch (etr.Key.ToString()){
				case "icon_type":
					icon_type =int.Parse( etr.Value.ToString());
					break;

				case "icon_state":
					icon_state =int.Parse( etr.Value.ToString());
					break;

				case "icon_pos":
					icon_pos =(Vector2) etr.Value;
					break;
				default: break;
				}
			}
			// The Vector2 is widened to a Vector3 with z 0 and then narrowed back to the same x
			// and y.
			AddMapItem (icon_type, icon_state, icon_pos);
		}
	}
}
