// Stand-in for Unity's UnityEngine.Sprite and SpriteRenderer (engine not available here): called members only.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Sprite()
        {
            name = string.Empty;
            pixelsPerUnit = 100f;
        }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public Bounds bounds
        {
            get
            {
                float ppu = pixelsPerUnit > 0f ? pixelsPerUnit : 100f;
                var size = new Vector3(rect.width / ppu, rect.height / ppu, 0f);
                var center = new Vector3((rect.width * 0.5f - pivot.x) / ppu, (rect.height * 0.5f - pivot.y) / ppu, 0f);
                return new Bounds(center, size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            var sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.pixelsPerUnit = pixelsPerUnit;
            sprite.name = texture != null ? texture.name : string.Empty;
            return sprite;
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
