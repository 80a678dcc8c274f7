/*
 * Debug panel that turns off particle effects, or their prewarming, across the scene and later
 * turns them back on for the same systems. Each off button stores the particle systems it changed
 * in an array field. The matching on button works only on that stored array, so the off click must
 * come first.
 */
using UnityEngine;
using UnityEngine.UI;
using CoClass;

public class SceneAssetManagerCanvas : AbstractActorCanvas
{
    public Text shieldText;

    public Button hideBtn;

    public Button showBtn;

    public Button movePreBtn;

    public Button addPreBtn;

    public ParticleSystem[] hideParticleSys;
    public ParticleSystem[] preParticleSys;

    public override void Init(ActorCloneUIManager mgr)
    {
        base.Init(mgr);

        showBtn.onClick.AddListener(OnShowBtnClick);

        hideBtn.onClick.AddListener(OnHideBtnClick);

        movePreBtn.onClick.AddListener(OnMovePreBtnClick);

        addPreBtn.onClick.AddListener(OnAddPreBtnClick);
    }

    private void OnShowBtnClick()
    {
        if (hideParticleSys != null)
        {
            for (int i = 0; i < hideParticleSys.Length; i++)
            {
                hideParticleSys[i].gameObject.SetActive(true);
            }
        }
    }

    private void OnHideBtnClick()
    {
        // FindObjectsOfType skips inactive objects, so a second hide before a show finds only the
        // systems active at that moment and replaces the stored array with them.
        var p_sys = Object.FindObjectsOfType<ParticleSystem>();
        if (p_sys != null)
        {
            for (int i = 0; i < p_sys.Length; i++)
            {
                p_sys[i].gameObject.SetActive(false);
            }
            hideParticleSys = p_sys;
        }
    }

    private void OnAddPreBtnClick() 
    {
        if (preParticleSys != null)
        {
            for (int i = 0; i < preParticleSys.Length; i++)
            {
                // MainModule is a struct, but setting prewarm on this copy still changes the
                // particle system it came from.
                ParticleSystem.MainModule mainModule = preParticleSys[i].main;
                mainModule.prewarm = true;
            }
        }
    }

    private void OnMovePreBtnClick() 
    {
        var p_sys = Object.FindObjectsOfType<ParticleSystem>();
        if (p_sys != null)
        {
            for (int i = 0; i < p_sys.Length; i++)
            {
                ParticleSystem.MainModule mainModule = p_sys[i].main;
                mainModule.prewarm = false;
            }
            preParticleSys = p_sys;
        }
    }
}
