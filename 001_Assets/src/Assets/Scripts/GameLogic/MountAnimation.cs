/*
 * Plays a timed entrance or exit on a mount's materials, either a dissolve or an alpha fade chosen
 * by eAppearType. MountAppear or MountDisappear picks the shader, swaps it into per-renderer
 * material instances and arms a state. Update then advances the shared timer now each frame, feeds
 * the progress into the shader through UpdateRender, and ends the state when the time runs out.
 * During an exit the mount's model root is moved out of its parent and pushed forward; afterwards
 * it is put back and the caller's callback fires. Starting one transition while the other runs
 * ends the running one first.
 */
using UnityEngine;
using ActorSystem;
using System.Collections.Generic;
using GameLogic;
public class MountAnimation : MonoBehaviour
{
	/// <summary>
	/// Seconds elapsed in the current transition; it is reset to 0 whenever a transition starts or
	/// ends.
	/// </summary>
	private float now = 0f;
	private int _mountId = 0;
	private ActorSystem.Actor _mount = null;
	/// <summary>
	/// The parent the model root had before an exit reparented it; DissapearEnd uses it to put the
	/// model back.
	/// </summary>
	private Transform _mountParent = null;

	private enum eMountState{
		NONE,
		APPEAR,
		DISAPPEAR
	}

	public enum eAppearType
	{
	    None,
		Reappear,
		Fade
	}

	public delegate void DisappearEndCallback();
	
	private eMountState _mountState = eMountState.NONE;
	private eAppearType _appearType = eAppearType.None;

	private DisappearEndCallback disappearEndCallBack = null;
	//溶解相关
	private Shader _thisShader;
	private float appearTime = 1.0f;
	private float disappearTime = 1.0f;
	/// <summary>
	/// Distance the model root moves forward on each frame of an exit.
	/// </summary>
	private float offsetPerValue = 0.25f;
	private float Duration;

	/// <summary>
	/// Local pose saved when an exit starts, so that DissapearEnd can restore the model exactly.
	/// </summary>
	private Vector3 localPos = Vector3.zero;
	private Vector3 orgPos = Vector3.zero;
    
	private Quaternion localQuatetion = Quaternion.identity;
	private Quaternion orgQuaterion = Quaternion.identity; 
	/// <summary>
	/// Material instances made by the last successful appear. Every render step writes into these,
	/// and an empty list makes Update do nothing.
	/// </summary>
	private List<Material> _materials = new List<Material>();
	/// <summary>
	/// Edge color and width written into the dissolve shader when a dissolve appear starts.
	/// </summary>
	private Color EdgeColor = Color.white;
	private float EdgeWidth = 0.2f;

	void Awake()
	{

	}

	void Update ()
	{
		// Nothing runs until an appear has filled _materials and a state is armed.
		if(_materials.Count == 0)
			return;
		if(_mountState == eMountState.NONE)
			return;
		now += Time.deltaTime;

		switch (_mountState)
		{
            case eMountState.APPEAR:
			{
				if (now > appearTime)
				{
					AppearEnd();
				}
				break;
			}
            case eMountState.DISAPPEAR:
			{
				if (now > disappearTime)
				{
					DissapearEnd(true);
				}
				else
				{
					if (_mount)
					{
						// The step is per frame, not per second, so the total distance scales with
						// the frame count. For example, 60 frames over the default 1 s give 60 ×
						// 0.25 = 15 units.
						_mount._modelRoot.localPosition += _mount._modelRoot.forward * offsetPerValue;
					}
				}

				break;

			}
               
		}

		// This runs after the state check. On the frame a transition ends the state is already
		// NONE, so nothing is written and the last value stays on the materials.
		UpdateRender();

      
	}

	
	private void UpdateRender()
    {
       	if(_appearType == eAppearType.Reappear)
	    {
	        UpdateDissolveRender();
        }
        else if(_appearType == eAppearType.Fade)
        {
            UpdateFadeRender();
        }
    }

    /// <summary>
    /// Refuses while already appearing. An exit in progress is cut short with isEndCall false, so
    /// the mount is restored but the exit callback does not run.
    /// </summary>
    private bool Appear(AttachmentBehavior attachment = null)
    {
        if (_mountState == eMountState.APPEAR)
            return false;
        if(_mountState == eMountState.DISAPPEAR)
        {
           
            DissapearEnd(false);
        }

        if(_appearType == eAppearType.Reappear)
        {
            
            return DissolveAppear(attachment);
        }
        else if(_appearType == eAppearType.Fade)
        {
            return FadeAppear(attachment);
        }
        // With eAppearType.None no materials are prepared, and MountAppear leaves the state
        // unarmed.
        return false;
    }

