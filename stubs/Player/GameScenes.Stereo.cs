// Stand-in for the stereo and fusion game scenes' prefabs (lts_*, rhs_*), laid out as GameScenes.cs says.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
    public static partial class GameScenes
    {
        /// <summary>A material as the scene's art holds it, by name.</summary>
        static Material Mat(string name) => new Material(UnityEngine.Shader.Find(name)) { name = name };

        /// <summary>lts_001: an 8×8 board of four fruits, a fruit 1.4 × 1 wide at (1.4 column, 0.13 - row), the camera over its centre (6.3, -4.37).</summary>
        static GameObject FruitLinkUp()
        {
            var root = UnityHost.BlankPrefab("lts_lianliankan");
            MainCamera(root.transform);
            root.transform.Find("Main Camera").position = new Vector3(6.3f, -4.37f, -10);
            var main = Part("Game", root.transform, Vector3.zero);
            var map = main.AddComponent<lts_001.MapManager>();
            map.xxx = 8;
            map.yyy = 8;
            map.Maps = Part("Maps", main.transform, Vector3.zero);
            map.FruitPrefabs = Enumerable.Range(0, 4).Select(i =>
            {
                var fruit = UnityHost.MakePrefab("Scripts.Base.Fruit_lts_001", "Fruit" + i);
                fruit.AddComponent<SpriteRenderer>().material = Mat("shader1lts001");
                fruit.AddComponent<BoxCollider2D>().size = new Vector2(1.4f, 1);
                return fruit.GetComponent<Scripts.Base.Fruit_lts_001>();
            }).ToArray();
            main.AddComponent<lts_001.GameManager>();
            main.AddComponent<lts_001.JudgeManager>();
            main.AddComponent<lts_001.DrawLine>();
            Filled<lts_001.ShuiguoShaderController_lts_001>(main);
            Filled<lts_001.NewController_lts_001>(main);
            Part("Timer", main.transform, Vector3.zero, typeof(UnityEngine.UI.Slider)).GetComponent<UnityEngine.UI.Slider>().value = 1;
            main.transform.Find("Timer").gameObject.AddComponent<lts_001.Timer_lts_001>();
            return root;
        }
    
        /// <summary>Lts_004: six pictures on the canvas "Canvas" (reference 1920×1080), at screen pixels (360 + 600 column, 740 - 400 row), clicked nearest first.</summary>
        static GameObject DepthOrder()
        {
            var root = UnityHost.BlankPrefab("lts_zhaoyuanjin");
            MainCamera(root.transform);
            var game = Part("Game", root.transform, Vector3.zero);
            Filled<Lts_004.NewLevel_lts_004>(game);
            Filled<Lts_004.GameController>(game);
            var canvas = Part("Canvas", root.transform, Vector3.zero, typeof(UnityEngine.UI.CanvasScaler));
            canvas.GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
            var pictures = Part("RawImage", canvas.transform, Vector3.zero);
            for (int i = 0; i < 6; i++) Part("Image" + (i + 1), pictures.transform, Vector3.zero, typeof(UnityEngine.UI.Image));
            var shader = Filled<ShaderController>(pictures);
            shader.materials = Enumerable.Range(0, 6).Select(i => Mat("lts004_" + i)).ToList();
            shader.positions = Enumerable.Range(0, 6).Select(i => new Vector2(-600 + 600 * (i % 3), 200 - 400 * (i / 3))).ToList();
            shader.size = new Vector2(300, 300);
            return root;
        }

        /// <summary>
        /// lts_006: the frog starts on the bank at (0, -3); the river is one lane at y = -1.5 (x from -10 to 10), where leaves
        /// come from x = 3 every 5 s and drift left to the wall at x = -6; the far bank (the goal) is at y = 0.
        /// </summary>
        static GameObject FrogCrossing()
        {
            var root = UnityHost.BlankPrefab("lts_qingwaguohe");
            MainCamera(root.transform);
            var point = Part("point", root.transform, new Vector3(0, -3, 0)).transform;
            var player = UnityHost.MakePrefab("lts_006.PLayerController", "Player");
            player.tag = "Player";
            player.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 1);
            var water = Part("GameController", root.transform, new Vector3(0, -1.5f, 0));
            var box = water.AddComponent<BoxCollider>();
            box.size = new Vector3(20, 1.2f, 1);
            box.isTrigger = true;
            var con = water.AddComponent<lts_006.WaterCon>();
            con.player = player;
            con.point = point;
            con.m1 = Mat("lts006");
            UnityHost.FillFields(con);
            var leaf = UnityHost.MakePrefab("lts_006.LotusInfo", "LotusLeaf");
            leaf.AddComponent<BoxCollider>().isTrigger = true;
            Part("seat", leaf.transform, Vector3.zero);
            var spawner = Part("CreateLotusLeafs", root.transform, new Vector3(3, -1.5f, 0)).AddComponent<lts_006.CreateLotusLeafs>();
            spawner.lotusTime = 5;
            spawner.lotusLeafs = leaf;
            spawner.lotesLeafs2 = leaf;
            var wall = Part("Wall", root.transform, new Vector3(-6, -1.5f, 0));
            wall.AddComponent<BoxCollider>().isTrigger = true;
            wall.tag = "wall";
            var wallCon = wall.AddComponent<lts_006.WallCon>();
            wallCon.player = player;
            wallCon.point = point;
            var goal = Part("WinPoints", root.transform, Vector3.zero);
            var goalBox = goal.AddComponent<BoxCollider>();
            goalBox.size = new Vector3(20, 1, 1);
            goalBox.isTrigger = true;
            var win = goal.AddComponent<lts_006.WinPoints>();
            win.player = player;
            win.point = point;
            return root;
        }
    
        /// <summary>A stereo view (RandomPoint_Dog) under the canvas: the background, the dog at screen pixel (960, 740) and the foods at (560, 340) and (1360, 340), 300 pixels wide.</summary>
        static FenviRenV2.Bahaviour.RandomPoint_Dog DogView(string name, Transform canvas, int foods)
        {
            var view = Part(name, canvas, Vector3.zero);
            Part("Image", view.transform, Vector3.zero, typeof(UnityEngine.UI.Image));
            var dog = Filled<FenviRenV2.Bahaviour.RandomPoint_Dog>(view);
            dog.randomImages = new[] { Vector2.zero, new Vector2(0, 200), new Vector2(-400, -200), new Vector2(400, -200) }.Take(2 + foods)
                .Select(p => new FenviRenV2.Bahaviour.RandomImage { position = p, size = new Vector2(300, 300) }).ToList();
            return dog;
        }

        /// <summary>rhs_weixiaogou: the fusion engine and the game's controllers on "Game", the automatic and manual views on "Canvas", the level controller beside them.</summary>
        static GameObject SmilingDog()
        {
            var root = UnityHost.BlankPrefab("rhs_weixiaogou");
            MainCamera(root.transform);
            var game = Part("Game", root.transform, Vector3.zero, typeof(MoveManager), typeof(ShaderController_weixiaogou), typeof(GameController_weixiaogou));
            Part("InValidClick", root.transform, Vector3.zero, typeof(InValidClick));
            var canvas = Part("Canvas", root.transform, Vector3.zero, typeof(Canvas));
            var shader = game.GetComponent<ShaderController_weixiaogou>();
            shader.zidong = DogView("zidong", canvas.transform, 2);
            shader.shoudong = DogView("shoudong", canvas.transform, 1);
            shader.spriteArr = Sprites(3);
            UnityHost.FillFields(shader);
            UnityHost.FillFields(game.GetComponent<GameController_weixiaogou>());
            Filled<dyd_003.NewLevelController_3dyd_003>(Part("LevelController", root.transform, Vector3.zero));
            Filled<rhs_HelpCtrl>(Part("HelpBtn", root.transform, Vector3.zero));
            return root;
        }

        /// <summary>rhs_zhaoxiangtong: the fusion engine and the game on "Game", six animals and their six buttons ("Btn0" … "Btn5"), the centre animal.</summary>
        static GameObject MatchingPicture()
        {
            var root = UnityHost.BlankPrefab("rhs_zhaoxiangtong");
            MainCamera(root.transform);
            // the game's Start (which fills the picture sets) comes before the fusion controller's, which shows a set
            var game = Part("Game", root.transform, Vector3.zero, typeof(MoveManager), typeof(GameController_zhaoxiangtong), typeof(ShaderControoler_zhaoxiangotong), typeof(AudioScoreCon_zhaoxiangtong));
            Part("RawImage", root.transform, Vector3.zero, typeof(InValidClick));
            Filled<ChoneBtn>(Part("Chone", root.transform, Vector3.zero));
            Filled<ZXT_Streach>(Part("Stretch", root.transform, Vector3.zero));
            Filled<rhs_HelpCtrl>(Part("HelpBtn", root.transform, Vector3.zero));
            var controller = game.GetComponent<GameController_zhaoxiangtong>();
            controller.spriteList1 = Sprites(6).ToList();
            controller.spriteList2 = Sprites(6, 6).ToList();
            controller.spriteList3 = Sprites(6, 12).ToList();
            controller.spriteList4 = Sprites(6, 18).ToList();
            controller.spriteList6 = Sprites(6, 24).ToList();
            controller.animalObjList = Enumerable.Range(0, 6).Select(i => Part("Animal" + i, root.transform, Vector3.zero, typeof(SpriteRenderer), typeof(Animal_zhaoxiangtong))).ToList();
            controller.btnList = Enumerable.Range(0, 6).Select(i => Part("Btn" + i, root.transform, Vector3.zero, typeof(UnityEngine.UI.Button), typeof(Btn_zhaoyuanjin))).ToList();
            controller.centerAnimal = Part("CenterAnimal", root.transform, Vector3.zero, typeof(SpriteRenderer), typeof(CenterAnimal_zhaoxiangtong));
            UnityHost.FillFields(controller);
            UnityHost.FillFields(game.GetComponent<ShaderControoler_zhaoxiangotong>());
            return root;
        }
    
        /// <summary>
        /// lts_bianshishibiao, lts_jianshuiguo, lts_tetris: the scene's component beside its stereo layers ("Canvas/RandomPoint",
        /// 1920×1080): the background (layer 0) and the target (layer 1), whose offsets the scene's Lua logic (not here) sets;
        /// its canvasScaler is the canvas's.
        /// </summary>
        static GameObject StereoView<T>(string name) where T : Component
        {
            var root = UnityHost.BlankPrefab(name);
            MainCamera(root.transform);
            var canvas = Part("Canvas", root.transform, Vector3.zero, typeof(RectTransform), typeof(UnityEngine.UI.CanvasScaler));
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(1920, 1080);
            canvas.GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
            var layers = Part("RandomPoint", canvas.transform, Vector3.zero, typeof(RectTransform));
            Part("Image", layers.transform, Vector3.zero, typeof(UnityEngine.UI.Image));
            Filled<FenviRenV2.Bahaviour.RandomPoint>(layers).randomImages = new List<FenviRenV2.Bahaviour.RandomImage>
            {
                new FenviRenV2.Bahaviour.RandomImage { size = new Vector2(1920, 1080) },
                new FenviRenV2.Bahaviour.RandomImage { size = new Vector2(300, 300) },
            };
            var game = Part("Game", root.transform, Vector3.zero, typeof(T));
            typeof(T).GetField("canvasScaler").SetValue(game.GetComponent<T>(), canvas.GetComponent<UnityEngine.UI.CanvasScaler>());
            Filled<T>(game);
            return root;
        }

        /// <summary>rhs_tetris: only the camera's helper is C#.</summary>
        static GameObject FusionTetris()
        {
            var root = UnityHost.BlankPrefab("rhs_tetris");
            MainCamera(root.transform);
            root.transform.Find("Main Camera").gameObject.AddComponent<Camera_rhs_elus>();
            return root;
        }
    }
}
