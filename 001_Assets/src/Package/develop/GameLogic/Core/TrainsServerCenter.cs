/*
 * Looks up a train station by ID with a linear scan of the assigned array, returning the first
 * station with that ID, or null when the array is unassigned or nothing matches.
 */
using UnityEngine;
using AdvancedInspector;

using UnityCommon;
using GameCore;

namespace GameLogic
{
    public class TrainsServerCenter : MonoBehaviour
    {
        public TrainStation[] _trainsStations;
        public TrainsServerCenter()
        {
        }

        public TrainStation FindTrainStation(int stationID)
        {
            if (_trainsStations != null)
            {
                for (int i = 0; i < _trainsStations.Length; i++)
                {
                    var station = _trainsStations[i];
                    if (station.TrainStationID == stationID)
                    {
                        return station;
                    }
                }
            }
            return null;
        }
    }
}
