/*
 * Plays each simultaneous-vision game through the GameScene base. Play opens a scene by name and
 * returns its controller, Click and Press feed input, Run waits on a condition for a span of time
 * and Frames lets time pass; Score and Bar read the game bar. Most tests score a hit, shorten the
 * round, wait for the game-over panel and then hand over to ReplayPostsTheRecord. checkResult and
 * checkDetails set the last check a game starts from, which drives the contrast of the suppressed
 * eye.
 */
using System.Linq;
using FenviRenV2.Engine;
using UnityEngine;
using Xunit;

namespace FenviRenV2.Tests
{
    /// <summary>The simultaneous-vision games tss_001 – tss_006, each played to a score and to game over.</summary>
    public class SimultaneousVisionGameTests : GameScene
    {
        /// <summary>Game over stops play; the replay's record spans the round, from its start.</summary>
        void ReplayPostsTheRecord(string gameName, int score)
        {
            // Play must have stopped by game over.
            Assert.False(FilePath.IsPLAY);
            // The round's start is moved three minutes back. The single posted record must carry
            // exactly that time, to the second, as its loginTime.
            var start = TreatManager.lastTrainTime = System.DateTime.Now.AddMinutes(-3);
            ReplayPosts(gameName, score);
            Assert.Equal(start.ToString("yyyy-MM-dd HH:mm:ss"), (string)records.Single()["loginTime"]);
        }

