/*
 * Runs each eye check the way a user would. Boot starts the deep-link check edition with no server
 * reachable, so the built-in scene list is used, and then starts a local HttpListener that records
 * each request's path and body and answers code 10000. Scene opens one check through the Player
 * command line and returns its component. Key and mouse commands feed input, and UnityHost.Step
 * advances frames. Leave waits until the result screen closes the scene and something has been
 * posted, and Posted picks a check's single post by its checkName.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using FenviRenV2.Bahaviour;
using FenviRenV2.Engine;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FenviRenV2.Tests
{
    /// <summary>The eye checks, each from its scene (the Player's scene helper) to its saved result.</summary>
    public class CheckTests : Fresh
    {
        /// <summary>
        /// Ordered by the shown shape's rotation in quarter turns. For rotation n, Arrows[n] is the
        /// right answer and Arrows[(n + 1) % 4] a wrong one, as the fusion and stereopsis tests use
        /// it.
        /// </summary>
        static readonly KeyCode[] Arrows = { KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.RightArrow };
        /// <summary>
        /// Filled from the listener's pool thread and read from the test thread, so every access
        /// locks it.
        /// </summary>
        readonly List<string> posts = new List<string>();
        HttpListener server;

        public CheckTests()
        {
            // Static check state outlives a test. Clearing it keeps an unfinished chain or an
            // earlier result from reaching the next test, and BV-1 is the model the tests start
            // from.
            AllCheck._ins = null;
            AllCheck.enableAllCheck = false;
            TreatManager.lastCheckResult = TreatManager.lastCheckDetails = TreatManager.lastGaborCheckResult = null;
            TreatManager.IsCheck = false;
            Loading.name_version = "BV-1";
        }

        public override void Dispose()
        {
            // The calculation-only tests never call Boot, so server can still be null here.
            server?.Close();
            base.Dispose();
        }

        /// <summary>Boots the deep-link check edition with the server down (the built-in scene list), then
        /// points the program at a server that records what is posted.</summary>
        void Boot()
        {
            var loading = BootScene.Build(persistent, "http://127.0.0.1:" + ClosedPort() + "/api/");
            // The Check deep link with user admin1 selects the check edition. admin1 later appears
            // as the userId in the posts.
            loading.ResolveArgs(new[] { "jalnotia://Check?token=t&user=admin1" });
            UnityHost.Step();
            loading.InitScenec();
            // Waits until the scene list holds allCheck, which shows that the built-in list was
            // loaded.
            Assert.True(UnityHost.RunUntil(() => MainScene._Instance != null && SceneManager.sceneInfos.ContainsKey("allCheck")));
            server = new HttpListener();
            // The address changes only after boot, so boot itself finds no server while the checks
            // post to this listener.
            Setting.CurrentServerURL = "http://127.0.0.1:" + ClosedPort() + "/api/";
            server.Prefixes.Add(Setting.CurrentServerURL);
            server.Start();
            Task.Run(async () =>
            {
                while (server.IsListening)
                {
                    var context = await server.GetContextAsync();
                    using (var reader = new StreamReader(context.Request.InputStream))
                    {
                        var body = reader.ReadToEnd();
                        lock (posts) posts.Add(context.Request.Url.AbsolutePath + " " + body);
                    }
                    var bytes = Encoding.UTF8.GetBytes("{\"code\":10000,\"msg\":\"ok\"}");
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
        }

        T Scene<T>(string name) where T : Component
        {
            // The scene command gets the scene name and the component's type name. The component
            // is then taken from the scene the command made current.
            Commands.Run("scene " + name + " " + typeof(T).Name, TextWriter.Null);
            return SceneManager.game_curr.GetComponent<T>();
        }

        static void Key(KeyCode key) => Commands.Run("key " + key, TextWriter.Null);

        /// <summary>Runs the result screen's countdown until the scene has gone.</summary>
        void Leave() => Assert.True(UnityHost.RunUntil(() => SceneManager.game_curr == null && posts.Count > 0));

        /// <summary>
        /// Single throws when a check posted zero times or more than once, so every use also
        /// asserts exactly one post.
        /// </summary>
        string Posted(string check) { lock (posts) return posts.Single(p => p.Contains("\"checkName\":\"" + check + "\"")); }

        [Fact]
        public void AllChecksRunInARowAndPostEachResult()
        {
            Boot();
            var tile = UnityHost.AddRoot<GameUnit>();
            tile.scenceName = "allCheck";
            Commands.Run("click GameUnit/btnStar", TextWriter.Null);
            Assert.Equal("visualchack", SceneManager.currentSceneInfo.sceneName);
            AllCheck._ins.SceneFinish();   // the acuity and CSF pages end through their prefab's script
            Assert.Equal("CSFcheck", SceneManager.currentSceneInfo.sceneName);
            AllCheck._ins.SceneFinish();
            UnityHost.Step();
            // State1_4Click gives the simultaneous-vision answer that is later posted as 正常. The
            // switch to eye position happens over frames, so RunUntil waits for it.
            SceneManager.game_curr.GetComponent<Simutaneousvisioncheck>().State1_4Click();
            Assert.True(UnityHost.RunUntil(() => SceneManager.currentSceneInfo.sceneName == "eyepositioncheck"));
            UnityHost.Step();
            var eyes = SceneManager.game_curr.GetComponent<Simutaneousvisioncheck>();
            eyes.OnDialogChangeClick();
            eyes.OnSureClick();
            Assert.True(UnityHost.RunUntil(() => SceneManager.currentSceneInfo.sceneName == "fusioncheck"));
            UnityHost.Step();
            var fusion = SceneManager.game_curr.GetComponent<FusionCheck>();
            // Each OnChangeTypeClick followed by OnBarSkipClick skips one of the two fusion
            // measures. This leaves distances of 4 and 4 and angles of 0.00°, as the post shows.
            fusion.OnCloseExplanlClick(); fusion.OnChangeTypeClick(); fusion.OnBarSkipClick();
            fusion.OnChangeTypeClick(); fusion.OnBarSkipClick();
            Assert.True(UnityHost.RunUntil(() => SceneManager.currentSceneInfo.sceneName == "stereopsischeck"));
            UnityHost.Step();
            var stereo = SceneManager.game_curr.GetComponent<StereopsisCheck>();
            stereo.OnCloseExplanlClick(); stereo.OnBarSkipClick();
            // Six posts means one for each check in the chain: acuity, contrast, simultaneous
            // vision, eye position, fusion and stereopsis.
            Assert.True(UnityHost.RunUntil(() => SceneManager.game_curr == null && posts.Count == 6));

            Assert.False(AllCheck.enableAllCheck);
            Assert.True(SceneManager.mainscene_root.activeSelf);
            Assert.All(posts, p => Assert.StartsWith("/api/checkRecordAdmin ", p));
            Assert.Contains("\"checkResult\":\"正常\"", Posted("simultaneousvisioncheck"));
            Assert.Contains("\"userId\":\"admin1\"", Posted("fusioncheck"));
            Assert.Contains("集合距离:4;散开距离:4;集合度:0.00°;散开度:0.00°", Posted("fusioncheck"));
            Assert.Contains("\"details\":\"视差:0;视差:0\"", Posted("stereopsischeck"));
        }

        [Fact]
        public void AcuityChartSizesTheLettersForTheDistanceAndShowsThemOnTheHiddenMonitor()
        {
            Boot();
            var check = Scene<VisualCheck>("visualchack");
            // In this test, five DebuggerClick calls open the debugger panel. Its txt_mm text is
            // read after one step.
            for (int i = 0; i < 5; i++) Commands.Run("call visualchack/main VisualCheck.DebuggerClick", TextWriter.Null);
            UnityHost.Step();
            Assert.Equal("[大小] = 11.632[毫米]  (E / 视力值 * 检测距离)", check.debuggerPanel.txt_mm.text);
            while (!check.IsDone()) check.Next();
            Assert.Equal("5.1", check.eyeValue.value1);
            Assert.Equal(0.4847, check.eyeValue.w_mm, 3);
            check.distance = -1;
            check.RefreshList();
            Assert.Equal(0.2648, check.eyeValue.w_mm, 3);
        }

        [Fact]
        public void ContrastCheckRecordsEachChoiceWithItsFrequencyForTheActiveEye()
        {
            Boot();
            var check = Scene<GaborCheck>("CSFcheck");
            // Zero resets the pages, after which the first Gabor patch has Lambda 0.396.
            check.Zero();
            Assert.Equal(0.396, check.gaborValues[0].Lambda, 3);
            // On each page the choice equals the page number. The right eye records six
            // frequencies, 0.5 to 16, with E values 10 to 60, which fits 10 × (choice + 1); the
            // left eye's choice 8 gives 90 by the same rule.
            while (!check.isEnd) { check.SelectValue(check.page); check.NextPage(); }
            check.SwitchToLeftEye();
            check.SelectValue(8);
            Assert.Equal(new float[] { 0.5f, 1, 2, 4, 8, 16 }, check.rightEyeCPDValues);
            Assert.Equal(new float[] { 10, 20, 30, 40, 50, 60 }, check.rightEyeEVals);
            Assert.Equal(new float[] { 90 }, check.leftEyeEVals);
        }

        [Fact]
        public void SimultaneousVisionMeasuresTheContrastAtWhichTheSuppressedEyeSees()
        {
            Boot();
            var check = Scene<Simutaneousvisioncheck>("simultaneousvisioncheck");
            check.State1_2Click();   // "two balls": the right eye is suppressed
            for (int hit = 0; hit < 2; hit++)
            {
                Collider2D mole = null;
                // Waits until a mole, the only BoxCollider2D here, exists, then clicks its world
                // position. Two hits are made this way.
                Assert.True(UnityHost.RunUntil(() => (mole = UnityEngine.Object.FindObjectOfType<BoxCollider2D>()) != null));
                Commands.Run($"mouse {mole.transform.position.x} {mole.transform.position.y} 0", TextWriter.Null);
                UnityHost.Step();
            }
            for (int i = 0; i < 20; i++) UnityHost.Step();
            // After 20 idle frames, a click at 10,10 hits no mole and ends the run. The contrast
            // reached by then is 0.4, shown as 40%.
            Commands.Run("mouse 10 10 0", TextWriter.Null);
            Assert.Equal("右眼被抑制", TreatManager.lastCheckResult);
            Assert.Equal("对比度:0.4", TreatManager.lastCheckDetails);
            Assert.Equal("右眼被抑制,左眼对比度40%可脱抑制", check.txtFinish.text);
            Leave();
            Assert.Contains("\"details\":\"对比度:0.4\"", Posted("simultaneousvisioncheck"));
        }

        [Fact]
        public void AMoleRunEndedByIdlingCanBePlayedAgain()
        {
            Boot();
            var check = Scene<Simutaneousvisioncheck>("simultaneousvisioncheck");
            check.State1_2Click();
            for (int i = 0; i < 20 * 60 + 2; i++) UnityHost.Step();   // 20 s without a hit end the run
            // 3 is the state an ended run reaches. After Back and a new start, 60 frames bring it
            // to 2, the state a running game reaches.
            Assert.Equal(3, check.state);
            check.OnBackClick();
            check.State1_2Click();
            for (int i = 0; i < 60; i++) UnityHost.Step();
            Assert.Equal(2, check.state);
        }

        [Fact]
        public void AMoleRunRestartedWithinTheSpawnWaitHasOneSpawner()
        {
            Boot();
            var check = Scene<Simutaneousvisioncheck>("simultaneousvisioncheck");
            check.State1_2Click();
            UnityHost.Step();
            Commands.Run("mouse 10 10 0", TextWriter.Null);   // a miss ends the run
            UnityHost.Step();
            Assert.Equal(3, check.state);
            check.OnBackClick();
            check.State1_2Click();
            for (int i = 0; i < 5 * 60 + 30; i++) UnityHost.Step();   // past the first run's wait
            // A spawner still left from the first run would have added a second mole by this
            // frame.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<BoxCollider2D>());
        }

        [Fact]
        public void AtTheFarScreenAnUpwardOffsetWeighsAsMuchAsASidewaysOne()
        {
            Boot();
            Loading.name_version = "BV-2A";
            var check = Scene<Simutaneousvisioncheck>("eyepositioncheck");
            check.OnDialogChangeClick();
            check.OnCrossPoinerDown();
            Commands.Run("mouse 1214 794", TextWriter.Null);   // 254 units right of and above the circle
            check.OnCrossPointerUp();
            check.dropdown.value = 4;   // 远像屏
            check.OnDropdownChange();
            check.OnSureClick();
            // The regex requires the Exo and Hyper values to be the same text. At this screen,
            // equal sideways and upward offsets of 254 units must give the same prism value.
            Assert.Matches(@"^Exo (\S+)△,Hyper \1△$", TreatManager.lastGaborCheckResult);
            Leave();
        }

        [Fact]
        public void EyePositionTurnsTheCrossOffsetIntoPrismDioptresAtTheChosenDistance()
        {
            Boot();
            var check = Scene<Simutaneousvisioncheck>("eyepositioncheck");
            check.OnDialogChangeClick();
            check.OnCrossPoinerDown();
            Commands.Run("mouse 1214 540", TextWriter.Null);   // 254 units right of the circle
            check.OnCrossPointerUp();
            check.dropdown.value = 0;   // 60 cm
            check.OnDropdownChange();
            check.OnSureClick();
            // At 60 cm, a sideways offset of 254 units gives 11.18 prism dioptres of Exo and no
            // vertical deviation. Dropdown index 0 is stored as CheckDistance.
            Assert.Equal("Exo 11.18△,Hypo 0.00△", TreatManager.lastGaborCheckResult);
            Assert.Equal("0", Edata.GetData("CheckDistance", ""));
            Leave();
        }

        [Fact]
        public void FusionCheckKeepsTheLastRightStepOfDivergenceThenConvergence()
        {
            Boot();
            var check = Scene<FusionCheck>("fusioncheck");
            check.OnCloseExplanlClick();
            check.OnChangeTypeClick();
            foreach (var right in new[] { true, true, false })
            {
                int shown = (int)check.ImgMain.material.GetFloat("_Angle");
                Key(Arrows[(shown + (right ? 0 : 1)) % 4]);
            }
            // Two right answers and then a wrong one end the first fusion measure at state 4.
            Assert.Equal(4, check.state);
            check.OnChangeTypeClick();
            foreach (var right in new[] { true, false })
                Key(Arrows[((int)check.ImgMain.material.GetFloat("_Angle") + (right ? 0 : 1)) % 4]);
            // The distances and angles here come from the last right step of each measure:
            // divergence from the first pass and convergence from the second.
            Assert.Equal("集合距离:4.8;散开距离:5.76;集合度:0.97°;散开度:1.04°", TreatManager.lastCheckDetails);
            Leave();
            Assert.Contains("散开度:1.04°", Posted("fusioncheck"));
        }

        [Fact]
        public void StereopsisCheckShrinksTheDisparityOnEachRightArrow()
        {
            Boot();
            var check = Scene<StereopsisCheck>("stereopsischeck");
            check.OnCloseExplanlClick();
            foreach (var right in new[] { true, true, false })
            {
                // The shown rotation comes from the second random image's z angle in quarter
                // turns, rounded, so 270° gives 3.
                int shown = Mathf.RoundToInt(check.randomPoint.randomImages[1].rectTransformR.localEulerAngles.z / 90) % 4;
                Key(Arrows[(shown + (right ? 0 : 1)) % 4]);
            }
            Assert.Equal("正常", TreatManager.lastCheckResult);
            Assert.Equal("视差:20.64;视差:3431.30″", TreatManager.lastCheckDetails);
            Leave();
        }

        [Fact]
        public void ACheckLeftHalfWayReturnsToTheLobbyWithoutAResult()
        {
            Boot();
            var check = Scene<FusionCheck>("fusioncheck");
            check.OnCloseExplanlClick();
            check.OnChangeTypeClick();
            Key(Arrows[(int)check.ImgMain.material.GetFloat("_Angle")]);
            // Leaving through OnBackNowClick still posts for fusioncheck, with a null checkResult,
            // and clears IsCheck.
            Commands.Run("call fusioncheck/main FusionCheck.OnBackNowClick", TextWriter.Null);
            Leave();
            Assert.False(TreatManager.IsCheck);
            Assert.Contains("\"checkResult\":null", Posted("fusioncheck"));
        }

        /// <summary>
        /// Stored 0 on BV-1 gives 60 cm with option 0 shown. Stored 4 on BV-2A gives -1 with option
        /// 4. An out-of-range 7 on BV-1 shows option 2 and gives 40 cm.
        /// </summary>
        [Theory]
        [InlineData("0", "BV-1", 60, 0)]
        [InlineData("4", "BV-2A", -1, 4)]
        [InlineData("7", "BV-1", 40, 2)]
        public void TheStoredDistanceChoiceSetsTheCheckDistance(string stored, string model, float cm, int shown)
        {
            Edata.SetData("CheckDistance", stored);
            Loading.name_version = model;
            var dropdown = UnityHost.AddRoot<Dropdown>();
            Assert.Equal(cm, FusionCheck.BuildDistanceOption(dropdown));
            Assert.Equal(shown, dropdown.value);
            Assert.Equal(cm, Edata.CheckDistanceCM());
        }

        /// <summary>
        /// A positive offset gives a negative angle, and negating the offset flips the sign. At -1
        /// the same offset gives a larger angle than at 40 cm.
        /// </summary>
        [Theory]
        [InlineData(40, 12.8f, -0.9702f)]
        [InlineData(40, -12.8f, 0.9702f)]
        [InlineData(-1, 12.8f, -1.7756f)]
        public void FusionAnglesFollowTheOffsetAndTheDistance(float cm, float offset, float degrees)
        {
            Edata.checkDistance_cm = cm;
            Assert.Equal(degrees, TreatManager.PixToDegInFusion(offset), 3);
        }

        [Fact]
        public void StereoDisparityIsTheTargetAngleLessTheBackground()
        {
            Edata.checkDistance_cm = 40;
            var canvas = UnityHost.Placeholder("Canvas", null).AddComponent<CanvasScaler>();
            // With this 960 by 540 canvas, UnitToDegInStero(-24, -8) equals PixToDegInStero(96,
            // 32). Pixels are four times the units, and the negative unit values map to positive
            // pixels.
            canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(960, 540);
            // Equal target and background positions give zero disparity.
            Assert.Equal(0, TreatManager.PixToDegInStero(16, 16));
            Assert.Equal(TreatManager.PixToDegInStero(96, 32), TreatManager.UnitToDegInStero(-24, -8, canvas), 3);
            Assert.Equal(4342.70, TreatManager.PixToDegInStero(48, 16), 1);
            // MathMiao's angles (0.5961 rad apart for an arrow at 24 and a background at 8 units) come out in arcseconds too
            Assert.InRange(TreatManager.MathMiao(new TreatManager.MiaoInfo { pos = 24 }, new TreatManager.MiaoInfo { pos = 8 }), 122940, 122960);
        }
    }
}
