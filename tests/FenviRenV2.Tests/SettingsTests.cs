/*
 * Covers the Edata settings store in ConfigData.e, the word tables that WordSelector uses, the
 * check distance table, the shipped API defaults and EventCenter's deferred delivery. Edata keeps
 * a cached table, MainHash, and clearing it makes the next read load the file again.
 */
using System.IO;
using FenviRenV2.Engine;
using FenviRenV2.Data;
using UnityEngine;
using Xunit;

namespace FenviRenV2.Tests
{
    public class SettingsTests : Fresh
    {
        string ConfigFile => Path.Combine(persistent, "ConfigData.e");

        [Fact]
        public void WordSelectorTranslatesItsFirstTextAfterALanguageChange()
        {
            // WordSelector translates when its object is enabled. The original text 同时视0 stays its
            // key, so the second enable still yields 同时视 although the text had already turned
            // English.
            TipsController.curr_words_key = "en";
            TipsController.load_words();
            var go = new GameObject("word");
            go.SetActive(false);
            var text = go.AddComponent<UnityEngine.UI.Text>();
            text.text = "同时视0";
            go.AddComponent<WordSelector>();
            go.SetActive(true);
            Assert.Equal("Simultaneous vision", text.text);
            go.SetActive(false);
            TipsController.curr_words_key = "cn";
            TipsController.load_words();
            go.SetActive(true);
            Assert.Equal("同时视", text.text);
        }

        [Fact]
        public void MissingKeyIsStoredWithItsDefaultAndSetDataSurvivesAReload()
        {
            // A missing key returns the given default and is written to the file at once.
            Assert.Equal("7", Edata.GetData("NotThereYet", "7"));
            Assert.Contains("NotThereYet", File.ReadAllText(ConfigFile));

            Edata.SetData("lang", "en");
            Edata.MainHash = null;
            Assert.Equal("en", Edata.GetData("lang", "cn"));
        }

        [Fact]
        public void CorruptFileFallsBackToTheDefaults()
        {
            // Unparsable content yields the caller's default, and the file is replaced with
            // ApiDefaultJson.configE.
            File.WriteAllText(ConfigFile, "{not json");
            Assert.Equal("x", Edata.GetData("lang", "x"));
            Assert.Equal(ApiDefaultJson.configE, File.ReadAllText(ConfigFile));
        }

        [Theory]
        [InlineData("0", 60)]
        [InlineData("4", -1)]
        [InlineData("9", 40)]
        [InlineData("far", 50)]
        public void CheckDistanceFollowsTheSavedChoice(string saved, float cm)
        {
            // The saved choice maps as the cases give: 0 to 60 cm, 4 to -1, 9 to 40 and far to 50.
            Edata.SetData("CheckDistance", saved);
            Assert.Equal(cm, Edata.CheckDistanceCM());
        }

        [Fact]
        public void ApiDefaultsLoadFromTheShippedFile()
        {
            ApiDefaultJson.IsLoaded = false;
            ApiDefaultJson.Load();
            Assert.IsType<System.Collections.Hashtable>(JSON.jsonDecode(ApiDefaultJson.configE));
            Assert.IsType<System.Collections.Hashtable>(JSON.jsonDecode(ApiDefaultJson.baseConfig));
            Assert.NotEmpty(ApiDefaultJson.scene);
        }

        [Fact]
        public void EventCenterDeliversABroadcastOnTheNextFrame()
        {
            ErrorCode got = null;
            EventCenter.Instance.AddListener(FenviRenV2.Engine.EventType.Get_Vidoe_Url, e => got = e);
            EventCenter.Instance.Broadcast(FenviRenV2.Engine.EventType.Get_Vidoe_Url, new ErrorCode { msg = "movie.mp4" });
            // Nothing arrives in the frame of the broadcast; the listener runs after one step. The
            // dictionary is emptied afterwards so the listener doesn't fire in later tests.
            Assert.Null(got);
            UnityHost.Step();
            Assert.Equal("movie.mp4", got.msg);
            EventCenter.m_EventDict.Clear();
        }
    }
}
