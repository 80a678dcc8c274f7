/*
 * One row of the chat actor list. It fills the name, level, head icon and state text, shows one
 * background by index and toggles a marker. Every UI reference is null-checked, so parts left
 * unassigned are skipped.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;
using VELNOZO;

namespace GameLogic.GUI
{
    public class ChatWindowActorListItem : EnhancedScrollerCellView
    {
        public Text NameText;
        public Text LevelText;
        public Text StateText;
        public VELNOZOImage HeadIcon;
        // One background per state; whichBG picks the one shown.
        public GameObject[] Backgrounds;
        public GameObject Marker;

        public void Initialize(string name, string level, string icon, string state, int whichBG)
        {
            if (NameText != null)
            {
                NameText.text = name;
            }
            if (LevelText != null)
            {
                LevelText.text = level;
            }
            // An empty icon name keeps whatever icon the view already shows.
            if (HeadIcon != null && !string.IsNullOrEmpty(icon))
            {
                HeadIcon.SetIcon(icon);
            }
            RefreshState(state, whichBG);
        }

        /// <summary>
        /// Can be called alone to change the state without touching the name, level or icon.
        /// </summary>
        public void RefreshState(string state, int whichBG)
        {
            if (StateText != null)
            {
                StateText.text = state;
            }
            if (Backgrounds != null)
            {
                for (int i = 0; i < Backgrounds.Length; i++)
                {
                    if (Backgrounds[i] != null)
                    {
                        // At most one background is active, and a whichBG of -1 or Length hides
                        // them all. For example, whichBG 1 with three backgrounds shows only the
                        // second.
                        Backgrounds[i].SetActive(i == whichBG);
                    }
                }
            }
        }

        public void SetMarker(bool flag)
        {
            if (Marker != null)
            {
                Marker.SetActive(flag);
            }
        }
    }
}
