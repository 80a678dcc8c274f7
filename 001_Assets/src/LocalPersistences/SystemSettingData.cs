/*
 * Holds the player's local settings and serializes them to and from a raw file as a fixed sequence
 * of values. Read and Write walk the same 40 booleans, then 8 bytes, then 6 shorts in the same
 * order, so the stream layout depends on call order rather than on field declaration order. A new
 * instance carries the defaults set in the field initializers until Read overwrites them. The
 * constructor and GetDataType expose the same type key string, and every member here except the
 * fields is marked NoToLua so it stays out of the Lua bindings.
 */
using LuaInterface;

namespace LocalPersistences
{
    /// <summary>
    /// Every public field is read and written as a value, so adding one means adding it to both
    /// Read and Write at matching positions.
    /// </summary>
    public class SystemSettingData : DataObject
    {
        /// <summary>
        /// Defaults below apply only to objects that have not yet been read from a file; Read
        /// assigns every field.
        /// </summary>
        public bool openMusic = true;
        public bool openSound = true;
        public bool savePowerMode = false;

        public bool remindLingHunShiLianChang = true;
        public bool remindBaGuaDiGong = true;
        public bool remindXianGongTanBao = true;

        public bool noDisturbing = true;
        public bool bossNotify = true;
        public bool privateChatNotify = true;
        public bool offlineTimeNotify = true;

        public bool showSysCH = true;
        public bool showWorldCH = true;
        public bool showTeamBuildCH = true;
        public bool showTeamCH = true;
        public bool showXianMengCH = true;
        public bool showPrivateChatCH = true;
        public bool showKuaFuCH = true;

        public bool wifiAutoPrivateChat = true;
        public bool wifiAutoXianMeng = true;
        public bool wifiAutoTeam = true;
        public bool wifiAutoWorld = true;

        public bool AutoPrivateChat = false;
        public bool AutoXianMeng = false;
        public bool AutoTeam = false;
        public bool AutoWorld = false;

        public bool AutoBuyMedicine = true;

        public bool PickWhiteEquip = true;
        public bool PickHighEquip = true;
        public bool PickGemStone = true;
        public bool PickBook = true;
        public bool PickMaterial = true;
        public bool PickConsume = true;
        public bool PickTreatureBox = true;
        public bool PickTreatureMap = true;
        public bool AutoSell = false;
        public bool AutoFeed = false;
        public bool AutoFeedGreedEquip = true;
        public bool AutoFeedBlueEquip = true;
        public bool AutoFeedPurpleEquip = true;
        public bool AutoResurgence = true;
        /// <summary>
        /// Declared before maxShowPeople but serialized after autoUseMedicine; only the order
        /// inside Read and Write fixes where each byte sits.
        /// </summary>
        public byte placeholder1 = 0;
        /// <summary>
        /// Byte fields hold 0 to 255, so values assigned from wider types wrap rather than clamp.
        /// </summary>
        public byte maxShowPeople = 20;
        public byte graphicsQuality = 1;
        public byte autoUseMedicine = 20;
        public byte placeholder2 = 0;
        public byte placeholder3 = 0;
        public byte placeholder4 = 0;
        /// <summary>
        /// Shorts hold -32768 to 32767; the end default is 480, computed as 8 * 60.
        /// </summary>
        public short noDisturbingStarTime = 0;
        public short noDisturbingEndTime = 8 * 60;
        /// <summary>
        /// The placeholder fields are carried through Read and Write unchanged, keeping their slots
        /// in the stream.
        /// </summary>
        public short placeholder5 = 0;
        public short placeholder6 = 0;
        public short placeholder7 = 0;
        public short placeholder8 = 0;

