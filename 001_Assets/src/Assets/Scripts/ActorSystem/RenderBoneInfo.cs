/*
 * Asset storing a renderer name, its root bone name and a list of bone names.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic;
using ActorSystem;

public class RenderBoneInfo : ScriptableObject
{
    public string renderName;
    public string rootBone;
    public List<string> bones;
}