    private void AppearEnd()
    {
		DoEnd();
    }

    /// <summary>
    /// A running appear is simply ended. The materials keep their swapped shader and are reused by
    /// the disappear routines.
    /// </summary>
    private bool DisAppear()
    {
        if (_mountState == eMountState.DISAPPEAR)
            return false;
        if(_mountState == eMountState.APPEAR)
        {
            AppearEnd();
        }
		if(_appearType == eAppearType.Reappear)
		{
			return DissolveDisappear();
		}else if(_appearType == eAppearType.Fade)
		{
			return FadeDisappear();
		}
        return false;
    }

    /// <summary>
    /// Restores the model root under its saved parent with the saved local pose and forgets the
    /// mount. The callback fires only when isEndCall is true, and it is cleared so it runs at most
    /// once.
    /// </summary>
    public void DissapearEnd(bool isEndCall = true)
    {
		if(_mount)
		{

			if(_mountParent)
			{
				_mount._modelRoot.SetParent(_mountParent, false);
				_mount._modelRoot.localPosition = localPos;
				_mount._modelRoot.localRotation = localQuatetion;
			}

			_mount = null;
		}


        if (disappearEndCallBack != null && isEndCall)
        {
            disappearEndCallBack();
            disappearEndCallBack = null;
        }

		DoEnd();
    }

	void SetShader()
	{
		// For eAppearType.None no branch runs, and _thisShader keeps its previous value.
		if(_appearType == eAppearType.Reappear)
		{
			_thisShader = CustomShaders.ShaderManager.Find("Custom/Character/CH_Reappear");				
		}else if(_appearType == eAppearType.Fade)
		{
			_thisShader = CustomShaders.ShaderManager.Find("Custom/Character/CH_Fade");	
		}
	}

	private void DoEnd()
	{
		now = 0;
		_mountState = eMountState.NONE;
	}

	/// <summary>
	/// Drops references and empties the material list, so any later Update returns at once.
	/// </summary>
	void OnDestroy()
	{
		_mount = null;
		_mountParent = null;
		_thisShader = null;
		_materials.Clear();
	}

	//坐骑消失渐隐渐现	
    private void UpdateFadeRender()
    {
        for (int i = 0; i < _materials.Count; i++)
        {
            Material mat = _materials[i];
            if (_mountState == eMountState.APPEAR)
            {
                float nowValue = 1.0f;

                if (0 < appearTime)
                {
                    // Alpha ramps from 0 to 1, so now 0.25 with appearTime 1 gives 0.25. A
                    // non-positive appearTime jumps straight to 1.
                    nowValue = now / appearTime;
                }

                mat.SetFloat(CustomShaders.ShaderHelper._Alpha, nowValue);
            }
            else if (_mountState == eMountState.DISAPPEAR)
            {
                float nowValue =0f;

                if (0 < disappearTime)
                {
                    // Alpha counts down from 1 to 0, so now 0.75 of a 1 s exit gives 0.25. A
                    // non-positive disappearTime gives 0.
                    nowValue = 1 - now / disappearTime;
                }

                mat.SetFloat(CustomShaders.ShaderHelper._Alpha, nowValue);
            }

        }
    }

    /// <summary>
    /// Replaces the previous material list. Reading Renderer.material yields a per-renderer
    /// instance, so swapping the shader does not touch shared materials. Alpha starts at 0 so the
    /// mount stays invisible until Update ramps it up. Returns false when the shader was not found
    /// or there are no renderers.
    /// </summary>
    private bool FadeAppear(AttachmentBehavior attachment)
    {
        if(_thisShader != null)
        {
            _materials.Clear();
            Renderer[] renderers = attachment.RendererArray;

            if (0 >= renderers.Length)
                return false;

            for (int i = 0; i < renderers.Length; ++i)
            {
                Material mat = renderers[i].material;
                mat.shader = _thisShader;
                mat.SetFloat(CustomShaders.ShaderHelper._Alpha, 0f);
                _materials.Add(mat);
                attachment.AddScriptCreateAsset(mat);
            }
            return true;
        }else
        {
            Debug.LogError("Not Exit Custom/Character/CH_Fade");
        }
        return false;
    }

