using UnityEngine;
using GameLogic;

namespace ConfigData
{
    public static class EntityDefines
    {
        // Entity types 0..CampTypeMax-1 own one bit each in the collision flag; camps use the bits above.
        // (the highest is the drop's 22, DropObjectCollector's DropObjectFlag).
        public const int CampTypeMax = 23;

        public const int CampNeutralValue = 1 << 23;
        public const int CampHostileValue = 1 << 24;
        public const int CampPlayerFriendlyValue = 1 << 25;
        public const int CampPlayerFoeValue = 1 << 26;
        // Added to CampPlayerFriendlyValue for what the main player owns (its pets).
        public const int CampPlayerOwnFlag = 1 << 27;
        public const int CampDropItemValue = 1 << 28;
        public const int CampDropMoneyValue = 1 << 29;

        public const float DEFAULT_MOVESPEED = 5f;
        // Degrees per second.
        public const float DEFAULT_TURNSPEED = 720f;
        // Entities whose height differs more than this are not on the same plane for skills.
        public const float SkillCollideHeight = 3f;
        public const float SceneTrapHideDelay = 1f;

        // monstertype.type from which a monster is a boss.
        public const int MONSTER_TYPE_BOSS = 2;

        public const string HP_TAG_BILLBOARD = "HP_BILLBOARD";
        public const string HP_FLOATING_TEXT = "HP_FLOATING_TEXT";
        public const string HP_HITMASS = "HP_HITMASS";

        // Bit of a player's state set while collecting.
        public const uint StateCollecting = 64;
        // Server AI state (bit of entity_ai_state) of a monster that is being born.
        public const int MonsterSpawningAIState = 8;

        public const int RedNamePKValue = 200;

        const int CampMask = CampNeutralValue | CampHostileValue | CampPlayerFriendlyValue | CampPlayerFoeValue;

        // The rules are constants; nothing to load before the first entity comes.
        public static void Init()
        {
        }

        // The camps an entity of camp campValue attacks (0: none).
        public static int GetEntityEnemyCamp(int campValue)
        {
            int enemy = 0;
            if ((campValue & CampPlayerFriendlyValue) != 0)
            {
                enemy |= CampHostileValue | CampPlayerFoeValue;
            }
            if ((campValue & CampHostileValue) != 0)
            {
                enemy |= CampPlayerFriendlyValue | CampPlayerFoeValue;
            }
            if ((campValue & CampPlayerFoeValue) != 0)
            {
                enemy |= CampPlayerFriendlyValue | CampHostileValue;
            }
            return enemy;
        }

        // The camps an entity of camp campValue helps (its own side).
        public static int GetEntityFriendlyCamp(int campValue)
        {
            return campValue & CampMask;
        }

        public static bool IsEnemy(int campValue, int otherCampValue)
        {
            return (GetEntityEnemyCamp(campValue) & otherCampValue) != 0;
        }

        public static bool IsFriendly(int campValue, int otherCampValue)
        {
            return (GetEntityFriendlyCamp(campValue) & otherCampValue) != 0;
        }

        public static bool IsSameTeam(Avatar a, Avatar b)
        {
            if (a == null || b == null || a.attribute == null || b.attribute == null)
                return false;
            return a.attribute.teamId != 0 && a.attribute.teamId == b.attribute.teamId;
        }

        public static bool IsSameGuild(Avatar a, Avatar b)
        {
            if (a == null || b == null || a.attribute == null || b.attribute == null)
                return false;
            return a.attribute.guildId != 0 && a.attribute.guildId == b.attribute.guildId;
        }

        public static bool IsSameServer(Avatar a, Avatar b)
        {
            if (a == null || b == null || a.attribute == null || b.attribute == null)
                return false;
            return a.attribute.serverid == b.attribute.serverid;
        }

        public static bool IsSameStandPoint(Avatar a, Avatar b)
        {
            if (a == null || b == null || a.attribute == null || b.attribute == null)
                return false;
            return a.attribute.standPoint != 0 && a.attribute.standPoint == b.attribute.standPoint;
        }

        public static bool IsRedName(Avatar a)
        {
            return a != null && a.attribute != null && a.attribute.pkValue >= RedNamePKValue;
        }

        public static bool IsGrayName(Avatar a)
        {
            return a != null && a.attribute != null && a.attribute.pkValue > 0 && a.attribute.pkValue < RedNamePKValue;
        }

        public static bool IsCollectionState(uint state)
        {
            return (state & StateCollecting) != 0;
        }

        public static bool IsMonsterSpawning(Monster monster)
        {
            if (monster == null || monster.EntityAttr == null || monster.IsDead)
                return false;
            return (monster.EntityAttr.entity_ai_state & (1 << MonsterSpawningAIState)) != 0;
        }

        // Whether a map entity of this type carries creature data (buffs, effects) in its map record.
        public static bool HasEntityData(int type)
        {
            switch ((eEntityType)type)
            {
                case eEntityType.eMonster:
                case eEntityType.eNPC:
                case eEntityType.FunctionNPC:
                case eEntityType.eFAMILIAR:
                case eEntityType.eHENCHMAN_NPC:
                case eEntityType.eCOLLECTABLE_CREATURE:
                case eEntityType.BOSS:
                case eEntityType.ELITE:
                case eEntityType.ENTITY_MONSTERHUMAN:
                    return true;
            }
            return false;
        }

        public static bool Position2DEquals(Vector3 a, Vector3 b, float sqrMagnitude)
        {
            float dx = a.x - b.x;
            float dz = a.z - b.z;
            return dx * dx + dz * dz <= sqrMagnitude;
        }

        // count offsets on the XZ plane around a point, on rings of radius, 2*radius, ... (6 more per ring);
        // the first lies at the centre.
        public static Vector3[] GetMutilCirclePositionList(float radius, int count)
        {
            if (count < 0)
                count = 0;
            Vector3[] list = new Vector3[count + 1];
            int index = 1;
            int ring = 1;
            while (index < list.Length)
            {
                int onRing = ring * 6;
                float step = 360f / onRing;
                for (int i = 0; i < onRing && index < list.Length; ++i)
                {
                    float angle = (i * step + ring * 15f) * Mathf.Deg2Rad;
                    list[index++] = new Vector3(Mathf.Cos(angle) * radius * ring, 0f, Mathf.Sin(angle) * radius * ring);
                }
                ++ring;
            }
            return list;
        }
    }
}
