/*
 * Drives the main menu against the server replacement that WithServer keeps in backend.Data,
 * covering the sign-in limits, the level tiles, loading a training and coming back, plan stages,
 * the countdown, and the last check turned into game settings. Several tests read backend.Data
 * after the program acts to see what it posted. Others dispose the backend mid-way and check the
 * request state that results. Static program state, such as TreatManager's plan list and stage, is
 * set directly where a test needs exact numbers.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using FenviRenV2.Engine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FenviRenV2.Tests
{
    /// <summary>The main menu after sign-in: plan, level list, entering a training or a check, coming back.</summary>
    public class LobbyTests : WithServer
    {
        /// <summary>Signed in, the first treatment type chosen and its level list shown, as the user gets there.</summary>
        MainScene AtTheLevelList()
        {
            var main = Boot();
            Assert.True(SignIn(main, "patient01", "secret1"));
            // Type 0 is the simultaneous-vision type, as the tile check below shows. The Step lets
            // lobby2 show its list.
            main.OnTrainTypeButtonClick(0);
            main.OnGoTrainClick();
            UnityHost.Step();
            return main;
        }

        [Fact]
        public void ATileOfTheChosenTypeIsRefusedAtTheUsageDayCheck()
        {
            var main = AtTheLevelList();
            Assert.True(main.lobby2.gameObject.activeInHierarchy);
            var tiles = main.lobby2.GetComponentsInChildren<GameUnit>().Where(t => t.gameObject.activeSelf).ToArray();
            // Both sides are sorted by name, so only the set of scenes is compared: every
            // SimultaneousVision scene has an active tile, and no other scene has one.
            Assert.Equal(SceneManager.sceneInfos.Values.Where(i => i.treatmentType == TreatmentType.SimultaneousVision).Select(i => i.sceneName).OrderBy(n => n),
                tiles.Select(t => t.scenceName).OrderBy(n => n));

            // Init renames the dialog to its icon and message, so the refusal can be found by name
            // with FindPath.
            Player.Commands.RegisterComponent("debugger", "function Init() self.gameObject.name = icon .. '|' .. msg end");
            var tile = tiles.First(t => t.scenceName == "tss_dacaidan");
            tile.transform.Find("btnStar").GetComponent<Button>().onClick.Invoke();
            UnityHost.Step();
            Assert.True(UnityHost.FindPath("tishi|剩余训练天数不足，请联系训练师充值").activeSelf);
            // The refused tile leaves the current scene as the main scene.
            Assert.Same(SceneManager.mainSceneInfo, SceneManager.currentSceneInfo);
        }

        [Fact]
        public void ATrainingLoadedFromTheLobbyReturnsToItWithThePlanUpdated()
        {
            var main = AtTheLevelList();

            // The second argument names the root component type for the loaded scene. The main
            // scene's object is deactivated while the training runs.
            Player.Commands.LoadScene("tss_dacaidan", "UnityEngine.RectTransform");
            Assert.False(main.gameObject.activeInHierarchy);
            Assert.Equal("tss_dacaidan", SceneManager.currentSceneInfo.sceneName);
            // The 120 frames count as training time only while IsPLAY is true.
            FilePath.IsPLAY = true;
            for (int i = 0; i < 120; i++) UnityHost.Step();
            FilePath.IsPLAY = false;

            SceneManager.BackToMain();
            var plan = backend.Data["users"][0]["treatPlan"][0];
            // BackToMain syncs with the server, so the test waits until the plan's treatTime is
            // set. After the 120 frames played it lands between 597 and 599.
            Assert.True(UnityHost.RunUntil(() => (int)plan["treatTime"] > 0));
            var record = backend.Data["gameRecords"].Single();
            Assert.Equal(SceneManager.sceneInfos["tss_dacaidan"].serverName, (string)record["gameName"]);
            // The posted record's loginTime must parse to a time after the start of today.
            Assert.True(DateTime.Parse((string)record["loginTime"]) > DateTime.Today);
            Assert.InRange((int)plan["treatTime"], 597, 599);
            Assert.True(main.lobby2.gameObject.activeInHierarchy);
            Assert.Null(SceneManager.game_root);
        }

        [Theory]
        [InlineData("loginNumber", "提示：您今日已经达到最大登录次数", true)]
        [InlineData("finishedSessions", "今日训练已经完成，请点击确定，关闭软件。", true)]
        [InlineData("expirationDays", "当前剩余3次，请尽快去医院充值！", false)]
        public void EnteringTheLobbyRunsTheLoginQuotaAndRemainingDayLimits(string limit, string message, bool quits)
        {
            var today = new JObject { ["userId"] = 1, ["date"] = DateTime.Today.ToString("yyyy-MM-dd") };
            // Each case trips one limit: a daily login allowance of 0, two finished sessions dated
            // today, or 3 expiration days.
            if (limit == "loginNumber") backend.Data["baseConfig"]["loginNumber"] = 0;
            if (limit == "finishedSessions") backend.Data["finishedSessions"] = new JArray(today, today);
            if (limit == "expirationDays") backend.Data["users"][0]["expirationDays"] = 3;
            var main = Boot();
            main.accountInput.text = "patient01";
            main.passwordInput.text = "secret1";
            main.OnLoginClick();
            Assert.True(UnityHost.RunUntil(() => Messages().Contains(message)));

            // The OK is pressed on the last active box, which holds the limit's message. It quits
            // for the first two limits only.
            var unit = UnityEngine.Object.FindObjectsOfType<MessageBoxUnit>().Last(u => u.gameObject.activeInHierarchy);
            unit.transform.Find("OK").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(quits, Application.quitRequested);
        }

        [Fact]
        public void TheStageFallsBackToTheNextPendingPlan()
        {
            TreatManager.treatPlanLists.Clear();
            foreach (int project in new[] { 1, 2, 5 })
                TreatManager.treatPlanLists.Add(new TreatManager.TreatPlan { Projectid = project, completed = project == 1, DurationTime = 600, treatTime = project == 5 ? 120 : 0 });
            TreatManager.currentStage = 0;
            TreatManager.SetCurrentStage();
            // In this case the stage number is one below Projectid. From completed stage 0 the
            // stage moves to 4, project 5, and UseTime becomes its 120.
            Assert.Equal(4, TreatManager.currentStage);
            Assert.Equal(120, TreatManager.UseTime);

            TreatManager.currentStage = 1;
            TreatManager.SetCurrentStage();
            // Stage 1 is pending and stays, with UseTime equal to its DurationTime of 600.
            Assert.Equal(1, TreatManager.currentStage);
            Assert.Equal(600, TreatManager.UseTime);
        }

        [Fact]
        public void TheCountdownEndsThePlanWithItsDialog()
        {
            Player.BootScene.Build(persistent);
            Assert.NotNull(FenviRenV2.Bahaviour.Main.Instance);
            TreatManager.treatPlanLists.Clear();
            TreatManager.treatPlanLists.Add(new TreatManager.TreatPlan { Projectid = 1, trainEyeType = "双眼" });
            TreatManager.treatPlanLists.Add(new TreatManager.TreatPlan { Projectid = 2, trainEyeType = "双眼" });
            TreatManager.currentStage = 0;
            // Half a second of use time runs out within the 60 frames played. UseTime stops at 0,
            // and exactly one dialog asks to go on to the next module.
            TreatManager.UseTime = 0.5f;
            FilePath.IsPLAY = true;
            for (int i = 0; i < 60; i++) UnityHost.Step();
            FilePath.IsPLAY = false;
            Assert.Equal(0, TreatManager.UseTime);
            Assert.Equal(new[] { "当前模块训练已完成，点击确定进入下一个模块训练！" }, Messages());
        }

        [Fact]
        public void TheLastCheckBecomesTheGameParametersAndAMissingOneIsReported()
        {
            var main = SignedIn();
            TreatManager.AdjustSetting("stereopsischeck");
            // No stereopsis check has been posted yet, so AdjustSetting reports the failure as a
            // message.
            Assert.Equal("获取检测数据失败", Messages().Last());

            Check(main, "stereopsischeck", "正常", "视差:30.00 ;视差:0.00″");
            var data = TreatManager.AdjustSetting("stereopsischeck");
            // The disparity is the first parallax value, 30, plus GameParam.stereopsis. The left
            // colour is red here.
            Assert.Equal(30 + GameParam.stereopsis, data.disPix);
            Assert.Equal(Color.red, data.colorL);
        }

        [Fact]
        public void LeftBlueGlassesPutCyanOnTheLeftEyeAfterANormalSimultaneousCheck()
        {
            var main = SignedIn();
            // With the left-blue glasses mode stored, a normal check gives cyan to the left eye
            // and red to the right.
            Edata.SetData("3DMode", "红蓝眼镜（左蓝）");
            Check(main, "simultaneousvisioncheck", "正常", "对比度:1");
            var data = TreatManager.AdjustSetting("simultaneousvisioncheck");
            Assert.Equal(Color.cyan, data.colorL);
            Assert.Equal(Color.red, data.colorR);
        }

        [Fact]
        public void TheTopBarOpensItsPanelsAndGoesBackOrQuits()
        {
            var main = Boot();
            Assert.True(SignIn(main, "patient01", "secret1"));
            var top = main.top.GetComponent<Top>();
            top.btnWebClick();
            Assert.Equal("https://www.vision-training.example", Application.openedURL);
            top.btnNoticClick();
            top.btnHelpClick();
            Assert.True(top.publicnotice.activeSelf && top.help.activeSelf);
            // The help panel's telephone button copies the number to the clipboard.
            top.Help_TelephoneClick();
            Assert.Equal("010-12345678", GUIUtility.systemCopyBuffer);
            UnityHost.Step();
            // After one frame the clock text begins with the current hour and minute.
            Assert.Equal(DateTime.Now.ToString("HH:mm"), top.time.GetComponent<Text>().text.Substring(0, 5));

            main.OnTrainTypeButtonClick(0);
            main.OnGoTrainClick();
            // In the level list, quit goes back to lobby1. In lobby1 it asks to confirm, and OK
            // requests the quit.
            top.btnQuitClick();
            Assert.True(main.lobby1.activeInHierarchy);
            top.btnQuitClick();
            UnityEngine.Object.FindObjectsOfType<MessageBoxUnit>().Last().transform.Find("OK").GetComponent<Button>().onClick.Invoke();
            Assert.True(Application.quitRequested);
        }

        [Fact]
        public void ReturningFromATrainingWithTheServerGoneClosesTheLoadingBox()
        {
            AtTheLevelList();
            Player.Commands.LoadScene("tss_dacaidan", "UnityEngine.RectTransform");
            // With the backend gone, returning ends with the plan request in state 3. The extra
            // Step lets the sync box close.
            backend.Dispose();
            SceneManager.BackToMain();
            Assert.True(UnityHost.RunUntil(() => BLL.State_TreatPlan == 3));
            UnityHost.Step();
            Assert.DoesNotContain("正在同步数据...", Messages());
        }

        [Fact]
        public void ACaseRequestThatFailsEnds()
        {
            var main = Boot();
            Assert.True(SignIn(main, "patient01", "secret1"));
            backend.Dispose();
            // Upload runs the case request. With no server it ends in state 3.
            Upload(main, BLL.CaseInfo());
            Assert.Equal(3, BLL.State_CaseInfo);
        }

        [Fact]
        public void AboutShowsTheVersionNotesAndTheLicence()
        {
            Boot();
            var about = UnityHost.AddRoot<VersionInfo>();
            Assert.Equal("1.1.0", about.versionLine.text);
            // The notes shown begin with the content of the first versionInfoLog entry.
            Assert.StartsWith((string)backend.Data["versionInfoLog"][0]["content"], about.upContent.text);
            var licence = UnityHost.AddRoot<Word_XieYi>();
            Assert.Equal(TipsController.softwareLicense, licence.GetComponent<Text>().text);
            Assert.NotEmpty(TipsController.softwareLicense);
        }

        [Theory]
        [InlineData("OK", 1, 0)]
        [InlineData("Close", 0, 1)]
        public void ADialogCallsTheCallbackOfItsButtonAndCloses(string button, int oks, int closes)
        {
            Player.BootScene.Build(persistent);
            UnityHost.Step();
            int ok = 0, close = 0;
            // Each button calls only its own callback once, and after a frame no message box
            // remains.
            var unit = MessageBox.ShowMessageBox("确认：确定关闭软件？", () => ok++, () => close++);
            unit.transform.Find(button).GetComponent<Button>().onClick.Invoke();
            UnityHost.Step();
            Assert.Equal((oks, closes), (ok, close));
            Assert.Empty(Messages());
        }
    }
}
