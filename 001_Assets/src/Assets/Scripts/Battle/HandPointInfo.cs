/*
 * Holds a list of HangPointPair entries as a ScriptableObject asset.
 */
using System.Collections.Generic;
using ActorSystem;
using UnityEngine;

public class HangPointInfo : ScriptableObject
{
    public List<HangPointPair> hangPointPairs;
}
