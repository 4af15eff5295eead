/*
 * Drives the program's eye-tracker, gamepad and held-button input by stepping frames on UnityHost
 * and feeding it simulated devices. Most tests first run Boot, which builds the boot scene against
 * a port with no server and waits for the login screen. The tracker tests then attach
 * EyeTrackerDevice and run Calibrate, and the result decides whether gaze tracking and dwell
 * clicks work afterwards. The gamepad tests use ToLobby, Pad and PressA to move focus and press.
 * The held-button test builds its own canvas and event system and needs no boot.
 */
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace FenviRenV2.Tests
{
    public class InputDeviceTests : Fresh
    {
        /// <summary>The boot scene run to the login screen (no server reachable).</summary>
        void Boot()
        {
            // ClosedPort supplies a port that nothing listens on, so every request fails and
            // booting stops at the login screen instead of signing in.
            var loading = BootScene.Build(persistent, "http://127.0.0.1:" + ClosedPort() + "/api/");
            UnityHost.Step();
            // InitScenec starts the loading. The wait ends once MainScene exists and the loading
            // canvas is hidden.
            loading.InitScenec();
            Assert.True(UnityHost.RunUntil(() => MainScene._Instance != null && !loading.canvasLoading.activeSelf));
        }

        /// <summary>Opens the set-up and calibrates; the eye looks at each point as it shows, or stays put.</summary>
        static void Calibrate(bool follow)
        {
            var tracer = BVEyeTracer._instance;
            BVEyeTracer.OpenSettingPanel();
            tracer.OnBtnCalibrationClick();
            // Calibration moves on only as frames are stepped, so the loop needs the Step at its
            // end or it would never finish.
            while (BVEyeTracer.ctx.isCalibration)
            {
                // The calibration point on show is the first active child of the Calibration
                // object. A frame may have none, and then the eye does not move.
                var shown = tracer.Calibration.transform.Cast<Transform>().FirstOrDefault(t => t.gameObject.activeSelf);
                if (shown != null && follow)
                {
                    // The point's anchored position is divided by the canvas's reference
                    // resolution, and y is negated. For example, (480, -270) on a 1920×1080
                    // reference gives Look(0.48/1.92 → 0.25, 0.25).
                    Vector2 at = ((RectTransform)shown).anchoredPosition, size = tracer.canvasScaler.referenceResolution;
                    EyeTrackerDevice.Look(at.x / size.x, -at.y / size.y);
                }
                UnityHost.Step();
            }
        }

        /// <summary>
        /// LastMessage reads the Content/TextCN text of the last box that GetComponentsInChildren
        /// returns.
        /// </summary>
        static MessageBoxUnit[] Boxes() => MessageBox._instance.GetComponentsInChildren<MessageBoxUnit>();

        static string LastMessage() => Boxes().Last()
            .transform.Find("Content/TextCN").GetComponent<Text>().text;

        [Theory]
        [InlineData(true, "校准成功")]
        [InlineData(false, "校准失败")]
        public void EyeTrackerSetUpCalibratesAndOnlyThenTheRingFollowsTheGaze(bool follow, string result)
        {
            Boot();
            EyeTrackerDevice.Attach();
            Calibrate(follow);
            Assert.Equal(follow, BVEyeTracer.ctx.isCalibrationSuccess);
            Assert.StartsWith(result, LastMessage());

            BVEyeTracer._instance.OnBtnTraceClick();
            EyeTrackerDevice.Look(0.25f, 0.75f);
            for (int i = 0; i < 30; i++) UnityHost.Step();
            // The ring shows only after a successful calibration. A failed one leaves the trace
            // button with a prompt instead.
            Assert.Equal(follow, BVEyeTracer._instance.Ring.activeSelf);
            if (!follow)
            {
                Assert.Equal("请先进行校准", LastMessage());   // a failed calibration leaves no coefficient to track with
                return;
            }
            // Look's y of 0.75 is expected back as 0.25 of the screen height, so the tracker
            // reports y from the other edge. Both values are compared rounded to one decimal
            // place.
            Assert.Equal(0.25f * Screen.width, BVEyeTracer.tracerX, 1);
            Assert.Equal(0.25f * Screen.height, BVEyeTracer.tracerY, 1);
        }

        [Fact]
        public void AFailedCalibrationKeepsTheLastGoodOne()
        {
            Boot();
            EyeTrackerDevice.Attach();
            Calibrate(follow: true);
            // This second calibration fails. The tracing below still lands where the first,
            // successful calibration put it.
            Calibrate(follow: false);
            Assert.StartsWith("校准失败", LastMessage());
            BVEyeTracer._instance.OnBtnTraceClick();
            EyeTrackerDevice.Look(0.25f, 0.75f);
            for (int i = 0; i < 30; i++) UnityHost.Step();
            Assert.Equal(0.25f * Screen.width, BVEyeTracer.tracerX, 1);
        }

        [Fact]
        public void WithoutTheTrackerTheSetUpAsksToConnectIt()
        {
            Boot();
            BVEyeTracer.OpenSettingPanel();
            // With no device attached, opening the panel leaves this start error in the context,
            // and the calibration button refuses to start.
            Assert.Equal("start error: -1", BVEyeTracer.ctx.message);
            BVEyeTracer._instance.OnBtnCalibrationClick();
            Assert.False(BVEyeTracer.ctx.isCalibration);
            Assert.Equal("请先将眼动仪连接到电脑", LastMessage());
        }

        static GameObject Place(GameObject go)
        {
            // Centres the object on the screen at 200×80, so a gaze at (0.5, 0.5) falls inside it.
            Commands.Place(go, Screen.width / 2f, Screen.height / 2f, 200, 80);
            return go;
        }

        [Fact]
        public void LookingAtTheCalibrationResultsOkButtonWhileTrackingClosesIt()
        {
            Boot();
            EyeTrackerDevice.Attach();
            Calibrate(follow: true);
            // After calibration the result box is the only message box, and its OK button becomes
            // the gaze target.
            var box = Boxes().Single();
            Place(box.transform.Find("OK").gameObject);
            BVEyeTracer._instance.OnBtnTraceClick();
            EyeTrackerDevice.Look(0.5f, 0.5f);
            // Unity's == null is true once the box is destroyed, so this waits up to 2 s for the
            // gaze to press OK.
            Assert.True(UnityHost.RunUntil(() => box == null, 2));
        }

        [Theory]
        [InlineData(4, 0)]
        [InlineData(10, 1)]
        [InlineData(40, 1)]   // a steady gaze clicks once; the next click needs a new look
        public void AGazeClickNeedsTheDwellTime(int frames, int clicks)
        {
            Boot();
            EyeTrackerDevice.Attach();
            Calibrate(follow: true);
            BVEyeTracer._instance.OnBtnTraceClick();
            EyeTrackerDevice.Look(0.5f, 0.5f);
            // The 30 frames let the ring settle on the centre before the button appears under it.
            for (int i = 0; i < 30; i++) UnityHost.Step();

            var button = Place(new GameObject("target", typeof(RectTransform), typeof(Image), typeof(Button))).GetComponent<Button>();
            int clicked = 0;
            button.onClick.AddListener(() => clicked++);
            // 4 frames of gaze give no click and 10 give one, so the dwell lies between those. 40
            // frames still give only one click.
            for (int i = 0; i < frames; i++) UnityHost.Step();
            Assert.Equal(clicks, clicked);
        }

        /// <summary>Signed in: the lobby's state, as the login's last step sets it; A closes its notice (no days left, with no server).</summary>
        static void ToLobby()
        {
            // Zero userCount and userLife make the lobby open a notice. The states 1 to 2 are the
            // login-to-lobby change that SetState performs.
            GameParam.userCount = GameParam.userLife = 0;
            MainScene.fromState = 1;
            MainScene.toState = 2;
            MainScene._Instance.SetState();
            Assert.True(UnityHost.RunUntil(() => Boxes().Length > 0));
            PressA();
            Assert.Empty(Boxes());
        }

        static void Pad(string axis, float value)
        {
            // The axis is held for one frame and then released, so each Pad call is a single move.
            UnityHost.SetAxis(axis, value);
            UnityHost.Step();
            UnityHost.SetAxis(axis, 0);
            UnityHost.Step();
        }

        static void PressA()
        {
            UnityHost.KeyDown(KeyCode.Joystick1Button0);
            UnityHost.Step();
            UnityHost.KeyUp(KeyCode.Joystick1Button0);
            UnityHost.Step();
        }

        [Fact]
        public void TheGamepadMovesTheFocusOverTheMenuAndPressesTheFocusedButton()
        {
            Boot();
            ToLobby();
            var top = MainScene._Instance.top.GetComponent<Top>();
            // The setting panel is hidden first, so the later A press can be seen opening it.
            top.setting.SetActive(false);
            Pad("7th", 1);
            Pad("7th", 1);
            // Two moves on the 7th axis reach the logout button. Four moves on the 6th axis then
            // reach the settings button, and the logout button's SelectBox is turned off.
            Assert.Same(top.btnLogout, JoystickMapAction.currNode.obj);
            for (int i = 0; i < 4; i++) Pad("6th", 1);
            Assert.Same(top.btnSetting, JoystickMapAction.currNode.obj);
            Assert.False(top.btnLogout.transform.Find("SelectBox").gameObject.activeSelf);
            Assert.False(top.setting.activeSelf);
            PressA();
            Assert.True(top.setting.activeSelf);
        }

        [Fact]
        public void FocusStaysAtTheEdgeOfTheMenu()
        {
            Boot();
            ToLobby();
            var top = MainScene._Instance.top.GetComponent<Top>();
            Pad("7th", 1);
            Pad("7th", 1);
            // A move past the edge of the menu keeps the focus on logout. Pressing A there sets
            // toState to 1.
            Pad("6th", -1);
            Assert.Same(top.btnLogout, JoystickMapAction.currNode.obj);
            PressA();
            Assert.Equal(1, MainScene.toState);
        }

        class Receiver : MonoBehaviour
        {
            /// <summary>
            /// Counts the OnBtnPress calls that reach the button's go_Obj.
            /// </summary>
            public int presses;
            void OnBtnPress(string name) => presses++;
        }

        [Fact]
        public void AHeldButtonRepeatsUntilReleased()
        {
            // Pointer presses reach the ZSLButton only with a Canvas and an EventSystem with
            // StandaloneInputModule in the scene.
            var canvas = new GameObject("canvas", typeof(RectTransform), typeof(Canvas));
            new GameObject("events", typeof(EventSystem), typeof(StandaloneInputModule));
            var held = new GameObject("hold", typeof(RectTransform), typeof(Image));
            held.transform.SetParent(canvas.transform);
            var button = held.AddComponent<ZSLButton>();
            button.go_Obj = new GameObject("receiver");
            var receiver = button.go_Obj.AddComponent<Receiver>();
            ((RectTransform)held.transform).sizeDelta = new Vector2(100, 100);

            UnityHost.MouseMove(Screen.width / 2f, Screen.height / 2f);
            UnityHost.KeyDown(KeyCode.Mouse0);
            for (int i = 0; i < 21; i++) UnityHost.Step();   // 0.35 s: at 0, 0.1, 0.2 and 0.3 s
            UnityHost.KeyUp(KeyCode.Mouse0);
            // The 30 frames after release add no presses, which shows that the repeat stops on
            // release.
            for (int i = 0; i < 30; i++) UnityHost.Step();
            Assert.Equal(4, receiver.presses);
        }
    }
}
