/*
 * Holds one row of the skill configuration table and the lookups the game uses on it. Read fills
 * every field from a binary raw file in a fixed column order. DoneRead must run after Read,
 * because it uses mActionId and AITags to resolve the main action, range and harm flag. The other
 * methods turn per-level lists of integer milliseconds into seconds for cooldowns, charge and
 * channel times, chained skills and action delays. ActionDelayRet caches delay lookups per action
 * id, and the static factory builds the dictionary that loads these rows.
 */
using System;
using Debugger;
using System.Collections.Generic;

namespace ConfigData 
{
    /// <summary>
    /// Pairs a skill id with a time in seconds; ParseChargeTime fills a list of these, with times
    /// added up along a chain of skills.
    /// </summary>
    public struct chargedSkillInfo
    {
        /// <summary>
        /// Copies both values as given; t is expected in seconds, not milliseconds.
        /// </summary>
        public chargedSkillInfo(int id, float t)
        {
            skillid = id;
            skillduetime = t;
        }
        public int skillid;
        public float skillduetime;
    }
    /// <summary>
    /// ¼¼ÄÜÅäÖÃ
    /// </summary>
    public class skillconfig : RawData<int>
    {
        // Begin properties
        public GameState.eSkillResultType skillResultType;

        /// <summary>
        /// Stays null until DoneRead resolves mActionId, and also stays null when mActionId is zero
        /// or negative or the lookup fails.
        /// </summary>
        public skillaction mainAction;

        /// <summary>
        /// ÆðÊ¼×ø±ê£¬
        /// </summary>
        public UnityEngine.Vector3 startPos;
        // 0.1s
        public const float CoolDownLatency = 0.100f;
  
        /// <summary>
        /// Scale factor 0.01, used to turn the main action's distance into findEnemyRange (350
        /// becomes 3.5).
        /// </summary>
        const float TOMETER = 0.01f;

        /// <summary>
        /// Converts the integer millisecond values in the table into seconds (1500 becomes 1.5).
        /// </summary>
        const float TOSEC = 0.001f;

        /// <summary>
        /// Starts true and is recomputed in DoneRead from AITags; it keeps true when DoneRead
        /// returns early.
        /// </summary>
        public bool IsHarmSkill = true;

        /// <summary>
        /// Cache for GetSkillActionDelay, keyed by action id; entries are added once and never
        /// removed.
        /// </summary>
        public Dictionary<int, List<float>> ActionDelayRet = new Dictionary<int, List<float>>();

        /// <summary>
        /// Derived in DoneRead as the main action's distance times 0.01; it stays 0 when no main
        /// action is resolved.
        /// </summary>
        public float findEnemyRange;

        // µÈ¼¶²úÉúµÄÏÔÊ¾×Ö·û´®
        public List<string> desc;
        
        /// <summary>
        /// ¼¼ÄÜÃû×Ö
        /// </summary>
        public string name;  

        /// <summary>
        /// ÉùÔÙ
        /// </summary>
        public int vocation;  

        /// <summary>
        /// ÉùÔÙ
        /// </summary>
        public List<List<List<int>>> tipsAttr;  

        
        /// <summary>
        /// ¼¼ÄÜÀàÐÍÃèÊö
        /// </summary>
        public string skillTypeDesc;  

        /// <summary>
        /// ¼¼ÄÜÀàÐÍ,±äÉí¼¼ÄÜÉèÖÃ,È¡Ïû¸Ã¼¼ÄÜÕ½Õù×´Ì¬
        /// </summary>
        public int skillClass;  

        /// <summary>
        /// ÊÕ¼¯×´Ì¬¸ø·þÎñÆ÷Í¬²½¸ø¿Í»§¶Ë buff¼¯¡£ ÓÃÓÚÎÞµÐ¶þ¼¶buff¼¼ÄÜ²éÕÒ
        /// </summary>
        public int specialBuffCond;

        /// <summary>
        /// ÊÇ·ñÎªaoe
        /// </summary>
        public bool aoe;  

