/*
 * Fades the alpha of an attachment's renderer tint colors back and forth over time. Awake caches
 * the attachment. Start records each renderer's material with its current tint as the start color
 * and a zero-alpha copy as the end color. Update then blends every recorded material between the
 * two on a ping-pong timer.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector(false)]
[RequireComponent(typeof(ActorSystem.AttachmentBehavior))]
public class AttachmentAlphaAnimation : MonoBehaviour
{
	protected ActorSystem.AttachmentBehavior	mAttachment;
	[Inspect]
	public float					Duration		= 1.0f;
	private float					mLerp			= 0.0f;

	public class MaterialColorInfo
	{
		public Material		material;
		public Color		startColor;
		public Color		endColor;
	}
	protected System.Collections.Generic.List<MaterialColorInfo> mMaterialInfos = new System.Collections.Generic.List<MaterialColorInfo>();
	protected System.Collections.Generic.List<Renderer> rnds = new System.Collections.Generic.List<Renderer>(); 
	// Use this for initialization
	void Awake () 
	{
		mAttachment = GetComponent< ActorSystem.AttachmentBehavior >();
	}
	void Start()
	{
		foreach( Renderer renderer in mAttachment.RendererArray )
		{
			if( renderer == null ) continue;
			MaterialColorInfo mci = new MaterialColorInfo();
			// Reading renderer.material gives this renderer its own material instance, so the fade
			// leaves the shared asset unchanged.
			mci.material = renderer.material;
			Color c = renderer.material.GetColor(CustomShaders.ShaderHelper._TintColor);
			mci.startColor = c;
			mci.endColor = c;
			mci.endColor.a = 0;
			mMaterialInfos.Add(mci);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( mMaterialInfos.Count == 0 ) return;
		// PingPong runs 0 up to Duration and back down, so dividing by Duration gives 0 to 1; with
		// Duration 1 at time 1.5, the factor is 0.5.
		mLerp = Mathf.PingPong(Time.time, Duration)/Duration;

		for( int i=0; i<mMaterialInfos.Count; ++i )
		{
			MaterialColorInfo mci = mMaterialInfos[i];
			Color lerpColor = Color.Lerp(mci.startColor, mci.endColor, mLerp);
			mci.material.SetColor(CustomShaders.ShaderHelper._TintColor, lerpColor);
		}
	}
}
