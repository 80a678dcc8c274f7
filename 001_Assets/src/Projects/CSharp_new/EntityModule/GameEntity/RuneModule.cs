/*
 * Applies a rune's appearance buffs to a creature as client buffs and keeps their handles, so they
 * can be removed when the rune changes, is cleared or the module is recycled.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic;
using GameState.Effect;


namespace EntityModule
{
    public class RuneModule : IEntityModule
    {
        private List<long> runeHandles;
        private Creature mCreature;
        public RuneModule(Creature creature)
        {
            mCreature = creature;
            runeHandles = new List<long>();
        }
        public void SetRune(int runeId)
        {

            // A hidden rune part leaves the current rune buffs untouched.
            if (!mCreature.IsOutfitVisible((int)ModelPart.PartRune))
            {
                return;
            }
            // Old rune buffs are removed before the new ones are added, so runeId 0 just clears
            // them.
            this.ClearRune();
            AddRune(runeId);
        }

        private void AddRune(int runeId)
        {
            if (runeId == 0)
            {
                return;
            }
            ConfigData.runeconfig runeConfig = ActorSystem.ActorModelBuilder.s_runeconfig.Get(runeId);
            // An id that is missing from the rune config adds nothing, which leaves the creature
            // with no rune buffs.
            if (runeConfig != null)
            {
                foreach (int buffid in runeConfig.appearance)
                {
                    long handle = mCreature.AddClientBuff(buffid);
                    runeHandles.Add(handle);
                }
            }
        }
        public void ClearRune()
        {
            foreach (long item in runeHandles)
            {
                mCreature.RemoveBuffer(item);
            }
            runeHandles.Clear();
        }


        public void OnRecycle()
        {
            ClearRune();
        }
    }

}
