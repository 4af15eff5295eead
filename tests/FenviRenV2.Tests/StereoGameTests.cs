/*
 * Drives the stereo games through the shared GameScene harness. Each test loads a scene with Play,
 * acts through clicks, key presses and mouse moves, then advances time with Run or Frames until a
 * score, a panel or a flag shows. The constructor fills the check fields inherited from GameScene
 * before any Play. The link-up tests find live fruits with LinkablePair, which reads the static
 * lts_001.MapManager.TestMap that JudgeManager.CheckMap also reads; the CheckMap theory replaces
 * that map with one parsed from text. The river tests spend lives by waiting for a frog with no
 * leaf near x = 0 and jumping it into the water.
 */
using System.Linq;
using FenviRenV2.Engine;
using UnityEngine;
using Xunit;

namespace FenviRenV2.Tests
{
    /// <summary>The stereo games lts_001, Lts_004 and lts_006, each played to a score and to game over, and the link-up's rules.</summary>
    public class StereoGameTests : GameScene
    {
        public StereoGameTests()
        {
            // These are set before any Play call, so every game in this class starts from this
            // check scene, an empty result and these details.
            checkScene = "stereopsischeck";
            checkResult = "";
            checkDetails = "视差:30.00 ;";
        }

        /// <summary>Two fruits of one value that the judge lets link, or none.</summary>
        static Scripts.Base.Fruit_lts_001[] LinkablePair()
        {
            // Only fruits whose TestMap cell is not -1 count. The CheckMap theory writes an empty
            // cell as -1, so fruits already cleared but not yet gone from the scene are skipped.
            var fruits = Object.FindObjectsOfType<Scripts.Base.Fruit_lts_001>().Where(f => lts_001.MapManager.TestMap[f.X, f.Y] != -1).ToArray();
            // Pairs every fruit with every other in both orders and keeps the first pair of equal
            // Value that CheckMap accepts. FirstOrDefault gives null when none is left, and that
            // ends the loop in the link-up test.
            return (from a in fruits from b in fruits
                    where a != b && a.Value == b.Value && lts_001.JudgeManager.Instance.CheckMap(a.X, a.Y, b.X, b.Y)
                    select new[] { a, b }).FirstOrDefault();
        }

