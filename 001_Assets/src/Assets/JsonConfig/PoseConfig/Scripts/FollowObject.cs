/*
 * Keeps an object trailing beside a target and, once the target has stood still long enough,
 * orbits it one full turn. Each LateUpdate runs RotateAround, DoMove and SetDelayTime in that
 * order. SetDelayTime tracks whether the target moved, adds up idle time and, past myDeladyTime
 * (taken from radiusVect.z), starts a 360-degree orbit. RotateAround steps that orbit until the
 * limit, while DoMove, only when not orbiting, tweens toward a point beside the target when it
 * turned or moved. radiusVect.x is the side distance and radiusVect.y the height offset.
 */
using UnityEngine;
using AdvancedInspector;
using ConfigData;
using DG.Tweening;

public class FollowObject : MonoBehaviour
{
	public enum FlowMode
	{
		eFollow,          //跟随
		eFollowAndRotate, //跟随且旋转
		eRotateAround,    //公转
		eRotateSelfAndAround //自转并且公转
    }
         
	public Transform TargetTransform;
	public FlowMode Mode;
	

	
	//公转相关参数========================================
	[Inspect]
	[Descriptor( "公转速度" )]
	public float speedAround = 1.0f;

	[Inspect]
	[Descriptor("半径x, 高度y, 转动间隔时间z")]
	public Vector3 radiusVect = new Vector3(0, 1, 1);
	

	private float angle = 0;
    private float angleMax = 0;
    ConfigData.zhibaomodelconfig cnf;

    float radius = 0.2f;
    Vector3 perPosition;
    int curDir    = 1;
    float targetAngle;
    public float moveTime    = 0.5f;
    bool dirMove = false;
    Vector3 perForward;

    int showDir = 1;
    Vector3 perPos;
    bool isMove = false;
    float delayTime = 0;
    float myDeladyTime = 3f;
    bool playerMove = false;

    public bool ChangeRadiusVect;

    /// <summary>
    /// The config radius reaches radius and myDeladyTime only when SetTargetTransform runs
    /// afterwards or ChangeRadiusVect is set.
    /// </summary>
    public void SetAroundInfo(ConfigData.zhibaomodelconfig config,float first)
    {
        cnf           = config;
        radiusVect    = new Vector3( config.RevolvePos[0],config.RevolvePos[1],config.RevolvePos[2]);
        speedAround   = config.RevolveVel;
        
        transform.rotation = UnityEngine.Quaternion.Euler( new Vector3(config.ModelRotate[0],config.ModelRotate[1],config.ModelRotate[2] ));
    }
	
	public void SetTargetTransform(Transform target)                                                                                                                                       
	{
		TargetTransform = target;
        radius = radiusVect.x;
        myDeladyTime = radiusVect.z;
	}

    void ReSetMove()
    {
        angle    = 0;
        isMove   = false;
        delayTime = 0;
    }

    void RotateAround() 
	{
        if (!isMove)
        {
            return;
        }

        // speedAround is degrees per frame, not scaled by time; at 1.0 the object turns on 359
        // frames and stops once angle hits 360.
        angle += speedAround;

        // Reaching the limit also clears the idle timer, so another orbit needs a fresh full delay
        // of stillness.
        if (angle >= angleMax)
        {
            dirMove = false;
            ReSetMove();
            return;
        }

        transform.RotateAround(TargetTransform.position ,TargetTransform.up, speedAround);
    }

    void SetDelayTime()
    {
        if( perPos == TargetTransform.position)
        {
            playerMove = false;
            if(delayTime < myDeladyTime)
            {
                delayTime += Time.deltaTime;
            }
            else
            {
                angleMax = 360;
                isMove   = true;
            }
        }
        else
        {            
            // Any movement cancels the orbit and restarts the idle timer; storing the new position
            // makes the next frame count as still unless the target moves again.
            playerMove = true;
            ReSetMove();
            perPos = TargetTransform.position;
        }
    }

    void DoMove()
    {
        if (!isMove){
            // Retargets only when the target's facing changed or it moved last frame; perForward
            // is refreshed on every non-orbiting frame.
            if (perForward != TargetTransform.forward || playerMove)
            {
                Vector3 tar = SetFollowPos();
                float dis   = Vector3.Distance(transform.position,tar);
                
                // Under 1280 units the tween takes moveTime; farther targets are reached almost at
                // once in 0.02 seconds.
                float delata = dis < 1280 ? moveTime : 0.02f;
                transform.DOMove(tar, delata).SetEase(Ease.Linear);
            }
            perForward = TargetTransform.forward;
        }
    }

    Vector3 SetFollowPos()
    {
        if(ChangeRadiusVect)
        {
            radius = radiusVect.x;
            myDeladyTime = radiusVect.z;
        }
        // Cross(up, forward) is the target's right direction; turning it 75 degrees about up
        // points mostly behind. Example: forward +Z gives (0.26,0,-0.97), so radius 0.2 yields
        // about (0.05,0,-0.19).
        Vector3 currentPos = Vector3.Cross(Vector3.up,TargetTransform.forward);
		Vector3 targetpos = TargetTransform.position + (Quaternion.AngleAxis( 75, TargetTransform.up ) * currentPos).normalized  * radius;		
		targetpos.y += radiusVect.y;
        return targetpos;
    }

    public void SetEnabled(bool isActive)
    {
        // Deactivating the whole GameObject also stops LateUpdate, which freezes both following
        // and orbiting.
        gameObject.SetActive(isActive);
    }

	void LateUpdate ()
	{
        //mode	
        RotateAround();
        DoMove();
        SetDelayTime();
    }
	
	void Update ()
	{
        
    }
}
