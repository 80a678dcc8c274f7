/*
 * Applies a halo's appearance buffs to a creature as client buffs and keeps their handles, so the
 * next SetHalo, ClearHalo or recycle can remove them.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic;
using GameState.Effect;


namespace EntityModule
{
    public class HaloModule : IEntityModule
    {
        private List<long> haloHandles;
        private Creature mCreature;
        public HaloModule(Creature creature)
        {
            mCreature = creature;
            haloHandles = new List<long>();
        }
        public void SetHalo(int haloId)
        {

            // When the halo part is hidden, nothing changes, and buffs that are already applied
            // stay in place.
            if (!mCreature.IsOutfitVisible((int)ModelPart.PartHalo))
            {
                return;
            }
            this.ClearHalo();
            if (haloId == 0)
            { //0的时候就只remove halo的buff
                return;
            }
            ConfigData.haloconfig haloConfig = ActorSystem.ActorModelBuilder.s_haloconfig.Get(haloId);
            if (haloConfig != null)
            {
                foreach (int buffid in haloConfig.appearance)
                {
                    // Each appearance buff id yields one handle, and ClearHalo uses this list to
                    // remove exactly these buffs.
                    long handle = mCreature.AddClientBuff(buffid);
                    haloHandles.Add(handle);
                }
            }
        }


        public void ClearHalo()
        {
            foreach (long item in haloHandles)
            {
                mCreature.RemoveBuffer(item);
            }
            haloHandles.Clear();
        }

        public void OnRecycle()
        {
            ClearHalo();
        }
    }

}
