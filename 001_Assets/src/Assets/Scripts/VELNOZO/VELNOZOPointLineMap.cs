/*
 * Builds a chain of UI points joined by lines from coordinates sent by Lua, and marks progress
 * along the chain. SetPointData parses the table into PointDatas. For each position it then
 * creates or reuses a cached point and the line to the next point, places, rotates and sizes them,
 * and applies sprites, an optional effect and a Lua callback. SetHL later re-marks the cached
 * elements for a new count without moving them. Both caches are keyed by 0-based position and are
 * kept for reuse, so a rebuild only hides the elements it no longer needs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AdvancedInspector;
using Lua;
using Debugger;

namespace VELNOZO
{
    public class VELNOZOPointLineMap : MonoBehaviour
    {
        //点线基本数据
        [InspectAttribute]
        [GroupAttribute("配置")]
        [DescriptorAttribute(Name = "父节点")]
        public Transform Context;
        [InspectAttribute]
        [GroupAttribute("配置")]
        [DescriptorAttribute(Name = "点的预制物")]
        public GameObject Point;
        [InspectAttribute]
        [GroupAttribute("配置")]
        [DescriptorAttribute(Name = "线的预制物")]
        public GameObject Line;

        [InspectAttribute]
        [GroupAttribute("配置")]
        [DescriptorAttribute(Name = "激活时点的Sprite")]
        public Sprite ActivePointSprite;
        [InspectAttribute]
        [GroupAttribute("配置")]
        [DescriptorAttribute(Name = "没有激活时点的Sprite")]
        public Sprite DeactivePointSprite;
        [InspectAttribute]
        [GroupAttribute("配置")]
        [DescriptorAttribute(Name = "激活时线的Sprite")]
        public Sprite ActiveLineSprite;
        [InspectAttribute]
        [GroupAttribute("配置")]
        [DescriptorAttribute(Name = "没有激线时点的Sprite")]
        public Sprite DeactiveLineSprite;

        [InspectAttribute]
        [GroupAttribute("配置")]
        [DescriptorAttribute(Name = "线特效角度偏移")]
        public float EffectAngleOffset;

        /// <summary>
        /// When true, the line length is written into sizeDelta.x, otherwise into sizeDelta.y.
        /// SetLinePos rotates each line so that its local up axis runs from start to end.
        /// </summary>
        [InspectAttribute]
        [GroupAttribute("配置")]
        [DescriptorAttribute(Name = "是否以宽为准")]
        public bool isWidth;

        /// <summary>
        /// Added to the raw distance between two points; for example, points 100 apart with an
        /// offset of -10 give a line length of 90.
        /// </summary>
        [InspectAttribute]
        [GroupAttribute("配置")]
        [DescriptorAttribute(Name = "长度偏差值")]
        public float LengthOffset;


        /// <summary>
        /// An id of 0 turns point effects off: SetEffect returns before loading anything.
        /// </summary>
        [InspectAttribute]
        [GroupAttribute("配置")]
        [DescriptorAttribute(Name = "点激活时的特效")]
        public int pointEffectId = 3750;

        [InspectAttribute]
        [GroupAttribute("配置")]
        [DescriptorAttribute(Name = "线激活时的特效")]
        public int lineEffectId = 3751;

        /// <summary>
        /// One cached point or line. index is position+1 and is compared with the active count.
        /// length stays -1 for points and is set for lines, so SetEffect knows whether to stretch
        /// the effect.
        /// </summary>
        private class ElementData
        {
            public GameObject go; //根节点
            public Image img;      //头图
            public int index; //被激活后的索引 点用
            public GameEffects.EffectObject Effect;//特效
            public float length = -1f;//长度
            public ElementData(GameObject go,Image img,int index)
            {
                this.go = go;
                this.img = img;
                this.index = index;
            }
        }

        /*******配置数据******/
        private List<Vector2> PointDatas = new List<Vector2>();
        /// <summary>
        /// Keyed by 0-based position. Entries are created on demand and are never removed, only
        /// hidden.
        /// </summary>
        private Dictionary<int, ElementData> PointCache = new Dictionary<int, ElementData>();
        /// <summary>
        /// Key i is the line that joins point i to point i+1.
        /// </summary>
        private Dictionary<int, ElementData> LineCache = new Dictionary<int, ElementData>();
        /// <summary>
        /// CallLuaFunc uses these two names when the caller passes no function name.
        /// </summary>
        public string LineCallfun = "MapLineCall";
        public string PointCallfun = "MapPointCall";
        /// <summary>
        /// The line length at which an effect keeps scale 1; SetEffectLength divides by it.
        /// </summary>
        public float effectLength = 40f;
        /// <summary>
        /// When this is unset, no Lua callbacks are made.
        /// </summary>
        public VELNOZOWindowLua winlua;
        //--------------------------------------------------------------------------------------



        //参数:Lua端表格{{pos.x,pos.y},{pos.x,pos.y},}
        public void SetPointData(DataProp[] PointData,int ActiveCount)
        {
            // Without the prefabs and the parent nothing can be built, so the whole call is
            // skipped and existing elements stay as they were.
            if (Point == null || Line == null || Context == null)
                return;

            DataDeal(PointData);

            int minmumNum = Mathf.Max(PointDatas.Count, PointCache.Count);
            for (int i = 0; i < minmumNum; i++)
            {
                // The line is handled first, so the point's SetSiblingIndex call runs after it.
                SetLinePos(i, ActiveCount);
                SetPointPos(i,ActiveCount);
            }
        }

        //线的数据只有以0为原点的坐标，所以只需要位置 angle length
        //ActiveIndex 指已经激活的个数。总数 = ActiveCount
        private void SetLinePos(int index,int ActiveCount)
        {
            // N points give N-1 lines. A line at the last point or beyond has no end point, so it
            // is hidden if it exists.
            if (index >= (PointDatas.Count - 1))
            {
                VELNOZOPointLineMap.ElementData tmpdata;
                if (LineCache.TryGetValue(index, out tmpdata))
                {
                    tmpdata.go.SetActive(false);
                }
                return;
            }

            ElementData data;
            if (!LineCache.TryGetValue(index,out data))
            {
                GameObject go = GameObject.Instantiate(Line);
                go.transform.SetParent(Context,false);
                Image img = go.GetComponentInChildren<Image>();
                // Stores index+1 so that line i counts as the (i+1)th line when compared with
                // ActiveCount.
                data = new ElementData(go,img,(index+1));
                LineCache[index] = data;
            }
            RectTransform linetransform = data.go.transform as RectTransform;

            Vector2 startpos = PointDatas[index];
            Vector2 endpos = PointDatas[index + 1];
            

            //以两个点的中间为Line点的位置
            linetransform.anchoredPosition = Vector2.Lerp(startpos, endpos, 0.5f);

            //计算旋转角度 默认为向上，需要向下需要-根据欧拉角正负性
            Vector2 centerpos = (endpos - startpos);

            // Vector2.Angle is unsigned (0 to 180), so the sign is set below.
            float angle = Vector2.Angle(Vector2.up, centerpos);
            // An end point to the right of the start needs a clockwise, negative Z rotation. For
            // start (0,0) and end (10,0): the angle is 90, the midpoint x of 5 is greater than 0,
            // and -90 turns local up to point right. Vertical lines keep their unsigned 0 or 180.
            if (startpos.x < linetransform.anchoredPosition.x)
            {
                angle = -angle;
            }
            linetransform.localEulerAngles = new Vector3(0,0,angle);

            //计算长度,是否以宽长度来计算
            float length = Vector2.Distance(endpos, startpos) + LengthOffset;
            Vector2 sizedelta = linetransform.sizeDelta;
            if (isWidth)
            {
                sizedelta.x = length;
            }
            else
            {
                sizedelta.y = length;
            }
            linetransform.sizeDelta = sizedelta;
            //更新数据
            data.length = length;
            data.go.SetActive(true);
            data.go.transform.SetSiblingIndex(index);
            //根据是否激活判断需要激活线
            bool isActive = (data.index < ActiveCount);
            SetSprite(data.img,isActive,false);
            SetEffect(data, isActive, false);
            // Lua receives the 1-based index, not the cache key.
            CallLuaFunc(data.go,data.index,isActive,false);

        }
        private void SetPointPos(int index,int ActiveCount)
        {
            // Points beyond the new count are hidden, not destroyed, so a later, longer set can
            // reuse them.
            if (index >= PointDatas.Count)
            {
                VELNOZOPointLineMap.ElementData tmpdata;
                if (PointCache.TryGetValue(index, out tmpdata))
                {
                    tmpdata.go.SetActive(false);
                }
                return;
            }

            ElementData data;
            GameObject pointgo = null;
            if (!PointCache.TryGetValue(index,out data))
            {
                pointgo = GameObject.Instantiate(Point);
                pointgo.transform.SetParent(Context, false);
                Image img = pointgo.GetComponentInChildren<Image>();
                data = new VELNOZOPointLineMap.ElementData(pointgo, img, (index+1));

                PointCache[index] = data;
            }

            Vector2 data2 = PointDatas[index];
            RectTransform tmppointtt = data.go.transform as RectTransform;
            tmppointtt.anchoredPosition = data2;//直接给坐标就完了。
            data.go.SetActive(true);
            data.go.transform.SetSiblingIndex(index+1);//注意要在线后面

            //根据是否激活判断线
            bool isActive = (data.index <= ActiveCount);
            SetSprite(data.img, isActive,true);
            SetEffect(data, isActive,true);
            //线用index，点用playerAt  => 都是激活数，不是索引
            CallLuaFunc(data.go, data.index, isActive,true);

        }
        /// <summary>
        /// Exactly one branch matches the two flags. If the matching sprite is unassigned, the
        /// image keeps whatever override it had before.
        /// </summary>
        private void SetSprite(Image img,bool isActive,bool isPoint)
        {
            if (isPoint && isActive && ActivePointSprite)
            {
                img.overrideSprite = ActivePointSprite;
            }
            else if (isPoint && !isActive && DeactivePointSprite)
            {
                img.overrideSprite = DeactivePointSprite;
            }
            else if (!isPoint && isActive && ActiveLineSprite)
            {
                img.overrideSprite = ActiveLineSprite;
            }
            else if (!isPoint && !isActive && DeactiveLineSprite)
            {
                img.overrideSprite = DeactiveLineSprite;
            }
        }

        /// <summary>
        /// Effects are created the first time an element is activated. After that they are only
        /// shown or hidden, and they are never destroyed here.
        /// </summary>
        private void SetEffect(ElementData element,bool isActive,bool isPoint)
        {
            if (isActive)
            {
                //设置特效
                if (element.Effect != null)
                {
                    element.Effect.gameObject.SetActive(true);
                    // -1 marks a point, which has no length to stretch to.
                    if (element.length != -1)
                    {
                        SetEffectLength(element.length, element.Effect);
                    }
                }
                else
                {
                    //获取特效挂载点，切换Order
                    int id = isPoint ? pointEffectId : lineEffectId;
                    // With id 0, Effect stays null, so each later activation checks the id again
                    // and returns.
                    if (id == 0)
                        return;
                    // The root canvas of the element's image is passed to SortOrderedRenderAgent
                    // before the effect is played.
                    global::SortOrderedRenderAgent.SetRoot(element.img.canvas.rootCanvas.gameObject);
                    // The effect is attached under the element's image transform, so it follows
                    // that element's position and rotation.
                    GameEffects.EffectObject effect = GameEffects.GameEffectMgr.Instance.PlayUIEffect(id, element.img.transform, true,
                        GameEffects.eParticleLifeEndEvent.eDestroy,
                        null,
                        AssetBundleBuilder.eABLoadPriority.eMid);
                    if (element.length != -1)
                    {
                        SetEffectLength(element.length, effect);
                    }
                    element.Effect = effect;
                }

            }
            else
            {
                if (element.Effect != null)
                {
                    // The effect is hidden and kept, so reactivating the element reuses it.
                    element.Effect.gameObject.SetActive(false);
                }
            }
        }


        //特效参考长度为effectLength，用于计算缩放比
        private void SetEffectLength(float length,GameEffects.EffectObject go)
        {
            // Only the y axis is scaled. For example, length 120 with effectLength 40 gives a y
            // scale of 3.
            float rate = length / this.effectLength;
            go.SetLocalScale(new Vector3(1, rate, 1));
            // Each call resets the effect's local rotation to EffectAngleOffset.
            go.transform.localEulerAngles = new Vector3(0, 0, EffectAngleOffset);

        }
        /// <summary>
        /// Re-evaluates the active state for Num without moving anything. The Lua callback runs
        /// only for the point and the line at the new boundary. Hidden surplus elements in the
        /// cache are visited too.
        /// </summary>
        public void SetHL(int Num)
        {
            //点
            foreach (var itempoint in PointCache)
            {
                bool isActive = (itempoint.Value.index <= Num);
                SetSprite(itempoint.Value.img,isActive, true);
                SetEffect(itempoint.Value, isActive, true);
                // Only the point whose index equals Num gets the callback; for Num 3, that is
                // point key 2.
                if (itempoint.Value.index == Num)
                {
                    CallLuaFunc(itempoint.Value.go, itempoint.Value.index, isActive,true);
                }
                //只有点中是根据 <= 来激活特效的,其他都是根据 < 来的
                //点   Num   线Num
                ElementData data;
                // Looks up the line with the same key as the point. For Num 3, the line with key 1
                // (index 2) joins points 1 and 2; it has just become active and is the line that
                // gets the callback.
                if (LineCache.TryGetValue(itempoint.Key,out data))
                {
                    isActive = (data.index < Num);
                    SetSprite(data.img, isActive,false);
                    SetEffect(data, isActive, false);
                    if (data.index == (Num - 1))
                    {
                        CallLuaFunc(data.go, data.index, isActive,false);
                    }
                }
            }

        }

        /// <summary>
        /// index is the 0-based cache key, not the 1-based index passed to Lua. The method returns
        /// null if that element was never built.
        /// </summary>
        public GameObject GetElement(int index,bool isPoint)
        {
            Dictionary<int, ElementData> dic = isPoint ? PointCache : LineCache;
            ElementData data;
            if (dic.TryGetValue(index, out data))
            {
                return data.go;
            }
            return null;
        }
        //deta:Lua端表格
        private void DataDeal(DataProp[] Data)
        {
            // Cleared on every call, so the new coordinates replace the previous set completely.
            PointDatas.Clear();
            foreach (var item in Data)
            {
                Vector2 tmpvec2 = new Vector2();
                object tem;
                // Keys 1 and 2 are the x and y slots of the Lua pair. A missing key leaves that
                // component at 0.
                if (item.TryGetValue(1, out tem))
                {
                    // The value is converted to a string and then to an integer, so "12" gives 12.
                    // Text such as "12.5" makes Convert.ToInt32 throw a FormatException.
                    int tmpint = Convert.ToInt32(Convert.ToString(tem));
                    tmpvec2.x = tmpint;
                }
                if (item.TryGetValue(2, out tem))
                {
                    int tmpint = Convert.ToInt32(Convert.ToString(tem));
                    tmpvec2.y = tmpint;
                }
                PointDatas.Add(tmpvec2);
            }

        }
        //--------------------------------------------------------------------回调-------------------------------------
        private void CallLuaFunc(GameObject go,int index,bool active,bool isPoint,string funcName="")
        {
            //通过lua端去保存镶嵌进来的lua表，如果是子物体的
            if (winlua)
            {
                string lf = funcName;
                if (string.IsNullOrEmpty(lf))
                {
                    lf = isPoint ? PointCallfun : LineCallfun;
                }
                // If the element carries its own VELNOZOWindowLua, that component is passed to Lua
                // instead of the GameObject, together with the 1-based index and the active flag.
                VELNOZOWindowLua sublua = go.GetComponent<VELNOZOWindowLua>();
                if (sublua)
                {
                    winlua.Call(lf,sublua, index, active);
                }
                else
                {
                    winlua.Call(lf,go, index, active);
                }

            }
        }

        //----------------------------事件响应-------------------------------
        void OnDestroy()
        {
            // Only the dictionaries are emptied; the instantiated objects are not destroyed here.
            PointCache.Clear();
            LineCache.Clear();
        }
    }
}