        [Fact]
        public void EggShootingScoresAHitAndEndsWhenTheShotsRunOut()
        {
            var game = Play<Tss_001_MainControl>("tss_dacaidan");
            var egg = game.ballArray.Single(b => b.activeSelf);
            // Hitting the active egg scores 5 and, shortly after, moves play to level 2.
            Click(egg.transform.position);
            Assert.True(Run(() => game.score == 5, 3));
            Assert.Equal("5", Score);
            Assert.True(Run(() => game.guangakaNumber == 2, 4));
            // Ten shots aimed away from the eggs, at (-8, 4), use up the shots and end the game.
            for (int shot = 0; shot < 10; shot++) Click(new Vector3(-8, 4, 0));
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 3));
            ReplayPostsTheRecord("打彩蛋", 5);
        }

        [Fact]
        public void EggShootingPlaysOnWhenTheLastShotClearsTheLevel()
        {
            var game = Play<Tss_001_MainControl>("tss_dacaidan");
            // Nine misses are followed by a tenth shot that hits. Clearing the level that way must
            // not end the game, and one more shot leaves PaodanNumber at 9, so the new level
            // refilled the shots.
            for (int shot = 0; shot < 9; shot++) Click(new Vector3(-8, 4, 0));
            Click(game.ballArray.Single(b => b.activeSelf).transform.position);
            Assert.True(Run(() => game.guangakaNumber == 2, 6));
            Assert.False(Bar.GameOverPanel.activeSelf);
            Click(new Vector3(-8, 4, 0));
            Assert.Equal(9, game.PaodanNumber);
        }
    

        [Fact]
        public void FramingTheAnimalScoresAndTheRoundEndsAfterThreeMinutes()
        {
            var game = Play<tss_002.ktdw>("tss_kuangtaodongwu");
            // Holding right moves the frame until it overlaps the animal (isTrigger); pressing
            // down then frames it for 2 points.
            UnityHost.KeyDown(KeyCode.RightArrow);
            Assert.True(Run(() => game.isTrigger, 3));
            UnityHost.KeyUp(KeyCode.RightArrow);
            Press(KeyCode.DownArrow);
            Assert.True(Run(() => Score == "2", 3));
            // The round then ends on its own within three minutes.
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 180));
            ReplayPostsTheRecord("框套动物", 2);
        }

        [Fact]
        public void FramingTheAnimalKeepsNoNegativeScoreForAMissAtZero()
        {
            Play<tss_002.ktdw>("tss_kuangtaodongwu");
            // A down press with nothing framed at score 0 leaves LastGameScore at 0 rather than
            // below it.
            Press(KeyCode.DownArrow);
            Frames(2);
            Assert.Equal(0, TreatManager.LastGameScore);
        }

        /// <summary>After a match the next pair is any of the scene's pairs, the last one too.</summary>
        [Fact]
        public void FramingTheAnimalSpawnsTheLastPairToo()
        {
            var game = Play<tss_002.ktdw>("tss_kuangtaodongwu");
            // A new last pair is made from a fresh LastCoop prefab and a reused first animal. Up
            // to 12 matches are played, stopping as soon as a LastCoop clone appears.
            var last = UnityHost.MakePrefab("tss_002.MoveController", "LastCoop");
            last.AddComponent<SpriteRenderer>();
            last.AddComponent<tss_002.TriggerDecide>();
            last.AddComponent<BoxCollider>().isTrigger = true;
            game.animalList.Add(game.animalList[0]);
            game.coopList.Add(last);
            for (int match = 0; match < 12 && GameObject.Find("LastCoop(Clone)") == null; match++)
            {
                UnityHost.KeyDown(KeyCode.RightArrow);
                Assert.True(Run(() => game.isTrigger, 5));
                UnityHost.KeyUp(KeyCode.RightArrow);
                Press(KeyCode.DownArrow);
                Frames(1.6f);
            }
            Assert.NotNull(GameObject.Find("LastCoop(Clone)"));
        }

        /// <summary>
        /// Returns the first balloon found, or null while none is up.
        /// </summary>
        static Tss_003_BallAction Balloon() => UnityEngine.Object.FindObjectsOfType<Tss_003_BallAction>().FirstOrDefault();

        [Fact]
        public void BalloonShootingScoresAHitAndEndsWhenTheTimeIsUp()
        {
            var game = Play<Tss_003_MainAction>("tss_sheqiqiu");
            // Cutting time_number to 3 lets game over come within the 5 waited below.
            game.time_number = 3;
            Assert.True(Run(() => Balloon() != null, 3));
            Click(Balloon().transform.position);
            Assert.Equal("5", Score);
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 5));
            ReplayPostsTheRecord("射气球", 5);
        }

        static tss_004.Shape_ NextPiece(System.Collections.Generic.HashSet<tss_004.Shape_> seen)
        {
            tss_004.Shape_ piece = null;
            Assert.True(Run(() => (piece = UnityEngine.Object.FindObjectsOfType<tss_004.Shape_>().FirstOrDefault(s => !seen.Contains(s))) != null, 20));
            seen.Add(piece);
            return piece;
        }

        [Fact]
        public void TetrisClearsTwoRowsOfSquaresAndEndsWhenThePileReachesTheTop()
        {
            var ctrl = Play<tss_004.Ctrl_>("tss_tetris");
            ctrl.GetComponentInChildren<tss_004.MenuState_>().OnStartButtonClick();
            var seen = new System.Collections.Generic.HashSet<tss_004.Shape_>();
            // One piece is steered to every second column, with at most 40 presses each, then
            // dropped. By the assertions this fills two rows, worth 200.
            for (int x = 0; x < tss_004.Model_.MAX_COLUMNS; x += 2)
            {
                var piece = NextPiece(seen);
                for (int i = 0; i < 40 && piece.transform.position.x != x; i++) Press(piece.transform.position.x > x ? KeyCode.LeftArrow : KeyCode.RightArrow);
                Press(KeyCode.DownArrow);
            }
            // The next piece spawning shows play goes on. The model, the view and LastGameScore
            // all hold the same score.
            NextPiece(seen);
            Assert.False(ctrl.view.gameOverUI.activeSelf);
            Assert.Equal(200, ctrl.model.Score);
            Assert.Equal("200", ctrl.view.score.text);
            Assert.Equal(200, TreatManager.LastGameScore);
            // Left alone, the pile then grows to the top and game over shows.
            Assert.True(Run(() => ctrl.view.gameOverUI.activeSelf, 200));
        }

        /// <summary>Every arrow press moves the piece a column, also in a frame where the (centred) joystick is polled.</summary>
        [Fact]
        public void TetrisMovesThePieceOnEveryArrowPress()
        {
            var ctrl = Play<tss_004.Ctrl_>("tss_tetris");
            ctrl.GetComponentInChildren<tss_004.MenuState_>().OnStartButtonClick();
            var piece = NextPiece(new System.Collections.Generic.HashSet<tss_004.Shape_>());
            float x = piece.transform.position.x;
            // Presses alternate left and right, so the piece must sit at x - 1 after even presses
            // and back at x after odd ones. A frame step after every third press mixes in frames
            // where input is polled.
            for (int i = 0; i < 14; i++)
            {
                Press(i % 2 == 0 ? KeyCode.LeftArrow : KeyCode.RightArrow);
                Assert.Equal(x - 1 + i % 2, piece.transform.position.x);
                if (i % 3 == 0) UnityHost.Step();
            }
        }

        [Fact]
        public void TargetShootingScoresAHitAndEndsWhenTheTimeIsUp()
        {
            var game = Play<Games_tss_005.MainAction>("tss_happyshooting");
            game.time_number = 3;
            Games_tss_005.BallAction target = null;
            Assert.True(Run(() => (target = UnityEngine.Object.FindObjectOfType<Games_tss_005.BallAction>()) != null, 4));
            Click(target.transform.position);
            Assert.Equal("5", Score);
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 5));
            ReplayPostsTheRecord("快乐射击", 5);
        }

        [Fact]
        public void TargetShootingByEyePopsNoTargetAfterTheTimeIsUp()
        {
            var game = Play<Games_tss_005.MainAction>("tss_happyshooting");
            game.time_number = 1;
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 4));
            // the tracker traces (as once calibrated) a gaze on the centre board
            BVEyeTracer.ctx.isTrace = true;
            BVEyeTracer.ctx.gaze_x = BVEyeTracer.ctx.gaze_y = 0.5f;
            // a target comes up at the centre board, under the gaze
            Assert.True(Run(() => Score != "0" || Object.FindObjectsOfType<Games_tss_005.BallAction>().Any(t => Mathf.Abs(t.transform.position.x) < 0.1f), 20));
            // Once such a target is up, 0.2 s more must pass with the score still 0, so a target
            // under the gaze after game over scores nothing.
            Frames(0.2f);
            Assert.Equal("0", Score);
        }

        /// <summary>
        /// Finds the single picture with the given Id on the given side a, which is 1 or 2.
        /// </summary>
        static tss_006.FruitController_tss_006 Picture(int id, int side) =>
            UnityEngine.Object.FindObjectsOfType<tss_006.FruitController_tss_006>().Single(p => p.Id == id && p.a == side);

        [Fact]
        public void PicturePairsScoreAMatchedPairAndEndWhenTheTimeIsUp()
        {
            var level = Play<tss_006.LevelController_tss_006>("tss_zhaopipei");
            level.time = 3;
            // A mismatched pick (2 on side 1, 3 on side 2) scores nothing and leaves the contrast
            // at 0.3. Picking 3 on side 1 then completes the pair for 1 point.
            Click(Picture(2, 1).transform.position);
            Click(Picture(3, 2).transform.position);
            Assert.Equal("0", Score);
            Assert.Equal(0.3f, tss_006.Controller_tss_006.Instance.checkData.Alpha, 3);
            Click(Picture(3, 1).transform.position);
            Assert.Equal("1", Score);
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 4));
            ReplayPostsTheRecord("找匹配", 1);
        }

        /// <summary>A won board fades the pair colours (alpha 255 to 178 of 255) and game over in the 2 s after it stays over.</summary>
        [Fact]
        public void PicturePairsWinFadesTheColoursAndKeepsGameOver()
        {
            var level = Play<tss_006.LevelController_tss_006>("tss_zhaopipei");
            level.time = 1;
            // time is set to 1 so that the round would run out inside the four-second wait.
            level.WinCallBack();
            Assert.Equal(178 / 255f, Color_zpp.Instance.color_Red.a, 3);
            Frames(4);
            Assert.True(level.isOver);
            Assert.Equal(0, level.time);
        }

        [Fact]
        public void TheBarShowsItsBoxesTogglesHelpAndTipSoundOpensTheRankingAndQuitsToTheMenu()
        {
            Play<tss_006.LevelController_tss_006>("tss_zhaopipei");
            var bar = Bar;
            // This game shows the score box but not the level box.
            Assert.True(bar.ScoreText.activeSelf);
            Assert.False(bar.GuanKaText.activeSelf);
            // Help toggles on a second call and pauses time while it is open.
            bar.OpenHelpTips();
            Assert.True(bar.TipsPanel.activeSelf);
            Assert.Equal(0, Time.timeScale);
            bar.OpenHelpTips();
            Assert.False(bar.TipsPanel.activeSelf);
            Assert.Equal(1, Time.timeScale);
            bar.StopTips();
            Assert.True(bar.stopSoundImage.activeSelf);
            // Stopping the tip sound stores stop under tips.tss_zhaopipei.
            Assert.Equal("stop", Edata.GetData("tips.tss_zhaopipei", "open"));
            // The rank panel opens at sorting order 8 and pauses time; a second call removes it.
            bar.OpenRankPanel();
            var rank = GlobleEvent._instance.rankPanel.GetComponent<Canvas>();
            Assert.Equal(8, rank.sortingOrder);
            Assert.Equal(0, Time.timeScale);
            bar.OpenRankPanel();
            Assert.Null(GlobleEvent._instance.rankPanel);
            // Going back shows the main scene root and restores time.
            bar.BackMainGame();
            Assert.True(SceneManager.mainscene_root.activeSelf);
            Assert.Equal(1, Time.timeScale);
        }

        /// <summary>Ten hits in a row raise the suppressed eye's contrast a step (the base config's sameTimeVal, 0.2), a miss lowers it a step and
        /// ends the streak; it stays within 0.2 – 1, and a normal result never changes it (tss_003 as the example).</summary>
        [Theory]
        [InlineData("右眼被抑制", "对比度:0.5", 10, 0, 0.7f)]
        [InlineData("左眼被抑制", "对比度:0.5", 9, 1, 0.3f)]
        [InlineData("右眼被抑制", "对比度:0.3", 0, 3, 0.2f)]
        [InlineData("正常", "对比度:1", 0, 2, 1f)]
        public void ContrastStepsUpAfterTenHitsAndDownOnAMiss(string result, string details, int hits, int misses, float alpha)
        {
            // The game reads this last check result and these details when it starts.
            checkResult = result;
            checkDetails = details;
            var game = Play<Tss_003_MainAction>("tss_sheqiqiu");
            for (int i = 0; i < hits; i++)
            {
                Assert.True(Run(() => Balloon() != null, 3));
                Click(Balloon().transform.position);
            }
            // Misses are clicks at (6, -4), away from the balloons. Traced: ten hits from 0.5 give
            // 0.7, while nine hits make no step and the miss then gives 0.3. Three misses from 0.3
            // stop at the floor of 0.2, and a normal result stays at 1.
            for (int i = 0; i < misses; i++) Click(new Vector3(6, -4, 0));
            Assert.Equal(alpha, game.checkData.Alpha, 3);
            // The label shows the alpha as a rounded percentage, so 0.3 reads 对比度：30%.
            Assert.Equal("对比度：" + Mathf.RoundToInt(alpha * 100) + "%", game.textAlpha.text);
        }

        /// <summary>The picture of the suppressed eye's colour takes the contrast of the last check; the other stays opaque.</summary>
        [Theory]
        [InlineData("左眼被抑制", 0.5f, 1f)]
        [InlineData("右眼被抑制", 1f, 0.5f)]
        [InlineData("正常", 1f, 1f)]
        public void TheSuppressedEyesColourTakesTheCheckedContrast(string result, float red, float blue)
        {
            // Only the result is set, so checkDetails keeps the fixture's value, whose contrast
            // the cases show as 0.5. Picture side 1 carries red and side 2 blue.
            checkResult = result;
            Play<tss_006.LevelController_tss_006>("tss_zhaopipei");
            Frames(0.1f);
            Assert.Equal(red, Picture(1, 1).GetComponent<ColorBlueAndRed>().material.GetColor("_Color").a, 3);
            Assert.Equal(blue, Picture(1, 2).GetComponent<ColorBlueAndRed>().material.GetColor("_Color").a, 3);
        }
    }
}