    /// <summary>
    /// Works only on materials from an earlier appear. With none it returns false, which makes
    /// MountDisappear call the callback at once.
    /// </summary>
    private bool FadeDisappear()
    {
        if (0 >= _materials.Count)
            return false;

        for (int i = 0; i < _materials.Count; ++i)
        {
            Material mat = _materials[i];
            mat.SetFloat(CustomShaders.ShaderHelper._Alpha, 1f);

        }

        return true;
    }
    //坐骑消失溶解渐显
    private void UpdateDissolveRender()
    {
        for (int i = 0; i < _materials.Count; i++)
        {
            Material mat = _materials[i];
            if (_mountState == eMountState.APPEAR)
            {
                float nowValue = 1.0f;

                if (0 < appearTime)
                {
                    nowValue = now / appearTime;
                }

                mat.SetFloat(CustomShaders.ShaderHelper._DissolvePercent, nowValue);
            }
            else if (_mountState == eMountState.DISAPPEAR)
            {
                float nowValue = 0f;

                if (0 < disappearTime)
                {
                    nowValue = 1 - now / disappearTime;
                }

                mat.SetFloat(CustomShaders.ShaderHelper._DissolvePercent, nowValue);
            }
           
        }
    }

    /// <summary>
    /// Uses the same instancing and failure rules as FadeAppear. It also sets the noise texture and
    /// edge look, and starts the dissolve at 0.
    /// </summary>
    private bool DissolveAppear(AttachmentBehavior attachment)
    {
        if (_thisShader != null)
        {
            _materials.Clear();
            Renderer[] renderers = attachment.RendererArray;

            if (0 >= renderers.Length)
                return false;

            for(int i=0; i<renderers.Length; ++i)
            {
                Material mat = renderers[i].material;

                mat.shader = _thisShader;
            
                mat.SetTexture(CustomShaders.ShaderHelper._NoiseTex, CustomShaders.ShaderHelper.Texture2D_Reapper_Noise);

                mat.SetColor(CustomShaders.ShaderHelper._EdgeColor, EdgeColor);

                mat.SetFloat(CustomShaders.ShaderHelper._EdgeWidth, EdgeWidth);

                mat.SetFloat(CustomShaders.ShaderHelper._DissolvePercent, 0);

                _materials.Add(mat);

                attachment.AddScriptCreateAsset(mat);
            }
            return true;
        }else
        {
            Debug.LogError("Not Exit Custom/Character/CH_Reappear");
        }


        return false;
    }

    private bool DissolveDisappear()
    {
        if (0 >= _materials.Count)
            return false;

        for (int i=0; i<_materials.Count; ++i) 
        {
            Material mat = _materials[i];

            mat.SetFloat(CustomShaders.ShaderHelper._DissolvePercent, 1);
        
        }

        return true;
    }

    //坐骑入场和退场
	public void MountAppear(eAppearType apearType, ActorSystem.Actor mount = null, int mountId = 0)
	{
        _appearType = apearType;
		SetShader();

		AttachmentBehavior attachment = GetComponent<AttachmentBehavior>();
		if (attachment == null)
		{
			Debug.LogWarningFormat("cant't find commponet <AttachmentBehavior>");
			return;
		}

        bool ret = Appear(attachment);
		if (ret)
		{
	        _mount = mount;
			_mountId = mountId;
			
			_mountState = eMountState.APPEAR;
			now = 0f;
		}
	}
	
	/// <summary>
	/// When the exit cannot start, the callback runs immediately instead of after the exit.
	/// </summary>
	public void MountDisappear(DisappearEndCallback callBack)
	{
	    bool ret = DisAppear();
	    if (ret) 
		{
			_mountState = eMountState.DISAPPEAR;
			now = 0f;
            disappearEndCallBack = callBack;

			if(_mount)
			{
				localPos = _mount._modelRoot.localPosition;
				orgPos = _mount._modelRoot.position;
				localQuatetion = _mount._modelRoot.localRotation;
				orgQuaterion = _mount._modelRoot.rotation;
				
				_mountParent = _mount._modelRoot.parent;
				if(_mountParent)
				{
					// The model root keeps its world position while moving under the grandparent,
					// so the forward steps in Update move it apart from its old parent.
					_mount._modelRoot.SetParent(_mountParent.parent, true);
				}
				
				//将坐骑动作设置为idle
				int defaultStateID = 1;
				_mount.SetAnimator(defaultStateID, false);
			}
		}
		else
		{
			if(callBack != null)
			{
				callBack();
			}
		}
	}

    /// <summary>
    /// Only sets the type and shader; the next MountAppear sets both again.
    /// </summary>
    public void SetAppearType(eAppearType appearType)
    {
        _appearType = appearType;
	    
		SetShader();
    }

    public void SetDisappearEndCallBack(DisappearEndCallback callBack)
    {
        disappearEndCallBack = callBack;
    }

    public void SetEnable(bool value)
    {
        gameObject.SetActive(value);
    }

}