        /// <summary>
        /// ÊÍ·Å¼¼ÄÜÊÇ·ñ×ª»»·½Ïò
        /// </summary>
        public int needTurn;
        
        /// <summary>
        /// ÊÇ·ñÐèÏÈÑ¡ÔñÄ¿±ê£¬Ö÷¶¯¼¼ÄÜAIÆäÄÔºÄÖÐÀ´
        /// </summary>
        public int needTarget;
            
        /// <summary>
        /// ¼¼ÄÜAIÏà¹Ø±êÇ©1£ºÇ°ÖÃAI
        /// </summary>
        public List<int> AITags;
            
        /// <summary>
        /// ¼¼ÄÜAIÏà¹ØÓÅÏÈ¼¶
        /// </summary>
        public int AIPriority;
            
        /// <summary>
        /// ¼¼ÄÜAIÏà¹ØÄ¿±ê¶¨Î»£¬ÎªReason_NPC.TargetType¡£
        /// </summary>
        public int AITargetType;
        
        /// <summary>
        /// ¼¼ÄÜÍ¼±ê
        /// </summary>
        public int icon;  

        /// <summary>
        /// ¼¼ÄÜÊÍ·ÅÊ±ÊÇ·ñÏÔÊ¾ÎÄ×ÖË®Á÷
        /// </summary>
        public int textFlow;  

        /// <summary>
        /// Âõ²½ÄÜ·ñÊÍ·ÅÈÎºÎ¼¼ÄÜ ÊÓ·¶Î§¶øÎ´Âõ²½,¿É·ÀÖ¹¼¼ÄÜÀÛ¼Ó£¡£¡×¢£ºÓòÃ÷Ò»ÏÂÕâ¸öÂõ²½ÊÇÖ¸ÇÐ»»°ÑÍæ¼ÒÎü¹ýÀ´£¬»¹ÊÇµã»÷Õâ¸ö¼¼ÄÜÂõ²½Ô¶´¦È¥É±ÈË£¬ÓÐºÎÇø±ð   
        /// </summary>
        public int moveCast;  

        /// <summary>
        /// ÊÍ·Å¼¼ÄÜ¾àÀë×öÂõ²½ ¼ÙÉèÖµÊÇ0ÔòÊ¹ÓÃ¼¼ÄÜ²ÎÊý£»·ñÔò¾àÀë >= ¸ÃÖµÔò Âõ²½£¬ ×¢ÒâÊÇÒªÂõ²½¶¯×÷µ½×îºó£¡£¡
        /// </summary>
        public int moveDis;  

        /// <summary>
        /// Âõ²½¾àÀë  -1×îÔ¶¾àÀë    0£»¼ì²éÊÍ·Å¾àÀë£»   >0            Âõ²½¾àÀë

        /// </summary>
        public int moveOpp;  

        /// <summary>
        /// Á¬¼¼Êä³ö¹æÔòÀàÐÍ£¬0£¨ÊäÈë/ÊäÈë£©£¬1£¨ÊäÈë/¶¯×÷£©£¬2£¨¶¯×÷/ÊäÈë£©£¬3£¨¶¯×÷/¶¯×÷£©
        /// </summary>
        public int moveType;  

        /// <summary>
        /// Âõ²½×î´ó¿ÉÖÐ¶ÏÊ±¼ä
        /// </summary>
        public int movePass;
        
        /// <summary>
        /// !!!!!!!!!ºó¶ËÅäÖÃÎÞ´ËÏî!!!!!!!!!!!!
        /// ¹¥»÷¶¯×÷Õâ¸öÊôÐÔÊÇÏà¶ÔÓÚ¶¯×÷ÇÐ»»µÄ Ê¹ÓÃ¸ÃÖµ ÍâÔöÇ°´ÌÌÝ
        /// È»ºóºó¸ÃÖµµ¥Î» ×ØÄ»  ÍâÔö¸øLUA½Å±¾ ¸Ã½Å±¾ÐéÄâÊÖÊ½  ¼«¾ßÌØÌØÌØÌØÌØÊâÐÔ£¡£¡£¡£¡£¡
        /// </summary>
        public List<List<int>> delayTime;

