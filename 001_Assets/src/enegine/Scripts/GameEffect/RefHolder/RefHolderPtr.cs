/*
 * WeakPtr specialised to RefHolder; emptyptr is one shared instance that wraps no holder.
 */
using Common;

namespace GameEffects
{
    public class RefHolderPtr : WeakPtr<RefHolder>
    {
        public static RefHolderPtr emptyptr = new RefHolderPtr(null);

        public RefHolderPtr(RefHolder holder) : base(holder)
        {
        }
    }
}
