/*
 * Drives the settings dialog, the developer panel, the log file and its upload, the software
 * update and the glasses colour calibration against the test server. Tests call Boot before
 * anything that reaches MainScene._Instance. Several clear Edata.MainHash so that stored settings
 * are read back from ConfigData.e, as a restart would. OpenSettings, Choose, OpenCalibration and
 * Calibrate replay a user's clicks, setting a control's value and then calling its handler by
 * hand. The constructor resets BLL.State_BaseConfig and the queued log lines, static state that
 * would otherwise carry over between tests.
 */
using System.IO;
using System.Linq;
using System.Text;
using FenviRenV2.Bahaviour;
using FenviRenV2.Data;
using FenviRenV2.Engine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FenviRenV2.Tests
{
    /// <summary>Settings, the developer panel and its log, the software update and the glasses colour calibration.</summary>
    public class SettingJobsTests : WithServer
    {
        /// <summary>
        /// The log and the update packages both live in the persistent folder, as lg.txt and the
        /// downloads directory.
        /// </summary>
        string LogFile => Path.Combine(persistent, "lg.txt");
        string Downloads => Path.Combine(persistent, "downloads");

        public SettingJobsTests()
        {
            BLL.State_BaseConfig = -1;
            Main.QueueLog.Clear();
        }

        /// <summary>Signs in and opens the settings dialog with the top bar's button.</summary>
        static Setting OpenSettings()
        {
            // MainScene._Instance must already exist, so every caller runs Boot first.
            Assert.True(SignIn(MainScene._Instance, "patient01", "secret1"));
            var top = MainScene._Instance.top.GetComponent<Top>();
            top.btnSetttingClick();
            UnityHost.Step();
            return top.setting.GetComponent<Setting>();
        }

        static void Choose(Setting setting, int lang, int quality)
        {
            // The order is language, then quality, then OK. As the tests show, language 1 is en
            // and 0 is cn, and quality 1 selects AtlasType.Low.
            setting.dropdown_lang.value = lang;
            setting.Lang_OnValueChange();
            setting.dropdown_DrawLevel.value = quality;
            setting.Atlas_OnValueChange();
            setting.OnSureClick();
        }

        [Fact]
        public void SettingsSwitchLanguageAndQualityChooseTheServerAndOpenTheEyeTracker()
        {
            Boot();
            Choose(OpenSettings(), 1, 1);
            Assert.Equal(AtlasType.Low, TreatManager.currentAtlas);
            // The tips switch to English right after OK.
            Assert.StartsWith("Wear", (string)TipsController.keyValuesTips["simultaneousvisioncheck"]["tips_word"]);

            // a restart reads the stored settings again
            Edata.MainHash = null;
            TreatManager.currentAtlas = AtlasType.High;
            Boot();
            Assert.Equal(AtlasType.Low, TreatManager.currentAtlas);
            var setting = OpenSettings();
            Assert.Equal(1, setting.dropdown_lang.value);
            Assert.Equal(1, setting.dropdown_DrawLevel.value);

            var servers = setting.GetComponentInChildren<DropdownServer>();
            // The server list holds a single local entry; applying it points CurrentServerURL at
            // the local API address.
            Assert.Equal("本地服务器", servers.GetComponent<Dropdown>().options.Single().text);
            servers.OnServerSettingChange();
            Assert.Equal("http://127.0.0.1:8080/api/", Setting.CurrentServerURL);

            // The tracker's panel starts hidden, so the click is what shows it; the settings
            // dialog closes in turn.
            var tracker = UnityHost.AddRoot<BVEyeTracer>();
            tracker.SettingPanel.SetActive(false);
            setting.OnEyeTracerClick();
            Assert.True(tracker.SettingPanel.activeSelf);
            Assert.False(setting.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(1, "en", true)]
        [InlineData(0, "cn", false)]
        public void TheTextsAndMainSceneReloadOnlyWhenTheLanguageChanges(int choice, string lang, bool reloaded)
        {
            Boot();
            var before = SceneManager.mainscene_root;
            Choose(OpenSettings(), choice, 0);
            Assert.Equal(lang, Edata.GetData("lang", ""));
            Assert.Equal(lang, TipsController.curr_words_key);
            // A new mainscene_root object marks a reload. Choosing en reloads, while choosing the
            // default cn again does not.
            Assert.Equal(reloaded, before != SceneManager.mainscene_root);
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(0, false)]
        public void ResetRestoresTheDefaults(int globalType, bool firstStartPanel)
        {
            Boot();
            var setting = OpenSettings();
            Choose(setting, 1, 1);
            // A stray key and the en/Low choices give the reset something to undo.
            Edata.SetData("r", "0.5");
            Loading.globalType = globalType;

            // Reset rewrites ConfigData.e with the shipped defaults, so the extra key goes. Then
            // globalType 1 shows the first-start canvas, while 0 loads the main scene instead.
            setting.OnResetClick();
            Assert.Equal(ApiDefaultJson.configE, File.ReadAllText(Path.Combine(persistent, "ConfigData.e")));
            Assert.Equal("cn", Edata.GetData("lang", ""));
            Assert.False(setting.gameObject.activeSelf);
            Assert.Equal(firstStartPanel, Loading._Instance.canvasInit.activeSelf);
            Assert.Equal(!firstStartPanel, SceneManager.mainscene_loaded);
        }

        [Fact]
        public void TheDeveloperPanelSwitchesTheLogOnAndUploadsIt()
        {
            var main = Boot();
            Assert.True(SignIn(main, "patient01", "secret1"));
            var panel = UnityHost.AddRoot<SettingPanel>();
            UnityHost.Step();
            panel.ButtonOpen();
            // Setting row 6's slider to 1 turns the log on, which its label confirms.
            panel.grid.Find("Row6/Slider").GetComponent<Slider>().value = 1;
            Assert.Equal("已开启", panel.grid.Find("Row6/TextNum").GetComponent<Text>().text);

            Debug.Log("a line for the log");
            // Quitting flushes the buffered line to lg.txt, which the upload then sends.
            Application.Quit();
            Assert.Contains("a line for the log", File.ReadAllText(LogFile));

            panel.ButtonUploadLogClick();
            // A successful upload deletes the file, and the server stores its text under the
            // signed-in account.
            Assert.Equal("日志上传成功", Messages().Last());
            Assert.False(File.Exists(LogFile));
            Assert.Contains("a line for the log", backend.Logs["patient01"]);

            // Once its handler runs, each toggle picks a server: toggle1 the China URL, toggle2
            // the test backend.
            panel.toggle1.isOn = true;
            panel.OnValueChanged1();
            Assert.Equal(Setting.URLServerChina, Setting.CurrentServerURL);
            panel.toggle2.isOn = true;
            panel.OnValueChanged2();
            Assert.Equal(backend.Url, Setting.CurrentServerURL);
        }

        [Theory]
        [InlineData("1", true)]
        [InlineData("0", false)]
        public void LogLinesReachTheFilePastAHundredAndOnlyWhenTheLogIsOn(string enableLog, bool written)
        {
            // Touching Main.Instance makes sure the instance exists before logging.
            _ = Main.Instance;
            Edata.SetData("EnableLog", enableLog);
            // A hundred lines stay buffered. The 101st writes all 101 lines at once when EnableLog
            // is 1, and nothing when it is 0.
            for (int i = 0; i < 100; i++) Debug.Log("line " + i);
            Assert.False(File.Exists(LogFile));

            Debug.Log("line 100");
            Assert.Equal(written, File.Exists(LogFile));
            if (written) Assert.Equal(101, File.ReadAllLines(LogFile).Length);
        }

        [Theory]
        [InlineData("patient01", true, "日志上传成功", false)]
        [InlineData("", true, "账号不存在，日志未保存", true)]
        [InlineData("patient01", false, "上传失败", true)]
        public void TheLogIsDeletedOnlyWhenTheServerTakesIt(string account, bool serverUp, string message, bool kept)
        {
            Boot();
            // An upload URL on a closed port makes the request fail.
            if (!serverUp) Edata.SetData("UploadLogURL", "http://127.0.0.1:" + ClosedPort() + "/api/Upload.ashx?username=");
            AccountInfo.Account = account;
            File.WriteAllText(LogFile, "a line\n");

            // Per case, a success deletes the file. An empty account gets its own message and a
            // failed request gets 上传失败, and both keep the file.
            Main.UploadLog();
            Assert.Equal(message, Messages().Last());
            Assert.Equal(kept, File.Exists(LogFile));
        }

        [Fact]
        public void ANewerVersionIsDownloadedCheckedAndOfferedForInstall()
        {
            byte[] package = Encoding.UTF8.GetBytes("installer of version 111");
            // The published bytes must end up unchanged as downloads/111.exe before the upgrade
            // prompt shows; the wait is capped at 20.
            backend.Publish(package);
            var main = Boot();
            UnityHost.AddRoot<SoftwareUpdate>();
            var light = UnityHost.AddRoot<DownLoading>();
            Assert.True(SignIn(main, "patient01", "secret1"));

            Assert.True(UnityHost.RunUntil(() => Messages().Contains("软件有新的版本啦，请点击确定进行升级!"), 20));
            Assert.Equal(package, File.ReadAllBytes(Path.Combine(Downloads, "111.exe")));
            // The DownLoading indicator's image ends with a full blue channel.
            Assert.Equal(1f, light.GetComponent<Image>().color.b);
        }

        [Theory]
        [InlineData(false, null, 0, new string[0])]
        [InlineData(true, "00000000000000000000000000000000", 4, new[] { "109.exe" })]
        public void NoUpdateOrAWrongMd5LeavesNoPackage(bool publish, string md5, int state, string[] left)
        {
            // Without a published package the update ends with state 1 and dl_state 0 and removes
            // the older 109.exe. A mismatching md5 ends with dl_state 4, keeps 109.exe and leaves
            // no new package.
            if (publish) backend.Publish(Encoding.UTF8.GetBytes("installer of version 111"), md5);
            Directory.CreateDirectory(Downloads);
            File.WriteAllText(Path.Combine(Downloads, "109.exe"), "an older package");
            var main = Boot();
            UnityHost.AddRoot<SoftwareUpdate>();
            Assert.True(SignIn(main, "patient01", "secret1"));

            Assert.True(UnityHost.RunUntil(() => SoftwareUpdate.state == 1 && SoftwareUpdate.dl_state == state, 20));
            Assert.Equal(left, Directory.GetFiles(Downloads).Select(Path.GetFileName).ToArray());
        }

        /// <summary>The calibration scene, as it opens over the hidden main scene.</summary>
        static ColorCheckMain OpenCalibration()
        {
            // The main root is hidden first, as when the calibration opens over it, so that its
            // return can be checked afterwards.
            SceneManager.mainscene_root.SetActive(false);
            var check = UnityHost.AddRoot<ColorCheckMain>();
            check.sprites = new Sprite[1];
            UnityHost.Step();
            return check;
        }

        static void Calibrate(ColorCheckMain check, params float[] sliders)
        {
            // Each value is one calibration step: set the slider, apply it, confirm.
            foreach (float value in sliders)
            {
                check.Slider.value = value;
                check.OnValueChange();
                check.OnBtnOKClick();
            }
        }

        [Fact]
        public void TheCalibrationSavesRedGreenAndBlueAndGoesBackToTheMenu()
        {
            Boot();
            Calibrate(OpenCalibration(), 0.25f, 0.5f, 0.75f);
            // Three confirmed steps finish the calibration, so isColorCheck becomes 1 and the main
            // scene root shows again.
            Assert.Equal("1", Edata.GetData("isColorCheck", "0"));
            Assert.True(UnityHost.RunUntil(() => SceneManager.mainscene_root.activeSelf));

            Edata.MainHash = null;
            var material = new Material(Shader.Find("Gammar"));
            ColorCheckMain.SetGammar(material);
            // Read back after a reload, the steps land in reverse order: the first value, 0.25,
            // goes to blue, 0.5 to green and the third, 0.75, to red.
            Assert.Equal(new Color(0.75f, 0.5f, 0.25f, 1f), material.GetColor("_GammarRGB"));
        }

        [Fact]
        public void AnUnfinishedCalibrationSavesNothingAndTheGlassesStayWhite()
        {
            Boot();
            // Two steps leave the flag at 0, and SetGammar still sets the property, as white.
            Calibrate(OpenCalibration(), 0.25f, 0.5f);
            Assert.Equal("0", Edata.GetData("isColorCheck", "0"));
            var material = new Material(Shader.Find("Gammar"));
            ColorCheckMain.SetGammar(material);
            Assert.True(material.HasProperty("_GammarRGB"));
            Assert.Equal(Color.white, material.GetColor("_GammarRGB"));
        }
    }
}
