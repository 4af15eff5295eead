// Stand-in for the game scenes' prefabs (Unity data, not here): for each game scene, the objects that
// its code looks for by name, tag or field, with the arrays and templates that the scene would hold
// (targets, pieces, picture pairs), laid out on a 1920×1080 screen seen by an orthographic camera of
// size 5 at (0, 0, -10): a world unit is 108 pixels and the screen's centre is (960, 540).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
    public static partial class GameScenes
    {
        /// <summary>The prefab of a game scene, by scene name; the root of the scene carries rootType.</summary>
        public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>
        {
            ["tss_dacaidan"] = EggShooting,
            ["tss_kuangtaodongwu"] = FrameTheAnimal,
            ["tss_sheqiqiu"] = Balloons,
            ["tss_tetris"] = Tetris,
            ["tss_happyshooting"] = TargetShooting,
            ["tss_zhaopipei"] = PicturePairs,
            ["sjcj_dadiji"] = ShootThePlanes,
            ["sjcj_huangjinkuanggong"] = GoldMiner,
            ["sjcj_zhishengjifeiya"] = FlyTheHelicopter,
            ["sjcj_pinyincaidan"] = PinyinEggs,
            ["stardetective"] = StarDetective,
            ["dragonandsnake"] = DragonAndSnake,
            ["pickingeggs"] = PickingEggs,
            ["countingtheanimals"] = CountingAnimals,
            ["maze"] = Maze,
            ["sjjx_caibilainshuzi"] = TraceTheOutline,
            ["sjjx_016"] = WhichWay,
            ["sjjx_017"] = TrackTheE,
            ["sjjx_dazhuankuai"] = BrickBreaker,
            ["sjjx_002"] = FlipCards,
            ["pintu"] = Jigsaw,
            ["sjjx_004"] = ArithmeticCards,
            ["sjjx_shuzitaoquan"] = RingToss,
            ["sjjx_007"] = WhackAMole,
            ["sjjx_009"] = Fishing,
            ["lts_lianliankan"] = FruitLinkUp,
            ["lts_zhaoyuanjin"] = DepthOrder,
            ["lts_qingwaguohe"] = FrogCrossing,
            ["rhs_weixiaogou"] = SmilingDog,
            ["rhs_zhaoxiangtong"] = MatchingPicture,
            ["lts_bianshishibiao"] = () => StereoView<lts_bianshishibiao>("lts_bianshishibiao"),
            ["lts_jianshuiguo"] = () => StereoView<lts_jianshuiguo>("lts_jianshuiguo"),
            ["lts_tetris"] = () => StereoView<lts_tetris>("lts_tetris"),
            ["rhs_tetris"] = FusionTetris,
        };

        /// <summary>The component prefabs that the games load, by path: the in-game bar, the rank panel and the fusion monitor (its texts).</summary>
        public static readonly Dictionary<string, Func<GameObject>> Components = new Dictionary<string, Func<GameObject>>
        {
            ["Assets/Res/Prefabs/Components/UIFrame.prefab"] = Bar,
            ["Assets/Res/Prefabs/Components/rank.prefab"] = Rank,
            ["Assets/Res/Prefabs/Components/FusionMonitor.prefab"] = FusionMonitor,
        };

        /// <summary>The fusion monitor: its texts; the engine is handed to it when it is loaded.</summary>
        static GameObject FusionMonitor()
        {
            var monitor = UnityHost.MakePrefab("FusionMonitor");
            var c = monitor.GetComponent<global::FusionMonitor>();
            UnityEngine.Object.DestroyImmediate(c.move.gameObject);
            c.move = null;
            return monitor;
        }

        /// <summary>The ranking panel: Rank, and the Lua component whose script (not here) would fill it: an empty one.</summary>
        static GameObject Rank()
        {
            var rank = UnityHost.MakePrefab("Rank", "rank");
            Filled<FenviRenV2.Bahaviour.LuaCompontent>(rank).scriptFile = new TextAsset("") { name = "rank" };
            return rank;
        }

        /// <summary>The in-game bar: its three box backgrounds, the help and game-over panels hidden.</summary>
        static GameObject Bar()
        {
            var bar = UnityHost.BlankPrefab("UIFrame");
            Part("TipsPanel", bar.transform, Vector3.zero, typeof(AudioSource)).SetActive(false);
            var gameOver = Part("GameOverPanel", bar.transform, Vector3.zero);
            Part("RankBtn", gameOver.transform, Vector3.zero);
            gameOver.SetActive(false);
            Filled<UIFrameEventAction>(bar).SpritesTopLeft = Sprites(3);
            return bar;
        }

        /// <summary>The in-game bar as a part of the scene, for the games that hold it in a field (`ui`).</summary>
        static UIFrameEventAction SceneBar(Transform root)
        {
            var bar = Bar();
            bar.transform.SetParent(root);
            return bar.GetComponent<UIFrameEventAction>();
        }

        static GameObject Part(string name, Transform parent, Vector3 position, params Type[] types)
        {
            var go = UnityHost.Placeholder(name, parent);
            go.transform.position = position;
            foreach (var t in types) go.AddComponent(t);
            return go;
        }

        static T Filled<T>(GameObject go) where T : Component
        {
            var c = go.GetComponent<T>() ?? go.AddComponent<T>();
            UnityHost.FillFields(c);
            return c;
        }

        internal static Sprite[] Sprites(int n, int first = 0) => Enumerable.Range(first, n).Select(i =>
        {
            var s = Sprite.Create(null, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            s.name = i.ToString();
            return s;
        }).ToArray();

        static void MainCamera(Transform root)
        {
            var cam = Part("Main Camera", root, new Vector3(0, 0, -10), typeof(Camera), typeof(AudioSource));
            cam.tag = "MainCamera";
        }

        /// <summary>tss_001: the control on "EventSystem" (the bullets look it up there), three eggs above a cannon at (0, -4).</summary>
        static GameObject EggShooting()
        {
            var root = UnityHost.BlankPrefab("tss_dacaidan");
            MainCamera(root.transform);
            var control = Part("EventSystem", root.transform, Vector3.zero).AddComponent<Tss_001_MainControl>();
            control.ballGroup = Part("ballGroup", root.transform, Vector3.zero);
            for (int i = 0; i < 3; i++)
            {
                var egg = Part("BallSprite" + i, control.ballGroup.transform, new Vector3(-3 + 3 * i, 2, 0), typeof(SpriteRenderer), typeof(CircleCollider2D));
                egg.AddComponent<ColorBlueAndRed>().Color = Color.blue;
                egg.AddComponent<Tss_001_BallAction>().colorBall = Sprites(7);
            }
            UnityHost.FillFields(control);
            var cannon = Part("Pao", root.transform, new Vector3(0, -4, 0)).AddComponent<Tss_001_PaoAction>();
            cannon.shootPoint = Part("shootPoint", cannon.transform, new Vector3(0, -4, 0));
            var bullet = UnityHost.MakePrefab("Tss_001_BulletAction", "Bullet");
            bullet.AddComponent<Rigidbody2D>();
            bullet.AddComponent<CircleCollider2D>().isTrigger = true;
            cannon.bulletPrefab = bullet;
            UnityHost.FillFields(cannon);
            return root;
        }

        /// <summary>tss_002: one animal (six pictures) and its slot, which the arrow keys move.</summary>
        static GameObject FrameTheAnimal()
        {
            var root = UnityHost.MakePrefab("tss_002.ktdw", "tss_kuangtaodongwu");
            MainCamera(root.transform);
            var game = root.GetComponent<tss_002.ktdw>();
            var animal = UnityHost.MakePrefab("tss_002.AinmalControlelr", "Animal");
            animal.AddComponent<BoxCollider>();
            for (int i = 0; i < 6; i++) Part("picture" + i, animal.transform, Vector3.zero, typeof(SpriteRenderer));
            var coop = UnityHost.MakePrefab("tss_002.MoveController", "Coop");
            coop.AddComponent<SpriteRenderer>();
            coop.AddComponent<tss_002.TriggerDecide>();
            coop.AddComponent<BoxCollider>().isTrigger = true;
            game.animalList = new List<GameObject> { animal };
            game.coopList = new List<GameObject> { coop };
            return root;
        }

        /// <summary>tss_003: balloons rise from the screen's centre.</summary>
        static GameObject Balloons()
        {
            var root = UnityHost.MakePrefab("Tss_003_MainAction", "tss_sheqiqiu");
            MainCamera(root.transform);
            var spawner = Filled<Tss_003_CreatQipao>(Part("CreatQipao", root.transform, Vector3.zero));
            spawner.LimitBox.transform.localScale = Vector3.zero;
            var balloon = UnityHost.MakePrefab("Tss_003_BallAction", "BallSprite");
            balloon.AddComponent<Rigidbody2D>();
            balloon.AddComponent<CircleCollider2D>();
            balloon.AddComponent<ColorBlueAndRed>();
            spawner.QiqiuPrefabs = new[] { balloon };
            return root;
        }

        /// <summary>tss_004: the controller with its managers and states, the grid ("Model") and panels ("View", the restart button and game-over panel hidden); the pieces are 2×2 squares.</summary>
        static GameObject Tetris()
        {
            var root = UnityHost.BlankPrefab("tss_tetris");
            MainCamera(root.transform);
            Filled<tss_004.CameraManager_>(root);
            Filled<tss_004.AudioManager_>(root);
            Part("Model", root.transform, Vector3.zero, typeof(tss_004.Model_)).tag = "Model";
            var view = Filled<tss_004.View_>(Part("View", root.transform, Vector3.zero));
            view.gameObject.tag = "View";
            view.restartButton.SetActive(false);
            view.gameOverUI.SetActive(false);
            Part("Menu", root.transform, Vector3.zero, typeof(tss_004.MenuState_));
            Part("Play", root.transform, Vector3.zero, typeof(tss_004.PlayState_));
            Part("Colors", root.transform, Vector3.zero, typeof(Color_elus_tss));
            var square = UnityHost.MakePrefab("tss_004.Shape_", "Square");
            Part("Pivot", square.transform, new Vector3(0.5f, 0.5f, 0));
            for (int i = 0; i < 4; i++)
                Part("Block" + i, square.transform, new Vector3(i % 2, i / 2, 0), typeof(SpriteRenderer)).tag = "Block";
            Filled<tss_004.GameManager_>(root).shapes = new[] { square.GetComponent<tss_004.Shape_>() };
            Filled<tss_004.Ctrl_>(root);
            return root;
        }

        /// <summary>tss_005: three target boards at x = -4, 0, 4 (screen x 528, 960, 1392; y 540), shown one at a time; a board shown
        /// spawns a target ("ObjMove") at its centre, which drifts up.</summary>
        static GameObject TargetShooting()
        {
            var root = UnityHost.MakePrefab("Games_tss_005.MainAction", "tss_happyshooting");
            MainCamera(root.transform);
            var game = root.GetComponent<Games_tss_005.MainAction>();
            var target = UnityHost.MakePrefab("Games_tss_005.BallAction", "ObjMove");
            target.AddComponent<SpriteRenderer>();
            target.AddComponent<CircleCollider2D>();
            target.AddComponent<Rigidbody2D>();
            target.GetComponent<Games_tss_005.BallAction>().colorBall = Sprites(3);
            game.Bazi_objs = Enumerable.Range(0, 3).Select(i =>
            {
                var board = Part("Bazi" + i, root.transform, new Vector3(-4 + 4 * i, 0, 0), typeof(SpriteRenderer));
                var spawner = Filled<Games_tss_005.CreatModel_A>(Part("CreatModel", board.transform, board.transform.position));
                spawner.QiqiuPrefabs = new[] { target };
                spawner.LimitBox.transform.localScale = Vector3.zero;
                board.SetActive(false);
                return board;
            }).ToArray();
            return root;
        }

        /// <summary>tss_006: four red pictures at x = -4 and their blue pairs at x = 4, rows y = 3, 1, -1, -3.</summary>
        static GameObject PicturePairs()
        {
            var root = UnityHost.MakePrefab("tss_006.LevelController_tss_006", "tss_zhaopipei");
            MainCamera(root.transform);
            Part("Colors", root.transform, Vector3.zero, typeof(Color_zpp));
            var redPoint = Part("redPoint", root.transform, Vector3.zero);
            var bluePoint = Part("bluePoint", root.transform, Vector3.zero);
            Part("object", root.transform, Vector3.zero);
            var controller = root.AddComponent<tss_006.Controller_tss_006>();
            controller.redPrefabsList = new List<GameObject>();
            controller.bluePrefabsList = new List<GameObject>();
            var sprites = Sprites(4, 1);
            for (int i = 0; i < 4; i++)
            {
                Part("red" + i, redPoint.transform, new Vector3(-4, 3 - 2 * i, 0));
                Part("blue" + i, bluePoint.transform, new Vector3(4, 3 - 2 * i, 0));
                foreach (var list in new[] { controller.redPrefabsList, controller.bluePrefabsList })
                {
                    var picture = UnityHost.MakePrefab("tss_006.FruitController_tss_006", "Picture" + sprites[i].name);
                    picture.AddComponent<SpriteRenderer>().sprite = sprites[i];
                    picture.AddComponent<BoxCollider>();
                    list.Add(picture);
                }
            }
            UnityHost.FillFields(controller);
            return root;
        }
    }
}
