/*
 * Builds an actor's visible model from one main body asset plus attachment slots for other body
 * parts, using static config tables that the static Setup and Load methods must fill before any
 * instance loads. LoadMainAsset creates or reuses the main slot, and StartLoadSlot decides whether
 * a slot really reloads. Attachment requests made with queueLoad, or while the body is missing or
 * loading, wait in m_waitForBodyLoading. OnMainAssetFinishLoaded or FlushLoadQueue replays them
 * once the body is ready. Animation and render calls fan out to the main slot and then to the
 * attachment or animator slots. The last pose, animation and renderer settings are kept in fields,
 * so they can be replayed or handed to slots created later, and OnRecycle clears this per-instance
 * state for reuse.
 */
using UnityEngine;
using System.Collections.Generic;
using ConfigData;
using AdvancedInspector;
using Framework;
using System;

namespace ActorSystem
{
	[AdvancedInspector.AdvancedInspectorAttribute(false)]
	public class ActorModelBuilder : MonoBehaviour, IHardPointAccessor
	{
		/// <summary>
		/// Static tables keyed by integer model ID. Each is null until its Load method
		/// (LoadZhiBaoConfig, LoadWingShowConfig, LoadHaloConfig, LoadRuneConfig) creates it and
		/// reads every row.
		/// </summary>
		public static RawDataIntDictionary<zhibaomodelconfig>			s_zhibaomodelconfig;
		public static RawDataIntDictionary<wingshowconfig>				s_wingshowconfig;
		public static RawDataIntDictionary<haloconfig>					s_haloconfig;
		public static RawDataIntDictionary<runeconfig>					s_runeconfig;

		/// <summary>
		/// Attachment tables keyed by body-part name from GetPartName. LoadConfig registers one
		/// table per part, and RedirectConfig makes a second part name share an existing table
		/// instance. Add throws on a duplicate name, so each part can be registered only once.
		/// </summary>
		public static Dictionary<string, RawDataIntDictionary<attachmentInfo>> s_attachmentConfig
			= new Dictionary<string, RawDataIntDictionary<attachmentInfo>>();
		/// <summary>
		/// Body model rows by ID, created in LoadBodyConfig and read by LoadMainAsset(int) and
		/// GetBodyConfig.
		/// </summary>
		public static RawDataIntDictionary<charModelInfo>				s_bodyConfig;
		/// <summary>
		/// Rows for the extra components that a body config lists, looked up by component ID in
		/// LoadAddComponents.
		/// </summary>
		public static RawDataIntDictionary<attachmentInfo>				s_commonAttachmentInfo;

		/// <summary>
		/// Two-way map between eBodyParts values and their ToString names, built by SetupBodyParts.
		/// Both fields are null before that call.
		/// </summary>
		private static string[] sBodyPartsIntToString;
		private static Dictionary<string, eBodyParts> sBodyPartNameToEnum;

		/// <summary>
		/// Optional listeners set through SetCallbacks. Their bool argument is true when the slot
		/// loaded a model and false when it needed none.
		/// </summary>
		private OnAttachmentSlotLoadFinish			onMainAssetLoad;
		private OnAttachmentSlotLoadFinish			onAttachmentLoad;

		/// <summary>
		/// Part name to tag string, filled in SetupBodyParts.
		/// </summary>
		public static Dictionary<string, string> s_SlotToTag = new Dictionary<string, string>();

		/// <summary>
		/// Non-main slots, keyed by part name, or by "&lt;COMMON name&gt;_&lt;index&gt;" for extra
		/// body components. The main slot lives only in _mainSlot.
		/// </summary>
		[NonSerialized]
		[AdvancedInspector.Inspect]
		private Dictionary<string, AttachmentSlot> 		_attachments = new Dictionary<string, AttachmentSlot>();

		/// <summary>
		/// One deferred load request: a part and its config ID. LoadMainAsset keeps its BODY
		/// request at index 0 of the queue, and LoadAttachment keeps at most one entry per part.
		/// </summary>
		protected struct WaitForBodyLoading
		{
			public eBodyParts bodyPart;
			public int id;
		}

		AttachmentSlot				_mainSlot;
		charModelInfo				_mainConfig;
		/// <summary>
		/// Slots that run their own animator and receive the same animation calls as the main slot.
		/// The flag is set by AddAnimatorSlot and cleared when RemoveAnimatorSlot empties the map.
		/// </summary>
		bool						_hasChildAnimator = false;
		Dictionary<string, AttachmentSlot>	_ownAnimatorSlot;
		
		/// <summary>
		/// Set when LoadMainAsset starts a non-queued load and cleared first thing in
		/// OnMainAssetLoad. While it is set, isNeedToLoadMainSlot is true, so attachment requests
		/// are queued.
		/// </summary>
		public bool					IsLoadingMainBody = false;

		UnityEngine.GameObject		_mainAsset;
        public ModelPoseManager modelPoseMgr = new ModelPoseManager();
		private UnityEngine.Transform this_transform;

		/// <summary>
		/// Lazily created parent for parked objects. The bool, not a null check, guards its
		/// creation.
		/// </summary>
		private UnityEngine.Transform	inActive_transform;
		bool						hasInActive_transfrom = false;
		/// <summary>
		/// Used as lookup sets; only key presence matters. SetupBodyParts fills TagRenderBody_Parts
		/// from commonconfig, and this class never adds to TagRenderModel_Parts.
		/// </summary>
		public static Dictionary<string, bool>		TagRenderBody_Parts = new Dictionary<string, bool>();
		public static Dictionary<string, bool>		TagRenderModel_Parts = new Dictionary<string, bool>();
		/// <summary>
		/// Last requested pose, animation ID and speed. Setters store them even when the main slot
		/// is not valid, so FlushActorAnimtorPose can replay them later. OnRecycle resets them to
		/// 0, 0 and 1.
		/// </summary>
		int							_poseID = 0;
		int							_animationID = 0;
		float						_animationSpeed = 1.0f;
		int							_runAnimatorIndex = 0;
		/// <summary>
		/// Renderer settings passed into each new AttachmentSlot constructor, so a slot created
		/// later starts with the current enable flag, layer, LOD and preload flag.
		/// </summary>
		bool						mIsRenderEnable = true;
		int							m_RendererLayer = 0;
		public int m_rendererLOD = 0;