        /// <summary>
        /// ¼¼ÄÜ×î´óµÈ¼¶
        /// </summary>
        public int maxLv;  

        /// <summary>
        /// ¼¼ÄÜ³ÖÐøÊ±¼ä,²ã¼¶ÅäÖÃ
        /// </summary>
        public List<int> cooldownTime;  

        /// <summary>
        /// Õ½¶·Á¦
        /// </summary>
        public List<int> fightValue;  

        /// <summary>
        /// ¼¼ÄÜ¶À·ÅÊ±¼ä
        /// </summary>
        public List<int> spellTime;  

        /// <summary>
        /// ¼¼ÄÜÁ¬ÐøÊ±¼ä
        /// </summary>
        public List<int> spellSkill;

        /// <summary>
        /// Read as a single int right after spellSkill; none of the methods here use it.
        /// </summary>
        public int spellSkillBreak;

        /// <summary>
        /// ÊÍ·Å¼¼ÄÜÌõ¼þ
        /// </summary>
        public List<List<List<int>>> selfConds;

        /// <summary>
        /// ÅºÀÞÌõ¼þ
        /// </summary>
        public List<List<List<int>>> trainConds;

        /// <summary>
        /// ÊÍ·ÅÉùÒô
        /// </summary>
        public int soundId;

        /// <summary>
        /// ÊÍ·ÅÊ±¼ä ²åÈë·þÎñÆ÷¶¯×÷ºÍÐÐÎª Ä¿Ç°ÓÃÓÚÉ·À¶³ÖÐø¼¼ÄÜÉÁ½ß¶¯»­
        /// </summary>
        public int behaviorTime;

        /// <summary>
        /// Read as a list of ints after behaviorTime; none of the methods here use it.
        /// </summary>
        public List<int> alarmRegion;

        /// <summary>
        /// // ¹Ø¹ýCIP×ÔÉí×öÊä³ö£¬ÔÚ¸±²å¼þÖÐ¼ÓÈë¸Ã¼¼ÄÜ×ÔÉíÐÐÎªÊ÷¡£¿ÉÉèÖÃÓÃ¸Ã¼¼ÄÜ×Ô¶¯Éú³É×ÔÉíµÄÐÐÎªÊ÷£»
        /// ¸Ã×ÔÉíÊ÷µÄÃüÃûÉè¼ÆÎª Èç:Íâ¹¦¼¼ÄÜ¾²Ä¬±äÉí£º¼¼ÄÜ.inc´«½øÈ¥£ºCBM_pc_Enhance_skill.xml
        /// </summary>
        public int behaviorid;

        public int runActionWhenNoTarget;

        public int triggeredSkillBehavior;
        /// <summary>
        /// ¼¼ÄÜ³åÉ÷ÁìÈ¡CD
        /// </summary>
        public int rushCd;

        /// <summary>
        /// Read as a list of int rows after rushCd; none of the methods here use it.
        /// </summary>
        public List<List<int>> rushCond;
        /// <summary>
        /// ÏÂÒ»¸öÁ¬»÷¼¼ÄÜÓµÓÐÐÄÌøIDµÄaction
        /// </summary>
        public int preActionId;

        /// <summary>
        /// Á¬»÷¼¼ÄÜÔÚ½Ó¿ÚÎÞ·¨¹æ·¶¿¼Â¼¼ÄÜµÄ×÷ÓÃ£¬ËùÒÔÐèÒªµ¥¶ÀÅäÖÃ¡£
		/// ÑÓ³Ù¶þÊý£¬¶¯×÷¶þÊý
        /// </summary>
        public List<List<int>> preActionValue;
        /// <summary>
        /// ¼¼ÄÜÖ÷Ð§¹ûID  ÃüÖÐÑçÉí½ÇÉ«£¬ÊÍ·Å¾ßÓÐ·¶Î§Âß¼­
        /// </summary>
        public int mActionId;

        /// <summary>
        /// ¼¼ÄÜÐ§¹ûÊôÐÔ±í
        /// </summary>
        public List<List<int>> mActionvalue;

