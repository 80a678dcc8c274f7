/*
 * Declares an empty serializable MonoBehaviour that adds no fields or behaviour of its own.
 */
using System;
using GameState;
using ConfigData;
using UpdateSystem;
using UnityCommon;
using Common;
using PoolSystem;
using Helpers;
using GameLogic;
using VELNOZO;
using UnityEngine;

[Serializable]
public class GUIRoot : MonoBehaviour
{
}