        [Fact]
        public void LinkUpClearsLinkedPairsUntilTheBoardIsClearedOrStuck()
        {
            Play<lts_001.NewController_lts_001>("lts_lianliankan");
            Assert.Equal(64, lts_001.MapManager.Instance.Maps.transform.childCount);
            var first = LinkablePair();
            // Two clicks select a pair. One linked pair scores 5, and both fruits leave Maps
            // within a second, taking it from 64 to 62.
            Click(first[0].transform.position);
            Click(first[1].transform.position);
            Assert.Equal("5", Score);
            Assert.True(Run(() => lts_001.MapManager.Instance.Maps.transform.childCount == 62, 1));
            // Keeps linking until no pair remains, so the game must end whether the board was
            // emptied or got stuck.
            for (var pair = LinkablePair(); pair != null; pair = LinkablePair())
            {
                Click(pair[0].transform.position);
                Click(pair[1].transform.position);
            }
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 1));
            // Each linked pair removed two fruits and scored 5. For example, with 4 fruits left
            // the recorded score is (64 - 4) / 2 * 5 = 150.
            Assert.Equal((64 - lts_001.MapManager.Instance.Maps.transform.childCount) / 2 * 5, TreatManager.LastGameScore);
        }

        [Fact]
        public void LinkUpLoadedAgainCollectsOnlyItsNewBoard()
        {
            Play<lts_001.NewController_lts_001>("lts_lianliankan");
            // Loads the same scene again over the running one. MapCollect must then hold only the
            // 64 nodes of the new board, not 128 with the old board's.
            Player.Commands.LoadScene("lts_lianliankan", typeof(lts_001.NewController_lts_001).FullName);
            UnityHost.Step();
            Assert.Equal(64, lts_001.MapManager.MapCollect.Values.Sum(nodes => nodes.Count));
        }
    
        [Fact]
        public void DepthOrderScoresTheNearestPictureAndEndsAfterThreeMinutes()
        {
            var level = Play<Lts_004.NewLevel_lts_004>("lts_zhaoyuanjin");
            var pictures = Object.FindObjectOfType<ShaderController>();
            // The pointer goes to picture i, whose position is an offset from the centre of a 1920
            // by 1080 screen, and then the controller's object is clicked.
            void ClickPicture(int i)
            {
                UnityHost.MouseMove(960 + pictures.positions[i].x, 540 + pictures.positions[i].y);
                Player.Commands.Click(pictures.gameObject);
            }
            // the nearest picture shown is the one whose layer stands out most
            var shown = Enumerable.Range(0, 6).Where(i => pictures.transform.Find("Image" + (i + 1)).gameObject.activeSelf).ToList();
            // The lowest _OffsetD counts as nearest; for example, offsets 3, 1 and 5 pick index 1.
            int nearest = shown.OrderBy(i => pictures.materials[i].GetFloat("_OffsetD")).First();
            // A wrong pick comes first, so a score of 1 afterwards counts the right click alone.
            ClickPicture(shown.First(i => i != nearest));
            ClickPicture(nearest);
            Assert.False(pictures.transform.Find("Image" + (nearest + 1)).gameObject.activeSelf);
            UnityHost.Step();
            Assert.Equal("1", Score);
            // Game over must come within 181 seconds, just past the three-minute limit.
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 181));
            Assert.True(level.isOver);
        }

        [Fact]
        public void DepthOrderTilesStayOverAfterGameOver()
        {
            var level = Play<Lts_004.NewLevel_lts_004>("lts_zhaoyuanjin");
            var tile = new GameObject("tile");
            new GameObject("picture").transform.SetParent(tile.transform);
            tile.AddComponent<Lts_004.NumId>().childList = new System.Collections.Generic.List<GameObject>();
            // With half a second left, the timer runs out within the next second while the bare
            // tile with its empty childList is present. A further 0.1 s must not clear isOver.
            level.timer = 0.5f;
            Assert.True(Run(() => level.isOver, 1));
            Frames(0.1f);
            Assert.True(level.isOver);
        }

        /// <summary>
        /// Gives null while no frog exists, for example between a drowning and the next spawn.
        /// </summary>
        static lts_006.PLayerController Frog() => Object.FindObjectsOfType<lts_006.PLayerController>().FirstOrDefault();

        /// <summary>
        /// True when any leaf's x lies within the given distance of x. The tests use 0.2 to mean a
        /// leaf under the frog's start and 1.2 to mean none near it.
        /// </summary>
        static bool LeafAt(float x, float within) => Object.FindObjectsOfType<lts_006.LotusInfo>().Any(l => System.Math.Abs(l.transform.position.x - x) < within);

        [Fact]
        public void FrogScoresOnTheFarBankAndTheGameEndsWhenItHasDrownedTenTimes()
        {
            var river = Play<lts_006.WaterCon>("lts_qingwaguohe");
            // Waits up to 15 seconds for a leaf to drift under x = 0, so that the first jump lands
            // on it.
            Assert.True(Run(() => LeafAt(0, 0.2f), 15));
            Press(KeyCode.UpArrow);
            Assert.NotNull(Frog().GetComponentInParent<lts_006.LotusInfo>());
            // The first press put the frog on a leaf as its child; the second reaches the far bank
            // for 10 points.
            Press(KeyCode.UpArrow);
            Assert.True(Run(() => Score == "10", 1));
            // One pass per life: wait up to 5 seconds for a frog with open water ahead, then jump
            // in. After the tenth pass the game is over and the score is still 10.
            for (int life = 10; life > 0; life--)
            {
                Assert.True(Run(() => !LeafAt(0, 1.2f) && Frog() != null, 5));
                Press(KeyCode.UpArrow);
                Frames(0.1f);
            }
            Assert.True(river.isOver);
            Assert.True(Bar.GameOverPanel.activeSelf);
            Assert.Equal("10", Score);
        }

        [Fact]
        public void FrogCarriedIntoTheWallOnItsLastLifeEndsTheGame()
        {
            var river = Play<lts_006.WaterCon>("lts_qingwaguohe");
            // the frog as wide as its leaf, so that the wall meets both at once
            river.player.GetComponent<BoxCollider>().size = Frog().GetComponent<BoxCollider>().size = Vector3.one;
            // Spends nine of the ten lives in open water, leaving the last one.
            for (int life = 10; life > 1; life--)
            {
                Assert.True(Run(() => !LeafAt(0, 1.2f) && Frog() != null, 5));
                Press(KeyCode.UpArrow);
                Frames(0.1f);
            }
            // On the last life the frog rides a leaf into the wall, and game over must follow
            // within 12 seconds.
            Assert.True(Run(() => LeafAt(0, 0.2f) && Frog() != null, 15));
            Press(KeyCode.UpArrow);
            Assert.NotNull(Frog().GetComponentInParent<lts_006.LotusInfo>());
            Assert.True(Run(() => river.isOver, 12));
            Assert.True(Bar.GameOverPanel.activeSelf);
            // The second child of the level text must read 0 once the last life is lost.
            Assert.Equal("0", Bar.GuanKaText.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text);
        }

        /// <summary>A frog swims the way it faces (turned about y when it goes left).</summary>
        [Fact]
        public void EnemyFrogsSwimTheWayTheyFace()
        {
            var frogs = Enumerable.Range(0, 16).Select(i => new GameObject("frog" + i, typeof(RectTransform)).AddComponent<Enemy_frog>()).ToArray();
            UnityHost.Step();
            // Start positions are read after one step, so the comparison begins from each frog's
            // state after its first frame.
            var start = frogs.Select(f => f.transform.position.x).ToArray();
            Frames(0.5f);
            // For each frog, a right axis pointing to negative x must go with having moved left
            // after 0.5 s, and any other heading with not having moved left.
            for (int i = 0; i < frogs.Length; i++)
                Assert.Equal(frogs[i].transform.right.x < 0, frogs[i].transform.position.x < start[i]);
        }
    
        /// <summary>Rows of TestMap: '.' empty, '#' a fruit of its own value, the two cells asked about 'A'.</summary>
        [Theory]
        [InlineData("#####/#A.A#/#####", true)]
        [InlineData("#####/#A#A#/#####", false)]
        [InlineData("####/#A.#/##A#", true)]
        [InlineData("#####/#A#A#/#.#.#/#...#/#####", true)]
        [InlineData("#######/#A#####/#.#..A#/#...###/#######", false)]
        public void CheckMapLinksWithAtMostTwoTurnsThroughEmptyCells(string rows, bool linked)
        {
            // Each '/' starts a row. Rows give the y index and characters the x index, so the map
            // is sized [width of the first row, number of rows].
            var lines = rows.Split('/');
            var map = new int[lines[0].Length, lines.Length];
            var ends = new System.Collections.Generic.List<(int x, int y)>();
            for (int y = 0; y < lines.Length; y++)
                for (int x = 0; x < lines[y].Length; x++)
                {
                    // '.' becomes -1 and 'A' becomes 0, while '#' gets 1 + x + y * width, a value
                    // unique to its cell, so no wall matches another wall or the two ends. For
                    // example, in a 5-wide map x = 2, y = 1 gives 8.
                    map[x, y] = lines[y][x] == '.' ? -1 : lines[y][x] == 'A' ? 0 : 1 + x + y * lines[y].Length;
                    if (lines[y][x] == 'A') ends.Add((x, y));
                }
            // CheckMap reads the static TestMap, so the map has to be set before the call.
            lts_001.MapManager.TestMap = map;
            Assert.Equal(linked, lts_001.JudgeManager.Instance.CheckMap(ends[0].x, ends[0].y, ends[1].x, ends[1].y));
            Assert.Equal(linked, lts_001.JudgeManager.Instance.CheckMap(-1, -1, -1, -1));
        }
    
        /// <summary>
        /// Takes the text after the full-width colon and strips the trailing double prime. For
        /// example, a tips text ending '：12.5″' gives 12.5.
        /// </summary>
        static float Disparity(UnityEngine.UI.Text tips) => float.Parse(tips.text.Split('：')[1].TrimEnd('″'));

        /// <summary>The stereo scenes show the target's disparity over the background every two seconds, as their Lua logic moves the layers.</summary>
        [Theory]
        [InlineData("lts_bianshishibiao", typeof(lts_bianshishibiao))]
        [InlineData("lts_jianshuiguo", typeof(lts_jianshuiguo))]
        [InlineData("lts_tetris", typeof(lts_tetris))]
        public void StereoSceneShowsTheTargetsDisparityEveryTwoSeconds(string scene, System.Type type)
        {
            SignedIn();
            Player.Commands.LoadScene(scene, type.FullName);
            UnityHost.Step();
            var layers = Object.FindObjectOfType<FenviRenV2.Bahaviour.RandomPoint>();
            var tips = GameObject.Find("Game").transform.Find("BottomTips").GetComponent<UnityEngine.UI.Text>();
            // The text stays empty until the first two-second update.
            Assert.Equal("", tips.text);
            // Moves layer 1 so the target stands off the background. The tips must fill within 2.1
            // s, one period plus a margin.
            layers.SetOffset(1, 10);
            Assert.True(Run(() => tips.text != "", 2.1f));
            float near = Disparity(tips);
            Assert.True(near > 0);
            // After a larger offset the text keeps the old value for 1.5 s and changes within the
            // next 0.6 s, which shows it updates on the period and not every frame.
            layers.SetOffset(1, 20);
            Frames(1.5f);
            Assert.Equal(near, Disparity(tips));
            Assert.True(Run(() => Disparity(tips) > near, 0.6f));
            // With layer 0 also at 20, the two layers match and the shown value drops to 0.
            layers.SetOffset(0, 20);
            Assert.True(Run(() => Disparity(tips) == 0, 2.1f));
            // A layer added after the build (the scene's Lua builds it) stands in the same place among the cyan copies as among the red ones.
            layers.Init();
            layers.Add(new FenviRenV2.Bahaviour.RandomImage { size = new Vector2(300, 300) });
            // Every layer's right copy must sit the same sibling-index distance from its left
            // copy, so the set of distances holds exactly one value.
            Assert.Single(layers.randomImages.Select(layer => layer.rectTransformR.GetSiblingIndex() - layer.rectTransformL.GetSiblingIndex()).Distinct());
        }
    }
}
