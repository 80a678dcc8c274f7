/*
 * Base behaviour for UI widgets, exposing small setter and getter helpers that Lua scripts call
 * through ToLua (members tagged NoToLua are left out of the Lua binding). Targets are reached in
 * two ways: by a name path resolved with Transform.Find relative to this widget, or by an integer
 * index into ChildTransformArray, where GetChildTransform also maps any negative index to the
 * widget itself. Awake caches the RectTransform, which WorldPos and the corner-based position
 * methods then use. Most helpers fetch one component from the chosen target and forward to it.
 * Sprite setters hand the Image to the spriteLoader inherited from VELNOZOResourceLoader.
 */
namespace VELNOZO
{
    using DG.Tweening;
    using LuaInterface;
    using System;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Subclasses override SetDataProp to take Lua data and use the index helpers below to drive
    /// child controls. The base class keeps no state of its own beyond the cached RectTransform and
    /// the child array.
    /// </summary>
    public class VELNOZOWidgetBase : VELNOZOResourceLoader
    {
        /// <summary>
        /// Set once in Awake with GetComponent, so it stays null for a widget whose object has no
        /// RectTransform.
        /// </summary>
        protected RectTransform m_thisRectTransform;

        /// <summary>
        /// True only when Awake found a RectTransform, so WorldPos tests a plain bool instead of
        /// comparing the component with null on every access.
        /// </summary>
        protected bool m_hasThisRectTransform;

        /// <summary>
        /// Filled in the inspector. Every index-based helper reads its target from this array, so
        /// an index is only valid for 0 to Length-1. Helpers that go through GetChildTransform also
        /// accept a negative index to mean the widget itself. OnDestroy sets it to null.
        /// </summary>
        [AdvancedInspector.Group("快速访问", 1), AdvancedInspector.Descriptor(Name = "子控件"), NoToLua]
        public Transform[] ChildTransformArray;

        public VELNOZOWidgetBase()
        {
        }

        public Vector3 GetWorldPos()
        {
            return this.WorldPos;
        }

        /// <summary>
        /// All three coordinates are applied through WorldPos, so the RectTransform or plain
        /// Transform branch is picked the same way as the getter.
        /// </summary>
        public void SetWorldPos(float x, float y, float z)
        {
            this.WorldPos = new Vector3(x, y, z);
        }

        /// <summary>
        /// Returns the world-space centre of the rect with z forced to 0. GetWorldCorners fills
        /// bottom-left, top-left, top-right, bottom-right, so v[0] and v[2] are opposite corners.
        /// Example: v[0]=(100,50) and v[2]=(300,150) give (100+200*0.5, 50+100*0.5, 0) =
        /// (200,100,0). The widget needs a RectTransform cached by Awake before this is called.
        /// </summary>
        public Vector3 GetWorldPosCC()
        {
            Vector3[] v = new Vector3[4];
            this.m_thisRectTransform.GetWorldCorners(v);
            return new Vector3(v[0].x + (v[2].x - v[0].x) * 0.5f, v[0].y + (v[2].y - v[0].y) * 0.5f, 0f);
        }

        /// <summary>
        /// Returns the bottom-left world corner unchanged, including its z. Like GetWorldPosCC, it
        /// needs the RectTransform cached in Awake.
        /// </summary>
        public Vector3 GetWorldPosLB()
        {
            Vector3[] v = new Vector3[4];
            this.m_thisRectTransform.GetWorldCorners(v);
            return v[0];
        }

        /// <summary>
        /// Shared resolver for the index helpers: any negative index, such as -1, returns this
        /// widget's own transform, and anything else indexes ChildTransformArray directly with no
        /// range check here.
        /// </summary>
        internal virtual Transform GetChildTransform(int index)
        {
            if (index < 0)
            {
                return this.transform;
            }
            return this.ChildTransformArray[index];
        }

