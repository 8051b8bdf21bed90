/*
 * Drives the item form through the Driver helper against a shared Server and asserts on its
 * messages, focused controls and grids, and on what lands in P_ITEMS and P_ITEMSSEGMENT. Each test
 * either fills a blank form or loads a row built with Driver.Row after seeding it with
 * server.AddItem. It then clicks btnSave and reads the database back with server.Scalar, using @p0
 * and @p1 as the trailing arguments. Item codes differ per test because all tests write to the
 * same database.
 */
using System.Windows.Forms;
using DevExpress.XtraGrid;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
[Collection("form")]
public class RuleTests
{
    /// <summary>
    /// Shared by every test in the "form" collection, so rows written by one test stay visible to
    /// the next.
    /// </summary>
    readonly Server server;

    public RuleTests(Server server)
    {
        this.server = server;
    }

    [Fact]
    public void FlatAddCodesTheScopeAndKeepsATypedRate()
    {
        using (Driver form = new Driver(server, "1"))
        {
            form.Fill("R1a", "门诊项");
            form.Set("cbeAPPLYSCOPE", "门诊");
            form.Set("txtWRITERATE", "85");
            form.Click("btnSave");
            form.Click("btnAdd");
            form.Fill("R1b", "全部项");
            form.Set("cbeAPPLYSCOPE", "全部");
            form.Click("btnSave");
            // The rows are ordered by code, so the typed 85 pairs with scope 1, and the item saved
            // without a rate reads back as scope 3 with 100; printf('%d') drops any decimals from
            // the rate.
            Assert.Equal("1|85,3|100", server.Scalar("select group_concat(APPLYSCOPE||'|'||printf('%d',WRITERATE)) from (select * from P_ITEMS where ITEMCODE in (@p0,@p1) order by ITEMCODE)", "R1a", "R1b"));
        }
    }

    [Fact]
    public void FailingBandRollsBackTheTieredItem()
    {
        using (Driver form = new Driver(server, "1"))
        {
            form.Fill("R2", "分段");
            form.Get<CheckBox>("chkHAVINGSEGMENTS").Checked = true;
            // Column 0 holds the band number (IDNO), and the second band below gets the same 1, so
            // saving breaks the table's UNIQUE constraint.
            form.Band(0, 0, "1");
            form.Keys("{RIGHT}{RIGHT}{RIGHT}{ENTER}");
            form.Band(1, 0, "1");
            form.Click("btnSave");
            // The third message is checked; the constraint text must appear there, not just
            // anywhere.
            Assert.Contains("UNIQUE constraint failed", form.Messages[2]);
            // Neither the item nor its band may remain, so the item insert is undone together with
            // the failed bands.
            Assert.Null(server.Scalar("select 1 from P_ITEMS where ITEMCODE = @p0", "R2"));
            Assert.Null(server.Scalar("select 1 from P_ITEMSSEGMENT where ITEMCODE = @p0", "R2"));
            // After the failed save, column 13 of the shared "dr" row is still DBNull.
            Assert.Equal(System.DBNull.Value, ((System.Data.DataRow)M_P_ITEMS_VIEW.MainForm.htParams["dr"])[13]);
        }
    }

    [Fact]
    public void EditReplacesSavedBandsFromTheGrid()
    {
        // Each band string is IDNO, start fee, end fee and rate, in that order.
        server.AddItem("R3", "分段", "01", "1", 0m, "1,0,500,80.5", "2,500,2000,60");
        using (Driver form = new Driver(server, "2", Driver.Row("R3", "分段", "检查费", "次", "常规", "10", "甲类", "门诊", "0", "是", "否", "否", "否", "有效")))
        {
            Assert.Equal(2, form.Get<GridControl>("gridControl1").MainView.RowCount);
            // Column 3 is the rate: band 2 changes from 60 to 50, while band 1 keeps 80.5.
            form.Band(1, 3, "50");
            form.Keys("{ENTER}");
            form.TypeBands(2, "3{ENTER}2000{ENTER}5000{ENTER}40");
            form.Click("btnSave");
            Assert.Equal(new[] { "修改成功!" }, form.Messages);
            Assert.Equal("1@80.5,2@50,3@40", server.Scalar("select group_concat(IDNO||'@'||WRITERATE) from (select * from P_ITEMSSEGMENT where ITEMCODE = @p0 order by IDNO)", "R3"));
        }
    }

    [Fact]
    public void EditUntickedSwitchesToAFlatRate()
    {
        server.AddItem("R7", "分段", "01", "1", 0m, "1,0,500,80");
        using (Driver form = new Driver(server, "2", Driver.Row("R7", "分段", "检查费", "次", "常规", "10", "甲类", "门诊", "0", "是", "否", "否", "否", "有效")))
        {
            form.Get<CheckBox>("chkHAVINGSEGMENTS").Checked = false;
            form.Set("txtWRITERATE", "75");
            form.Click("btnSave");
            Assert.Equal(new[] { "修改成功!" }, form.Messages);
            // Unticking the box stores HAVINGSEGMENTS 0 with the typed rate and deletes every band
            // row.
            Assert.Equal("0|75", server.Scalar("select HAVINGSEGMENTS||'|'||printf('%d',WRITERATE) from P_ITEMS where ITEMCODE = @p0", "R7"));
            Assert.Null(server.Scalar("select 1 from P_ITEMSSEGMENT where ITEMCODE = @p0", "R7"));
            System.Data.DataRow row = (System.Data.DataRow)M_P_ITEMS_VIEW.MainForm.htParams["dr"];
            Assert.Equal("75,否", row[8] + "," + row[9]);
        }
        server.AddItem("R7b", "分段", "01", "1", 0m, "1,0,500,80");
        using (Driver form = new Driver(server, "2", Driver.Row("R7b", "分段", "检查费", "次", "常规", "10", "甲类", "门诊", "0", "是", "否", "否", "否", "有效")))
        {
            form.Get<CheckBox>("chkHAVINGSEGMENTS").Checked = false;
            // Unticking and ticking again before saving still replaces the stored 0–500@80 band
            // with the one typed, so only 1:0-900@66 remains.
            form.Get<CheckBox>("chkHAVINGSEGMENTS").Checked = true;
            form.TypeBands(0, "1{ENTER}0{ENTER}900{ENTER}66");
            form.Click("btnSave");
            Assert.Equal("1:0-900@66", server.Scalar("select group_concat(IDNO||':'||STARTFEE||'-'||ENDFEE||'@'||WRITERATE) from P_ITEMSSEGMENT where ITEMCODE = @p0", "R7b"));
        }
    }

