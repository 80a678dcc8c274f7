/*
 * Pairs an object and optional user data with an integer rate so that sorting orders them by
 * ascending rate.
 */
using GameLogic;
using System;
using ActorSystem;

namespace GameState.AI
{
    public struct SortAble : IComparable
    {
        public object Object;
        public object Userdata;
        int mSortRate;

        public SortAble( object _o, int _rate, object _p = null)
        {
            Object = _o;
            mSortRate = _rate;
            Userdata = _p;
        }

        public int CompareTo(object obj)
        {
            // Comparing with anything that is not a SortAble throws an invalid cast.
            return mSortRate - ((SortAble)obj).mSortRate;
        }
    }
}
