/*
 * Loads two binary lookup tables, one that maps sprite names to asset bundles and one that maps
 * emoji animation names to their bundle and rich text format. It answers lookups from memory. Each
 * Read method rebuilds its whole table only once its file has been found, so a missing file keeps
 * the tables already loaded. LookupSprite and LookupSpriteAnimation return null until the matching
 * Read method has filled their table.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 图集查找表：sprite 名 -> 所在 assetbundle，以及表情动画查找。
/// spritealtas.bytes: int 包数, 每包 {string 包名, int 图数, string 图名...}
/// sprite_animations.bytes: int 条数, 每条 {string 动画名, string 包名, string 富文本格式}
/// </summary>
public class SpriteConfig : UnityCommon.Singleton<SpriteConfig>
{
    /// <summary>
    /// SpriteIndex holds an index into Assetbundles, so the position of a bundle in that list is
    /// what links it to its sprites. A reload swaps in a new object, so callers that kept an older
    /// GetSpriteData result still see the old table.
    /// </summary>
    private Common.TypeData.SpriteData mSpriteData = new Common.TypeData.SpriteData();
    private Dictionary<string, SpriteAnimationLookupData> mAnimations = new Dictionary<string, SpriteAnimationLookupData>();

    public Common.TypeData.SpriteData GetSpriteData()
    {
        return mSpriteData;
    }

    public void ReadSpriteAtlas(string rootPath, string fileName)
    {
        BinaryReader reader = Open(rootPath, fileName);
        if (reader == null)
            return;
        using (reader)
        {
            mSpriteData = new Common.TypeData.SpriteData();
            int bundleCount = reader.ReadInt32();
            for (int i = 0; i < bundleCount; i++)
            {
                mSpriteData.Assetbundles.Add(reader.ReadString());
                int spriteCount = reader.ReadInt32();
                for (int j = 0; j < spriteCount; j++)
                    mSpriteData.SpriteIndex[reader.ReadString()] = i;
            }
        }
    }

    public void ReadSpriteAnimation(string rootPath, string fileName)
    {
        BinaryReader reader = Open(rootPath, fileName);
        if (reader == null)
            return;
        using (reader)
        {
            mAnimations.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var data = new SpriteAnimationLookupData();
                string name = reader.ReadString();
                data.assetbundlename = reader.ReadString();
                data.richtext_fmt = reader.ReadString();
                mAnimations[name] = data;
            }
        }
    }

    public string LookupSprite(string spriteName)
    {
        int index;
        // A null or unknown sprite name gives null instead of a bundle name.
        if (spriteName == null || !mSpriteData.SpriteIndex.TryGetValue(spriteName, out index))
            return null;
        return mSpriteData.Assetbundles[index];
    }

    public SpriteAnimationLookupData LookupSpriteAnimation(string animationName)
    {
        SpriteAnimationLookupData data;
        // An unknown name leaves data null, and null is what the caller gets.
        mAnimations.TryGetValue(animationName, out data);
        return data;
    }

    // 先找可写目录，再找包内 StreamingAssets
    private static BinaryReader Open(string rootPath, string fileName)
    {
        string path = Path.Combine(rootPath, fileName);
        if (!File.Exists(path))
            path = Path.Combine(Application.streamingAssetsPath, fileName);
        // When neither path exists, a warning is logged and null is returned, and the callers
        // treat that as a signal to keep their current tables.
        if (!File.Exists(path))
        {
            Debug.LogWarningFormat("SpriteConfig: {0} not found", fileName);
            return null;
        }
        // The caller owns this reader, and disposing it through using also closes the file stream.
        return new BinaryReader(File.OpenRead(path));
    }
}

public class SpriteAnimationLookupData
{
    public string assetbundlename;
    public string richtext_fmt;
}
