/*
 * Plays looping face animations by moving face offsets on the renderer's material. Awake builds
 * eight Expression sequences keyed "0" to "7" and stores them in an Expressions map. Play looks
 * one up by name, restarts it and pushes its first frame. Each Unity Update advances the current
 * Expression by Time.deltaTime. Only when it reports a frame change is the face index split into a
 * column (index % 8) and a row (index / 8) and written as _FaceOffX and _FaceOffY. offsetX and
 * offsetY cache the last written cell, so an unchanged axis is not set again.
 */
using System.Collections.Generic;
using UnityEngine;
using AdvancedInspector;

namespace Charactors
{
    /// <summary>
    /// One step of an expression: index is the face cell to show, and timer is how many seconds it
    /// stays before the next step.
    /// </summary>
    public class ExpressionFrame
    {
        public int   index;
        public float timer;

        public ExpressionFrame(int i,float t)
        {
            index = i;
            timer = t;
        }
    }

    /// <summary>
    /// Timed sequence of frames; Play must run before Update or GetCurFaceIndex, since only Play
    /// sets curFrame.
    /// </summary>
    public class Expression
    {
        public List<ExpressionFrame> frames; 
        bool                         loop;
        /// <summary>
        /// Set when the list is empty or a non-looping run passes its last frame; Update then does
        /// nothing and returns false.
        /// </summary>
        bool                         over;
        int                          curFrameIndex;
        ExpressionFrame              curFrame;
        float                        timer;

        public Expression()
        {
            
        }

        public void Play(bool lp)
        {
            // An empty list ends playback at once and leaves curFrame unset.
            if (frames.Count <= 0)
            {
                over = true;
                return;
            }
            loop          = lp;
            over          = false;
            curFrame      = frames[0]; 
            curFrameIndex = 0;
            timer         = 0;
        }

        /// <summary>
        /// Adds delta and moves at most one frame per call, once the accumulated time strictly
        /// exceeds the current frame's duration, carrying the remainder; returns true only when
        /// curFrame changed. Example: a 0.05s frame with deltas 0.03 and 0.03 gives timer 0.06, so
        /// it moves to the next frame with 0.01 left over.
        /// </summary>
        public bool Update(float delta)
        {
            if (!over)
            {
                timer += delta;
                if (timer > curFrame.timer)
                {
                    timer -= curFrame.timer;
                    curFrameIndex++;
                    if(curFrameIndex >= frames.Count)
                    {
                        if (loop)
                        {
                            curFrameIndex = 0;
                            curFrame      = frames[curFrameIndex];
                            return true;
                        }

                        // Without looping, curFrame stays on the last frame and the call returns
                        // false, so nothing new is shown.
                        over = true;
                    }
                    else
                    {
                        curFrame = frames[curFrameIndex];
                        return true;
                    }
                }
            }
            return false;                
        }

        public int GetCurFaceIndex()
        {
            return curFrame.index;
        }
    }

    /// <summary>
    /// Name-to-Expression lookup; GetExpression returns null for a name that is not in the map.
    /// </summary>
    public class Expressions : ScriptableObject
    {
        public Dictionary<string, Expression> expressionMap;
        public Expressions()
        {
        }

        public Expression GetExpression(string name)
        {
            if (expressionMap.ContainsKey(name))
            {
                return expressionMap[name];
            }
            return null;
        }
    }

    public class ExpressionPlay : MonoBehaviour
    {
        public  Expressions                  _ExpressionMap;
        public Material                     bodyMat;
        public Expression                    curExpression;   
        /// <summary>
        /// Faceindex is the last index passed to FlushExpression; offsetX and offsetY are the last
        /// column and row written, and -1 means none yet.
        /// </summary>
        public int                           Faceindex = -1;
        public int                           offsetX = -1;
        public int                           offsetY = -1;

        /// <summary>
        /// Expression name used by Start and by the inspector button.
        /// </summary>
        public string                        index="0"; 
        public ExpressionPlay()
        {
            
        }

        [Inspect]
        private void PlayExpression()
        {
            Play(index);
        }

        void Awake()
        {
            _ExpressionMap               = ScriptableObject.CreateInstance<Expressions>();
            _ExpressionMap.expressionMap = new Dictionary<string,Expression>();

            var renderer = this.gameObject.GetComponent<Renderer>();
            // Renderer.material gives this renderer its own material instance, so the offsets
            // written here affect only this object.
            bodyMat = renderer.material;

            // For column i the frames visit rows 0,1,2,3,2,1,0 (indices i, i+8, i+16, i+24, then
            // back), one loop lasting 2.57 seconds and mostly holding row 0.
            for (int i = 0; i < 8; i++ )
            {
                Expression expression = new Expression();
                expression.frames = new List<ExpressionFrame>();

                expression.frames.Add(new ExpressionFrame(i + 0,0.05f));
                expression.frames.Add(new ExpressionFrame(i + 8,0.05f));
                expression.frames.Add(new ExpressionFrame(i + 16,0.05f));
                expression.frames.Add(new ExpressionFrame(i + 24,0.25f));
                expression.frames.Add(new ExpressionFrame(i + 16,0.025f));
                expression.frames.Add(new ExpressionFrame(i + 8,0.025f));
                expression.frames.Add(new ExpressionFrame(i + 0,2.12f));

                _ExpressionMap.expressionMap[i.ToString()] = expression;
            }
        }

        void Start()
        {
            Play(index);   
        }

        /// <summary>
        /// offsetX and offsetY are kept, so the new material receives a value only for an axis that
        /// later changes.
        /// </summary>
        public void SetBodyMat(Material mat)
        {
            bodyMat = mat;
        }

        void Update()
        {
            if (curExpression != null)
            {
                // Only a frame change leads to a material write.
                bool needFlash = curExpression.Update(Time.deltaTime);
                if (needFlash)
                {
                    this.FlushExpression(curExpression.GetCurFaceIndex());
                }
            }
        }
       

        /// <summary>
        /// Example: index 13 gives column 5, so _FaceOffX is 0.625, and row 1, so _FaceOffY is 0.5;
        /// row 0 maps to 0.75 and row 3 to 0.
        /// </summary>
        void FlushExpression(int index)
        {
            if (index > -1)
            {
                Faceindex = index;
                Vector4 offd = new Vector4(0.5f,1, 0,0);
                int x = index % 8;
                if (x != offsetX)
                {
                    offsetX = x;
                    float offx = offsetX * (1f / 8f);
                    offd.z = offx;

                    bodyMat.SetFloat("_FaceOffX",offx);
                }

                int y = index / 8;
                if (y != offsetY)
                {
                    offsetY = y;
                    offd.w = 0.75f - offsetY * 0.25f;

                    float offy = 0.75f - offsetY * 0.25f;
                    bodyMat.SetFloat("_FaceOffY", offy);

                }
            }
            else if (Faceindex != index)
            {
                // A negative index clears both caches, so the next valid index writes both axes,
                // and sets _FaceOffX to -1; this runs only when Faceindex differs.
                offsetY    = -1;
                offsetX    = -1;
                Faceindex = index;
                bodyMat.SetFloat("_FaceOffX", -1);
            }
        }

        /// <summary>
        /// An unknown name, or a missing map, leaves the current expression playing; a known name
        /// always restarts from its first frame in loop mode and is shown at once.
        /// </summary>
        public void Play(string name)
        {
            if (_ExpressionMap != null && _ExpressionMap.GetExpression(name) != null)
            {
                curExpression = _ExpressionMap.GetExpression(name);
                curExpression.Play(true);
                index = name;
                FlushExpression(curExpression.GetCurFaceIndex());
            }
        }
    }
}
