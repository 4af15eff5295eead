/*
 * Tests the xLua layer in four groups: Lua components loaded through ComponentManager,
 * LuaBehaviour scripts and their environments, C# APIs called from Lua, and the WebSocket wrapper.
 * RunComponent registers a throwaway "probe" component whose Init gets an out list, so Lua can
 * hand values back. Lua numbers come back in that list as double or long. Behaviour builds a
 * LuaBehaviour from a prefab holding an inline script. The WebSocket tests run one shared script
 * against a local echo server, or against a closed port to reach the error callback. Static values
 * changed from Lua are put back at the end of the tests that change them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Threading.Tasks;
using FenviRenV2.Bahaviour;
using FenviRenV2.Engine;
using UnityEngine;
using Xunit;

namespace FenviRenV2.Tests
{
    /// <summary>The xLua layer: Lua components, the account and application APIs for Lua, the WebSocket client.</summary>
    public class LuaTests : Fresh
    {
        /// <summary>Runs script as the Init of a component, with out (a list it adds to) and the other sets.</summary>
        static List<object> RunComponent(string script, params (string key, object value)[] sets)
        {
            // The script becomes the body of Init, so it runs when the component loads, with the
            // sets visible as globals.
            Player.Commands.RegisterComponent("probe", "function Init()\n" + script + "\nend");
            var output = new List<object>();
            var values = new Dictionary<string, object> { { "out", output } };
            // The sets go in after out, so a set named out would replace the list.
            foreach (var (key, value) in sets) values[key] = value;
            ComponentManager.LoadComponent("probe", values);
            return output;
        }

        /// <summary>A LuaBehaviour made from a prefab holding the script inline, as a prefab instantiated by the program.</summary>
        static GameObject Behaviour(string script, params (string key, string value)[] sets)
        {
            var prefab = UnityHost.MakePrefab("FenviRenV2.Bahaviour.LuaBehaviour");
            var behaviour = prefab.GetComponent<LuaBehaviour>();
            // The inline TextAsset stands for the script file, and the behaviourSets are copied
            // onto the prefab. Instantiate then runs Awake on the copy, which is why callers can
            // read the result straight away.
            behaviour.scriptFile = new TextAsset(script) { name = "inline" };
            behaviour.behaviourSets = Array.ConvertAll(sets, s => new LuaBehaviour.BehaviourSets { key = s.key, value = s.value });
            return UnityEngine.Object.Instantiate(prefab);
        }

        [Fact]
        public void LuaBehaviourRunsTheScriptOfItsScene()
        {
            var loading = Player.BootScene.Build(persistent, "http://127.0.0.1:" + ClosedPort() + "/api/");
            UnityHost.Step();
            loading.InitScenec();
            Assert.True(UnityHost.RunUntil(() => MainScene._Instance != null && !loading.canvasLoading.activeSelf));
            BLL.updateSceneInfoList();
            // SetPaths points the asset and persistent paths under the test's folder, so
            // GetSceneAssetsPath resolves there.
            UnityHost.SetPaths(persistent + "/Assets", persistent);
            var dir = FenviRenV2.Engine.SceneManager.GetSceneAssetsPath() + "/rhs_dongtaishicharonghe/lua";
            Directory.CreateDirectory(dir);
            // Each lifecycle call appends a word to a PlayerPrefs string, and Update only counts
            // frames. OnDestroy therefore records how many Updates ran.
            File.WriteAllText(dir + "/demo.lua", @"
local P = CS.UnityEngine.PlayerPrefs
local function add(s) P.SetString('lua', P.GetString('lua', '') .. s) end
function Awake() add('awake ') end
function OnEnable() add('enable ') end
function Start() add('start ') end
function Update() frames = (frames or 0) + 1 end
function OnDestroy() add('destroy after ' .. frames) end");

            // scriptPath is relative to the scene's folder, here its lua subfolder.
            Player.Commands.LoadScene("rhs_dongtaishicharonghe", "FenviRenV2.Bahaviour.LuaBehaviour", "scriptPath=lua/demo.lua");
            UnityHost.Step();
            UnityHost.Step();
            // Two Steps gave two Updates, and loading the main scene destroys the behaviour, so
            // the string ends with "destroy after 2".
            FenviRenV2.Engine.SceneManager.LoadScene("mainscene");
            Assert.Equal("awake enable start destroy after 2", PlayerPrefs.GetString("lua"));

            // a script at the top of the scene's folder, its path without a '/'
            File.WriteAllText(dir + "/../top.lua", "function Awake() CS.UnityEngine.PlayerPrefs.SetString('top', 'awake') end");
            // Awake runs during LoadScene itself, so no Step is needed before reading the value.
            Player.Commands.LoadScene("rhs_dongtaishicharonghe", "FenviRenV2.Bahaviour.LuaBehaviour", "scriptPath=top.lua");
            Assert.Equal("awake", PlayerPrefs.GetString("top"));
        }

        [Theory]
        [InlineData("警告：密码错误", "jingao", "密码错误")]
        [InlineData("请稍候，提示：正在登录", "tishi", "正在登录")]
        [InlineData("确认：退出训练？", "queren", "退出训练？")]
        [InlineData("网络错误", "nil", "网络错误")]
        public void DebuggerTakesItsIconFromTheMessagePrefix(string message, string icon, string shown)
        {
            // tostring turns a missing icon into "nil". In each message, the prefix up to the
            // colon picks the icon and is removed from the text shown.
            Player.Commands.RegisterComponent("debugger", "function Init() self.gameObject.name = tostring(icon) .. '|' .. msg end");
            var dialog = ComponentManager.LoadComponent("debugger", new Dictionary<string, object> { { "msg", message } });
            Assert.Equal(icon + "|" + shown, dialog.gameObject.name);
        }

        [Fact]
        public void ComponentsAreShownReusedAndRemoved()
        {
            Player.Commands.RegisterComponent("debugger", "function Init() self.gameObject.name = msg end");
            Player.Commands.RegisterComponent("timer", "function Init() end");
            var first = ComponentManager.LoadComponent("debugger", new Dictionary<string, object> { { "msg", "a" } });
            first.gameObject.SetActive(false);
            // A hidden debugger is reused for the next load and shown again.
            Assert.Same(first, ComponentManager.LoadComponent("debugger", new Dictionary<string, object> { { "msg", "b" } }));
            Assert.True(first.gameObject.activeSelf);
            // RemoveComponent destroys it after a frame, and the next load builds a new one.
            ComponentManager.RemoveComponent("debugger");
            UnityHost.Step();
            Assert.True(first == null);
            Assert.NotSame(first, ComponentManager.LoadComponent("debugger", new Dictionary<string, object> { { "msg", "c" } }));

            Player.Commands.RegisterComponent("rank", "function Init() end");
            // Rank is not reused: each load gives a new instance.
            Assert.NotSame(ComponentManager.LoadComponent("rank"), ComponentManager.LoadComponent("rank"));

            ComponentManager.ShowTimer();
            var timer = ComponentManager.timerOBJ;
            // A second ShowTimer keeps the same object active, and HideTimer deactivates it.
            ComponentManager.ShowTimer();
            Assert.True(ComponentManager.timerOBJ.activeSelf);
            ComponentManager.HideTimer();
            Assert.False(timer.activeSelf);
        }

        [Fact]
        public void ReInitPushesNewSetsWithoutReloadingTheScript()
        {
            // loads counts runs of the script's top level, so "1b" shows the script ran once while
            // the second Init saw the new msg.
            Player.Commands.RegisterComponent("debugger", "loads = (loads or 0) + 1\nfunction Init() self.gameObject.name = loads .. msg end");
            ComponentManager.LoadComponent("debugger", new Dictionary<string, object> { { "msg", "a" } });
            var dialog = ComponentManager.LoadComponent("debugger", new Dictionary<string, object> { { "msg", "b" } });
            Assert.Equal("1b", dialog.gameObject.name);
        }

        [Fact]
        public void AccountApiFromLua()
        {
            Player.Commands.RegisterComponent("debugger", "function Init() self.gameObject.name = tostring(icon) .. '|' .. msg end");
            PlayerPrefs.SetString("account", "13800000000");
            PlayerPrefs.SetString("password", "secret1");
            var output = RunComponent(@"
local A = CS.FenviRenV2.Engine.AccountManager
A.BoxMsg()
out:Add(CS.UnityEngine.GameObject.Find('nil|提示') ~= nil)
A.BoxMsg('警告：账号已冻结')
out:Add(CS.UnityEngine.GameObject.Find('jingao|账号已冻结') ~= nil)
local account, password = A.GetLocalPassword()
out:Add(account .. '/' .. password)
out:Add(A.GetLockTimeRemain())
A.signErrorRemainCount = A.signErrorRemainCount - 1
out:Add(A.signErrorRemainCount)
out:Add(A.CheckMessageCode('1234'))");
            // The lock time comes back as a double of 0. The counter comes back as a long, 5 less
            // 1.
            Assert.Equal(new object[] { true, true, "13800000000/secret1", 0.0, 4L, false }, output);
            Assert.Equal(4, AccountManager.signErrorRemainCount);
            // signErrorRemainCount is static and keeps its value across tests, so it is put back
            // to 5.
            AccountManager.signErrorRemainCount = 5;
        }

        [Fact]
        public void ApplicationApiFromLua()
        {
            var output = RunComponent(@"
local M = CS.FenviRenV2.Engine.ApplicationManager
out:Add(M.GetSetting('Sound_BG'))
M.SetSetting('Sound_BG', '30')
out:Add(M.GetSetting('Sound_BG'))
out:Add(M.get_model())
M.paltform = 'android'
out:Add(M.get_model())
out:Add(M.GetRootPath() .. '/application.ver' == M.GetUpdateFilePath())");
            // paltform is static and is set back to windows so later tests see the default.
            ApplicationManager.paltform = "windows";
            // Sound_BG reads "100" until set. get_model gives 1 on windows and 2 on android. The
            // update file is application.ver under the root path.
            Assert.Equal(new object[] { "100", "30", 1L, 2L, true }, output);
            Assert.Contains("Sound_BG=30", File.ReadAllText(FenviRenV2.Engine.SceneManager.GetPersistentPath() + "/FenvirenSetting.txt"));
        }

        [Fact]
        public void SettingOneKeyFirstKeepsTheStoredOthers()
        {
            string file = FenviRenV2.Engine.SceneManager.GetPersistentPath() + "/FenvirenSetting.txt";
            // Changing one key rewrites the file with that line replaced in place, and the other
            // lines and their order are kept.
            File.WriteAllLines(file, new[] { "3DMode=x", "Sound_BG=50", "Sound_Sound=70" });
            ApplicationManager.SetSetting("Sound_BG", "30");
            Assert.Equal("70", ApplicationManager.GetSetting("Sound_Sound"));
            Assert.Equal(new[] { "3DMode=x", "Sound_BG=30", "Sound_Sound=70" }, File.ReadAllLines(file));
        }

        [Fact]
        public void WrapsRefuseArgumentsOfTheWrongType()
        {
            // pcall returns false and the error message, and select(2, ...) keeps only the
            // message. A number, and two strings, are both refused by the generated wrapper.
            var output = RunComponent(@"
out:Add(select(2, pcall(CS.FenviRenV2.Engine.AccountManager.BoxMsg, 1)))
out:Add(select(2, pcall(CS.FenviRenV2.Engine.AccountManager.BoxMsg, 'a', 'b')))");
            Assert.All(output, e => Assert.Contains("invalid arguments to FenviRenV2.Engine.AccountManager.BoxMsg!", (string)e));
        }

        [Fact]
        public void ScriptGlobalsStayInTheirOwnEnvironment()
        {
            // count lives in each script's own environment, so _G.count stays nil. The second
            // instance counts from 1 again.
            const string script = "count = (count or 0) + 1\nfunction Awake() self.gameObject.name = count .. tostring(_G.count) end";
            Assert.Equal("1nil", Behaviour(script).name);
            Assert.Equal("1nil", Behaviour(script).name);
        }

        [Fact]
        public void BehaviourSetsAreSeenInAwakeNotAtTheTopOfTheScript()
        {
            // At the top of the chunk level is still nil. By Awake the set has been pushed.
            var go = Behaviour("top = tostring(level)\nfunction Awake() self.gameObject.name = top .. '/' .. level end", ("level", "3"));
            Assert.Equal("nil/3", go.name);
        }

        /// <summary>A WebSocket server on a free loopback port that echoes what it gets, then closes when asked.</summary>
        static HttpListener EchoServer(out string url)
        {
            var listener = new HttpListener();
            // The free port from ClosedPort is the one this listener takes, and the Lua client is
            // pointed at it.
            int port = ClosedPort();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            url = "ws://127.0.0.1:" + port + "/";
            Task.Run(async () =>
            {
                // Only one connection is accepted. Each received message is sent back with the
                // same type.
                var ws = (await (await listener.GetContextAsync()).AcceptWebSocketAsync(null)).WebSocket;
                var buffer = new byte[1024];
                while (true)
                {
                    var r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), default);
                    if (r.MessageType == WebSocketMessageType.Close)
                    {
                        // A close from the client is answered with NormalClosure (code 1000) and
                        // the reason "bye", and then the task ends.
                        await ws.CloseAsync(WebSocketCloseStatus.NormalClosure, "bye", default);
                        return;
                    }
                    await ws.SendAsync(new ArraySegment<byte>(buffer, 0, r.Count), r.MessageType, true, default);
                }
            });
            return listener;
        }

        /// <summary>
        /// Opening sends "hello", the echoed reply closes the socket, and the close callback
        /// reports the code and reason. That gives exactly three entries in this order.
        /// </summary>
        const string SocketScript = @"
local W = CS.WebSockeIns
ws = W.CreateWebSocket(url)
W.WebSocketOnOpenDelegate(ws, function(s) out:Add('open'); s:Send('hello') end)
W.WebSocketOnMessageDelegate(ws, function(s, m) out:Add('message ' .. m); s:Close() end)
W.WebSocketOnCloseDelegate(ws, function(s, code, m) out:Add('closed ' .. code .. ' ' .. m) end)
W.WebSocketOnErrorDelegate(ws, function(s, e) out:Add('error ' .. e) end)
ws:Open()";

        [Fact]
        public void WebSocketTalksThroughItsLuaCallbacks()
        {
            // Disposing the listener at the end of the using block stops the server.
            using (EchoServer(out var url))
            {
                var output = RunComponent(SocketScript, ("url", url));
                Assert.True(UnityHost.RunUntil(() => output.Count == 3, 5));
                Assert.Equal(new object[] { "open", "message hello", "closed 1000 bye" }, output);
            }
        }

        [Fact]
        public void WebSocketErrorReachesTheLuaErrorCallback()
        {
            // Nothing listens on this port, so only the error callback runs and the output holds
            // one entry.
            var output = RunComponent(SocketScript, ("url", "ws://127.0.0.1:" + ClosedPort() + "/"));
            Assert.True(UnityHost.RunUntil(() => output.Count == 1, 5));
            Assert.StartsWith("error ", (string)output[0]);
        }
    }
}
