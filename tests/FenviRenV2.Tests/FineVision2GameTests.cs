/*
 * Plays the fine-vision games sjjx_010 to sjjx_017 through the GameScene base, driving each with
 * UnityHost mouse moves, strokes and key presses. Most tests end by checking that the shown score
 * matches the expected one and that Bar's replay posts a record with it. The helpers Drop, Stroke
 * and PressEach turn one game action into the frames and input it needs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace FenviRenV2.Tests
{
    /// <summary>The fine-vision games sjjx_010 – sjjx_017, each played through its input to a score and to its end.</summary>
    public class FineVision2GameTests : GameScene
    {
        /// <summary>The bar's replay posts the round's record with the score that the game shows.</summary>
        void ReplayPostsTheShownScore(string gameName, int score)
        {
            // The shown score is checked first, so a wrong shown value fails here before any post
            // is looked at.
            Assert.Equal(score.ToString(), Score);
            ReplayPosts(gameName, score);
        }

        static void PressEach(params KeyCode[] keys)
        {
            // Each key goes through Press on its own, in the order given.
            foreach (var key in keys) Press(key);
        }

        /// <summary>
        /// The order is Up, Left, Down, Right. sjjx_016 names its pictures by an index into this
        /// array.
        /// </summary>
        static readonly KeyCode[] arrows = { KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.RightArrow };

        /// <summary>The basket under the egg (the mouse's x) catches it; away from it the egg breaks on the ground.</summary>
        static void Drop(bool caught)
        {
            Sjjx_010_EggAction egg = null;
            // Waits up to 4 for an egg to appear.
            Assert.True(Run(() => (egg = Object.FindObjectOfType<Sjjx_010_EggAction>()) != null, 4));
            // x 1900 lies at the right edge of the 1920-wide screen, away from the egg.
            UnityHost.MouseMove(caught ? egg.transform.position.x : 1900, 540);
            // A destroyed Unity object compares equal to null, so this waits up to 4 for the egg
            // to be caught or broken.
            Assert.True(Run(() => egg == null, 4));
        }

        [Fact]
        public void CatchingEggsScoresAndFiveBrokenEggsEndTheGameWithTheScoreShown()
        {
            var game = Play<Sjjx_010_MainAction>("pickingeggs");
            // Five catches fill the basket and raise the full-basket tips panel. DelayClearBasket
            // and 2 seconds empty it again.
            for (int i = 0; i < 5; i++) Drop(true);
            Assert.True(game.FullEggTipsPanel.activeSelf);
            game.DelayClearBasket();
            Frames(2);
            Drop(true);
            Assert.Equal("6", Score);
            // Five broken eggs end the game, and the shown score goes from 6 to 1.
            for (int i = 0; i < 5; i++) Drop(false);
            ReplayPostsTheShownScore("接鸡蛋", 1);
        }

        [Fact]
        public void CountingTheAnimalsScoresTheRightCountLosesAPointOnAWrongOneAndEndsAfterThreeMinutes()
        {
            var game = Play<Games_sjjx_011.MainAction>("countingtheanimals");
            // The right answer is the number of children under animal_group, and Single requires
            // exactly one answer showing it.
            var count = game.animal_group.transform.childCount.ToString();
            game.CheckAnswer(game.answer_number.Single(t => t.text == count));
            Assert.Equal("10", Score);
            // Waits 4.1 for the next question. A wrong count then takes the score from 10 to 9.
            Frames(4.1f);
            count = game.animal_group.transform.childCount.ToString();
            game.CheckAnswer(game.answer_number.First(t => t.text != count));
            Assert.Equal("9", Score);
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 180));
            ReplayPostsTheShownScore("数动物", 9);
        }

        [Fact]
        public void TheMazeScoresTheStepsAndTimeLeftWhenThePlayerReachesTheEnd()
        {
            var levels = Play<sjjx_013.LevelController>("maze");
            levels.LevelChose(0);
            var player = sjjx_013.PlayerController.instance;
            PressEach(KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.RightArrow);
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 1));
            // With integer division: 240/5 = 48 and (500 − 5)/5 = 99, so the expected score is
            // 147.
            Assert.Equal(240 / 5 + (500 - 5) / 5, player.userScore);
            Assert.Equal(player.userScore.ToString(), player.userScoreTextWin.text);
            Assert.Equal(player.userScore, Engine.TreatManager.LastGameScore);
        }

        /// <summary>After a timeout (which stops time), choosing a level again or going back to the start runs the countdown.</summary>
        [Fact]
        public void TheMazesNextLevelAfterATimeoutCountsDown()
        {
            var levels = Play<sjjx_013.LevelController>("maze");
            levels.LevelChose(0);
            var player = sjjx_013.PlayerController.instance;
            // Zero remaining time forces the timeout.
            player.remainingTime = 0;
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 1));
            levels.LevelChose(0);
            Frames(1.1f);
            // After 1.1 seconds the countdown has ticked once from 240 to 239.
            Assert.Equal(239, player.remainingTime);
            // So does going back to the start after another timeout.
            player.remainingTime = 0;
            // The timeout is given 0.1 seconds to take effect before GoBack.
            Frames(0.1f);
            player.GoBack();
            Frames(1.1f);
            Assert.Equal(239, player.remainingTime);
        }

        /// <summary>Draws a stroke with the mouse along y from x0 to x1.</summary>
        static void Stroke(int x0, int x1, int y)
        {
            UnityHost.MouseMove(x0, y);
            UnityHost.KeyDown(KeyCode.Mouse0);
            // Steps 40 pixels per frame, so 600 to 1320 gives 19 mouse positions.
            for (int x = x0; x <= x1; x += 40)
            {
                UnityHost.MouseMove(x, y);
                UnityHost.Step();
            }
            UnityHost.KeyUp(KeyCode.Mouse0);
            UnityHost.Step();
        }

        /// <summary>A stroke along the outline after one beside it is judged on its own and wins.</summary>
        [Fact]
        public void TracingJudgesEachStrokeOnItsOwn()
        {
            var game = Play<sjjx_014.GameController>("sjjx_caibilainshuzi");
            // A stroke at y 100 misses the outline and loses. The one at y 540 that follows is
            // judged alone and wins.
            Stroke(600, 1320, 100);
            Assert.True(game.loseImg.activeSelf);
            Assert.False(game.winImg.activeSelf);
            Stroke(600, 1320, 540);
            Assert.True(game.winImg.activeSelf);
        }

        [Fact]
        public void TracingTheOutlineWinsAndTheSavedPictureIsAPngOfTheScreen()
        {
            var game = Play<sjjx_014.GameController>("sjjx_caibilainshuzi");
            Stroke(600, 1320, 540);
            Assert.True(game.winImg.activeSelf);
            Assert.False(game.loseImg.activeSelf);

            var save = Object.FindObjectOfType<sjjx_014.CameraScreenshot>();
            save.OpenSaveUI();
            // A unique name keeps the file from clashing with any other under
            // Application.dataPath.
            save.ImageName.text = "outline-" + System.Guid.NewGuid().ToString("N");
            save.SaveImage();
            var file = Path.Combine(Application.dataPath, save.ImageName.text + ".png");
            // The file is deleted before the assertions run, so it is removed even when they fail.
            var png = File.ReadAllBytes(file);
            File.Delete(file);
            // The file must start with the PNG signature. Bytes 16–23, which the PNG format uses
            // for the image width and height, are compared with the expected size.
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, png.Take(4));
            Assert.Equal(new byte[] { 0, 0, 0x07, 0x80, 0, 0, 0x04, 0x38 }, png.Skip(16).Take(8));
            Assert.False(save.SaveUI.activeSelf);
        }

        [Fact]
        public void PressingThePicturesDirectionScoresAWrongOneLosesAPointAndTheRoundEndsAfterThreeMinutes()
        {
            var game = Play<sjjx_016.GameController>("sjjx_016");
            // One Step lets the first picture be set before its name is read.
            UnityHost.Step();
            // A key matching the picture's index scores 2. The next index, taken mod 4, is always
            // a different arrow and brings the score down to 1.
            Press(arrows[int.Parse(game.gameObjects[0].name)]);
            Assert.Equal("2", Score);
            Press(arrows[(int.Parse(game.gameObjects[1].name) + 1) % 4]);
            Assert.Equal("1", Score);
            Assert.NotNull(game.gameObjects[2].GetComponent<sjjx_016.Input_manager>());
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 180));
            ReplayPostsTheShownScore("方向识别", 1);
        }

        [Fact]
        public void TheTumblingEScoresItsDirectionLosesAPointOnAnotherAndTheRoundEndsAfterThreeMinutes()
        {
            var game = Play<sjjx_017.GameRoot_017>("sjjx_017");
            var e = game.GetComponentInChildren<sjjx_017.E3_017>();
            // Arrow values 1 to 4 map to Up, Down, Left and Right, and 0 maps to None.
            KeyCode Key(sjjx_017.Arrow a) => new[] { KeyCode.None, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow }[(int)a];
            Press(Key(e.arrow));
            Assert.Equal("5", Score);
            // Any direction other than the E's own takes the score from 5 to 4.
            Press(Key(e.arrow == sjjx_017.Arrow.Up ? sjjx_017.Arrow.Down : sjjx_017.Arrow.Up));
            Assert.Equal("4", Score);
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 180));
            ReplayPostsTheShownScore("追踪E字", 4);
        }

        /// <summary>After game over the keys score nothing; Next shows the E's background again.</summary>
        [Fact]
        public void TheTumblingEsNextRoundAfterGameOverShowsTheEAndItsBackground()
        {
            var game = Play<sjjx_017.GameRoot_017>("sjjx_017");
            var e = game.GetComponentInChildren<sjjx_017.E3_017>();
            KeyCode Key(sjjx_017.Arrow a) => new[] { KeyCode.None, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow }[(int)a];
            Press(Key(e.arrow));
            game.GameOver();
            // After GameOver, the right key leaves the score at 5.
            Press(Key(e.arrow));
            Assert.Equal("5", Score);
            // SendMessage calls OnClickBtnNext by name on the root object's components.
            game.SendMessage("OnClickBtnNext");
            Assert.True(e.bgTrans.gameObject.activeSelf);
        }
    }
}
