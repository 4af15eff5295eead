/*
 * Runs the video and stimulation players and the external screen against a booted main scene in
 * the offline edition, where every check a player reads is one stored on the device. The
 * constructor clears static lists and flags that earlier tests leave set, boots against a port
 * nothing listens on and waits for the main scene; Dispose restores UseTime and IsPLAY. Tests
 * write small MP4 files into the Gallery folder, store checks with StoredCheck and load a scene
 * with Scene. They then drive the AVPro MediaPlayer, the display material or the native C02
 * library, reading its values back through C02_Param and C02_Model.
 */
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using FenviRenV2.Bahaviour;
using FenviRenV2.Engine;
using Player;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using Xunit;
using EventType = FenviRenV2.Engine.EventType;

namespace FenviRenV2.Tests
{
    /// <summary>Video and visual-stimulation training and the external stereo screen (jobs 5.1–5.6).</summary>
    public class VideoTrainingTests : Fresh
    {
        /// <summary>
        /// Reads back values from the native C02 library by the index constants that VideoScreen
        /// defines.
        /// </summary>
        [DllImport("C02")] static extern float C02_Param(int param);
        [DllImport("C02")] static extern int C02_Model(int param);

        public VideoTrainingTests()
        {
            // Static state outlives each test, so it is reset before booting.
            GameParam.stereopsis = 0;
            TreatManager.treatPlanLists.Clear();
            EventCenter.m_EventDict.Clear();
            FilePath.IsPLAY = false;
            FilePath.videoPathList.Clear();
            VideoScreen.isStarted = false;
            var loading = BootScene.Build(persistent, "http://127.0.0.1:" + ClosedPort() + "/api/");
            UnityHost.Step();
            loading.InitScenec();
            Assert.True(UnityHost.RunUntil(() => MainScene._Instance != null && !loading.canvasLoading.activeSelf));
            // the offline edition: the last checks are the results stored on the device (StoredCheck)
            Loading.softWareType = SoftWareType.Offline;
            // the lobby's scene list, as BLL.BaseConfig builds it
            BLL.updateSceneInfoList();
        }

        public override void Dispose()
        {
            // 20 is put back because one test sets UseTime to 0 to end the training.
            TreatManager.UseTime = 20;
            FilePath.IsPLAY = false;
            base.Dispose();
        }

        /// <summary>A video file holding only an MP4 movie header ('ftyp', then 'moov' with 'mvhd'): durationMs long.</summary>
        static string Video(string path, int durationMs)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var mvhd = new byte[108];
            // Put writes a 32-bit big-endian value. The box starts with its size, 108, and its
            // type; 1000 at offset 20 is the timescale in units per second, and durationMs at 24
            // is the duration in those units, so 2000 reads back as 2000 ms.
            void Put(int at, uint v) { mvhd[at] = (byte)(v >> 24); mvhd[at + 1] = (byte)(v >> 16); mvhd[at + 2] = (byte)(v >> 8); mvhd[at + 3] = (byte)v; }
            Put(0, 108); "mvhd"u8.CopyTo(new System.Span<byte>(mvhd, 4, 4));
            Put(20, 1000); Put(24, (uint)durationMs); Put(28, 0x10000); Put(104, 2);
            // ftyp is 16 bytes: its size, 'ftyp', the 'isom' brand and four zero bytes. moov's
            // size of 116 is its 8-byte header plus the 108-byte mvhd.
            var bytes = new byte[] { 0, 0, 0, 16 }.Concat("ftypisom"u8.ToArray()).Concat(new byte[4])
                .Concat(new byte[] { 0, 0, 0, 116 }).Concat("moov"u8.ToArray()).Concat(mvhd).ToArray();
            File.WriteAllBytes(path, bytes);
            return path;
        }

        string Gallery(string name) => Path.Combine(persistent, "Gallery", name);

        /// <summary>A stored check result for the current stage, as the offline edition keeps it.</summary>
        static void StoredCheck(int stage, string result, string details)
        {
            // Keys count from 1, so stage 0 writes checkRecordResults1 and checkRecordDetails1.
            TreatManager.currentStage = stage;
            Edata.SetData("checkRecordResults" + (stage + 1), result);
            Edata.SetData("checkRecordDetails" + (stage + 1), details);
        }

        static T Scene<T>(string name) where T : Component
        {
            // Loads by the component's short name and, after one frame, returns that component
            // from the current game root.
            Commands.LoadScene(name, typeof(T).Name);
            UnityHost.Step();
            return SceneManager.game_curr.GetComponent<T>();
        }