        /// <summary>
        /// Debug helper that walks the whole hierarchy under go depth-first. It asks DOTween
        /// whether each component is a tween target and logs a warning naming every one that is
        /// still tweening.
        /// </summary>
        public static void LogTween(GameObject go)
        {
            Component[] comps = go.GetComponents<Component>();
            for (int i = 0; i < comps.Length; i++)
            {
                if (DOTween.IsTweening(comps[i]))
                {
                    Debug.LogWarningFormat("Tweening error {0} {1}", new object[] { comps[i].name, comps[i] });
                }
            }
            // The recursion goes through the static method on each child, so it covers
            // grandchildren at any depth and not just the direct children.
            for (int i = 0; i < go.transform.childCount; i++)
            {
                VELNOZOWidgetBase.LogTween(go.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Reads and writes world position through the cached RectTransform when there is one, and
        /// otherwise through the plain Transform. Before Awake has run the flag is still false, so
        /// the Transform branch is used.
        /// </summary>
        [AdvancedInspector.Inspect, AdvancedInspector.Group("runtime", 0x63), NoToLua]
        public Vector3 WorldPos
        {
            get
            {
                if (!this.m_hasThisRectTransform)
                {
                    return base.transform.position;
                }
                return this.m_thisRectTransform.position;
            }
            set
            {
                if (!this.m_hasThisRectTransform)
                {
                    base.transform.position = value;
                }
                else
                {
                    this.m_thisRectTransform.position = value;
                }
            }
        }

        /// <summary>
        /// The RectTransform and its flag are cached before base.Awake runs, so they are already
        /// set for anything the base Awake does.
        /// </summary>
        protected override void Awake()
        {
            this.m_thisRectTransform = base.GetComponent<RectTransform>();
            this.m_hasThisRectTransform = null != this.m_thisRectTransform;
            base.Awake();
        }

        /// <summary>
        /// Drops the reference to the child array before the base teardown; index helpers called
        /// after this will fail on the null array.
        /// </summary>
        protected override void OnDestroy()
        {
            this.ChildTransformArray = null;
            base.OnDestroy();
        }

        /// <summary>
        /// name is a path under this transform, for example "Icon" or "Panel/Icon". When nothing
        /// matches, an error naming both the path and this widget is logged and no load is
        /// attempted.
        /// </summary>
        public void SetSpriteAtlasWithName(string name, string iconPath, bool nativeSize = false)
        {
            Transform target = base.transform.Find(name);
            if (target)
            {
                this.SetSpriteAtlasFullOptions(name, target.gameObject, iconPath, nativeSize, true, true, true);
            }
            else
            {
                Debug.LogErrorFormat("SetSpriteWithName unable to find {0} from {1}", new object[] { name, base.name });
            }
        }

        /// <summary>
        /// A null obj falls back to this widget's own GameObject, and the object's name is passed
        /// on as the key.
        /// </summary>
        public void SetSpriteAtlas(GameObject obj, string iconPath, bool nativeSize = false)
        {
            obj = ((obj == null) ? base.gameObject : obj);
            this.SetSpriteAtlasFullOptions(obj.name, obj, iconPath, nativeSize, true, true, true);
        }

        /// <summary>
        /// Same lookup and error handling as SetSpriteAtlasWithName, but the sprite is given as an
        /// asset bundle name plus an asset name instead of an icon path.
        /// </summary>
        public void SetSpriteWithName(string name, string assetbundleName, string assetName, bool nativeSize = false)
        {
            Transform target = base.transform.Find(name);
            if (target)
            {
                this.SetSpriteFullOptions(name, target.gameObject, assetbundleName, assetName, nativeSize, true, true, true);
            }
            else
            {
                Debug.LogErrorFormat("SetSpriteWithName unable to find {0} from {1}", new object[] { name, base.name });
            }
        }

        /// <summary>
        /// A null obj falls back to this widget's own GameObject, as in SetSpriteAtlas.
        /// </summary>
        public void SetSprite(GameObject obj, string assetbundleName, string assetName, bool nativeSize = false)
        {
            obj = ((obj == null) ? base.gameObject : obj);
            this.SetSpriteFullOptions(obj.name, obj, assetbundleName, assetName, nativeSize, true, true, true);
        }

        /// <summary>
        /// Hands the Image found on obj and the icon path to the inherited spriteLoader. Which
        /// Image gets the sprite, and how it is sized, is decided by the loader.
        /// </summary>
        public void SetSpriteAtlasFullOptions(string key, GameObject obj, string iconPath, bool nativeSize = false, bool syncLoad = true, bool cache = true, bool reserved = true)
        {
            base.spriteLoader.LoadIconAsset(obj.GetComponent<Image>(), iconPath, nativeSize, true, true, true);
        }

        /// <summary>
        /// Bundle and asset variant: forwards the Image on obj with both names to
        /// spriteLoader.LoadSpriteAsset.
        /// </summary>
        public void SetSpriteFullOptions(string key, GameObject obj, string assetbundleName, string assetName, bool nativeSize = false, bool syncLoad = true, bool cache = true, bool reserved = true)
        {
            base.spriteLoader.LoadSpriteAsset(obj.GetComponent<Image>(), assetbundleName, assetName, nativeSize, true, true, true);
        }

        /// <summary>
        /// A null or empty name targets the Text on this widget. Otherwise name is a Find path
        /// relative to this transform, and the result of Find is used without a null check.
        /// </summary>
        public void SetText(string name, string text)
        {
            if (string.IsNullOrEmpty(name))
            {
                base.GetComponent<Text>().text = text;
            }
            else
            {
                base.transform.Find(name).GetComponent<Text>().text = text;
            }
        }

        /// <summary>
        /// Same name rule as SetText, applied to the ImageEx gray state.
        /// </summary>
        public void SetGray(string name, bool flag)
        {
            if (string.IsNullOrEmpty(name))
            {
                base.GetComponent<ImageEx>().SetGray(flag);
            }
            else
            {
                base.transform.Find(name).GetComponent<ImageEx>().SetGray(flag);
            }
        }

        /// <summary>
        /// The three getters below follow the SetText rule: an empty name returns the component on
        /// this widget, and any other name returns it from the found descendant.
        /// </summary>
        public Image GetImage(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return base.GetComponent<Image>();
            }
            return base.transform.Find(name).GetComponent<Image>();
        }

        public Text GetText(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return base.GetComponent<Text>();
            }
            return base.transform.Find(name).GetComponent<Text>();
        }

        public Button GetButton(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return base.GetComponent<Button>();
            }
            return base.transform.Find(name).GetComponent<Button>();
        }

        /// <summary>
        /// Hook for Lua data; the base version does nothing, so only subclasses that override it
        /// react.
        /// </summary>
        public virtual void SetDataProp(Lua.DataProp prop)
        {
        }

        /// <summary>
        /// Goes through GetChildTransform, so index -1 sets the sortingOrder of a Canvas on the
        /// widget itself.
        /// </summary>
        public void SetCanvasLayerOrder(int index, int order)
        {
            Transform child = this.GetChildTransform(index);
            child.GetComponent<Canvas>().sortingOrder = order;
        }

        /// <summary>
        /// Sets x and y from integers and always writes z as 0, discarding any earlier local z.
        /// </summary>
        public void SetChildLocalPos(int index, int x, int y)
        {
            Transform child = this.GetChildTransform(index);
            Vector3 pos = new Vector3((float) x, (float) y, 0f);
            child.localPosition = pos;
        }

        /// <summary>
        /// Keeps the current local y but resets z to 0. Example: a child at (10,20,5) given x=40
        /// ends at (40,20,0).
        /// </summary>
        public void SetChildLocalPosX(int index, int x)
        {
            Transform child = this.GetChildTransform(index);
            Vector3 pos = new Vector3((float) x, child.localPosition.y, 0f);
            child.localPosition = pos;
        }

        /// <summary>
        /// Mirror of SetChildLocalPosX: keeps local x, replaces y, and also resets z to 0.
        /// </summary>
        public void SetChildLocalPosY(int index, int y)
        {
            Transform child = this.GetChildTransform(index);
            Vector3 pos = new Vector3(child.localPosition.x, (float) y, 0f);
            child.localPosition = pos;
        }

        /// <summary>
        /// These three sibling helpers index ChildTransformArray directly, so unlike the
        /// GetChildTransform helpers they do not accept -1 for the widget itself.
        /// </summary>
        public void SetSibling(int index, int sibling)
        {
            this.ChildTransformArray[index].GetComponent<RectTransform>().SetSiblingIndex(sibling);
        }

        public void SetAsFirstSibling(int index)
        {
            this.ChildTransformArray[index].GetComponent<RectTransform>().SetAsFirstSibling();
        }

        public void SetAsLastSibling(int index)
        {
            this.ChildTransformArray[index].GetComponent<RectTransform>().SetAsLastSibling();
        }

        /// <summary>
        /// GetComponentInChildren checks the child itself first and then its descendants, so the
        /// text can sit on a nested label.
        /// </summary>
        public void SetChildText(int index, string text)
        {
            this.ChildTransformArray[index].GetComponentInChildren<Text>().text = text;
        }

