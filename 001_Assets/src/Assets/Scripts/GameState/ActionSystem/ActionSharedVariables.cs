namespace ActionSystem
{
    // The shared variables of the action trees, by index. ActionDefine reads each name: the first letter gives
    // the value's type (N int, B bool, F float, S string, V Vector3, L long, M List<int>, G GameObject) and the
    // action files name the variable "#" + the rest after the two-character prefix ("V_MOVETO" is "#MOVETO").
    // Exactly 192 members (ActionDefine.Initialize walks 0..191); the numbered slots are free for trees to use.
    public enum ActionSharedVariables
    {
        N_SkillID = 0,  // the skill an action tree plays
        N_SkillSource = 1,  // sound id of the skill being cast
        V_TargetPosition = 2,  // where the skill or move aims
        B_IsMissile = 3,  // the skill flies as a missile
        B_MotionMove = 4,  // the caster moves with the skill's motion
        B_Move = 5,  // the caster is moving while casting
        F_BornDelay = 6,  // seconds before a born animation starts
        B_MaskWithoutPlayerSkillSound = 7,  // mute skill sounds of creatures other than the player
        B_MaskWithoutPlayerPetSkillSound = 8,  // mute skill sounds of pets other than the player's
        V_ChannelLocation = 9,  // where a channelled skill is held
        B_ChannelMove = 10,  // the caster moves while channelling
        B_ChannelFinish = 11,  // the channel is over
        B_Stiff = 12,  // the cast was interrupted by a stiff hit
        B_ForceFinish = 13,  // a charged cast is released
        B_EnableKey = 14,  // the UI preview accepts input
        B_ReplayKey = 15,  // the UI preview plays again
        V_MOVETO = 16,
        B_ISMOVE = 17,
        V_ENDMOVEDIR = 18,
        B_ISMOVETOWARD = 19,
        B_DESTROYWIN = 20,
        B_MSGSHOW = 21,
        B_MSGHIDE = 22,
        N_DUSTID = 23,
        V_HITPOS = 24,
        V_STARTPOS = 25,
        B_WAIT = 26,
        F_TIMEOUT = 27,
        B_BREAK_CHARGE = 28,
        B_END_CHARGE = 29,
        B_BREAK_CHANNEL = 30,
        B_SWITCH = 31,
        B_CAST = 32,
        V_DIR = 33,
        N_N1 = 34,
        N_N2 = 35,
        N_N3 = 36,
        N_N4 = 37,
        N_N5 = 38,
        S_S1 = 39,
        S_S2 = 40,
        S_S3 = 41,
        S_S4 = 42,
        S_S5 = 43,
        N_Int1 = 44,
        N_Int2 = 45,
        N_Int3 = 46,
        N_Int4 = 47,
        N_Int5 = 48,
        N_Int6 = 49,
        N_Int7 = 50,
        N_Int8 = 51,
        N_Int9 = 52,
        N_Int10 = 53,
        N_Int11 = 54,
        N_Int12 = 55,
        N_Int13 = 56,
        N_Int14 = 57,
        N_Int15 = 58,
        N_Int16 = 59,
        N_Int17 = 60,
        N_Int18 = 61,
        N_Int19 = 62,
        N_Int20 = 63,
        N_Int21 = 64,
        N_Int22 = 65,
        N_Int23 = 66,
        N_Int24 = 67,
        N_Int25 = 68,
        N_Int26 = 69,
        N_Int27 = 70,
        N_Int28 = 71,
        N_Int29 = 72,
        N_Int30 = 73,
        N_Int31 = 74,
        N_Int32 = 75,
        B_Bool1 = 76,
        B_Bool2 = 77,
        B_Bool3 = 78,
        B_Bool4 = 79,
        B_Bool5 = 80,
        B_Bool6 = 81,
        B_Bool7 = 82,
        B_Bool8 = 83,
        B_Bool9 = 84,
        B_Bool10 = 85,
        B_Bool11 = 86,
        B_Bool12 = 87,
        B_Bool13 = 88,
        B_Bool14 = 89,
        B_Bool15 = 90,
        B_Bool16 = 91,
        B_Bool17 = 92,
        B_Bool18 = 93,
        B_Bool19 = 94,
        B_Bool20 = 95,
        B_Bool21 = 96,
        B_Bool22 = 97,
        B_Bool23 = 98,
        B_Bool24 = 99,
        B_Bool25 = 100,
        B_Bool26 = 101,
        B_Bool27 = 102,
        B_Bool28 = 103,
        B_Bool29 = 104,
        B_Bool30 = 105,
        B_Bool31 = 106,
        B_Bool32 = 107,
        F_Float1 = 108,
        F_Float2 = 109,
        F_Float3 = 110,
        F_Float4 = 111,
        F_Float5 = 112,
        F_Float6 = 113,
        F_Float7 = 114,
        F_Float8 = 115,
        F_Float9 = 116,
        F_Float10 = 117,
        F_Float11 = 118,
        F_Float12 = 119,
        F_Float13 = 120,
        F_Float14 = 121,
        F_Float15 = 122,
        F_Float16 = 123,
        F_Float17 = 124,
        F_Float18 = 125,
        F_Float19 = 126,
        F_Float20 = 127,
        F_Float21 = 128,
        F_Float22 = 129,
        F_Float23 = 130,
        F_Float24 = 131,
        F_Float25 = 132,
        F_Float26 = 133,
        F_Float27 = 134,
        F_Float28 = 135,
        F_Float29 = 136,
        F_Float30 = 137,
        F_Float31 = 138,
        F_Float32 = 139,
        V_Vector1 = 140,
        V_Vector2 = 141,
        V_Vector3 = 142,
        V_Vector4 = 143,
        V_Vector5 = 144,
        V_Vector6 = 145,
        V_Vector7 = 146,
        V_Vector8 = 147,
        V_Vector9 = 148,
        V_Vector10 = 149,
        V_Vector11 = 150,
        V_Vector12 = 151,
        V_Vector13 = 152,
        V_Vector14 = 153,
        V_Vector15 = 154,
        V_Vector16 = 155,
        V_Vector17 = 156,
        V_Vector18 = 157,
        V_Vector19 = 158,
        V_Vector20 = 159,
        V_Vector21 = 160,
        V_Vector22 = 161,
        V_Vector23 = 162,
        V_Vector24 = 163,
        S_String1 = 164,
        S_String2 = 165,
        S_String3 = 166,
        S_String4 = 167,
        S_String5 = 168,
        S_String6 = 169,
        S_String7 = 170,
        S_String8 = 171,
        L_Long1 = 172,
        L_Long2 = 173,
        L_Long3 = 174,
        L_Long4 = 175,
        L_Long5 = 176,
        L_Long6 = 177,
        L_Long7 = 178,
        L_Long8 = 179,
        M_IntList1 = 180,
        M_IntList2 = 181,
        M_IntList3 = 182,
        M_IntList4 = 183,
        M_IntList5 = 184,
        M_IntList6 = 185,
        M_IntList7 = 186,
        M_IntList8 = 187,
        G_GameObject1 = 188,
        G_GameObject2 = 189,
        G_GameObject3 = 190,
        G_GameObject4 = 191,
    }

    // Shared variables that the commands set when they start a skill.
    public enum EActionParam
    {
        eSkillSource = ActionSharedVariables.N_SkillSource,
        eTargetPosition = ActionSharedVariables.V_TargetPosition,
        eMotionMove = ActionSharedVariables.B_MotionMove,
        eMove = ActionSharedVariables.B_Move,
        eBornDelay = ActionSharedVariables.F_BornDelay,
        eMaskWithoutPlayerSkillSound = ActionSharedVariables.B_MaskWithoutPlayerSkillSound,
        eMaskWithoutPlayerPetSkillSound = ActionSharedVariables.B_MaskWithoutPlayerPetSkillSound,
    }

    // Shared variables that a channelled or charged cast changes while its tree runs.
    public enum eSharedVariableType
    {
        eSV_ChannelLocation = ActionSharedVariables.V_ChannelLocation,
        eSV_ChannelMove = ActionSharedVariables.B_ChannelMove,
        eSV_ChannelFinish = ActionSharedVariables.B_ChannelFinish,
        eSV_Stiff = ActionSharedVariables.B_Stiff,
        eSV_ForceFinish = ActionSharedVariables.B_ForceFinish,
    }

    // Shared variables of the skill preview in the UI.
    public enum eSharedKey
    {
        EnableKey = ActionSharedVariables.B_EnableKey,
        ReplayKey = ActionSharedVariables.B_ReplayKey,
    }

    public static class Globals
    {
        public const int SHARED_TARGET_POSITION = (int)ActionSharedVariables.V_TargetPosition;
        public const int SHARED_IS_MISSILE = (int)ActionSharedVariables.B_IsMissile;
    }
}