		protected bool m_preloadExtendAnimations = false;

		/// <summary>
		/// Requests made with queueLoad, or made while the body is missing, loading or not ready.
		/// OnMainAssetFinishLoaded or FlushLoadQueue drains them.
		/// </summary>
		[AdvancedInspector.Inspect]
		protected List<WaitForBodyLoading> m_waitForBodyLoading = new List<WaitForBodyLoading>();

		/// <summary>
		/// The static getters index tables that stay null until the matching Load or Setup method
		/// has run.
		/// </summary>
		public static zhibaomodelconfig GetZhiBaoConfig(int modelID)
		{
			return s_zhibaomodelconfig.Get(modelID, true);
		}

		public static wingshowconfig GetWingShowConfig(int modelID)
		{
			return s_wingshowconfig.Get(modelID, true);
		}
	
		public static string GetPartName(eBodyParts et)
		{
			// Indexes the array by enum value, so it is valid only for the values SetupBodyParts
			// listed (0 to 18).
			return sBodyPartsIntToString[(int)et];
		}
		
		public static eBodyParts GetPartEnum(string key)
		{
			eBodyParts et = eBodyParts.UNKNOWN;
			// Any name that is not one of the listed enum names yields UNKNOWN.
			if (sBodyPartNameToEnum.TryGetValue(key, out et))
			{
				return et;
			}
			return eBodyParts.UNKNOWN;
		}
		
		/// <summary>
		/// Valid means the slot exists, its GameObject is ready, and that object is active itself
		/// (activeSelf). Every animation forwarder below returns early otherwise.
		/// </summary>
		public bool isMainSlotVaild
		{
			get
			{
				return (_mainSlot != null && _mainSlot.IsGameObjectReady  && _mainSlot.gameObject.activeSelf);
			}
		}
		
		public bool isMainSlotReady
		{
			get
			{
				return (_mainSlot != null && _mainSlot.IsGameObjectReady);
			}
		}
		
		/// <summary>
		/// True with no main slot, with a main load in flight, or with a slot whose GameObject is
		/// not ready. LoadAttachment and FlushLoadQueue defer attachments while it holds.
		/// </summary>
		public bool isNeedToLoadMainSlot
		{
			get
			{
				return (_mainSlot == null || IsLoadingMainBody || (!_mainSlot.IsGameObjectReady)); 
			}
		}

		public static charModelInfo GetBodyConfig(int modelID)
		{
			return s_bodyConfig.Get(modelID, true);
		}
		
		public static attachmentInfo GetAttachmentConfig(string eType, int modelID)
		{
			RawDataIntDictionary<attachmentInfo> dic = null;
			s_attachmentConfig.TryGetValue(eType, out dic);
			// An unregistered part name logs an error and yields null rather than throwing.
			if (dic == null)
			{
				Debug.LogError("LoadMainAsset No Config Defined " + eType + " : " + modelID);
				return null;
			}
			
			attachmentInfo config = dic.Get(modelID, true);
			return config;
		}
		
		/// <summary>
		/// Must run once, before any name lookup. s_SlotToTag and TagRenderBody_Parts use Add, so a
		/// second call would throw on duplicate keys.
		/// </summary>
		public static void SetupBodyParts()
		{
			sBodyPartNameToEnum = new Dictionary<string, eBodyParts>();
			List<string> lsp = new List<string>();
			// Only enum values 0 to 18 get names. ToString on a value with no named member returns
			// its number as text.
			int iMax = 19;
			for (int i = 0; i < iMax; ++i)
			{
				eBodyParts et = (eBodyParts)i;
				string tstr = et.ToString();
				lsp.Add(tstr);
				sBodyPartNameToEnum.Add(tstr, et);
			}
			sBodyPartsIntToString = lsp.ToArray();

			commonconfig config = CommonConfigModel.GetConfig();
			for (int i = 0; i < sBodyPartsIntToString.Length; i++)
			{
				// A part named BODY, for example, gets the tag "TagModel_BODY".
				s_SlotToTag.Add(sBodyPartsIntToString[i], string.Format("TagModel_{0}",sBodyPartsIntToString[i]));
            }
			for (int i=0;i<config.TagRenderBody_Parts.Count;i++)
			{
				// A part listed here makes SetupAttachmentGroup promote its ePartOfBody
				// attachments to eBody.
				TagRenderBody_Parts.Add(config.TagRenderBody_Parts[i], true);
			}
		}
		
		public static bool IsTagRenderModel(string tag)
		{
			return TagRenderModel_Parts.ContainsKey(tag);
		}

		public static bool IsTagRenderBody(string tag)
		{
			return TagRenderBody_Parts.ContainsKey(tag);
		}


		public static void LoadConfig(eBodyParts key, string path)
		{
			// The table reads every row now, then is registered under the part's name.
			RawDataIntDictionary<attachmentInfo> ret = new RawDataIntDictionary<attachmentInfo>(path, attachmentConfig.MAXKEY, attachmentConfig.SPLITTER, attachmentConfig.CRC);
			ret.ReadAll();
			s_attachmentConfig.Add(GetPartName(key), ret);
		}

		public static void RedirectConfig(eBodyParts src, eBodyParts dst)
		{
			// The src part must already be registered, or the indexer throws KeyNotFoundException.
			RawDataIntDictionary<attachmentInfo> red = s_attachmentConfig[GetPartName(src)];
			s_attachmentConfig.Add(GetPartName(dst), red);
		}

		public static void LoadBodyConfig(string path)
		{
			s_bodyConfig = new RawDataIntDictionary<charModelInfo>(path,  charactermodelconfig.MAXKEY,  charactermodelconfig.SPLITTER,  charactermodelconfig.CRC);
		}

