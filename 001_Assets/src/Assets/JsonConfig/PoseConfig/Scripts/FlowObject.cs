/*
 * Places an object relative to a target every LateUpdate, either copying the target's position
 * (and rotation) or orbiting it about the target's up axis, optionally also spinning about world
 * Y. SetAroundInfo fills the orbit vector, speed, start rotation and mode from config, and when
 * ShowTime has entries it starts two coroutines that take turns showing and hiding the first child
 * and, if present, the second. SetTargetTransform must be called before LateUpdate runs, since
 * every mode reads TargetTransform.
 */
using UnityEngine;
using System.Collections;
using AdvancedInspector;
using ConfigData;

public class FlowObject : MonoBehaviour
{
	
	public enum FlowMode
	{
		eFollow,        //跟随
		eFollowAndRotate,//跟随且旋转
		eRotateAround, //公转
		eRotateSelfAndAround //自转并且公转
    }

	
	public Transform TargetTransform;
	
	public FlowMode Mode;

	
	//公转相关参数========================================
	public float speedAround = 50.0f;

	public Vector3 radiusVect = new Vector3(0, 1, 1);
	
	//自转参数===========================================
	public float speedSelf = 50.0f;

	public float firstAngle = 0;
	private float angle = 0;
	private bool  isFirst = true;

	private Vector3 offset = new Vector3(0, 0, 0);

    ConfigData.zhibaomodelconfig cnf;
    float showTime;
    float hideTime;
    GameObject hideObj;
    GameObject hideeffect;

    private bool valid = true;

    /// <summary>
    /// Does nothing while valid is false, and toggles each object only if it was found.
    /// </summary>
    void SetVisible(bool show)
    {
        if (!valid) return;

        if(hideObj != null)hideObj.SetActive(show);
        if (hideeffect != null) hideeffect.SetActive(show);
    }

    /// <summary>
    /// HideObject and ShowObject start each other after their wait, so the cycle repeats for as
    /// long as the coroutines run.
    /// </summary>
    IEnumerator HideObject()
    {
        SetVisible(false);
        yield return new WaitForSeconds(hideTime);
        StartCoroutine(ShowObject());
    }

    IEnumerator ShowObject()
    {
        SetVisible(true);
        yield return new WaitForSeconds(showTime);
        StartCoroutine(HideObject());
    }

    public void SetAroundInfo(ConfigData.zhibaomodelconfig config,float first)
    {
        cnf           = config;
        firstAngle    = first;
        radiusVect    = new Vector3( config.RevolvePos[0],config.RevolvePos[1],config.RevolvePos[2]);
        speedAround   = config.RevolveVel;
        
        transform.rotation = UnityEngine.Quaternion.Euler( new Vector3(config.ModelRotate[0],config.ModelRotate[1],config.ModelRotate[2] ));
        Mode               = FlowMode.eRotateAround;

        // A nonzero self-spin speed upgrades plain orbiting to orbit plus spin.
        if (config.RotateVel != 0)
        {
            speedSelf = config.RotateVel;
            Mode = FlowMode.eRotateSelfAndAround;
        }

        if (cnf.ShowTime != null && cnf.ShowTime.Count > 0)
        {
            hideObj   = transform.GetChild(0).gameObject;
            if (transform.childCount >= 2)
            {
                hideeffect = transform.GetChild(1).gameObject;
            }
            showTime  = cnf.ShowTime[0] * 0.001f;
            hideTime  = cnf.ShowTime[1] * 0.001f;
            StartCoroutine(ShowObject());
        }
    }
	
	public void SetTargetTransform(Transform target)
	{
		TargetTransform = target;
	}

    /// <summary>
    /// Disabling hides first and then locks; when re-enabling after a disable the SetVisible call
    /// is skipped, and the objects return at the coroutine's next show step.
    /// </summary>
    public void SetEnabled(bool isActive)
    {
        SetVisible(isActive);
        valid = isActive;
    }

    void RotateAround() 
	{
		// Angle is in degrees and speedAround in degrees per second; at 50 and 60 fps it grows by
		// about 0.83 per frame.
		angle += Time.deltaTime * speedAround;
		
		// On the first frame the accumulated value is replaced, so the orbit starts exactly at
		// firstAngle.
		if(isFirst) {
			angle = firstAngle;
			isFirst = false;
		}
		
		// Example: radiusVect (0,1,1) rotated 90 degrees about world up gives (1,1,0), placing the
		// object one unit to the side and one up.
		offset = Quaternion.AngleAxis( angle, TargetTransform.up ) * radiusVect;
		transform.position = TargetTransform.position + offset;
	}
	
	void LateUpdate ()
	{
		//mode	
		switch ( Mode ) {
			case FlowMode.eFollow:
				transform.position = TargetTransform.position;
				break;
			case FlowMode.eFollowAndRotate:
				transform.position = TargetTransform.position;
				transform.rotation = TargetTransform.rotation;
				break;
			case FlowMode.eRotateAround:
				RotateAround();
				break;
			case FlowMode.eRotateSelfAndAround:
				RotateAround();
				transform.Rotate(0, speedSelf * Time.deltaTime, 0, Space.World);
				break;
			default:break;
		}
	}
	
	void Update ()
	{
        
    }
}