        /// <summary>
        /// Í¼Æ¬µÈµÈ ²»²úÉúÊµ¼ÊÂß¼­£¬¿ÉÉèÖÃ 8192È«²¿team 64Äæ¼âÎåÐÐ
        /// </summary>
        public List<int> eActionId;

        /// <summary>
        /// For each eActionId entry, per-level rows whose first value is a skill id and whose
        /// second is a delay in milliseconds, as read by ParseNextSkill.
        /// </summary>
        public List<List<List<int>>> eActionValue;

        // End of properties
        public string jsonData;

        /// <summary>
        /// Leaves all fields at their defaults; Read fills them afterwards.
        /// </summary>
        public skillconfig()
        {
        }

        /// <summary>
        /// Runs after Read has filled the fields, because it depends on mActionId and AITags.
        /// </summary>
        public override void DoneRead()
        {
            // Without a main action id, mainAction, skillResultType and findEnemyRange keep their
            // defaults.
            if (mActionId <= 0)
            {
                return;
            }
            // The second argument is passed as true to the skill model's lookup; only a null
            // result is handled here.
            mainAction = UnityCommon.Singleton<GameState.SkillModel>.Instance().GetSkillAction(mActionId, true);
            if (mainAction == null)
            {
                UnityEngine.Debug.LogErrorFormat("unable to find action {0}", mActionId);
                return;
            }
            // Copies the result type from the main action, so GetChannelTime and ParseNextSkill
            // can test it later.
            skillResultType = (GameState.eSkillResultType) mainAction.resultType;
            GameState.eSkillMoveOpp moveOppType = (GameState.eSkillMoveOpp)moveOpp;
            GameState.eSkillMoveType moveTypeType = (GameState.eSkillMoveType) moveType;

            findEnemyRange = mainAction.distance * TOMETER;

            

            // IsHarmSkill ends true if any entry of AITags is one of the harm tags. If the harm
            // tag array is empty, the loop never runs and the initial true is kept.
            int[] HarmTags = GameState.SkillModel.GetAIHarmTags();
            for (int existsIndex = 0; existsIndex < HarmTags.Length; ++existsIndex)
            {
                IsHarmSkill = AITags.Contains(HarmTags[existsIndex]);
                if (IsHarmSkill)
                    break;
            }
        }


        /// <summary>
        /// Gets the delays in seconds for one action of this skill from delayTime rows of the form
        /// [action index, milliseconds]. Index 0 means mActionId, and 1..n means the position in
        /// eActionId plus one. Results are cached, and an empty list is cached too. A null result
        /// (no delayTime, no eActionId, or an unknown action) is not cached.
        /// </summary>
        public List<float> GetSkillActionDelay(int actionID)
        {
            if (this.delayTime == null)
            {
                return null;
            }
            List<float> ret = null;
            // A cache hit returns the same list object each time, so callers share it.
            if (ActionDelayRet.TryGetValue(actionID, out ret) == false)
            {
                int findIndex = -1;
                // The main action takes index 0 even when the same id also appears in eActionId.
                if (actionID == this.mActionId)
                {
                    findIndex = 0;
                }
                else
                {
                    if (this.eActionId == null)
                        return null;

                    // The index is counted from 1 so it cannot clash with the main action's 0. For
                    // example, with eActionId [700, 800] and actionID 800, findIndex becomes 2. If
                    // an id appears twice, the last match wins.
                    int eActionIndex = 0;
                    for (int i = 0; i < this.eActionId.Count; ++i)
                    {
                        eActionIndex += 1;
                        if (this.eActionId[i] == actionID)
                        {
                            findIndex = eActionIndex;
                        }
                    }
                }
                if (findIndex < 0)
                {
                    return null;
                }
                ret = new List<float>();
                // Every delayTime row whose first value matches is added in table order. A row [2,
                // 250] adds 0.25 for the example above.
                for (int i = 0; i < this.delayTime.Count; ++i)
                {
                    var t = this.delayTime[i];
                    if (t[0] == findIndex)
                    {
                        ret.Add(t[1] * TOSEC);
                    }
                }
                ActionDelayRet.Add(actionID, ret);
                return ret;
            }
            return ret;
        }


