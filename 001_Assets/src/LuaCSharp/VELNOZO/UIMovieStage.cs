/*
 * Before the stage is destroyed, moves each active CSGUIHUDController on it or its children under
 * the CSGUIHUDTextCanvas instance, so they survive the stage.
 */
#pragma warning disable ("CS0618")

using AdvancedInspector;
using Framework;
using UnityEngine;

namespace VELNOZO
{
	public class UIMovieStage : MonoBehaviour {

		void OnDestroy()
		{
			CSGUIHUDController[] components = gameObject.GetComponentsInChildren<CSGUIHUDController>();
			if (components != null)
			{
				for (int i = 0; i < components.Length; i++)
				{
					components[i].transform.SetParent(CSGUIHUDTextCanvas.Instance.transform, false);
				}
			}
		}
	}
}
