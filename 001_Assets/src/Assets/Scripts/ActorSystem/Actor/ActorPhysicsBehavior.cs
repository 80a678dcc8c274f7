/*
 * Components that link an object with a collider to its owning Actor through a shared owner field.
 * While overlapping another trigger, the pusher looks up that object's component and branches on
 * its owner's physic type.
 */
using UnityEngine;
namespace ActorSystem
{
    public class ActorPhysicBase : MonoBehaviour
    {
        public Actor mOwner;
    }

    public class ActorPhysicPusher : ActorPhysicBase
    {
        void LateUpdate()
        {
        }

        void OnTriggerEnter(Collider other)
        {
        }

        void OnTriggerStay(Collider other)
        {
            // Only colliders whose object carries one of these components take part; any other
            // collider returns early.
            ActorPhysicBase br = other.GetComponent<ActorPhysicBase>();
            if (br == null)
                return;

            switch (br.mOwner.ActorPhysicType)
            {
                case eActorPhysicType.eBlock:
                    break;

                case eActorPhysicType.eTrigger:
                    break;
            }
        }

        void OnTriggerExit(Collider other)
        {
        }
    }
    public class ActorPhysicTrigger : ActorPhysicBase
    {
        void OnTriggerEnter(Collider other)
        {
        }

        void OnTriggerStay(Collider other)
        {
        }

        void OnTriggerExit(Collider other)
        {
        }
    }
}