        public string GetChildText(int index)
        {
            return this.ChildTransformArray[index].GetComponentInChildren<Text>().text;
        }

        public void SetTextColor(int index, Color color)
        {
            Transform child = this.GetChildTransform(index);
            Text txt = child.GetComponent<Text>();
            txt.color = color;
        }

        public Color GetTextColor(int index)
        {
            Transform child = this.GetChildTransform(index);
            Text txt = child.GetComponent<Text>();
            return txt.color;
        }

        /// <summary>
        /// Keeps the current RGB and replaces only alpha. Example: (1,0.5,0,1) with 0.3 becomes
        /// (1,0.5,0,0.3).
        /// </summary>
        public void SetTextAlpha(int index, float alpah)
        {
            Transform child = this.GetChildTransform(index);
            Text txt = child.GetComponent<Text>();
            Color color = txt.color;
            txt.color = new Color(color.r, color.g, color.b, alpah);
        }

        /// <summary>
        /// Indexes the array directly. SetChildRollNumText further down does the same through
        /// GetChildTransform, which also allows -1.
        /// </summary>
        public void SetRollNumText(int index, int value)
        {
            RollNumText txt = this.ChildTransformArray[index].GetComponent<RollNumText>();
            txt.SetValue(value);
        }

        /// <summary>
        /// Resolves the child, then reuses SetSpriteAtlas with the child's GameObject, so the
        /// child's name becomes the load key.
        /// </summary>
        public void SetChildIcon(int index, string iconname, bool native)
        {
            Transform child = this.GetChildTransform(index);
            this.SetSpriteAtlas(child.gameObject, iconname, native);
        }

        /// <summary>
        /// Same alpha-only change as SetTextAlpha, applied to the child's Image.
        /// </summary>
        public void SetChildIconAlpha(int index, float alpah)
        {
            Transform child = this.GetChildTransform(index);
            Image icon = child.GetComponent<Image>();
            Color color = icon.color;
            icon.color = new Color(color.r, color.g, color.b, alpah);
        }

        /// <summary>
        /// fillAmount is the Image's fill fraction, and Unity clamps it to 0..1.
        /// </summary>
        public void SetChildIconFillAmount(int index, float fillValue)
        {
            Transform child = this.GetChildTransform(index);
            Image icon = child.GetComponent<Image>();
            icon.fillAmount = fillValue;
        }

        public void SetChildIconColor(int index, Color color)
        {
            Transform child = this.GetChildTransform(index);
            Image icon = child.GetComponent<Image>();
            icon.color = color;
        }

        public void SetChildActive(int index, bool active)
        {
            this.ChildTransformArray[index].gameObject.SetActive(active);
        }

        /// <summary>
        /// Resets the bar to a new scale and animates from current to target. Max and
        /// ProgressTextValue both take max, Speed is 1/max, and Value jumps to current before
        /// Animate starts. Example: max=50 gives Speed 0.02. Callers pass a nonzero max.
        /// </summary>
        public void SetChildProgressOnTime(int index, int current, int target, int max)
        {
            VELNOZOProgressbarBase progress = this.ChildTransformArray[index].gameObject.GetComponent<VELNOZOProgressbarBase>();
            progress.Max = max;
            progress.Speed = 1f / ((float) max);
            progress.Value = (int) current;
            progress.ProgressTextValue = max;
            progress.Animate((int) target, -1f);
        }

        /// <summary>
        /// Maps val/max onto the bar's own Max and animates there, truncating toward zero. Example:
        /// val=3, max=4, Max=200 gives 0.75*200 = 150. The bar's Max and Value are not reset.
        /// </summary>
        public void SetChildProgress(int index, int val, int max)
        {
            VELNOZOProgressbarBase progress = this.ChildTransformArray[index].gameObject.GetComponent<VELNOZOProgressbarBase>();
            float percentage = ((float) val) / ((float) max);
            int animateTarget = (int) (percentage * progress.Max);
            progress.Animate((int) animateTarget, -1f);
        }

        /// <summary>
        /// Replaces the bar's callback instead of adding to it, so only the last delegate set is
        /// kept.
        /// </summary>
        public void SetProgressOnValueChang(int index, VELNOZOProgressbarBase.OnValueChangeDelegate Action)
        {
            VELNOZOProgressbarBase progress = this.ChildTransformArray[index].gameObject.GetComponent<VELNOZOProgressbarBase>();
            progress.OnValueChanged = Action;
        }

        /// <summary>
        /// The ratio is computed in double, so 64-bit values keep their precision before being
        /// narrowed to float. Example: val=5000000000, max=10000000000, Max=100 gives 0.5*100 = 50.
        /// </summary>
        public void SetChildProgressInt64(int index, long val, long max)
        {
            double percentagedouble = ((double) val) / ((double) max);
            VELNOZOProgressbarBase progress = this.ChildTransformArray[index].gameObject.GetComponent<VELNOZOProgressbarBase>();
            int animateTarget = (int) (((float) percentagedouble) * progress.Max);
            progress.Animate((int) animateTarget, -1f);
        }

        /// <summary>
        /// Unsigned twin of SetChildProgressInt64, following the same double ratio and float
        /// scaling.
        /// </summary>
        public void SetChildProgressUInt64(int index, ulong val, ulong max)
        {
            double percentagedouble = ((double) val) / ((double) max);
            VELNOZOProgressbarBase progress = this.ChildTransformArray[index].gameObject.GetComponent<VELNOZOProgressbarBase>();
            int animateTarget = (int) (((float) percentagedouble) * progress.Max);
            progress.Animate((int) animateTarget, -1f);
        }

        /// <summary>
        /// Sets Max and then Value directly, with no Animate call.
        /// </summary>
        public void SetChildProgressValue(int index, int val, int max)
        {
            VELNOZOProgressbarBase progress = this.ChildTransformArray[index].gameObject.GetComponent<VELNOZOProgressbarBase>();
            progress.Max = max;
            progress.Value = (int) val;
        }

        /// <summary>
        /// Accepts -1 through GetChildTransform and, as with GetComponentInChildren, finds the
        /// first TMP_Text on the target or below it.
        /// </summary>
        public void SetChildTMProText(int index, string txt)
        {
            this.GetChildTransform(index).GetComponentInChildren<TMP_Text>().text = txt;
        }

