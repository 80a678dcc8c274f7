/*
 * Maps action and pose IDs to group IDs. AnimationGroupArray reads each group's tagged strings
 * through ParseRegex, and Initialize fills one dictionary for pose tags and one for action tags.
 * GetGroupID then answers from those dictionaries, so Initialize must run first; until it does,
 * both dictionaries are empty.
 */
using System.Text.RegularExpressions;
using UnityEngine;

namespace ActorAnimator
{
    public class AnimationGroup : ScriptableObject
    {
        public int groupID;
        public string[] actionIDs;
    }

    public class AnimationGroupArray : ScriptableObject
    {
        public const string c_path = "Assets/Prefabs/PRELOAD/RES/AnimationGroup_PAK/AnimationGroupArray.asset";

        public AnimationGroup[] groups;

        /// <summary>
        /// Group 2 captures the number after the tag; group 1, an optional preceding character, is
        /// not read.
        /// </summary>
        static readonly Regex s_regex_action = new Regex(@"(.?)#action(\d*\.?\d+%?)", RegexOptions.Singleline);
        static readonly Regex s_regex_pose = new Regex(@"(.?)#pose(\d*\.?\d+%?)", RegexOptions.Singleline);

        protected int c_base = 100000;
        protected System.Collections.Generic.Dictionary<int, int> m_groupActionLookup = new System.Collections.Generic.Dictionary<int, int>();
        protected System.Collections.Generic.Dictionary<int, int> m_groupPoseLookup = new System.Collections.Generic.Dictionary<int, int>();

        public void Initialize()
        {
            m_groupActionLookup.Clear();
            m_groupPoseLookup.Clear();
            for (int i = 0; i < groups.Length; ++i)
            {
                var actionIDs = groups[i].actionIDs;
                for (int j = 0; j < actionIDs.Length; ++j)
                {
                    int poseID;
                    int actionID;
                    // Strings with neither tag are skipped; Dictionary.Add throws if the same pose
                    // or action ID appears twice across all groups.
                    if (ParseRegex(actionIDs[j], out poseID, out actionID))
                    {
                        if (poseID != -1)
                        {
                            m_groupPoseLookup.Add(poseID, groups[i].groupID);
                        }
                        else
                        {
                            m_groupActionLookup.Add(actionID, groups[i].groupID);
                        }
                    }
                }
            }
        }

        public int GetGroupID(int poseID, int actionID)
        {
            int value = -1;
            // A pose match takes precedence over the action; a poseID of 0 or below goes straight
            // to the action table, e.g. (0, 12) returns the group holding "#action12".
            if (poseID > 0 && m_groupPoseLookup.TryGetValue(poseID, out value))
            {
                return value;
            }
            return m_groupActionLookup.TryGetValue(actionID, out value) ? value : -1;
        }

        public static bool ParseRegex(string input,out int poseID, out int actionID)
        {
            // The action pattern is tried first, so a string carrying both tags counts as an
            // action; only the first match is used.
            foreach (Match match in s_regex_action.Matches(input))
            {
                poseID = -1;
                actionID = int.Parse(match.Groups[2].Value);
                return true;
            }

            foreach (Match match in s_regex_pose.Matches(input))
            {
                poseID = int.Parse(match.Groups[2].Value);
                actionID = -1;
                return true;
            }

            poseID = -1;
            actionID = -1;
            return false;
        }
    }
}
