/*
 * Replaces InitCamera with a method that returns at once and ignores the mask it is given.
 */
using UnityEngine;
using VELNOZO;

public class VELNOZO3DDisplayStandFollowCamera : FollowCamera
{
    protected override void InitCamera(int mask)
    {
        return;
    }
}
