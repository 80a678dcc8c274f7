/*
 * Holds the per-area ground effect settings for a scene: fog, foreground camera effects, run
 * effects, ambient music, ambient sounds and ambient voices, each as a list edited through grouped
 * inspector fields. WriteToJson turns the whole object into JSON with Unity's JsonUtility and
 * writes it to a file.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;



[System.Serializable]
public class GroundEventConfing
{

    [AdvancedInspector.Inspect(Priority = 3)]
    [AdvancedInspector.Group("场景配置")]
    [AdvancedInspector.Descriptor(Name = "区域雾")]
    public List<SceneMap.Ground_FogEffectConfig> _Ground_FogEffectConfig;

    [AdvancedInspector.Inspect(Priority = 3)]
    [AdvancedInspector.Group("场景配置")]
    [AdvancedInspector.Descriptor(Name = "前景特效")]
    public List<SceneMap.Ground_CameraEffectConfig> _Ground_CameraEffectConfig;

    [AdvancedInspector.Inspect(Priority = 3)]
    [AdvancedInspector.Group("场景配置")]
    [AdvancedInspector.Descriptor(Name = "跑动特效")]
    public List<SceneMap.Ground_RunEffectConfig> _Ground_RunEffectConfig;

    [AdvancedInspector.Inspect(Priority = 3)]
    [AdvancedInspector.Group("场景配置")]
    [AdvancedInspector.Descriptor(Name = "环境BGM")]
    public List<SceneMap.Ground_EnvirBGMEffectConfig> _Ground_EnvirBGMEffectConfig;

    [AdvancedInspector.Inspect(Priority = 3)]
    [AdvancedInspector.Group("场景配置")]
    [AdvancedInspector.Descriptor(Name = "环境音效")]
    public List<SceneMap.Ground_EnvirSoundEffectConfig> _Ground_EnvirSoundEffectConfig;

    [AdvancedInspector.Inspect(Priority = 3)]
    [AdvancedInspector.Group("场景配置")]
    [AdvancedInspector.Descriptor(Name = "环境声音")]
    public List<SceneMap.Ground_EnvirVoiceEffectConfig> _Ground_EnvirVoiceEffectConfig;

    /// <summary>
    /// The path is used as given, so a relative name resolves against the process working
    /// directory.
    /// </summary>
    public void WriteToJson(string fileName)
    {
       string json = JsonUtility.ToJson(this);
       // CreateText creates the file or overwrites an existing one, so each call replaces the
       // previous contents rather than appending to them.
       FileInfo t = new FileInfo(fileName);
       StreamWriter sw = t.CreateText();
       sw.Write(json);
       sw.Close();
       sw.Dispose();
    }
}
