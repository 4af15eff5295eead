// Stand-in for the eye checks' scene data (Unity prefabs, not here): each check scene's root
// component, and what the check reads from its scene besides the filled fields: canvas sizes, the
// two sounds of the mole game, its six holes and two templates, the stereo layers, the monitor panel,
// the colour calibration's pictures; and the stripe background's materials wherever a scene holds it.
using System.Collections.Generic;
using System.Linq;
using FenviRenV2.Bahaviour;
using FenviRenV2.Engine;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class CheckScenes
    {
        /// <summary>Scene name → the type at the root of its prefab.</summary>
        public static readonly Dictionary<string, string> Roots = new Dictionary<string, string>
        {
            { "visualchack", "VisualCheck" }, { "CSFcheck", "GaborCheck" },
            { "simultaneousvisioncheck", "Simutaneousvisioncheck" }, { "eyepositioncheck", "Simutaneousvisioncheck" },
            { "fusioncheck", "FusionCheck" }, { "stereopsischeck", "StereopsisCheck" },
        };

        /// <summary>
        /// The colour calibration's scene (ColorCheckMain), which the program's scene list does not name (its
        /// settings button only says "in development"): named as the checks are, neither a training nor a
        /// check, so its return posts no record.
        /// </summary>
        public static readonly SceneInfo Calibration = new SceneInfo { sceneName = "colorcheck", prefabName = "colorcheck" };

        /// <summary>Puts every check scene's prefab where the program loads it from.</summary>
        public static void Register()
        {
            foreach (var scene in Roots) Commands.RegisterScene(scene.Key, scene.Value);
        }

        /// <summary>Lays out what the scene holds around its root component (1920×1080 canvases).</summary>
        public static void Lay(Component root)
        {
            switch (root)
            {
                case VisualCheck visual:
                    Size(visual.canvas);
                    Object.DestroyImmediate(visual.debuggerPanel.gameObject);
                    visual.debuggerPanel = null;
                    UnityHost.RegisterPrefab("Assets/Res/Prefabs/Components/VisualMonitor.prefab", UnityHost.MakePrefab("VisualCheckMonitor", "VisualMonitor"));
                    break;
                case GaborCheck gabor:
                    Size(gabor.canvas);
                    break;
                case Simutaneousvisioncheck check:
                    Size(check.CanvasUI);
                    check.Scaler.referenceResolution = new Vector2(1920, 1080);
                    var sounds = UnityHost.Placeholder("Step3", check.transform);
                    sounds.AddComponent<AudioSource>();
                    sounds.AddComponent<AudioSource>();
                    foreach (var canvas in new[] { check.CanvasLeft, check.CanvasRight })
                    {
                        var step3 = UnityHost.Placeholder("Step3", canvas.transform).transform;
                        for (int i = 0; i < 6; i++)
                            UnityHost.Placeholder("Hole" + i, step3).transform.localPosition = new Vector3(360 + 240 * i, 300, 0);
                        foreach (var name in new[] { "Mouse", "Pig" })
                        {
                            var animal = UnityHost.Placeholder(name, step3);
                            animal.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
                            animal.SetActive(false);
                        }
                    }
                    break;
                case StereopsisCheck stereo:
                    Size(stereo.canvasScaler);
                    stereo.canvasScaler.referenceResolution = new Vector2(1920, 1080);
                    UnityHost.Placeholder("Template", stereo.randomPoint.transform).AddComponent<Image>();
                    stereo.randomPoint.randomImages = new List<RandomImage>
                    {
                        new RandomImage { size = new Vector2(1920, 1080) },
                        new RandomImage { size = new Vector2(400, 400) },
                    };
                    break;
                case ColorCheckMain calibration:
                    calibration.sprites = GameScenes.Sprites(3);
                    break;
                case TiaoWenGe stripes:
                    stripes.mat_group = new[] { "0", "1", "2" }.Select(n => new Material((Shader)null) { name = n }).ToArray();
                    break;
            }
        }

        static void Size(Component canvas) => canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
    }
}
