/*
 * Drives the account screens end to end. Each test boots the main scene through Boot and works the
 * UI objects the way a user would, through input fields, toggles and click handlers. It then
 * checks the static account state, the messages shown and the SMS codes the backend recorded.
 * SignIn, Messages and backend come from the WithServer base, so every test starts from whatever
 * state that base gives. Several asserts read Messages().Last(), so they depend on the expected
 * message being the most recent one shown.
 */
using System.Linq;
using Assets.Res.Scenes.mainscene.Scripts;
using FenviRenV2.Data;
using FenviRenV2.Engine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FenviRenV2.Tests
{
    /// <summary>The account jobs against the server replacement.</summary>
    public class AccountTests : WithServer
    {
        [Fact]
        public void SignInFillsTheAccountAndPlansAndSignOutReturnsToTheLogin()
        {
            var main = Boot();
            // Boot alone already shows the not-activated notice. Contains is used so that other
            // messages shown after it do not break the check.
            Assert.Contains("设备未激活", Messages());
            // With remember-password on, the sign-in is expected to store the account name, which
            // the Edata assert below checks.
            main.RememberPassword.isOn = true;

            Assert.True(SignIn(main, "patient01", "secret1"));
            Assert.True(TreatManager.IsLogin);
            Assert.Equal("Patient One", AccountInfo.Name);
            Assert.Equal(5, TreatManager.treatPlanLists.Count);
            Assert.Equal("patient01", Edata.GetData("Account", ""));
            // The case info and face states arrive after the sign-in returns. RunUntil steps
            // frames until both reach 2, and only then is fuseType checked.
            Assert.True(UnityHost.RunUntil(() => BLL.State_CaseInfo == 2 && BLL.State_UserFace == 2));
            Assert.Equal(2, GameParam.fuseType);

            main.OnLogoutClick();
            // Signing out needs one frame step before the login panel is active again.
            UnityHost.Step();
            Assert.True(main.login.activeInHierarchy);
        }

        /// <summary>
        /// Each row pairs a refused account or password with the last message shown. The closing
        /// sign-in shows that a refusal leaves nothing behind that blocks the next try.
        /// </summary>
        [Theory]
        [InlineData("patient01", "wrong12", "密码错误")]
        [InlineData("disabled01", "secret1", "提示：账号已停用,无法训练,请联系训练师")]
        [InlineData("nocase01", "secret1", "提示：没有病例,无法训练,请联系训练师！")]
        [InlineData("noplan01", "secret1", "提示：没有训练方案,无法训练,请联系训练师！")]
        public void ARefusedSignInShowsWhyAndTheNextTryStillWorks(string account, string password, string message)
        {
            var main = Boot();
            Assert.False(SignIn(main, account, password));
            Assert.Equal(message, Messages().Last());
            Assert.False(TreatManager.IsLogin);

            Assert.True(SignIn(main, "patient01", "secret1"));
        }

        [Fact]
        public void TheLoginSendsThePasswordAsItsMd5()
        {
            // The expected value is a fixed 32-character lowercase hex digest. The second assert
            // checks that MainScene's own helper returns the same string as HttpApi's.
            Assert.Equal("e5e86212b9af265ceaa0d65f329d0f32", HttpApi.MD5Encrypt32("secret1"));
            Assert.Equal(HttpApi.MD5Encrypt32("secret1"), UnityHost.AddRoot<MainScene>().MD5Encrypt32("secret1"));
        }

        [Fact]
        public void AForgottenPasswordIsResetWithTheSmsCode()
        {
            var main = Boot();
            var find = UnityHost.AddRoot<FindPassword>();
            Text(find, "BackGroup1/zhanghao", "patient01");
            Text(find, "BackGroup1/Phone", "13800000001");
            find.GetCode_OnClick();
            Assert.Equal("提示：验证码已发送", Messages().Last());

            // The backend keeps the code it sent to each phone, so the test reads the real code
            // rather than guessing one.
            Text(find, "BackGroup1/InputCode", backend.SentCodes["13800000001"]);
            find.Next1_OnClick();
            Text(find, "BackGroup2/Password", "newpass1");
            Text(find, "BackGroup2/ConfirmPassword", "newpass1");
            find.Next2_OnClick();
            // BackGroup3 becomes active only when the reset succeeds. After that the old password
            // fails and the new one works.
            Assert.True(find.transform.Find("BackGroup3").gameObject.activeSelf);

            Assert.False(SignIn(main, "patient01", "secret1"));
            Assert.True(SignIn(main, "patient01", "newpass1"));
        }

        [Fact]
        public void AWrongSmsCodeOrAnotherPhoneIsRefused()
        {
            Boot();
            var find = UnityHost.AddRoot<FindPassword>();
            Text(find, "BackGroup1/zhanghao", "patient01");
            Text(find, "BackGroup1/Phone", "13800000002");
            find.GetCode_OnClick();
            // This phone number is refused, so no code is sent. The second request uses the phone
            // that the reset test succeeds with.
            Assert.Equal("提示：验证码发送失败", Messages().Last());

            Text(find, "BackGroup1/Phone", "13800000001");
            find.GetCode_OnClick();
            // Picks a code that is sure to differ from the one sent: 000001 if the sent code is
            // 000000, otherwise 000000.
            Text(find, "BackGroup1/InputCode", backend.SentCodes["13800000001"] == "000000" ? "000001" : "000000");
            find.Next1_OnClick();
            Text(find, "BackGroup2/Password", "newpass1");
            Text(find, "BackGroup2/ConfirmPassword", "newpass1");
            find.Next2_OnClick();
            // The wrong code is reported only at the last step, Next2, and the success page stays
            // hidden.
            Assert.Equal("验证码错误", Messages().Last());
            Assert.False(find.transform.Find("BackGroup3").gameObject.activeSelf);
        }

        /// <summary>
        /// Transform.Find returns null for a path that does not exist, so a wrong path fails here
        /// with a NullReferenceException.
        /// </summary>
        static void Text(Component root, string path, string text) => root.transform.Find(path).GetComponent<InputField>().text = text;

        [Fact]
        public void ActivationIsRefusedAndThePanelStays()
        {
            Boot();
            var panel = UnityHost.AddRoot<SNPanel>();
            // One step runs the panel's start-up, which fills txtUdid with the device identifier.
            UnityHost.Step();
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, panel.txtUdid.text);
            panel.cardNo.text = "CARD-0001";
            panel.snNo.text = "KEY-0001";
            panel.OnSureClick();
            Assert.Equal("激活失败：卡号或卡密无效", Messages().Last());
            Assert.True(panel.gameObject.activeSelf);
            Assert.False(Loading.IsActiveEquip);
        }

        [Fact]
        public void EditionTwoShowsTheActivationPanelWhenTheDeviceIsNotValid()
        {
            Boot();
            Loading.softWareType = 2;
            var keys = UnityHost.AddRoot<OfflineKeys>();
            // The panel is hidden first, so the RunUntil below shows that OfflineKeys itself
            // turned it on for edition 2.
            keys.SNPanel.SetActive(false);
            UnityHost.Step();
            Assert.True(UnityHost.RunUntil(() => keys.SNPanel.activeSelf));
            Assert.False(OfflineKeys.IsActiveEquip);
        }

        [Fact]
        public void TheAvatarAndAccountTypeShowAfterSignIn()
        {
            var main = Boot();
            Assert.True(SignIn(main, "patient01", "secret1"));
            var image = UnityHost.AddRoot<GetUserImage>();
            var basic = UnityHost.AddRoot<PersonalBasic>();
            // Waits, with 20 passed as RunUntil's second argument, until the image component
            // reports that its load is done.
            Assert.True(UnityHost.RunUntil(() => image.isLoaed, 20));
            Assert.NotNull(image.UserMInImage.sprite);
            Assert.Equal("标准用户", basic.Text.text);
        }

        [Theory]
        [InlineData("13800000001", true)]
        [InlineData("13900000009", false)]
        public void TheLuaAccountApiRefusesACodeForARegisteredPhone(string phone, bool refused)
        {
            Boot();
            // Registers a Lua component named debugger whose Init renames its object to msg. As a
            // result, a message shown by the account API can be found as an object named after its
            // text.
            Player.Commands.RegisterComponent("debugger", "function Init() self.gameObject.name = msg end");
            AccountManager.GetMessageCode(phone, 1);
            // Only the registered phone produces the already-registered message that FindPath
            // looks for.
            Assert.Equal(refused, UnityHost.FindPath("该手机已经注册") != null);
        }
    }
}
