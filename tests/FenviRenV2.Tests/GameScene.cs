using System;
using System.Linq;
using FenviRenV2.Engine;
using Newtonsoft.Json.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace FenviRenV2.Tests
{
    /// <summary>
    /// Shared helper for the game tests: signs in against the server replacement with a last check
    /// posted (the check the game's settings come from), starts a game at its scene through the Player's
    /// own `scene` command (Commands.LoadScene with GameScenes), and plays it through the input the game
    /// reads, in game time (frames of 1/60 s).
    /// </summary>
    public abstract class GameScene : WithServer
    {
        /// <summary>The last check posted before the game (its scene, result and details): by default a
        /// simultaneous-vision check with a suppressed eye and its contrast.</summary>
        protected string checkScene = "simultaneousvisioncheck", checkResult = "右眼被抑制", checkDetails = "对比度:0.5";

        /// <summary>The game records that the server received (gameRecord2023), in order.</summary>
        protected JObject[] records => backend.Data["gameRecords"]?.Children<JObject>().ToArray() ?? new JObject[0];

        protected GameScene()
        {
            TreatManager.LastGameScore = 0;
        }

        /// <summary>Signed in with the last check posted, then starts the game scene whose root carries T; T as the scene holds it.</summary>
        protected T Play<T>(string scene) where T : Component
        {
            var main = SignedIn();
            Check(main, checkScene, checkResult, checkDetails);
            Commands.LoadScene(scene, typeof(T).FullName);
            UnityHost.Step();
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        /// <summary>Game over opens the bar's panel; its replay posts the finished round's record under the game's name.</summary>
        protected void ReplayPosts(string gameName, int score)
        {
            Assert.True(Bar.GameOverPanel.activeSelf);
            Bar.ReplayGame();
            var record = Assert.Single(records);
            Assert.Equal(gameName, (string)record["gameName"]);
            Assert.Equal(score.ToString(), (string)record["score"]);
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
    }
}
