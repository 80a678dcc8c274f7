/*
 * Exercises the bridge between C# and the game's Lua: wraps bound by LuaBinder, Lua table methods
 * called through LuaFunctionTable, C# errors surfacing in Lua, delegates made of Lua functions,
 * and LuaManager's singleton, quit and script search order. Four tests use the per-test state
 * field, which Dispose releases before the base teardown. The LuaManager tests point the static
 * LuaConst.luaDir at the shipped scripts and restore it in finally.
 */
using System;
using System.IO;
using LuaInterface;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class LuaTests : EngineTest
    {
        /// <summary>
        /// xUnit builds a new test object for each test, so each test gets a fresh LuaState with no
        /// globals left over from another.
        /// </summary>
        readonly LuaState state = new LuaState();

        public override void Dispose()
        {
            state.Dispose();
            base.Dispose();
        }

        [Fact]
        public void LuaCallsARegisteredWrapAndItsFunctionBecomesACSharpDelegate()
        {
            LuaBinder.Bind(state);
            // The second function passed is the key callback: a key raised from C# lands in the
            // Lua global lastKey, and Lua can read the stored callback back through the wrap.
            state.DoString("Helpers.DeviceHelper.SetCallbacks(function(e, a) lastEvent = e .. ':' .. a end, function(key) lastKey = key end)");

            Helpers.DeviceHelper.OnKeyPressEvent("F1");

            Assert.Equal("F1", state["lastKey"]);
            Assert.True(state.DoString<bool>("return Helpers.DeviceHelper.onKeyPressEvent ~= nil"));
        }

        [Fact]
        public void CSharpCallsATableFunctionThroughLuaFunctionTable()
        {
            // Mul multiplies by self.scale, so CallIntRet(0, 2, 7) gives 2 × 7 × 3 = 42 only if
            // the table is passed as self.
            state.DoString("LuaApplication = { scale = 3 } function LuaApplication:Mul(a, b) return a * b * self.scale end");
            var table = new Lua.LuaFunctionTable(state.GetTable("LuaApplication"), 1);
            table.SetMethod(0, "Mul");

            Assert.Equal(42, table.CallIntRet(0, 2, 7));
            table.Dispose();
        }
        [Fact]
        public void ACSharpExceptionInAWrapReachesLuaAsAnError()
        {
            LuaBinder.Bind(state);

            // ExecCmd given one string raises a C# error inside the wrap; uncaught, DoString turns
            // it into a LuaException whose message names the arguments, while pcall inside Lua
            // catches the error from another bad call and returns false.
            var e = Assert.Throws<LuaException>(() => state.DoString("Helpers.DeviceHelper.ExecCmd('only one')"));
            Assert.Contains("arguments", e.Message);
            Assert.Equal("caught", state.DoString<string>("local ok = pcall(Helpers.DeviceHelper.ExecCmd, 1) return ok and 'no' or 'caught'"));
        }
        [Fact]
        public void LuaManagerRunsTheMainScriptAndCSharpCallsLuaApplication()
        {
            string luaDir = LuaConst.luaDir;
            LuaConst.luaDir = Path.Combine(RepositoryRoot(), "Assets", "StreamingAssets", "Lua");
            try
            {
                Lua.LuaManager manager = Lua.LuaManager.Create(new GameObject("Managers").transform, false);
                Assert.Same(manager, Lua.LuaManager.Singleton);
                // A second Create, even with no parent, returns the existing singleton rather than
                // building another.
                Assert.Same(manager, Lua.LuaManager.Create(null, false));
                var reference = new Reference();
                manager.AddLuaReference(reference);
                // There is one slot per LuaAppEvent value, each bound to the Lua method named
                // after the enum member, so an event's number is its slot index.
                var app = new Lua.LuaFunctionTable(reference.State.GetTable("LuaApplication"), (int)GameState.LuaAppEvent.Max);
                for (int i = 0; i < (int)GameState.LuaAppEvent.Max; i++)
                {
                    app.SetMethod(i, ((GameState.LuaAppEvent)i).ToString());
                }

                Assert.True(app.Call((int)GameState.LuaAppEvent.onAppStart));
                Assert.True(reference.State.DoString<bool>("return LuaApplication.started"));

                // Quitting detaches the added reference, which Reference shows by dropping its
                // state, and clears the singleton so a later Create builds a new one.
                manager.DOApplicationQuit();
                Assert.Null(reference.State);
                Assert.Null(Lua.LuaManager.Singleton);
            }
            finally
            {
                LuaConst.luaDir = luaDir;
            }
        }

        [Fact]
        public void TheWritableFoldersScriptsComeBeforeThePackagedOnes()
        {
            string luaDir = LuaConst.luaDir;
            LuaConst.luaDir = Path.Combine(RepositoryRoot(), "Assets", "StreamingAssets", "Lua");
            Directory.CreateDirectory(Path.Combine(PersistentPath, "Lua"));
            File.WriteAllText(Path.Combine(PersistentPath, "Lua", "Main.lua"), "function Main() mainFrom = 'writable' end");
            try
            {
                // The writable Main.lua defines only Main, so LuaApplication being nil shows that
                // the packaged main script, which defines it in the test above, was not loaded as
                // well.
                Lua.LuaManager.Create(null, false);

                Assert.Equal("writable", Lua.LuaManager.GetMainState().DoString<string>("return mainFrom"));
                Assert.True(Lua.LuaManager.GetMainState().DoString<bool>("return LuaApplication == nil"));
            }
            finally
            {
                LuaConst.luaDir = luaDir;
            }
        }

        class Reference : Lua.ILuaReference
        {
            public LuaState State;

            public void AttachLuaReference(LuaState state)
            {
                State = state;
            }

            public void DestroyLuaReference()
            {
                State = null;
            }
        }

        /// <summary>
        /// Climbs from the build output to the folder holding Game.sln; TrimEnd drops a trailing
        /// separator, without which GetDirectoryName would return the same folder.
        /// </summary>
        static string RepositoryRoot()
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Game.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            return root;
        }

        // MainEntry adds DeviceComponent, which hands a device event (as the platform SDK raises one) to Lua.
        [Fact]
        public void DeviceEventsReachLuaApplication()
        {
            var log = new System.Collections.Generic.List<string>();
            Application.LogCallback onLog = (condition, stack, type) => log.Add(condition);
            Application.logMessageReceived += onLog;
            try
            {
                Game.Tests.Boot.Run(60);
                Helpers.DeviceHelper.OnDeviceEvent("onNetworkChange", "{\"type\":\"wifi\"}");
                Engine.Step();
                Assert.True(log.Contains("LuaApplication.onDeviceEvent\tonNetworkChange\t{\"type\":\"wifi\"}"), string.Join("\n", log));
            }
            finally
            {
                Application.logMessageReceived -= onLog;
                Game.Tests.Boot.Clear();
            }
        }

        [Fact]
        public void DelegateFactoryMakesADelegateOfALuaFunction()
        {
            DelegateFactory.Init();
            state.DoString("function Compare(a, b) return b - a end");
            // Compare returns b - a, so the delegate sorts descending: { 1, 3, 2 } becomes { 3, 2,
            // 1 }. The target's type name shows the delegate comes from the factory's class for
            // that delegate type.
            var compare = (Comparison<int>)DelegateFactory.CreateDelegate(typeof(Comparison<int>), state.GetFunction("Compare"));

            Assert.Equal("System_Comparison_int_Event", compare.Target.GetType().Name);
            var list = new System.Collections.Generic.List<int> { 1, 3, 2 };
            list.Sort(compare);
            Assert.Equal(new[] { 3, 2, 1 }, list);
        }
    }
}
