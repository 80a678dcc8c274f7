/*
 * Finds each frame which registered trigger circles overlap which contacts on the horizontal
 * plane, and raises enter, touching, exit and leave callbacks. Update first buckets every trigger
 * into a grid cell by its centre. Then, for each contact, it gathers triggers from the cells its
 * reach could cover and tests exact overlap. A per-trigger set remembers which contacts are inside
 * between frames. This lets OnEnter fire once per arrival, and lets Release detect departures and
 * fire OnExit, then OnLeave when a trigger empties.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TriggerSystem
{
    public class GridEventSystem : GridWorld
    {
        /// <summary>
        /// Static, so the triggers that register themselves in Awake are seen by every
        /// GridEventSystem instance.
        /// </summary>
        static readonly List<LocalTrigger> sTriggers = new List<LocalTrigger>();

        // Number of trigger/contact pairs touching at the last update.
        public static int ActiveEvents { get; private set; }

        /// <summary>
        /// Entries must be UnityEngine.Object instances: anything that is not one, or that has been
        /// destroyed, is dropped at the start of Update.
        /// </summary>
        public List<IGridContact> TriggerContacts = new List<IGridContact>();

        /// <summary>
        /// Maps a packed cell key to the triggers centred in that cell; the lists are cleared each
        /// frame, not removed.
        /// </summary>
        readonly Dictionary<long, List<LocalTrigger>> mCells = new Dictionary<long, List<LocalTrigger>>();
        /// <summary>
        /// Maps each trigger to the contacts counted as inside it since their OnEnter; Release
        /// deletes entries whose set has emptied.
        /// </summary>
        readonly Dictionary<LocalTrigger, HashSet<IGridContact>> mInside = new Dictionary<LocalTrigger, HashSet<IGridContact>>();
        readonly HashSet<LocalTrigger> mNearby = new HashSet<LocalTrigger>();
        readonly List<IGridContact> mLeaving = new List<IGridContact>();
        readonly List<LocalTrigger> mGone = new List<LocalTrigger>();

        public static void AddTrigger(LocalTrigger trigger)
        {
            if (!sTriggers.Contains(trigger))
            {
                sTriggers.Add(trigger);
            }
        }

        public static void RemoveTrigger(LocalTrigger trigger)
        {
            sTriggers.Remove(trigger);
        }

        void Update()
        {
            float maxRadius = BuildCells();
            int active = 0;
            TriggerContacts.RemoveAll(c => (c as Object) == null);
            foreach (var contact in TriggerContacts)
            {
                Vector3 pos = contact.ContactTransform.position;
                // Any touching trigger has its centre within the contact radius plus the largest
                // trigger radius, so scanning cells across that square finds it. With CellSize 4,
                // pos.x 5 and reach 3, x runs from cell 0 to cell 2.
                float reach = contact.ContactRadius + maxRadius;
                mNearby.Clear();
                for (int x = CellX(pos.x - reach); x <= CellX(pos.x + reach); ++x)
                {
                    for (int z = CellZ(pos.z - reach); z <= CellZ(pos.z + reach); ++z)
                    {
                        List<LocalTrigger> cell;
                        if (mCells.TryGetValue(CellKey(x, z), out cell))
                        {
                            mNearby.UnionWith(cell);
                        }
                    }
                }
                foreach (var trigger in mNearby)
                {
                    if (Touches(trigger, contact))
                    {
                        HashSet<IGridContact> inside;
                        if (!mInside.TryGetValue(trigger, out inside))
                        {
                            inside = new HashSet<IGridContact>();
                            mInside.Add(trigger, inside);
                        }
                        // Add returns true only when the contact was not inside yet, so OnEnter
                        // fires once per arrival while OnTouchingSelf fires every frame.
                        if (inside.Add(contact))
                        {
                            trigger.OnEnter(contact);
                        }
                        trigger.OnTouchingSelf(contact);
                        ++active;
                    }
                }
            }
            Release();
            ActiveEvents = active;
        }

        float BuildCells()
        {
            foreach (var cell in mCells.Values)
            {
                cell.Clear();
            }
            float maxRadius = 0f;
            // Unity's overloaded null test also drops triggers destroyed without unregistering.
            sTriggers.RemoveAll(t => t == null);
            foreach (var trigger in sTriggers)
            {
                Vector3 pos = trigger.transform.position;
                long key = CellKey(CellX(pos.x), CellZ(pos.z));
                List<LocalTrigger> cell;
                if (!mCells.TryGetValue(key, out cell))
                {
                    cell = new List<LocalTrigger>();
                    mCells.Add(key, cell);
                }
                cell.Add(trigger);
                maxRadius = Mathf.Max(maxRadius, trigger.TriggerRadius);
            }
            return maxRadius;
        }

        static bool Touches(LocalTrigger trigger, IGridContact contact)
        {
            // Height is ignored. With radii 1 and 0.5 the limit is 1.5, and an offset of (1, 5, 1)
            // gives 2 <= 2.25, so the two touch.
            Vector3 d = contact.ContactTransform.position - trigger.transform.position;
            d.y = 0f;
            float r = trigger.TriggerRadius + contact.ContactRadius;
            return d.sqrMagnitude <= r * r;
        }

        void Release()
        {
            mGone.Clear();
            foreach (var pair in mInside)
            {
                LocalTrigger trigger = pair.Key;
                mLeaving.Clear();
                foreach (var contact in pair.Value)
                {
                    // A contact leaves when the trigger or contact is destroyed, when the contact
                    // is gone from TriggerContacts, or when they no longer overlap.
                    if (trigger == null || (contact as Object) == null || !TriggerContacts.Contains(contact) || !Touches(trigger, contact))
                    {
                        mLeaving.Add(contact);
                    }
                }
                // Removal happens in this second loop because changing a HashSet while enumerating
                // it throws.
                foreach (var contact in mLeaving)
                {
                    pair.Value.Remove(contact);
                    // A destroyed trigger gets no callbacks; OnLeave receives the contact whose
                    // exit emptied the set.
                    if (trigger != null)
                    {
                        trigger.OnExit(contact);
                        if (pair.Value.Count == 0)
                        {
                            trigger.OnLeave(contact);
                        }
                    }
                }
                if (pair.Value.Count == 0)
                {
                    mGone.Add(trigger);
                }
            }
            // Emptied triggers are removed after the dictionary loop, since removing during
            // enumeration would throw.
            foreach (var trigger in mGone)
            {
                mInside.Remove(trigger);
            }
        }
    }
}
