using UnityEngine;
using TriggerSystem;

public class GrassPusher : TriggerContact {
    public GridWorld mGridEventSystem;
	// Use this for initialization
	void Awake () {
        ((GridEventSystem)mGridEventSystem).TriggerContacts.Add((IGridContact)this);
    }
	
	// Update is called once per frame
	void Update () {
        
    }

    public void OnDrawGizmos()
    {
        DebugExtension.DrawCircle(transform.position, Vector3.up, Color.cyan, mContactRadius);
    }
}