        [Fact]
        public void SimultaneousVideoPlaysThePickedVideoSeeksAndEnds()
        {
            Video(Gallery("a.mp4"), 3000);
            // Makes a.mp4 a minute older, so b.mp4 is the newest file and is the one expected to
            // play, while the folder list holds both.
            File.SetLastWriteTimeUtc(Gallery("a.mp4"), System.DateTime.UtcNow.AddMinutes(-1));
            string picked = Video(Gallery("b.mp4"), 2000);
            StoredCheck(0, "左眼被抑制", "对比度:0.6");

            var player = Scene<Simultaneousplayer>("simultaneousplayer");
            Assert.True(UnityHost.RunUntil(() => player.player.Control.IsPlaying()));
            Assert.True(player.togglePlay.interactable);
            Assert.Equal(picked, FilePath.currentUrl);
            Assert.Equal(new[] { "a.mp4", "b.mp4" }, FilePath.videoPathList.Select(Path.GetFileName));
            Assert.Equal(2000f, player.player.Info.GetDurationMs());
            Assert.True(FilePath.IsPLAY);

            // Holding the mouse while the slider moves to 0.5 seeks to half of 2000 ms. The 100 ms
            // range allows for play going on during the step.
            UnityHost.KeyDown(KeyCode.Mouse0);
            player.OnSliderProgressValueChanged(0.5f);
            UnityHost.Step();
            UnityHost.KeyUp(KeyCode.Mouse0);
            Assert.InRange(player.player.Control.GetCurrentTimeMs(), 1000f, 1100f);

            // Stop must clear IsPLAY as well as playback; Play(true) then starts again for the run
            // to the end.
            player.Stop();
            UnityHost.Step();
            Assert.False(player.player.Control.IsPlaying() || FilePath.IsPLAY);
            player.Play(true);

            var finished = false;
            player.player.Events.AddListener((mp, et, er) => finished |= et == MediaPlayerEvent.EventType.FinishedPlaying);
            Assert.True(UnityHost.RunUntil(() => finished));
            Assert.False(player.player.Control.IsPlaying());
            Assert.Equal("00:00:01/00:00:02", player.textPlayTime.text);

            // a cancelled pick (an empty gallery) keeps the video and its folder's list
            Directory.Delete(Path.Combine(persistent, "Gallery"), true);
            player.ChooseFile();
            Assert.Equal(picked, FilePath.currentUrl);
            Assert.Equal(2, FilePath.videoPathList.Count);
        }

        [Theory]
        [InlineData(false, ErrorCode.LoadFailed)]
        [InlineData(true, ErrorCode.DecodeFailed)]
        public void AVideoThatCannotBePlayedIsReportedAndNotPlayed(bool exists, ErrorCode error)
        {
            // With no file, or a text file named .mp4, the url event must make the player raise
            // LoadFailed or DecodeFailed. A second later it must still not be playing.
            TreatManager.currentStage = 0;
            string path = Gallery("gone.mp4");
            if (exists) { Directory.CreateDirectory(Path.GetDirectoryName(path)); File.WriteAllText(path, "not a movie"); }
            var player = Scene<Simultaneousplayer>("simultaneousplayer");
            var raised = ErrorCode.None;
            player.player.Events.AddListener((mp, et, er) => raised = er);
            // The path goes in through msg of a data ErrorCode sent on the Get_Vidoe_Url event,
            // not through the picker.
            MonoSingleton<EventCenter>.Instance.Broadcast(EventType.Get_Vidoe_Url, new FenviRenV2.Data.ErrorCode { msg = path });
            Assert.True(UnityHost.RunUntil(() => raised != ErrorCode.None, 3));
            Assert.Equal(error, raised);
            UnityHost.Step(1f);
            Assert.False(player.player.Control.IsPlaying());
        }

