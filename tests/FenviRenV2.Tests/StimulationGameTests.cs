/*
 * Plays the stimulation games through GameScene and checks each one's score, end of round and
 * replay post. Tests load a scene with Play, act with Click, Press and mouse moves, then run
 * frames until a score, a state or the game-over panel shows; ReplayPosts then gets the game's
 * title and final score. Other tests add a single component at the root with UnityHost.AddRoot and
 * step one frame to check one behaviour. Screen size and Time.timeScale are global, so the test
 * that changes the screen restores 1920 by 1080 in finally.
 */
using System.Linq;
using FenviRenV2.Engine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FenviRenV2.Tests
{
    /// <summary>The stimulation games (sjcj_*, Gold Miner, pinyin eggs, star detective, dragon and snake), each played to its result.</summary>
    public class StimulationGameTests : GameScene
    {
        [Fact]
        public void ABackgroundShownAgainKeepsItsScreenScale()
        {
            UnityHost.SetScreen(1280, 720);
            try
            {
                var bg = UnityHost.AddRoot<BgToScreen>();
                bg.gameObject.SetActive(false);
                bg.gameObject.SetActive(true);
                // Re-enabling must keep the scale at screen width over 1920: 1280 / 1920 ≈ 0.667,
                // checked to 3 places.
                Assert.Equal(1280 / 1920f, bg.transform.localScale.x, 3);
            }
            finally { UnityHost.SetScreen(1920, 1080); }
        }

        [Fact]
        public void ShootingAPlaneScoresTwoAndTheRoundEndsWithTheTime()
        {
            // Set before Play, so this game reads these details instead of the class default.
            checkScene = "visualchack";
            checkDetails = "左眼:0.5;右眼:0.3";
            var game = Play<Games_sjcj_dadiji.MainAction>("sjcj_dadiji");
            // Two seconds on the clock, so the round ends within the 4 seconds waited below.
            game.time_number = 2;
            // the background's strength comes from the last acuity check: 20 / 6.5 (0.5) times the vision value
            Assert.Equal(20 / 6.5f * GameParam.visionValue, GameParam.data.E, 3);
            Games_sjcj_dadiji.BallAction ball = null;
            // Waits up to 3 s for the first plane. The assignment inside the lambda keeps the
            // plane for the click.
            Assert.True(Run(() => (ball = Object.FindObjectOfType<Games_sjcj_dadiji.BallAction>()) != null, 3));
            Click(ball.transform.position);
            Assert.Equal("2", Score);
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 4));
            ReplayPosts("打敌机", 2);
        }

        [Fact]
        public void GoldMinersHookBringsUpTheDiamondAndTheNextLevelEndsAfterAMinute()
        {
            var game = Play<GoldMiner.GameManage>("sjcj_huangjinkuanggong");
            Press(KeyCode.Mouse0);
            Assert.Equal(GoldMiner.State.Stretch, game.GetState);
            // The click sends the hook out, and within 3 s it is pulling back with the diamond
            // attached. Once the diamond is hauled in, the total reaches 200 and the next-level
            // panel shows.
            Assert.True(Run(() => game.GetState == GoldMiner.State.Shorten, 3));
            Assert.Equal("Diamond", game.transform.Find("rope/ropeCord").GetChild(0).name);
            Assert.True(Run(() => game.Gross_Score == 200, 3));
            Assert.True(game.nextbg.activeSelf);
            game.BtnNext();
            // The next level runs on its one-minute timer, and 61 s leaves a second of margin.
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 61));
            ReplayPosts("黄金矿工", 200);
        }

        [Fact]
        public void TheHelicopterScoresAGapAndCrashesIntoTheSky()
        {
            var game = Play<Sjcj_005_MainAction>("sjcj_zhishengjifeiya");
            UnityHost.MouseMove(960, 540);
            // the craft falls: a tap whenever it has dropped a unit below the coming gap keeps it in the gap
            Assert.True(Run(() =>
            {
                // The object with the smallest x is treated as the gap ahead.
                var gap = Object.FindObjectsOfType<Sjcj_005_MoveAction>().OrderBy(w => w.transform.position.x).FirstOrDefault();
                // Taps only when the craft is more than one unit below the gap's y. For example,
                // with the gap at 2, a craft at 0.5 taps and a craft at 1.5 does not.
                if (gap != null && game.transform.position.y < gap.transform.position.y - 1) Press(KeyCode.Mouse0);
                return Score == "50";
            }, 15));
            Assert.True(game.bg.GetComponent<Sjcj_005_bgRoll>().enabled);
            // Pressing every frame drives the craft up until it crashes at the top. The game then
            // stops time at 0.
            Assert.True(Run(() => { Press(KeyCode.Mouse0); return Bar.GameOverPanel.activeSelf; }, 3));
            Assert.Equal(0, Time.timeScale);
            ReplayPosts("直升机飞呀", 50);
        }

        /// <summary>After a crash, the restarted game plays its music and the craft jumps at a tap again.</summary>
        [Fact]
        public void TheHelicopterJumpsAndPlaysItsMusicAgainAfterARestart()
        {
            var game = Play<Sjcj_005_MainAction>("sjcj_zhishengjifeiya");
            UnityHost.MouseMove(960, 540);
            Frames(5.1f);
            game.GameOver();
            // Restart must enable the main camera's AudioSource again.
            game.Restart();
            Assert.True(Camera.main.GetComponent<AudioSource>().enabled);
            // After 2.1 s a tap must give an upward velocity, so the restarted craft answers taps
            // again.
            Frames(2.1f);
            Press(KeyCode.Mouse0);
            Assert.True(game.GetComponent<Rigidbody2D>().velocity.y > 0);
        }

        [Fact]
        public void PinyinEggsFiresAtThePointerUntilTheBulletsRunOut()
        {
            var cannon = Play<PinyinEggs.RotateBattery>("sjcj_pinyincaidan");
            var tips = PinyinEggs.GameRoot.ins.transform.Find("imgTipsPinyin");
            // The first two pinyin of the queue sit left and right in the tips.
            Assert.Equal(new[] { "a", "o" }, new[] { "txtLeft", "txtRight" }.Select(t => tips.Find(t).GetComponent<Text>().text));
            // A pointer at x = 1500, right of the 960 centre, turns the cannon's parent past 180
            // degrees of z within 1.1 s.
            UnityHost.MouseMove(1500, 540);
            Frames(1.1f);
            Assert.True(cannon.transform.parent.localEulerAngles.z > 180);
            Press(KeyCode.Mouse0);
            // One shot takes the bullets from 20 to 19 and spawns one object under bornParent.
            Assert.Equal(19, cannon.BulletNum);
            Assert.Equal(1, PinyinEggs.GameRoot.ins.bornParent.childCount);
            // The remaining 19 shots, 0.7 s apart; after the last one the game is over with a
            // score of 0.
            for (int shot = 0; shot < 19; shot++)
            {
                Frames(0.7f);
                Press(KeyCode.Mouse0);
            }
            Assert.True(Bar.GameOverPanel.activeSelf);
            ReplayPosts("拼音彩蛋", 0);
        }

        /// <summary>The last pinyin of the queue is shown with no next one beside it.</summary>
        [Fact]
        public void PinyinEggsShowsTheLastPinyinOfTheQueue()
        {
            var cannon = Play<PinyinEggs.RotateBattery>("sjcj_pinyincaidan");
            var tips = PinyinEggs.GameRoot.ins.transform.Find("imgTipsPinyin");
            // With only one pinyin queued, the answer is that pinyin and the right-hand text is
            // empty.
            cannon.quePinyin.Clear();
            cannon.quePinyin.Enqueue("zhe");
            cannon.UpdateTipsPinyin();
            Assert.Equal("zhe", cannon.answer);
            Assert.Equal(new[] { "zhe", "" }, new[] { "txtLeft", "txtRight" }.Select(t => tips.Find(t).GetComponent<Text>().text));
        }

        [Fact]
        public void StarDetectiveSavesTheStarLevelsWhenThePlayerQuits()
        {
            Play<stardetectiveUI>("stardetective");
            Edata.stardetective_level = 3;
            Edata.stardetective_level_max = 5;
            // Levels set after loading and then quit. Clearing them and loading again must bring
            // back 3 and 5, which shows that quitting stored them.
            Bar.QuitGame.GetComponent<Button>().onClick.Invoke();
            Edata.stardetective_level = Edata.stardetective_level_max = 0;
            Edata.load_stardetective();
            Assert.Equal((3, 5), (Edata.stardetective_level, Edata.stardetective_level_max));
            Assert.True(SceneManager.mainscene_root.activeSelf);
        }

        [Fact]
        public void DragonAndSnakeMatchesTheBarToTheScreensWidth()
        {
            Play<dragonandsnake>("dragonandsnake");
            Assert.Equal(0, Bar.GetComponent<CanvasScaler>().matchWidthOrHeight);
        }

        [Fact]
        public void TheStimulationBackgroundShowsTheCheckedStrengthAndItsRulesPause()
        {
            // Stores a check with these details for the signed-in user. After the background's
            // first frame its text shows 20 / 9 times visionValue.
            Check(SignedIn(), "visualchack", "", "左眼:1.0;右眼:0.5");
            var bg = UnityHost.AddRoot<sjcj_006.BGController>();
            UnityHost.Step();
            Assert.Equal("E值是" + (20 / 9f * GameParam.visionValue), bg.tex.text);
            var rules = UnityHost.AddRoot<sjcj_006.BtnGuizesjcj_006>();
            // Opening the rules sets timeScale to 0, and closing them sets it back to 1.
            rules.BtnGuize1();
            Assert.Equal(0, Time.timeScale);
            rules.BtnCloseGuize();
            Assert.Equal(1, Time.timeScale);
        }

        /// <summary>With no check data to read, the background still sets its strength (_I).</summary>
        [Fact]
        public void TheStimulationBackgroundWithoutCheckDataStillSetsItsStrength()
        {
            var bg = UnityHost.AddRoot<sjcj_006.BGController>();
            // ShaderValue is set before the first step; with no check data, that value must reach
            // _I unchanged.
            bg.ShaderValue = 0.5f;
            UnityHost.Step();
            Assert.Equal(0.5f, bg.GetComponent<RawImage>().material.GetFloat("_I"));
        }

        [Fact]
        public void TheCanvasFollowsTheMainCamera()
        {
            // A camera tagged MainCamera exists before the canvas's first frame. The canvas must
            // take it as worldCamera and set FilePath.IsPLAY.
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            camera.tag = "MainCamera";
            var canvas = UnityHost.AddRoot<sjcj_003.CanvasCon>().GetComponent<Canvas>();
            UnityHost.Step();
            Assert.Same(camera, canvas.worldCamera);
            Assert.True(FilePath.IsPLAY);
        }

        [Theory]
        [InlineData(typeof(NewReplayGame_sjcjelus))]
        [InlineData(typeof(LoadGame_yslb))]
        [InlineData(typeof(NewReplayer_pycd))]
        public void ASpawnerPutsItsGameUnderItselfAfterTheFirstFrame(System.Type spawner)
        {
            var game = UnityHost.BlankPrefab("game");
            // Puts a blank prefab into each spawner's public field named game by reflection, so
            // the one test covers all three types.
            var root = UnityHost.AddRoot(spawner.FullName, null, c => c.GetType().GetField("game").SetValue(c, game));
            bool Spawned() => root.GetComponentsInChildren<Transform>().Any(t => t.name == "game(Clone)");
            // Nothing is spawned before the first frame. After one step, an instance named
            // 'game(Clone)', the name Unity gives an instantiated copy, must be under the spawner.
            Assert.False(Spawned());
            UnityHost.Step();
            Assert.True(Spawned());
        }
    }
}