        /// <summary>
        /// RemoveAllListeners clears only listeners added at runtime, not those wired in the
        /// inspector. Passing false stacks the new action on top of earlier runtime listeners.
        /// </summary>
        public void SetChildButtonClick(int index, UnityEngine.Events.UnityAction action, bool removeAllListeners)
        {
            Button btn = this.ChildTransformArray[index].GetComponent<Button>();
            if (removeAllListeners)
            {
                btn.onClick.RemoveAllListeners();
            }
            btn.onClick.AddListener(action);
        }

        /// <summary>
        /// A negative index renames this widget's GameObject; any other index renames the child
        /// from GetChildTransform.
        /// </summary>
        public void SetNameByIndex(int index, string name)
        {
            if (index < 0)
            {
                base.gameObject.name = name;
                return;
            }
            Transform child = this.GetChildTransform(index);
            child.name = name;
        }

        /// <summary>
        /// Puts both anchors on the same point, so the rect stops stretching. Zeroing
        /// anchoredPosition then places the pivot exactly on that anchor. Example:
        /// (0.5,0.5,0.5,0.5) centres the child in its parent.
        /// </summary>
        public void SetChildAnchors(int index, float xAnchors, float yAnchors, float xPivot, float yPivot)
        {
            RectTransform rtf = this.ChildTransformArray[index].GetComponent<RectTransform>();
            rtf.anchorMin = new Vector2(xAnchors, yAnchors);
            rtf.anchorMax = new Vector2(xAnchors, yAnchors);
            rtf.pivot = new Vector2(xPivot, yPivot);
            rtf.anchoredPosition = Vector2.zero;
        }

        /// <summary>
        /// enabled switches the whole Button component on or off. gray chooses the ImageEx state: 0
        /// turns it gray, 1 turns it normal, and any other value leaves it unchanged.
        /// </summary>
        public void SetChildButtonEnable(int index, bool flag, int gray)
        {
            Button btn = this.GetChildTransform(index).GetComponent<Button>();
            btn.enabled = flag;
            if (gray == 0)
            {
                btn.GetComponent<ImageEx>().SetGray(true);
            }
            else if (gray == 1)
            {
                btn.GetComponent<ImageEx>().SetGray(false);
            }
        }

        /// <summary>
        /// Sets interactable, which keeps the component enabled but blocks clicks;
        /// SetChildButtonEnable sets enabled instead.
        /// </summary>
        public void SetChildButtonInteractable(int index, bool flag)
        {
            Button btn = this.GetChildTransform(index).GetComponent<Button>();
            btn.interactable = flag;
        }

        /// <summary>
        /// Bool overload: unlike the int overload, it always writes the gray state.
        /// </summary>
        public void SetChildButtonEnable(int index, bool flag, bool gray)
        {
            Button btn = this.GetChildTransform(index).GetComponent<Button>();
            btn.enabled = flag;
            btn.GetComponent<ImageEx>().SetGray(gray);
        }

        public void SetChildIconSwitchSlot(int index, VELNOZOSlotItemBase slot)
        {
        }

        /// <summary>
        /// Moves child i0 under child i1. flag is Unity's worldPositionStays: true keeps the world
        /// position, and false keeps the local values under the new parent.
        /// </summary>
        public void SwitchChildParent(int i0, int i1, bool flag)
        {
            Transform t0 = this.GetChildTransform(i0);
            Transform t1 = this.GetChildTransform(i1);
            t0.transform.SetParent(t1, flag);
        }

        /// <summary>
        /// Same move, but the new parent is any Transform passed in.
        /// </summary>
        public void SwitchChildParent(int i0, Transform go, bool flag)
        {
            Transform t0 = this.GetChildTransform(i0);
            t0.transform.SetParent(go, flag);
        }

        public void SetChildStarLabel(int index, int starNum)
        {
            IStarLabel starlabel = this.ChildTransformArray[index].GetComponent<IStarLabel>();
            starlabel.SetStarNum(starNum);
        }

        /// <summary>
        /// Makes the same IStarLabel.SetStarNum call as SetChildStarLabel.
        /// </summary>
        public void SetChildStarNumber(int index, int starNum)
        {
            IStarLabel starlabel = this.ChildTransformArray[index].GetComponent<IStarLabel>();
            starlabel.SetStarNum(starNum);
        }

        public void SetChildGroundStarNum(int index, int starNum)
        {
            VELNOZOStarBase starlabel = this.ChildTransformArray[index].GetComponent<VELNOZOStarBase>();
            starlabel.SetGroundStarNum(starNum);
        }

        public void SetChildSingleStar(int index, int starNum, bool otherfalse)
        {
            VELNOZOStarBase starlabel = this.ChildTransformArray[index].GetComponent<VELNOZOStarBase>();
            starlabel.SetSingleStar(starNum, otherfalse);
        }

        public void SetChildSingleGroundStar(int index, int starNum, bool otherfalse)
        {
            VELNOZOStarBase starlabel = this.ChildTransformArray[index].GetComponent<VELNOZOStarBase>();
            starlabel.SetSingleGroundStar(starNum, otherfalse);
        }

        public void SetChildStarLabelWithTemp(int index, int totalStar, int solidStar)
        {
            IStarLabel starlabel = this.ChildTransformArray[index].GetComponent<IStarLabel>();
            starlabel.SetStarLabel(totalStar, solidStar);
        }

        public void SetChildCheckBox(int index, bool flag)
        {
            VELNOZOCheckBox checkbox = this.ChildTransformArray[index].GetComponent<VELNOZOCheckBox>();
            checkbox.SetCheck(flag);
        }

        /// <summary>
        /// The slot helpers below find the slot component on the child and set its icon first, then
        /// quality, count, colour or star label as each name lists.
        /// </summary>
        public void SetChildSlotItem(int index, string icon, int quality)
        {
            VELNOZOSlotItemBase slot = this.ChildTransformArray[index].gameObject.GetComponent<VELNOZOSlotItemBase>();
            slot.SetIcon(icon);
            slot.SetIconQuality(quality);
        }

        public void SetChildSlotItemWithCount(int index, string icon, string count)
        {
            VELNOZOSlotItemBase slot = this.ChildTransformArray[index].gameObject.GetComponent<VELNOZOSlotItemBase>();
            slot.SetIcon(icon);
            slot.SetItemCount(count);
        }

