/*
 * Drives MainForm end to end through Driver against the shared Server fixture, one test per job:
 * opening, adding flat and tiered items, validation, editing, browsing, pick lists, name codes,
 * database errors and Enter navigation. Each test builds its own Driver, which opens MainForm.con
 * and sets MainForm.htParams, and disposes it at the end. The Server and its database are shared
 * by every test in the "form" collection, so rows persist between tests and each test uses its own
 * item code. Assertions check the form's controls and recorded message boxes and, through
 * Server.Scalar, the rows the form wrote.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using Xunit;

/// <summary>One test a job, each through MainForm as Program joins it.</summary>
[Collection("form")]
public class JobTests
{
    /// <summary>
    /// Injected by xUnit from the "form" collection fixture, so all tests here share one server
    /// process and its data.
    /// </summary>
    readonly Server server;

    public JobTests(Server server)
    {
        this.server = server;
    }

    [Fact]
    public void OpenLoadsTheEnabledCategoriesAndTheLevels()
    {
        using (Driver form = new Driver(server, "1"))
        {
            // These counts and the level at row 1 rest on the rows src/schema.sql seeds; changing
            // that seed changes them.
            Assert.Equal(3, form.Get<GridControl>("gcITEMSORTNAME").MainView.RowCount);
            Assert.Equal(3, form.Get<GridControl>("gcITEMSLEVEL").MainView.RowCount);
            Assert.Equal("乙类", form.Get<GridControl>("gcITEMSLEVEL").MainView.GetDataRow(1)["项目级别"]);
        }
    }

    [Fact]
    public void AddFlatItem()
    {
        using (Driver form = new Driver(server, "1"))
        {
            form.Fill("J2", "检查");
            form.Click("btnSave");
            Assert.Equal(new[] { "新增成功!" }, form.Messages);
            Assert.Equal("", form.Get<Control>("txtITEMCODE").Text);
            // Fill picks the first category and level, so the expected row is category 01 and
            // level 1. The scope 住院 is stored as 2, the rate defaults to 100 and there are no
            // bands. printf pins the rate to two decimals, giving 100.00.
            Assert.Equal("J2|检查|01|1|2|100.00|0|1", server.Scalar("select ITEMCODE||'|'||ITEMNAME||'|'||ITEMSORTCODE||'|'||ITEMSLEVEL||'|'||APPLYSCOPE||'|'||printf('%.2f',WRITERATE)||'|'||HAVINGSEGMENTS||'|'||STATE from P_ITEMS where ITEMCODE = @p0", "J2"));
            // On success the caller's row gets all 14 display values back, with flags shown as
            // 是/否.
            Assert.Equal("J2,检查,检查费,次,常规,25.5,甲类,住院,100.00,否,否,否,否,有效", string.Join(",", ((System.Data.DataRow)M_P_ITEMS_VIEW.MainForm.htParams["dr"]).ItemArray));
        }
    }

    [Fact]
    public void AddTieredItemWithItsBands()
    {
        using (Driver form = new Driver(server, null))
        {
            form.Click("btnAdd");
            form.Fill("J3", "手术");
            form.Get<CheckBox>("chkHAVINGSEGMENTS").Checked = true;
            // Each ENTER moves on one cell, so the keys fill two bands: band 1 runs 0 to 100 at
            // rate 90, and band 2 runs 100 to 300 at rate 70.
            form.TypeBands(0, "1{ENTER}0{ENTER}100{ENTER}90{ENTER}2{ENTER}100{ENTER}300{ENTER}70");
            form.Click("btnSave");
            // Driver records every box in the order shown, so the two boxes before the success
            // text are pinned here too.
            Assert.Equal(new[] { "J3", "2", "新增成功!" }, form.Messages);
            // A tiered item stores rate 0 with HAVINGSEGMENTS 1, since its rates live in the
            // bands.
            Assert.Equal("0|1", server.Scalar("select printf('%d',WRITERATE)||'|'||HAVINGSEGMENTS from P_ITEMS where ITEMCODE = @p0", "J3"));
            // The inner ORDER BY IDNO gives group_concat a fixed order to compare against.
            Assert.Equal("1:0-100@90,2:100-300@70", server.Scalar("select group_concat(IDNO||':'||STARTFEE||'-'||ENDFEE||'@'||WRITERATE) from (select * from P_ITEMSSEGMENT where ITEMCODE = @p0 order by IDNO)", "J3"));
        }
    }

    [Fact]
    public void EmptyRequiredFieldStopsTheSave()
    {
        using (Driver form = new Driver(server, "1"))
        {
            form.Click("btnSave");
            Assert.Equal(new[] { "项目编码不能为空!" }, form.Messages);
            Assert.True(form.Get<Control>("txtITEMCODE").Focused);
            // Scalar returns null when no row matches, which shows that nothing was inserted with
            // an empty code.
            Assert.Null(server.Scalar("select 1 from P_ITEMS where ITEMCODE = ''"));
            // Driver.Row leaves unset columns as DBNull, so column 13 still being DBNull shows a
            // failed save leaves the caller's row untouched.
            Assert.Equal(System.DBNull.Value, ((System.Data.DataRow)M_P_ITEMS_VIEW.MainForm.htParams["dr"])[13]);
        }
    }

    [Fact]
    public void EditKeepsTheItemsCategoryAndLevel()
    {
        server.AddItem("J5", "旧名", "02", "2", 90m);
        // The row passed in carries only display names such as 治疗费 and 乙类, not the codes stored
        // for the item.
        using (Driver form = new Driver(server, "2", Driver.Row("J5", "旧名", "治疗费", "次", "常规", "10", "乙类", "门诊", "90", "否", "否", "否", "否", "有效")))
        {
            Assert.False(form.Get<Control>("txtITEMCODE").Enabled);
            form.Set("txtITEMNAME", "新名");
            form.Get<CheckBox>("chkISMEDICINE").Checked = true;
            form.Click("btnSave");
            Assert.Equal(new[] { "修改成功!" }, form.Messages);
            // Category 02 and level 2 survive the edit even though the row held only their names.
            Assert.Equal("新名|02|2|1", server.Scalar("select ITEMNAME||'|'||ITEMSORTCODE||'|'||ITEMSLEVEL||'|'||ISMEDICINE from P_ITEMS where ITEMCODE = @p0", "J5"));
            // Index 10 is the flag column that chkISMEDICINE maps to in the caller's row layout.
            Assert.Equal("是", ((System.Data.DataRow)M_P_ITEMS_VIEW.MainForm.htParams["dr"])[10]);
        }
    }

    [Fact]
    public void BrowseIsReadOnlyAndTheToolbarExitAsksFirst()
    {
        server.AddItem("J6", "浏览", "01", "1", 100m);
        using (Driver form = new Driver(server, "3", Driver.Row("J6", "浏览", "检查费", "次", "常规", "10", "甲类", "门诊", "100", "否", "否", "否", "否", "有效")))
        {
            Assert.Equal("浏览", form.Get<Control>("txtITEMNAME").Text);
            foreach (string name in new[] { "txtITEMNAME", "pceITEMSORTNAME", "chkISMEDICINE", "gridControl1", "btnAdd", "btnUpdate", "btnSave", "btnExit" })
                Assert.False(form.Get<Control>(name).Enabled, name);
            // With Cancel as the answer, the exit question is declined and the form must stay
            // visible; answering OK the second time closes it.
            form.Answer = DialogResult.Cancel;
            // The toolbar is the single ToolStrip inside the bar dock controls, and exit is its
            // first item.
            ToolStripItem exit = form.Form.Controls.OfType<DevExpress.XtraBars.BarDockControl>().SelectMany(dock => dock.Controls.OfType<ToolStrip>()).Single().Items[0];
            exit.PerformClick();
            Driver.Pump();
            Assert.True(form.Form.Visible);
            form.Answer = DialogResult.OK;
            exit.PerformClick();
            Driver.Pump();
            Assert.Equal(new[] { "是否真的要退出?", "是否真的要退出?" }, form.Messages);
            Assert.False(form.Form.Visible);
        }
    }

    [Fact]
    public void PickListFiltersOnPinyinAndPicksWithEnter()
    {
        using (Driver form = new Driver(server, "1"))
        {
            form.Drop("pceITEMSORTNAME");
            Assert.True(form.Get<Control>("pccITEMSORTNAME").Visible);
            // The filter "f" still leaves all three categories, so {DOWN} moves to the second row,
            // 治疗费, whose code is 02.
            form.Get<Control>("t_ITEMSORTNAME").Text = "f";
            Assert.Equal(3, form.Get<GridControl>("gcITEMSORTNAME").MainView.RowCount);
            form.Keys("{DOWN}{ENTER}");
            Assert.False(form.Get<Control>("pccITEMSORTNAME").Visible);
            Assert.Equal("治疗费", form.Get<Control>("pceITEMSORTNAME").Text);
            Assert.Equal("02", form.Get<Control>("txt_1").Text);
        }
    }

    [Fact]
    public void NameIsSavedWithItsPinyinAndWubiCodes()
    {
        using (Driver form = new Driver(server, "1"))
        {
            form.Fill("J8", "医疗");
            form.Click("btnSave");
            Assert.Equal("yl|au", server.Scalar("select SPELL||'|'||WBX from P_ITEMS where ITEMCODE = @p0", "J8"));
        }
    }

    [Fact]
    public void WithoutStateTheFormWaitsForAdd()
    {
        using (Driver form = new Driver(server, null))
        {
            Assert.False(form.Get<Control>("txtITEMCODE").Enabled);
            form.Click("btnAdd");
            form.Fill("J9", "等待");
            form.Click("btnSave");
            Assert.Equal("等待", server.Scalar("select ITEMNAME from P_ITEMS where ITEMCODE = @p0", "J9"));
            // After a save in this state the form stays open, so changing the code and pressing
            // Exit tests the reset rather than a close.
            form.Set("txtITEMCODE", "J9b");
            form.Click("btnExit");
            Assert.Equal("", form.Get<Control>("txtITEMCODE").Text);
            Assert.False(form.Get<Control>("txtITEMCODE").Enabled);
            Assert.False(form.Get<Control>("btnSave").Enabled);
        }
    }

    [Fact]
    public void DatabaseErrorIsShownAndNothingIsSaved()
    {
        server.AddItem("J10", "原有", "01", "1", 100m);
        using (Driver form = new Driver(server, "1"))
        {
            form.Fill("J10", "重复");
            form.Click("btnSave");
            // The SQLite constraint message travels through the stub's error token into the form's
            // single message box.
            Assert.Contains("UNIQUE constraint failed: P_ITEMS.ITEMCODE", Assert.Single(form.Messages));
            Assert.Equal("原有", server.Scalar("select ITEMNAME from P_ITEMS where ITEMCODE = @p0", "J10"));
            // Column 0 of the caller's row stays DBNull, so a failed save writes nothing back.
            Assert.Equal(System.DBNull.Value, ((System.Data.DataRow)M_P_ITEMS_VIEW.MainForm.htParams["dr"])[0]);
        }
    }

    [Fact]
    public void EnterMovesToTheNextField()
    {
        using (Driver form = new Driver(server, "1"))
        {
            form.Get<Control>("txtITEMCODE").Focus();
            form.Keys("{ENTER}");
            // Checking ActiveControl confirms Enter moved the focus itself, not just a highlight.
            Assert.Same(form.Get<Control>("txtITEMNAME"), form.Form.ActiveControl);
        }
    }
}
