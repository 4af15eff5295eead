// Stand-in for the fine-vision game scenes' prefabs (sjjx_001 – sjjx_009; Unity data, not here), laid out
// as in GameScenes.cs: the objects that their code looks for, the in-game bar in their `ui` fields.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class GameScenes
    {
        /// <summary>The component T on go, its fields set as the scene holds them, the other references filled with placeholders.</summary>
        static T With<T>(GameObject go, Action<T> set) where T : Component
        {
            var c = go.AddComponent<T>();
            set(c);
            UnityHost.FillFields(c);
            return c;
        }

        static GameObject Labelled(string name, Transform parent, Vector3 position, string text)
        {
            var go = Part(name, parent, position);
            go.AddComponent<Text>().text = text;
            return go;
        }

        /// <summary>sjjx_001: the ball above the paddle at y -4, the floor at y -5; the ball is launched straight down (the four launch points
        /// below it); the first level's two bricks at (0, -3) (in the ball's way) and (6, 3).</summary>
        static GameObject BrickBreaker()
        {
            var root = UnityHost.BlankPrefab("sjjx_dazhuankuai");
            MainCamera(root.transform);
            var ball = UnityHost.MakePrefab("sjjx_001.BollController_sjjx_001", "boll");
            ball.tag = "boll";
            ball.AddComponent<Rigidbody>();
            ball.AddComponent<BoxCollider>();
            var first = UnityEngine.Object.Instantiate(ball, root.transform);
            first.name = "boll";
            first.transform.position = new Vector3(0, -1, 0);
            var points = Part("forcesPoint", root.transform, Vector3.zero);
            for (int i = 0; i < 4; i++) Part("point" + i, points.transform, new Vector3(0, -10, 0));
            Part("insPoint", root.transform, new Vector3(0, -1, 0));
            var paddle = Part("borad", root.transform, new Vector3(0, -4, 0), typeof(BoxCollider));
            paddle.transform.localScale = new Vector3(10, 0.5f, 1);
            UnityHost.FillFields(paddle.AddComponent<sjjx_001.BoradController_sjjx_001>());
            var floor = Part("floor", root.transform, new Vector3(0, -5, 0), typeof(BoxCollider), typeof(sjjx_001.FloorTrigger_sjjx_001));
            floor.transform.localScale = new Vector3(80, 1, 1);
            var level = Part("level0", root.transform, Vector3.zero);
            foreach (var p in new[] { new Vector3(0, -3, 0), new Vector3(6, 3, 0) })
            {
                var brick = Part("brick", level.transform, p, typeof(MeshRenderer), typeof(BoxCollider));
                With<sjjx_001.Bricks_sjjx_001>(brick, b => b.HP = 1);
            }
            level.SetActive(false);
            With<sjjx_001.NewLevelController_sjjx_001>(Part("levels", root.transform, Vector3.zero), l =>
            {
                l.levelList = new System.Collections.Generic.List<GameObject> { level };
                l.list_Texts = Enumerable.Range(0, 5).Select(i => new Texture2D(1, 1)).ToList();
            });
            With<sjjx_001.NewController_sjjx_001>(Part("controller", root.transform, Vector3.zero), c =>
            {
                c.ui = SceneBar(root.transform);
                c.instanBrick = ball;
                c.brickList = new System.Collections.Generic.List<GameObject>();
            });
            return root;
        }

        /// <summary>sjjx_002: the boards of the three levels (12, 16 and 24 cards two units apart, a pair's cards sharing a name), the holders
        /// they are put under ("game1" – "game3") and the card comparer ("GameController").</summary>
        static GameObject FlipCards()
        {
            var root = UnityHost.BlankPrefab("sjjx_002");
            MainCamera(root.transform);
            Part("GameController", root.transform, Vector3.zero, typeof(sjjx_002.GameController), typeof(sjjx_002.NumManager));
            GameObject Board(int n)
            {
                var board = Part("board" + n, root.transform, Vector3.zero);
                int cols = n / 4;
                for (int i = 0; i < n; i++)
                {
                    var card = Part("card" + i % (n / 2), board.transform, new Vector3((i % cols - (cols - 1) / 2f) * 2, (i / cols - 1.5f) * 2, 0),
                        typeof(BoxCollider), typeof(Animation), typeof(sjjx_002.TurnAnim));
                }
                board.SetActive(false);
                return board;
            }
            for (int i = 1; i <= 3; i++) Part("game" + i, root.transform, Vector3.zero);
            With<sjjx_002.UIController>(Part("UIController", root.transform, Vector3.zero), c =>
            {
                c.ui = SceneBar(root.transform);
                c.game1 = Board(12);
                c.game2 = Board(16);
                c.game3 = Board(24);
            });
            return root;
        }

        /// <summary>pintu (sjjx_003): two level panels, each spawning a picture of two pieces (at x -3, y ±1.5) and their slots (x 2, y ±1.5,
        /// further apart than the 2.1 units a drop may miss by); solving the first shows the second.</summary>
        static GameObject Jigsaw()
        {
            var root = UnityHost.BlankPrefab("pintu");
            MainCamera(root.transform);
            Part("Camera", root.transform, Vector3.zero, typeof(Camera), typeof(Pintu_CaSize));
            GameObject Panel(int level)
            {
                var picture = UnityHost.BlankPrefab("picture" + level);
                var slots = Part("points" + level, picture.transform, Vector3.zero);
                for (int i = 0; i < 2; i++)
                {
                    Part("slot" + i, slots.transform, new Vector3(2, 1.5f - 3 * i, 0));
                    With<sjjx_003.Picture_sjjx_003>(Part("piece" + i, picture.transform, new Vector3(-3, 1.5f - 3 * i, 0), typeof(BoxCollider)), p => p.id = i);
                }
                With<sjjx_003.GameController_sjjx_003>(picture, g => { g.pointName = "points" + level; g.levelNum = level; });
                var panel = Part("level" + level, root.transform, Vector3.zero);
                panel.AddComponent<NewReplayeGame_pintu>().gameObj = picture;
                panel.SetActive(false);
                return panel;
            }
            With<sjjx_003.NewLevelController_sjjx_003>(Part("LevelController", root.transform, Vector3.zero), c =>
            {
                c.ui = SceneBar(root.transform);
                c.levelList = new System.Collections.Generic.List<GameObject> { Panel(1), Panel(2) };
            });
            return root;
        }

        /// <summary>sjjx_004: the number cards 0 – 9 of each side (hidden until drawn), the operator, and the four answers in a row at y -3
        /// (x -3, -1, 1, 3).</summary>
        static GameObject ArithmeticCards()
        {
            var root = UnityHost.BlankPrefab("sjjx_004");
            MainCamera(root.transform);
            Part("NumManager", root.transform, Vector3.zero, typeof(sjjx_004.NumManager));
            Filled<sjjx_004.Jiajian>(Part("sumOrSub", root.transform, Vector3.zero));
            foreach (var side in new[] { "Num1Img", "Num2Img" })
            {
                var cards = Part(side, root.transform, Vector3.zero);
                for (int i = 0; i < 10; i++) Part("num" + i, cards.transform, Vector3.zero).AddComponent<sjjx_004.NumID>().numID = i;
                foreach (Transform card in cards.transform) card.gameObject.SetActive(false);
            }
            var answers = Part("anList", root.transform, Vector3.zero);
            for (int i = 0; i < 4; i++)
            {
                var answer = Labelled("an" + i, answers.transform, new Vector3(-3 + 2 * i, -3, 0), "0");
                answer.AddComponent<BoxCollider>();
                answer.AddComponent<sjjx_004.Decides>().t = answer.GetComponent<Text>();
            }
            With<sjjx_004.GameController>(Part("GameController", root.transform, Vector3.zero), c => c.ui = SceneBar(root.transform));
            return root;
        }

        /// <summary>sjjx_005 (sjjx_shuzitaoquan): eleven numbered sticks in a row at y -2 (x -5 … 5), the numbers of the range 0 – 10.</summary>
        static GameObject RingToss()
        {
            var root = UnityHost.BlankPrefab("sjjx_shuzitaoquan");
            MainCamera(root.transform);
            Part("moveRing", root.transform, new Vector3(0, 3, 0));
            var ring = UnityHost.MakePrefab("sjjx_005.RingMove_sjjx_005", "ring");
            ring.AddComponent<SpriteRenderer>();
            var texts = new TextMesh[11];
            for (int i = 0; i < 11; i++)
            {
                var stick = Part("stick" + i, root.transform, new Vector3(i - 5, -2, 0), typeof(BoxCollider), typeof(sjjx_005.Sticks_sjjx_005));
                texts[i] = Part("num", stick.transform, stick.transform.position).AddComponent<TextMesh>();
                texts[i].text = "0";
                Part("arm", stick.transform, stick.transform.position + Vector3.up);
            }
            With<sjjx_005.NewGameController_sjjx_005>(Part("controller", root.transform, Vector3.zero), c =>
            {
                c.numTextArray = texts;
                c.level = 10;
                c.ring = ring;
            });
            With<sjjx_005.NewLevelController_sjjx_005>(Part("LevelController", root.transform, Vector3.zero), c => c.ui = SceneBar(root.transform));
            return root;
        }

        /// <summary>sjjx_007: six holes in two rows (x -4, 0, 4; y 1 and -2); the last one's animal is not to be hit.</summary>
        static GameObject WhackAMole()
        {
            var root = UnityHost.BlankPrefab("sjjx_007");
            MainCamera(root.transform);
            Filled<Games_sjjx_007.BgAction>(Part("Bg", root.transform, Vector3.zero, typeof(SpriteRenderer))).mat_group = new[] { new Material(Shader.Find("Standard")) };
            for (int i = 0; i < 6; i++)
            {
                var hole = Part("hole" + i, root.transform, new Vector3(-4 + 4 * (i % 3), i < 3 ? 1 : -2, 0), typeof(SpriteRenderer), typeof(BoxCollider));
                hole.AddComponent<Games_sjjx_007.Mole>().Bed = i < 5;
            }
            var red = Part("Red_Screen", root.transform, Vector3.zero, typeof(Image), typeof(Games_sjjx_007.Fade));
            red.GetComponent<Image>().color = new Color(1, 0, 0, 0);
            With<Games_sjjx_007.Mole_Manager>(Part("Mole_Manager", root.transform, Vector3.zero), m =>
            {
                m.ui = SceneBar(root.transform);
                m.Red_Screen = red;
            });
            return root;
        }

        /// <summary>sjjx_009: a canvas of 1920×1080 units: the rod (player) at y 640 with its hook 40 below, the fish swimming in from
        /// either side at y 200 – 250, the well's bottom (a wall) at y 50, the five kinds' tallies ("ScoreBg").</summary>
        static GameObject Fishing()
        {
            var root = UnityHost.BlankPrefab("sjjx_009");
            MainCamera(root.transform);
            var tallies = Part("ScoreBg", root.transform, Vector3.zero);
            for (int i = 0; i < 5; i++) Labelled("tally", Part("fish" + i, tallies.transform, Vector3.zero).transform, Vector3.zero, "");
            var player = Part("player", root.transform, new Vector3(960, 640, 0));
            var line = Part("line", player.transform, player.transform.position);
            var hook = Part("hook", line.transform, new Vector3(960, 600, 0));
            hook.transform.localScale = new Vector3(40, 40, 1);
            hook.AddComponent<BoxCollider>().isTrigger = true;
            var trigger = With<sjjx_009.FishgordTrigger>(hook, t => t.txtFishScore = new Text[5]);
            With<sjjx_009.Player>(player, p => p.fishgord = trigger);
            var wall = Part("bottom", root.transform, new Vector3(960, 50, 0), typeof(BoxCollider));
            wall.tag = "gofishing_wall";
            wall.transform.localScale = new Vector3(4000, 20, 1);
            var fishes = Enumerable.Range(0, 5).Select(i =>
            {
                var fish = UnityHost.MakePrefab("sjjx_009.Fish", "fish" + i);
                fish.tag = "gofishing_fish";
                fish.AddComponent<BoxCollider>();
                fish.transform.localScale = new Vector3(120, 60, 1);
                return fish;
            }).ToArray();
            var fishParent = Part("fishes", root.transform, Vector3.zero);
            var born = With<sjjx_009.BornPrefab>(Part("born", root.transform, Vector3.zero), b =>
            {
                b.bornLeft = Part("bornLeft", root.transform, new Vector3(0, 200, 0)).transform;
                b.bornRight = Part("bornRight", root.transform, new Vector3(1920, 200, 0)).transform;
                b.fishArr = fishes;
                b.parent = fishParent.transform;
            });
            var answer = Part("answer", root.transform, Vector3.zero);
            Part("icon", answer.transform, Vector3.zero, typeof(Image));
            var icons = Enumerable.Range(0, 5).Select(i => Part("kind" + i, answer.transform, Vector3.zero, typeof(Image))).ToArray();
            var start = Part("start", root.transform, Vector3.zero);
            Part("btnStart", start.transform, Vector3.zero);
            var audio = With<sjjx_009.AudioSvc>(Part("audio", root.transform, Vector3.zero), a => a.clip = new AudioClip[4]);
            var main = Part("Main", root.transform, Vector3.zero);
            tallies.transform.SetParent(main.transform);
            With<sjjx_009.Btn>(main, b => b.fishgordTrigger = trigger);
            With<sjjx_009.Main>(main, m =>
            {
                m.ui = SceneBar(root.transform);
                m.goPlayer = player;
                m.goStart = start;
                m.bornPrefab = born;
                m.audioSvc = audio;
                m.answer = answer.AddComponent<sjjx_009.Answer>();
                m.answer.sprites = icons;
            });
            return root;
        }
    }
}
