/*
 * Getters for an attachable model's asset bundle, skin, material, shader, HP name, placement and
 * lists, implemented by attachmentInfo and charModelInfo so callers can treat both alike.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using UnityEngine;
	public interface IAttachment
	{
		int GetID();
		string GetABName();
		string GetSkinName();
		string GetMatName();
		string GetShaderName();
		string GetHPName();
		string GetHideOther();
		List<int> GetComponents();
		List<strIntData> GetEffects();
		List<float> GetPosition();
		List<float> GetRotation();
		List<float> GetScale();
		List<string> GetDropNodes();
		List<int> GetScenePlaceHolder();
		List<int> GetGUIPlaceHolder();
	}
}
