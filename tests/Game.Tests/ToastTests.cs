/*
 * A toast is built on a 100×40 content rect, stepped once to read its starting offset, then run
 * until it has slid to rest, waited and removed its own GameObject.
 */
using UnityEngine;
using UnityEngine.StandIn;
using VELNOZO;
using Xunit;

namespace Game.Tests
{
    public class ToastTests : EngineTest
    {
        [Fact]
        public void ToastSlidesInWaitsSlidesOutAndDestroysItself()
        {
            var content = new GameObject("content", typeof(RectTransform)).GetComponent<RectTransform>();
            content.sizeDelta = new Vector2(100, 40);
            var holder = new GameObject("toast", typeof(RectTransform));
            var toast = holder.AddComponent<VELNOZOToast>();
            toast.contentRectTransform = content;
            toast.speed = 400f;
            toast.delay = 0.5f;
            var rect = holder.GetComponent<RectTransform>();

            Engine.Step();
            // The first offset equals the content's 40-unit height, so the toast starts one full
            // height away from rest.
            Assert.Equal(40f, toast.offset);

            Engine.Run(5);
            Assert.Equal(0f, rect.anchoredPosition.y, 3);

            Engine.Run(10);
            Assert.True(holder != null);

            Engine.Run(30);
            Assert.True(holder == null);
        }
    }
}
