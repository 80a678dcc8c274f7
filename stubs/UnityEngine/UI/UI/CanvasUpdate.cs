// Stand-in for Unity's UnityEngine.UI.CanvasUpdate, ICanvasElement, CanvasUpdateRegistry and GraphicRegistry (engine not available here): called members only.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4,
        MaxUpdateValue = 5
    }

    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);

        Transform transform { get; }

        void LayoutComplete();

        void GraphicUpdateComplete();

        bool IsDestroyed();
    }

    // Dirty elements are rebuilt when the canvases are about to render (Canvas.ForceUpdateCanvases raises that).
    internal static class CanvasUpdateRegistry
    {
        /// <summary>
        /// Nothing in this class ever adds to this queue, unlike Unity, which has a layout
        /// registration. So the layout passes in PerformUpdate always run over an empty array.
        /// </summary>
        private static readonly List<ICanvasElement> s_LayoutRebuildQueue = new List<ICanvasElement>();
        private static readonly List<ICanvasElement> s_GraphicRebuildQueue = new List<ICanvasElement>();
        private static bool s_Hooked;

        public static void RegisterCanvasElementForGraphicRebuild(ICanvasElement element)
        {
            Hook();
            if (!s_GraphicRebuildQueue.Contains(element))
            {
                s_GraphicRebuildQueue.Add(element);
            }
        }

        public static void UnRegisterCanvasElementForRebuild(ICanvasElement element)
        {
            s_LayoutRebuildQueue.Remove(element);
            s_GraphicRebuildQueue.Remove(element);
        }

        private static void Hook()
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                Canvas.willRenderCanvases += PerformUpdate;
            }
        }

        private static void PerformUpdate()
        {
            ICanvasElement[] layout = s_LayoutRebuildQueue.ToArray();
            s_LayoutRebuildQueue.Clear();
            for (int step = (int)CanvasUpdate.Prelayout; step <= (int)CanvasUpdate.PostLayout; step++)
            {
                for (int i = 0; i < layout.Length; i++)
                {
                    if (!layout[i].IsDestroyed())
                    {
                        layout[i].Rebuild((CanvasUpdate)step);
                    }
                }
            }
            for (int i = 0; i < layout.Length; i++)
            {
                layout[i].LayoutComplete();
            }

            ICanvasElement[] graphics = s_GraphicRebuildQueue.ToArray();
            s_GraphicRebuildQueue.Clear();
            for (int step = (int)CanvasUpdate.PreRender; step < (int)CanvasUpdate.MaxUpdateValue; step++)
            {
                for (int i = 0; i < graphics.Length; i++)
                {
                    if (!graphics[i].IsDestroyed())
                    {
                        // An exception here ends the whole update, and the elements still waiting
                        // are lost because the queue was already cleared. Unity catches and logs
                        // each Rebuild exception and goes on.
                        graphics[i].Rebuild((CanvasUpdate)step);
                    }
                }
            }
            for (int i = 0; i < graphics.Length; i++)
            {
                graphics[i].GraphicUpdateComplete();
            }
        }
    }

    public class GraphicRegistry
    {
        private static readonly List<Graphic> s_Graphics = new List<Graphic>();

        protected GraphicRegistry()
        {
        }

        /// <summary>
        /// The canvas argument is ignored. GetGraphicsForCanvas matches against each graphic's
        /// nearest canvas at query time, whereas Unity files graphics under the canvas they were
        /// registered with.
        /// </summary>
        public static void RegisterGraphicForCanvas(Canvas c, Graphic graphic)
        {
            if (graphic != null && !s_Graphics.Contains(graphic))
            {
                s_Graphics.Add(graphic);
            }
        }

        public static void UnregisterGraphicForCanvas(Canvas c, Graphic graphic)
        {
            s_Graphics.Remove(graphic);
        }

        // The enabled graphics whose nearest canvas is the given one.
        public static IList<Graphic> GetGraphicsForCanvas(Canvas canvas)
        {
            List<Graphic> result = new List<Graphic>();
            if (canvas == null)
            {
                return result;
            }
            for (int i = 0; i < s_Graphics.Count; i++)
            {
                Graphic graphic = s_Graphics[i];
                if (graphic != null && graphic.canvas == canvas)
                {
                    result.Add(graphic);
                }
            }
            return result;
        }
    }
}