		public static void LoadZhiBaoConfig()
		{
			s_zhibaomodelconfig = zhibaomodelconfig.CreateRawDataIntDictionary();
			s_zhibaomodelconfig.ReadAll();
		}

		public static void LoadWingShowConfig()
		{
			s_wingshowconfig = wingshowconfig.CreateRawDataIntDictionary();
			s_wingshowconfig.ReadAll();
		}

		public static void LoadHaloConfig()
		{
			s_haloconfig = haloconfig.CreateRawDataIntDictionary();
			s_haloconfig.ReadAll();
		}

		public static void LoadRuneConfig()
		{
			s_runeconfig = runeconfig.CreateRawDataIntDictionary();
			s_runeconfig.ReadAll();
		}

		public static void LoadCommomAttachConfig(string path)
		{
			s_commonAttachmentInfo = new RawDataIntDictionary<attachmentInfo>(path, attachmentConfig.MAXKEY, attachmentConfig.SPLITTER, attachmentConfig.CRC);
		}

		public GameObject mainAsset
		{
			get { return _mainAsset; }
		}
		
		public AttachmentSlot mainSlot
		{
			get { return _mainSlot; }
		}

		/// <summary>
		/// The first access creates an inactive GameObject under this transform. Its children are
		/// neither rendered nor updated. It relies on this_transform from Awake.
		/// </summary>
		public Transform Inactive_Root
		{
			get
			{
				if (!hasInActive_transfrom)
				{
					hasInActive_transfrom = true;
					GameObject go = new GameObject();
					go.SetActive(false);
					inActive_transform = go.transform;
					inActive_transform.SetParent(this_transform);
				}
				return inActive_transform;
			}
		}

		public void SetCallbacks(OnAttachmentSlotLoadFinish cb1, OnAttachmentSlotLoadFinish cb2)
		{
			onMainAssetLoad = cb1;
			onAttachmentLoad = cb2;
		}

		public void Awake()
		{
			// Cached for Inactive_Root and OnRecycle, which use it instead of calling transform
			// again.
			this_transform = transform;
		}

		protected void OnDestroy()
		{
			// Non-main slots are destroyed first, and _mainSlot is skipped if it appears in the
			// map, so it is destroyed exactly once, last.
			foreach (KeyValuePair<string, AttachmentSlot> kvp in _attachments)
			{
				if (kvp.Value != _mainSlot)
				{
					kvp.Value.OnDestroy();
				}
			}
			if (_mainSlot != null)
			{
				_mainSlot.OnDestroy();
			}
		}

        /// <summary>
        /// Returns the builder to a blank state: slots destroyed, queue and animator map emptied,
        /// child objects destroyed, render flag and animation state reset. Layer, LOD, preload flag
        /// and callbacks are kept.
        /// </summary>
        public void OnRecycle()
		{
			foreach (KeyValuePair<string, AttachmentSlot> kvp in _attachments)
			{
				kvp.Value.OnDestroy();
			}
			
			_attachments.Clear();
			m_waitForBodyLoading.Clear();

			_mainAsset = null;
			if (_mainSlot != null)
			{
				_mainSlot.OnDestroy();
				_mainSlot = null;
			}
			if (_ownAnimatorSlot != null)
			{
				_ownAnimatorSlot.Clear();
			}
			TransformUtil.DestroyAllChildren(this_transform);
			if (inActive_transform != null)
			{
				TransformUtil.DestroyAllChildren(inActive_transform);
			}
			// Both are reset because DestroyAllChildren on this_transform also destroys the parked
			// root, so the next Inactive_Root access must build a new one.
			hasInActive_transfrom = false;
			inActive_transform = null;
			mIsRenderEnable = true;
			_poseID = 0;
			_animationID = 0;
			_animationSpeed = 1.0f;
			_runAnimatorIndex = 0;
		}

		public void OnDespawnSelf(float delay)
		{
		}

		public void DestroyEffects()
		{
			if (_mainSlot != null)
			{
				_mainSlot.DestroyEffects();
			}
			
			foreach (KeyValuePair<string, AttachmentSlot> kvp in _attachments)
			{
				kvp.Value.DestroyEffects();
			}
		}

		public void LoadMainAsset(int id, bool queueLoad)
		{
            // Resolves the body row by ID. A missing row logs an error and skips the load.
            charModelInfo config = s_bodyConfig.Get(id, true);
            if (config == null)
			{
				Debug.LogError("LoadMainAsset No Config Defined body " + id);
				return;
			}
			LoadMainAsset(config, queueLoad);
		}

		public void LoadAttachment(eBodyParts part, int id, bool queueLoad)
		{
			// The deferred path replaces a queued entry for the same part, so the last request
			// wins: asking for one part with ID 5 and then ID 7 leaves a single entry with ID 7.
			if (queueLoad || isNeedToLoadMainSlot)
			{
				WaitForBodyLoading _waitLoading = new WaitForBodyLoading();
				_waitLoading.bodyPart = part;
				_waitLoading.id = id;
				
				for (int i = 0; i < m_waitForBodyLoading.Count; i++)
				{
					WaitForBodyLoading waitLoading = m_waitForBodyLoading[i];
					if  (waitLoading.bodyPart == part)
					{
						m_waitForBodyLoading[i] = _waitLoading;
						return;
					}
				}
				m_waitForBodyLoading.Add(_waitLoading);
				return;
			}
			LoadAttachment(part, GetPartName(part), id);
		}
		
