/*
 * Lets charactermodelconfig rows be used through IAttachment alongside attachment rows.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using UnityEngine;
	public class charModelInfo : charactermodelconfig, IAttachment
	{
		public const string BodyHardPoint = "BODY";
		public int GetID() { return id; }
		public string GetABName() { return AssetbundleName; }
		public string GetSkinName() { return SkinAB; }
		public string GetMatName() { return Material; }
		public string GetShaderName() { return ShaderConfigName; }
		/// <summary>
		/// Every character model reports the fixed HP name BODY instead of a per-row value.
		/// </summary>
		public string GetHPName() { return BodyHardPoint; }
		/// <summary>
		/// Character models have no hide setting here, so callers of GetHideOther must handle null.
		/// </summary>
		public string GetHideOther() { return null; }
		/// <summary>
		/// The remaining getters return the row's fields as they are.
		/// </summary>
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
