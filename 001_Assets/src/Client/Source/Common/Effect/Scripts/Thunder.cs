/*
 * Drives a global shader lighting effect. Open turns on the LIGHT_ON keyword, pushes the direction
 * and color as shader globals and records a start time. Update then republishes the color each
 * frame as white scaled by the curve at the time elapsed since that start. Close turns the keyword
 * off.
 */
using UnityEngine;
using AdvancedInspector;

public class Thunder : MonoBehaviour 
{
	// 表示法线方向的,目前和灯光方向对应
	public Vector4 DiffuseDir;

	// 开启光照效果
	public bool IsOpenThunder;

	// 常亮状态的颜色,如果闪电时颜色为0则显示该颜色,如果非零则放当前亮度
	public Color DiffuseColor = new Color(0, 0, 0);

	// 闪电曲线
	public AnimationCurve lightningCurve;

	float m_StartTime = 0f;
	
	// Use this for initialization
	void Start () 
	{

	}

	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}

	// 开启光照
	private void OnEnableTunder()
	{
		Shader.EnableKeyword ("LIGHT_ON");
		Shader.SetGlobalVector("_GlobalDiffLightDir", DiffuseDir);
		Shader.SetGlobalColor("_GlobalDiffLightColor", DiffuseColor);

		// Update measures the curve's time from this moment, so each Open restarts the curve at 0.
		m_StartTime = Time.time;
	}

	[Inspect]
	[Descriptor(Name = "开启")]
	public void Open()
	{
		IsOpenThunder = true;
		OnEnableTunder();
	}

	[Inspect]
	[Descriptor(Name = "关闭")]
	public void Close()
	{
		IsOpenThunder = false;
		Shader.DisableKeyword("LIGHT_ON");
	}
	
	// Update is called once per frame
	void Update () 
	{
		// This runs whether or not IsOpenThunder is set. Before the first Open, m_StartTime is 0,
		// so the time is measured from game start.
		float currentTime = Time.time - m_StartTime;
		
		
		if (lightningCurve != null)
		{
			float dist = lightningCurve.Evaluate(currentTime);
			// Color times a float scales all four channels, alpha included. For example, a curve
			// value of 0.5 gives (0.5, 0.5, 0.5, 0.5). This overwrites the DiffuseColor set in the
			// Inspector.
			DiffuseColor = Color.white * dist;
			Shader.SetGlobalColor("_GlobalDiffLightColor", DiffuseColor);
		}
	}
}