		/// <summary>
		/// Resolves the part's table and row, then loads only when the current body exposes the
		/// hard point named by the row. Each failure logs a warning and leaves the slot untouched.
		/// </summary>
		protected void LoadAttachment(eBodyParts part, string key, int id)
		{
			RawDataIntDictionary<attachmentInfo> dic = null;
			s_attachmentConfig.TryGetValue(key, out dic);
			if (dic == null)
			{
				Debug.LogWarning("LoadMainAsset No Config Defined " + key + " : " + id);
				return;
			}

			attachmentInfo config = dic.Get(id, true);
			if (config == null)
			{
				Debug.LogWarning("LoadMainAsset No Config Defined " + key + " : " + id);
				return;
			}
			if (IsHardPointExist(config.GetHPName()))
			{
				LoadAttachment(part, key, config, OnAttachmentLoaded);
			}
			else
			{
				Debug.LogWarningFormat("Componet ID:{0} Not Found Hang Point {1} in Mainbody:{2}", id, config.GetHPName(), _mainSlot.GetID());
			}
		}

		public void LoadMainAsset(charModelInfo config, bool queueLoad)
		{
            // An empty GetABName value means there is nothing to load, so the call does nothing,
            // not even queueing.
            if(string.IsNullOrEmpty(config.GetABName()))
            { 
                return;
            }

			// A queued BODY request replaces an earlier BODY entry at index 0, or is inserted
			// ahead of part entries, so FlushLoadQueue meets it first.
			if (queueLoad)
			{
				WaitForBodyLoading _waitLoading = new WaitForBodyLoading();
				_waitLoading.bodyPart = eBodyParts.BODY;
				_waitLoading.id = config.GetID();
				
				if (m_waitForBodyLoading.Count == 0)
				{
					m_waitForBodyLoading.Add(_waitLoading);
				}
				else
				{
					WaitForBodyLoading waitLoading = m_waitForBodyLoading[0];
					if (waitLoading.bodyPart == eBodyParts.BODY)
					{
						m_waitForBodyLoading[0] = _waitLoading;
					}
					else
					{
						m_waitForBodyLoading.Insert(0, _waitLoading);
					}
				}
				return;
			}

			IsLoadingMainBody = true;
			// Attachments currently in eHide state are marked removed before the new body starts
			// loading.
			foreach (KeyValuePair<string, AttachmentSlot> kvp in _attachments)
			{
				AttachmentSlot slot = kvp.Value;
				if ((slot != null) && (slot.state == AttachmentState.eHide))
				{
					slot.MarkRemoved();
				}
			}
			
			// The main slot is created once and reused across body changes. Its load callback is
			// OnMainAssetLoad, and it shows a loading effect.
			if (_mainSlot == null)
			{
				_mainSlot = new AttachmentSlot(this, this.OnMainAssetLoad, eBodyParts.BODY, GetPartName(eBodyParts.BODY), mIsRenderEnable, m_RendererLayer, m_rendererLOD, m_preloadExtendAnimations);
				_mainSlot.enableLoadingEffect = true;
			}
			_mainConfig = config;

			StartLoadSlot(config, _mainSlot);
		}
		
		/// <summary>
		/// Loads each component ID from the body config's component list as a COMMON part, keyed by
		/// list position. The third entry, for example, goes to the slot "&lt;COMMON name&gt;_2".
		/// </summary>
		private void LoadAddComponents()
		{
			if (_mainConfig != null)
			{
				List<int> comList = _mainConfig.GetComponents();
				if (comList != null)
				{
					for (int i = 0; i < comList.Count; i++)
					{
						int iComID = comList[i];
						attachmentInfo config = s_commonAttachmentInfo.Get(iComID, true);
						if (config == null)
						{
							Debug.LogWarning("LoadCommonAsset No Config Defined  : " + iComID);
							return;
						}
						LoadAttachment(eBodyParts.COMMON, string.Format("{0}_{1}", GetPartName(eBodyParts.COMMON), i), config, OnAttachmentLoaded);
					}
				}
			}
		}

		void DisMountAttachmentAll()
		{
			foreach(var kvpair in _attachments)
			{
				AttachmentSlot slot = kvpair.Value;
				if (!slot.IsGameObjectReady || slot.transform.parent != Inactive_Root)
				{
					continue;
				}
				slot.transform.SetParent(Inactive_Root, false);
			}
		}
		
		void MountAttachmentAll()
		{
			foreach(var value in _attachments)
			{
				MountAttachment(value.Value);
			}
		}
		
		/// <summary>
		/// Both branches bind meshes, set the render group, replay queued parts, load extra
		/// components and then notify the listener, in that order. Queued parts come after binding
		/// because LoadAttachment checks the body's hard points. Only the model branch passes
		/// ReparentBody to MarkActive and records _mainAsset.
		/// </summary>
		private void OnMainAssetLoad(AttachmentSlot slot)
		{
			// Cleared before the error check, so a failed body load no longer counts as loading.
			IsLoadingMainBody = false;
			if (slot.HasError)
				return;
			if (slot.IsLoading)
			{
				Debug.LogError("slot != eLoading " + slot.BodyPartName);
				return;
			}
			if (!slot.NeedLoadModel)
			{
				slot.MarkActive(null);
				slot.BindMeshToBone(this);
				SetupAttachmentGroup(slot);
				OnMainAssetFinishLoaded();
				LoadAddComponents();
				
				if (onMainAssetLoad != null)
				{
					onMainAssetLoad(slot, false);
				}
			}
			else
			{
				slot.MarkActive(this.ReparentBody);
				slot.BindMeshToBone(this);
				SetupAttachmentGroup(slot);
				_mainAsset = slot.gameObject;
				OnMainAssetFinishLoaded();		//清空waitQueue
				LoadAddComponents();
				
				if (onMainAssetLoad != null)
				{
					onMainAssetLoad(slot, true);
				}
			}
		}

		/// <summary>
		/// Replays queued part requests with queueLoad false. BODY entries are skipped because this
		/// runs after a body load, and the whole queue is then cleared.
		/// </summary>
		protected void OnMainAssetFinishLoaded()
		{
			for (int i = 0; i < m_waitForBodyLoading.Count; i++)
			{
				WaitForBodyLoading waitLoading = m_waitForBodyLoading[i];
				eBodyParts tempBodyPart = waitLoading.bodyPart;
				if( tempBodyPart== eBodyParts.BODY)
				{
					continue;
				}
				else
				{
					LoadAttachment(waitLoading.bodyPart, waitLoading.id, false);
				}				
			}
			m_waitForBodyLoading.Clear();
		}

