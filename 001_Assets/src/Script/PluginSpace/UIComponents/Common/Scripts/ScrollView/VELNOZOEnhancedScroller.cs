/*
 * Subclasses EnhancedUI's EnhancedScroller unchanged as a VELNOZO-namespace type.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI;

namespace VELNOZO
{
	public class VELNOZOEnhancedScroller : EnhancedUI.EnhancedScroller.EnhancedScroller
	{
	}
}
