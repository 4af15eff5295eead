// Stand-in for the fine-vision game scenes' prefabs (sjjx_010 – sjjx_017; Unity data, not here). The
// canvas games (eggs, counting, tracing, directions, the E) are laid out in screen pixels: an object at
// (x, y) is at screen pixel (x, y), where the mouse reaches it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class GameScenes
    {
        static Text Label(string name, Transform parent) => Part(name, parent, Vector3.zero, typeof(Text)).GetComponent<Text>();

        /// <summary>sjjx_010: the game on "EventSystem" (the eggs look it up there), three chickens at
        /// x 600, 960, 1320 (y 900), the basket ("BasketImage", 200×40) at y 150 and the ground at y 0.</summary>
        static GameObject PickingEggs()
        {
            var root = UnityHost.BlankPrefab("pickingeggs");
            var game = Part("EventSystem", root.transform, Vector3.zero).AddComponent<Sjjx_010_MainAction>();
            game.ui = SceneBar(root.transform);
            game.canvas = root.transform;
            game.chicken_objs = Enumerable.Range(0, 3).Select(i => Part("chicken" + i, root.transform, new Vector3(600 + 360 * i, 900, 0), typeof(Animator))).ToArray();
            var egg = UnityHost.MakePrefab("Sjjx_010_EggAction", "Egg");
            egg.AddComponent<Rigidbody2D>().gravityScale = 100;
            var shell = egg.AddComponent<CircleCollider2D>();
            shell.radius = 40;
            shell.isTrigger = true;
            game.egg_prefab = egg;
            UnityHost.FillFields(game);
            game.basket_obj.localPosition = new Vector3(960, 150, 0);
            Part("BasketImage", game.basket_obj, game.basket_obj.position, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(200, 40);
            game.basket_egg_grounp = Enumerable.Range(0, 5).Select(i => Part("egg" + i, game.basket_obj, game.basket_obj.position)).ToArray();
            Part("GroundPlane", root.transform, new Vector3(960, 0, 0), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(4000, 40);
            return root;
        }

        /// <summary>sjjx_011: the background that reads the acuity check, the animals' group, five answer buttons (each a body with
        /// its number's Text as child 0, its click checking that Text).</summary>
        static GameObject CountingAnimals()
        {
            var root = UnityHost.BlankPrefab("countingtheanimals");
            MainCamera(root.transform);
            Filled<Games_sjjx_011.BgAction>(Part("Bg", root.transform, Vector3.zero, typeof(RawImage))).mat_group = new[] { new Material(Shader.Find("Standard")) };
            var game = Part("main", root.transform, Vector3.zero).AddComponent<Games_sjjx_011.MainAction>();
            game.ui = SceneBar(root.transform);
            var animal = UnityHost.BlankPrefab("Animal");
            animal.AddComponent<Image>();
            game.animal_prefab = animal;
            game.animal_sprites = Sprites(5);
            game.answer_number = Enumerable.Range(0, 5).Select(i =>
            {
                var answer = Part("Answer" + i, root.transform, new Vector3(560 + 200 * i, 200, 0), typeof(Rigidbody2D), typeof(Button));
                var text = Label("Text", answer.transform);
                UnityHost.AddPersistentListener(answer.GetComponent<Button>().onClick, game.CheckAnswer, text);
                return text;
            }).ToArray();
            UnityHost.FillFields(game);
            return root;
        }

        /// <summary>sjjx_013: one level (hidden until chosen) whose end is three steps right of the player's start.</summary>
        static GameObject Maze()
        {
            var root = UnityHost.BlankPrefab("maze");
            MainCamera(root.transform);
            var main = Part("main", root.transform, Vector3.zero);
            var level = Part("Level0", main.transform, Vector3.zero);
            var end = Part("End", level.transform, new Vector3(48, 0, 0));
            level.SetActive(false);
            var player = Part("Player", main.transform, Vector3.zero).AddComponent<sjjx_013.PlayerController>();
            player.userNameTextWin = Label("userNameTextWin", main.transform);
            player.userScoreTextWin = Label("userScoreTextWin", main.transform);
            player.userNameTextLose = Label("userNameTextLose", main.transform);
            player.userScoreTextLose = Label("userScoreTextLose", main.transform);
            player.endPoint = end;
            var levels = Part("Levels", root.transform, Vector3.zero).AddComponent<sjjx_013.LevelController>();
            levels.main = main;
            levels.levelArray = new[] { level };
            levels.endList = new List<GameObject> { end };
            levels.camObject = Part("camObject", root.transform, Vector3.zero);
            levels.ChoseImg = Part("ChoseImg", root.transform, Vector3.zero);
            levels.EtcInput = Part("EtcInput", root.transform, Vector3.zero);
            return root;
        }

        /// <summary>sjjx_014: ten guide points ("point") from (600, 540) to (1320, 540); the win and lose pictures hidden; the save panel.</summary>
        static GameObject TraceTheOutline()
        {
            var root = UnityHost.BlankPrefab("sjjx_caibilainshuzi");
            MainCamera(root.transform);
            var points = Part("point", root.transform, Vector3.zero);
            for (int i = 0; i < 10; i++) Part("p" + i, points.transform, new Vector3(600 + 80 * i, 540, 0));
            Part("GameContro", root.transform, Vector3.zero, typeof(AudioSource), typeof(sjjx_014.GameContro));
            var game = Filled<sjjx_014.GameController>(Part("GameController", root.transform, Vector3.zero));
            game.winImg.SetActive(false);
            game.loseImg.SetActive(false);
            Filled<sjjx_014.CameraScreenshot>(Part("Save", root.transform, Vector3.zero)).SaveUI.SetActive(false);
            return root;
        }

        /// <summary>sjjx_016: three pictures of four directions each (children 0 up, 1 left, 2 down, 3 right), holding only what the game adds to them.</summary>
        static GameObject WhichWay()
        {
            var root = UnityHost.BlankPrefab("sjjx_016");
            MainCamera(root.transform);
            var game = Part("GameController", root.transform, Vector3.zero).AddComponent<sjjx_016.GameController>();
            game.uiFrame = SceneBar(root.transform).gameObject;
            var pictures = Part("Pictures", root.transform, new Vector3(960, 540, 0));
            game.gameObjects = Enumerable.Range(0, 3).Select(i =>
            {
                var picture = UnityHost.Strict(Part("Picture" + i, pictures.transform, new Vector3(660 + 300 * i, 540, 0)));
                for (int k = 0; k < 4; k++) Part("direction" + k, picture.transform, picture.transform.position, typeof(Image));
                return picture;
            }).ToList();
            game.audio = new[] { new AudioClip(), new AudioClip() };
            UnityHost.FillFields(game);
            return root;
        }

        /// <summary>sjjx_017: the drifting E (child "E", from the screen's centre) and its background "Ebg".</summary>
        static GameObject TrackTheE()
        {
            var root = UnityHost.BlankPrefab("sjjx_017");
            MainCamera(root.transform);
            var game = Part("GameRoot", root.transform, new Vector3(960, 540, 0)).AddComponent<sjjx_017.GameRoot_017>();
            game.ui = SceneBar(root.transform);
            var e = Part("E", game.transform, game.transform.position, typeof(Image)).AddComponent<sjjx_017.E3_017>();
            e.bgTrans = Part("Ebg", root.transform, game.transform.position).transform;
            game.audio = new[] { new AudioClip(), new AudioClip() };
            UnityHost.FillFields(game);
            game.Notext.SetActive(false);
            return root;
        }
    }
}
