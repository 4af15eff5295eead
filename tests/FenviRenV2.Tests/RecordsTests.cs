/*
 * Exercises the records panels against the test server. Each test signs in, posts check or
 * training sessions through the base class's Check and Upload helpers, then opens a panel with
 * UnityHost.AddRoot and reads what it lists. The small helpers below find rows and cells by child
 * position, so they tie the tests to each panel's hierarchy. Paging, the result text for each
 * check kind, a report's fields and its print output are each checked against the posted data.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Assets.Res.Scenes.mainscene.Scripts;
using FenviRenV2.Engine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FenviRenV2.Tests
{
    /// <summary>The records jobs: check records, a check's report and its printing, training records, the rank panel.</summary>
    public class RecordsTests : WithServer
    {
        /// <summary>
        /// Cells sit under the row's first child. As the assertions use them, column 0 is the
        /// running number, 1 the check name, 2 the time (also a button), 3 the shown result and 4 a
        /// details button.
        /// </summary>
        static Text Cell(Transform row, int column) => row.GetChild(0).GetChild(column).GetComponent<Text>();

        /// <summary>
        /// Only active children count, so rows that a short page leaves hidden drop out; 13 records
        /// show one row on page 2.
        /// </summary>
        static Transform[] Rows(GameObject content) => content.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();

        /// <summary>
        /// Reads the message text of every child of the toast root except the first.
        /// </summary>
        static string[] Toasts() => Toast.toast.transform.Cast<Transform>().Skip(1).Select(t => t.GetChild(0).GetComponent<Text>().text).ToArray();

        [Fact]
        public void ACheckSessionIsListedAndItsReportOpensAndPrints()
        {
            var main = SignedIn();
            // Three sessions posted in this order come back newest first in the list below.
            Check(main, "simultaneousvisioncheck", "左眼被抑制", "对比度:0.4");
            Check(main, "fusioncheck", "正常", "集合距离:4;散开距离:6;集合度:1.25°;散开度:2.50°");
            Check(main, "stereopsischeck", "正常", "视差:24.00;视差:40.00″");

            var panel = UnityHost.AddRoot<CheckRecordPanel>();
            var report = panel.CheckReport;
            report.OnCloseClick();
            var rows = Rows(panel.Content);
            Assert.Equal(new[] { "立体视检测", "融合视检测", "同时视检测" }, rows.Select(r => Cell(r, 1).text));
            // A fusion row keeps only the two degree parts of its details, joined by a space; the
            // two distances are not shown.
            Assert.Equal("集合度:1.25° 散开度:2.50°", Cell(rows[1], 3).text);

            // Clicking the fusion row's time cell loads that session into the report. The wait
            // ends once the report's time matches the row and v_1 is filled.
            Cell(rows[1], 2).GetComponent<Button>().onClick.Invoke();
            Assert.True(UnityHost.RunUntil(() => report.checkTime.text == Cell(rows[1], 2).text && report.v_1.text != ""));
            Assert.Equal(new[] { "左眼被抑制", "对比度:0.4", "视差:24.00", "视差:40.00″", "集合距离:4", "集合度:1.25°", "散开度:2.50°" },
                new[] { report.skd_1, report.skd_2, report.v_1, report.v_2, report.fc_1, report.fc_2, report.fk_2 }.Select(t => t.text));
            // No graph is shown for these three check kinds.
            Assert.False(report.graph.gameObject.activeSelf);

            // Printing must write print-job.raw next to the test binary with the same bytes as
            // 1.jpg in the persistent folder. The old job file is deleted first so that a leftover
            // can't pass the comparison.
            string printed = Path.Combine(AppContext.BaseDirectory, "print-job.raw"), image = persistent + "\\1.jpg";
            File.Delete(printed);
            report.OnPrintClick();
            Assert.Equal(File.ReadAllBytes(image), File.ReadAllBytes(printed));
            File.Delete(image);
        }

        /// <summary>
        /// 0, 12 and 13 records give page counts /0, /1 and /2. Two down-page clicks reach the last
        /// page and stay there past it, so 0 and 12 records still show 0 and 12 rows.
        /// </summary>
        [Theory]
        [InlineData(0, "/0", 0)]
        [InlineData(12, "/1", 12)]
        [InlineData(13, "/2", 1)]
        public void CheckRecordsComeTwelveAPageAndReopenOnPageOne(int records, string pages, int lastPageRows)
        {
            var main = SignedIn();
            for (int i = 1; i <= records; i++) Check(main, "stereopsischeck", "正常", "视差:24.00;视差:" + i + ".00″");

            var panel = UnityHost.AddRoot<CheckRecordPanel>();
            Assert.Equal(pages, panel.CheckLogPageMax.text);
            // Only the empty list raises the 无记录 toast.
            Assert.Equal(records == 0, Toasts().Contains("无记录"));
            panel.CheckLogDownPage.onClick.Invoke();
            panel.CheckLogDownPage.onClick.Invoke();
            UnityHost.Step();
            var rows = Rows(panel.Content);
            Assert.Equal(lastPageRows, rows.Length);
            // The list runs newest first, so the first record posted, with parallax 1.00, is the
            // 13th and fills page 2. The row shows the second parallax value.
            if (records > 12) Assert.Equal(new[] { "13", "视差 1.00″" }, new[] { Cell(rows[0], 0).text, Cell(rows[0], 3).text });

            // Deactivating and reactivating the panel sends it back to page 1.
            panel.gameObject.SetActive(false);
            panel.gameObject.SetActive(true);
            UnityHost.Step();
            Assert.Equal("1", panel.CheckLogPageMin.text);
            Assert.Equal(Math.Min(records, 12), Rows(panel.Content).Length);
        }

        [Theory]
        [InlineData("simultaneousvisioncheck", "正常", "对比度:1", "Eso 1.00△,Hyper 0.50△", "正常 对比度:1.0 Eso 1.00△,Hyper 0.50△")]
        [InlineData("fusioncheck", "正常", "集合距离:4;散开距离:4;集合度:0.00°;散开度:1.50°", "", "集合度 不存在 散开度:1.50°")]
        [InlineData("fusioncheck", "正常", "集合距离:4;散开距离:4;集合度:0.97°;散开度:0.00°", "", "集合度:0.97° 散开度 不存在")]
        [InlineData("stereopsischeck", "正常", "视差:0;视差:0", "", "视差 不存在")]
        [InlineData("visualchack", "正常", "左眼视力:0.8;右眼视力:1.0", "", "左眼视力:0.8;右眼视力:1.0")]
        [InlineData("eyepositioncheck", "正常", "", "Eso 2.00△", "Eso 2.00△")]
        [InlineData("CSFcheck", "正常", "", "90|0.5,80|1;70|0.5,60|1", "请见详情")]
        public void EachCheckKindShowsItsResultInTheList(string scene, string result, string details, string remark, string shown)
        {
            // the check-only edition (opened by its deep link for an account) has every check and posts them as that account
            Loading.softWareType = 3;
            TreatManager.admin_acc = "patient01";
            var main = SignedIn();
            // UpCheckRecordAdmin posts the result, details and remark stored here for the scene.
            TreatManager.SetChackResult(result, details, remark);
            Upload(main, BLL.UpCheckRecordAdmin(SceneManager.sceneInfos[scene]));

            var panel = UnityHost.AddRoot<CheckRecordPanel>();
            var row = Rows(panel.Content).Single();
            // Per the cases, a zero degree or zero parallax reads 不存在. A contrast gains one
            // decimal and has the remark appended, and the CSF kind only says 请见详情.
            Assert.Equal(shown, Cell(row, 3).text);
            var show = row.GetChild(0).GetChild(4).GetComponent<Button>();
            // The details button appears only when the remark holds a ';', which among these cases
            // is the CSF one.
            Assert.Equal(remark.Contains(';'), show.gameObject.activeSelf);
            if (!show.gameObject.activeSelf) return;

            var graph = panel.GaborGraph;
            // Two point objects per eye are put under the graph before it draws.
            foreach (var points in new[] { graph.PointsRight, graph.PointsLeft })
                points.AddRange(Enumerable.Range(0, 2).Select(i => UnityHost.Placeholder("point" + i, graph.graph.transform)));
            show.onClick.Invoke();
            // The remark's group before ';' places the right eye's points. 90, 80, 70 and 60 give
            // y 2.5, -20, -42.5 and -65, which is 22.5 lower for every 10. The left eye keeps the
            // second numbers of its group, 0.5 and 1.
            Assert.Equal(new[] { 2.5f, -20f, -42.5f, -65f }, graph.PointsRight.Concat(graph.PointsLeft).Select(p => p.GetComponent<RectTransform>().anchoredPosition.y));
            Assert.Equal(new[] { 0.5f, 1f }, graph.leftEyeCPDValues);
        }

        [Fact]
        public void TrainingRecordsComeTwelveAPage()
        {
            var main = SignedIn();
            // All 13 uploads record the tss_dacaidan scene. It is listed under 同时视 and 射彩蛋, with a
            // two-digit number, and only the 13th record reaches page 2.
            SceneManager.lastSceneInfo = SceneManager.sceneInfos["tss_dacaidan"];
            for (int i = 0; i < 13; i++) Upload(main, BLL.UpRecord());

            var panel = UnityHost.AddRoot<TrainingRecordsPanel>();
            UnityHost.Step();
            Assert.Equal("1/2", panel.PageMax.text);
            var row = Rows(panel.Content).First();
            Assert.Equal(new[] { "01", "同时视", "射彩蛋" }, Enumerable.Range(0, 3).Select(i => row.GetChild(i).GetComponent<Text>().text));
            Assert.Equal(12, Rows(panel.Content).Length);

            panel.OnDownPageClick();
            UnityHost.Step();
            Assert.Equal("2/2", panel.PageMax.text);
            Assert.Equal("13", Rows(panel.Content).Single().GetChild(0).GetComponent<Text>().text);
        }

        [Theory]
        [InlineData("maze", 100f)]
        [InlineData("fusioncheck", 3f)]
        public void TheRankPanelIsPlacedForItsScene(string scene, float planeDistance)
        {
            SignedIn();
            Player.Commands.LoadScene(scene, "Rank");
            UnityHost.Step();
            // Each scene puts the rank canvas at its own plane distance: 100 for maze and 3 for
            // fusioncheck.
            Assert.Equal(planeDistance, UnityEngine.Object.FindObjectsOfType<Rank>().Single().GetComponent<Canvas>().planeDistance);
        }
    }
}
