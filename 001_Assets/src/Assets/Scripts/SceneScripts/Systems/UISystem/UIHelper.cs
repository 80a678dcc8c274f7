/*
 * Static bridge that lets Lua scripts reach Unity UI objects and game services through plain
 * static calls; the class holds no fields. The Find* methods resolve a child path under a root
 * through FindComponent, while the Get* methods read a component from the object passed in. The
 * VELNOZOWindowLua_* and VELNOZOWidgetBase_* helpers take a window or widget component plus a
 * child index and either forward to that component's own methods or fetch the indexed child and
 * drive its slot, text or button component directly. SlotActiveFlag turns an integer from Lua into
 * a choice of which slot part to change. The rest are standalone utilities: colour and string
 * parsing, camera coordinate conversion, quality and power settings, crash-report triggers and
 * application-level calls.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using GameLogic.GUI;
using MeltaVia.GameLogic.Bag;
using MeltaVia.GameLogic.Login;
using ConfigData;
using SimpleJSON;
using LuaInterface;
using VELNOZO;

namespace Lua
{
    /// <summary>
    /// Each Get* variant reads the component from the object it is given, and each Find* variant
    /// first looks up a child path and returns null when that child is absent, so Lua callers must
    /// check for null before using the result.
    /// </summary>
    public static class UIHelper
    {
        

        /// <summary>
        /// Callback shape that pairs an integer index with a string, declared here so the type is
        /// reachable from Lua together with the helpers.
        /// </summary>
        public delegate void EventIntString(int index, string text);
        

        /// <summary>
        /// Transform.Find matches a direct child name or a slash-separated path such as
        /// "Panel/Title"; a bare name is not searched for at deeper levels. A missing child and a
        /// missing component both return null, so a caller cannot tell the two cases apart.
        /// </summary>
        public static T FindComponent<T>(GameObject root, string name) where T : Component
        {
            Transform tran = root.transform.Find(name);
            if (tran == null)
                return null;

            T comp = tran.GetComponent<T>();
            // Returning an explicit null rather than comp gives the caller a plain null whenever
            // Unity's overloaded comparison reports the component as missing.
            if (comp == null)
            {
                return null;
            }

            return comp;
        }
        

        /// <summary>
        /// Returns null when the child is absent; for a UI child the Transform already is the
        /// RectTransform, so the GetComponent call returns that same object.
        /// </summary>
        public static RectTransform FindRectTransform(GameObject root, string name)
        {
            Transform tran = root.transform.Find(name);
            if (tran == null)
                return null;

            return tran.GetComponent<RectTransform>();
        }

        public static RectTransform GetRectTransform(GameObject root)
        {
            return root.GetComponent<RectTransform>();
        }

        /// <summary>
        /// Only resolves the child path; no component lookup is made, and an absent child yields
        /// null.
        /// </summary>
        public static Transform FindTransform(GameObject root, string name)
        {
            Transform tran = root.transform.Find(name);
            return tran;
        }

        public static Button FindButton(GameObject root, string name)
        {
            return FindComponent<Button>(root, name);
        }

        public static Button GetButton(GameObject root)
        {
            return root.GetComponent<Button>();
        }

        public static InputField FindInputField(GameObject root, string name)
        {
            return FindComponent<InputField>(root, name);
        }

        public static InputField GetInputField(GameObject root)
        {
            return root.GetComponent<InputField>();
        }

        public static Image FindImage(GameObject root, string name)
        {
            return FindComponent<Image>(root, name);
        }

        public static Image GetImage(GameObject root)
        {
            return root.GetComponent<Image>();
        }

        /// <summary>
        /// DestroyImmediate removes the Image within this call instead of at the end of the frame,
        /// so a different graphic component can be added to the same object right afterwards. When
        /// no Image is present nothing happens.
        /// </summary>
        public static void RemoveImage(GameObject obj)
        {
            Image img = obj.GetComponent<Image>();
            if (null != img)
                UnityEngine.Object.DestroyImmediate(img);
        }
        
        public static RawImage FindRawImage(GameObject root, string name)
        {
            return FindComponent<RawImage>(root, name);
        }

        public static RawImage GetRawImage(GameObject root)
        {
            return root.GetComponent<RawImage>();
        }

        public static Scrollbar FindScrollbar(GameObject root, string name)
        {
            return FindComponent<Scrollbar>(root, name);
        }

        /// <summary>
        /// The parameter is a Scrollbar, so the lookup runs on that component's own GameObject and
        /// returns the Scrollbar found there.
        /// </summary>
        public static Scrollbar GetScrollbar(Scrollbar root)
        {
            return root.GetComponent<Scrollbar>();
        }

        public static Slider FindSlider(GameObject root, string name)
        {
            return FindComponent<Slider>(root, name);
        }

        public static Slider GetSlider(GameObject root)
        {
            return root.GetComponent<Slider>();
        }

        public static Mask FindMask(GameObject root, string name)
        {
            return FindComponent<Mask>(root, name);
        }

        /// <summary>
        /// Takes a Mask and looks up the Mask on the GameObject that owns it.
        /// </summary>
        public static Mask GetMask(Mask root)
        {
            return root.GetComponent<Mask>();
        }

        public static Dropdown FindDropdown(GameObject root, string name)
        {
            return FindComponent<Dropdown>(root, name);
        }

        /// <summary>
        /// Takes a Dropdown and looks up the Dropdown on the GameObject that owns it.
        /// </summary>
        public static Dropdown GetDropdown(Dropdown root)
        {
            return root.GetComponent<Dropdown>();
        }

        public static Text FindText(GameObject root, string name)
        {
            return FindComponent<Text>(root, name);
        }

        public static Text GetText(GameObject root)
        {
            return root.GetComponent<Text>();
        }

        /// <summary>
        /// The colour string is parsed by HTMLRGBTOColor, so it must be in "#RRGGBB" form. An
        /// object without a Text component raises a NullReferenceException.
        /// </summary>
        public static void ChangeTextColor(GameObject obj, string rgbColor)
        {
            obj.GetComponent<Text>().color = HTMLRGBTOColor(rgbColor);
        }

        public static TextEx FindTextEx(GameObject root, string name)
        {
            return FindComponent<TextEx>(root, name);
        }

        public static TextEx GetTextEx(GameObject root)
        {
            return root.GetComponent<TextEx>();
        }
        

        /// <summary>
        /// Same colour rule as ChangeTextColor, applied to the TextEx component; alpha always ends
        /// up at 1.
        /// </summary>
        public static void ChangeTextExColor(GameObject obj, string rgbColor)
        {
            obj.GetComponent<TextEx>().color = HTMLRGBTOColor(rgbColor);
        }


        /// <summary>
        /// Sets the outline's effect colour from a "#RRGGBB" string; the object must carry an
        /// Outline component.
        /// </summary>
        public static void ChangeOutLineColor(GameObject obj, string rbgColor)
        {
            obj.GetComponent<Outline>().effectColor = HTMLRGBTOColor(rbgColor);
        }
        

        public static Toggle FindToggle(GameObject root, string name)
        {
            return FindComponent<Toggle>(root, name);
        }

        public static Toggle GetToggle(GameObject root)
        {
            return root.GetComponent<Toggle>();
        }

        public static GridLayoutGroup FindGridLayoutGroup(GameObject root, string name)
        {
            return FindComponent<GridLayoutGroup>(root, name);
        }

        public static GridLayoutGroup GetGridLayoutGroup(GameObject root)
        {
            return root.GetComponent<GridLayoutGroup>();
        }

        public static CanvasGroup FindCanvasGroup(GameObject root, string name)
        {
            return FindComponent<CanvasGroup>(root, name);
        }

        public static CanvasGroup GetCanvasGroup(GameObject root)
        {
            return root.GetComponent<CanvasGroup>();
        }

        #region VELNOZO
        public static VELNOZO.VELNOZOTextArea FindVELNOZOTextArea(GameObject root, string name)
        {
            return FindComponent<VELNOZO.VELNOZOTextArea>(root, name);
        }

        public static VELNOZO.VELNOZOTextArea GetVELNOZOTextArea(GameObject root)
        {
            return root.GetComponent<VELNOZO.VELNOZOTextArea>();
        }

        public static VELNOZO.VELNOZOProgressbar FindVELNOZOProgressbar(GameObject root, string name)
        {
            return FindComponent<VELNOZO.VELNOZOProgressbar>(root, name);
        }

        public static VELNOZO.VELNOZOProgressbar GetVELNOZOProgressbar(GameObject root)
        {
            return root.GetComponent<VELNOZO.VELNOZOProgressbar>();
        }

        public static VELNOZO.VELNOZOProgressbarMultiLayer FindVELNOZOProgressbarMultiLayer(GameObject root, string name)
        {
            return FindComponent<VELNOZO.VELNOZOProgressbarMultiLayer>(root, name);
        }

        public static VELNOZO.VELNOZOProgressbarMultiLayer GetVELNOZOProgressbarMultiLayer(GameObject root)
        {
            return root.GetComponent<VELNOZO.VELNOZOProgressbarMultiLayer>();
        }

        public static VELNOZO.CSUISkillSlot FindCSUISkillSlot(GameObject root, string name)
        {
            return FindComponent<VELNOZO.CSUISkillSlot>(root, name);
        }

        public static VELNOZO.CSUISkillSlot GetCSUISkillSlot(GameObject root)
        {
            return root.GetComponent<VELNOZO.CSUISkillSlot>();
        }

        public static VELNOZO.VELNOZOWidgetBase FindVELNOZOWidgetBase(GameObject root, string name)
        {
            return FindComponent<VELNOZO.VELNOZOWidgetBase>(root, name);
        }

        public static VELNOZO.VELNOZOWidgetBase GetVELNOZOWidgetBase(GameObject root)
        {
            return root.GetComponent<VELNOZO.VELNOZOWidgetBase>();
        }

        public static VELNOZO.VELNOZOImage FindVELNOZOImage(GameObject root, string name)
        {
            return FindComponent<VELNOZO.VELNOZOImage>(root, name);
        }

        public static VELNOZO.VELNOZOImage GetVELNOZOImage(GameObject root)
        {
            return root.GetComponent<VELNOZO.VELNOZOImage>();
        }

        /// <summary>
        /// Uses DestroyImmediate so the component is gone before the caller adds another one to the
        /// same object; it does nothing when none is present.
        /// </summary>
        public static void RemoveVELNOZOImage(GameObject obj)
        {
            VELNOZO.VELNOZOImage img = obj.GetComponent<VELNOZO.VELNOZOImage>();
            if (null != img)
                UnityEngine.Object.DestroyImmediate(img);
        }

        

        public static VELNOZO.VELNOZOIcon FindVELNOZOIcon(GameObject root, string name)
        {
            return FindComponent<VELNOZO.VELNOZOIcon>(root, name);
        }

        public static VELNOZO.VELNOZOIcon GetVELNOZOIcon(GameObject root)
        {
            return root.GetComponent<VELNOZO.VELNOZOIcon>();
        }

        public static VELNOZO.VELNOZOButton FindVELNOZOButton(GameObject root, string name)
        {
            return FindComponent<VELNOZO.VELNOZOButton>(root, name);
        }

        public static VELNOZO.VELNOZOButton GetVELNOZOButton(GameObject root)
        {
            return root.GetComponent<VELNOZO.VELNOZOButton>();
        }

        public static VELNOZO.VELNOZONumberSpriteTextBar FindVELNOZONumberSpriteTextBar(GameObject root, string name)
        {
            return FindComponent<VELNOZO.VELNOZONumberSpriteTextBar>(root, name);
        }

        public static VELNOZO.VELNOZONumberSpriteTextBar GetVELNOZONumberSpriteTextBar(GameObject root)
        {
            return root.GetComponent<VELNOZO.VELNOZONumberSpriteTextBar>();
        }

        public static VELNOZOMultiProgressbar FindVELNOZOMultiProgressbar(GameObject root, string name)
        {
            return FindComponent<VELNOZOMultiProgressbar>(root, name);
        }

        public static VELNOZOMultiProgressbar GetVELNOZOMultiProgressbar(GameObject root)
        {
            return root.GetComponent<VELNOZOMultiProgressbar>();
        }
        
        public static VELNOZO.BagGridItem FindBagGridItem(GameObject root, string name)
        {
            return FindComponent<VELNOZO.BagGridItem>(root, name);
        }

        public static VELNOZO.BagGridItem GetBagGridItem(GameObject root)
        {
            return root.GetComponent<VELNOZO.BagGridItem>();
        }
        

        public static VELNOZO.VELNOZOWindowBase FindVELNOZOWindowBase(GameObject root, string name)
        {
            return FindComponent<VELNOZO.VELNOZOWindowBase>(root, name);
        }

        public static VELNOZO.VELNOZOWindowBase GetVELNOZOWindowBase(GameObject root)
        {
            return root.GetComponent<VELNOZO.VELNOZOWindowBase>();
        }

        public static VELNOZO.VELNOZOChatBoxBase FindVELNOZOChatBoxBase(GameObject root, string name)
        {
            return FindComponent<VELNOZO.VELNOZOChatBoxBase>(root, name);
        }

        public static VELNOZO.VELNOZOChatBoxBase GetVELNOZOChatBoxBase(GameObject root)
        {
            return root.GetComponent<VELNOZO.VELNOZOChatBoxBase>();
        }

        public static VELNOZO.VELNOZOChatBox FindVELNOZOChatBox(GameObject root, string name)
        {
            return FindComponent<VELNOZO.VELNOZOChatBox>(root, name);
        }

        public static VELNOZO.VELNOZOChatBox GetVELNOZOChatBox(GameObject root)
        {
            return root.GetComponent<VELNOZO.VELNOZOChatBox>();
        }

        public static VELNOZO.VELNOZOChatBoxList FindVELNOZOChatBoxList(GameObject root, string name)
        {
            return FindComponent<VELNOZO.VELNOZOChatBoxList>(root, name);
        }

        public static VELNOZO.VELNOZOChatBoxList GetVELNOZOChatBoxList(GameObject root)
        {
            return root.GetComponent<VELNOZO.VELNOZOChatBoxList>();
        }

        public static VELNOZO.VELNOZOSlotItemBase FindSlotItemBase(GameObject root, string name)
        {
            return FindComponent<VELNOZO.VELNOZOSlotItemBase>(root, name);
        }

        public static VELNOZO.VELNOZOSlotItemBase GetSlotItemBase(GameObject root)
        {
            return root.GetComponent<VELNOZO.VELNOZOSlotItemBase>();
        }

        public static VELNOZO.BagScrollView FindBagScrollView(GameObject root, string name)
        {
            return FindComponent<VELNOZO.BagScrollView>(root, name);
        }

        public static VELNOZO.BagScrollView GetBagScrollView(GameObject root)
        {
            return root.GetComponent<VELNOZO.BagScrollView>();
        }

        public static VELNOZO.BaseScrollView FindBaseScrollView(GameObject root, string name)
        {
            return FindComponent<VELNOZO.BaseScrollView>(root, name);
        }

        public static VELNOZO.BaseScrollView GetBaseScrollView(GameObject root)
        {
            return root.GetComponent<VELNOZO.BaseScrollView>();
        }

        public static VELNOZO.TeamSlotView FindTeamSlotView(GameObject root, string name)
        {
            return FindComponent<VELNOZO.TeamSlotView>(root, name);
        }

        public static VELNOZO.TeamSlotView GetTeamSlotView(GameObject root)
        {
            return root.GetComponent<VELNOZO.TeamSlotView>();
        }
        
        public static VELNOZO.normalSkillSlotItem FindNormalSkillSlotItem(GameObject root, string name)
        {
            return FindComponent<VELNOZO.normalSkillSlotItem>(root, name);
        }

        public static VELNOZO.normalSkillSlotItem GetNormalSkillSlotItem(GameObject root)
        {
            return root.GetComponent<VELNOZO.normalSkillSlotItem>();
        }
        

        public static VELNOZO.VELNOZOCheckBox FindCheckBox(GameObject root, string name)
        {
            return FindComponent<VELNOZO.VELNOZOCheckBox>(root, name);
        }

        public static VELNOZO.VELNOZOCheckBox GetCheckBox(GameObject root)
        {
            return root.GetComponent<VELNOZO.VELNOZOCheckBox>();
        }

        #endregion

        #region VELNOZOWindowLua
        public static VELNOZOWindowLua FindWindowLua(GameObject root, string name)
        {
            return FindComponent<VELNOZOWindowLua>(root, name);
        }

        public static VELNOZOWindowLua GetWindowLua(GameObject root)
        {
            return root.GetComponent<VELNOZOWindowLua>();
        }

        public static EnhancedScrollerCellViewLua FindEnhancedScrollerCellViewLua(GameObject root, string name)
        {
            return FindComponent<EnhancedScrollerCellViewLua>(root, name);
        }

        public static EnhancedScrollerCellViewLua GetEnhancedScrollerCellViewLua(GameObject root, string name)
        {
            return root.GetComponent<EnhancedScrollerCellViewLua>();
        }

        public static EnhancedScrollerLua FindEnhancedScrollerLua(GameObject root, string name)
        {
            return FindComponent<EnhancedScrollerLua>(root, name);
        }

        public static EnhancedScrollerLua GetEnhancedScrollerLua(GameObject root, string name)
        {
            return root.GetComponent<EnhancedScrollerLua>();
        }

        public static ImageEx FindImageEx(GameObject root, string name)
        {
            return FindComponent<ImageEx>(root, name);
        }

        public static ImageEx GetImageEx(GameObject root)
        {
            return root.GetComponent<ImageEx>();
        }

        public static VELNOZO.ItemTipsCMP FindItemTipsCMP(GameObject root, string name)
        {
            return FindComponent<VELNOZO.ItemTipsCMP>(root, name);
        }

        public static VELNOZO.ItemTipsCMP GetItemTipsCMP(GameObject root)
        {
            return root.GetComponent<VELNOZO.ItemTipsCMP>();
        }

        public static VELNOZO.EquipTipsCMP FindEquipTipsCMP(GameObject root, string name)
        {
            return FindComponent<VELNOZO.EquipTipsCMP>(root, name);
        }

        public static VELNOZO.EquipTipsCMP GetEquipTipsCMP(GameObject root)
        {
            return root.GetComponent<VELNOZO.EquipTipsCMP>();
        }

        public static VELNOZO.StoneTipsCMP FindStoneTipsCMP(GameObject root, string name)
        {
            return FindComponent<VELNOZO.StoneTipsCMP>(root, name);
        }

        public static VELNOZO.StoneTipsCMP GetStoneTipsCMP(GameObject root)
        {
            return root.GetComponent<VELNOZO.StoneTipsCMP>();
        }

        public static VELNOZO.VELNOZOAutoLayout FindAutoLayout(GameObject root, string name)
        {
            return FindComponent<VELNOZO.VELNOZOAutoLayout>(root, name);
        }

        public static VELNOZO.VELNOZOAutoLayout GetAutoLayout(GameObject root)
        {
            return root.GetComponent<VELNOZO.VELNOZOAutoLayout>();
        }

        public static VELNOZO.VELNOZOComboScrollView FindComboScrollView(GameObject root, string name)
        {
            return FindComponent<VELNOZO.VELNOZOComboScrollView>(root, name);
        }

        public static VELNOZO.VELNOZOComboScrollView GetComboScrollView(GameObject root)
        {
            return root.GetComponent<VELNOZO.VELNOZOComboScrollView>();
        }

        public static ToggleGroup FindToggleGroup(GameObject root, string name)
        {
            return FindComponent<ToggleGroup>(root, name);
        }

        public static ToggleGroup GetToggleGroup(GameObject root)
        {
            return root.GetComponent<ToggleGroup>();
        }

        public static VELNOZO.VELNOZOSimpleList FindSimpleList(GameObject root, string name)
        {
            return FindComponent<VELNOZO.VELNOZOSimpleList>(root, name);
        }

        public static VELNOZO.VELNOZOSimpleList GetSimpleList(GameObject root)
        {
            return root.GetComponent<VELNOZO.VELNOZOSimpleList>();
        }

        public static SpriteAnimationPlayer FindSpriteAnimationPlayer(GameObject root, string name)
        {
            return FindComponent<SpriteAnimationPlayer>(root, name);
        }

        public static SpriteAnimationPlayer GetSpriteAnimationPlayer(GameObject root)
        {
            return root.GetComponent<SpriteAnimationPlayer>();
        }

        public static VELNOZO.UIMapSystem.SingleItem VELNOZO_GetSingleItem(GameObject root)
        {
            return root.GetComponent<VELNOZO.UIMapSystem.SingleItem>();
        }
        #endregion

        /// <summary>
        /// GetComponentInChildren checks the object itself first and then its active descendants,
        /// so only the first Animation found is restarted. When none exists, the method returns
        /// without doing anything.
        /// </summary>
        public static void FindAnimationAndActive(GameObject Obj, string Animationstr)
        {
            Animation compentent = Obj.GetComponentInChildren<Animation>();
            if (compentent)
            {
                // Stopping first resets any clip already running, so Play always starts the named
                // clip from its beginning instead of continuing a previous playback.
                compentent.Stop();
                compentent.Play(Animationstr);
            }
            else
            {
                return;
            }
        }

        public static void GrayUIActor(GameObject Obj)
        {
        }

        /// <summary>
        /// Runs the chunk on the main Lua state. The second argument is the chunk name reported in
        /// Lua error messages, so errors from this call are labelled "LuaState.cs".
        /// </summary>
        public static void DoLuaStr(string LuaStr)
        {
            LuaState lua = LuaClient.GetMainState();
            lua.DoString(LuaStr, "LuaState.cs");
        }

        /// <summary>
        /// The object must carry a DOTweenAnimation. DORestart(false) rewinds the tween to its
        /// stored start values rather than starting from the object's current state.
        /// </summary>
        public static void PlayDoTweenAnimation(GameObject obj)
        {
            DOTweenAnimation doTweenAnimation = obj.GetComponent<DOTweenAnimation>();
            doTweenAnimation.DORestart(false);
        }

        /// <summary>
        /// A null or empty child writes to the Text on transform itself. Otherwise the child path
        /// is resolved with Find, and a missing child or a missing Text raises a
        /// NullReferenceException.
        /// </summary>
        public static void TransformSetText(Transform transform, string child, string text)
        {
            if (!string.IsNullOrEmpty(child))
            {
                transform.Find(child).GetComponent<Text>().text = text;
            }
            else
            {
                transform.GetComponent<Text>().text = text;
            }
        }

        /// <summary>
        /// Only a null child falls back to transform itself; unlike TransformSetText, an empty
        /// string is passed to Find like any other path.
        /// </summary>
        public static void TransformSetTMPText(Transform transform, string child, string text)
        {
            if (null != child)
            {
                transform.Find(child).GetComponent<TMPro.TextMeshProUGUI>().text = text;
            }
            else
            {
                transform.GetComponent<TMPro.TextMeshProUGUI>().text = text;
            }
        }

        /// <summary>
        /// Same child rule as TransformSetTMPText: only null targets transform itself, and the icon
        /// name is handed to the VELNOZOImage found there.
        /// </summary>
        public static void TransformSetIcon(Transform transform, string child, string text)
        {
            if (null != child)
            {
                transform.Find(child).GetComponent<VELNOZO.VELNOZOImage>().SetIcon(text);
            }
            else
            {
                transform.GetComponent<VELNOZO.VELNOZOImage>().SetIcon(text);
            }
        }

        /// <summary>
        /// The child count is read once before the loop, because each pass detaches a child and
        /// shrinks the live count. For example, with 3 children the loop runs 3 times and takes
        /// child 0 each time.
        /// </summary>
        public static void DestoryAllChildren(GameObject root)
        {
            int iChildCount = root.transform.childCount;
            for (int i = 0; i < iChildCount; i++)
            {
                // Index 0 is always used because detaching the previous first child moves the next
                // one into slot 0.
                Transform tran = root.transform.GetChild(0);
                // Destroy only takes effect at the end of the frame, so detaching first makes
                // childCount drop to zero at once and keeps later layout or iteration code from
                // seeing the dying children. Passing false skips recomputing world transforms for
                // objects about to be destroyed.
                tran.SetParent(null, false);
                UnityEngine.Object.Destroy(tran.gameObject);
            }
        }

        /// <summary>
        /// The component is looked up by its type name as a string, and a name that matches nothing
        /// leaves the object unchanged. Destroy is deferred, so the component is still present
        /// until the end of the frame.
        /// </summary>
        public static void DestoryCompoment(GameObject obj, string compomentName)
        {
            var comp = obj.GetComponent(compomentName);
            if (null != comp)
                UnityEngine.Object.Destroy(comp);
        }

        public static VELNOZO.RollNumText FindRollNumText(GameObject root, string name)
        {
            return FindComponent<VELNOZO.RollNumText>(root, name);
        }

        public static VELNOZO.RollNumText GetRollNumText(GameObject root)
        {
            return root.GetComponent<VELNOZO.RollNumText>();
        }

        /// <summary>
        /// Converts an object to show its picture through a RawImage driven by the skin loader. It
        /// is idempotent: calling it twice reuses the existing RawImage and loader instead of
        /// adding duplicates.
        /// </summary>
        public static VELNOZO.CSGUIUISkinLoader AddCSGUIUISkinLoaderCompoment(GameObject obj)
        {
			// Unity allows only one Graphic component per GameObject, so the Image must be removed
			// immediately; a deferred Destroy would make the following AddComponent<RawImage>
			// fail.
			Image img = obj.GetComponent<Image>();
            if (null != img)
                UnityEngine.Object.DestroyImmediate(img);
            RawImage rawimg = obj.GetComponent<RawImage>();
            // An existing RawImage is kept, so any texture already assigned to it remains in
            // place.
            if (null == rawimg)
            {
                rawimg = obj.AddComponent<RawImage>();
            }

            VELNOZO.CSGUIUISkinLoader loader = obj.GetComponent<VELNOZO.CSGUIUISkinLoader>();
            if (null == loader)
            {
                loader = obj.AddComponent<VELNOZO.CSGUIUISkinLoader>();
            }
            // Wires the loader to the RawImage on every call, including when both already existed,
            // so the loader always targets the graphic on this object.
            loader.rawImage = rawimg;
            return loader;
        }

        /// <summary>
        /// The "N0" specifier groups thousands and rounds to no decimals using the current culture.
        /// For example, 1234567.6 becomes "1,234,568" under an English culture, and other cultures
        /// may use spaces or dots as separators. The specifier applies only to numeric arguments.
        /// </summary>
        public static string FormatToThousands(object text)
        {
            return String.Format("{0:N0}", text);
        }

        /// <summary>
        /// Produces one single-character string per UTF-16 code unit, e.g. "abc" gives
        /// {"a","b","c"}. An empty string gives an empty array, and a character outside the Basic
        /// Multilingual Plane is split into two unreadable halves.
        /// </summary>
        public static string[] SplitString(string str)
        {
            string[] strs = new string[str.Length];
            for (int i = 0; i < str.Length; i++)
            {
                strs[i] = (str[i].ToString());
            }

            return strs;
        }

        /// <summary>
        /// The index is zero-based over UTF-16 code units; an index outside 0..Length-1 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string GetStrIndex(string str, int index)
        {
            return str[index].ToString();
        }

        /// <summary>
        /// Counts UTF-16 code units, not visible characters, so one emoji can count as 2.
        /// </summary>
        public static int GetStrLen(string str)
        {
            return str.Length;
        }

        /// <summary>
        /// Expects "#RRGGBB": character 0 is skipped and each following pair is read as
        /// hexadecimal. For example, "#FF8000" gives r=255, g=128, b=0, i.e. Color(1, 0.502, 0)
        /// with alpha 1. A shorter string throws ArgumentOutOfRangeException and non-hex digits
        /// throw FormatException.
        /// </summary>
        public static Color HTMLRGBTOColor(string strHxColor)
        {
            // Any alpha pair after the sixth hex digit is ignored, because only the first three
            // pairs are read.
            int r = Convert.ToInt32(strHxColor.Substring(1, 2), 16);
            int g = Convert.ToInt32(strHxColor.Substring(3, 2), 16);
            int b = Convert.ToInt32(strHxColor.Substring(5, 2), 16);
            return new Color(r / 255.0f, g / 255.0f, b / 255.0f);
        }

        /// <summary>
        /// The integer is cast to eEntityType without a range check, so a value outside the enum is
        /// passed on unchanged.
        /// </summary>
        public static void AddUIShowDamgeType(int EnType)
        {
            eEntityType enType = (eEntityType)EnType;
            GameState.SkillControl.AddShowDamegeType(enType);
        }

        /// <summary>
        /// Same cast as AddUIShowDamgeType, forwarded to the removal call.
        /// </summary>
        public static void RemoveUIShowDamgeType(int EnType)
        {
            eEntityType enType = (eEntityType)EnType;
            GameState.SkillControl.RemoveShowDamgeType(enType);
        }

        /// <summary>
        /// The flag is Unity's worldPositionStays: true keeps the window at the same place on
        /// screen, while false keeps its local position relative to the new parent.
        /// </summary>
        public static void VELNOZOWindowLua_SetParent(VELNOZOWindowLua comp, Transform parent, bool flag)
        {
            comp.transform.SetParent(parent, flag);
        }

        /// <summary>
        /// Forwards to the window component; index selects one of that component's registered
        /// children, as in every other VELNOZOWindowLua_* helper.
        /// </summary>
        public static void VELNOZOWindowLua_SetLocalPosX(VELNOZOWindowLua comp, int index, int x)
        {
            comp.SetChildLocalPosX(index, x);
        }

        public static void VELNOZOWindowLua_SetLocalPosY(VELNOZOWindowLua comp, int index, int y)
        {
            comp.SetChildLocalPosY(index, y);
        }

        public static void VELNOZOWindowLua_SetLocalPos(VELNOZOWindowLua comp, int index, int x, int y)
        {
            comp.SetChildLocalPos(index, x, y);
        }

        /// <summary>
        /// An empty or null child name applies the icon to the window's own GameObject; otherwise
        /// the named child receives it. native is passed through unchanged to the sprite-setting
        /// call.
        /// </summary>
        public static void VELNOZOWindowLua_LoadIcon(VELNOZOWindowLua comp, string name, string iconname, bool native)
        {
            if (string.IsNullOrEmpty(name))
            {
                comp.SetSpriteAtlas(comp.gameObject, iconname, native);
            }
            else
            {
                comp.SetSpriteAtlasWithName(name, iconname, native);
            }
        }

        public static void VELNOZOWindowLua_SetText(VELNOZOWindowLua comp, int index, string txt)
        {
            comp.SetChildText(index, txt);
        }

        public static void VELNOZOWindowLua_SetIcon(VELNOZOWindowLua comp, int index, string iconname, bool native)
        {
            comp.SetChildIcon(index, iconname, native);
        }

        /// <summary>
        /// A negative index toggles the whole window object, e.g. index -1 with false hides it.
        /// Zero or greater toggles only the child at that index.
        /// </summary>
        public static void VELNOZOWindowLua_SetActive(VELNOZOWindowLua comp, int index, bool flag)
        {
            if (0 > index)
            {
                comp.gameObject.SetActive(flag);
            }
            else
            {
                comp.SetChildActive(index, flag);
            }
        }

        public static void VELNOZOWindowLua_SetTMProText(VELNOZOWindowLua comp, int index, string txt)
        {
            comp.SetChildTMProText(index, txt);
        }

        /// <summary>
        /// Passes the current, target and maximum values to the timed progress setter; this helper
        /// does no clamping or checking of them.
        /// </summary>
        public static void VELNOZOWindowLua_SetProgressOntime(VELNOZOWindowLua comp, int index, int current, int target, int max)
        {
            comp.SetChildProgressOnTime(index, current, target, max);
        }

        /// <summary>
        /// Plain int overload of the progress setter; use the Int64 or UInt64 variants below for
        /// values above 2147483647.
        /// </summary>
        public static void VELNOZOWindowLua_SetProgress(VELNOZOWindowLua comp, int index, int val, int max)
        {
            comp.SetChildProgress(index, val, max);
        }

        /// <summary>
        /// Separate Int64 and UInt64 versions let Lua pass progress values beyond the int range
        /// without truncation.
        /// </summary>
        public static void VELNOZOWindowLua_SetProgressInt64(VELNOZOWindowLua comp, int index, Int64 val, Int64 max)
        {
            comp.SetChildProgressInt64(index, val, max);
        }

        public static void VELNOZOWindowLua_SetProgressUInt64(VELNOZOWindowLua comp, int index, UInt64 val, UInt64 max)
        {
            comp.SetChildProgressUInt64(index, val, max);
        }

        public static void VELNOZOWindowLua_SetChildSpriteByPrefabIndex(VELNOZOWindowLua comp, int index, int spid, bool native)
        {
            comp.SetChildSpriteByPrefabIndex(index, spid, native);
        }

        /// <summary>
        /// With removeAllListeners true the new action replaces earlier click handlers; with false
        /// it is added alongside them.
        /// </summary>
        public static void VELNOZOWindowLua_SetButtonClick(VELNOZOWindowLua comp, int index, UnityAction action, bool removeAllListeners)
        {
            comp.SetChildButtonClick(index, action, removeAllListeners);
        }

        /// <summary>
        /// Besides the enable flag, an integer gray value is forwarded to the button setter as
        /// given.
        /// </summary>
        public static void VELNOZOWindowLua_SetButtonEnable(VELNOZOWindowLua comp, int index, bool flag, int gray)
        {
            comp.SetChildButtonEnable(index, flag, gray);
        }

        public static void VELNOZOWindowLua_SetButtonInteractable(VELNOZOWindowLua comp, int index, bool flag)
        {
            comp.SetChildButtonInteractable(index, flag);
        }

        public static void VELNOZOWindowLua_SwitchParent(VELNOZOWindowLua comp, int i0, int i1, bool flag)
        {
            comp.SwitchChildParent(i0, i1, flag);
        }

        public static void VELNOZOWindowLua_SetStarLabel(VELNOZOWindowLua comp, int index, int starNum)
        {
            comp.SetChildStarLabel(index, starNum);
        }

        public static void VELNOZOWindowLua_SetCheckBox(VELNOZOWindowLua comp, int index, bool flag)
        {
            comp.SetChildCheckBox(index, flag);
        }

        public static void VELNOZOWindowLua_SetSlotItem(VELNOZOWindowLua comp, int index, string icon, int quality)
        {
            comp.SetChildSlotItem(index, icon, quality);
        }

        public static void VELNOZOWindowLua_SetSlotItemWithCount(VELNOZOWindowLua comp, int index, string icon, string count)
        {
            comp.SetChildSlotItemWithCount(index, icon, count);
        }

        public static void VELNOZOWindowLua_SetStarSlot(VELNOZOWindowLua comp, int index, string icon, int quality, int totalNum, int solidNum)
        {
            comp.SetChildStarSlot(index, icon, quality, totalNum, solidNum);
        }


        /// <summary>
        /// The child at index must carry a VELNOZOSlotItemBase, or the calls below raise a
        /// NullReferenceException. Icon, count string and quality are applied in that order.
        /// </summary>
        public static void VELNOZOWindowLua_InitSlotItem(VELNOZOWindowLua comp, int index, string icon, string count, int quality)
        {
            VELNOZOSlotItemBase item = comp.GetChildTransform(index).GetComponent<VELNOZOSlotItemBase>();
            item.SetIcon(icon);
            item.SetItemCount(count);
            item.SetIconQuality(quality);
        }

        public static void VELNOZOWindowLua_ClearSlotItem(VELNOZOWindowLua comp, int index)
        {
            VELNOZOSlotItemBase item = comp.GetChildTransform(index).GetComponent<VELNOZOSlotItemBase>();
            item.ClearItem();
        }

        /// <summary>
        /// Same as InitSlotItem but for a BagGridItem child, and it also sets the bind icon's
        /// visibility.
        /// </summary>
        public static void VELNOZOWindowLua_InitSlotBagGridItem(VELNOZOWindowLua comp, int index, string icon, string count, int quality, bool bindFlag)
        {
            BagGridItem item = comp.GetChildTransform(index).GetComponent<BagGridItem>();
            item.SetIcon(icon);
            item.SetItemCount(count);
            item.SetIconQuality(quality);
            item.SetBindIconActive(bindFlag);
        }

        /// <summary>
        /// Fullest bag-slot setup: it adds the new flag and the up icon to everything
        /// InitSlotBagGridItem sets.
        /// </summary>
        public static void VELNOZOWindowLua_InitSlotBagGridItemFull(VELNOZOWindowLua comp, int index, string icon, string count, int quality, bool bindFlag, bool newFlag, bool upFlag)
        {
            BagGridItem item = comp.GetChildTransform(index).GetComponent<BagGridItem>();
            item.SetIcon(icon);
            item.SetItemCount(count);
            item.SetIconQuality(quality);
            item.SetBindIconActive(bindFlag);
            item.SetNewFlag(newFlag);
            item.SetUpIconActive(upFlag);
        }

        /// <summary>
        /// Besides the visuals, it stores the item ID and series on the slot, so later click
        /// handling can identify the item.
        /// </summary>
        public static void VELNOZOWindowLua_InitSlotItemWithName(VELNOZOWindowLua comp, int index, string icon, string count, int quality, string indextext, int itemId, Int64 series)
        {
            VELNOZOSlotItemBase item = comp.GetChildTransform(index).GetComponent<VELNOZOSlotItemBase>();
            item.SetIcon(icon);
            item.SetItemCount(count);
            item.SetIconQuality(quality);
            item.SetIndexText(indextext);
            item.SetItemID(itemId);
            item.SetSeries(series);
        }

        /// <summary>
        /// Integer codes Lua passes as "which" to the three slot helpers below. Only eIcon through
        /// eNewFlag (0 to 7) are handled by any of them; codes 8 to 14, and integers outside the
        /// enum, fall through every switch and change nothing.
        /// </summary>
        enum SlotActiveFlag
        {
            eIcon = 0,
            eCount = 1,
            eIndex = 2,
            eQuality = 3,
            eLock = 4,
            eUpIcon = 5,
            eBindIcon = 6,
            eNewFlag = 7,
            eGray = 8,
            eSelect = 9,
            eSlot = 10,
            eName = 11,
            eDrag = 12,
            eCopy = 13,
            eNative = 14,
        }

        /// <summary>
        /// Codes 0 to 3 act on VELNOZOSlotItemBase parts, and codes 4 to 7 on BagGridItem, so the
        /// child must carry the matching component. For example, which=6 calls SetBindIconActive on
        /// a BagGridItem.
        /// </summary>
        public static void VELNOZOWindowLua_SetSlotItemActive(VELNOZOWindowLua comp, int index, int which, bool flag)
        {

            switch ((SlotActiveFlag)which)
            {
                case SlotActiveFlag.eIcon:
                    {
                        // Each case looks up the component itself, so a code that matches no case
                        // never touches the child at all.
                        VELNOZOSlotItemBase item = comp.GetChildTransform(index).GetComponent<VELNOZOSlotItemBase>();
                        item.SetIconActive(flag);
                        break;
                    }   
                case SlotActiveFlag.eCount:
                    {
                        VELNOZOSlotItemBase item = comp.GetChildTransform(index).GetComponent<VELNOZOSlotItemBase>();
                        // Count, index and quality visibility are switched on the field objects
                        // directly, not through a setter on the slot.
                        item.txtCount.gameObject.SetActive(flag);
                        break;
                    }
                case SlotActiveFlag.eIndex:
                    {
                        VELNOZOSlotItemBase item = comp.GetChildTransform(index).GetComponent<VELNOZOSlotItemBase>();
                        item.txtIndex.gameObject.SetActive(flag);
                        break;
                    }
                case SlotActiveFlag.eQuality:
                    {
                        VELNOZOSlotItemBase item = comp.GetChildTransform(index).GetComponent<VELNOZOSlotItemBase>();
                        item.qualityIcon.gameObject.SetActive(flag);
                        break;
                    }
                case SlotActiveFlag.eLock:
                    {
                        BagGridItem item = comp.GetChildTransform(index).GetComponent<BagGridItem>();
                        item.SetIsLock(flag);
                        break;
                    }
                case SlotActiveFlag.eUpIcon:
                    {
                        BagGridItem item = comp.GetChildTransform(index).GetComponent<BagGridItem>();
                        item.SetUpIconActive(flag);
                        break;
                    }
                case SlotActiveFlag.eBindIcon:
                    {
                        BagGridItem item = comp.GetChildTransform(index).GetComponent<BagGridItem>();
                        item.SetBindIconActive(flag);
                        break;
                    }
                case SlotActiveFlag.eNewFlag:
                    {
                        BagGridItem item = comp.GetChildTransform(index).GetComponent<BagGridItem>();
                        item.SetNewFlag(flag);
                        break;
                    }
            }
        }

        /// <summary>
        /// Only eIcon, eCount, eIndex and eLock take text; the quality and flag codes are accepted
        /// but ignored.
        /// </summary>
        public static void VELNOZOWindowLua_SetSlotItemText(VELNOZOWindowLua comp, int index, int which, string txt)
        {


            switch ((SlotActiveFlag)which)
            {
                case SlotActiveFlag.eIcon:
                    {
                        VELNOZOSlotItemBase item = comp.GetChildTransform(index).GetComponent<VELNOZOSlotItemBase>();
                        item.SetIcon(txt);
                        break;
                    }
                case SlotActiveFlag.eCount:
                    {
                        VELNOZOSlotItemBase item = comp.GetChildTransform(index).GetComponent<VELNOZOSlotItemBase>();
                        item.SetItemCountString(txt);
                        break;
                    }
                case SlotActiveFlag.eIndex:
                    {
                        VELNOZOSlotItemBase item = comp.GetChildTransform(index).GetComponent<VELNOZOSlotItemBase>();
                        // The index label's text is written through its Text component, so
                        // txtIndex must carry one.
                        item.txtIndex.GetComponent<Text>().text = txt;
                        break;
                    }
                // These codes carry no text meaning, so they break out without touching the child.
                case SlotActiveFlag.eQuality:
                case SlotActiveFlag.eUpIcon:
                case SlotActiveFlag.eBindIcon:
                case SlotActiveFlag.eNewFlag:
                    {
                        break;
                    }
                case SlotActiveFlag.eLock:
                    {
                        BagGridItem item = comp.GetChildTransform(index).GetComponent<BagGridItem>();
                        // eLock writes the lock caption on a BagGridItem; this is the only text
                        // case that needs that component.
                        item.lockText.GetComponent<Text>().text = txt;
                        break;
                    }
            }
        }

        /// <summary>
        /// Numeric counterpart of SetSlotItemText. Quality and count take the number directly, and
        /// eIndex stores it as the item ID. The remaining codes are ignored.
        /// </summary>
        public static void VELNOZOWindowLua_SetSlotItemNumber(VELNOZOWindowLua comp, int index, int which, int number)
        {
            switch ((SlotActiveFlag)which)
            {
                case SlotActiveFlag.eIcon:
                case SlotActiveFlag.eUpIcon:
                case SlotActiveFlag.eBindIcon:
                case SlotActiveFlag.eNewFlag:
                    {
                        break;
                    }
                case SlotActiveFlag.eQuality:
                    {
                        VELNOZOSlotItemBase item = comp.GetChildTransform(index).GetComponent<VELNOZOSlotItemBase>();
                        item.SetIconQuality(number);
                        break;
                    }
                case SlotActiveFlag.eCount:
                    {
                        VELNOZOSlotItemBase item = comp.GetChildTransform(index).GetComponent<VELNOZOSlotItemBase>();
                        item.SetItemCount(number);
                        break;
                    }
                case SlotActiveFlag.eIndex:
                    {
                        VELNOZOSlotItemBase item = comp.GetChildTransform(index).GetComponent<VELNOZOSlotItemBase>();
                        // Under this code the number is stored as the item ID, not as index text.
                        item.SetItemID(number);
                        break;
                    }
            }
        }

        /// <summary>
        /// The child must carry a VELNOZOSlotItemBase; the flag shows or hides its icon prefix.
        /// </summary>
        public static void VELNOZOWindowLua_SetIconPrefixActive(VELNOZOWindowLua comp, int index, bool flag)
        {
            VELNOZOSlotItemBase item = comp.GetChildTransform(index).GetComponent<VELNOZOSlotItemBase>();
            item.SetActiveIconPrefix(flag);
        }


        /// <summary>
        /// Hands the pointer delegate to the slot, which is then responsible for invoking it.
        /// </summary>
        public static void VELNOZOWindowLua_SetSlotClick(VELNOZOWindowLua comp, int index, OnPointerEventDelegate action)
        {
            VELNOZOSlotItemBase item = comp.GetChildTransform(index).GetComponent<VELNOZOSlotItemBase>();
            item.SetClickEvent(action);
        }

        /// <summary>
        /// The child at index must carry a Text component. The text is replaced and its scale
        /// punched, so a changing number visibly pulses.
        /// </summary>
        public static void VELNOZOWindowLua_SetTextDOPunchScale(VELNOZOWindowLua comp, int index, string text, float endX, float endY, float duration, int vibrato, float elasticity)
        {
            Text item = comp.GetChildTransform(index).GetComponent<Text>();
            // DOKill(false) stops earlier tweens on this transform without jumping them to their
            // end, so only the newest punch runs when calls come quickly.
            item.transform.DOKill(false);
            // The punch vector is (endX, endY, 1); vibrato sets how many oscillations occur, and
            // elasticity (0 to 1) sets how far the scale swings back.
            item.transform.DOPunchScale(new Vector3(endX, endY, 1), duration, vibrato, elasticity);
            item.text = text;
        }

        public static void VELNOZOWindowLua_SetRectAnchors(VELNOZOWindowLua comp, int index, float xAnchors, float yAnchors, float xPivot, float yPivot)
        {
            comp.SetChildAnchors(index, xAnchors, yAnchors, xPivot, yPivot);
        }

        /// <summary>
        /// isSameX and isSameY are forwarded with the target world position, which lets the window
        /// keep the child's current coordinate on either axis.
        /// </summary>
        public static void VELNOZOWindowLua_SetWorldPos(VELNOZOWindowLua comp, int index, bool isSameX, bool isSameY, Vector3 pos)
        {
            comp.SetChildWorldPos(index, isSameX, isSameY, pos);
        }

        /// <summary>
        /// Triggers the child button's click handlers from code, as if the user had pressed it.
        /// </summary>
        public static void VELNOZOWindowLua_SetButtonClickInvoke(VELNOZOWindowLua comp, int index)
        {
            comp.SetChildButtonInvoke(index);
        }

        /// <summary>
        /// The animated flag chooses between an animated change and an immediate jump to the new
        /// value.
        /// </summary>
        public static void VELNOZOWindowLua_SetAttrFloatValue(VELNOZOWindowLua comp, int index, float value, bool animated)
        {
            comp.SetChildAttrFloatValue(index, value, animated);
        }

        public static void VELNOZOWindowLua_SetAttrLabelAndValue(VELNOZOWindowLua comp, int index, string labelName, float value, bool animated)
        {
            comp.SetChildAttrLabelAndFloatValue(index, labelName, value, animated);
        }

        /// <summary>
        /// The base and target values are forwarded as a pair, so the child can show both the
        /// current and the resulting value.
        /// </summary>
        public static void VELNOZOWindowLua_SetAttrInitValue(VELNOZOWindowLua comp, int index, float fBase, float fTarget)
        {
            comp.SetChildAttrInitValue(index, fBase, fTarget);
        }

        public static void VELNOZOWindowLua_SetAttrLabelIconAndValue(VELNOZOWindowLua comp, int index, string labelName, string iconnname, float fBase, float fTarget)
        {
            comp.SetChildAttrInitValueAndIcon(index, labelName, iconnname, fBase, fTarget);
        }


        public static void VELNOZOWindowLua_SetAttrInitLabelAndValue(VELNOZOWindowLua comp, int index, string labelName, float fBase, float fTarget)
        {
            comp.SetChildAttrInitLabelAndValue(index, labelName, fBase, fTarget);
        }

        public static void VELNOZOWindowLua_SetAttrValue(VELNOZOWindowLua comp, int index, string value)
        {
            comp.SetChildAttrValue(index, value);
        }

        public static void VELNOZOWindowLua_SetInitStarLabel(VELNOZOWindowLua comp, int index, int totalNum, int starNum)
        {
            comp.SetChildInitStarLabel(index, totalNum, starNum);
        }

        public static void VELNOZOWindowLua_SetAttr(VELNOZOWindowLua comp, int index, string lab, string val)
        {
            comp.SetChildAttr(index, lab, val);
        }

        /// <summary>
        /// Forwards the base and target values to the child's comparison display; this helper
        /// computes no difference itself.
        /// </summary>
        public static void VELNOZOWindowLua_SetAttrCompareFloatValue(VELNOZOWindowLua comp, int index, float fBase, float fTarget)
        {
            comp.SetChildAttrCompareFloatValue(index, fBase, fTarget);
        }

        public static void SetChildCSImageIcon(VELNOZOWindowLua comp, int index, string icon)
        {
            comp.SetChildCSImageIcon(index, icon);
        }

        /// <summary>
        /// The child must carry a VELNOZORadioGroupBase; selection is forwarded as given, with no
        /// range check here.
        /// </summary>
        public static void VELNOZOWindowLua_SetRadio(VELNOZOWindowLua comp, int index, int selection)
        {
            Transform tr = comp.GetChildTransform(index);
            tr.GetComponent<VELNOZORadioGroupBase>().SetRadio(selection);
        }

        /// <summary>
        /// The child must carry an ImageEx; graying is toggled on that image only.
        /// </summary>
        public static void VELNOZOWindowLua_SetGray(VELNOZOWindowLua comp, int index, bool gray)
        {
            Transform tr = comp.GetChildTransform(index);
            tr.GetComponent<ImageEx>().SetGray(gray);
        }

        /// <summary>
        /// The child must carry a VELNOZOButtonPressEventHandler. The handler is called through
        /// OnPressingCallback with an int argument.
        /// </summary>
        public static void VELNOZOWindowLua_SetPressingCallback(VELNOZOWindowLua comp,int index,  UnityAction<int> handler, bool clear)
        {
            Transform tr = comp.GetChildTransform(index);
            VELNOZOButtonPressEventHandler component = tr.GetComponent<VELNOZOButtonPressEventHandler>();

            // Without clear, every call adds another listener, so registering the same handler
            // twice makes it fire twice per event.
            if(clear)
            {
                component.OnPressingCallback.RemoveAllListeners();
            }
            component.OnPressingCallback.AddListener(handler);
        }

        /// <summary>
        /// Thin forwarders that let Lua drive the bag scroll view's cells by position.
        /// </summary>
        public static void BagScrollView_InitIconByIndex(VELNOZO.BagScrollView view, int index, string icon, string name, int quality)
        {
            view.InitIconByIndex(index, icon, name, quality);
        }

        public static void BagScrollView_InitItemByIndex(VELNOZO.BagScrollView view, int index, int itemId, Int64 series, string icon, string name, int count, int quality)
        {
            view.InitItemByIndex(index, itemId, series, icon, name, count, quality);
        }

        public static void BagScrollView_ClearItemByIndex(VELNOZO.BagScrollView view, int index)
        {
            view.ClearItemByIndex(index);
        }

        /// <summary>
        /// Empties the cell and sets its locked state in one call.
        /// </summary>
        public static void BagScrollView_ClearItemAndSetLockByIndex(VELNOZO.BagScrollView view, int index, bool locked)
        {
            view.ClearItemAndSetLockByIndex(index, locked);
        }

        public static void BagScrollView_ClearItemAndSetLockTextByIndex(VELNOZO.BagScrollView view, int index, string locktext)
        {
            view.ClearItemAndSetLockTextByIndex(index, locktext);
        }
        
        public static void VELNOZOStarBase_SetStarNumber(VELNOZOWindowLua comp, int index, int number)
        {
            comp.SetChildStarNumber(index, number);
        }

        /// <summary>
        /// Forwards the star count to the ground-star setter rather than the plain star setter.
        /// </summary>
        public static void VELNOZOStarBase_SetGroundStarNum(VELNOZOWindowLua comp, int index, int number)
        {
            comp.SetChildGroundStarNum(index, number);
        }

        public static void VELNOZOStarBase_SetChildSingleStar(VELNOZOWindowLua comp, int index, int number, bool otherfalse)
        {
            comp.SetChildSingleStar(index, number, otherfalse);
        }

        /// <summary>
        /// This overload shares the name VELNOZOStarBase_SetStarNumber with the one above, but with
        /// the extra bool it forwards to SetChildSingleGroundStar.
        /// </summary>
        public static void VELNOZOStarBase_SetStarNumber(VELNOZOWindowLua comp, int index, int number, bool otherfalse)
        {
            comp.SetChildSingleGroundStar(index, number, otherfalse);
        }

        public static void VELNOZOWindowLua_SetChildAnimationID(VELNOZOWindowLua comp, int index, int animationID)
        {
            comp.SetChildAnimationID(index, animationID);
        }

        public static DOTweenAnimation FindDOTweenAnimation(GameObject root, string name)
        {
            return FindComponent<DOTweenAnimation>(root, name);
        }

        public static DOTweenAnimation GetDOTweenAnimation(GameObject root)
        {
            return root.GetComponent<DOTweenAnimation>();
        }


        /// <summary>
        /// Same index-based text setter as the window helpers, but for any VELNOZOWidgetBase.
        /// </summary>
        public static void VELNOZOWidgetBase_SetText(VELNOZO.VELNOZOWidgetBase comp, int index, string txt)
        {
            comp.SetChildText(index, txt);
        }

        public static void VELNOZOWidgetBase_SetIcon(VELNOZO.VELNOZOWidgetBase comp, int index, string iconname, bool native)
        {
            comp.SetChildIcon(index, iconname, native);
        }

        /// <summary>
        /// Same rule as VELNOZOWindowLua_SetActive: a negative index toggles the widget object
        /// itself, and otherwise the indexed child.
        /// </summary>
        public static void VELNOZOWidgetBase_SetActive(VELNOZO.VELNOZOWidgetBase comp, int index, bool flag)
        {
            if (0 > index)
            {
                comp.gameObject.SetActive(flag);
            }
            else
            {
                comp.SetChildActive(index, flag);
            }
        }

        public static void VELNOZOWidgetBase_SetTMProText(VELNOZO.VELNOZOWidgetBase comp, int index, string txt)
        {
            comp.SetChildTMProText(index, txt);
        }

        /// <summary>
        /// The transform must carry a ChatWindowActorListItem; whichBG selects the row background
        /// and is forwarded unchanged.
        /// </summary>
        public static void ChatActorItem_Initialize(Transform tr, string name, string level, string icon, string state, int whichBG)
        {
            tr.GetComponent<ChatWindowActorListItem>().Initialize(name, level, icon, state, whichBG);
        }

        public static void ChatActorItem_RefreshState(Transform tr, string state, int whichBG)
        {
            tr.GetComponent<ChatWindowActorListItem>().RefreshState(state, whichBG);
        }

        public static void ChatActorItem_SetMarker(Transform tr, bool flag)
        {
            tr.GetComponent<ChatWindowActorListItem>().SetMarker(flag);
        }

        /// <summary>
        /// Returns pixel coordinates, with z holding the object's distance in front of the camera
        /// in world units. A tag that matches no active object makes camObj null and raises a
        /// NullReferenceException.
        /// </summary>
        public static Vector3 WorldToScreenPoint(string camTag, GameObject obj)
        {
            // When several active objects share the tag, only one of them is used, and the call
            // does not say which.
            GameObject camObj = GameObject.FindGameObjectWithTag(camTag);
            Camera cam = camObj.transform.GetComponent<Camera>();
            Vector3 vScreenPos = cam.WorldToScreenPoint(obj.transform.position);
            return vScreenPos;
        }

        /// <summary>
        /// The z of vct is the distance from the camera at which to place the point; with z=0 a
        /// perspective camera returns its own position, so callers must set a depth.
        /// </summary>
        public static Vector3 ScreenToWorldPoint(string camTag, Vector3 vct)
        {
            GameObject camObj = GameObject.FindGameObjectWithTag(camTag);
            Camera cam = camObj.transform.GetComponent<Camera>();
            Vector3 vScreenPos = cam.ScreenToWorldPoint(vct);
            return vScreenPos;
        }
        
        // 品质设置
        public static void QualitySet(int index)
        {
            // Maps 1, 2 and 3 to one, two and four bone weights per skinned vertex; any other
            // value leaves the current setting unchanged.
            if (index == 1)
            {
                QualitySettings.blendWeights = BlendWeights.OneBone;
            }
            else if (index == 2)
            {
                QualitySettings.blendWeights = BlendWeights.TwoBones;
            }
            else if (index == 3)
            {
                QualitySettings.blendWeights = BlendWeights.FourBones;
            }
        }

        // 切换省电模式
        public static void SaveModeChange(int changeValue)
        {
            // Any positive value switches to the power-saving resolution, and zero or negative
            // restores the normal one.
            if (changeValue > 0)
            {
                SavePowerModeSet.SetApplicationResolution();
            }
            else
            {
                SavePowerModeSet.RestoreResolution();
            }
        }

        public static DateTime GetDayTimeNow()
        {
            // Local wall-clock time, so it is affected by the device's time zone and by the user
            // changing the clock.
            DateTime dTime = DateTime.Now;
            return dTime;
        }

        // 杂项
        public static void Reboot()
        {
            // Delegates to the reboot helper; nothing in this class is reset beforehand.
            Helpers.RebootHelper.Reboot();
        }

        public static void Exit()
        {
            // Application.Quit is ignored in the editor and only closes built players.
            Application.Quit();
        }

        // 腾讯Bugly应用宝崩溃上报
        public static void NativeCrash()
        {
            // These three calls deliberately trigger a native, a Java and an ANR crash through the
            // crash-reporting helper, so reports can be checked end to end; they end or freeze the
            // app.
            Helpers.TencentBugly.Instance.NativeCrash();
        }
        public static void JavaCrash()
        {
            Helpers.TencentBugly.Instance.JavaCrash();
        }

        public static void ANRCrash()
        {
            Helpers.TencentBugly.Instance.ANRCrash();
        }

        public static string GetPlatform()
        {
            // Only Android is told apart; iOS, desktop and the editor all report "Else".
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                {
                    return "Android";
                }
            }
            return "Else";
        }
        public static string GetIPAddress()
        {
            // Reads the device's address through Unity's legacy networking API.
            return UnityEngine.Network.player.ipAddress;
        }

        #region 低内存时卸载所有资源
        public static void SystemLowMemoryClearAsset(int cullCountInPool, bool cullSelf, string[] cullSelfPoolNames)
        {
            // Forwards the pool cull count, whether to cull the named pools themselves, and the
            // list of pool names to the asset clear controller, which frees them immediately
            // rather than over time.
            AssetClearController.Instance.ClearAssetImmediate(cullCountInPool, cullSelf, cullSelfPoolNames);
        }

        #endregion
    }
}
