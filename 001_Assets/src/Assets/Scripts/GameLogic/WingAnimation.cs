/*
 * Drives a wing model through a repeating cycle: fade in, stay shown, fade out, stay hidden. Init
 * gathers every color-bearing material under the object, reads the four phase lengths and leaves
 * the component disabled in the appear phase. Play enables it so Update starts ticking. Update
 * advances one shared timer and switches phase when the current phase's time is exceeded. During
 * the two fade phases it blends each material's alpha between 0 and its original value. Without
 * looping, the cycle stays in the appear phase.
 */
using UnityEngine;
using ActorAnimator;
using System.Collections.Generic;

public class WingAnimation : MonoBehaviour
{
    private float showTime = 0f;
    private float hideTime = 0;
    private float appearTime = 0;
    private float disappearTime = 0;

    private float now = 0;

    private bool appear = false;
    private bool disappear = false;
	private enum eWingState
    {
        NONE = 0,
        APPEAR,
        SHOW,
        DISAPPEAR,
        HIDE,
    }

    private eWingState wingState = eWingState.NONE;
    private bool init = false;

	private ActorAnimator.ActorAnimControl animCtrl = null;

	private bool isEnter = false;
	private bool loopAnimation = false;
	private bool isDirty = false;
	/// <summary>
	/// Times arrive in milliseconds and are stored in seconds, so 1500 becomes 1.5. The material
	/// list is rebuilt from scratch on each call.
	/// </summary>
	public void Init(int appearTimeMs = 0, int showTimeMs = 0, int disappearTimeMs = 0, int hideTimeMs = 0)
    {
        InitMaterialInfo();

		animCtrl = GetComponentInChildren<ActorAnimator.ActorAnimControl>();
		
		enabled = false;
	    isEnter = false;
        
        wingState = eWingState.APPEAR;

        appearTime = appearTimeMs * 0.001f;
        showTime = showTimeMs * 0.001f;
        disappearTime = disappearTimeMs * 0.001f;
        hideTime = hideTimeMs * 0.001f;
    }

    /// <summary>
    /// loop decides whether the cycle ever leaves the appear phase.
    /// </summary>
    public void Play(bool loop = true)
    {
        enabled = true;
		loopAnimation = loop;
		isDirty = true;
    }

    /// <summary>
    /// One tinted material and the color property to animate. endColor is the material's original
    /// color, and startColor is that color with alpha 0.
    /// </summary>
    public class MaterialColorInfo
    {
        public Material material;
        public int nameId;
        public Color startColor;
        public Color endColor;
    }

    private List<MaterialColorInfo> materialInfos = new List<MaterialColorInfo>();

    /// <summary>
    /// _TintColor is preferred when a material has both properties. A material with neither yields
    /// null and is skipped by the caller.
    /// </summary>
    private MaterialColorInfo GenMaterialInfos(Material material)
    {
        MaterialColorInfo m;

        if(material.HasProperty(CustomShaders.ShaderHelper._TintColor))
        {
            m = new MaterialColorInfo();
            m.nameId = CustomShaders.ShaderHelper._TintColor;
        } 
        else if(material.HasProperty(CustomShaders.ShaderHelper._Color))
        {
            m = new MaterialColorInfo();
            m.nameId = CustomShaders.ShaderHelper._Color;
        } 
        else 
        {
            return null;
        }

        Color color = material.GetColor(m.nameId);

        m.material = material;
        m.startColor = color;
        m.endColor = color;
        m.startColor.a = 0;

        return m;
    }

    private void InitMaterialInfo()
    {
        materialInfos.Clear();
        UpdateMaterialInfo(gameObject);
    }

    /// <summary>
    /// Appends to the list without clearing it, so extra objects can be added after Init. Reading
    /// renderer.materials returns per-renderer instances, so the color changes stay on this object.
    /// </summary>
    public void UpdateMaterialInfo(GameObject obj)
    {
        Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
        
        foreach(Renderer renderer in renderers)
        {
            for(int i = 0; i < renderer.materials.Length; ++i)
            {
                Material material = renderer.materials[i];

                MaterialColorInfo info = GenMaterialInfos(material);

                if(info != null)
                {
                    materialInfos.Add(info);
                }
            }
        }
    }

    /// <summary>
    /// Color.Lerp clamps its factor to 0..1, so the color holds at the end value once now passes
    /// the phase length. Halfway through a 1 s appear, alpha is half the original.
    /// </summary>
    private void UpdateRender()
    {
        if (wingState == eWingState.APPEAR)
        {
            for (int i = 0; i < materialInfos.Count; i++)
            {
                MaterialColorInfo info = materialInfos[i];

                Color color = Color.Lerp(info.startColor, info.endColor, now / appearTime);
                info.material.SetColor(info.nameId, color);
            }
        }
        else if (wingState == eWingState.DISAPPEAR)
        {
            for (int i = 0; i < materialInfos.Count; i++)
            {
                MaterialColorInfo info = materialInfos[i];

                Color color = Color.Lerp(info.endColor, info.startColor, now / disappearTime);
                info.material.SetColor(info.nameId, color);
            }
        }
    }

	public void SetEnable(bool value)
	{
		enabled = value;
	}

	void OnWingEnter()
	{
		if(animCtrl)
		{
			animCtrl.SetAnimationState(10000, true, 1f);
		}
	}

	void OnWingShow()
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		
		foreach(Renderer renderer in renderers)
		{
			renderer.enabled = true;
		}
	}

	void OnWingHide()
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		
		foreach(Renderer renderer in renderers)
		{
			renderer.enabled = false;
		}
	}

	void DoWingIdle()
	{
		if(animCtrl)
		{
			animCtrl.SetAnimationState(10001, true, 1f);
		}
	}


    void Update()
    {
        // The timer is advanced before the switch, so the phase test sees this frame's time.
        now += UnityEngine.Time.deltaTime;

        switch (wingState)
        {
            case eWingState.APPEAR:
                {
	                // isEnter makes the enter animation fire once per appear phase. It is cleared
	                // only when looping moves the cycle on to SHOW.
	                if(!isEnter)
	                {
		                isEnter = true;
		                OnWingEnter();
	                }
                    if (now > appearTime)
                    {
	                    // Without looping the state stays APPEAR, and UpdateRender keeps writing
	                    // the fully faded-in color every frame.
	                    if(loopAnimation)
	                    {
		                    wingState = eWingState.SHOW;
		                    now = 0f;
		                    isEnter = false;
	                    }
                    }
                    break;
                }

            case eWingState.SHOW:
                {
                    if (now > showTime)
                    {
                        wingState = eWingState.DISAPPEAR;
                        now = 0f;
                    }
                    break;
                }

            case eWingState.DISAPPEAR:
                {
                    if (now > disappearTime)
                    {
                        wingState = eWingState.HIDE;
                        now = 0f;
	                    // Renderers stay off for the whole hidden phase and are switched back on
	                    // as the next appear begins.
	                    OnWingHide();
                    }
                    break;
                }

            case eWingState.HIDE:
                {
                    if (now > hideTime)
                    {
                        wingState = eWingState.APPEAR;
                        now = 0f;
	                    OnWingShow();
                    }
                    break;
                }
        }

        if (wingState == eWingState.APPEAR || wingState == eWingState.DISAPPEAR)
        {
            UpdateRender();
        }
    }

}