        /// <summary>
        /// ¸Ã¼¼ÄÜÊÇ·ñÊÇ¶¯×÷¶À·Å£¨ÀÛ»ý¼¼ÄÜ£©
        /// </summary>
        /// <returns></returns>
        public bool IsChargeSkill()
        {
            // Only checks that the list exists; an empty spellTime list still counts as a charge
            // skill, and GetChargeTime then returns 0.
            return (this.spellTime != null);
        }

        /// <summary>
        /// »ñÈ¡¸Ã¼¼ÄÜµÄ³ÖÐøÊ±¼ä
        /// </summary>
        /// <param name="skilllevel"></param>
        /// <returns>ºÁÃë</returns>
        public int GetCDTime(int level)
        {
            // The level is used as a 0-based index with no decrement. An index past the end falls
            // back to entry 0, not the last entry.
            if (level > cooldownTime.Count - 1)
            {
                level = 0;
            }
            return cooldownTime[level];
        }

        /// <summary>
        /// Takes milliseconds and returns seconds plus the 0.1 s latency: 1500 gives 1.6.
        /// </summary>
        public static float GetCDTimeMSECWithLatency(int cdtime)
        {
            return cdtime * TOSEC + CoolDownLatency;
        }
        /// <summary>
        /// »ñÈ¡¸Ã¼¼ÄÜµÄ³ÖÐøÊ±¼ä + ÑÓ³ÙÖµ
        /// </summary>
        /// <param name="skilllevel"></param>
        /// <returns>Ãë</returns>
        public float GetCDTimeWithLatency(int skilllevel)
        {
            // Same index rule as GetCDTime: 0-based, and out of range falls back to entry 0 before
            // the 0.001 scale and the 0.1 s latency are applied.
            if (this.cooldownTime.Count - 1 < skilllevel)
            {
                skilllevel = 0;
            }
            return this.cooldownTime[skilllevel] * TOSEC + CoolDownLatency;
        }

        /// <summary>
        /// »ñÈ¡¸Ã¼¼ÄÜÐèÒªÀÛ»ýµÄ¶À·ÅÊ±¼ä
        /// </summary>
        /// <param name="skilllevel"></param>
        /// <returns>Ãë</returns>
        public float GetChargeTime(int skilllevel)
        {
            // The level is 1-based here, so level 1 reads index 0. Levels past the end are clamped
            // to the last entry: with spellTime [800, 1200] and level 5, the index is 4, clamped
            // to 1, giving 1.2 s.
            --skilllevel;
            if (this.spellTime.Count > 0)
            {
                if (skilllevel >= this.spellTime.Count)
                {
                    skilllevel = this.spellTime.Count - 1;
                }
                int time = this.spellTime[skilllevel];
                return time * TOSEC;
            }
            return 0;
        }

