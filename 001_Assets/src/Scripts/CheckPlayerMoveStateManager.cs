/*
 * Mirrors the local player's movement onto all clone actors from LateUpdate, once the player's
 * transform is final for the frame. It moves each clone by the player's position change since the
 * last frame and copies the player's rotation. It switches the clones' animators to RUN when
 * movement starts and to IDLE when it stops.
 */
using UnityEngine;
using GameLogic;

public class CheckPlayerMoveStateManager : MonoBehaviour
{
    public bool isMove;
    /// <summary>
    /// Player position seen on the previous frame; moves are measured from it.
    /// </summary>
    public Vector3 oldPos = Vector3.zero;
    private bool hasOldPos;

    private void LateUpdate()
    {
        if (GameState.PlayerAvatarControl.PlayerAvatar == null)
        {
            return;
        }

        // The first frame with an avatar only records a starting position, so no jump from the
        // origin is applied.
        if (!hasOldPos)
        {
            oldPos = GameState.PlayerAvatarControl.PlayerAvatar.transform.position;
            hasOldPos = true;
            return;
        }

        if (oldPos != GameState.PlayerAvatarControl.PlayerAvatar.transform.position)
        {
            // For example, a player going from (0,0,0) to (1,0,2) shifts every clone by (1,0,2),
            // keeping their offsets from the player.
            Vector3 value = GameState.PlayerAvatarControl.PlayerAvatar.transform.position - oldPos;
            oldPos = GameState.PlayerAvatarControl.PlayerAvatar.transform.position;
            // The old isMove is passed in, so RUN is triggered only on the first moving frame, not
            // on every frame.
            MoveCloneAvatar(value, GameState.PlayerAvatarControl.PlayerAvatar.transform.rotation.eulerAngles, isMove);
            isMove = true;
        }
        else
        {
            // IDLE is sent once, on the first still frame after moving.
            if (isMove)
            {
                StopMoveCloneAvatar();
            }
            isMove = false;
        }
    }

    private void MoveCloneAvatar(Vector3 pos, Vector3 rotate, bool isMove)
    {
        Creature entity;
        for (int i = 0; i < ActorCloneManager.Instance.HandleList.Count; i++)
        {
            if (EntityManager.Instance.FindEntity(ActorCloneManager.Instance.HandleList[i], out entity))
            {
                entity.transform.position = entity.transform.position + pos;
                entity.transform.rotation = Quaternion.Euler(rotate);
                // TargetDir gets the yaw in degrees, so the clones keep facing the player's
                // direction.
                entity.TargetDir = rotate.y;
                if (!isMove)
                {
                    entity.RunAnimator((int)GlobalConst.AnimatorState.RUN);
                }
            }
        }
    }

    private void StopMoveCloneAvatar()
    {
        Creature entity;
        for (int i = 0; i < ActorCloneManager.Instance.HandleList.Count; i++)
        {
            if (EntityManager.Instance.FindEntity(ActorCloneManager.Instance.HandleList[i], out entity))
            {
                entity.RunAnimator((int)GlobalConst.AnimatorState.IDLE);
            }
        }
    }
}
