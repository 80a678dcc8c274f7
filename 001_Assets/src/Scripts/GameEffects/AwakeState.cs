/*
 * Byte-backed awake state: eNone 0, eAwake 1, eSleep 2.
 */
using GameLogic;
using GameState;

namespace GameEffects
{
    public enum AwakeState : byte
    {
        eNone,
        eAwake,
        eSleep
    }
}
