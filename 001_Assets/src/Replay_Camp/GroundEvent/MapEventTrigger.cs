/*
 * Per-avatar component that reads the A* grid event under the avatar every CheckTime seconds in
 * LateUpdate. When that event changes, it animates the scene's fog start distance through
 * TimerManager: event 1 pulls the distance down, and event 0 brings it back to the value captured
 * in Awake. Only one fog timer is kept alive at a time, because both stored timer ids are
 * cancelled before a new one is registered. The component also spawns effects on the avatar, at an
 * attachment point or at the avatar itself, for footsteps and general use.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic;
using ConfigData;
using GameEffects;
using UnityCommon;
using UnityEngine.UI;


namespace Framework
{
    public class MapEventTrigger : MonoBehaviour
    {

        float TimeCounter = 0.0f;
        float CoolCounter = 0.0f;

        [HideInInspector]
        private MapEventTrigger Instance = null;

        private PlayerAvatar mOwner;

        /// <summary>
        /// Timer ids for the running fog animations. A value above zero means the timer is live and
        /// must be removed before another one starts.
        /// </summary>
        int flogUpEventId;

        int flogDownEventId;

        float defaulefogStartDistance;

        public bool isOn = true;
        public float CheckTime = 0.3f;
        private int oldEventID = -1;
        private Dictionary<int, EffectObject> effectDic = new Dictionary<int, EffectObject>();

        /// <summary>
        /// Unlike the controllers built by MapEventInterface, this component is not registered in
        /// any list. It is added at most once per creature, and an unknown handle is ignored.
        /// </summary>
        public static void Create_MapEventTrigger(long handler)
        {
            Creature creature = null;
            if (!EntityManager.Instance.FindEntity(handler, out creature))
            {
                return;
            }

            MapEventTrigger trigger = creature.GetComponent<MapEventTrigger>();
            if (trigger == null)
            {
                trigger = creature.gameObject.AddComponent<MapEventTrigger>();
             }
        }

        void Awake()
        {
            Instance = this;
            mOwner = GetComponent<PlayerAvatar>();
            TimeCounter = 0.0f;
            CoolCounter = 0.0f;

            // Baseline for both fog animations, read once when the component is created; later
            // changes to the scene fog are not picked up.
            defaulefogStartDistance = RenderSettings.fogStartDistance;
        }

        void LateUpdate()
        {
            if (Instance != null && isOn)
            {
                // Throttles the grid lookup. With CheckTime 0.3 and the last check at 10.0 s, the
                // next one runs on the first frame at or after 10.3 s. TimeCounter starts at zero,
                // so the first check happens once Time.time reaches CheckTime.
                if (Time.time >= TimeCounter  + CheckTime )
                {
                    TimeCounter = Time.time;

                    if (IsPlayerVaild())
                    {
                        bool isChange = false;
                        int _newEventId = AStarPathFinder.GridMap.Instance.GetAstarGridEvent(mOwner.transform.position);
                  
                        // oldEventID starts at -1, so the first check whose grid event is not -1
                        // counts as a change and starts the matching fog animation.
                        if (_newEventId != oldEventID)
                        {
                            oldEventID = _newEventId;
                            isChange = true;
                        }
                  
                       
                        // Any event id other than 0 or 1 is recorded in oldEventID but leaves the
                        // running fog timer as it is.
                        if (_newEventId == 1)
                        {
                            if (isChange)
                            {
                                if (flogUpEventId > 0)
                                {
                                    TimerManager.Instance.RemoverTimer(flogUpEventId);
                                    flogUpEventId = 0;
                                }
                                if (flogDownEventId > 0)
                                {
                                    TimerManager.Instance.RemoverTimer(flogDownEventId);
                                    flogDownEventId = 0;
                                }

                                flogUpEventId = TimerManager.Instance.RegisterTimerTrigger(0f, 1f, FlogUp, true);
                            }
                        }
                        else if (_newEventId == 0)
                        {
                            if (isChange)
                            {
                                if (flogUpEventId > 0)
                                {
                                    TimerManager.Instance.RemoverTimer(flogUpEventId);
                                    flogUpEventId = 0;
                                }
                                if (flogDownEventId > 0)
                                {
                                    TimerManager.Instance.RemoverTimer(flogDownEventId);
                                    flogDownEventId = 0;
                                }

                                flogDownEventId = TimerManager.Instance.RegisterTimerTrigger(0f, 1f, FlogDown, true);
                            }
                        }                     
                    }

                }
            }

        }

        void FlogUp(TimerObject to)
        {
            // With a baseline of 20 and Rate 0.5, the distance becomes 20 - 50 = -30, which is
            // above -100 and so is applied. A result at or below -100 is skipped, and the previous
            // value stays.
            float _currentDistance = defaulefogStartDistance - to.Rate * 100;

            if (_currentDistance > -100 )
            {           
                RenderSettings.fogStartDistance = _currentDistance;
            }

        }

        void FlogDown(TimerObject to)
        {

            // With a baseline of 20 and Rate 0.5, the sum is 70, which is not below 20, so the
            // else branch restores the baseline. The first branch applies only when Rate * 100 is
            // negative.
            float _currentDistance = defaulefogStartDistance + to.Rate * 100;

            if (_currentDistance < defaulefogStartDistance )
            {
                RenderSettings.fogStartDistance = _currentDistance;
            }
            else
            {
                RenderSettings.fogStartDistance = defaulefogStartDistance;
            }

        }

        void OnDestroy()
        {
            Instance = null;
            mOwner = null;
        }

        public bool HasEventEffect(int eventID)
        {
            EffectObject effect = null;
            // Returns true only when effectDic holds a non-null effect for the id; a missing key
            // leaves effect null.
            effectDic.TryGetValue(eventID, out effect);

            return effect != null;
        }

        public bool IsVaild()
        {
            return null != Instance;
        }

        public bool IsPlayerVaild()
        {
            return null != mOwner && mOwner.gameObject.activeInHierarchy;
        }

        public bool IsMainPlayer()
        {
            if (mOwner == GameState.PlayerAvatarControl.PlayerAvatar)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pooled effects come from GameEffectMgr.PlayEffect with mid load priority, and the others
        /// come from ShowEffect. The result is parented to the named attachment point, or to the
        /// avatar when the name is empty or the point is missing, keeping its local offset.
        /// positionOnly then detaches it while keeping its world pose, so it spawns in place but
        /// does not follow the avatar.
        /// </summary>
        private EffectObject PlayEffect(PlayerAvatar who, int id, int lodlevel, bool pooled,string HPName,bool positionOnly)
        {
            EffectObject effect = null;

            if (pooled)
            {
                effect = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect(
                   id,
                   (byte)lodlevel,
                   0,
                   eParticleLifeEndEvent.eDestroy,
                   null,
                   true,
                   AssetBundleBuilder.eABLoadPriority.eMid
                );
            }
            else
            {
                effect = SharedSingletonBehaviour<GameEffectMgr>.Instance.ShowEffect(
                  id,
                  (byte)lodlevel,
                  0,
                  eParticleLifeEndEvent.eDestroy,
                  null
                );
            }

            if (effect != null)
            {
                Transform trans = effect.transform;

                if (string.IsNullOrEmpty(HPName))
                {
                    trans.SetParent(who.transform, false);

                    if (positionOnly)
                    {
                        trans.SetParent(null, true);
                    }
                }
                else
                {
                    Transform attachPoint = who.actor.GetAttachmentPoint(HPName);
                    if (attachPoint != null)
                        trans.SetParent(attachPoint.transform, false);
                    else
                        trans.SetParent(who.transform, false);

                    if (positionOnly)
                    {
                        trans.SetParent(null, true);
                    }
                }
            }
            return effect;
        }

        public void ShowFootEffect(int footType)
        {
            if (IsPlayerVaild())
            {
                // Grid event type 2 at the avatar's position picks the effect: 3001 when it
                // returns 1, otherwise 3000.
                int _effectId = 3000;
                int _newEventId = AStarPathFinder.GridMap.Instance.GetAstarGridEventByType(mOwner.transform.position, 2);

     
                if (_newEventId == 1)
                {
                    _effectId = 3001; 
                }
                EffectObject effect = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect(
                  _effectId,
                  0,
                  0,
                  eParticleLifeEndEvent.eDestroy,
                  null,
                  true,
                  AssetBundleBuilder.eABLoadPriority.eMid
               );

                if (effect != null)
                {
                    commonconfig configCommon = CommonConfigModel.GetConfig();
                    Transform footTrans = mOwner.actor.GetAttachmentPoint(configCommon.HP_TAG_FOOT);
                    // Falls back to the avatar's root position when the avatar has no attachment
                    // point for the configured foot tag.
                    if (footTrans)
                    {
                        effect.transform.position = footTrans.position;
                    }
                    else
                    {
                        effect.transform.position = mOwner.transform.position;
                    }

                }
            }
        }
    }

}