        /// <summary>
        /// ½âÎö¼¼ÄÜÊ±¼ä¼°ÀÛ»ý¼¼ÄÜÐèÒªµÄ¶À·ÅÊ±¼ä£¬¿¼ÂÇÁ¬ÐøÊ±¼ä£¬ÕâÑù¿ÉÒÔÔÚ°´Å¥ÉÏ×ö³öµ¹¼ÆÊ±ÏÔÊ¾¡£
        /// </summary>
        /// <param name="info"></param>
        /// <param name="skilllevel"></param>
        public void ParseChargeTime(List<chargedSkillInfo> info, int skilllevel)
        {
            // ÕâÀïÎª²åÈë×Ü¼¼ÄÜIDºÍ×Ü¶À·ÅÊ±¼ä 
            // NOTE  ´ó¶þÍÛ«ÐÄ³å·æ=> itemID = 10002053 bufferID = 1564
            float totaltime = GetChargeTime(skilllevel);//skillID=10244¶à¶ÎÀÛ»ý¿¼ÂÇµ½¿Í»§¶Ë
            // The first entry is this skill with its own charge time.
            info.Add(new chargedSkillInfo(this.id, totaltime));

            // ÐèÒª¿¼ÂÇ×Ü¼¼ÄÜ¶àÊ±¼äÀÛ»ý»¹ÊÇÊÓÎª×Ô´ø¶À·Å¼¼ÄÜ¼°Ð§¹ûÔÙ×öÕö¸²µÄÀÛ»ý£¨Ö±½ÓÀÛ»ý¿ÉÒÔ±ÜÃâÆäË¼»úÖÆÓÐ¿ÕÔÙ×è¶Ï£©
            // p.s.  ÀÛ»ý²¼¾Ö(ÆäË§ÉÝµÄ): ÆÕÍ¨¹¥»÷¼¼ÄÜÁ¬ÐøÊÍ·Å¼¼È¨->¶À·Å¡¢ÆÕÍ¨¹¥»÷¼¼È¨->¶À·Å¡¢ÆÕÍ¨¹¥»÷ ...
            // p.s2. ²»ÓÃ¹ÜCSÓÐÃ»ÓÐÇÐ»»¼¼ÄÜµÄ×ÜÊ±¼ä£¬×ÜÊ±¼äÏÔ¶ø¼ûÈËÈ«¼¼ÄÜÒ»×éµÄ£¬²»¹Ü£¡£¡£¡
            // ÎÊÌâ½á¹û£ºNPC½û×¡cs£¬ÒÔºóÔÙË¼¿¼°É¡£  
            // ÅäÖÃ½âÎöº¯Êý£¬·¨ÊõµÄ×ÜÊ±¼ä = ¶À·Å¼¼ÄÜ×ÜÊ±¼ä  + ÆÕÍ¨¼¼ÄÜµÄ×Ü(¶ÔÏ»°¿ò)³ÖÐøÊ±¼ä£¨Ç°ÌáÌõ¼þµÃÕâ¸ö¼¼ÄÜÆäÖÐÐÐÍº½øÀÛ»ýÊ±¼äÐèÒª³ÖÐøÊ±¼äÁ¬ÐøÊÍ·Å¼¼ÄÜ£©

            // ÔÚËùÓÐÁ¬Ðø¼¼ÄÜ¼ì²éÒ»±é£º
            // p.s.(»ù±¾¶¨ÂÉ): Á¬ÐøÊÍ·Å¼¼ÄÜµÄ×Ü(¶ÔÏ»°¿ò)³ÖÐøÊ±¼ä === ²»´¦ÓÚ¶À·ÅÂß¼­µÄ³ÖÐøÊ±¼ä£¬ÕâÀï¿ÉÒÔË¢ÐÂÊ±¼äÈ·ÈÏÊÇ·ñÊÕÏÂ93£¬ÉÏ¸ÉÉö£¡
            if (this.spellSkill != null)
            {
                // Each chained skill gets the same charge time for this level, added up. With a
                // charge time of 2.0 s and spellSkill [a, b], the entries are (this.id, 2.0), (a,
                // 4.0), (b, 6.0).
                for (int i = 0; i < this.spellSkill.Count; ++i)
                {
                    int nextSkillID = this.spellSkill[i];
                    float time = GetChargeTime(skilllevel);
                    info.Add(new chargedSkillInfo(nextSkillID, totaltime + time));
                    totaltime += time;
                }
            }
        }

        /// <summary>
        /// »ñÈ¡ÒýµÀÀàÐÍ¼¼ÄÜµÄÒýµÀÊ±¼ä
        /// </summary>
        public float GetChannelTime(int skilllevel)
        {
            // The level is 1-based and is clamped to the last row of mActionvalue below.
            --skilllevel;
            if (this.skillResultType == GameState.eSkillResultType.channelskill)
            {
                if (this.mActionvalue != null && this.mActionvalue.Count > 0)
                {
                    if (skilllevel >= this.mActionvalue.Count)
                    {
                        skilllevel = this.mActionvalue.Count - 1;
                    }
                    // The channel time is the second value of the level's row, in milliseconds:
                    // [x, 3000] gives 3.0 s.
                    return this.mActionvalue[skilllevel][1] * TOSEC;
                }
                else
                {
                    UnityEngine.Debug.LogErrorFormat("[skill] {0} channelskill with no mActionvalue", this.id);
                    return 0;
                }
            }
            return 0;
        }