    [Fact]
    public void NumberThatIsNoNumberIsShownAndNothingIsSaved()
    {
        using (Driver form = new Driver(server, "1"))
        {
            form.Fill("R8", "限价");
            form.Set("txtLIMITPRICE", "abc");
            form.Click("btnSave");
            // Assert.Single requires exactly one message, and it must mention a format failure.
            Assert.Contains("format", Assert.Single(form.Messages));
            Assert.Null(server.Scalar("select 1 from P_ITEMS where ITEMCODE = @p0", "R8"));
        }
        server.AddItem("R8b", "平价", "01", "1", 90m);
        using (Driver form = new Driver(server, "2", Driver.Row("R8b", "平价", "检查费", "次", "常规", "10", "甲类", "门诊", "90", "否", "否", "否", "否", "有效")))
        {
            // An emptied rate on an existing item fails the same way, and the stored 90 is left
            // unchanged.
            form.Set("txtWRITERATE", "");
            form.Click("btnSave");
            Assert.Contains("format", Assert.Single(form.Messages));
            Assert.Equal("90", server.Scalar("select printf('%d',WRITERATE) from P_ITEMS where ITEMCODE = @p0", "R8b"));
        }
    }

    [Fact]
    public void EditAddsNewlyCheckedBands()
    {
        server.AddItem("R4", "平价", "01", "1", 90m);
        using (Driver form = new Driver(server, "2", Driver.Row("R4", "平价", "检查费", "次", "常规", "10", "甲类", "门诊", "90", "否", "否", "否", "否", "有效")))
        {
            form.Get<CheckBox>("chkHAVINGSEGMENTS").Checked = true;
            form.Band(0, 0, "1");
            form.Band(0, 1, "0");
            form.Band(0, 2, "300");
            form.Band(0, 3, "70");
            form.Click("btnSave");
            Assert.Equal(new[] { "修改成功!" }, form.Messages);
            // Ticking bands on a flat item sets its flat rate to 0.
            Assert.Equal("1|0", server.Scalar("select HAVINGSEGMENTS||'|'||printf('%d',WRITERATE) from P_ITEMS where ITEMCODE = @p0", "R4"));
            Assert.Equal("1:0-300@70", server.Scalar("select IDNO||':'||STARTFEE||'-'||ENDFEE||'@'||WRITERATE from P_ITEMSSEGMENT where ITEMCODE = @p0", "R4"));
        }
    }

    [Fact]
    public void ClearingThePinyinFilterShowsEveryRowFromTheTop()
    {
        using (Driver form = new Driver(server, "1"))
        {
            form.Drop("pceITEMSLEVEL");
            // The pinyin filter "bl" puts the matching level row first.
            form.Set("t_ITEMSLEVEL", "bl");
            Assert.Equal("丙类", form.Get<GridControl>("gcITEMSLEVEL").MainView.GetDataRow(0)["项目级别"]);
            // Clearing the filter brings back all three levels, focuses row handle 0 and sets
            // txt_2 back to "1".
            form.Set("t_ITEMSLEVEL", "");
            Assert.Equal(3, form.Get<GridControl>("gcITEMSLEVEL").MainView.RowCount);
            Assert.Equal(0, form.Get<GridControl>("gcITEMSLEVEL").MainView.FocusedRowHandle);
            Assert.Equal("1", form.Get<Control>("txt_2").Text);
        }
    }

    [Fact]
    public void RequiredFieldsAreCheckedInOrder()
    {
        string[] fields = { "txtITEMCODE", "txtITEMNAME", "pceITEMSORTNAME", "cbeAPPLYSCOPE", "pceITEMSLEVEL", "txtUNIT", "txtSPEC", "txtLIMITPRICE" };
        using (Driver form = new Driver(server, "1"))
        {
            // Each click stops at the first empty field in list order, focuses it and adds one
            // message. The loop then fills that field. The last field is filled after the final
            // click, so no save ever runs with every field set, which is why no R6 row exists at
            // the end.
            foreach (string field in fields)
            {
                form.Click("btnSave");
                Assert.True(form.Get<Control>(field).Focused, field);
                form.Set(field, field == "cbeAPPLYSCOPE" ? "门诊" : "R6");
            }
            Assert.Equal(new[] { "项目编码不能为空!", "项目名称不能为空!", "类别名称不能为空!", "适用范围不能为空!", "项目级别不能为空!", "单位不能为空!", "规格不能为空!", "限价不能为空!" }, form.Messages);
            Assert.Null(server.Scalar("select 1 from P_ITEMS where ITEMCODE = @p0", "R6"));
        }
    }
}
