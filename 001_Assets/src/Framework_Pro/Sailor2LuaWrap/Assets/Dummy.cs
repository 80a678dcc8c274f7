/*
 * Gives a creature a CharacterController that also serves as its collider, reusing one already on
 * the object or adding one during Awake.
 */
using UnityEngine;

namespace GameLogic
{
    public class Dummy : GameLogic.Creature 
    {
        protected CharacterController _mDummyController = null;
        /// <summary>
        /// Returns null until DOInitCharacterController has run, because the field starts null.
        /// </summary>
        public override Collider ThisCollider
        {
           get { return _mDummyController; }
        }

        protected override void Awake() 
        {
            base.Awake();

            DOInitCharacterController();
        }

        /// <summary>
        /// A repeat call returns the component found by GetComponent rather than adding a second
        /// one.
        /// </summary>
        public CharacterController DOInitCharacterController()
        {
            _mDummyController = gameObject.GetComponent<CharacterController>();
			if (_mDummyController == null)
			{
                _mDummyController = gameObject.AddComponent<CharacterController>();
			}

            return _mDummyController;
        }
    }
}