        public bool IsSkillInRange(float range)
        {
            // A strict comparison: a range equal to findEnemyRange counts as out of range.
            return this.findEnemyRange > range;
        }

        /// <summary>
        /// Finds the skill that follows this one and the delay before it. It looks first in
        /// eActionId for an action whose result type is triggered. Only when eActionId is null does
        /// it fall back to the main action. Both outputs stay 0 when nothing matches.
        /// </summary>
        public void ParseNextSkill(int skilllevel, out int nextSkillID, out float nextSkillDelay)
        {
            nextSkillID = 0;
            nextSkillDelay = 0;
            if (this.eActionId != null)
            {
                var mgr = UnityCommon.Singleton<GameState.SkillModel>.Instance();
                // The level becomes 0-based once, before the loop, and is then clamped against
                // each candidate's row count.
                --skilllevel;
                for (int i = 0; i < this.eActionId.Count; ++i)
                {
                    var action = mgr.GetSkillAction(this.eActionId[i], true);
                    if (action.resultType == (int)GameState.eSkillResultType.triggered)
                    {
                        // When eActionValue is empty, every candidate is skipped, so the outputs
                        // stay 0.
                        if (this.eActionValue.Count == 0)
                        {
                            continue;
                        }
                        if (skilllevel >= this.eActionValue[i].Count)
                        {
                            skilllevel = this.eActionValue[i].Count - 1;
                        }
                        // Only the first triggered extra action is used; its row gives the next
                        // skill id and the delay in milliseconds.
                        nextSkillID = this.eActionValue[i][skilllevel][0];
                        // The delay is the row's milliseconds times 0.001, plus the 0.01 constant:
                        // 500 gives 0.51.
                        nextSkillDelay = this.eActionValue[i][skilllevel][1] * TOSEC + TOMETER;
                        break;
                    }
                }
            }
            else
            {
                // Uses the main action's own value rows, with the level made 0-based and clamped
                // in the same way.
                if (this.mainAction != null && this.mainAction.resultType == (int)GameState.eSkillResultType.triggered)
                {
                    --skilllevel;
                    if (skilllevel >= this.mActionvalue.Count)
                    {
                        skilllevel = this.mActionvalue.Count - 1;
                    }
                    nextSkillID = this.mActionvalue[skilllevel][0];
                    nextSkillDelay = this.mActionvalue[skilllevel][1] * TOSEC;
                }
            }
        }
        
        /// <summary>
        /// Returns the first enabled self condition that hp or mp fails, or eNone if none fails.
        /// </summary>
        public eCastSkillCondition CheckCost(int level, ulong hp, uint mp)
        {
            if(selfConds == null)
            {
                return eCastSkillCondition.eNone;
            }
            
            if (selfConds.Count == 0)
            {
                return eCastSkillCondition.eNone;
            }

            // The level indexes selfConds directly as 0-based, with no decrement. Levels past the
            // end use the last entry.
            if (level >= selfConds.Count)
            {
                level = selfConds.Count - 1;
            }
            
            List<List<int>> selfCond = selfConds[level];
            for (int i = 0; i < selfCond.Count; i++)
            {
                List<int> condition = selfCond[i];
                // Each condition row reads as [type, threshold, ..., enabled]. Rows with a fourth
                // value below 1 are skipped.
                eCastSkillCondition conditionType = (eCastSkillCondition) condition[0];
                if(condition[3] < 1) continue;
                switch (conditionType)
                {
                    // Only MP and HP thresholds are checked; any other condition type is ignored
                    // here.
                    case eCastSkillCondition.eMPValue:
                        {
                            if (mp < condition[1])
                            {
                                return conditionType;
                            }
                        }
                        break;
                    case eCastSkillCondition.eHPValue:
                        {
                            // The threshold is cast to ulong to compare with hp. For example, hp
                            // 80 against threshold 100 returns eHPValue.
                            if (hp < (ulong)condition[1])
                            {
                                return conditionType;
                            }
                        }
                        break;
                }
                    
            }
            return eCastSkillCondition.eNone;
        }

