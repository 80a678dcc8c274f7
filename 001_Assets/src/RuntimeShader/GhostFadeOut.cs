/*
 * Fades a mesh's tint color from startColor to black and zero alpha over lifeCycle seconds through
 * a MaterialPropertyBlock. When the time runs out it hands its GameObject to fadeOutCallback.
 */
using UnityEngine;

public class GhostFadeOut : MonoBehaviour {
    public float lifeCycle = 2.0f;
    private float startTime;

    private Material material;
    public Color startColor;
    
    //materia bloke
    MaterialPropertyBlock mpb = null;
    private MeshRenderer meshRenderer = null;
    public delegate void FadeOutCallback(GameObject go);

    public FadeOutCallback fadeOutCallback;

	// Use this for initialization
	void Start () {
        startTime = Time.time;

        meshRenderer = GetComponent<MeshRenderer>();
        mpb = new MaterialPropertyBlock();

        // With no MeshRenderer there is nothing to fade, so the object is destroyed at once.
        if (meshRenderer == null)
        {
            DestroyImmediate(gameObject);
            return;
        }

        meshRenderer.GetPropertyBlock(mpb);
        mpb.SetColor(CustomShaders.ShaderHelper._TintColor, startColor);
        meshRenderer.SetPropertyBlock(mpb);
    }
	
	// Update is called once per frame
	void Update () {
        float timeGoes = Time.time - startTime;
        // Once time is up the callback is invoked again each frame until the object is removed or
        // disabled.
        if (timeGoes > lifeCycle) {
            if (fadeOutCallback != null) {
                fadeOutCallback(gameObject);
            }
            return;
        }
        // With lifeCycle 2 and 0.5 s elapsed this gives 0.75; alpha is scaled too.
        float lerpVal = (lifeCycle - timeGoes)/lifeCycle;

        if (meshRenderer != null)
        {
            Color toSetColor = (startColor * lerpVal);
            meshRenderer.GetPropertyBlock(mpb);

            mpb.SetColor(CustomShaders.ShaderHelper._TintColor, toSetColor);
            meshRenderer.SetPropertyBlock(mpb);
        }
    }
}