		/// <summary>
		/// A BODY entry at index 0 is removed and loaded at once, and the remaining part entries
		/// wait for OnMainAssetLoad. Otherwise, if the body is ready, every part entry loads and
		/// the queue clears. If it is not ready, they stay queued.
		/// </summary>
		public void FlushLoadQueue()
		{
			if (m_waitForBodyLoading.Count > 0)
			{
				WaitForBodyLoading waitLoading = m_waitForBodyLoading[0];
				if (waitLoading.bodyPart == eBodyParts.BODY)
				{
					m_waitForBodyLoading.RemoveAt(0);
					LoadMainAsset(waitLoading.id, false);
				}
				else
				{
					if (isNeedToLoadMainSlot)
					{
						return;
					}
					for (int i = 0; i < m_waitForBodyLoading.Count; i++)
					{
						WaitForBodyLoading crtWaitLoading = m_waitForBodyLoading[i];
						LoadAttachment(crtWaitLoading.bodyPart, crtWaitLoading.id, false);	
					}
					m_waitForBodyLoading.Clear();
				}
			}
		}

		/// <summary>
		/// attachment 渲染在 身体上
		/// </summary>
		/// <param name="slot"></param>
		private static void SetupAttachmentGroup(AttachmentSlot slot)
		{
			AttachmentBehavior attachment = slot.attachmentBehavior;
			if (attachment != null)
			{
				// ePartOfBody is promoted to eBody only for parts named in TagRenderBody_Parts.
				// BodyPartID is copied from the slot only when the behavior leaves it UNKNOWN.
				if (attachment.IsRenderBody == eRenderBody.ePartOfBody
					&& ActorModelBuilder.IsTagRenderBody(slot.BodyPartName))
				{
					attachment.IsRenderBody = eRenderBody.eBody;
				}
				if (attachment.BodyPartID == eBodyParts.UNKNOWN)
				{
					attachment.BodyPartID = slot.BodyPartID;
				}
			}
		}

		public void FilterAttachment(eRenderBody groupid, FilterCallback cb)
		{
			// The main slot is null-checked here. The attachments are matched on IsRenderBody
			// alone, whether or not their object is ready.
			if (_mainSlot != null && _mainSlot.IsRenderBody == groupid)
			{
				cb(_mainSlot);
			}
			foreach (KeyValuePair<string, AttachmentSlot> kvp in _attachments)
			{
				AttachmentSlot slot = kvp.Value;
				if (slot.IsRenderBody == groupid)
				{
					cb(slot);
				}
			}
		}

		/// <summary>
		/// 遍历每个attachment
		/// </summary>
		/// <param name="cb"></param>
		public void FilterAttachment(FilterCallback cb)
		{
			// Requires _mainSlot to exist. Only slots whose GameObject is ready are passed to cb.
			if (_mainSlot.IsGameObjectReady)
			{
				cb(_mainSlot);
			}
			foreach (KeyValuePair<string, AttachmentSlot> kvp in _attachments)
			{
				AttachmentSlot slot = kvp.Value;
				if (slot.IsGameObjectReady)
				{
					cb(slot);
				}
			}
		}
		
		/// <summary>
		/// Reuses the slot already stored under strkey, or creates and registers one with the
		/// current renderer settings, then lets StartLoadSlot decide whether to load.
		/// </summary>
		private void LoadAttachment(eBodyParts part, string strkey, ConfigData.IAttachment config, OnAttachmentSlotLoad callback)
		{
			AttachmentSlot slot = null;
			_attachments.TryGetValue(strkey, out slot);
			if (slot == null)
			{
				slot = new AttachmentSlot(this, callback, part, strkey, mIsRenderEnable, m_RendererLayer,m_rendererLOD, m_preloadExtendAnimations);
				_attachments.Add(strkey, slot);
			}
			
			StartLoadSlot(config, slot);
		}

		/// <summary>
		/// With the same config ID, eActive or eLoadFinish only reruns FinishCallback, and eLoading
		/// is left to finish. A different ID cancels a loading or finished load before StartLoad,
		/// while eActive starts directly. Any other state always starts. For example, an eActive
		/// slot holding ID 1001 asked for 1001 just calls back, but asked for 1002 it reloads.
		/// </summary>
		private static void StartLoadSlot(ConfigData.IAttachment config, AttachmentSlot slot)
		{
			switch (slot.state)
			{
			case AttachmentState.eActive:
				if (slot.GetID() != config.GetID())
				{
					slot.StartLoad(config);
				}
				else
				{
					slot.FinishCallback(slot);
				}
				
				break;
			case AttachmentState.eLoading:
				if (slot.GetID() != config.GetID())
				{
					slot.CleanupLoading(true);
					slot.StartLoad(config);
				}
				break;
			case AttachmentState.eLoadFinish:
				if (slot.GetID() != config.GetID())
				{
					slot.CleanupLoading(true);
					slot.StartLoad(config);
				}
				else
				{
					slot.FinishCallback(slot);
				}
				break;
			default:
				slot.StartLoad(config);
				break;
			}
		}

		/// <summary>
		/// Unlike OnMainAssetLoad, the no-model branch skips SetupAttachmentGroup, and only the
		/// model branch rejects a slot still loading.
		/// </summary>
		protected void OnAttachmentLoaded(AttachmentSlot slot)
		{
			if (slot.HasError)
				return;
			string strkey = slot.BodyPartName;
			if (!slot.NeedLoadModel)
			{
				slot.MarkActive(null);
				slot.BindMeshToBone(this);
				
				if (onAttachmentLoad != null)
				{
					onAttachmentLoad(slot, false);
				}
			}
			else
			{
				if (slot.IsLoading)
				{
					Debug.LogError("slot != eLoading " + strkey);
					return;
				}
				slot.MarkActive(null);
				SetupAttachmentGroup(slot);
				slot.BindMeshToBone(this);

				if (onAttachmentLoad != null)
				{
					onAttachmentLoad(slot, true);
				}
			}
		}
		
