/*
 * Drives the chat in-process and, in one test, through Player processes. StartGame assembles the
 * network, dispatcher, GameModeManager, chat and Lua objects in the order the game needs; LogIn
 * supplies the player avatar; Receive queues a network packet and runs one frame so it is
 * dispatched. The constructor locates the repository, sets the data and Lua paths, initializes
 * paths, JSON, config root and language, and leaves the state controller at login with no events
 * and no player. Dispose undoes the state and environment changes. Unity log lines are collected
 * with type prefixes so tests can match the exact "chat: ..." lines the Lua side prints and check
 * for exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Common;
using ConfigData;
using ConfigJson;
using Framework;
using GameCore;
using GameLogic;
using GameState;
using Helpers;
using NetWorkUnit;
using UnityCommon;
using UnityEngine;
using UnityEngine.StandIn;
using VELNOZO;
using Xunit;

namespace Game.Tests
{
    // The chat as the game starts it: UpdateScript's #GameModeManager holds ChatInterface, the main script
    // binds its Lua table (LuaChat) through the wrap on the update screen's event, GameModeManager starts
    // its listeners and enters the game state, and the player comes in through SetPlayerAvatar.
    public class ChatTests : EngineTest
    {
        /// <summary>
        /// Every log line in arrival order; exceptions start with "EXCEPTION " and warnings with
        /// "WARNING ", other types are kept as they are.
        /// </summary>
        readonly List<string> log = new List<string>();

        public ChatTests()
        {
            // Same walk up to Game.sln as the asset test; trimming the trailing slash makes the
            // first step reach the parent folder.
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Game.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(root, "Assets"));
            LuaConst.luaDir = Path.Combine(root, "Assets", "StreamingAssets", "Lua");
            GamePath.Init();
            JsonData.Init();
            RawDataConfig.s_RootPath = GamePath.WritablePath;
            Language.Init();
            // Clearing the events and starting from eLogin means StartGame's change to eGame is a
            // real transition with only the listeners this test registers.
            ApplicationStateController.m_Events.Clear();
            ApplicationStateController.CurrentState = ApplicationStateController.eApplicationState.eLogin;
            // No player at start, so LogIn's SetPlayerAvatar is the one that brings the player in.
            PlayerAvatarControl.SetPlayerAvatar(null);
            Application.logMessageReceived += OnLog;
        }

        public override void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            PlayerAvatarControl.SetPlayerAvatar(null);
            ApplicationStateController.m_Events.Clear();
            ApplicationStateController.CurrentState = ApplicationStateController.eApplicationState.eNone;
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
            base.Dispose();
        }

        void OnLog(string condition, string stackTrace, LogType type)
        {
            log.Add(type == LogType.Exception ? "EXCEPTION " + condition : type == LogType.Warning ? "WARNING " + condition : condition);
        }

        static ChatInterface StartGame()
        {
            // The order follows the game's start: sound, then the network service with a Looper
            // pumping both the dispatcher and the service, then #GameModeManager holding the chat
            // and input.
            new GameObject("SoundRoot").AddComponent<SoundManager>();
            var service = new NetWorkService(0u);
            NetworkManager.Instance.SetNetWorkService(service);
            Looper looper = new GameObject("net").AddComponent<Looper>();
            looper.AddLoopAble(MsgDispatcher.Instance);
            looper.AddLoopAble(service);
            var gameMode = new GameObject("#GameModeManager");
            GameModeManager manager = gameMode.AddComponent<GameModeManager>();
            ChatInterface chat = gameMode.AddComponent<ChatInterface>();
            gameMode.AddComponent<PlayerInput>();
            Lua.LuaManager.Create(new GameObject("Managers").transform, false);
            // Sent after LuaManager.Create so the main script exists when the update screen's
            // event arrives and binds its chat table.
            MsgDispatcher.SendMessage(GlobalEventType.APPLICATION_EVT_UPDATE_INITUI);
            // The chat is registered with the manager before StartupApplication and before the
            // state becomes eGame.
            manager.RegisterControl(chat);
            chat.StartupApplication();
            ApplicationStateController.ChangeState(ApplicationStateController.eApplicationState.eGame);
            new GameObject("entities").AddComponent<EntityManager>();
            new GameObject("hud").AddComponent<HUDCanvasConditionConfig>();
            return chat;
        }

        // The player as far as the chat needs it, its attributes: the world's spawn of its entity is not
        // part of these tests, so it stays out of the frame loop.
        static void LogIn(int playerId, int level)
        {
            var body = new GameObject("player");
            body.SetActive(false);
            var player = body.AddComponent<PlayerAvatar>();
            player.attribute = new actor_attr();
            player.attribute.id = playerId;
            player.attribute.level = level;
            PlayerAvatarControl.SetPlayerAvatar(player);
        }

        static void Receive(NetPacket packet)
        {
            // The packet is queued for receipt and one Step lets the frame loop dispatch it, so
            // assertions after Receive see its effect.
            Singleton<NetPoolManager>.Instance().AddRecvPacket(packet, 0);
            Engine.Step();
        }

        static string[] Texts(RefList<ChatMessageBase> list)
        {
            var texts = new List<string>();
            for (int i = 0; i < list.Count; i++)
            {
                // Any entry that is not a ChatStruct is read as a SystemMessage.
                texts.Add(list[i] is ChatStruct ? ((ChatStruct)list[i]).msg : ((SystemMessage)list[i]).msg);
            }
            return texts.ToArray();
        }

        /// <summary>
        /// Records the text of every chat and system message it is handed; regEvent registers it
        /// with the chat handlers at most once, using the registerEvent flag.
        /// </summary>
        class Receiver : ChatHandlerBase
        {
            public readonly List<string> Chats = new List<string>();
            public readonly List<string> Notices = new List<string>();

            public override void OnRecvChatMessage(ChatStruct o, string handlerName = "") { Chats.Add(o.msg); }
            public override void OnRecvSystemMessage(SystemMessage o, string handlerName = "") { Notices.Add(o.msg); }
            protected override void regEvent()
            {
                if (!registerEvent)
                {
                    ChatInterface.RegisterChatMessageHandlers(this);
                    ChatInterface.RegisterSystemMessageHandlers(this);
                    registerEvent = true;
                }
            }
            protected override void unregEvent() { }
        }

        // The rules of a public send: a player first, some text, not too long, the channel's level and its
        // cooldown (a paid broadcast skips it); notices say why a send was refused. Lua hears of every send.
        [Fact]
        public void PublicSendFollowsTheChannelsLevelAndCooldownAndLuaHearsEachSend()
        {
            ChatInterface chat = StartGame();
            // Builds the GUI root and instantiates the shipped systemmsgtip prefab before any send
            // is attempted.
            SceneObjects.Build("GUI_ROOT", Boot.GuiRoot, null);
            UnityEngine.Object.Instantiate(AssetBundle.LoadFromFile(Path.Combine(Boot.RepositoryRoot(), "Assets", "StreamingAssets", "LinuxPlayer", "managers", "systemmsgtip.ab")).LoadAsset<GameObject>("systemmsgtip"));
            Assert.False(ChatInterface.Req_SendPublicMsg((int)eChatChannel.eWorld, "before login"));
            LogIn(7, 5);

            Assert.False(ChatInterface.Req_SendPublicMsg((int)eChatChannel.eTeam, string.Empty));
            Assert.False(ChatInterface.Req_SendPublicMsg((int)eChatChannel.eWorld, "too early"));
            Assert.False(ChatInterface.Req_SendPublicMsg((int)eChatChannel.eTeam, new string('x', ChatSettings.MaxInput + 1)));
            Assert.True(ChatInterface.Req_SendPublicMsg((int)eChatChannel.eMap, "first"));
            Assert.False(ChatInterface.Req_SendPublicMsg((int)eChatChannel.eMap, "second"));
            Assert.True(ChatInterface.Req_SendPublicMsg((int)eChatChannel.eMap, "paid", true));

            Assert.Equal(new[] { "世界频道需要10级才能发言", "发言内容过长" }, Texts(chat.GetPublicChatMessageList((int)eChatChannel.eSystem)));
            Assert.Contains("chat: notice\t您的发言过于频繁，请5秒后再试", log);
            Assert.Equal(new[] { "false\t1", "false\t2", "false\t1", "false\t2", "true\t6", "false\t6", "true\t6" },
                log.FindAll(l => l.StartsWith("chat: public send")).ConvertAll(l => l.Substring("chat: public send\t".Length)).ToArray());
            Assert.DoesNotContain(log, l => l.StartsWith("EXCEPTION"));
        }

        /// <summary>
        /// The player is level 20, so the notice with level byte 10 is shown and the one with 30 is
        /// dropped from the receiver, the system list and the all list alike.
        /// </summary>
        [Fact]
        public void SystemMessagePacketReachesTheSystemChannelAndTheReceiversUnlessAboveThePlayersLevel()
        {
            ChatInterface chat = StartGame();
            LogIn(7, 20);
            var receiver = new GameObject("chatbox").AddComponent<Receiver>();

            foreach (var notice in new[] { new { lvl = (byte)10, msg = "boss appears" }, new { lvl = (byte)30, msg = "for veterans" } })
            {
                NetPacket packet = NetworkManager.Instance.CreatePacket(9, 2);
                // Packet 9/2 carries a level byte, another byte, then the message text.
                packet.WriteByte(notice.lvl);
                packet.WriteByte(5);
                packet.WriteString(notice.msg);
                Receive(packet);
            }

            Assert.Equal(new[] { "boss appears" }, receiver.Notices);
            Assert.Equal(new[] { "boss appears" }, Texts(chat.GetPublicChatMessageList((int)eChatChannel.eSystem)));
            Assert.Equal(new[] { "boss appears" }, Texts(chat.GetPublicChatMessageList((int)eChatChannel.eAll)));
        }

        /// <summary>
        /// The message goes straight to HandelChatPublicMessage without a packet; only the receiver
        /// set to the world channel gets it, it is listed under world and all but not team, and the
        /// world channel's new-message flag is set.
        /// </summary>
        [Fact]
        public void PublicChatReachesTheChannelsThatShowItAndTheReceiverOnThatChannel()
        {
            ChatInterface chat = StartGame();
            LogIn(7, 20);
            var world = new GameObject("world").AddComponent<Receiver>();
            world.CurrentChannel = (int)eChatChannel.eWorld;
            var team = new GameObject("team").AddComponent<Receiver>();
            team.CurrentChannel = (int)eChatChannel.eTeam;
            var info = new ChatStruct(eChatMessageType.ePublic) { msg = "hello world", channelID = (int)eChatChannel.eWorld };
            info.actorInfo = chat.AllocChatActorInfo(42);

            chat.HandelChatPublicMessage(info);

            Assert.Equal(new[] { "hello world" }, world.Chats);
            Assert.Empty(team.Chats);
            Assert.Equal(new[] { "hello world" }, Texts(chat.GetPublicChatMessageList((int)eChatChannel.eWorld)));
            Assert.Equal(new[] { "hello world" }, Texts(chat.GetPublicChatMessageList((int)eChatChannel.eAll)));
            Assert.Empty(Texts(chat.GetPublicChatMessageList((int)eChatChannel.eTeam)));
            Assert.True(chat.ChannelNewMessage[(int)eChatChannel.eWorld]);
        }

        // A private message received in the game is saved when the game state is left (GameModeManager's
        // LeaveGameState calls its listeners'), and SetPlayerAvatar loads it again at the next login.
        [Fact]
        public void PrivateChatIsSavedOnLeavingTheGameAndLoadedAtTheNextLogin()
        {
            // Packet 9/3 starts with the sender's id, an int, the name and a ushort that the later
            // assertions read back as the contact's level, then fixed bytes and the text.
            ChatInterface chat = StartGame();
            LogIn(7, 20);
            NetPacket packet = NetworkManager.Instance.CreatePacket(9, 3);
            packet.WriteUInt(42);
            packet.WriteInt(1);
            packet.WriteString("Lin");
            packet.WriteUShort(9);
            packet.WriteByte(2);
            packet.WriteByte(3);
            packet.WriteInt(0);
            packet.WriteByte(0);
            packet.WriteByte(0);
            packet.WriteByte(0);
            packet.WriteString("meet at the gate");
            Receive(packet);
            Assert.Contains("chat: private message\t42\tLin\tmeet at the gate", log);
            packet = NetworkManager.Instance.CreatePacket(9, 3);
            packet.WriteUInt(43);
            packet.WriteInt(1);
            packet.WriteString("Mei-Ling");
            packet.WriteUShort(12);
            packet.WriteByte(2);
            packet.WriteByte(3);
            packet.WriteInt(0);
            packet.WriteByte(0);
            packet.WriteByte(0);
            packet.WriteByte(0);
            packet.WriteString("see you");
            Receive(packet);
            // Leaving the game saves the private chat; the engine reset and cleared events let the
            // next StartGame act as a fresh start.
            chat.LeaveGameState();
            Engine.Reset();
            ApplicationStateController.m_Events.Clear();

            chat = StartGame();
            // The restarted chat has no contacts until the player logs in, since loading happens
            // in SetPlayerAvatar.
            Assert.Empty(chat.mLianXiRenList);
            LogIn(7, 20);

            Assert.Equal("Lin", chat.mLianXiRenList[42].Name);
            Assert.Equal(9, chat.mLianXiRenList[42].Level);
            Assert.Equal("Mei-Ling", chat.mLianXiRenList[43].Name);
            Assert.Equal(12, chat.mLianXiRenList[43].Level);
            Assert.Equal("Lin", chat.RecentChatActorInfoList[0].actorName);
            chat.CurrentPrivateChatTarget = chat.RecentChatActorInfoList[0];
            // The private list for the current target is only reachable through reflection, as a
            // non-public instance method.
            var list = (RefList<ChatMessageBase>)typeof(ChatInterface).GetMethod("GetPrivateChatMessageList", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chat, null);
            Assert.Equal(new[] { "meet at the gate" }, Texts(list));
        }

        // The chat as a run's Lua uses it (runs/chat.lua, README "UI") against the stand-in server: the empty
        // message and the private one to no one refused (a toast says why), the team message answered in the receive layout, a private message, the voice
        // message recorded, sent, relayed by the server, fetched and played; the chat window's marker of the
        // private channel and its contact's red point (unread) on the private message, cleared when the run picks
        // that contact; the private message and voice sent to it (9/2); at the next run, the private
        // chat saved when the first left the game is noticed as soon as the main player is in (Mei's: Lin's was read).
        [Fact]
        public void TheRunsChatGoesThroughTheServerAndThePrivateChatComesBackAtTheNextRun()
        {
            // The install run happens once; both later runs share its persistent folder, which is
            // what lets the second run find the private chat the first one saved.
            Boot.Player(PersistentPath, Boot.InstallRun);
            string runs = Path.Combine(Boot.RepositoryRoot(), "tests", "Game.Tests", "runs");
            Directory.CreateDirectory(Path.Combine(PersistentPath, "Lua"));
            // The run's Main.lua is the shipped one with ui.lua and chat.lua appended, written
            // where the Player reads Lua from the persistent folder.
            File.WriteAllText(Path.Combine(PersistentPath, "Lua", "Main.lua"), File.ReadAllText(Path.Combine(Boot.RepositoryRoot(), "Assets", "StreamingAssets", "Lua", "Main.lua"))
                + File.ReadAllText(Path.Combine(runs, "ui.lua")) + File.ReadAllText(Path.Combine(runs, "chat.lua")));
            var outputs = new List<List<string>>();
            var served = new List<string>();
            for (int run = 0; run < 2; run++)
            {
                int port;
                using (var server = Boot.Server(served, out port, Path.Combine(runs, "chat.packets")))
                {
                    // Each run gets a fresh server on a free port, and the port is written into
                    // AppConfig.json before the Player starts.
                    File.WriteAllText(Path.Combine(PersistentPath, "AppConfig.json"), "\"server.port\": " + port + "\n");
                    outputs.Add(Boot.Player(PersistentPath, Boot.LoadingRun.Concat(new[] { "--frames", "20000", "--screen" }).ToArray()));
                    server.Kill();
                    server.WaitForExit();
                }
            }

            StateTests.InOrder(outputs[0], "Lua: main player hero (GameLogic.PlayerAvatar) at (10, 0, 10)", "chat: public send\tfalse\t2",
                "chat: private send with no one chosen\tfalse", "chat: public send\ttrue\t2", "voice: recording\ttrue",
                "Player: text '请先选择聊天人' on GUI_ROOT/UICanvas10/ToastPrefab(Clone)/mTextComp", "chat: public send\ttrue\t2",
                "chat: public message\t2\thero\t<v_o_i_c_elen=3id=voice1/>voice", "voice: playing\ttrue", "voice: playing\tfalse");
            const string window = "' on GUI_ROOT/WindowUIContain/ui/chatwindow.ab/";
            StateTests.InOrder(outputs[0], "chat window: open on channel\t1", "chat: private message\t42\tLin\tmeet-at-the-gate<quad size=32 ani=1 />",
                "chat window: contacts\t2-42-Lin-9-true-3;", "Player: text 'new" + window + "ButtonList4/Marker/ChildTransformArray0", "chat window: channel\t4",
                "Player: text 'new' gone from GUI_ROOT/WindowUIContain/ui/chatwindow.ab/ButtonList4/Marker/ChildTransformArray0", "chat window: contacts\t2-42-Lin-9-false-3;",
                "chat: private send\ttrue\t42\tLin\tsee-you-there", "Player: text 'Lin" + window + "TitleNameText",
                "chat window: contacts\t1-43-Mei-12-true-2;2-42-Lin-9-false-3;");
            Assert.Contains(outputs[0], l => l.StartsWith("chat: private send\ttrue\t42\tLin\t<v_o_i_c_e len=") && l.EndsWith(" id=voice2 />语音消息"));
            Assert.Contains("chat: public message\t2\tLin\thello-hero", outputs[0]);
            Assert.Contains("Player: text 'new" + window + "ButtonList3/Marker/ChildTransformArray0", outputs[0]);
            // The unread notice for Lin must not appear before the first refused public send of
            // the first run.
            Assert.DoesNotContain("chat: unread private chat from\t42\tLin", outputs[0].GetRange(0, outputs[0].IndexOf("chat: public send\tfalse\t2")));
            StateTests.InOrder(outputs[1], "Lua: main player hero (GameLogic.PlayerAvatar) at (10, 0, 10)", "chat: unread private chat from\t43\tMei", "chat: public send\tfalse\t2");
            Assert.DoesNotContain(outputs[0].Concat(outputs[1]), l => l.StartsWith("[Exception]"));
            // served accumulates over both runs, so four 9/1 and four 9/2 sends are totals for the
            // two runs together.
            lock (served) Assert.Equal(4, served.Count(l => l.StartsWith("client sent 9 1")));
            lock (served) Assert.Equal(4, served.Count(l => l.StartsWith("client sent 9 2")));
        }

        // Voice over GVoice: the recording is uploaded, its text comes back and the chat sends it as a voice
        // message (Lua hears the send); then the file is fetched again by its id, played, and ends.
        [Fact]
        public void AVoiceMessageIsRecordedSentWithItsTextThenDownloadedAndPlayed()
        {
            // Recording runs 75 frames and EndRecord reports 3 seconds, while the clip decoded
            // from the downloaded file is 2.5 seconds long; the send goes out on the team channel,
            // and Lua's log line shows channel 2.
            ChatInterface chat = StartGame();
            LogIn(7, 20);

            Assert.True(chat.StartRecord());
            Engine.Run(75);
            int seconds = chat.EndRecord();
            chat.StartVoiceHand(seconds, true, (int)eChatChannel.eTeam);
            Engine.Run(3);

            Assert.Equal(3, seconds);
            Assert.Contains("chat: public send\ttrue\t2", log);
            // Exactly one upload lands in the persistent gvoice folder, and its file name is the
            // id passed to PlayVoice.
            string[] uploads = Directory.GetFiles(Path.Combine(PersistentPath, "gvoice"));
            Assert.Single(uploads);
            string fileId = Path.GetFileName(uploads[0]);
            chat.PlayVoice(fileId, 42);
            Engine.Step();
            Assert.True(GVoiceCompoment.IsPlaying);
            // The download is stored under the user data path of player "7", the id LogIn gave,
            // and must match the upload byte for byte.
            string downloaded = Path.Combine(new WriteUserDataHelper("7", string.Empty, VoiceManager._dirType).StorePath, fileId);
            Assert.Equal(File.ReadAllBytes(uploads[0]), File.ReadAllBytes(downloaded));
            Assert.Equal(2.5f, WavUtility.ToAudioClip(downloaded).length, 2);
            // Playback is still on after 60 frames and over after 30 more.
            Engine.Run(60);
            Assert.True(GVoiceCompoment.IsPlaying);
            Engine.Run(30);
            Assert.False(GVoiceCompoment.IsPlaying);
            Assert.DoesNotContain(log, l => l.StartsWith("EXCEPTION"));
        }
    }
}
