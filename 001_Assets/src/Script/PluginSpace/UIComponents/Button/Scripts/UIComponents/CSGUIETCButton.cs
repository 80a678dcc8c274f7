/*
 * Declares a serializable ETCButton subclass in the VELNOZO namespace that overrides the protected
 * SetVisible hook.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace VELNOZO
{
	/// <summary>
	/// Virtual button.
	/// </summary>
	[System.Serializable]
	public class CSGUIETCVirtualButton : ETCButton
	{
		#region Protected methods
		protected override void SetVisible(bool forceUnvisible = false)
		{
			bool bVisible = _visible;
			if(!visible)
			{
				bVisible = visible;
			}
		}


		#endregion	
	}
}