        /// <summary>
        /// With no url it loads the default table path; otherwise it loads the given url. Both use
        /// the same key count, splitter and CRC.
        /// </summary>
        public static RawDataIntDictionary<skillconfig> CreateRawDataIntDictionary(string fileurl = null)
        { 
            if (string.IsNullOrEmpty(fileurl)) {
                return new RawDataIntDictionary<skillconfig>("config/rawdata/skillconfig", MAXKEY, SPLITTER, CRC);
            }
            else {
                return new RawDataIntDictionary<skillconfig>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }

        /// <summary>
        /// Matches the 44 values that Read consumes for each row.
        /// </summary>
        public static int MAXKEY { get { return 44; } }
		public static int SPLITTER { get { return 1; } }
		public static string CRC { get { return "f4939d0c49728674bba047df9091e226";} }

        /// <summary>
        /// Each reader call consumes the next value in the file, so this order must match the
        /// file's column layout exactly. Adding or moving a column means changing this sequence and
        /// MAXKEY together.
        /// </summary>
        public override bool Read(RawFile file) 
        { 
            // The first column is the row key stored in the base id.
            base.id = RawFileReader.intRead(file);
            name = RawFileReader.stringRead(file);
            vocation = RawFileReader.intRead(file);
            tipsAttr = RawFileReader.List_List_List_intRead(file);
            skillTypeDesc = RawFileReader.stringRead(file);
            skillClass = RawFileReader.intRead(file);
            specialBuffCond = RawFileReader.intRead(file);
            aoe = RawFileReader.boolRead(file);
            needTurn = RawFileReader.intRead(file);
            needTarget = RawFileReader.intRead(file);
            AITags = RawFileReader.List_intRead(file);
            AIPriority = RawFileReader.intRead(file);
            AITargetType = RawFileReader.intRead(file);
            icon = RawFileReader.intRead(file);
            textFlow = RawFileReader.intRead(file);
            moveCast = RawFileReader.intRead(file);
            moveDis = RawFileReader.intRead(file);
            moveOpp = RawFileReader.intRead(file);
            moveType = RawFileReader.intRead(file);
            movePass = RawFileReader.intRead(file);
            delayTime = RawFileReader.List_List_intRead(file);
            maxLv = RawFileReader.intRead(file);
            cooldownTime = RawFileReader.List_intRead(file);
            fightValue = RawFileReader.List_intRead(file);
            spellTime = RawFileReader.List_intRead(file);
            spellSkill = RawFileReader.List_intRead(file);
            spellSkillBreak = RawFileReader.intRead(file);
            selfConds = RawFileReader.List_List_List_intRead(file);
            trainConds = RawFileReader.List_List_List_intRead(file);
            soundId = RawFileReader.intRead(file);
            behaviorTime = RawFileReader.intRead(file);
            alarmRegion = RawFileReader.List_intRead(file);
            behaviorid = RawFileReader.intRead(file);
            runActionWhenNoTarget = RawFileReader.intRead(file);
            triggeredSkillBehavior = RawFileReader.intRead(file);
            rushCd = RawFileReader.intRead(file);
            rushCond = RawFileReader.List_List_intRead(file);
            preActionId = RawFileReader.intRead(file);
            preActionValue = RawFileReader.List_List_intRead(file);
            mActionId = RawFileReader.intRead(file);
            mActionvalue = RawFileReader.List_List_intRead(file);
            eActionId = RawFileReader.List_intRead(file);
            eActionValue = RawFileReader.List_List_List_intRead(file);
            jsonData = RawFileReader.stringRead(file);

            // Always reports success; no value is validated here, and derived fields wait for
            // DoneRead.
            return true;
        }
    }
}
