/*
 * Checks start-up with the server down or answering one fixed reply. The tests cover the boot
 * scene reaching the login screen, CheckVersion mapping a server model string to softWareType and
 * IsActiveEquip, settings persisting to a file, and the sign-in lock counting down. Fresh supplies
 * the persistent folder and ClosedPort. ClosedPort gives a loopback port that is used either as an
 * address nothing answers on or as the port a local HttpListener then binds.
 */
using System;
using System.Collections;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using FenviRenV2.Bahaviour;
using FenviRenV2.Engine;
using Player;
using UnityEngine;
using Xunit;

namespace FenviRenV2.Tests
{
    public class BootTests : Fresh
    {
        [Fact]
        public void BootReachesTheLoginScreenWhenTheServerIsDown()
        {
            // Nothing listens on this port, so every boot request fails. The test then expects the
            // login screen, version BV-1 and no activation.
            var loading = BootScene.Build(persistent, "http://127.0.0.1:" + ClosedPort() + "/api/");
            UnityHost.Step();
            // After one step only the init canvas is shown; InitScenec starts the actual loading.
            Assert.True(loading.canvasInit.activeSelf);

            loading.InitScenec();
            Assert.True(UnityHost.RunUntil(() => MainScene._Instance != null && !loading.canvasLoading.activeSelf));
            Assert.Equal("BV-1", Loading.name_version);
            Assert.False(Loading.IsActiveEquip);
            Assert.True(MainScene._Instance.login.activeInHierarchy);
            Assert.False(MainScene._Instance.lobby1.activeSelf);
        }

        /// <summary>Answers every request with one reply, on a free loopback port.</summary>
        static HttpListener Serve(string reply, out string url)
        {
            var listener = new HttpListener();
            int port = ClosedPort();
            url = "http://127.0.0.1:" + port + "/api/";
            listener.Prefixes.Add(url);
            listener.Start();
            // The loop runs on a pool thread and ends once disposing the listener stops it. Every
            // request gets the same body, whatever its path or method.
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    var bytes = Encoding.UTF8.GetBytes(reply);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
            return listener;
        }

        /// <summary>
        /// Yields routine as a nested step and then calls done, so the test can poll a flag for the
        /// end of CheckVersion.
        /// </summary>
        IEnumerator Then(IEnumerator routine, Action done)
        {
            yield return routine;
            done();
        }

        /// <summary>
        /// The reply carries code 10000 and the model in data. A BV-2A model counts as edition 1
        /// and a BV-2B-DIS model as edition 2, and both activate. BV-9 and an empty model keep
        /// edition 1 and stay unactivated.
        /// </summary>
        [Theory]
        [InlineData("BV-2A", 1, true)]
        [InlineData("BV-2B-DIS", 2, true)]
        [InlineData("BV-9", 1, false)]
        [InlineData("", 1, false)]
        public void CheckVersionMapsTheServerModelToTheEdition(string model, int edition, bool active)
        {
            using (Serve("{\"code\":10000,\"data\":\"" + model + "\"}", out var url))
            {
                Setting.CurrentServerURL = url;
                bool done = false;
                Main.Instance.StartCoroutine(Then(BLL.CheckVersion(), () => done = true));
                Assert.True(UnityHost.RunUntil(() => done));
                Assert.Equal(edition, Loading.softWareType);
                Assert.Equal(active, Loading.IsActiveEquip);
            }
        }

        [Fact]
        public void ApplicationSettingsStartFromDefaultsAndKeepWhatIsSet()
        {
            // Sound_BG starts at 100. A value that is set is written to FenvirenSetting.txt in the
            // persistent path as a Key=Value line.
            Assert.Equal("100", ApplicationManager.GetSetting("Sound_BG"));
            ApplicationManager.SetSetting("Sound_BG", "30");
            Assert.Equal("30", ApplicationManager.GetSetting("Sound_BG"));
            Assert.Contains("Sound_BG=30", System.IO.File.ReadAllText(FenviRenV2.Engine.SceneManager.GetPersistentPath() + "/FenvirenSetting.txt"));
        }

        [Fact]
        public void SignInLockCountsDownFromTheStoredTime()
        {
            Assert.Equal(0, AccountManager.GetLockTimeRemain());
            // The stamp is written with DateTime.ToString, so it is read back in the same culture.
            // A lock set 60 seconds ago leaves a remainder in the asserted range, and
            // CheckMessageCode is then expected to return false.
            PlayerPrefs.SetString("lockTime", DateTime.Now.AddSeconds(-60).ToString());
            Assert.InRange(AccountManager.GetLockTimeRemain(), 248, 251);
            Assert.False(AccountManager.CheckMessageCode("1234"));
        }
    }
}