        public void SetChildStarSlot(int index, string icon, int quality, int totalNum, int solidNum)
        {
            VELNOZOStarItemSlot slot = this.ChildTransformArray[index].gameObject.GetComponent<VELNOZOStarItemSlot>();
            slot.SetIcon(icon);
            slot.SetIconQuality(quality);
            slot.SetStarlabel(totalNum, solidNum);
        }

        public void SetChildSlotItemInfo(int index, string icon, string countText, Color color)
        {
            VELNOZOSlotItemBase slot = this.ChildTransformArray[index].gameObject.GetComponent<VELNOZOSlotItemBase>();
            slot.SetIcon(icon);
            slot.SetItemCount(countText);
            slot.SetItemCountColor(color);
        }

        /// <summary>
        /// The attribute helpers below fetch a VELNOZOAttrField or VELNOZOAttrFieldBase from the
        /// child and call its label, icon and value setters in the order written.
        /// </summary>
        public void SetChildAttrFloatValue(int index, float value, bool animated)
        {
            VELNOZOAttrField attrfield = this.ChildTransformArray[index].GetComponent<VELNOZOAttrField>();
            attrfield.SetFloatValue(value, animated);
        }

        public void SetChildAttrLabelAndFloatValue(int index, string labelName, float value, bool animated)
        {
            VELNOZOAttrField attrfield = this.ChildTransformArray[index].GetComponent<VELNOZOAttrField>();
            attrfield.SetFloatValue(value, animated);
            attrfield.SetLabel(labelName);
        }

        public void SetChildAttrInitValue(int index, float fBase, float fTarget)
        {
            VELNOZOAttrField attrfield = this.ChildTransformArray[index].GetComponent<VELNOZOAttrField>();
            attrfield.InitCompareFloatValue(fBase, fTarget);
        }

        public void SetChildAttrInitValueAndIcon(int index, string labelName, string attrName, float fBase, float fTarget)
        {
            VELNOZOAttrField attrfield = this.ChildTransformArray[index].GetComponent<VELNOZOAttrField>();
            attrfield.SetAttrIcon(attrName);
            attrfield.SetLabel(labelName);
            attrfield.InitCompareFloatValue(fBase, fTarget);
        }

        public void SetChildAttrInitLabelIcon(int index, string labelName, string attrName)
        {
            VELNOZOAttrField attrfield = this.ChildTransformArray[index].GetComponent<VELNOZOAttrField>();
            attrfield.SetAttrIcon(attrName);
            attrfield.SetLabel(labelName);
        }

        public void SetChildAttrInitLabelAndValue(int index, string labelName, float fBase, float fTarget)
        {
            VELNOZOAttrField attrfield = this.ChildTransformArray[index].GetComponent<VELNOZOAttrField>();
            attrfield.SetLabel(labelName);
            attrfield.InitCompareFloatValue(fBase, fTarget);
        }

        /// <summary>
        /// Chooses all four format strings together: with percent each is "{0}%", otherwise "{0}".
        /// They are assigned before SetLabel and InitCompareFloatValue run.
        /// </summary>
        public void SetChildAttrInitLabelAndValueWithPercent(int index, string labelName, float fBase, float fTarget, bool percent)
        {
            VELNOZOAttrField attrfield = this.ChildTransformArray[index].GetComponent<VELNOZOAttrField>();
            if (percent)
            {
                attrfield.ValueFormat = "{0}%";
                attrfield.DifFormatGT = "{0}%";
                attrfield.DifFormatLS = "{0}%";
                attrfield.DifFormatEQ = "{0}%";
            }
            else
            {
                attrfield.ValueFormat = "{0}";
                attrfield.DifFormatGT = "{0}";
                attrfield.DifFormatLS = "{0}";
                attrfield.DifFormatEQ = "{0}";
            }
            attrfield.SetLabel(labelName);
            attrfield.InitCompareFloatValue(fBase, fTarget);
        }

        public void SetChildAttrValue(int index, string value)
        {
            VELNOZOAttrFieldBase attrfield = this.ChildTransformArray[index].GetComponent<VELNOZOAttrFieldBase>();
            attrfield.SetValue(value);
        }

        public void SetChildInitStarLabel(int index, int totalNum, int starNum)
        {
            IStarLabel starlabel = this.ChildTransformArray[index].GetComponent<IStarLabel>();
            starlabel.InitStar(totalNum, starNum);
        }

        public void SetChildAttr(int index, string lab, string val)
        {
            VELNOZOAttrFieldBase attrfield = this.ChildTransformArray[index].GetComponent<VELNOZOAttrFieldBase>();
            attrfield.SetLabel(lab);
            attrfield.SetValue(val);
        }

        public void SetChildAttrCompareFloatValue(int index, float fBase, float fTarget)
        {
            VELNOZOAttrField attrfield = this.ChildTransformArray[index].GetComponent<VELNOZOAttrField>();
            attrfield.SetCompareFloatValue(fBase, fTarget);
        }

        public void SetChildCSImageIcon(int index, string icon)
        {
            VELNOZOImage attrfield = this.ChildTransformArray[index].GetComponent<VELNOZOImage>();
            attrfield.SetIcon(icon);
        }

        public void SetChildCSImageTexture(int index, string abname, string asset)
        {
            VELNOZOImage attrfield = this.ChildTransformArray[index].GetComponent<VELNOZOImage>();
            attrfield.SetTexture(abname, asset);
        }

        public void SetChildCSImageSprite(int index, string abname, string asset)
        {
            VELNOZOImage attrfield = this.ChildTransformArray[index].GetComponent<VELNOZOImage>();
            attrfield.SetSprite(abname, asset);
        }

        public void SetChildSetRadio(int index, int selection)
        {
            VELNOZORadioGroupBase radiogroup = this.ChildTransformArray[index].GetComponent<VELNOZORadioGroupBase>();
            radiogroup.SetRadio(selection);
        }

        /// <summary>
        /// The RawImageEx helpers forward to the overloads of SetTarget. The shorter forms fill in
        /// 0 rotation, and either 0 or -1 for the trailing int as written, so a caller who needs
        /// other values uses a longer form.
        /// </summary>
        public void SetChildRawImageEx(int index, long handle, float size, float offsetX, float offsetY)
        {
            RawImageEx raw = this.ChildTransformArray[index].GetComponent<RawImageEx>();
            raw.SetTarget(handle, size, offsetX, offsetY, 0f, 0);
        }

        public void SetChildRawImageExModel(int index, int modelID, float size, float offsetX, float offsetY)
        {
            RawImageEx raw = this.ChildTransformArray[index].GetComponent<RawImageEx>();
            raw.SetTarget(modelID, size, offsetX, offsetY, 0f, 0);
        }

