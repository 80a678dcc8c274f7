/*
 * Per-clone countdown that destroys the clone through ActorCloneManager once its lifetime runs
 * out; only a life above zero starts the countdown.
 */
using UnityEngine;

public class UpdateCheckCloneAvatarLife : MonoBehaviour
{
    public bool isCheck = false;

    public long handle;

    public float lifeVal = -1;

	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
        UpdateCheck();
	}

    public void Init(float life, long handle) 
    {
        this.handle = handle;
        this.lifeVal = life;

        if (life > 0) 
        {
            isCheck = true;
        }
    }

    void UpdateCheck() 
    {
        if (isCheck) 
        {
            //更新生命时间
            lifeVal -= Time.deltaTime;
            // With life 2 and frames of 0.5 s, lifeVal reaches 0 on the fourth frame. Destruction
            // happens once, because isCheck is cleared first.
            if (lifeVal <= 0) 
            {
                isCheck = false;
                //销毁镜像
                ActorCloneManager.Instance.DestoryCloneActor(handle);
            }
        }
    }
}
