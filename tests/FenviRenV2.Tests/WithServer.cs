using System.Collections;
using System.Linq;
using FenviRenV2.Data;
using FenviRenV2.Engine;
using Player;
using Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FenviRenV2.Tests
{
    /// <summary>A fresh engine and the server replacement, started in-process on a free loopback port; the boot and sign-in as a user runs them.</summary>
    public abstract class WithServer : Fresh
    {
        protected readonly Backend backend = new Backend();

        protected WithServer()
        {
            backend.Start();
            AccountInfo.LoginToken = null;
            BLL.State_CaseInfo = -1;
        }

        public override void Dispose()
        {
            backend.Dispose();
            base.Dispose();
        }

        /// <summary>Boots against the replacement and closes the first-start panel, as a user does.</summary>
        protected MainScene Boot()
        {
            var loading = BootScene.Build(persistent, backend.Url);
            UnityHost.Step();
            loading.InitScenec();
            Assert.True(UnityHost.RunUntil(() => MainScene._Instance != null && !loading.canvasLoading.activeSelf));
            return MainScene._Instance;
        }

        /// <summary>Types the account and password and clicks sign-in; true once the plan screen shows and its case is loaded.</summary>
        protected static bool SignIn(MainScene main, string account, string password)
        {
            int shown = Messages().Length;
            main.accountInput.text = account;
            main.passwordInput.text = password;
            main.OnLoginClick();
            return UnityHost.RunUntil(() => main.lobby1.activeInHierarchy || Messages().Length > shown)
                && main.lobby1.activeInHierarchy && UnityHost.RunUntil(() => BLL.State_CaseInfo == 2);
        }

        /// <summary>The texts of the message boxes on screen, oldest first.</summary>
        protected static string[] Messages() =>
            Object.FindObjectsOfType<MessageBoxUnit>().Where(u => u.gameObject.activeInHierarchy).Select(u => u.transform.Find("Content/TextCN").GetComponent<Text>().text).ToArray();

        /// <summary>Signed in, with the scene list that the lobby fetches (BLL.BaseConfig) before a scene starts.</summary>
        protected MainScene SignedIn()
        {
            var main = Boot();
            Assert.True(SignIn(main, "patient01", "secret1"));
            Upload(main, BLL.BaseConfig());
            return main;
        }

        /// <summary>Runs one of the program's server coroutines to its end.</summary>
        protected static void Upload(MainScene main, IEnumerator upload)
        {
            bool done = false;
            IEnumerator Then() { yield return upload; done = true; }
            main.StartCoroutine(Then());
            Assert.True(UnityHost.RunUntil(() => done));
        }

        /// <summary>A check scene's result, posted by BLL.UpRecord once the scene has closed.</summary>
        protected static void Check(MainScene main, string scene, string result, string details, string remark = "")
        {
            SceneManager.lastSceneInfo = SceneManager.sceneInfos[scene];
            TreatManager.SetChackResult(result, details, remark);
            Upload(main, BLL.UpRecord());
        }
    }
}