        [Theory]
        [InlineData("左眼被抑制", "对比度:0.6", 0.6f, true, 0.2f)]
        [InlineData("正常", "对比度:0.6", 1f, false, 1f)]
        public void TintAndContrastComeFromTheStoredCheck(string result, string details, float alpha, bool adjustable, float lowest)
        {
            StoredCheck(0, result, details);
            var player = Scene<Simultaneousplayer>("simultaneousplayer");
            var material = player.content._material;
            // The left eye stays red at full alpha. The cyan right eye takes 0.6 from the details
            // for the first result, with the minus button shown, and 1 for the second, with the
            // button hidden.
            Assert.Equal(new Color(1, 0, 0, 1), material.GetColor("_ColorL"));
            Assert.Equal(new Color(0, 1, 1, alpha), material.GetColor("_ColorR"));
            Assert.Equal(adjustable, player.btnMinusAlpha.gameObject.activeSelf);
            Assert.EndsWith(Mathf.RoundToInt(alpha * 100) + "%", player.textAlpha.text);

            // After forty presses the alpha rests at 0.2 in the adjustable case and stays at 1 in
            // the other.
            for (int i = 0; i < 40; i++) player.OnBtnMinusClick();
            Assert.Equal(lowest, material.GetColor("_ColorR").a, 3);
        }

        [Fact]
        public void FusionVideoZoomFollowsTheHeldButton()
        {
            var player = Scene<Fusionplayer>("fusionplayer");
            Assert.Equal(0.8f, player.displayUGUI.material.GetFloat("_VideoBackSize"));
            // Holding the bigger button for 60 frames must raise _VideoBackSize from 0.8 to 0.9,
            // to 2 places.
            player.setter.BtnBiggerDown();
            for (int i = 0; i < 60; i++) UnityHost.Step();
            player.setter.BtnBiggerUp();
            UnityHost.Step();
            Assert.Equal(0.9f, player.displayUGUI.material.GetFloat("_VideoBackSize"), 2);
        }

        [Fact]
        public void StereopsisVideoPlaysThePickedVideoAndShiftsTheEyesByTheStoredDisparity()
        {
            Video(Gallery("c.mp4"), 2000);
            StoredCheck(2, "", "视差:30.00 ;视差:0.00″");
            var player = Scene<Steropsisplayer>("stereopsisplayer");
            Assert.True(UnityHost.RunUntil(() => player.displayUGUI.CurrentMediaPlayer.Control.IsPlaying()));
            Assert.Equal(2000f, player.displayUGUI.CurrentMediaPlayer.Info.GetDurationMs());
            // With 30.00 in the stored details, each eye's vector holds ±8 in x and ±30 in z, the
            // two eyes mirrored.
            Assert.Equal(new Vector4(8, 0, 30, 0), player.displayUGUI.material.GetVector("_OffsetL"));
            Assert.Equal(new Vector4(-8, 0, -30, 0), player.displayUGUI.material.GetVector("_OffsetR"));
            // 60 is the full spread between the eyes, 30 each way, passed through TreatManager's
            // pixel-to-degree conversion and its formatting.
            Assert.Equal(TreatManager.DegToStringInStero(TreatManager.PixToDegInStero(60, 16)), player.distance.text);
        }

        [Fact]
        public void StimulationPatternsAreSizedFromAcuityAndChangeEvery15Seconds()
        {
            TreatManager.treatPlanLists.Add(new TreatManager.TreatPlan { Projectid = 4, trainEyeType = "右眼" });
            StoredCheck(3, "", "左眼视力:0.10;右眼视力:0.50");
            var player = Scene<Stimulationplayer>("stimulationplayer");
            UnityHost.Step();
            var first = player.displayUGUI.material;
            // 0.50 at 0.4 m: 1.454 mm / 0.5 * 0.4 wide, in pixels at 96 dpi, a fifth of it, times the vision value
            float e = 1.454f / 0.5f * 0.4f / 10f * 0.3937f * 96f / 5f * GameParam.visionValue;
            Assert.Equal(e, first.GetFloat("_E"), 3);
            // After 15 s and one more frame, the display must have left its first material for the
            // second entry in Stimulationplayer.materials.
            UnityHost.Step(15f);
            UnityHost.Step();
            Assert.NotSame(first, player.displayUGUI.material);
            Assert.Same(Stimulationplayer.materials[1], player.displayUGUI.material);
        }

