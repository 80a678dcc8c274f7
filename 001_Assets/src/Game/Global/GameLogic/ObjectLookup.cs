/*
 * Gives items positive int ids and finds them again by id. OnAwake assigns the next free id and
 * stores the item. OnDestroy removes the item and zeroes its id. Get looks an item up by id.
 */
using System.Collections.Generic;

namespace Common
{
    public interface IObjectLookupItem
    {
        int objectLookupID { get; set; }
    }

    public class ObjectLookup
    {
        private readonly Dictionary<int, IObjectLookupItem> mItems = new Dictionary<int, IObjectLookupItem>();
        private int mNextID = 1;

        public void OnAwake(IObjectLookupItem item)
        {
            if (item == null)
            {
                return;
            }
            IObjectLookupItem current;
            // An item already stored under its own id keeps it, so calling OnAwake again does
            // nothing.
            if (item.objectLookupID > 0 && mItems.TryGetValue(item.objectLookupID, out current) && ReferenceEquals(current, item))
            {
                return;
            }
            // Ids already in use, or not positive, are skipped, and the counter wraps from
            // int.MaxValue back to 1; for example, with mNextID at 3 and ids 3 and 4 taken, the
            // item gets 5 and mNextID becomes 6.
            while (mItems.ContainsKey(mNextID) || mNextID <= 0)
            {
                mNextID = mNextID == int.MaxValue ? 1 : mNextID + 1;
            }
            item.objectLookupID = mNextID;
            mItems.Add(mNextID, item);
            mNextID = mNextID == int.MaxValue ? 1 : mNextID + 1;
        }

        public void OnDestroy(IObjectLookupItem item)
        {
            if (item == null)
            {
                return;
            }
            IObjectLookupItem current;
            // The entry is removed only if it holds this same item, so a stale id cannot remove
            // another item; the id is zeroed either way.
            if (mItems.TryGetValue(item.objectLookupID, out current) && ReferenceEquals(current, item))
            {
                mItems.Remove(item.objectLookupID);
            }
            item.objectLookupID = 0;
        }

        public bool Get(int id, out IObjectLookupItem item)
        {
            return mItems.TryGetValue(id, out item) && item != null;
        }
    }
}
