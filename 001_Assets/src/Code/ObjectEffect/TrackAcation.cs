/*
 * Moves an effect toward a target creature at a fixed speed each frame while facing it, and
 * destroys the effect once it is within OverDistance or once the target is missing or killed.
 * Start first places the object at startPos.
 */
using UnityEngine; 
using GameLogic;
using GameEffects;

public class TrackAction: MonoBehaviour
{
    public float speed = 5f;
    
    public float OverDistance = 0.5f;
    
    public Vector3 startPos;
    
    public Creature targetObj;
    
    public Transform target_Transform;
    
    public EffectObject effectObj;
    
    private Transform this_transform;
    
    // Use this for initialization
    private void Start()
    {
        //对象创建时位置
        this_transform = base.transform;
        this_transform.position = this.startPos;
    }
    
    // Update is called once per frame
    private void Update()
    {
        if (this.targetObj != null && !targetObj.IsKilled)
        {
            this_transform.LookAt(target_Transform);
            // Example: with speed 5 and a 0.02 second frame the effect moves at most 0.1 units,
            // never past the target.
            this_transform.position = Vector3.MoveTowards(this_transform.position, target_Transform.position, Time.deltaTime * speed);
            if (Vector3.Distance(this_transform.position, target_Transform.position) < OverDistance)
            {
                this.effectObj.DestroyEffect();
            }
        }
        else
        {
            this.effectObj.DestroyEffect();
        }
    }
    
    private void HitTarget()
    {
    }
    
    public void DestroyEffect()
    {
    }
}
