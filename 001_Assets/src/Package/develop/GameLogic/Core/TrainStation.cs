/*
 * Chooses a train for a class id. It collects the TrainList entries whose TrainID matches, and
 * falls back to entries left at -1 when none match. It returns an instantiated copy of one
 * candidate picked at random, or null when there is no candidate. The caller owns the new object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AdvancedInspector;

using UnityCommon;
using GameCore;

namespace GameLogic
{
    public class TrainStation : MonoBehaviour
    {
        [SerializeField]
        public int TrainStationID;
        [SerializeField]
        public List<Train> TrainList = new List<Train>();

        public TrainStation()
        {
        }

        public Train BuyTicket(int classid)
        {
            List<int> candidateIndxes = new List<int>();
            for (int i = 0; i < TrainList.Count; i++)
            {
                if(TrainList[i].TrainID == classid)
                {
                    candidateIndxes.Add(i); 
                }
            }
            if(candidateIndxes.Count == 0)
            {
                for(int i=0;i<TrainList.Count;i++)
                {
                    if(TrainList[i].TrainID == -1)
                    {
                        candidateIndxes.Add(i);
                    }
                }
            }

            if(candidateIndxes.Count == 0)
            {
                return null;
            }
            // The integer Range excludes its upper bound, so three candidates give an index from 0
            // to 2.
            int randomIndex = UnityEngine.Random.Range(0, candidateIndxes.Count);
            GameObject go = Instantiate(TrainList[candidateIndxes[randomIndex]].gameObject);
            Train train = go.GetComponent<Train>();
            return train;
        }
    }
}