        [Theory]
        [InlineData(1, 6, 0.6f)]
        [InlineData(2, 3, 0.65f)]
        [InlineData(3, 7, -30f)]
        [InlineData(4, 9, float.NaN)]
        public void ExternalScreenGetsTheModeAndItsCheckParameters(int mode, int param, float value)
        {
            TreatManager.treatPlanLists.Add(new TreatManager.TreatPlan { Projectid = 4, trainEyeType = "双眼" });
            StoredCheck(0, "左眼被抑制", "对比度:0.6");
            StoredCheck(2, "", "视差:30.00 ;视差:0.00″");
            // Mode 1 uses stage 0, mode 2 stage 1, mode 3 stage 2 and mode 4 stage 3.
            TreatManager.currentStage = new[] { 0, 1, 2, 3 }[mode - 1];
            var screen = UnityHost.AddRoot<global::VideoPlayer>();
            screen.curr_model = mode;
            UnityHost.Step();

            // Pressing the screen button starts the external screen, which must pass on the mode,
            // the parameter given for that mode and the language value 1. For mode 4 the expected
            // parameter is the value the stimulation player computed.
            GetVideoFile.getVideoFile.btnVideoScreen.onClick.Invoke();
            Assert.True(VideoScreen.isStarted);
            Assert.Equal(mode, C02_Param(VideoScreen.C02_MODEL));
            Assert.Equal(float.IsNaN(value) ? screen.stimulationplayer.E : value, C02_Param(param), 3);
            Assert.Equal(1f, C02_Param(VideoScreen.C02_LANG));

            // With playing set and no use time left, the next frame must end training: the screen
            // stops, IsPLAY clears and the black mask shows.
            FilePath.IsPLAY = true;
            TreatManager.UseTime = 0;
            UnityHost.Step();
            Assert.False(VideoScreen.isStarted);
            Assert.False(FilePath.IsPLAY);
            Assert.True(screen.blackMask.activeSelf);
        }

        [Fact]
        public void ExternalScreenStimulationMovesToTheNextBandAndColourEvery15Seconds()
        {
            TreatManager.treatPlanLists.Add(new TreatManager.TreatPlan { Projectid = 4, trainEyeType = "双眼" });
            TreatManager.currentStage = 3;
            var screen = UnityHost.AddRoot<global::VideoPlayer>();
            screen.curr_model = 4;
            UnityHost.Step();
            screen.ScreenStimulation();
            // Each 15 s step moves the band on by one, wrapping after 8, and the colour on by one
            // of 3. At band 9 the values are 1 and 2.
            for (int band = 2; band <= 9; band++)
            {
                UnityHost.Step(15f);
                Assert.Equal((band - 1) % 8 + 1, C02_Model(VideoScreen.C02_BAND));
                Assert.Equal((band - 1) % 3, C02_Model(VideoScreen.C02_BAND_COL_NUM));
            }
            // ExitTrain stops the screen, so later tests start with it stopped.
            VideoScreen.ExitTrain();
        }

        [Fact]
        public void StimulationBackgroundIsSizedFromAcuityAndCyclesEvery15Seconds()
        {
            TreatManager.treatPlanLists.Add(new TreatManager.TreatPlan { Projectid = 4, trainEyeType = "左眼" });
            StoredCheck(3, "", "左眼视力:0.50;右眼视力:0.10");
            UnityHost.AddRoot("UnityEngine.Camera");
            var bg = (SJCI_BG)UnityHost.AddRoot("FenviRenV2.Bahaviour.SJCI_BG");
            UnityHost.Step();
            var render = bg.GetComponent<SpriteRenderer>();
            var check = bg.GetComponent<VisualCheck>();
            // Built like the stimulation player's size but from VisualCheck.pixel, scaled by 2048
            // over the screen width; on a 2048-wide screen that factor is 1.
            float e = check.pixel / 0.5f * 0.4f * 2048 / Screen.width / 5 * GameParam.visionValue;
            Assert.Same(SJCI_BG.materials[0], render.material);
            Assert.Equal(e, render.material.GetFloat("_E"), 3);
            // One 15 s step and one frame per material walks the list and wraps, so the last pass
            // returns to materials[0].
            for (int i = 1; i <= SJCI_BG.materials.Count; i++)
            {
                UnityHost.Step(15f);
                UnityHost.Step();
                Assert.Same(SJCI_BG.materials[i % SJCI_BG.materials.Count], render.material);
            }
        }

        [Fact]
        public void StripesWithoutACheckStillDriveTheirShader()
        {
            StoredCheck(3, "", "左眼视力:0.50;右眼视力:0.10");
            // Added by class name, with a strength of 0.7 and two shaderless materials set before
            // its first frame; _I must carry 0.7.
            var copy = (TiaoWenGe)UnityHost.AddRoot("TiaoWenGe");
            copy.ShaderValue = 0.7f;
            copy.mat_group = new[] { new Material((Shader)null), new Material((Shader)null) };
            UnityHost.Step();
            Assert.Equal(0.7f, copy.GetComponent<UnityEngine.UI.RawImage>().material.GetFloat("_I"));
        }
    }
}
