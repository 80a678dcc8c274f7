/*
 * Draws debug text over the whole screen with IMGUI: keyed boxes in top-left and top-right
 * columns, and the latest five messages stacked at the bottom left. All state is static, so any
 * code can post through logTL, logTR and logBL. Every post does nothing unless enableLog is set.
 * OnLogMessageReceived has the shape of Unity's log callback and forwards each message to the
 * bottom-left list. Update writes optional effect, entity and loader readouts into top-left slots
 * 0 to 2 at most every 0.1 s.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityCommon;

public class VisibleLogger : SharedSingletonBehaviour<VisibleLogger>
{

    /// <summary>
    /// A key owns one line: posting again to the same key replaces its text. Lines are drawn in
    /// dictionary enumeration order.
    /// </summary>
    public static Dictionary<int, string> topLeftText = new Dictionary<int, string>();
    public static Dictionary<int, string> topRightText = new Dictionary<int, string>();
    /// <summary>
    /// Holds at most five messages; logBL drops the oldest.
    /// </summary>
    public static Queue<string> bottomLeftText = new Queue<string>();
    public static bool logEffect = false;
    public static bool logEntity = false; 
    public static bool logWWW = false;
    public static bool enableLog = false;
    public static bool log = false;

    private float passTime = 0.0f;

    public VisibleLogger()
    {
    }

    void OnGUI()
    {
        if (!enableLog)
            return;

        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
        GUILayout.BeginVertical();

        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();
        foreach (var key in topLeftText)
        {
            GUILayout.Box(key.Value);
        }
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.BeginVertical();
        foreach (var key in topRightText)
        {
            GUILayout.Box(key.Value);
        }
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();

        // These flexible spaces push the bottom-left group to the bottom of the screen area.
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();


        GUILayout.BeginVertical();
        foreach (var v in bottomLeftText)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Box(v);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();

        GUILayout.EndArea();
    }

    public static void logTL(int key, string msg)
    {
        if (!enableLog)
            return;
        // A null or empty message clears that key's line instead of showing an empty box.
        if (string.IsNullOrEmpty(msg))
        {
            topLeftText.Remove(key);
        }
        else
        {
            topLeftText[key] = msg;
        }
    }
    public static void logTR(int key, string msg)
    {
        if (!enableLog)
            return;
        if (string.IsNullOrEmpty(msg))
        {
            topRightText.Remove(key);
        }
        else
        {
            topRightText[key] = msg;
        }
    }

    public static void logBL(string msg)
    {
        if (!enableLog)
            return;
        bottomLeftText.Enqueue(msg);
        // A sixth message pushes out the oldest one, keeping the newest five.
        if (bottomLeftText.Count > 5)
        {
            bottomLeftText.Dequeue();
        }
    }

    /// <summary>
    /// Only the message text is shown; the stack trace and log type are dropped.
    /// </summary>
    public static void OnLogMessageReceived(string condition, string stackTrace, LogType type)
    {
        logBL(condition);
    }

    void Update()
    {
        if (!enableLog)
            return;
        passTime += Time.deltaTime;
        // Throttles the refresh; at 60 fps the readouts update about every seventh frame.
        if (0.1f < passTime)
        {
            passTime = 0.0f;
        }
        else
        {
            return;
        }
        // Each readout needs its flag set and its manager instance present. Slots 0, 1 and 2 hold
        // effects, entities and the loader text.
        if (logEffect && GameEffects.GameEffectMgr.Instance)
        {
            logTL(0, "effect " + GameEffects.GameEffectMgr.Instance.EffectObjectCount);
        }
        if (logEntity && GameLogic.EntityManager.Instance)
        {
            logTL(1, "entity " + GameLogic.EntityManager.Instance.Entities.Count);
        }
        if (logWWW && UpdateSystem.WWWLoader.Instance)
        {
            logTL(2, UpdateSystem.WWWLoader.Instance.GetVisibleLog());
        }
    }
}
