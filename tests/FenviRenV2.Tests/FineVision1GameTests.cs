/*
 * Plays the fine-vision games sjjx_001 to sjjx_009 through the GameScene base. Play, given a scene
 * name, hands back the game's controller, and the tests drive input through UnityHost mouse moves,
 * key presses and single Steps. Frames and Run move time forward, and Run reports whether its
 * condition came true within the limit. Assertions read controller fields, the shown Score, Bar's
 * game-over panel and the posted records. Several tests write a game's timer field directly so
 * that the round ends within a few seconds instead of its full length.
 */
using System.Linq;
using FenviRenV2.Engine;
using UnityEngine;
using Xunit;

namespace FenviRenV2.Tests
{
    /// <summary>The fine-vision games sjjx_001 – sjjx_009, each played to a score and to game over.</summary>
    public class FineVision1GameTests : GameScene
    {
        /// <summary>
        /// FindObjectsOfType returns the active components in no set order, so callers filter or
        /// sort what they get back.
        /// </summary>
        static T[] All<T>() where T : Component => Object.FindObjectsOfType<T>();

        /// <summary>Drags with the mouse from one point of the world to another, a frame a step.</summary>
        static void Drag(Vector3 from, Vector3 to)
        {
            // UnityHost.MouseMove takes screen coordinates, so both world points are projected
            // through the main camera first.
            var a = Camera.main.WorldToScreenPoint(from);
            var b = Camera.main.WorldToScreenPoint(to);
            UnityHost.MouseMove(a.x, a.y);
            UnityHost.KeyDown(KeyCode.Mouse0);
            // Press, move and release each get their own Step, so the game sees the button go
            // down, the drag and the release in three separate frames.
            UnityHost.Step();
            UnityHost.MouseMove(b.x, b.y);
            UnityHost.Step();
            UnityHost.KeyUp(KeyCode.Mouse0);
            UnityHost.Step();
        }

