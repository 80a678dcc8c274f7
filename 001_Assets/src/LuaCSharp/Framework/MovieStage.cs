/*
 * Holds the actors of a staged scene, one per index, each paired with the BehaviorTreeProxy at the
 * same index in Behaviors. CreateModel builds an actor object under ActorPlane with MovieActor,
 * Actor and EntityLookup components and starts loading its model. Once the body has loaded, a
 * callback attaches the weapon and wing and then calls back into Lua. Init destroys every actor,
 * and PlayAnimation drives the stage's own Animator or Animation.
 */
using System.Collections.Generic;
using ActorSystem;
using GameLogic;
using LuaInterface;
using UnityEngine;

namespace Framework
{
    public class MovieStage : BehaviorTreeProxyArray
    {
        /// <summary>
        /// Parent of every actor object; it falls back to the stage's own transform.
        /// </summary>
        public Transform ActorPlane;
        /// <summary>
        /// World positions by actor index. An actor with no entry here stays at ActorPlane's
        /// position, since it is parented with zero local offset.
        /// </summary>
        public List<Vector3> ActorDefaultPosition = new List<Vector3>();
        public int CanvasIndex = 1;

        /// <summary>
        /// Kept out of the Lua exports; scripts get actors from CreateModel instead.
        /// </summary>
        [NoToLua]
        public List<MovieActor> Actors = new List<MovieActor>();

        protected virtual void Awake()
        {
            if (ActorPlane == null)
            {
                ActorPlane = transform;
            }
            if (Behaviors == null)
            {
                Behaviors = new List<BehaviorTreeProxy>();
            }
        }

        // Removes the actors of the previous scene.
        public void Init()
        {
            for (int i = 0; i < Actors.Count; i++)
            {
                if (Actors[i] != null)
                {
                    Destroy(Actors[i].gameObject);
                }
            }
            Actors.Clear();
        }

        // Creates actor index (named name, facing dir) from model modelID with its weapon and wing (0: none);
        // onLoaded(actor GameObject) is called once its body has loaded.
        public MovieActor CreateModel(int index, string name, int dir, int modelID, int weaponID, int wingID, LuaFunction onLoaded)
        {
            if (ActorPlane == null)
            {
                ActorPlane = transform;
            }
            // Creating an actor works even when it runs before Awake has set these defaults.
            if (Behaviors == null)
            {
                Behaviors = new List<BehaviorTreeProxy>();
            }
            // Both lists grow until index is valid: index 3 with one proxy adds three proxy
            // components to the stage, and Actors is padded with nulls.
            while (Behaviors.Count <= index)
            {
                Behaviors.Add(gameObject.AddComponent<BehaviorTreeProxy>());
            }
            while (Actors.Count <= index)
            {
                Actors.Add(null);
            }
            if (Actors[index] != null)
            {
                // Reusing an index destroys the old actor, and Unity carries out that Destroy at
                // the end of the frame.
                Destroy(Actors[index].gameObject);
            }

            GameObject go = new GameObject(string.IsNullOrEmpty(name) ? "actor" + index : name);
            go.transform.SetParent(ActorPlane, false);
            if (index < ActorDefaultPosition.Count)
            {
                go.transform.position = ActorDefaultPosition[index];
            }

            MovieActor movieActor = go.AddComponent<MovieActor>();
            Actor actor = go.AddComponent<Actor>();
            // Each actor gets its own EntityLookup as its world, and MovieActor.IsRealWorld reads
            // and sets it.
            movieActor.entityWorld = go.AddComponent<EntityLookup>();
            movieActor.InitActor(actor);
            movieActor.ChangeDir(dir, true);
            Actors[index] = movieActor;

            actor.SetBodyLoadCallback((slot, changeSkeleton) =>
            {
                if (weaponID > 0)
                {
                    // The weapon goes to the hanging point named in its attachment config, or to
                    // HP_LH when it has no config.
                    ConfigData.attachmentInfo weapon = ActorModelBuilder.GetAttachmentConfig(ActorModelBuilder.GetPartName(eBodyParts.HP_LH), weaponID);
                    actor.LoadAttachment(weapon != null ? ActorModelBuilder.GetPartEnum(weapon.GetHPName()) : eBodyParts.HP_LH, weaponID);
                }
                if (wingID > 0)
                {
                    actor.LoadAttachment(eBodyParts.HP_BACK, wingID);
                }
                if (onLoaded != null)
                {
                    onLoaded.Call(go);
                }
            }, null);
            // The callback is registered before loading starts, so weapon, wing and onLoaded come
            // only after this load.
            actor.LoadMainAsset(modelID, false);
            // The actor is returned before its model has loaded, so onLoaded arrives later.
            return movieActor;
        }

        // Plays the stage's scene animation (Animator state or legacy clip of that name).
        public void PlayAnimation(string name)
        {
            // An Animator takes priority. The legacy Animation is used only when there is no
            // Animator, and with neither, nothing plays.
            Animator animator = GetComponent<Animator>();
            if (animator != null)
            {
                animator.Play(name);
                return;
            }
            Animation animation = GetComponent<Animation>();
            if (animation != null)
            {
                animation.Play(name);
            }
        }
    }
}
