/*
 * Moves this GameObject along a waypoint path, one step per frame, and turns it smoothly to face
 * the way it is going. MoveTo stores the path, starts the actor's move animation and sets moveing.
 * Update then steps toward a lookahead waypoint, keeping each step between 0.2 and 1.8 times the
 * requested speed. Once the position is within stopDist of the last point on the XZ plane,
 * OnArrival stops movement and fires the callback once. Pause and Resume keep the running flag in
 * tmpMoveing, and StopMove drops both the path and the callback.
 */
#pragma warning disable ("CS0618")

using System;
using System.Collections;
using System.Collections.Generic;

using Ender;
using ActorSystem;
using UnityEngine;
using AdvancedInspector;

namespace Framework
{
	public class ActorMoveAsHuman : MonoBehaviour
	{
		public Actor currentActor;
		public float moveNextDist = 0.1f;
		public float stopDist = 0.1f;
		/// <summary>
		/// Update multiplies this by Time.deltaTime to get the per-frame Slerp fraction, then caps
		/// that fraction at 0.6.
		/// </summary>
		public float turnSpeed = 6f;//数值越大，转弯越快
		protected Vector3 destination;
		/// <summary>
		/// Divides the move speed to give the animator playback speed, so a speed of 5 plays the
		/// move animation at rate 1.
		/// </summary>
		protected float animationRate = 5f;
        protected float currentSpeed = 1f;

        protected int currentAnimationID;

        protected System.Action ArrivalCallBack;

        public Vector3[] verts;

        public bool moveing;
        protected bool tmpMoveing;

        /// <summary>
        /// Index into verts of the waypoint currently being steered toward.
        /// </summary>
        protected int wp;
        protected float maxSpeed;
        protected float minSpeed;

		public void Init(Actor actor)
		{
			currentActor = actor;
        }

        public virtual void MoveTo(Vector3[] path, int animationID, float speed, System.Action finishCallBack = null)
		{
			if (path == null || path.Length <= 0)
				return;
			
            wp = 0;
			verts = path;
			destination = verts[verts.Length-1];
            currentAnimationID = animationID;
            ArrivalCallBack = finishCallBack;
            currentSpeed = speed;
            // With speed 2, each frame's step is later clamped to between 0.4 and 3.6 units per
            // second.
            maxSpeed = currentSpeed * 1.8f;
            minSpeed = currentSpeed * 0.2f;
            PlayMoveAction(currentAnimationID, currentSpeed / animationRate);
            moveing = true;
		}

        public virtual void StopMove()
        {
            if (!moveing && !tmpMoveing)
                return;

            moveing = false;
            tmpMoveing = false;
            verts = null;
            ArrivalCallBack = null;
        }

        public void Pause()
        {
            // A second Pause without a Resume in between copies the already-false flag, so Resume
            // would then leave the actor stopped.
            tmpMoveing = moveing;
            moveing = false;
        }

        public void Resume()
        {
            moveing = tmpMoveing;
        }

		protected virtual void Update ()
        {
            if (!moveing)
                return;

            // Height is ignored here, so a destination above or below the actor still counts as
            // reached.
            if(Vector3.Distance(new Vector3(transform.position.x, 0, transform.position.z),
                                new Vector3(destination.x, 0, destination.z)) < stopDist)
            {
                OnArrival();
                return;
            }

            Vector3 distance = Vector3.zero;
            Vector3 pos = transform.position;
            Vector3 deltaPos = Vector3.zero;
            Vector3 tmpDelta = Vector3.zero;
            if (wp > verts.Length - 1)
                wp = verts.Length - 1;
            if (verts != null && verts.Length > 0 && wp >= 0)
            {
                Vector3 position = verts[wp];
                float dist = Vector3.Distance(position, pos);
                // Skips ahead while the path length from the actor runs under moveNextDist. With
                // moveNextDist 0.1, the actor 0.05 from verts[0] and a segment of length 1 to
                // verts[1], dist becomes 1.05 and the loop stops at wp 1.
                while (dist < moveNextDist && wp != verts.Length-1)
                {
                    wp++;
                    position = verts[wp];
                    dist += Vector3.Distance(verts[wp], verts[wp-1]);
                }
                distance = position - pos;
                distance.Normalize();
                // The step is capped at the remaining distance to the chosen waypoint, so this raw
                // step does not pass it.
                deltaPos = distance * Mathf.Min(Vector3.Distance(position, pos), currentSpeed * Time.deltaTime);
            }

            tmpDelta = deltaPos;
            // Any non-finite component skips the whole frame, with no move and no turn.
            if (float.IsInfinity(tmpDelta.x) || float.IsNaN(tmpDelta.x) ||
                float.IsInfinity(tmpDelta.y) || float.IsNaN(tmpDelta.y) ||
                float.IsInfinity(tmpDelta.z) || float.IsNaN(tmpDelta.z))
            {
                return;
            }
            Vector3 nrmDelta = tmpDelta.normalized;
            float mag = tmpDelta.magnitude;
            // With speed 1 and deltaTime 0.02, steps are clamped to between 0.004 and 0.036. The
            // lower clamp can carry the actor slightly past a close waypoint.
            if (mag > maxSpeed * Time.deltaTime)
            {
                tmpDelta = nrmDelta * maxSpeed * Time.deltaTime; ;
            }
            else if (mag < minSpeed * Time.deltaTime)
            {
                tmpDelta = nrmDelta * minSpeed * Time.deltaTime;
            }

            
            transform.position += new Vector3(tmpDelta.x, tmpDelta.y, tmpDelta.z);

            // Rotation uses the unclamped step, including its y part, so the actor pitches to
            // follow sloped path segments.
            Quaternion dstRotation = Quaternion.LookRotation(deltaPos);
            transform.rotation = Quaternion.Slerp(transform.rotation, dstRotation, Mathf.Clamp(Time.deltaTime * turnSpeed, 0f, 0.6f));
        }

        protected virtual void OnArrival()
        {
            // The flag is cleared before the callback, so Update stops even if the callback
            // throws.
            moveing = false;
            if (ArrivalCallBack != null)
            {
                ArrivalCallBack();
            }

            ArrivalCallBack = null;
        }

        /// <summary>
        /// Does nothing until Init has supplied an actor.
        /// </summary>
        void PlayMoveAction(int animationId, float speed)
        {
            if (currentActor != null)
            {
                currentActor.RunAnimator(animationId, false, speed);
            }
        }

        /// <summary>
        /// When started as a coroutine, it replays the current move animation after 0.2 seconds.
        /// </summary>
        IEnumerator YieldPlayMoveAction()
        {
            yield return new WaitForSeconds(0.2f);
            PlayMoveAction(currentAnimationID, currentSpeed / animationRate);
        }
	}
}
