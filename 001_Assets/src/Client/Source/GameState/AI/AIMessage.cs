/*
 * Pooled, reference-counted messages are broadcast to AI behaviours grouped by team id. Create
 * takes a reset message from a static queue or allocates a new one, and the helper factories fill
 * its args. BroadCast hands the message to every registered behaviour of one team, or of all
 * teams, except the sender. Each pass releases one reference, and when the count lands on zero the
 * message is reset and queued for reuse.
 */
using System.Collections.Generic;
using GameLogic;
using UnityCommon;
using UnityEngine;
using System;

namespace GameState.AI
{   
    public class AIMessage
    {
        public eAIMessageType type;
        public object[] args;
        public float delay;
        public float timeStamp;
        
        /// <summary>
        /// The creator owns the first reference. Every Retain must be matched by a Release, because
        /// reaching zero hands the object back to the pool.
        /// </summary>
        public int refCount;
        public AIMessage( eAIMessageType _type)
        {
            type = _type;
            refCount = 1;
        }

        public void Retain()
        {
            refCount ++;
        }

        public void Release()
        {
            refCount --;
            // Only a count that lands exactly on zero triggers recycling.
            if( refCount == 0)
            {
                AIMessageManager.Instance().Recycle(this);
            }
        }

        /// <summary>
        /// Type and timeStamp are left as they are, because Create overwrites both. The count goes
        /// back to 1 for the next owner.
        /// </summary>
        public void Reset()
        {
            args = null;
            delay = 0;
            refCount = 1;
        }
    }

    public class AIMessageManager: Singleton< AIMessageManager>
    {
        public static Queue<AIMessage> sMessagePool = new Queue<AIMessage>();

        /// <summary>
        /// Maps a team id to its registered behaviours, and a team's list is created on its first
        /// Register. Register does not check for duplicates, so a behaviour added twice receives
        /// each message twice. UnRegister removes only the first matching entry, and an emptied
        /// list stays in the map.
        /// </summary>
        public Dictionary<int, List<AIStateManagerBehavior>> Teams =new Dictionary<int, List<AIStateManagerBehavior>>();

        public void Register(int which, AIStateManagerBehavior input)
        {
            List<AIStateManagerBehavior> objList = null;
            if(!Teams.TryGetValue( which, out objList))
            {
                objList = new List<AIStateManagerBehavior>();
                Teams.Add( which, objList);
            }

            objList.Add( input);
        }

        public void UnRegister(int which, AIStateManagerBehavior input)
        {
            List<AIStateManagerBehavior> objList = null;
            if( Teams.TryGetValue( which, out objList))
            {
                int existIndex = objList.IndexOf( input);
                if( existIndex >= 0)
                {
                    objList.RemoveAt( existIndex);
                }
            }
        }

        public void Recycle( AIMessage msg)
        {
            msg.Reset();
            sMessagePool.Enqueue( msg);
        }

        public static AIMessage Create( eAIMessageType typo)
        {
            // A pooled message arrives already reset, with args null, delay 0 and refCount 1.
            if( sMessagePool.Count == 0)
            {
                return new AIMessage( typo)
                {
                    timeStamp = Time.time
                };
            }

            AIMessage msg = sMessagePool.Dequeue();
            msg.type = typo;
            msg.timeStamp = Time.time;
            return msg;
        }

        public static AIMessage AwareEnemy( CreaturePtr who)
        {
            AIMessage msg = AIMessageManager.Create( eAIMessageType.eAwareEnemy);
            msg.args = new object[] { who };
            return msg;
        }

        public static AIMessage CallForHelp( eAIMessageType type, CreaturePtr who)
        {
            AIMessage msg = AIMessageManager.Create( type);
            msg.args = new object[] { who };
            return msg;
        }

        public static AIMessage AlarmArea( uint id, float delay)
        {
            AIMessage msg = AIMessageManager.Create( eAIMessageType.eAlarmArea);
            // The id is boxed as uint and the delay as float, and receivers must read them by
            // position with those types.
            msg.args = new object[]{ id, delay };
            return msg;
        }
        
        public void BroadCast(int which, AIMessage message, AIStateManagerBehavior except)
        {
            // A negative id means every team. For example, with 3 teams the count goes 1 to 2 to 1
            // on each pass, and the final Release takes it to 0 and recycles it. Either way the
            // caller's reference is consumed, so the caller must not use the message afterwards.
            if( which < 0)
            {
                foreach( var pair in Teams)
                {
                    message.Retain();
                    _BroadCast(pair.Key, message, except);
                }
                message.Release();
            }
            else
            {
                _BroadCast(which, message, except);
            }
        }

        private void _BroadCast( int which, AIMessage message, AIStateManagerBehavior except)
        {
            // An unknown team returns before the Release at the end, so the caller's reference is
            // not consumed on this path.
            if(!Teams.ContainsKey(which))
            {
                return;
            }
            List<AIStateManagerBehavior> objList = Teams[which];
            for (int i = 0; i < objList.Count; i++)
            {
                // The sender is skipped by reference comparison.
                if (except == objList[i])
                {
                    continue;
                }

                objList[i].OnRecvAIMessage(message);
            }

            // This releases the one reference that the caller retained for this team.
            message.Release();
        }
    }
}
