/*
 * An abstract MonoBehaviour base; each concrete subclass must implement SetTarget, which takes a
 * long handle.
 */
using UnityEngine;

namespace VELNOZO
{
	public abstract class VELNOZOEntityAttributeListenerBase : MonoBehaviour
	{
        abstract public void SetTarget(long handle);
	}
}
