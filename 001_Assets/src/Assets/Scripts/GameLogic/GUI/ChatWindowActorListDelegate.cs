/*
 * Feeds the recent chat actors to an EnhancedScroller. The cell count is the length of
 * ChatInterface's recent list, every cell has the same fixed size, and each cell view is filled
 * from the actor at its index. DoReloadData rebuilds the list and can jump to one row.
 */
using EnhancedUI.EnhancedScroller;
using Framework;
using UnityEngine;

namespace GameLogic.GUI
{
    public class ChatWindowActorListDelegate : MonoBehaviour, IEnhancedScrollerDelegate
    {
        public EnhancedScroller scroller;
        public ChatWindowActorListItem cellViewPrefab;
        public float cellSize = 80f;

        protected virtual void Awake()
        {
            if (scroller != null)
            {
                scroller.Delegate = this;
            }
        }

        public void DoReloadData(int dataIndex)
        {
            if (scroller == null)
            {
                return;
            }
            // Setting the delegate again here covers a scroller assigned after Awake ran.
            scroller.Delegate = this;
            scroller.ReloadData();
            // Index 0 and out-of-range indices do not jump. With 10 actors, index 3 jumps and
            // index 10 does not.
            if (dataIndex > 0 && dataIndex < GetNumberOfCells(scroller))
            {
                scroller.JumpToDataIndex(dataIndex);
            }
        }

        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            if (ChatInterface.Instance == null)
            {
                return 0;
            }
            return ChatInterface.Instance.RecentChatActorInfoList.Count;
        }

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            return cellSize;
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            ChatWindowActorListItem item = scroller.GetCellView(cellViewPrefab) as ChatWindowActorListItem;
            ChatInterface chat = ChatInterface.Instance;
            // Relies on ChatInterface.Instance existing, since GetNumberOfCells reports no cells
            // without it.
            ChatActorInfo actor = chat.RecentChatActorInfoList[dataIndex];
            // The last argument is 0 for online actors and 1 for offline ones, and it picks the
            // row's background.
            item.Initialize(actor.actorName, actor.actorlevel.ToString(), string.Format("icon_role_{0}", actor.Job),
                chat.GetRelationTag(actor.actorID), actor.online ? 0 : 1);
            // Marks the current private-chat target, compared by reference.
            item.SetMarker(actor == chat.CurrentPrivateChatTarget);
            return item;
        }
    }
}
