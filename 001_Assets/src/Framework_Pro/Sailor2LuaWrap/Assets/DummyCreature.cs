/*
 * Prepares a creature during Awake: it makes sure an Actor component exists, starts a battle-actor
 * behavior tree, and places a new copy of BodyPrefab under the actor's model root. The other
 * public methods forward a command id or animation id with fixed extra arguments.
 */
using UnityEngine;
using System;

namespace GameLogic
{
    public class DummyCreature : GameLogic.Creature
    {
        [SerializeField]
        public GameObject BodyPrefab;

        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        public void RunCommandAny(int id)
        {
            CommandAny(id, 0, null, null, null);
        }

        /// <summary>
        /// PlayAnimatorLoop and PlayAnimatorOnce differ only in the second argument passed to
        /// RunAnimator: false here and true below.
        /// </summary>
        public void PlayAnimatorLoop(int animationID)
        {
            RunAnimator(animationID, false, 1f);
        }

        public void PlayAnimatorOnce(int animationID)
        {
            RunAnimator(animationID, true, 1f);
        }

        public void Initialize()
        {
            actor = GetComponent<ActorSystem.Actor>();
            if (!m_hasActor)
            {
                actor = gameObject.AddComponent<ActorSystem.Actor>();
            }
            InitialBehaviorTree((int)ActorSystem.eActorType.BATTLEACTOR);

            // BodyPrefab must be assigned before Awake, because Instantiate fails on a null
            // prefab.
            GameObject clone = UnityEngine.Object.Instantiate(BodyPrefab);
            m_actor.SetMainAsset(clone);

            // Passing false keeps the clone's prefab-local position, rotation and scale relative
            // to the model root.
            clone.transform.SetParent(m_actor.GetModelRoot().transform, false);
        }
    }
}