        public void SetChildRawImageExModel(int index, int modelID, int weaponId, int wingId, float size, float offsetX, float offsetY, int layer)
        {
            RawImageEx raw = this.ChildTransformArray[index].GetComponent<RawImageEx>();
            raw.SetTarget(modelID, weaponId, wingId, size, offsetX, offsetY, 0f, 0, layer);
        }

        /// <summary>
        /// Checks that the child has a RawImageEx and does nothing if it does not.
        /// </summary>
        public void SelfDestoryAsset(int index)
        {
            RawImageEx raw = this.ChildTransformArray[index].GetComponent<RawImageEx>();
            if (raw != null)
            {
                raw.SelfDestoryAsset();
            }
        }

        public void SetChildRawImageExModelInfo(int index, int modelID, float size, float offsetX, float offsetY, float rotation, int animationID)
        {
            RawImageEx raw = this.ChildTransformArray[index].GetComponent<RawImageEx>();
            raw.SetTarget(modelID, size, offsetX, offsetY, rotation, animationID);
        }

        public void SetChildRawImageExInfo(int index, long handle, float size, float offsetX, float offsetY, float rotation)
        {
            RawImageEx raw = this.ChildTransformArray[index].GetComponent<RawImageEx>();
            raw.SetTarget(handle, size, offsetX, offsetY, rotation, -1);
        }

        public void SetChildRawImageExModelInfo(int index, int modelID, int weaponId, int wingId, float size, float offsetX, float offsetY, float rotation, int animationID, Vector3 rootOffset)
        {
            RawImageEx raw = this.ChildTransformArray[index].GetComponent<RawImageEx>();
            raw.SetTarget(modelID, weaponId, wingId, size, offsetX, offsetY, rotation, animationID, rootOffset);
        }

        public void SetChildRawImageExModelInfo(int index, int modelID, float size, float offsetX, float offsetY, float rotation, int animationID, Vector3 rootOffset)
        {
            RawImageEx raw = this.ChildTransformArray[index].GetComponent<RawImageEx>();
            raw.SetTarget(modelID, size, offsetX, offsetY, rotation, animationID, rootOffset);
        }

        public void SetChildRawImageExHandle(int index, long handle, float size, Vector3 position, Vector3 rotation, int animationID, int layer, Vector3 rootOffset)
        {
            RawImageEx raw = this.ChildTransformArray[index].GetComponent<RawImageEx>();
            raw.SetTarget(handle, size, position, rotation, animationID, layer, rootOffset);
        }

        public void SetChildRawImageExModel(int index, int modelID, int weaponId, int wingId, float size, Vector3 position, Vector3 rotation, int animationID, int layer, Vector3 rootOffset)
        {
            RawImageEx raw = this.ChildTransformArray[index].GetComponent<RawImageEx>();
            raw.SetTarget(modelID, weaponId, wingId, size, position, rotation, animationID, layer, rootOffset);
        }

        /// <summary>
        /// Bloom settings go straight to the RawImageEx on the child; the int parameters are passed
        /// through unchanged.
        /// </summary>
        public void SetChildRawImageExBloomEnable(int index, bool value)
        {
            RawImageEx raw = this.ChildTransformArray[index].GetComponent<RawImageEx>();
            raw.SetBloomEffectEnable(value);
        }

        public void SetChildRawImageExBloomParams(int index, float intensity, int bloomType, int resolution, int blurType)
        {
            RawImageEx raw = this.ChildTransformArray[index].GetComponent<RawImageEx>();
            raw.SetBloomEffectParams(intensity, bloomType, resolution, blurType);
        }

        public void RawImageUseSkill(int index, int skillId)
        {
            RawImageEx raw = this.ChildTransformArray[index].GetComponent<RawImageEx>();
            raw.UseSkill(skillId);
        }

        /// <summary>
        /// Unlike SetChildButtonClick, this always clears earlier runtime listeners, so the button
        /// ends with exactly one runtime click action.
        /// </summary>
        public void SetButtonClick(string name, UnityEngine.Events.UnityAction action)
        {
            Button btn = base.transform.Find(name).GetComponent<Button>();
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(action);
        }

        /// <summary>
        /// Each phase is replaced only when its action is non-null. Passing null for down, click,
        /// up or exit leaves that event's current listeners in place.
        /// </summary>
        public void SetClickerEvent(string name, UnityEngine.Events.UnityAction down, UnityEngine.Events.UnityAction click, UnityEngine.Events.UnityAction up, UnityEngine.Events.UnityAction exit)
        {
            VELNOZOClicker clicker = base.transform.Find(name).GetComponent<VELNOZOClicker>();
            if (down != null)
            {
                clicker.OnDownEvent.RemoveAllListeners();
                clicker.OnDownEvent.AddListener(down);
            }
            if (click != null)
            {
                clicker.OnClickEvent.RemoveAllListeners();
                clicker.OnClickEvent.AddListener(click);
            }
            if (up != null)
            {
                clicker.OnUpEvent.RemoveAllListeners();
                clicker.OnUpEvent.AddListener(up);
            }
            if (exit != null)
            {
                clicker.OnExitEvent.RemoveAllListeners();
                clicker.OnExitEvent.AddListener(exit);
            }
        }

        /// <summary>
        /// Copies only the chosen axes from pos into the child's world position. The child's z is
        /// always kept. Example: child at (1,2,3), pos (9,8,7), isSameX only gives (9,2,3).
        /// </summary>
        public void SetChildWorldPos(int index, bool isSameX, bool isSameY, Vector3 pos)
        {
            Transform child = this.ChildTransformArray[index].transform;
            Vector3 p = child.position;
            if (isSameX)
            {
                p.x = pos.x;
            }
            if (isSameY)
            {
                p.y = pos.y;
            }
            child.position = p;
        }

        /// <summary>
        /// Invokes the child's onClick directly, so listeners run even when the button is disabled
        /// or not interactable.
        /// </summary>
        public void SetChildButtonInvoke(int index)
        {
            Button btn = this.ChildTransformArray[index].GetComponent<Button>();
            btn.onClick.Invoke();
        }

        /// <summary>
        /// Casts type to Unity's TextAnchor, where 0 is UpperLeft, 4 is MiddleCenter and 8 is
        /// LowerRight.
        /// </summary>
        public void SetChildHorLayout(int index, int type)
        {
            HorizontalLayoutGroup hlayout = this.ChildTransformArray[index].GetComponent<HorizontalLayoutGroup>();
            hlayout.childAlignment = (TextAnchor) type;
        }

