using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using FenviRenV2.Engine;
using Player;
using UnityEngine;
using Xunit;

namespace FenviRenV2.Tests
{
    /// <summary>
    /// Shared helper for the game tests: boots the program to its main menu, points it at a record
    /// server in the test (the last check it answers, the game records it receives), starts a game at
    /// its scene through the Player's own `scene` command (Commands.LoadScene with GameScenes), and plays
    /// it through the input the game reads, in game time (frames of 1/60 s).
    /// </summary>
    public abstract class GameScene : Fresh
    {
        /// <summary>The last simultaneous-vision check the server answers: suppressed eye and contrast.</summary>
        protected string checkResult = "右眼被抑制", checkDetails = "对比度:0.5";
        /// <summary>The bodies posted to gameRecord2023, in order.</summary>
        protected readonly List<Hashtable> records = new List<Hashtable>();
        readonly HttpListener server = new HttpListener();

        protected GameScene()
        {
            GameParam.data = null;
            GameParam.sameTimeVal = 0.1f;
            TreatManager.LastGameScore = 0;
        }

        /// <summary>Boots to the main menu, then starts the game scene whose root carries T; T as the scene holds it.</summary>
        protected T Play<T>(string scene) where T : Component
        {
            var loading = BootScene.Build(persistent, "http://127.0.0.1:" + ClosedPort() + "/api/");
            UnityHost.Step();
            loading.InitScenec();
            Assert.True(UnityHost.RunUntil(() => MainScene._Instance != null && !loading.canvasLoading.activeSelf));
            Setting.CurrentServerURL = Serve();
            Commands.LoadScene(scene, typeof(T).FullName);
            UnityHost.Step();
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        string Serve()
        {
            string url = "http://127.0.0.1:" + ClosedPort() + "/api/";
            server.Prefixes.Add(url);
            server.Start();
            Task.Run(async () =>
            {
                while (server.IsListening)
                {
                    var context = await server.GetContextAsync();
                    string path = context.Request.Url.AbsolutePath, reply = "{\"code\":10000,\"msg\":\"ok\"}";
                    if (path.EndsWith("/checkRecordByUser"))
                        reply = "{\"code\":10000,\"msg\":\"ok\",\"content\":{\"loginTime\":\"2026-01-01 10:00:00\",\"logoutTime\":\"2026-01-01 10:05:00\",\"type\":\"0\","
                            + "\"checkResult\":\"" + checkResult + "\",\"details\":\"" + checkDetails + "\",\"checkMode\":\"红蓝眼镜（右蓝）\"}}";
                    else if (path.EndsWith("/gameRecord2023"))
                        lock (records) records.Add(JSON.jsonDecode(new StreamReader(context.Request.InputStream).ReadToEnd()) as Hashtable);
                    else
                        context.Response.StatusCode = 404;
                    var bytes = Encoding.UTF8.GetBytes(reply);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
            return url;
        }

        /// <summary>Runs frames until the condition holds or the game time runs out; whether it held.</summary>
        protected static bool Run(Func<bool> until, float seconds)
        {
            for (int i = 0; i < seconds * 60; i++)
            {
                if (until()) return true;
                UnityHost.Step();
            }
            return until();
        }

        protected static void Frames(float seconds) => Run(() => false, seconds);

        /// <summary>Presses and releases a key (or mouse button), a frame each.</summary>
        protected static void Press(KeyCode key)
        {
            UnityHost.KeyDown(key);
            UnityHost.Step();
            UnityHost.KeyUp(key);
            UnityHost.Step();
        }

        /// <summary>Moves the mouse over a point of the world, as the main camera shows it, and clicks.</summary>
        protected static void Click(Vector3 world)
        {
            var screen = Camera.main.WorldToScreenPoint(world);
            UnityHost.MouseMove(screen.x, screen.y);
            Press(KeyCode.Mouse0);
        }

        /// <summary>The in-game bar that the game loaded.</summary>
        protected static UIFrameEventAction Bar => GameObject.Find("UIFrame").GetComponent<UIFrameEventAction>();

        protected static string Score => Bar.ScoreText.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text;

        public override void Dispose()
        {
            server.Close();
            base.Dispose();
        }
    }
}
