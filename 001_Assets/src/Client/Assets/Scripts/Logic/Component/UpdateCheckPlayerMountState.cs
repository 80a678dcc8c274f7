using UnityEngine;
using GameState;

public class UpdateCheckPlayerMountState : MonoBehaviour
{
    public int playerMountId;
	// Use this for initialization
	void Start () 
    {
        // No null check: a missing PlayerAvatar throws here in Start.
        var entity_attr = PlayerAvatarControl.PlayerAvatar.mEntityAttr;
	}
	
	// Update is called once per frame
    void Update()
    {
    }
}