        public void SetChildToggle(int index, bool toggle)
        {
            this.ChildTransformArray[index].GetComponent<Toggle>().isOn = toggle;
        }

        public bool GetChildToggle(int index)
        {
            return this.ChildTransformArray[index].GetComponent<Toggle>().isOn;
        }

        /// <summary>
        /// The parameters arrive as value, max, min, but SliderWithText.Init takes value, min, max,
        /// so they are reordered here.
        /// </summary>
        public void SetChildSlider(int index, float value, float max, float min)
        {
            SliderWithText slider = this.ChildTransformArray[index].GetComponent<SliderWithText>();
            slider.Init(value, min, max);
        }

        public float GetChildSliderCurValue(int index)
        {
            return this.ChildTransformArray[index].GetComponent<SliderWithText>().GetCurrentValue();
        }

        public void SetChildToggleButton(int index, bool isSelect)
        {
            TroggleButton troggle = this.ChildTransformArray[index].GetComponent<TroggleButton>();
            troggle.SetSelect(isSelect);
        }

        public bool GetChildToggleButton(int index)
        {
            TroggleButton troggle = this.ChildTransformArray[index].GetComponent<TroggleButton>();
            return troggle.IsSelect();
        }

        public Lua.EnhancedScrollerLua GetChildEnhanceScrollerLua(int index)
        {
            return this.ChildTransformArray[index].GetComponent<Lua.EnhancedScrollerLua>();
        }

        public VELNOZOSlotItemPannel GetChildSlotItemPannel(int index)
        {
            return this.ChildTransformArray[index].GetComponent<VELNOZOSlotItemPannel>();
        }

        /// <summary>
        /// When CheckWantToLoad approves the id, the player stores it and loads using the id's
        /// decimal string as the path, e.g. 1203 loads "1203". Otherwise it replays the current
        /// animation.
        /// </summary>
        public void SetChildAnimationID(int index, int animationID)
        {
            SpriteAnimationPlayer animplayer = this.ChildTransformArray[index].GetComponent<SpriteAnimationPlayer>();
            if (animplayer.CheckWantToLoad(animationID))
            {
                string eff_path = animationID.ToString();
                animplayer.SetAnimationId(animationID);
                animplayer.Load(eff_path);
            }
            else
            {
                animplayer.ReplayAnimation();
            }
        }

        /// <summary>
        /// Same flow as the two-argument overload, but IsSetNative is assigned before the check, so
        /// it also applies when the existing animation is only replayed.
        /// </summary>
        public void SetChildAnimationID(int index, int animationID, bool c)
        {
            SpriteAnimationPlayer animplayer = this.ChildTransformArray[index].GetComponent<SpriteAnimationPlayer>();
            animplayer.IsSetNative = c;
            if (animplayer.CheckWantToLoad(animationID))
            {
                string eff_path = animationID.ToString();
                animplayer.SetAnimationId(animationID);
                animplayer.Load(eff_path);
            }
            else
            {
                animplayer.ReplayAnimation();
            }
        }

        public void SetChildImageExGray(int index, bool flag)
        {
            ImageEx img = this.ChildTransformArray[index].GetComponent<ImageEx>();
            img.SetGray(flag);
        }

        /// <summary>
        /// Fills cells by array position: propArray[i] goes to cell i. An empty array changes
        /// nothing.
        /// </summary>
        public void SetChildBagScrollView_InitSlotArray(int index, Lua.DataProp[] propArray)
        {
            Transform child = this.GetChildTransform(index);
            BagScrollView bagScrollView = child.GetComponent<BagScrollView>();
            for (int i = 0; i < propArray.Length; i++)
            {
                bagScrollView.SetDataProp(propArray[i], i);
            }
        }

        /// <summary>
        /// Unlike the init variant, each prop carries its own cell index under key 1005, so the
        /// props can arrive in any order and only the cells they name are updated.
        /// </summary>
        public void SetChildBagScrollView_RefreshSlotArray(int index, Lua.DataProp[] propArray)
        {
            Transform child = this.GetChildTransform(index);
            BagScrollView bagScrollView = child.GetComponent<BagScrollView>();
            for (int i = 0; i < propArray.Length; i++)
            {
                Lua.DataProp prop = propArray[i];
                int cellindex = Convert.ToInt32(prop[1005]);
                bagScrollView.SetDataProp(prop, cellindex);
            }
        }

        public void SetChildBagScrollView_RefreshSlot(int index, int cellindex, Lua.DataProp prop)
        {
            Transform child = this.GetChildTransform(index);
            BagScrollView bagScrollView = child.GetComponent<BagScrollView>();
            bagScrollView.SetDataProp(prop, cellindex);
        }

        /// <summary>
        /// The list helpers below pass the count, item index or window straight to the
        /// VELNOZOSimpleList on the resolved child.
        /// </summary>
        public void SetChildSimpleList(int index, int Count)
        {
            Transform child = this.GetChildTransform(index);
            VELNOZOSimpleList list = child.GetComponent<VELNOZOSimpleList>();
            list.SetListData(Count);
        }

        public void SetChildRefreshList(int index, int index1)
        {
            Transform child = this.GetChildTransform(index);
            VELNOZOSimpleList list = child.GetComponent<VELNOZOSimpleList>();
            list.RefreshItem(index1);
        }

        public void SetChildSimpleListAndWinlua(int index, int Count, Lua.VELNOZOWindowLua winlua)
        {
            Transform child = this.GetChildTransform(index);
            VELNOZOSimpleList list = child.GetComponent<VELNOZOSimpleList>();
            list.SetListDataAndWinlua(Count, winlua);
        }

        /// <summary>
        /// The map helpers resolve the child, which allows -1, and forward to its
        /// VELNOZOPointLineMap. GetMapElement returns whatever GameObject the map gives for
        /// MapIndex.
        /// </summary>
        public void SetPointLineMap(int index, Lua.DataProp[] PointData, int ActiveCount)
        {
            Transform child = this.GetChildTransform(index);
            VELNOZOPointLineMap map = child.GetComponent<VELNOZOPointLineMap>();
            map.SetPointData(PointData, ActiveCount);
        }

        public void SetMapHL(int index, int ActiveNum)
        {
            Transform child = this.GetChildTransform(index);
            VELNOZOPointLineMap map = child.GetComponent<VELNOZOPointLineMap>();
            map.SetHL(ActiveNum);
        }