		/// <summary>
		/// Drops the first queued request for the part and cancels any in-flight load. It then
		/// marks removed only a ready slot whose object is not the main asset.
		/// </summary>
		public void RemoveAttachment(string key)
		{
			eBodyParts part = ActorModelBuilder.GetPartEnum(key);
			for (int i = 0; i < m_waitForBodyLoading.Count; i++)
			{
				WaitForBodyLoading waitLoading = m_waitForBodyLoading[i];
				if (waitLoading.bodyPart == part)
				{
					m_waitForBodyLoading.RemoveAt(i);
					break;
				}
			}
			AttachmentSlot slot = null;
			_attachments.TryGetValue(key, out slot);
			if (slot != null)
			{
				slot.CleanupLoading(true);
			}
			if (slot == null || !slot.IsGameObjectReady)
			{
				return;
			}
			if (slot.gameObject == _mainAsset)
			{
				return;
			}
			slot.MarkRemoved();
		}
		
		public void HideAttachment(bool hide, string key)
		{
			AttachmentSlot slot = null;
			_attachments.TryGetValue(key, out slot);
			// An unknown key or a slot that is not ready makes this a no-op.
			if (slot == null || !slot.IsGameObjectReady)
			{
				return;
			}
			if (hide)
			{
				slot.MarkHide();
			}
			else
			{
				slot.MarkShow();
			}
		}

		public void HideAllAttachmentAndMainAttachment(bool hide)
		{
			// The main slot is toggled whether or not it is ready. The attachments are toggled
			// only when ready.
			if(mainSlot != null)
			{
				if (hide)
				{
					mainSlot.MarkHide();
				}
				else
				{
					mainSlot.MarkShow();
				}
			}
			HideAllAttachment(hide);
		}
		
		public void HideAllAttachment(bool hide)
		{
			foreach (var value in _attachments)
			{
				AttachmentSlot slot = value.Value;
				if (slot == null || !slot.IsGameObjectReady)
				{
					continue;
				}

				if (hide)
				{
					slot.MarkHide();
				}
				else
				{
					slot.MarkShow();
				}
			}
		}

		internal void MountAttachment(AttachmentSlot slot)
		{
			Transform b = null;
			// A slot whose hard point resolves, on the body or by child search, is rebound and
			// shown. Otherwise it is hidden.
			if (GetHardPoint(slot.GetHPName(), out b, true))
			{
				slot.BindMeshToBone(this);
				slot.MarkShow();
			}
			else
			{
				slot.MarkHide();
			}
		}

		public bool GetHardPoint(string key, out Transform node, bool findAll, bool logError = true)
		{
			// With no main slot, nothing resolves. Otherwise the body's hard points are tried
			// first, then, with findAll, a Transform.Find path under this builder's own transform.
			if (_mainSlot == null)
			{
				node = null;
				return false;
			}
			//所有的attachment都能访问主体的hardpoint
			if (_mainSlot.GetHardPoint(key, out node, findAll,logError))
			{
				return true;
			}
			
			//Try Find As Children
			if (findAll)
			{
				node = this.transform.Find(key);
				if (node == null)
				{
					return false;
				}
				return true;
			}
			return false;
		}

		public Transform FindNode(string name)
		{
			// Searches only the loaded main asset, so it returns null before any model has loaded
			// and after OnRecycle.
			if (_mainAsset == null)
			{
				return null;
			}
			return _mainAsset.transform.Find(name);
		}

		public bool IsHardPointExist(string name)
		{
			Transform node;
			// Passes logError false, so probing a missing hard point stays quiet.
			return GetHardPoint(name, out node, true,false);
		}
		
		/// <summary>
		/// Looks up only the plain part name, so COMMON components with an index suffix are not
		/// found. It never returns the main slot, and returns null when the key is absent.
		/// </summary>
		public AttachmentSlot GetAttachment(eBodyParts name)
		{
			AttachmentSlot slot = null;
			string strkey = GetPartName(name);
			
			if (_attachments.ContainsKey(strkey))
			{
				return _attachments[strkey];
			}
			return slot;
		}
		
		public int GetAttachmentID(string key)
		{
			// The BODY name reads the main slot, which must exist. Unknown keys yield 0.
			if (key == GetPartName(eBodyParts.BODY))
			{
				return _mainSlot.GetID();
			}
			
			AttachmentSlot slot = null;
			_attachments.TryGetValue(key, out slot);
			if (slot != null)
			{
				return slot.GetID();
			}
			return 0;
		}
       
        /// <summary>
        /// 武器动画控制
        /// </summary>
        /// <param name="slot"></param>
        public void AddAnimatorSlot(AttachmentSlot slot)
        {
            // The body's animator is driven through _mainSlot directly. A later slot with the same
            // part name replaces the earlier entry.
            if (slot.BodyPartID == eBodyParts.BODY)
            {
                return;
            }
            if (_ownAnimatorSlot == null)
            {
                _ownAnimatorSlot = new Dictionary<string, AttachmentSlot>();
            }
            _ownAnimatorSlot[slot.BodyPartName] = slot;
            _hasChildAnimator = true;
        }

        public void RemoveAnimatorSlot(AttachmentSlot slot)
        {
            // Assumes AddAnimatorSlot has already created the map.
            if (_ownAnimatorSlot.ContainsKey(slot.BodyPartName))
            {
                _ownAnimatorSlot.Remove(slot.BodyPartName);
            }
            if (_ownAnimatorSlot.Count <= 0)
            {
                _hasChildAnimator = false;
            }
        }

