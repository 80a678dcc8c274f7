/*
 * Exposes attachmentConfig rows through IAttachment, so attachment rows and character model rows
 * can be read by the same code.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using UnityEngine;
	/// <summary>
	/// Each getter returns its field as it is; the lists are the row's own instances, so changes
	/// made through them alter the row.
	/// </summary>
	public class attachmentInfo : attachmentConfig, IAttachment
	{
		public int GetID() { return id; }
		public string GetABName() { return AssetbundleName; }
		public string GetSkinName() { return SkinAB; }
		public string GetMatName() { return Material; }
		public string GetShaderName() { return ShaderConfigName; }
		public string GetHPName() { return HPName; }
		public string GetHideOther() { return HideOther; }
		public List<int> GetComponents() { return Components; }
		public List<strIntData> GetEffects() { return Effects; }
		public List<float> GetPosition() { return Position; }
		public List<float> GetRotation() { return Rotation; }
		public List<float> GetScale() { return Scale; }
		public List<string> GetDropNodes() { return DropNodesOnLoad; }
		public List<int> GetScenePlaceHolder() { return scenePlaceHolder; }
		public List<int> GetGUIPlaceHolder() { return guiPlaceHolder; }
	}
}