        public GameObject GetMapElement(int index, int MapIndex, bool isPoint)
        {
            Transform child = this.GetChildTransform(index);
            VELNOZOPointLineMap map = child.GetComponent<VELNOZOPointLineMap>();
            return map.GetElement(MapIndex, isPoint);
        }

        public void SetChildProText(int index, string str)
        {
            Transform child = this.GetChildTransform(index);
            TextMeshProUGUI pro = child.GetComponent<TextMeshProUGUI>();
            pro.text = str;
        }

        public void SetChildScale(int index, Vector3 scale)
        {
            Transform child = this.GetChildTransform(index);
            RectTransform child_rt = child.GetComponent<RectTransform>();
            child_rt.localScale = scale;
        }

        public string GetChildInputFieldValue(int index)
        {
            Transform child = this.GetChildTransform(index);
            InputField child_inputField_com = child.GetComponent<InputField>();
            return child_inputField_com.text;
        }

        public void SetChildInputFieldValue(int index, string content)
        {
            Transform child = this.GetChildTransform(index);
            InputField child_inputField_com = child.GetComponent<InputField>();
            child_inputField_com.text = content;
        }

        public void SetChildRollNumText(int index, int value)
        {
            Transform child = this.GetChildTransform(index);
            RollNumText txt = child.GetComponent<RollNumText>();
            txt.SetValue(value);
        }

        public void SetAcceleratorOn(int index, bool isOn)
        {
            Transform child = this.GetChildTransform(index);
            Accelerator acc = child.GetComponent<Accelerator>();
            acc.isOn = isOn;
        }

        public void SetChildTextGray(int index, bool isGray)
        {
            Transform child = this.GetChildTransform(index);
            TextEx acc = child.GetComponent<TextEx>();
            acc.SetGray(isGray);
        }

        /// <summary>
        /// Looks a component up by its type-name string. It returns null when the array is missing,
        /// the type name is empty, the index is past the end, or the slot is empty.
        /// GetComponent(string) also gives null when there is no such component.
        /// </summary>
        public Component GetCommonComponent(int index, string ty)
        {
            if (this.ChildTransformArray == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(ty))
            {
                return null;
            }
            if (index >= this.ChildTransformArray.Length)
            {
                return null;
            }
            if (this.ChildTransformArray[index] == null)
            {
                return null;
            }
            Component com = this.ChildTransformArray[index].transform.GetComponent(ty);
            return com;
        }

        /// <summary>
        /// Generic form with the same array, index and slot guards. It returns default(T) in each
        /// case, which is null for reference types.
        /// </summary>
        public T GetCommonComponent<T>(int index)
        {
            if (this.ChildTransformArray == null)
            {
                return default(T);
            }
            if (index >= this.ChildTransformArray.Length)
            {
                return default(T);
            }
            if (this.ChildTransformArray[index] == null)
            {
                return default(T);
            }
            T com = this.ChildTransformArray[index].transform.GetComponent<T>();
            return com;
        }

        /// <summary>
        /// Does nothing when the array is null, the index is past the end, the slot is empty, or
        /// the child has no Toggle. Otherwise it replaces runtime listeners with one that calls
        /// func with the child's name and the new isOn value. The name is read from
        /// ChildTransformArray when the toggle fires, not when the listener is added.
        /// </summary>
        public void SetToggleChangeFunc(int index, LuaFunction func)
        {
            if (this.ChildTransformArray == null)
            {
                return;
            }
            if (index >= this.ChildTransformArray.Length)
            {
                return;
            }
            if (this.ChildTransformArray[index] == null)
            {
                return;
            }
            Toggle tgle = this.ChildTransformArray[index].transform.GetComponent<Toggle>();
            if (tgle)
            {
                tgle.onValueChanged.RemoveAllListeners();
                tgle.onValueChanged.AddListener(delegate (bool change)
                {
                    if (func != null)
                    {
                        func.Call<string, bool>(this.ChildTransformArray[index].name, change);
                    }
                });
            }
        }

        public void SetChildAnimatorInteger(int index, string name, int id)
        {
            Animator anim = this.ChildTransformArray[index].transform.GetComponent<Animator>();
            anim.SetInteger(name, id);
        }

        /// <summary>
        /// component_ids needs at least three entries; only the first three are passed, in order,
        /// to SetTarget.
        /// </summary>
        public void SetChild3DDisplayStand(int index, int standID, int[] component_ids, float size, Vector3 position, Vector3 rotation, int animId, Vector3 offset)
        {
            VELNOZO3DDisplayStandUIComponent displayStand = this.ChildTransformArray[index].transform.GetComponent<VELNOZO3DDisplayStandUIComponent>();
            displayStand.SetTarget(standID, component_ids[0], component_ids[1], component_ids[2], size, position, rotation, animId, offset);
        }

        /// <summary>
        /// Same as SetChild3DDisplayStand, with idle passed as an extra final argument.
        /// </summary>
        public void SetChild3DDisplayStandAndIdle(int index, int standID, int[] component_ids, float size, Vector3 position, Vector3 rotation, int animId, Vector3 offset,float idle)
        {
            VELNOZO3DDisplayStandUIComponent displayStand = this.ChildTransformArray[index].transform.GetComponent<VELNOZO3DDisplayStandUIComponent>();
            displayStand.SetTarget(standID, component_ids[0], component_ids[1], component_ids[2], size, position, rotation, animId, offset,idle);
        }

        /// <summary>
        /// StandID is used as an index into ChildTransformArray. The skill only fires when that
        /// child has a display stand component.
        /// </summary>
        public void Use3DDisplaySkill(int StandID, int SkillID)
        {
            VELNOZO3DDisplayStandUIComponent displayStand = this.ChildTransformArray[StandID].transform.GetComponent<VELNOZO3DDisplayStandUIComponent>();
            if (displayStand)
            {
                displayStand.UseSkill(SkillID);
            }
        }

        /// <summary>
        /// Same index use and component check as Use3DDisplaySkill; clears the stand's common
        /// components.
        /// </summary>
        public void Clear3DDisplayCommon(int StandID)
        {
            VELNOZO3DDisplayStandUIComponent displayStand = this.ChildTransformArray[StandID].transform.GetComponent<VELNOZO3DDisplayStandUIComponent>();
            if (displayStand)
            {
                displayStand.ClearCommonComponents();
            }
        }
    }
}
