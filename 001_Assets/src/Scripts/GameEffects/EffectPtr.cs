/*
 * Weak handle to an effect object, whose RequestSleep forwards to the effect only while the handle
 * reports it valid.
 */
using Common;
using GameEffects;

public class EffectPtr : WeakPtr<EffectObjectBase>
{
    public static EffectPtr emptyptr = new EffectPtr(null);

    public EffectPtr(EffectObjectBase effect) : base(effect)
    {
    }

    public void RequestSleep(bool detaching = true)
    {
        if (IsVaild)
        {
            mObject.RequestSleep(detaching);
        }
    }
}
