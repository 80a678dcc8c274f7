/*
 * Keeps a static registry of creature teams and runs team-wide queries and commands over each
 * team's member list. Static Register and UnRegister add and remove creatures, but only for team
 * id 1, and that team is created on its first registration. Instance queries pick a low-HP
 * teammate, a shared enemy, or a teammate with a usable skill, scoring candidates in one static
 * SortAble list that is emptied after each pick. Cut-scene entry and exit forward AI, movement and
 * condition changes to every member, and the Set…Talk helpers stamp the last gossip time.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic;

namespace GameState.AI
{
       public partial class AITeam
       {
	       /// <summary>
	       /// Team id to team; in this file only id 1 is ever added.
	       /// </summary>
	       public static Dictionary<int, AITeam> sAITeams = new Dictionary<int, AITeam>();
	       /// <summary>
	       /// Seconds between gossip lines; every new team overwrites it from config.
	       /// </summary>
	       private static float sGossipInterval = 1.0f;
	       private static float sLastGossipTimeStamp = 0.0f;
	       /// <summary>
	       /// Scratch list shared by all teams for ranking candidates, so a query must leave it
	       /// empty when done.
	       /// </summary>
	       private static List<SortAble> sCreatureSorter = new List<SortAble>();

	       protected bool mPauseAI = false;
	       public List<Creature> TeamMembers = new List<Creature>();

	       public AITeam()
	       {
		       ConfigData.pet_common_config config = UnityCommon.Singleton<PetModel>.Instance().mPetCommonConfig;
		       // The config value is in milliseconds: for example 1500 becomes 1.5 seconds.
		       sGossipInterval = config.gossip_interval * 0.001f;
	       }

	       public void Add(Creature who)
	       {
		       this.TeamMembers.Add(who);
	       }

	       /// <summary>
	       /// Removes only the first matching entry, so a creature added twice stays listed once;
	       /// an unknown creature changes nothing.
	       /// </summary>
	       public void Remove(Creature who)
	       {
		       for (int i = 0; i < this.TeamMembers.Count; i++)
		       {
			       if (this.TeamMembers[i] == who)
			       {
				       this.TeamMembers.RemoveAt(i);
				       break;
			       }
		       }
	       }

        /// <summary>
        /// find a teammate whose hp rate is below the given one
        /// </summary>
	       public Creature FindTeammateByHPRate(Creature pet, float rate)
	       {
            // Distance given to the pet when it scores itself, since its distance to itself would
            // be zero; the config value is scaled by 0.01.
            float petSearchDis = UnityCommon.Singleton<PetModel>.Instance().mPetCommonConfig.heal_hp_self_dst_base * 0.01f;
            // Weight for distances measured when the searching pet is the player's avatar.
            float playerWeight = UnityCommon.Singleton<PetModel>.Instance().mPetCommonConfig.heal_hp_player_ratio;
		       for (int i = 0; i < this.TeamMembers.Count; i++)
		       {
			       Creature cht = this.TeamMembers[i];
			       if (cht.IsDead)
				       continue;

			       float hp = cht.HPRatio;
			       if (hp < rate)
			       {
                    float distance = 0;
                    if (pet != cht)
                    {
                        distance = pet.Distance2D(cht);
                    }
                    else
                    {
                        distance = petSearchDis;
                    }
                    if (pet == PlayerAvatarControl.PlayerAvatar)
                    {
                        distance = distance * playerWeight;
                    }
				        // Score is floor(distance * rate): a teammate 5.0 away with rate 0.5
				        // scores 2, and one 5.5 away also scores 2, so flooring can tie near
				        // candidates.
				        sCreatureSorter.Add(new SortAble(cht, Mathf.FloorToInt(distance * rate)));
			       }
		       }

		       // Returning here leaves the shared list as it was, which is empty because no
		       // candidate was added.
		       if (sCreatureSorter.Count == 0)
			       return null;

		       sCreatureSorter.Sort();
		       // Takes whichever entry SortAble's ordering puts first; the list is then cleared
		       // for the next query.
		       Creature who = (Creature)sCreatureSorter[0].Object;
		       sCreatureSorter.Clear();
		       return who;
	       }

        public static void Register(int teamID, Creature who)
	       {
		       // Any team id other than 1 is ignored, as is a null creature.
		       if (teamID != 1)
			       return;

		       if (who == null)
			       return;

		       AITeam team = null;
		       // Creates the team lazily, so a team exists only after its first member registers.
		       if (!sAITeams.TryGetValue(teamID, out team))
		       {
			       team = new AITeam();
			       sAITeams.Add(teamID, team);
		       }
		       team.Add(who);
	       }

	       public static void UnRegister(int teamID, Creature who)
	       {
		       if (teamID != 1)
			       return;

		       AITeam team = null;
		       if (!sAITeams.TryGetValue(teamID, out team))
			       return;
		       team.Remove(who);
	       }

	       /// <summary>
	       /// Logs an error and returns null when the id was never registered.
	       /// </summary>
	       public static AITeam GetTeam(int teamID)
	       {
		       AITeam team = null;
		       sAITeams.TryGetValue(teamID, out team);
		       if (team == null)
		       {
			       Debug.LogErrorFormat("AITeam:GetTeam Error{0}", teamID);
		       }
		       return team;
	       }

               public static void SetIdleTalk(Creature c,PetAIParams config)
	       {
		       // The stamp is updated before the player check, so a skipped talk still counts as
		       // the last gossip time.
		       sLastGossipTimeStamp = Time.time;
		       if (!PlayerAvatarControl.HasPlayer)
			       return;
		       string content = config.Get_talk(CreateTalkTypes.idle_talk);
		       if (content!=null)
		       {
			       content = content.Replace("[player]", PlayerAvatarControl.PlayerAvatar.EntityName);
		       }

	       }
               public static void SetAwareTalk(Creature c, PetAIParams config)
	       {
		       // Expects c to have a current target when the talk text exists, because its name
		       // fills the placeholder.
		       sLastGossipTimeStamp = Time.time;
                       string content = config.Get_talk(CreateTalkTypes.aware_talk);
		       if (content != null)
		       {
			       content = content.Replace("[target]", c.CurrentTarget.EntityName);
		       }
		       
	       }
               public static void SetSkillTalk(Creature c, PetAIParams config, string skillname)
	       {
		       sLastGossipTimeStamp = Time.time;
                       string content = config.Get_talk(CreateTalkTypes.skill_talk);
		       if (content != null)
		       {
			       content = content.Replace("[skill]", skillname);
			       if (c.CurrentTarget != null)
			       {
				       content = content.Replace("[target]", c.CurrentTarget.EntityName);
			       }
		       }
	       }
               public static void SetAskHelpTalk(Creature c, PetAIParams config, string skillname)
	       {
		       sLastGossipTimeStamp = Time.time;
                       string content = config.Get_talk(CreateTalkTypes.ask_help_talk);
	       }
               public static void SetRepHelpTalk(Creature c, PetAIParams config, string skillname)
	       {
		       sLastGossipTimeStamp = Time.time;
                       string content = config.Get_talk(CreateTalkTypes.rep_help_talk);
	       }
               public static void SetDeadTalk(Creature c, PetAIParams config, string skillname)
	       {
		       sLastGossipTimeStamp = Time.time;
                       string content = config.Get_talk(CreateTalkTypes.dead_talk);
	       }
               public static void SetReliveTalk(Creature c, PetAIParams config, string skillname)
	       {
		       sLastGossipTimeStamp = Time.time;
                       string content = config.Get_talk(CreateTalkTypes.relive_talk);
	       }

	       public static void SetDebugDistanceTalk(Creature c, bool fromMsg=false)
	       {
		       return;
		      
	       }

	       public static void SetDebugFollowTalk(Creature c,bool re)
	       {
		       if (!PlayerAvatarControl.HasPlayer)
			       return;
		       float distance = (c.ThisTransform.position - PlayerAvatarControl.PlayerAvatar.ThisTransform.position).magnitude;
	       }

	       public static void SetDebugTalk(Creature c, string content)
	       {
		       if (!PlayerAvatarControl.HasPlayer)
			       return;
	 
	       }

	       /// <summary>
	       /// Picks, among the current targets of other teammates (not self and not except), the
	       /// nearest one self can attack. If one is found it becomes self's target and the method
	       /// returns true. It returns false when no teammate has an attackable target.
	       /// </summary>
	       public bool FindEnemyOfTeamMember(Creature self, Creature except)
	       {
		       float closestDistance = float.MaxValue;
		       Creature closestEnemy = null;
		       for (int i = 0; i < this.TeamMembers.Count; i++)
		       {
			       Creature mate = this.TeamMembers[i];
			       if (self == mate || mate == except)
				       continue;

			       Creature enemy = mate.CurrentTarget;
			       if (enemy != null)
			       {
				       if (!self.IsAttackable(enemy))
					       continue;

				       float d = self.Distance2D(enemy);
				       if (d < closestDistance)
				       {
					       closestDistance = d;
					       closestEnemy = enemy;
				       }
			       }
		       }

		       if (closestEnemy != null)
		       {
			       self.SetCurrentTarget(closestEnemy);
			       return true;
		       }
		       return false;
	       }

               /// <summary>
               /// Finds the teammate nearest to target that has a usable skill matching the tags,
               /// and returns that teammate and skill through the out parameters. The target itself
               /// is a candidate if it is a member.
               /// </summary>
               public bool FindSkillOfTeamMember(Creature target, int[] skilltags, out Creature outtarget, out SkillControl.SkillUsage outskill)
	       {
		       outtarget = null;
		       outskill = null;
		       sCreatureSorter.Clear();
		       for (int i = 0; i < this.TeamMembers.Count; i++)
		       {
			       Creature mate = this.TeamMembers[i];
			       outskill = mate.GetUsableSkillByTags(skilltags);
			       if (outskill != null)
			       {
				       // Squared distance is floored to an int for the score: a teammate 2.5 away
				       // scores floor(6.25) = 6.
				       float sqrtDistance = target.Distance2DSqr(mate);
				       sCreatureSorter.Add(new SortAble(mate, Mathf.FloorToInt(sqrtDistance), outskill));
			       }
		       }

		       if (sCreatureSorter.Count == 0)
		       {
			       outtarget = null;
			       return false;
		       }

		       sCreatureSorter.Sort();
		       outtarget = (Creature)sCreatureSorter[0].Object;
		       // The skill is fetched again because outskill still holds the loop's last result,
		       // which may belong to another teammate.
		       outskill = outtarget.GetUsableSkillByTags(skilltags);
		       sCreatureSorter.Clear();
		       return true;
	       }

	       /// <summary>
	       /// AI is stopped before movement so that no AI step issues a new move after StopMove;
	       /// then each member is flagged as in a cut scene.
	       /// </summary>
	       public void EnterCutScene()
	       {
		       this.StopAI();
		       this.StopMove();
		       this.SetAbnormalCondition(eAbnormalConditions.eCutScene, true);
	       }

	       public void LeaveCutScene()
	       {
		       // Restarts every member in the default "idle" AI before clearing the cut-scene
		       // flag.
		       this.StartAI();
		       this.SetAbnormalCondition(eAbnormalConditions.eCutScene, false);
	       }

	       public void StopMove()
	       {
		       for (int i = 0; i < this.TeamMembers.Count; i++)
		       {
			       // The true argument is passed to every member alike.
			       this.TeamMembers[i].StopMove(true);
		       }
	       }

	       public void StartAI(string name = "idle")
	       {
		       for (int i = 0; i < this.TeamMembers.Count; i++)
		       {
			       this.TeamMembers[i].StartAI(name);
		       }
	       }

	       public void SetAbnormalCondition(eAbnormalConditions cond, bool v)
	       {
		       for (int i = 0; i < this.TeamMembers.Count; i++)
		       {
			       this.TeamMembers[i].SetAbnormalCondition(cond, v);
		       }
	       }
       }
}