        [NoToLua]
        public SystemSettingData()
        {
            // Must match the string returned by GetDataType, since both name the same stored type.
            DBType = "__SystemSettingData";
        }
        [NoToLua]
        public static string GetDataType()
        {
            // Static, so callers can get the type key without an instance.
            return "__SystemSettingData";
        }
        [NoToLua]
        public static SystemSettingData Create()
        {
            // Returns an instance holding only the field defaults; nothing is read here.
            return new SystemSettingData();
        }
        [NoToLua]
        public override void Read(ConfigData.RawFile file)
        {
            // Reads 40 booleans first, in exactly the order Write emits them; swapping two lines
            // here without swapping them in Write would load each value into the other's field.
            openMusic = file.ReadBool();
            openSound = file.ReadBool();
            savePowerMode = file.ReadBool();

            remindLingHunShiLianChang = file.ReadBool();
            remindBaGuaDiGong = file.ReadBool();
            remindXianGongTanBao = file.ReadBool();

            noDisturbing = file.ReadBool();
            bossNotify = file.ReadBool();
            privateChatNotify = file.ReadBool();
            offlineTimeNotify = file.ReadBool();

            showSysCH = file.ReadBool();
            showWorldCH = file.ReadBool();
            showTeamBuildCH = file.ReadBool();
            showTeamCH = file.ReadBool();
            showXianMengCH = file.ReadBool();
            showPrivateChatCH = file.ReadBool();
            showKuaFuCH = file.ReadBool();

            wifiAutoPrivateChat = file.ReadBool();
            wifiAutoXianMeng = file.ReadBool();
            wifiAutoTeam = file.ReadBool();
            wifiAutoWorld = file.ReadBool();

            AutoPrivateChat = file.ReadBool();
            AutoXianMeng = file.ReadBool();
            AutoTeam = file.ReadBool();
            AutoWorld = file.ReadBool();
            AutoBuyMedicine = file.ReadBool();

            PickWhiteEquip = file.ReadBool();
            PickHighEquip = file.ReadBool();
            PickGemStone = file.ReadBool();
            PickBook = file.ReadBool();
            PickMaterial = file.ReadBool();
            PickConsume = file.ReadBool();
            PickTreatureBox = file.ReadBool();
            PickTreatureMap = file.ReadBool();
            AutoSell = file.ReadBool();
            AutoFeed = file.ReadBool();
            AutoFeedGreedEquip = file.ReadBool();
            AutoFeedBlueEquip = file.ReadBool();
            AutoFeedPurpleEquip = file.ReadBool();
            AutoResurgence = file.ReadBool();

            // After the booleans come 8 bytes: the three settings, then placeholder1, then
            // placeholder2 to placeholder4.
            maxShowPeople = file.ReadByte();
            graphicsQuality = file.ReadByte();
            autoUseMedicine = file.ReadByte();
            placeholder1 =  file.ReadByte();

            placeholder2 = file.ReadByte();
            placeholder3 = file.ReadByte();
            placeholder4 = file.ReadByte();
            // The 6 shorts close the record: the two time values, then placeholder5 to
            // placeholder8.
            noDisturbingStarTime = file.ReadShort();

            noDisturbingEndTime = file.ReadShort();
            placeholder5 = file.ReadShort();
            placeholder6 = file.ReadShort();
            placeholder7 = file.ReadShort();

            placeholder8 = file.ReadShort();
        }
        [NoToLua]
        public override void Write(ConfigData.RawFile file)
        {
            // Write mirrors Read line for line, so a file written here loads back into identical
            // field values.
            file.WriteBool(openMusic);
            file.WriteBool(openSound);
            file.WriteBool(savePowerMode);

            file.WriteBool(remindLingHunShiLianChang);
            file.WriteBool(remindBaGuaDiGong);
            file.WriteBool(remindXianGongTanBao);

            file.WriteBool(noDisturbing);
            file.WriteBool(bossNotify);
            file.WriteBool(privateChatNotify);
            file.WriteBool(offlineTimeNotify);

            file.WriteBool(showSysCH);
            file.WriteBool(showWorldCH);
            file.WriteBool(showTeamBuildCH);
            file.WriteBool(showTeamCH);
            file.WriteBool(showXianMengCH);
            file.WriteBool(showPrivateChatCH);
            file.WriteBool(showKuaFuCH);

            file.WriteBool(wifiAutoPrivateChat);
            file.WriteBool(wifiAutoXianMeng);
            file.WriteBool(wifiAutoTeam);
            file.WriteBool(wifiAutoWorld);
            
            file.WriteBool(AutoPrivateChat);
            file.WriteBool(AutoXianMeng);
            file.WriteBool(AutoTeam);
            file.WriteBool(AutoWorld);
            file.WriteBool(AutoBuyMedicine);

            file.WriteBool(PickWhiteEquip);
            file.WriteBool(PickHighEquip);
            file.WriteBool(PickGemStone);
            file.WriteBool(PickBook);
            file.WriteBool(PickMaterial);
            file.WriteBool(PickConsume);
            file.WriteBool(PickTreatureBox);
            file.WriteBool(PickTreatureMap);
            file.WriteBool(AutoSell);
            file.WriteBool(AutoFeed);
            file.WriteBool(AutoFeedGreedEquip);
            file.WriteBool(AutoFeedBlueEquip);
            file.WriteBool(AutoFeedPurpleEquip);
            file.WriteBool(AutoResurgence);

            // Byte order here must keep maxShowPeople, graphicsQuality and autoUseMedicine ahead
            // of placeholder1 to match Read.
            file.WriteByte(maxShowPeople);
            file.WriteByte(graphicsQuality);
            file.WriteByte(autoUseMedicine);
            file.WriteByte(placeholder1);

            file.WriteByte(placeholder2);
            file.WriteByte(placeholder3);
            file.WriteByte(placeholder4);
            // Shorts are written last, starting with noDisturbingStarTime, as Read expects.
            file.WriteShort(noDisturbingStarTime);

            file.WriteShort(noDisturbingEndTime);
            file.WriteShort(placeholder5);
            file.WriteShort(placeholder6);
            file.WriteShort(placeholder7);

            file.WriteShort(placeholder8);
        }
    }
}