        /// <summary>
        /// The pose is recorded before the validity check. Slots receive modelPoseMgr.poseID, not
        /// the raw argument. With customSet false, the manager resets its selection and _poseID
        /// takes the manager's value.
        /// </summary>
        public void SetActorAnimtorPose(int pose, bool customSet = true)
		{
			_poseID = pose;
			if (!isMainSlotVaild)
			{
				return;
			}
			if (customSet)
			{
				modelPoseMgr.SetCustonPose(pose);
			}
			else
			{
				modelPoseMgr.ResetSelectPose();
				_poseID = modelPoseMgr.poseID;
			}
			{
				_mainSlot.SetActorAnimtorPose(modelPoseMgr.poseID);
				if (_hasChildAnimator)
				{
					foreach (KeyValuePair<string, AttachmentSlot> kvp in _ownAnimatorSlot)
					{
						AttachmentSlot slot = kvp.Value;				
						// Only child animator slots whose object exists and is active receive the
						// call, here and in the forwarders below.
						if (slot.gameObject != null && slot.gameObject.activeSelf)
						{
							slot.SetActorAnimtorPose(modelPoseMgr.poseID);
						}
					}
				}
			}
		}

		/// <summary>
		/// The idle value is not stored, so FlushActorAnimtorPose does not replay it.
		/// </summary>
		public void SetActorIdle(float idleId)
		{
			if(!isMainSlotVaild)
				return;
			_mainSlot.SetIdle(idleId);
		}
		
