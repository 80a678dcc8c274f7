/*
 * What happens when a particle's life ends: nothing, destroy or custom.
 */
using UnityEngine;
using Framework;

namespace GameEffects
{
    public enum eParticleLifeEndEvent
    {
        eNone,
        eDestroy,
        eCustom
    }
}