        [Fact]
        public void BrickBreakerScoresTheBallsBricksAndEndsWhenTheBallsAreSpent()
        {
            var game = Play<sjjx_001.NewController_sjjx_001>("sjjx_dazhuankuai");
            var paddle = GameObject.Find("borad").transform;
            // The x is the screen centre of 960 plus 3 × 108 pixels, taking 108 pixels per world
            // unit, so the paddle should follow the mouse to world x = 3, which is checked to two
            // decimals.
            UnityHost.MouseMove(960 + 108 * 3, 100);
            Frames(0.1f);
            Assert.Equal(3, paddle.position.x, 2);
            // Waits up to 3 for two bricks to fall. With those gone, one brick remains and the
            // lives text reads "X 9".
            Assert.True(Run(() => game.score == 2, 3));
            Assert.Equal(1, game.brickNum);
            Assert.Equal("X 9", game.bloodText.text);
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 20));
            Assert.Equal("11", game.userScoreLoseText.text);
        }

        /// <summary>On a 4:3 screen (2048×1536) the brick breaker's camera shows more (size 28.5).</summary>
        [Fact]
        public void BrickBreakerWidensTheCameraOnA4To3Screen()
        {
            // The finally block restores 1920×1080 even when the assertion fails, so later tests
            // keep the default screen.
            UnityHost.SetScreen(2048, 1536);
            try
            {
                Play<sjjx_001.NewController_sjjx_001>("sjjx_dazhuankuai");
                Frames(0.1f);
                Assert.Equal(28.5f, Camera.main.orthographicSize);
            }
            finally { UnityHost.SetScreen(1920, 1080); }
        }

        /// <summary>
        /// Both cards of a pair share a name, so sorting by y and taking the nth picks one of them
        /// the same way every time. ElementAt throws if fewer than nth + 1 cards with that name
        /// remain.
        /// </summary>
        static sjjx_002.TurnAnim Card(string name, int nth = 0) => All<sjjx_002.TurnAnim>().Where(c => c.name == name).OrderBy(c => c.transform.position.y).ElementAt(nth);

        static void Turn(sjjx_002.TurnAnim card)
        {
            Click(card.transform.position);
            // Waits 0.6 after each click before the next card is touched.
            Frames(0.6f);
        }

        [Fact]
        public void FlipCardsScoresAPairTurnsBackOthersAndEndsWhenTheTimeIsUp()
        {
            var game = Play<sjjx_002.UIController>("sjjx_002");
            Turn(Card("card0"));
            Turn(Card("card1"));
            // card0 and card1 are different names, so they are not a pair and the score stays 0.
            Assert.True(Run(() => Card("card0").isTurn && Card("card1").isTurn, 2));
            Assert.Equal(0, game.score);
            Turn(Card("card2", 0));
            Turn(Card("card2", 1));
            Assert.True(Run(() => Score == "10", 2));
            // The matched pair leaves the scene, so no card named card2 can be found any more.
            Assert.DoesNotContain(All<sjjx_002.TurnAnim>(), c => c.name == "card2");
            // Cutting the remaining time to 3 lets the round end within the 4 that Run allows.
            game.times = 3;
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 4));
            Assert.Equal("10", game.userScoreText.text);
        }

        [Fact]
        public void JigsawScoresAPlacedPiecePostsTheSolvedPictureAndEndsWhenTheTimeIsUp()
        {
            var level = Play<sjjx_003.NewLevelController_sjjx_003>("pintu");
            Frames(0.1f);
            var pieces = All<sjjx_003.Picture_sjjx_003>().OrderBy(p => p.id).ToArray();
            // (2, 1.5) is not piece 1's spot, so the piece goes back to (-3, -1.5) and scores
            // nothing.
            Drag(pieces[1].transform.position, new Vector3(2, 1.5f, 0));
            Assert.Equal(new Vector3(-3, -1.5f, 0), pieces[1].transform.position);
            Assert.Equal(0, level.score);
            Drag(pieces[0].transform.position, new Vector3(2.5f, 2, 0));
            Assert.Equal(10, level.score);
            // The second right placement brings the score to 20. The solved picture then posts one
            // record with score "20" and shows levelList[1].
            Drag(pieces[1].transform.position, new Vector3(2, -1.5f, 0));
            Assert.True(Run(() => records.Length == 1, 3));
            Assert.Equal("20", (string)records[0]["score"]);
            Assert.True(level.levelList[1].activeSelf);
            // Nothing else ends the round, so this waits out the full time limit.
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 181));
            Assert.Equal("20", level.userScoreText.text);
        }

        /// <summary>A placed piece that brings the score to 231 or more wins the game.</summary>
        [Fact]
        public void JigsawIsWonWhenThePiecesBringTheScoreTo231()
        {
            var level = Play<sjjx_003.NewLevelController_sjjx_003>("pintu");
            Frames(0.1f);
            // Starting from 230, one placed piece adds 10 and gives 240, which passes 231.
            // timeScale 0 shows that the game stopped time when it ended.
            level.score = 230;
            var piece = All<sjjx_003.Picture_sjjx_003>().First(p => p.id == 0);
            Drag(piece.transform.position, new Vector3(2, 1.5f, 0));
            Frames(0.1f);
            Assert.True(Bar.GameOverPanel.activeSelf);
            Assert.Equal("240", level.userScoreText.text);
            Assert.Equal(0, Time.timeScale);
        }

        [Fact]
        public void ArithmeticCardsScoreTheRightResultAndEndOnceWhenTheTimeIsUp()
        {
            var game = Play<sjjx_004.GameController>("sjjx_004");
            Frames(0.1f);
            var answers = All<sjjx_004.Decides>();
            // result is read before the click, so the matching answer card is found from its text.
            var result = game.result;
            Click(answers.First(a => a.t.text == result.ToString()).transform.position);
            Assert.Equal("10", Score);
            Assert.True(game.right.activeSelf);
            // Waits 1.6 for the next question before answering wrongly.
            Frames(1.6f);
            // A wrong answer keeps the score at 10 and shows the wrong marker.
            Click(answers.First(a => a.t.text != game.result.ToString()).transform.position);
            Assert.Equal("10", Score);
            Assert.True(game.wrong.activeSelf);
            game.timeNums = 2;
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 3));
            // After the panel is closed, one more second passes and it must stay shut. This shows
            // the timeout does not raise game over a second time.
            Bar.CloseGameoverPanel();
            Frames(1);
            Assert.False(Bar.GameOverPanel.activeSelf);
        }

        [Fact]
        public void RingTossScoresTheStickOfTheResultAndEndsAtAHundred()
        {
            var level = Play<sjjx_005.NewLevelController_sjjx_005>("sjjx_shuzitaoquan");
            var controller = Object.FindObjectOfType<sjjx_005.NewGameController_sjjx_005>();
            Frames(0.1f);
            // Reads the number on each stick's first child TextMesh. right = true picks a stick
            // whose number equals controller.result, and false picks one that differs; First
            // throws if there is none.
            Transform Stick(bool right) => All<sjjx_005.Sticks_sjjx_005>().First(s => (int.Parse(s.transform.GetChild(0).GetComponent<TextMesh>().text) == controller.result) == right).transform;
            Click(Stick(false).position);
            Assert.Equal("0", Score);
            // Waits 2.1 between throws.
            Frames(2.1f);
            // Ten right throws at 10 points each reach 100, after which the panel must already be
            // showing.
            for (int i = 1; i <= 10; i++)
            {
                Click(Stick(true).position);
                Assert.Equal(10 * i, level.score);
                Frames(2.1f);
            }
            Assert.True(Bar.GameOverPanel.activeSelf);
            Assert.Equal(20, controller.level);
        }

        [Fact]
        public void WhackAMoleCountsHitsAndMistakesAndEndsWhenTheTimeIsUp()
        {
            var manager = Play<Games_sjjx_007.Mole_Manager>("sjjx_007");
            // Returns the first raised mole whose Bed flag matches, or null if none is up.
            Games_sjjx_007.Mole Up(bool bed) => All<Games_sjjx_007.Mole>().FirstOrDefault(m => m.isUp && m.Bed == bed);
            Assert.True(Run(() => Up(true) != null, 5));
            Click(Up(true).transform.position);
            Assert.True(manager.Play);
            Frames(0.1f);
            Assert.Equal("1", Score);
            // A non-Bed mole may take a while to come up, hence the wait of 20. Hitting it drops
            // the score from 1 to 0 and gives the red screen a visible alpha.
            Assert.True(Run(() => Up(false) != null, 20));
            Click(Up(false).transform.position);
            Frames(0.1f);
            Assert.Equal("0", Score);
            Assert.True(manager.Red_Screen.GetComponent<UnityEngine.UI.Image>().color.a > 0);
            // limitTime 1 ends the round within the 2 that Run allows.
            manager.limitTime = 1;
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 2));
            Assert.Equal("0", manager.Final_Score.text);
        }

        /// <summary>The moles' and counting the animals' backgrounds run without errors when there is no check data to read.</summary>
        [Fact]
        public void TheAcuityBackgroundsRunWithoutCheckData()
        {
            // Each background is added on its own with an empty material array. The exceptions
            // logged over 0.1 seconds are then counted and must be zero.
            UnityHost.AddRoot<Games_sjjx_007.BgAction>().mat_group = new Material[0];
            UnityHost.AddRoot<Games_sjjx_011.BgAction>().mat_group = new Material[0];
            int errors = 0;
            Application.logMessageReceived += (text, stack, type) => errors += type == LogType.Exception ? 1 : 0;
            Frames(0.1f);
            Assert.Equal(0, errors);
        }

        /// <summary>Casts the hook (mouse x, click) where a fish of the wanted kind will be when the hook reaches it, and no other fish
        /// near it (the hook takes the first it touches), until one is caught.</summary>
        static void CatchTarget(sjjx_009.Main main)
        {
            var hook = sjjx_009.FishgordTrigger.ins;
            // The loop stops as soon as the hook's score changes, or after 30 casts.
            int score = hook.score;
            sjjx_009.Fish target = null;
            // where a fish will be when the hook, sinking 300 a second, reaches its depth (it swims along its own right, turned by its spawn)
            float At(sjjx_009.Fish f) => f.transform.position.x + (f.moveType == 0 ? 1 : -1) * f.transform.right.x * f.moveSpeed
                * (hook.transform.position.y - f.transform.position.y) / 300;
            for (int cast = 0; cast < 30 && hook.score == score; cast++)
            {
                // Waits up to 120 for a fishable fish of the wanted kind. Its predicted x must lie
                // within 500 of the screen centre, and every other fishable fish's predicted x
                // must be more than 100 away.
                Assert.True(Run(() => (target = All<sjjx_009.Fish>().FirstOrDefault(f => f.FishType == main.answer.Fishanswer && f.isFishing
                    && Mathf.Abs(At(f) - 960) < 500 && All<sjjx_009.Fish>().All(o => o == f || !o.isFishing || Mathf.Abs(At(o) - At(f)) > 100))) != null, 120));
                UnityHost.MouseMove(At(target), 540);
                Press(KeyCode.Mouse0);
                // Before the next cast, waits up to 5 for the player to move again or the round to
                // end.
                Run(() => main.goPlayer.GetComponent<sjjx_009.Player>().isPlayerMove || !main.isGameStart, 5);
            }
            // The loop allows exactly one catch.
            Assert.Equal(score + 1, hook.score);
        }

        [Fact]
        public void FishingScoresTheTargetFishAndTheFishStopWhenTheTimeIsUp()
        {
            var main = Play<sjjx_009.Main>("sjjx_009");
            var hook = sjjx_009.FishgordTrigger.ins;
            CatchTarget(main);
            Assert.Equal("1", hook.ScoreText.text);
            // With the timer at 0 the panel shows without a Step. After one Step, no fish may
            // appear within 3.
            main.GameTimer = 0;
            Assert.True(Bar.GameOverPanel.activeSelf);
            UnityHost.Step();
            Assert.False(Run(() => All<sjjx_009.Fish>().Length > 0, 3));
        }

        /// <summary>A fish still hanging on the hook when the time runs out goes with the round.</summary>
        [Fact]
        public void FishingRemovesTheFishOnTheHookWhenTheTimeIsUp()
        {
            var main = Play<sjjx_009.Main>("sjjx_009");
            var hook = sjjx_009.FishgordTrigger.ins;
            var player = main.goPlayer.GetComponent<sjjx_009.Player>();
            // Searches all of the hook's descendants, inactive ones included, for the fish tag.
            bool Hooked() => hook.GetComponentsInChildren<Transform>(true).Any(f => f.tag == "gofishing_fish");
            // Each poll casts at a fishable fish within 300 of the centre, but only while the
            // player can move. Polling continues until a fish hangs on the hook, up to 90.
            Assert.True(Run(() =>
            {
                var fish = All<sjjx_009.Fish>().FirstOrDefault(f => f.isFishing && Mathf.Abs(f.transform.position.x - 960) < 300);
                if (fish != null && player.isPlayerMove)
                {
                    UnityHost.MouseMove(fish.transform.position.x, 540);
                    Press(KeyCode.Mouse0);
                }
                return Hooked();
            }, 90));
            main.GameTimer = 0;
            UnityHost.Step();
            Assert.False(Hooked());
        }

        /// <summary>The start button, shown again after a won round, starts a round that runs its full time and one spawner.</summary>
        [Fact]
        public void FishingStartedAgainAfterAWonRoundRunsItsFullTime()
        {
            var main = Play<sjjx_009.Main>("sjjx_009");
            // Three catches win the round, and the start button is shown again.
            for (int i = 0; i < 3; i++) CatchTarget(main);
            Assert.True(main.goStart.activeSelf);
            float started = Time.time;
            main.GetComponent<sjjx_009.Btn>().OnClickBtnStart();
            // Waits GameTimerStart − started + 1, then the round must still be running.
            Frames(sjjx_009.Constans.GameTimerStart - started + 1);
            Assert.True(main.isGameStart);
        }

        /// <summary>sjjx_008's background takes its E size from the last visual check: both eyes at 0.5 (6.5 in the acuity table) give 20 / 6.5 × visionValue.</summary>
        [Fact]
        public void TheStimulationBackgroundShowsTheESizeOfTheLastVisualCheck()
        {
            var main = SignedIn();
            Check(main, "visualchack", "", "左眼:0.5;右眼:0.5");
            var bg = UnityHost.AddRoot<Sjjx_008_BgAction>();
            UnityHost.Step();
            // The expected value comes from the same formula, so with visionValue 1 it is about
            // 3.077. The text compares the float's ToString, and the material's _E is checked to
            // three decimals.
            float e = 20 / 6.5f * GameParam.visionValue;
            Assert.Equal("E值是" + e, bg.tex.text);
            Assert.Equal(e, bg.GetComponent<SpriteRenderer>().material.GetFloat("_E"), 3);
        }

        /// <summary>Six pairs (60 points) clear the first board of twelve cards and bring the second level's board of sixteen.</summary>
        [Fact]
        public void SixPairsBringTheSecondBoard()
        {
            var game = Play<sjjx_002.UIController>("sjjx_002");
            // Pairs card0 to card5 are matched in order, each adding 10, with 0.1 between pairs.
            for (int pair = 0; pair < 6; pair++)
            {
                Turn(Card("card" + pair, 0));
                Turn(Card("card" + pair, 1));
                Assert.True(Run(() => game.score == 10 * (pair + 1), 2));
                Frames(0.1f);
            }
            // The second board is in place when game2 has one child. The level becomes 2, sixteen
            // cards are present and the timer is back to TIME_SECONDS.
            Assert.True(Run(() => GameObject.Find("game2").transform.childCount == 1, 2));
            Assert.Equal(2, game.lv);
            Assert.Equal(16, All<sjjx_002.TurnAnim>().Length);
            Assert.Equal(sjjx_002.UIController.TIME_SECONDS, game.times);
        }

        /// <summary>A round ends when its three target fish are caught; Next starts the next level's round, whose goal adds 3 + level more.</summary>
        [Fact]
        public void FishingRoundEndsWithItsTargetsAndNextSetsTheNextGoal()
        {
            var main = Play<sjjx_009.Main>("sjjx_009");
            for (int i = 0; i < 3; i++) CatchTarget(main);
            Assert.False(main.isGameStart);
            Assert.True(main.goBtnNext.activeSelf);
            Assert.False(Bar.GameOverPanel.activeSelf);
            // BtnNext starts the round at once. The answer's sum becomes 4 and the goal text reads
            // "7".
            main.GetComponent<sjjx_009.Btn>().BtnNext();
            Assert.True(main.isGameStart);
            Assert.Equal(4, main.answer.sum);
            Assert.Equal("7", sjjx_009.FishgordTrigger.ins.GoalText.text);
        }
    }
}
