/*
 * Spawns fading afterimages of selected body parts on a timer. Update rebuilds the renderer lists
 * when they are flagged dirty, which happens in Awake and through CheckAttachmentDirty for parts
 * in includeParts. Then, every ghostInterval seconds, GenerateGhost copies each skinned mesh by
 * baking it and each static mesh by cloning its object. SetGhostGameObject places each copy at its
 * source pose, swaps the copy's shader and attaches a GhostFadeOut that is given FadeOutCallback,
 * which untracks the copy and destroys it along with its baked mesh and material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
public class EffectGhostMotion : MonoBehaviour
{
    [Inspect]
    [Descriptor("残影生成的间隔")]
    public float ghostInterval = 0.1f;
    [Inspect]
    [Descriptor("残影的生命周期")]
    public float ghostLifeCycle = 2.0f;

    [Inspect]
    [Descriptor("残影的颜色")]
    public Color ghostColor = Color.white;

    [Inspect]
    [Descriptor("作用包含的身体部分")]
    public List<ActorSystem.eBodyParts> includeParts;

    /// <summary>
    /// ghostObjs tracks every live copy, while ghostMeshes holds only the skinned copies, whose
    /// baked meshes must be destroyed explicitly.
    /// </summary>
    private List<GameObject> ghostObjs = new List<GameObject>();
    private Dictionary<GameObject, Mesh> ghostMeshes = new Dictionary<GameObject, Mesh>();
    /// <summary>
    /// Starting at 0 means the first ghost appears on the first frame where Time.time exceeds
    /// ghostInterval.
    /// </summary>
    private float lastGenerateTime = 0;

    private List<SkinnedMeshRenderer> smrs = new List<SkinnedMeshRenderer>();
    private List<MeshFilter> mfs = new List<MeshFilter>();

    private Shader ghostShader;

    private bool isAttachmentDirty = false;
    /// <summary>
    /// Flags a rebuild for the next Update only when partID is listed in includeParts; a null list
    /// ignores every part.
    /// </summary>
    public void CheckAttachmentDirty(ActorSystem.eBodyParts partID)
    {
        if (includeParts == null) {
            return;
        }

        if (includeParts.Contains(partID)) {
            isAttachmentDirty = true;
        }
    }

	// Use this for initialization
	void Awake() {
        ghostShader = CustomShaders.ShaderManager.Find("Custom/Effects/Additive");
        // Forces the first Update to collect renderers before any ghost is generated.
        isAttachmentDirty = true;
    }
	
	// Update is called once per frame
	void Update () {
		if(isAttachmentDirty) {
            UpdateAttachmentRenderer();
            isAttachmentDirty = false;
        }

        // Example with an interval of 0.1 and a last spawn at 1.0: a frame at 1.05 skips, and a
        // frame at 1.12 spawns and resets the last time to 1.12. This allows at most one batch of
        // ghosts per frame.
        if (Time.time - lastGenerateTime > ghostInterval) {
            lastGenerateTime = Time.time;
            GenerateGhost();
        }
    }

    void UpdateAttachmentRenderer()
    {
        mfs.Clear();
        smrs.Clear();

        // Only attachments whose body part is listed contribute; MeshRenderers are added through
        // their MeshFilter and SkinnedMeshRenderers are added directly.
        ActorSystem.AttachmentBehavior[] foundAttachments = GetComponentsInChildren<ActorSystem.AttachmentBehavior>();
        for(int i = 0; i < foundAttachments.Length; i++) {
            if (includeParts.Contains(foundAttachments[i].BodyPartID)) {
                if (foundAttachments[i].RendererArray != null) {
                    for (int j = 0; j < foundAttachments[i].RendererArray.Length; j++) {
                        Renderer r = foundAttachments[i].RendererArray[j];
                        if (r is MeshRenderer) {
                            MeshFilter mf = r.GetComponent<MeshFilter>();
                            if (mf != null) {
                                mfs.Add(mf);
                            }
                        } else if (r is SkinnedMeshRenderer) {
                            smrs.Add(r as SkinnedMeshRenderer);
                        }
                    }
                }
            }
        }
    }

    void GenerateGhost()
    {
        for (int i = 0; i < smrs.Count; ++i) {
            SkinnedMeshRenderer smr = smrs[i];
            if (smr == null) {
                continue;
            }
            Mesh ghostMesh = new Mesh();
            // BakeMesh snapshots the current skinned pose into a fresh mesh for each spawn.
            smr.BakeMesh(ghostMesh);

            GameObject ghostObj = new GameObject();
            MeshFilter meshFilter = ghostObj.AddComponent<MeshFilter>();      
            meshFilter.mesh = ghostMesh;
            MeshRenderer meshRenderer = ghostObj.AddComponent<MeshRenderer>();
            meshRenderer.material = smr.sharedMaterial;
            ghostMeshes[ghostObj] = ghostMesh;

            SetGhostGameObject(ghostObj, smr.gameObject);
        }

        for (int i = 0; i < mfs.Count; i++) {
            MeshFilter mf = mfs[i];
            if (mf == null || mf.gameObject == null) {
                continue;
            }

            // A static mesh is cloned whole, so the clone has no ghostMeshes entry, and
            // FadeOutCallback destroys only its object and material.
            GameObject ghostObj = (GameObject)GameObject.Instantiate(mf.gameObject);
            SetGhostGameObject(ghostObj, mf.gameObject);
        }
    }

    void FadeOutCallback(GameObject go)
    {
        if (ghostObjs.Contains(go)) {
            ghostObjs.Remove(go);
        }
        Mesh ghostMesh;
        if (ghostMeshes.TryGetValue(go, out ghostMesh)) {
            ghostMeshes.Remove(go);
            DestroyImmediate(ghostMesh);
        }
        MeshRenderer ghostRenderer = go.GetComponent<MeshRenderer>();
        if (ghostRenderer != null && ghostRenderer.sharedMaterial != null) {
            // Reading .material in SetGhostGameObject gave each copy its own material instance, so
            // this destroys that instance and not the source renderer's material.
            DestroyImmediate(ghostRenderer.sharedMaterial);
        }
        DestroyImmediate(go);
    }

    void SetGhostGameObject(GameObject destGo, GameObject srcGo)
    {
        destGo.hideFlags = HideFlags.HideInHierarchy;
        destGo.transform.position = srcGo.transform.position;
        destGo.transform.rotation = srcGo.transform.rotation;

        GhostFadeOut fadeOutCallback = destGo.AddComponent<GhostFadeOut>();
        fadeOutCallback.lifeCycle = ghostLifeCycle;
        fadeOutCallback.startColor = ghostColor;
        fadeOutCallback.fadeOutCallback = FadeOutCallback;

        MeshRenderer mr = destGo.GetComponent<MeshRenderer>();
        // Accessing .material instantiates a per-copy material, so this shader swap leaves the
        // source renderer's material unchanged.
        mr.material.shader = ghostShader;

        ghostObjs.Add(destGo);
    }

    IEnumerator DestroyGhost(float delay, GameObject ghostObj)
    {
        yield return new WaitForSeconds(delay);
        DestroyImmediate(ghostObj);
    }
}
