/*
 * Exercises the game's UI pieces in two ways. Widget tests build components on bare GameObjects,
 * drive the engine with Engine.Step and Engine.Run, and check sizes, texts, events and activation
 * directly. Player tests install the game with Boot.Player and write a Main.lua into the writable
 * Lua folder, made of the shipped Main.lua followed by one or more run scripts. They then start
 * the Player with a frame count and flags and check its printed output lines. Runs that need a
 * network start Boot.Server with a packet file first and point the app config at its port.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Framework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using VELNOZO;
using Xunit;

namespace Game.Tests
{
    public class UiTests : EngineTest
    {
        // A widget as a prefab holds it: built inactive, its fields set, then woken by activation.
        static T Widget<T>(GameObject go, System.Action<T> setup) where T : Component
        {
            // AddComponent on an active GameObject wakes the component at once, before setup has
            // filled fields such as the progress mask; the inactive object holds that back until
            // SetActive(true).
            go.SetActive(false);
            T widget = go.AddComponent<T>();
            setup(widget);
            go.SetActive(true);
            return widget;
        }

        [Fact]
        public void ProgressbarAnimatesToTheTargetAtItsSpeedAndRaisesItsFinishEvent()
        {
            var mask = new GameObject("mask", typeof(RectTransform)).GetComponent<RectTransform>();
            mask.sizeDelta = new Vector2(200, 20);
            var bar = Widget<VELNOZOProgressbarTiled>(new GameObject("bar"), b => { b.progressMask = mask; b.Speed = 0.5f; });
            int finished = 0;
            bar.OnAnimateFinish.AddListener(() => finished++);
            // The mask is 200 wide and the value runs 0 to 100, so the width is value × 2: 20
            // gives 40.
            bar.Value = 20;
            Assert.Equal(40f, mask.sizeDelta.x, 3);

            bar.Animate(80);
            Engine.Run(20);
            // Run(20) stops partway: the value has left 20 but not reached 80, and the width must
            // be exactly twice whatever value the bar holds at that frame.
            Assert.InRange(bar.Value, 21, 79);
            Assert.Equal(bar.Value * 2f, mask.sizeDelta.x, 3);
            Engine.Run(200);

            // After 200 more frames the animation has ended on 80 (mask 160). The finish event has
            // fired exactly once and the bar has disabled itself.
            Assert.Equal(80, bar.Value);
            Assert.Equal(160f, mask.sizeDelta.x, 3);
            Assert.Equal(1, finished);
            Assert.False(bar.enabled);
        }

        [Fact]
        public void ProgressbarNeverSetJumpsStraightToTheClampedValue()
        {
            var mask = new GameObject("mask", typeof(RectTransform)).GetComponent<RectTransform>();
            mask.sizeDelta = new Vector2(200, 20);
            var bar = Widget<VELNOZOProgressbarTiled>(new GameObject("bar"), b => b.progressMask = mask);

            // With no Value ever assigned, Animate skips the animation: 150 is clamped to 100 and
            // written at once (mask at its full 200), and the bar is disabled in the same call,
            // with no frame run.
            bar.Animate(150);

            Assert.Equal(100, bar.Value);
            Assert.Equal(200f, mask.sizeDelta.x, 3);
            Assert.False(bar.enabled);
        }

        [Fact]
        public void RollNumTextSetThroughItsWidgetRollsToTheNewNumber()
        {
            var widget = new GameObject("widget", typeof(RectTransform));
            var child = new GameObject("gold", typeof(RectTransform));
            child.transform.SetParent(widget.transform, false);
            var roll = child.AddComponent<RollNumText>();
            // Index 0 of the child calls refers to ChildTransformArray[0], the "gold" child that
            // holds the RollNumText.
            var owner = Widget<VELNOZOWidgetBase>(widget, w => w.ChildTransformArray = new[] { child.transform });
            // The first call puts 0 on the text. The second then rolls: ten frames in, the text
            // parses to a number from 1 to 99, and 60 more frames end on "100" with Value 100.
            owner.SetChildRollNumText(0, 0);

            owner.SetChildRollNumText(0, 100);
            Engine.Run(10);
            int shown = int.Parse(roll.text);
            Assert.InRange(shown, 1, 99);
            Engine.Run(60);

            Assert.Equal("100", roll.text);
            Assert.Equal(100, roll.Value);
        }

        [Fact]
        public void ClickerEventsSetByTheWidgetRunOnPointerEvents()
        {
            var widget = new GameObject("widget", typeof(RectTransform));
            var button = new GameObject("Btn", typeof(RectTransform));
            button.transform.SetParent(widget.transform, false);
            button.AddComponent<VELNOZOClicker>();
            var owner = widget.AddComponent<VELNOZOWidgetBase>();
            var log = new List<string>();
            // The widget finds the clicker by the child name "Btn"; the four callbacks are passed
            // in down, click, up, exit order.
            owner.SetClickerEvent("Btn", () => log.Add("down"), () => log.Add("click"), () => log.Add("up"), () => log.Add("exit"));

            var data = new PointerEventData(null);
            ExecuteEvents.Execute(button, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(button, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.Execute(button, data, ExecuteEvents.pointerClickHandler);
            ExecuteEvents.Execute(button, data, ExecuteEvents.pointerExitHandler);

            // Events are raised as down, up, click, exit, and the log follows that order rather
            // than the argument order, so each callback is tied to its own pointer event.
            Assert.Equal(new[] { "down", "up", "click", "exit" }, log);
        }

        [Fact]
        public void ScrollViewLaysOutItsSlotsAndBindsThemToData()
        {
            var slot = new GameObject("slot", typeof(RectTransform));
            slot.AddComponent<Text>();
            var content = new GameObject("content", typeof(RectTransform));
            var view = new GameObject("view").AddComponent<VELNOZOScrollViewBase>();
            view.slotItem = slot;
            view.content = content;
            view.cachRrect = content.GetComponent<RectTransform>();

            // CreateGrids(2, 3) makes six copies of the slot under content; BindData hands the
            // slot list to the callback, which names them item0 to item5 by index.
            view.CreateGrids(2, 3);
            view.BindData(slots => { for (int i = 0; i < slots.Count; i++) slots[i].GetComponent<Text>().text = "item" + i; });

            Assert.Equal(6, content.transform.childCount);
            Assert.Equal("item4", content.transform.GetChild(4).GetComponent<Text>().text);
            // Slot 4 is one step right of and one step down from the first slot, as with three
            // slots to a row, and cachRrect is resized to cover both rows.
            Assert.Equal(new Vector3(104 + 3, -104 - 3, 0), content.transform.GetChild(4).localPosition);
            Assert.Equal(new Vector2(3 * 104 + 3, 2 * 104 - 3), view.cachRrect.sizeDelta);
            // ReCreateGrids(3) rebuilds on the same content and leaves nine slots.
            view.ReCreateGrids(3);
            Assert.Equal(9, content.transform.childCount);
        }

        // The system tips of the shipped prefab (systemmsgtip.ab), through GameInterface's entry.
        [Fact]
        public void SystemTipsQueueShowOneAfterAnotherFadeAndReportTheEnd()
        {
            // The shipped systemmsgtip bundle is loaded and its prefab instantiated, so the test
            // drives the real SystemMsgTip and its _systemNotify part rather than a hand-built
            // one.
            var bundle = AssetBundle.LoadFromFile(Path.Combine(Boot.RepositoryRoot(), "Assets", "StreamingAssets", "LinuxPlayer", "managers", "systemmsgtip.ab"));
            Object.Instantiate(bundle.LoadAsset<GameObject>("systemmsgtip"));
            SystemWarnTip tips = SystemMsgTip.Instacne._systemNotify;
            bool over = false;
            tips.SetNoticeShowOver(() => over = true);

            Framework.GameInterface.SendSystemNotify("first");
            Framework.GameInterface.SendSystemNotify("second");
            // Both notices are sent in the same frame. After one step only "first" has a text
            // object, so the queue shows them one at a time.
            Engine.Step();
            Assert.Single(tips._tipTexts);
            Assert.Equal("first", tips._tipTexts[0]._tipText.text);
            // 70 frames later the second text is up beside the first, and the show-over callback
            // has not yet fired.
            Engine.Run(70);
            Assert.Equal(2, tips._tipTexts.Count);
            Assert.False(over);

            // Once both have faded, their text objects are not destroyed but parked, inactive, in
            // _tipTextsCache. Only then does the callback set over.
            Engine.Run(300);
            Assert.Empty(tips._tipTexts);
            Assert.Equal(2, tips._tipTextsCache.Count);
            Assert.False(tips._tipTextsCache[0].gameObject.activeSelf);
            Assert.True(over);
        }

        [Fact]
        public void MaskWindowHidesTheChosenWindowGroupsAndUnmaskShowsThemAgain()
        {
            new GameObject("masks").AddComponent<VELNOZOMaskManager>();
            var manager = SceneObjects.Build("GUI_ROOT", Boot.GuiRoot, null).GetComponent<VELNOZOManager>();
            var window = new GameObject("window");
            window.AddComponent<GUIMaskGameObject>().windowType = GUIWindowType.WindowUI;
            var hud = new GameObject("hud");
            var hudCanvas = hud.AddComponent<Canvas>();
            hud.AddComponent<GUIMaskByCanvasActive>().windowType = GUIWindowType.HUDName;
            var bottom = new GameObject("bottom");
            bottom.AddComponent<GUIMaskGameObject>().windowType = GUIWindowType.BottomUI;
            // One step runs the new components' first frame before any masking is asked for.
            Engine.Step();

            // MaskWindow returns the combined flag value of the groups it masked. BottomUI is not
            // among them, so its object stays active.
            int masked = manager.MaskWindow(GUIWindowType.WindowUI, GUIWindowType.HUDName);
            Assert.Equal((int)(GUIWindowType.WindowUI | GUIWindowType.HUDName), masked);
            Assert.False(window.activeSelf);
            // GUIMaskByCanvasActive hides by disabling its Canvas, while GUIMaskGameObject
            // deactivates the whole GameObject.
            Assert.False(hudCanvas.enabled);
            Assert.True(bottom.activeSelf);

            manager.UnMaskWindow(GUIWindowType.WindowUI, GUIWindowType.HUDName);
            Assert.True(window.activeSelf);
            Assert.True(hudCanvas.enabled);
            // Unmasking both groups brings the manager's mask value back to 0.
            Assert.Equal(0, VELNOZOMaskManager.Instance.currentMaskValue);
        }

        [Fact]
        public void AMaskMadeWhileItsGroupIsMaskedHidesItselfAtStart()
        {
            new GameObject("masks").AddComponent<VELNOZOMaskManager>();
            // SceneUI is masked before the late object exists. With isMaskInStart set, the mask
            // checks the manager on its first frame and deactivates its object.
            VELNOZOMaskManager.Instance.MaskWindow(GUIWindowType.SceneUI);
            var late = new GameObject("late");
            var mask = late.AddComponent<GUIMaskGameObject>();
            mask.windowType = GUIWindowType.SceneUI;
            mask.isMaskInStart = true;

            Engine.Step();

            Assert.False(late.activeSelf);
        }

        // The main window as a run's Lua opens it (runs/ui.lua after Main.lua, in the writable folder): the
        // bundle's prefab through UIManager.LoadWindow, made on the window canvas and bound to its Lua table with
        // BindWindow, whose Start shows a system and a player tip (the Player prints the texts drawn); a
        // window that is not shipped is reported by the loader.
        [Fact]
        public void TheRunsLuaOpensTheShippedWindowBindsItAndItsStartShowsTips()
        {
            // The first Player run installs the game into PersistentPath; the run below starts
            // from that install.
            Boot.Player(PersistentPath, Boot.InstallRun);
            string lua = Path.Combine(Boot.RepositoryRoot(), "Assets", "StreamingAssets", "Lua", "Main.lua");
            Directory.CreateDirectory(Path.Combine(PersistentPath, "Lua"));
            // The written Main.lua is the shipped one followed by runs/ui.lua, so the test's Lua
            // runs after all of the game's own Lua in one file.
            File.WriteAllText(Path.Combine(PersistentPath, "Lua", "Main.lua"),
                File.ReadAllText(lua) + File.ReadAllText(Path.Combine(Boot.RepositoryRoot(), "tests", "Game.Tests", "runs", "ui.lua")));

            // --screen is passed in each run here whose checks include "Player: text" lines.
            List<string> output = Boot.Player(PersistentPath, Boot.LoadingRun.Concat(new[] { "--frames", "400", "--screen" }).ToArray());

            StateTests.InOrder(output, "Player: scene 'Login' loaded", "ui: window MainUI created and bound", "ui: window started",
                "Player: text 'system tip' on GUI_ROOT/managers/systemmsgtip.ab(Clone)/_systemNotify/_tipTextPrefab(Clone)/_tipText",
                "Player: text 'player tip' on GUI_ROOT/managers/systemmsgtip.ab(Clone)/_playerNotify/_tipTextPrefab(Clone)/_tipText");
            // Asking for ui/shop.ab, which is not shipped, must only log the loader's error. No
            // exception and no "ui: no window" line may appear anywhere.
            Assert.Contains("[Error] AssetBundleCacheManager: no file found for ui/shop.ab", output);
            Assert.DoesNotContain(output, l => l.StartsWith("[Exception]") || l.StartsWith("ui: no window"));
        }

        // One notice of each kind from a run's Lua (runs/notices.lua): each part of SystemMsgTip shows its text
        // through the prefab its listing gives it; the marquee waits until the system notices are over.
        [Fact]
        public void EachKindOfNoticeShowsItsTextThroughItsPart()
        {
            Boot.Player(PersistentPath, Boot.InstallRun);
            string runs = Path.Combine(Boot.RepositoryRoot(), "tests", "Game.Tests", "runs");
            Directory.CreateDirectory(Path.Combine(PersistentPath, "Lua"));
            File.WriteAllText(Path.Combine(PersistentPath, "Lua", "Main.lua"), File.ReadAllText(Path.Combine(Boot.RepositoryRoot(), "Assets", "StreamingAssets", "Lua", "Main.lua"))
                + File.ReadAllText(Path.Combine(runs, "ui.lua")) + File.ReadAllText(Path.Combine(runs, "notices.lua")));

            List<string> output = Boot.Player(PersistentPath, Boot.LoadingRun.Concat(new[] { "--frames", "600", "--screen" }).ToArray());

            // tip is the shared middle of each expected line: the closing quote of the text, then
            // the path under the instantiated systemmsgtip prefab.
            const string tip = "' on GUI_ROOT/managers/systemmsgtip.ab(Clone)/";
            foreach (string shown in new[] { "warning notice" + tip + "_playerWarnNotify/_tipTextPrefab(Clone)/_tipText", "seal notice" + tip + "_sealTip/msgText",
                "notice at a position" + tip + "_WarnTipXY/_tipTextPrefab(Clone)/_tipText", "blessing +5" + tip + "_AdvanceTipXY/_tipTextPrefab(Clone)/_txtMeshProList0",
                "exp +120" + tip + "BottomMsgTip/_playerAttrChange/TipPrefab(Clone)/TipLayout/TipItem(Clone)", "1500" + tip + "_FightTip/fight", "500" + tip + "_FightTip/Up" })
            {
                // Assert.Single demands each text line exactly once, so a notice drawn twice fails
                // as surely as one never drawn.
                Assert.Single(output, "Player: text '" + shown);
            }
            // Only these two are ordered: both must follow the Lua's "sent" line, and the lamp's
            // text must come after the merged system notice.
            StateTests.InOrder(output, "notices: one of each kind sent", "Player: text 'merged notice" + tip + "_systemNotify/_tipTextPrefab(Clone)/_tipText",
                "Player: text 'lamp notice  " + tip + "_horseRaceLamp/_MsgRoot/_MsgText(Clone)");
            Assert.DoesNotContain(output, l => l.StartsWith("[Exception]"));
        }

        // The UI actor preview from a run's Lua (runs/preview.lua): the stage shown, the actor of model 1 built on
        // its placeholder body through the game's Actor/ActorModelBuilder route and casting the fireball; the
        // window's 3D display stand builds its actor the same way (the body's bundle loads once for both).
        [Fact]
        public void ThePreviewAndTheDisplayStandBuildTheirActorsAndCast()
        {
            Boot.Player(PersistentPath, Boot.InstallRun);
            string runs = Path.Combine(Boot.RepositoryRoot(), "tests", "Game.Tests", "runs");
            Directory.CreateDirectory(Path.Combine(PersistentPath, "Lua"));
            File.WriteAllText(Path.Combine(PersistentPath, "Lua", "Main.lua"), File.ReadAllText(Path.Combine(Boot.RepositoryRoot(), "Assets", "StreamingAssets", "Lua", "Main.lua"))
                + File.ReadAllText(Path.Combine(runs, "ui.lua")) + File.ReadAllText(Path.Combine(runs, "preview.lua")));

            // No --screen here: the checks read Lua and bundle-load lines, not drawn texts.
            List<string> output = Boot.Player(PersistentPath, Boot.LoadingRun.Concat(new[] { "--frames", "500" }).ToArray());

            StateTests.InOrder(output, "ui: window started", "preview: model 1 asked to cast 1001", "preview: display stand asked to show model 1 and cast 1001",
                "AssetBundle actor_1.ab: assets/models/actor_1.prefab loaded as a prefab with ActorSystem.AttachmentBehavior",
                "AssetBundle fireball_cast.ab: assets/effects/fireball_cast.prefab loaded as a prefab with GameEffects.ParticleSystemLifeController{Lifetime=2;m_LineRendererAnimation=[0]}");
            // Any "[Error] LoadMainAsset" line fails the run, as an exception does, even when the
            // expected lines are all present.
            Assert.DoesNotContain(output, l => l.StartsWith("[Exception]") || l.StartsWith("[Error] LoadMainAsset"));
        }

        // The widgets window (ui/widgets.ab) from a run's Lua (runs/widgets.lua): each child kind set once through
        // VELNOZOWidgetBase's calls; icons by their sprite name through the shipped atlas (an unknown name is the
        // game's error), the emote's frames, texts and bars on the screen; a bad child index is a Lua error and the run goes on.
        [Fact]
        public void TheRunsLuaSetsEachWidgetKindOfTheShippedWindowAndIconsLoadFromTheAtlas()
        {
            Boot.Player(PersistentPath, Boot.InstallRun);
            Directory.CreateDirectory(Path.Combine(PersistentPath, "Lua"));
            File.WriteAllText(Path.Combine(PersistentPath, "Lua", "Main.lua"), File.ReadAllText(Path.Combine(Boot.RepositoryRoot(), "Assets", "StreamingAssets", "Lua", "Main.lua"))
                + File.ReadAllText(Path.Combine(Boot.RepositoryRoot(), "tests", "Game.Tests", "runs", "widgets.lua")));

            List<string> output = Boot.Player(PersistentPath, Boot.LoadingRun.Concat(new[] { "--frames", "300", "--screen" }).ToArray());

            // on is the path prefix of the widgets window under WindowUIContain. Each expected
            // entry is a drawn icon, text or bar followed by its child path.
            const string on = " on GUI_ROOT/WindowUIContain/ui/widgets.ab/";
            StateTests.InOrder(output, "widgets: slot panel found true", "widgets: slider at 30.0", "widgets: toggle on true", "widgets: list item 1", "widgets: list item 2",
                "widgets: child 42 set: false (Index was outside the bounds of the array.)", "widgets: all set");
            foreach (string shown in new[] { "icon quality_3" + on + "Slot/qualityIcon", "icon quality_5" + on + "Bag/content/slotItem(Clone)/qualityIcon", "text 'x5'" + on + "Slot/txtCount", "text '30'" + on + "Volume/_numText",
                "icon tab_selected" + on + "Tabs/RadioItemList1", "bar 60%" + on + "Exp/progressImage", "text '开'" + on + "Switch/_title", "icon icon_sword" + on + "Slot/icon",
                "icon icon_shield" + on + "StarSlot/icon", "icon icon_potion" + on + "Icon/IconImage", "icon emote_1_1" + on + "Emote/visualize", "icon line_off" + on + "PointMap/Context/Line(Clone)", "icon point_off" + on + "PointMap/Context/Point(Clone)",
                "text 'sword'" + on + "Bag/content/slotItem(Clone)/nameText", "icon icon_shield" + on + "Bag/content/slotItem(Clone)/icon" })
                Assert.Contains("Player: " + shown, output);
            // icon_axe is not in the atlas, so the game logs its own error. No line may mention
            // SpriteConfig.
            Assert.Contains("[Error] unable to load icon icon_axe", output);
            Assert.Contains(output, l => l.StartsWith("Action skill_fireball of HalfBodyImageObj: PlayEffectBase starts"));
            Assert.DoesNotContain(output, l => l.StartsWith("[Exception]") || l.Contains("SpriteConfig"));
        }

        // The HUD over a spawned creature in the shipped map (runs/hud.packets): its name and HP bar (a filled
        // image, shown at each tenth) from the boot prefab's HUD, the bar following its HP, and the combat text
        // that the run's Lua (runs/hud.lua) floats over it on each HP loss; the Player prints the screen.
        [Fact]
        public void TheHUDShowsASpawnedMonstersNameAndHPAndItsHPLossFloatsAsCombatText()
        {
            Boot.Player(PersistentPath, Boot.InstallRun);
            string runs = Path.Combine(Boot.RepositoryRoot(), "tests", "Game.Tests", "runs");
            Directory.CreateDirectory(Path.Combine(PersistentPath, "Lua"));
            File.WriteAllText(Path.Combine(PersistentPath, "Lua", "Main.lua"),
                File.ReadAllText(Path.Combine(Boot.RepositoryRoot(), "Assets", "StreamingAssets", "Lua", "Main.lua")) + File.ReadAllText(Path.Combine(runs, "hud.lua")));
            var served = new List<string>();
            int port;
            List<string> output;
            // The server replays runs/hud.packets. Its port is only known once it starts, so
            // AppConfig.json is written inside the using block, before the Player boots.
            using (var server = Boot.Server(served, out port, Path.Combine(runs, "hud.packets")))
            {
                File.WriteAllText(Path.Combine(PersistentPath, "AppConfig.json"), "\"server.port\": " + port + "\n");
                // The two --scene entries give the Player what the LoadScene and Map_1001 scenes
                // hold, in name=components form.
                output = Boot.Player(PersistentPath, Boot.LoadingRun.Concat(new[] { "--frames", "20000", "--screen",
                    "--scene", "LoadScene=LoadScene", "--scene", "Map_1001=SceneMap.MapResInfo{tag=MapResInfoNode}" }).ToArray());
                // The server is killed and awaited before the using block disposes of it.
                server.Kill();
                server.WaitForExit();
            }

            const string hud = "GUI_ROOT/managers/hudcanvas.ab(Clone)/HUDHeadOver(Clone)/";
            const string text = "Player: text '-40' on GUI_ROOT/managers/hudtextcanvas.ab(Clone)/DamageText(Clone)/HUDText";
            // HP drops from 100 to 60 to 20. Each 40-point loss floats "-40", and the bar after it
            // reads 60% and then 20%.
            StateTests.InOrder(output, "Lua: spawned wolf (GameLogic.Monster) at (5, 0, 4.5)", "Player: bar 100% on " + hud + "hpProgress/progressImage",
                "Player: text 'wolf' on " + hud + "NameText", "Lua: wolf attribute 8: 100 -> 60", text, "Player: bar 60% on " + hud + "hpProgress/progressImage",
                "Lua: wolf attribute 8: 60 -> 20", text, "Player: bar 20% on " + hud + "hpProgress/progressImage");
            Assert.DoesNotContain(output, l => l.StartsWith("[Exception]"));
        }

        // The input file's joystick, bound by the main window's script, reaches Lua's input table and moves
        // the main player in the shipped map: the server prints its move requests (1/1).
        [Fact]
        public void TheJoystickOfTheInputFileReachesLuaAndMovesThePlayer()
        {
            Boot.Player(PersistentPath, Boot.InstallRun);
            string runs = Path.Combine(Boot.RepositoryRoot(), "tests", "Game.Tests", "runs");
            Directory.CreateDirectory(Path.Combine(PersistentPath, "Lua"));
            File.WriteAllText(Path.Combine(PersistentPath, "Lua", "Main.lua"),
                File.ReadAllText(Path.Combine(Boot.RepositoryRoot(), "Assets", "StreamingAssets", "Lua", "Main.lua")) + File.ReadAllText(Path.Combine(runs, "ui.lua")));
            var served = new List<string>();
            int port;
            List<string> output;
            using (var server = Boot.Server(served, out port, Path.Combine(runs, "input.packets")))
            {
                File.WriteAllText(Path.Combine(PersistentPath, "AppConfig.json"), "\"server.port\": " + port + "\n");
                // --input feeds runs/input.txt to the Player. The expected joystick lines come
                // from it through the main window's script.
                output = Boot.Player(PersistentPath, Boot.LoadingRun.Concat(new[] { "--frames", "20000", "--input", Path.Combine(runs, "input.txt"),
                    "--scene", "LoadScene=LoadScene", "--scene", "Map_1001=SceneMap.MapResInfo{tag=MapResInfoNode}" }).ToArray());
                server.Kill();
                server.WaitForExit();
            }

            StateTests.InOrder(output, "ui: window started", "Lua: SCENE_LOAD_END\t1001\ttrue\t场景加载完成", "input: joystick start", "input: joystick\t0.0\t1.0", "input: joystick end");
            Assert.DoesNotContain(output, l => l.StartsWith("[Exception]"));
            // The server fills served while the Player runs, so it is read under its lock. The
            // line is the move request the server received.
            lock (served) Assert.Contains("client sent 1 1 (22 bytes)", served);
        }

        // The GUI root's on-screen log, turned on by the app config: a key pressed in the input file reaches
        // Lua through DeviceComponent, and the panel draws the log line in its OnGUI.
        [Fact]
        public void AKeyPressReachesLuaAndTheOnScreenLogDrawsIt()
        {
            Boot.Player(PersistentPath, Boot.InstallRun);
            // Both visibleLog keys are turned on in the app config so that the GUI root's
            // on-screen log shows the log lines.
            File.WriteAllText(Path.Combine(PersistentPath, "AppConfig.json"), "\"visibleLog.enable\": true\n\"visibleLog.log\": true\n");
            string input = Path.Combine(PersistentPath, "keys.txt");
            // F1 is pressed and released in consecutive input lines. The output must then hold
            // Lua's key line followed by the panel drawing that same text.
            File.WriteAllLines(input, new[] { "100 key F1 down", "101 key F1 up" });

            List<string> output = Boot.Player(PersistentPath, Boot.LoadingRun.Concat(new[] { "--frames", "120", "--screen", "--input", input }).ToArray());

            StateTests.InOrder(output, "LuaApplication.onKeyPressEvent\tF1", "Player: text 'LuaApplication.onKeyPressEvent\tF1' on the GUI");
        }

        // The engine calls OnGUI once a frame: the network graph draws its samples there and drops those
        // older than its time length (its coroutine adds two a sample time).
        [Fact]
        public void TheEngineCallsOnGUISoTheNetworkGraphDrawsAndDropsOldSamples()
        {
            var graph = new GameObject("graph").AddComponent<DebugNetworkGraph>();
            // GUI.color starts green, so the final check shows that the graph's drawing left it
            // yellow.
            GUI.color = Color.green;

            Engine.Run(30);
            int afterOneSecond = graph.Samples.Count;
            Engine.Run(8 * 30);

            // After 30 frames some samples must exist. After 240 more, every sample older than
            // TimeLength (with 0.1 tolerance) must be gone, while the count settles at four to six
            // times the first.
            Assert.InRange(afterOneSecond, 2, 100);
            Assert.True(graph.Samples.TrueForAll(sample => sample.timestamp + graph.TimeLength >= Time.unscaledTime - 0.1f));
            Assert.InRange(graph.Samples.Count, afterOneSecond * 4, afterOneSecond * 6);
            Assert.Equal(Color.yellow, GUI.color);
        }
    }
}