		/// <summary>
		/// Reapplies the stored pose, animation ID and speed plus a trigger to the main slot. Child
		/// animator slots get only the pose and the trigger.
		/// </summary>
		public void FlushActorAnimtorPose()
		{
			if (!isMainSlotVaild)
			{
				return;
			}
			{
				_mainSlot.SetActorAnimtorPose(modelPoseMgr.poseID);
				_mainSlot.SetAnimator(_animationID, false, _animationSpeed, false);
				_mainSlot.SetTrigger();
				if (_hasChildAnimator)
				{
					foreach (KeyValuePair<string, AttachmentSlot> kvp in _ownAnimatorSlot)
					{
						AttachmentSlot slot = kvp.Value;
						if (slot.gameObject != null && slot.gameObject.activeSelf)
						{
							slot.SetActorAnimtorPose(modelPoseMgr.poseID);
							slot.SetTrigger();
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Stores ID and speed before the validity check, so a later FlushActorAnimtorPose can
		/// replay them once the body is valid.
		/// </summary>
		public void SetAnimator(int animationID, bool leave, float speed, bool forceChagne)
		{
			_animationSpeed = speed;
			_animationID = animationID;

			if (!isMainSlotVaild)
			{
				return;
			}
			_mainSlot.SetAnimator(animationID, leave, speed, forceChagne);
			if (_hasChildAnimator)
			{
				foreach (KeyValuePair<string, AttachmentSlot> kvp in _ownAnimatorSlot)
				{
					AttachmentSlot slot = kvp.Value;
					if (slot.gameObject != null && slot.gameObject.activeSelf)
					{
						slot.SetAnimator(animationID, leave, speed, forceChagne);
					}
				}
			}
		}
		
		public void StopAnimator()
		{
			if (!isMainSlotVaild)
			{
				return;
			}
			_mainSlot.StopAnimator();
			if (_hasChildAnimator)
			{
				foreach (KeyValuePair<string, AttachmentSlot> kvp in _ownAnimatorSlot)
				{
					AttachmentSlot slot = kvp.Value;
					if (slot.gameObject != null && slot.gameObject.activeSelf)
					{
						slot.StopAnimator();
					}
				}
			}
		}

		public void SetTrigger()
		{
			if (!isMainSlotVaild)
			{
				return;
			}
			
			_mainSlot.SetTrigger();
			if (_hasChildAnimator)
			{
				foreach (KeyValuePair<string, AttachmentSlot> kvp in _ownAnimatorSlot)
				{
					AttachmentSlot slot = kvp.Value;
					if (slot.gameObject != null && slot.gameObject.activeSelf)
					{
						slot.SetTrigger();
					}
				}
			}
		}
		
		/// <summary>
		/// Unlike SetAnimator, the ID here is not stored in _animationID.
		/// </summary>
		public void SetInteger(int animationID)
		{
			if (!isMainSlotVaild)
			{
				return;
			}
			
			_mainSlot.SetInteger(animationID);
			if (_hasChildAnimator)
			{
				foreach (KeyValuePair<string, AttachmentSlot> kvp in _ownAnimatorSlot)
				{
					AttachmentSlot slot = kvp.Value;
					if (slot.gameObject != null && slot.gameObject.activeSelf)
					{
						slot.SetInteger(animationID);
					}
				}
			}
		}
		
		public void SetLeave(bool flag)
		{
			if (!isMainSlotVaild)
			{
				return;
			}
			
			_mainSlot.SetLeave(flag);
			if (_hasChildAnimator)
			{
				foreach (KeyValuePair<string, AttachmentSlot> kvp in _ownAnimatorSlot)
				{
					AttachmentSlot slot = kvp.Value;
					if (slot.gameObject != null && slot.gameObject.activeSelf)
					{
						slot.SetLeave(flag);
					}
				}
			}
		}

		public int GetPoseID()
		{
			return _poseID;
		}

		public int GetAnimationID()
		{
			return _animationID;
		}

		public float GetSpeed()
		{
			return _animationSpeed;
		}

		public int GetRunAnimatorCtrIndex()
		{
			return _runAnimatorIndex;
		}
		
		/// <summary>
		/// Stores the speed even when invalid. Child slots are filtered by IsGameObjectReady rather
		/// than by a null GameObject check.
		/// </summary>
		public void SetSpeed(float speed)
		{
			_animationSpeed = speed;
			if (!isMainSlotVaild)
			{
				return;
			}
			
			_mainSlot.SetSpeed(speed);
			if (_hasChildAnimator)
			{
				foreach (KeyValuePair<string, AttachmentSlot> kvp in _ownAnimatorSlot)
				{
					AttachmentSlot slot = kvp.Value;
					if (slot.IsGameObjectReady && slot.gameObject.activeSelf)
					{
						slot.SetSpeed(speed);
					}
				}
			}
		}

		/// <summary>
		/// The index is passed through without being stored.
		/// </summary>
		public void SetRuntimeAnimatorController(int index)
		{
			if (!isMainSlotVaild)
			{
				return;
			}
			
			_mainSlot.SetRuntimeAnimatorController(index);
			if (_hasChildAnimator)
			{
				foreach (KeyValuePair<string, AttachmentSlot> kvp in _ownAnimatorSlot)
				{
					AttachmentSlot slot = kvp.Value;
					if (slot.IsGameObjectReady && slot.gameObject.activeSelf)
					{
						slot.SetRuntimeAnimatorController(index);
					}
				}	
			}
		}
	
		/// <summary>
		/// Applied only when a main slot exists. The shadow flags are not kept in fields, so slots
		/// created later do not inherit them.
		/// </summary>
		public void EnableShadow(bool cast, bool recv)
		{
			if (_mainSlot != null)
			{
				_mainSlot.EnableRunTimeShadow(cast, recv);
				
				foreach (KeyValuePair<string, AttachmentSlot> kvp in _attachments)
				{
					AttachmentSlot slot = kvp.Value;
					slot.EnableRunTimeShadow(cast, recv);
				}
			}
		}
		
		public void SetMaskLayer(int layer)
		{
			// Stored first, so slots created later use this layer even when there is no main slot
			// yet.
			m_RendererLayer = layer;
			if (_mainSlot != null)
			{
				_mainSlot.SetMaskLayer(layer);
				
				foreach (KeyValuePair<string, AttachmentSlot> kvp in _attachments)
				{
					AttachmentSlot slot = kvp.Value;
					slot.SetMaskLayer(layer);
				}
			}
		}
		
		public void SetRendererEnable(bool enable)
		{
			// Stored first for the same reason. OnRecycle resets it to true.
			mIsRenderEnable = enable;
			if (_mainSlot != null)
			{
				_mainSlot.SetRendererEnable(enable);
				
				foreach (KeyValuePair<string, AttachmentSlot> kvp in _attachments)
				{
					AttachmentSlot slot = kvp.Value;
					slot.SetRendererEnable(enable);
				}
			}
		}

		public void ShowEffect(EffectQuality quality)
		{
			if (_mainSlot != null)
			{
				_mainSlot.ShowEffect(quality);
				
				foreach (KeyValuePair<string, AttachmentSlot> kvp in _attachments)
				{
					AttachmentSlot slot = kvp.Value;
					slot.ShowEffect(quality);
				}
			}
		}

		/// <summary>
		/// Negative IDs reset the stored animation to 0: -1 gives 0, and 12 stays 12.
		/// </summary>
		public void OnEndOFAnimation(int id)
		{
			if(id < 0)
				_animationID = 0;
			else
				_animationID = id;
		}

		/// <summary>
		/// Re-homes attachments after a new body loads, skipping BODY, inactive, removed and
		/// unready slots. COMMON components are removed, since LoadAddComponents reloads them for
		/// the new body. A slot whose hard point is among the new body's drop nodes is removed.
		/// Other slots move under their hard point if it is found and rebind. With drop nodes {A},
		/// a slot on A is removed, while one on B is reparented.
		/// </summary>
		public void ReparentBody(AttachmentSlot slot)
		{
			IAttachment config = slot.attachmentConfig;
			
			List<string> dropnodes = config.GetDropNodes();
			foreach (KeyValuePair<string, AttachmentSlot> kvp in _attachments)
			{
				AttachmentSlot comp_slot = kvp.Value;
				if (comp_slot.BodyPartID == eBodyParts.BODY 
					|| comp_slot.state == AttachmentState.eInActive 
					|| comp_slot.state == AttachmentState.eRemove
					|| !comp_slot.IsGameObjectReady)
				{
					continue;
				}

				if (comp_slot.BodyPartID == eBodyParts.COMMON)
				{
					comp_slot.MarkRemoved();
				}
				else if (dropnodes == null)
				{
					//组件仍然绑在身体上，所以仍然在HardPoint之下
					Transform compNode = null;
					if (GetHardPoint(comp_slot.GetHPName(), out compNode, true))
					{
						comp_slot.transform.SetParent(compNode, false);
					}
					comp_slot.BindMeshToBone(this);
				}
				else if (dropnodes.Contains(comp_slot.GetHPName()))
				{
					//MeshNode 不在BodyRoot之下
					comp_slot.MarkRemoved();
				}
				else
				{
					//部件 在body 之下
					Transform compNode = null;
					if (GetHardPoint(comp_slot.GetHPName(), out compNode, true))
					{
						comp_slot.transform.SetParent(compNode, false);
					}
					comp_slot.BindMeshToBone(this);
				}
			}
		}

		public void SetPreloadExtendAnimations(bool flag)
		{
			if (mainSlot != null)
			{
				mainSlot.SetPreloadExtendAnimations(flag);
			}
			// Also stored so that slots created later receive the flag through their constructor.
			m_preloadExtendAnimations = flag;
		}

		/// <summary>
		/// Like SetSpeed it stores _animationSpeed, but it forwards to SetAnimatorSpeed on the main
		/// slot and on ready, active child slots.
		/// </summary>
		public void SetAnimatorSpeed(float value)
		{
			this._animationSpeed = value;
			if (!isMainSlotVaild)
			{
				return;
			}
			_mainSlot.SetAnimatorSpeed(value);
			if (_hasChildAnimator)
			{
				foreach (KeyValuePair<string, AttachmentSlot> kvp in _ownAnimatorSlot)
				{
					AttachmentSlot slot = kvp.Value;
					if (slot.IsGameObjectReady && slot.gameObject.activeSelf)
					{
						slot.SetAnimatorSpeed(value);
					}
				}
			}
		}
	}
}
