/*
 * Holds a sprite frame animation as an asset: frames with per-frame durations, looping and sizing
 * flags, and a rich text format. Initialize fills each frame's pivot as a fraction of its sprite
 * rect, once per loaded instance. Neither the pivot nor the flag is serialized, so the pivots are
 * recomputed after each load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpriteFrame
{
    public float deltaTime;
    public Sprite sprite;
    [NonSerialized]
    public Vector2 pivot;
}

public class SpriteAnimation : ScriptableObject
{
    public bool loop;
    public bool isSetNative;
    protected bool isInitialize = false;
    public string richtext_fmt = "<quad size=32 ani={0} />";
    public Vector2 position = new Vector2(0.0f, 0.0f);
    public Vector2 size = new Vector2(32.0f, 32.0f);
    public List<SpriteFrame> spriteFrames = new List<SpriteFrame>();

    /// <summary>
    /// Every frame needs a sprite. E.g. a 64x32 sprite with pivot (32, 16) gives (0.5, 0.5). Frames
    /// added after the first call keep a zero pivot.
    /// </summary>
    public void Initialize()
    {
        if (!isInitialize)
        {
            isInitialize = true;
            for (int i = 0; i < spriteFrames.Count; i++)
            {
                SpriteFrame frame = spriteFrames[i];
                var sprite = frame.sprite;
                frame.pivot = new Vector2(sprite.pivot.x / sprite.rect.width, sprite.pivot.y / sprite.rect.height);
            }
        }
    }
}
