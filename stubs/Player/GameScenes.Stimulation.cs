// Stand-in for the stimulation games' scene prefabs (Unity data, not here): what their code looks for,
// laid out as in GameScenes.cs (1920×1080, a world unit 108 pixels). These games hold their in-game bar
// in the scene (their `ui` field), where the other games load it.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class GameScenes
    {
        /// <summary>sjcj_dadiji: the background's material, balloons ("BallSprite", three colours) rise from the spawner's box around the screen's centre.</summary>
        static GameObject ShootThePlanes()
        {
            var root = UnityHost.BlankPrefab("sjcj_dadiji");
            MainCamera(root.transform);
            var game = Part("MainAction", root.transform, Vector3.zero).AddComponent<Games_sjcj_dadiji.MainAction>();
            game.ui = SceneBar(root.transform);
            UnityHost.FillFields(game);
            Filled<Games_sjcj_dadiji.BgAction>(Part("bg", root.transform, Vector3.zero, typeof(SpriteRenderer))).mat_group = new[] { new Material(Shader.Find("Standard")) };
            var spawner = Filled<Games_sjcj_dadiji.CreatQipao>(Part("CreatQipao", root.transform, Vector3.zero));
            spawner.LimitBox.transform.localScale = Vector3.zero;
            var balloon = UnityHost.MakePrefab("Games_sjcj_dadiji.BallAction", "BallSprite");
            balloon.AddComponent<SpriteRenderer>();
            balloon.GetComponent<Games_sjcj_dadiji.BallAction>().colorBall = Sprites(3);
            balloon.AddComponent<Rigidbody2D>();
            balloon.AddComponent<CircleCollider2D>();
            spawner.QiqiuPrefabs = new[] { balloon };
            return root;
        }

        /// <summary>Gold Miner: the miner, then the two ropes (one per eye) hanging from (0, 3) with their hooks 1 below, the first one's catching, and a diamond at (0, -1).</summary>
        static GameObject GoldMiner()
        {
            var root = UnityHost.BlankPrefab("sjcj_huangjinkuanggong");
            Part("miner", root.transform, new Vector3(0, 3.5f, 0));
            var hook = Part("ropeCord", Part("rope", root.transform, new Vector3(0, 3, 0)).transform, new Vector3(0, 2, 0), typeof(global::GoldMiner.CheckObjects));
            hook.AddComponent<BoxCollider2D>().isTrigger = true;
            Part("ropeCord1", Part("rope1", root.transform, new Vector3(0, 3, 0)).transform, new Vector3(0, 2, 0));
            MainCamera(root.transform);
            Part("Diamond", root.transform, new Vector3(0, -1, 0), typeof(BoxCollider2D));
            var game = root.AddComponent<global::GoldMiner.GameManage>();
            game.ui = SceneBar(root.transform);
            UnityHost.FillFields(game);
            game.nextbg.SetActive(false);
            return root;
        }

        /// <summary>sjcj_005: the craft at (-4, 0), falling (gravity scale 1, Unity's default); walls come from x 8, a gap 8 high ("Door") between them; the sky's edge ("WallTop") at y 6.</summary>
        static GameObject FlyTheHelicopter()
        {
            var root = UnityHost.BlankPrefab("sjcj_zhishengjifeiya");
            MainCamera(root.transform);
            Part("bg", root.transform, Vector3.zero, typeof(Sjcj_005_bgRoll));
            Part("WallTop", root.transform, new Vector3(0, 6, 0), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(20, 1);
            var craft = Part("plane", root.transform, new Vector3(-4, 0, 0), typeof(Rigidbody2D));
            craft.GetComponent<Rigidbody2D>().gravityScale = 1;
            craft.AddComponent<CircleCollider2D>().isTrigger = true;
            var game = craft.AddComponent<Sjcj_005_MainAction>();
            game.plane_born_point = Part("plane_born_point", root.transform, new Vector3(-4, 0, 0));
            game.wallbornpoint = Part("wallbornpoint", root.transform, new Vector3(8, -2, 0)).transform;
            var wall = UnityHost.MakePrefab("Sjcj_005_MoveAction", "WallGroup");
            Part("Door", wall.transform, Vector3.zero, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(1, 8);
            foreach (var y in new[] { 6, -6 })
                Part("Wall", wall.transform, new Vector3(0, y, 0), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(1, 4);
            game.wallPrefab = wall;
            game.cloudGroup = new[] { UnityHost.BlankPrefab("cloud") };
            game.ui = SceneBar(root.transform);
            UnityHost.FillFields(game);
            return root;
        }

        /// <summary>Pinyin eggs: an overlay canvas; the cannon's pivot (batteryParent) under the root, the start and next-level panels, the prompt and the bullets' parent.</summary>
        static GameObject PinyinEggs()
        {
            var root = UnityHost.BlankPrefab("sjcj_pinyincaidan");
            root.AddComponent<Canvas>();
            MainCamera(root.transform);
            var start = Part("start", root.transform, Vector3.zero);
            Part("startBtn", start.transform, Vector3.zero, typeof(Button));
            Part("btnNext", Part("levelSpeek", root.transform, Vector3.zero).transform, Vector3.zero, typeof(Button));
            var tips = Part("imgTipsPinyin", root.transform, Vector3.zero);
            foreach (var t in new[] { "txtLeft", "txtRight" }) Part(t, tips.transform, Vector3.zero, typeof(Text));
            Part("imgTimeBG", root.transform, Vector3.zero);
            Part("bg2", root.transform, Vector3.zero);
            var gameRoot = root.AddComponent<global::PinyinEggs.GameRoot>();
            gameRoot.ui = SceneBar(root.transform);
            gameRoot.bornParent = Part("bornParent", root.transform, Vector3.zero).transform;
            gameRoot.bornPrefabs = Part("bornPrefabs", root.transform, Vector3.zero).AddComponent<global::PinyinEggs.BornPrefabs>();
            UnityHost.FillFields(gameRoot);
            var pivot = Part("batteryParent", root.transform, Vector3.zero);
            var cannon = Part("battery", pivot.transform, Vector3.zero).AddComponent<global::PinyinEggs.RotateBattery>();
            cannon.batteryParent = pivot;
            cannon.battery = cannon.gameObject;
            cannon.ui = gameRoot.ui;
            UnityHost.FillFields(cannon);
            return root;
        }

        /// <summary>Star detective: the bar, and the game's UI two levels under the root (its logic is not C#).</summary>
        static GameObject StarDetective()
        {
            var root = UnityHost.BlankPrefab("stardetective");
            MainCamera(root.transform);
            SceneBar(root.transform);
            Part("stardetectiveUI", Part("Canvas", root.transform, Vector3.zero).transform, Vector3.zero, typeof(stardetectiveUI));
            return root;
        }

        /// <summary>Dragon and snake: the bar, whose scaler matches the screen's height (its logic is not C#).</summary>
        static GameObject DragonAndSnake()
        {
            var root = UnityHost.BlankPrefab("dragonandsnake");
            MainCamera(root.transform);
            var game = root.AddComponent<dragonandsnake>();
            game.ui = SceneBar(root.transform);
            game.ui.gameObject.AddComponent<CanvasScaler>().matchWidthOrHeight = 1;
            return root;
        }
    }
}
