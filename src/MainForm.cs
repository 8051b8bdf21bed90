/*
 * Adds, edits or displays one medical service item record, optionally with tiered reimbursement
 * bands, for a caller that hands over its data through the static htParams and con. When the form
 * is shown it loads the category and level lookup tables into the two popup grids. Then, depending
 * on htParams["State"], it starts a new entry, loads the caller's DataRow for editing, or shows
 * that row read-only. Picking from a popup writes the code into txt_1 or txt_2 and the name into
 * the popup editor, and typing the item name asks a COM object for the SPELL and WBX strings. Save
 * copies the fields into uh and calls Pro_AddITEMS or Pro_UpdateITEMS, plus one Pro_P_ITEMSSEGMENT
 * call per row of the band table dt when the tiered box is ticked, then writes the result back
 * into the caller's DataRow. The state flag, dt, code and uh are shared by these handlers, so
 * htParams and con have to be set before the form is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;

using System.Data.SqlClient;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraBars;
namespace M_P_ITEMS_VIEW
{
    /// <summary>
    /// Designer code builds the controls; the handlers and helpers below hold all data access and
    /// mode switching.
    /// </summary>
    public class MainForm : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.PopupContainerControl pccITEMSLEVEL;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.PopupContainerControl pccITEMSORTNAME;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.TextEdit t_ITEMSORTNAME;
        private DevExpress.XtraGrid.GridControl gcITEMSLEVEL;
        private DevExpress.XtraGrid.Views.Grid.GridView gvITEMSLEVEL;
        private DevExpress.XtraEditors.TextEdit t_ITEMSLEVEL;
        private DevExpress.XtraGrid.GridControl gcITEMSORTNAME;
        private DevExpress.XtraGrid.Views.Grid.GridView gvITEMSORTNAME;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItem1;
        private DevExpress.XtraEditors.PanelControl panelControl5;
        private DevExpress.XtraEditors.SimpleButton btnAdd;
        private DevExpress.XtraEditors.SimpleButton btnUpdate;
        private DevExpress.XtraEditors.SimpleButton btnSave;
        private DevExpress.XtraEditors.SimpleButton btnExit;
        private DevExpress.XtraEditors.TextEdit txt_2;
        private DevExpress.XtraEditors.TextEdit txt_1;
        private DevExpress.XtraEditors.PanelControl panelControl4;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.PopupContainerEdit pceITEMSLEVEL;
        private DevExpress.XtraEditors.ComboBoxEdit cbeAPPLYSCOPE;
        private DevExpress.XtraEditors.PopupContainerEdit pceITEMSORTNAME;
        private DevExpress.XtraEditors.CheckEdit chkHAVINGSEGMENTS;
        private DevExpress.XtraEditors.CheckEdit chkChinaMedi;
        private DevExpress.XtraEditors.CheckEdit chkSINGLEUSEABLE;
        private DevExpress.XtraEditors.CheckEdit chkISMEDICINE;
        private DevExpress.XtraEditors.TextEdit txtWRITERATE;
        private DevExpress.XtraEditors.TextEdit txtLIMITPRICE;
        private DevExpress.XtraEditors.TextEdit txtSPEC;
        private DevExpress.XtraEditors.TextEdit txtUNIT;
        private DevExpress.XtraEditors.TextEdit txtITEMNAME;
        private DevExpress.XtraEditors.TextEdit txtITEMCODE;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private System.Windows.Forms.Label lblState;

        /// <summary>
        /// Assigned only in btnAdd_Click. btnSave_Click reads it only when htParams has no State
        /// key, and then chooses insert (1) over update (0).
        /// </summary>
        int add = 0;
        /// <summary>
        /// The band table that the grid edits and both save methods read row by row. SetTable
        /// replaces it with a fresh table, ShowMessages points it at dsFQ's table, and ClearTextBox
        /// empties it.
        /// </summary>
        DataTable dt = null;
        /// <summary>
        /// Last blank row appended by SetTable or ReadGridView. ShowMessages declares its own local
        /// dr for the caller's row, which hides this field there.
        /// </summary>
        DataRow dr = null;
        /// <summary>
        /// The COM object is created by its ProgID when the form is constructed. If no class is
        /// registered under it, CreateObject throws, so the form cannot be built at all.
        /// </summary>
        object FuncStorageComObj = Microsoft.VisualBasic.Interaction.CreateObject("FuncStorage.FuncStorage");
        /// <summary>
        /// The adapter ShowMessages uses to load bands into dsFQ; it is assigned nowhere else.
        /// </summary>
        SqlDataAdapter adapter = null;
        /// <summary>
        /// 1 while the tiered check box is ticked and 0 otherwise, set in
        /// chkHAVINGSEGMENTS_CheckedChanged. SetITEMS branches on it, while UpdateP_ITEMS reads the
        /// check box directly.
        /// </summary>
        int state = 0;
        /// <summary>
        /// Holds the saved bands loaded by ShowMessages; its Tables[0] is dt, the table that
        /// UpdateP_ITEMS re-inserts from, until the tiered box is unticked.
        /// </summary>
        DataSet dsFQ = new DataSet();
        string code = "";
        /// <summary>
        /// Collects the field values that become the stored-procedure parameters. It lives as long
        /// as the form, so SPELL and WBX keep whatever txtITEMNAME_TextChanged last computed.
        /// </summary>
        UserHelper uh = new UserHelper();

        /// <summary>
        /// Win32 SendMessage declared with 32-bit wParam and lParam.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern int SendMessage(IntPtr hWnd, uint Msg, uint wParam, uint lParam);

        /// <summary>
        /// Custom window-message numbers. 0x400 is WM_USER, the start of the range Windows leaves
        /// to applications, so WM_OpenModel is 0x400 + 101 = 1024 + 101 = 1125.
        /// </summary>
        public class Message
        {
            public const int USER = 0x400;
            public const int WM_OpenModel = USER + 101;
        } 
        /// <summary>
        /// Filled by the caller before the form is shown. "dr" holds the caller's DataRow, whose 14
        /// columns are read and written by index (layout in ShowMessages). "State" selects add
        /// ("1"), edit ("2") or browse (any other value). MainForm_Shown dereferences the table
        /// directly, so a null table throws there.
        /// </summary>
        public static Hashtable htParams; 
        /// <summary>
        /// The shared connection that every query here uses. BeginTransaction and the direct
        /// ExecuteNonQuery and ExecuteScalar calls need it already open. SqlDataAdapter.Fill opens
        /// and closes a closed connection by itself.
        /// </summary>
        public static SqlConnection con;
        /// <summary>
        /// Holds the two lookup tables, P_ITEMSORT and P_DATADICTIONARYLIST_XM, that GetSomeMedi
        /// fills and the two popups show.
        /// </summary>
        DataSet ds = new DataSet();

        /// <summary>
        /// Only builds the controls; data loading waits for the Shown event, so htParams and con
        /// only have to be set before the form is shown.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the designer container, which owns barManager1 and whatever else was registered
        /// in components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);            
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barLargeButtonItem1 = new DevExpress.XtraBars.BarLargeButtonItem();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.pccITEMSORTNAME = new DevExpress.XtraEditors.PopupContainerControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.gcITEMSORTNAME = new DevExpress.XtraGrid.GridControl();
            this.gvITEMSORTNAME = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.t_ITEMSORTNAME = new DevExpress.XtraEditors.TextEdit();
            this.pccITEMSLEVEL = new DevExpress.XtraEditors.PopupContainerControl();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.gcITEMSLEVEL = new DevExpress.XtraGrid.GridControl();
            this.gvITEMSLEVEL = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.t_ITEMSLEVEL = new DevExpress.XtraEditors.TextEdit();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.lblState = new System.Windows.Forms.Label();
            this.pceITEMSLEVEL = new DevExpress.XtraEditors.PopupContainerEdit();
            this.cbeAPPLYSCOPE = new DevExpress.XtraEditors.ComboBoxEdit();
            this.pceITEMSORTNAME = new DevExpress.XtraEditors.PopupContainerEdit();
            this.chkHAVINGSEGMENTS = new DevExpress.XtraEditors.CheckEdit();
            this.chkChinaMedi = new DevExpress.XtraEditors.CheckEdit();
            this.chkSINGLEUSEABLE = new DevExpress.XtraEditors.CheckEdit();
            this.chkISMEDICINE = new DevExpress.XtraEditors.CheckEdit();
            this.txtWRITERATE = new DevExpress.XtraEditors.TextEdit();
            this.txtLIMITPRICE = new DevExpress.XtraEditors.TextEdit();
            this.txtSPEC = new DevExpress.XtraEditors.TextEdit();
            this.txtUNIT = new DevExpress.XtraEditors.TextEdit();
            this.txtITEMNAME = new DevExpress.XtraEditors.TextEdit();
            this.txtITEMCODE = new DevExpress.XtraEditors.TextEdit();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.panelControl4 = new DevExpress.XtraEditors.PanelControl();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.panelControl5 = new DevExpress.XtraEditors.PanelControl();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.btnUpdate = new DevExpress.XtraEditors.SimpleButton();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.btnExit = new DevExpress.XtraEditors.SimpleButton();
            this.txt_2 = new DevExpress.XtraEditors.TextEdit();
            this.txt_1 = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pccITEMSORTNAME)).BeginInit();
            this.pccITEMSORTNAME.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcITEMSORTNAME)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvITEMSORTNAME)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.t_ITEMSORTNAME.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pccITEMSLEVEL)).BeginInit();
            this.pccITEMSLEVEL.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcITEMSLEVEL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvITEMSLEVEL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.t_ITEMSLEVEL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pceITEMSLEVEL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbeAPPLYSCOPE.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pceITEMSORTNAME.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkHAVINGSEGMENTS.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChinaMedi.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSINGLEUSEABLE.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkISMEDICINE.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWRITERATE.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLIMITPRICE.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSPEC.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUNIT.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtITEMNAME.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtITEMCODE.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).BeginInit();
            this.panelControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl5)).BeginInit();
            this.panelControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt_2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar2});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barLargeButtonItem1});
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 2;
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 1;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barLargeButtonItem1, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph)});
            this.bar1.Text = "Tools";
            // 
            // barLargeButtonItem1
            // 
            this.barLargeButtonItem1.Caption = "退出[&]";
            this.barLargeButtonItem1.Glyph = global::M_P_ITEMS_VIEW.Properties.Resources.退出;
            this.barLargeButtonItem1.Id = 1;
            this.barLargeButtonItem1.Name = "barLargeButtonItem1";
            this.barLargeButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barLargeButtonItem1_ItemClick);
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            // 
            // pccITEMSORTNAME
            // 
            this.pccITEMSORTNAME.Controls.Add(this.panelControl1);
            this.pccITEMSORTNAME.Location = new System.Drawing.Point(279, 0);
            this.pccITEMSORTNAME.Name = "pccITEMSORTNAME";
            this.pccITEMSORTNAME.Size = new System.Drawing.Size(419, 179);
            this.pccITEMSORTNAME.TabIndex = 46;
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.gcITEMSORTNAME);
            this.panelControl1.Controls.Add(this.t_ITEMSORTNAME);
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(416, 176);
            this.panelControl1.TabIndex = 0;
            // 
            // gcITEMSORTNAME
            // 
            this.gcITEMSORTNAME.EmbeddedNavigator.Name = "";
            this.gcITEMSORTNAME.Location = new System.Drawing.Point(0, 22);
            this.gcITEMSORTNAME.MainView = this.gvITEMSORTNAME;
            this.gcITEMSORTNAME.Name = "gcITEMSORTNAME";
            this.gcITEMSORTNAME.Size = new System.Drawing.Size(416, 154);
            this.gcITEMSORTNAME.TabIndex = 1;
            this.gcITEMSORTNAME.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvITEMSORTNAME});
            // 
            // gvITEMSORTNAME
            // 
            this.gvITEMSORTNAME.GridControl = this.gcITEMSORTNAME;
            this.gvITEMSORTNAME.Name = "gvITEMSORTNAME";
            this.gvITEMSORTNAME.OptionsBehavior.Editable = false;
            this.gvITEMSORTNAME.OptionsView.ShowGroupPanel = false;
            this.gvITEMSORTNAME.DoubleClick += new System.EventHandler(this.gvITEMSORTNAME_DoubleClick);
            // 
            // t_ITEMSORTNAME
            // 
            this.t_ITEMSORTNAME.Location = new System.Drawing.Point(0, 3);
            this.t_ITEMSORTNAME.Name = "t_ITEMSORTNAME";
            this.t_ITEMSORTNAME.Size = new System.Drawing.Size(416, 21);
            this.t_ITEMSORTNAME.TabIndex = 0;
            this.t_ITEMSORTNAME.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.t_ITEMSORTNAME_EditValueChanging);
            this.t_ITEMSORTNAME.KeyDown += new System.Windows.Forms.KeyEventHandler(this.t_ITEMSORTNAME_KeyDown);
            // 
            // pccITEMSLEVEL
            // 
            this.pccITEMSLEVEL.Controls.Add(this.panelControl2);
            this.pccITEMSLEVEL.Location = new System.Drawing.Point(37, 17);
            this.pccITEMSLEVEL.Name = "pccITEMSLEVEL";
            this.pccITEMSLEVEL.Size = new System.Drawing.Size(330, 169);
            this.pccITEMSLEVEL.TabIndex = 48;
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.gcITEMSLEVEL);
            this.panelControl2.Controls.Add(this.t_ITEMSLEVEL);
            this.panelControl2.Location = new System.Drawing.Point(0, 0);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new System.Drawing.Size(327, 166);
            this.panelControl2.TabIndex = 0;
            // 
            // gcITEMSLEVEL
            // 
            this.gcITEMSLEVEL.EmbeddedNavigator.Name = "";
            this.gcITEMSLEVEL.Location = new System.Drawing.Point(3, 22);
            this.gcITEMSLEVEL.MainView = this.gvITEMSLEVEL;
            this.gcITEMSLEVEL.Name = "gcITEMSLEVEL";
            this.gcITEMSLEVEL.Size = new System.Drawing.Size(324, 144);
            this.gcITEMSLEVEL.TabIndex = 49;
            this.gcITEMSLEVEL.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvITEMSLEVEL});
            // 
            // gvITEMSLEVEL
            // 
            this.gvITEMSLEVEL.GridControl = this.gcITEMSLEVEL;
            this.gvITEMSLEVEL.Name = "gvITEMSLEVEL";
            this.gvITEMSLEVEL.OptionsBehavior.Editable = false;
            this.gvITEMSLEVEL.OptionsView.ShowGroupPanel = false;
            this.gvITEMSLEVEL.DoubleClick += new System.EventHandler(this.gvITEMSLEVEL_DoubleClick);
            // 
            // t_ITEMSLEVEL
            // 
            this.t_ITEMSLEVEL.Location = new System.Drawing.Point(0, 0);
            this.t_ITEMSLEVEL.Name = "t_ITEMSLEVEL";
            this.t_ITEMSLEVEL.Size = new System.Drawing.Size(327, 21);
            this.t_ITEMSLEVEL.TabIndex = 0;
            this.t_ITEMSLEVEL.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.t_ITEMSLEVEL_EditValueChanging);
            this.t_ITEMSLEVEL.KeyDown += new System.Windows.Forms.KeyEventHandler(this.t_ITEMSLEVEL_KeyDown);
            // 
            // panelControl3
            // 
            this.panelControl3.Controls.Add(this.lblState);
            this.panelControl3.Controls.Add(this.pceITEMSLEVEL);
            this.panelControl3.Controls.Add(this.cbeAPPLYSCOPE);
            this.panelControl3.Controls.Add(this.pceITEMSORTNAME);
            this.panelControl3.Controls.Add(this.chkHAVINGSEGMENTS);
            this.panelControl3.Controls.Add(this.chkChinaMedi);
            this.panelControl3.Controls.Add(this.chkSINGLEUSEABLE);
            this.panelControl3.Controls.Add(this.chkISMEDICINE);
            this.panelControl3.Controls.Add(this.txtWRITERATE);
            this.panelControl3.Controls.Add(this.txtLIMITPRICE);
            this.panelControl3.Controls.Add(this.txtSPEC);
            this.panelControl3.Controls.Add(this.txtUNIT);
            this.panelControl3.Controls.Add(this.txtITEMNAME);
            this.panelControl3.Controls.Add(this.txtITEMCODE);
            this.panelControl3.Controls.Add(this.labelControl10);
            this.panelControl3.Controls.Add(this.labelControl9);
            this.panelControl3.Controls.Add(this.labelControl12);
            this.panelControl3.Controls.Add(this.labelControl8);
            this.panelControl3.Controls.Add(this.labelControl7);
            this.panelControl3.Controls.Add(this.labelControl6);
            this.panelControl3.Controls.Add(this.labelControl11);
            this.panelControl3.Controls.Add(this.labelControl4);
            this.panelControl3.Controls.Add(this.labelControl3);
            this.panelControl3.Controls.Add(this.labelControl2);
            this.panelControl3.Controls.Add(this.labelControl1);
            this.panelControl3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl3.Location = new System.Drawing.Point(0, 66);
            this.panelControl3.Name = "panelControl3";
            this.panelControl3.Size = new System.Drawing.Size(730, 77);
            this.panelControl3.TabIndex = 51;
            // 
            // lblState
            // 
            this.lblState.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblState.AutoSize = true;
            this.lblState.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.lblState.ForeColor = System.Drawing.Color.Red;
            this.lblState.Location = new System.Drawing.Point(660, 61);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(38, 14);
            this.lblState.TabIndex = 74;
            this.lblState.Text = "label1";
            // 
            // pceITEMSLEVEL
            // 
            this.pceITEMSLEVEL.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pceITEMSLEVEL.Location = new System.Drawing.Point(75, 30);
            this.pceITEMSLEVEL.Name = "pceITEMSLEVEL";
            this.pceITEMSLEVEL.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.pceITEMSLEVEL.Properties.PopupControl = this.pccITEMSLEVEL;
            this.pceITEMSLEVEL.Size = new System.Drawing.Size(102, 21);
            this.pceITEMSLEVEL.TabIndex = 5;
            this.pceITEMSLEVEL.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.pceITEMSLEVEL_QueryResultValue);
            this.pceITEMSLEVEL.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.pceITEMSLEVEL_KeyPress);
            this.pceITEMSLEVEL.KeyDown += new System.Windows.Forms.KeyEventHandler(this.pceITEMSLEVEL_KeyDown);
            // 
            // cbeAPPLYSCOPE
            // 
            this.cbeAPPLYSCOPE.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.cbeAPPLYSCOPE.Location = new System.Drawing.Point(596, 2);
            this.cbeAPPLYSCOPE.Name = "cbeAPPLYSCOPE";
            this.cbeAPPLYSCOPE.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbeAPPLYSCOPE.Properties.Items.AddRange(new object[] {
            "门诊",
            "住院",
            "全部"});
            this.cbeAPPLYSCOPE.Size = new System.Drawing.Size(120, 21);
            this.cbeAPPLYSCOPE.TabIndex = 4;
            this.cbeAPPLYSCOPE.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cbeAPPLYSCOPE_KeyPress);
            // 
            // pceITEMSORTNAME
            // 
            this.pceITEMSORTNAME.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pceITEMSORTNAME.Location = new System.Drawing.Point(421, 2);
            this.pceITEMSORTNAME.Name = "pceITEMSORTNAME";
            this.pceITEMSORTNAME.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.pceITEMSORTNAME.Properties.PopupControl = this.pccITEMSORTNAME;
            this.pceITEMSORTNAME.Size = new System.Drawing.Size(106, 21);
            this.pceITEMSORTNAME.TabIndex = 3;
            this.pceITEMSORTNAME.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.pceITEMSORTNAME_QueryResultValue);
            this.pceITEMSORTNAME.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.pceITEMSORTNAME_KeyPress);
            this.pceITEMSORTNAME.KeyDown += new System.Windows.Forms.KeyEventHandler(this.pceITEMSORTNAME_KeyDown);
            // 
            // chkHAVINGSEGMENTS
            // 
            this.chkHAVINGSEGMENTS.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.chkHAVINGSEGMENTS.Location = new System.Drawing.Point(522, 58);
            this.chkHAVINGSEGMENTS.Name = "chkHAVINGSEGMENTS";
            this.chkHAVINGSEGMENTS.Properties.Caption = "是否分段补偿";
            this.chkHAVINGSEGMENTS.Size = new System.Drawing.Size(98, 19);
            this.chkHAVINGSEGMENTS.TabIndex = 13;
            this.chkHAVINGSEGMENTS.CheckedChanged += new System.EventHandler(this.chkHAVINGSEGMENTS_CheckedChanged);
            this.chkHAVINGSEGMENTS.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.chkHAVINGSEGMENTS_KeyPress);
            // 
            // chkChinaMedi
            // 
            this.chkChinaMedi.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.chkChinaMedi.Location = new System.Drawing.Point(279, 57);
            this.chkChinaMedi.Name = "chkChinaMedi";
            this.chkChinaMedi.Properties.Caption = "中医适宜项目";
            this.chkChinaMedi.Size = new System.Drawing.Size(98, 19);
            this.chkChinaMedi.TabIndex = 11;
            this.chkChinaMedi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.chkChinaMedi_KeyPress);
            // 
            // chkSINGLEUSEABLE
            // 
            this.chkSINGLEUSEABLE.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.chkSINGLEUSEABLE.Location = new System.Drawing.Point(394, 57);
            this.chkSINGLEUSEABLE.Name = "chkSINGLEUSEABLE";
            this.chkSINGLEUSEABLE.Properties.Caption = "单味使用是否报销";
            this.chkSINGLEUSEABLE.Size = new System.Drawing.Size(128, 19);
            this.chkSINGLEUSEABLE.TabIndex = 12;
            this.chkSINGLEUSEABLE.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.chkSINGLEUSEABLE_KeyPress);
            // 
            // chkISMEDICINE
            // 
            this.chkISMEDICINE.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.chkISMEDICINE.Location = new System.Drawing.Point(191, 57);
            this.chkISMEDICINE.Name = "chkISMEDICINE";
            this.chkISMEDICINE.Properties.Caption = "是否是药";
            this.chkISMEDICINE.Size = new System.Drawing.Size(82, 19);
            this.chkISMEDICINE.TabIndex = 10;
            this.chkISMEDICINE.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.chkISMEDICINE_KeyPress);
            // 
            // txtWRITERATE
            // 
            this.txtWRITERATE.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.txtWRITERATE.Location = new System.Drawing.Point(121, 55);
            this.txtWRITERATE.Name = "txtWRITERATE";
            this.txtWRITERATE.Size = new System.Drawing.Size(42, 21);
            this.txtWRITERATE.TabIndex = 9;
            this.txtWRITERATE.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtWRITERATE_KeyPress);
            // 
            // txtLIMITPRICE
            // 
            this.txtLIMITPRICE.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.txtLIMITPRICE.Location = new System.Drawing.Point(596, 30);
            this.txtLIMITPRICE.Name = "txtLIMITPRICE";
            this.txtLIMITPRICE.Size = new System.Drawing.Size(120, 21);
            this.txtLIMITPRICE.TabIndex = 8;
            this.txtLIMITPRICE.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtLIMITPRICE_KeyPress);
            // 
            // txtSPEC
            // 
            this.txtSPEC.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.txtSPEC.Location = new System.Drawing.Point(420, 30);
            this.txtSPEC.Name = "txtSPEC";
            this.txtSPEC.Size = new System.Drawing.Size(107, 21);
            this.txtSPEC.TabIndex = 7;
            this.txtSPEC.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSPEC_KeyPress);
            // 
            // txtUNIT
            // 
            this.txtUNIT.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.txtUNIT.Location = new System.Drawing.Point(247, 30);
            this.txtUNIT.Name = "txtUNIT";
            this.txtUNIT.Size = new System.Drawing.Size(97, 21);
            this.txtUNIT.TabIndex = 6;
            this.txtUNIT.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtUNIT_KeyPress);
            // 
            // txtITEMNAME
            // 
            this.txtITEMNAME.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.txtITEMNAME.Location = new System.Drawing.Point(247, 1);
            this.txtITEMNAME.Name = "txtITEMNAME";
            this.txtITEMNAME.Size = new System.Drawing.Size(97, 21);
            this.txtITEMNAME.TabIndex = 2;
            this.txtITEMNAME.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtITEMNAME_KeyPress);
            this.txtITEMNAME.TextChanged += new System.EventHandler(this.txtITEMNAME_TextChanged);
            // 
            // txtITEMCODE
            // 
            this.txtITEMCODE.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.txtITEMCODE.Location = new System.Drawing.Point(75, 2);
            this.txtITEMCODE.Name = "txtITEMCODE";
            this.txtITEMCODE.Properties.MaxLength = 12;
            this.txtITEMCODE.Size = new System.Drawing.Size(102, 21);
            this.txtITEMCODE.TabIndex = 1;
            this.txtITEMCODE.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtITEMCODE_KeyPress);
            // 
            // labelControl10
            // 
            this.labelControl10.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl10.Location = new System.Drawing.Point(360, 4);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(52, 14);
            this.labelControl10.TabIndex = 66;
            this.labelControl10.Text = "类别名称:";
            // 
            // labelControl9
            // 
            this.labelControl9.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl9.Location = new System.Drawing.Point(193, 33);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(52, 14);
            this.labelControl9.TabIndex = 67;
            this.labelControl9.Text = "单      位:";
            // 
            // labelControl12
            // 
            this.labelControl12.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl12.Location = new System.Drawing.Point(15, 59);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(100, 14);
            this.labelControl12.TabIndex = 68;
            this.labelControl12.Text = "纳入补偿范围比例:";
            // 
            // labelControl8
            // 
            this.labelControl8.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl8.Location = new System.Drawing.Point(15, 33);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(52, 14);
            this.labelControl8.TabIndex = 62;
            this.labelControl8.Text = "项目级别:";
            // 
            // labelControl7
            // 
            this.labelControl7.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl7.Location = new System.Drawing.Point(542, 4);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(52, 14);
            this.labelControl7.TabIndex = 64;
            this.labelControl7.Text = "适用范围:";
            // 
            // labelControl6
            // 
            this.labelControl6.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl6.Location = new System.Drawing.Point(544, 33);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(48, 14);
            this.labelControl6.TabIndex = 65;
            this.labelControl6.Text = "限     价:";
            // 
            // labelControl11
            // 
            this.labelControl11.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl11.Location = new System.Drawing.Point(628, 61);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Size = new System.Drawing.Size(24, 14);
            this.labelControl11.TabIndex = 72;
            this.labelControl11.Text = "状态";
            // 
            // labelControl4
            // 
            this.labelControl4.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl4.Location = new System.Drawing.Point(164, 59);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(12, 14);
            this.labelControl4.TabIndex = 73;
            this.labelControl4.Text = "%";
            // 
            // labelControl3
            // 
            this.labelControl3.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl3.Location = new System.Drawing.Point(193, 4);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(52, 14);
            this.labelControl3.TabIndex = 69;
            this.labelControl3.Text = "项目名称:";
            // 
            // labelControl2
            // 
            this.labelControl2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl2.Location = new System.Drawing.Point(360, 33);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(52, 14);
            this.labelControl2.TabIndex = 70;
            this.labelControl2.Text = "规      格:";
            // 
            // labelControl1
            // 
            this.labelControl1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl1.Location = new System.Drawing.Point(15, 2);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(52, 14);
            this.labelControl1.TabIndex = 71;
            this.labelControl1.Text = "项目编码:";
            // 
            // panelControl4
            // 
            this.panelControl4.Controls.Add(this.gridControl1);
            this.panelControl4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl4.Location = new System.Drawing.Point(0, 143);
            this.panelControl4.Name = "panelControl4";
            this.panelControl4.Size = new System.Drawing.Size(730, 249);
            this.panelControl4.TabIndex = 52;
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.EmbeddedNavigator.Name = "";
            this.gridControl1.Enabled = false;
            this.gridControl1.Location = new System.Drawing.Point(2, 2);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(726, 245);
            this.gridControl1.TabIndex = 46;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Appearance.HeaderPanel.Options.UseTextOptions = true;
            this.gridView1.Appearance.HeaderPanel.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridView1.Appearance.HeaderPanel.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.gridView1.Appearance.VertLine.Options.UseTextOptions = true;
            this.gridView1.Appearance.VertLine.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridView1.Appearance.VertLine.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsNavigation.AutoFocusNewRow = true;
            this.gridView1.OptionsNavigation.EnterMoveNextColumn = true;
            this.gridView1.OptionsPrint.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsPrint.EnableAppearanceOddRow = true;
            this.gridView1.OptionsView.AnimationType = DevExpress.XtraGrid.Views.Base.GridAnimationType.AnimateAllContent;
            this.gridView1.OptionsView.AutoCalcPreviewLineCount = true;
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.EnableAppearanceOddRow = true;
            this.gridView1.OptionsView.GroupDrawMode = DevExpress.XtraGrid.Views.Grid.GroupDrawMode.Standard;
            this.gridView1.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridView1.OptionsView.RowAutoHeight = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.OptionsView.ShowVertLines = false;
            this.gridView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridView1_KeyDown);
            // 
            // panelControl5
            // 
            this.panelControl5.Controls.Add(this.btnAdd);
            this.panelControl5.Controls.Add(this.btnUpdate);
            this.panelControl5.Controls.Add(this.btnSave);
            this.panelControl5.Controls.Add(this.btnExit);
            this.panelControl5.Controls.Add(this.txt_2);
            this.panelControl5.Controls.Add(this.txt_1);
            this.panelControl5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl5.Location = new System.Drawing.Point(0, 331);
            this.panelControl5.Name = "panelControl5";
            this.panelControl5.Size = new System.Drawing.Size(730, 61);
            this.panelControl5.TabIndex = 53;
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Image = global::M_P_ITEMS_VIEW.Properties.Resources.增加;
            this.btnAdd.Location = new System.Drawing.Point(331, 19);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(90, 30);
            this.btnAdd.TabIndex = 14;
            this.btnAdd.Text = "新增[&A]";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.btnAdd.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.btnAdd_KeyPress);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpdate.Image = global::M_P_ITEMS_VIEW.Properties.Resources.修改;
            this.btnUpdate.Location = new System.Drawing.Point(429, 19);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(90, 30);
            this.btnUpdate.TabIndex = 15;
            this.btnUpdate.Text = "修改[&U]";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            this.btnUpdate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.btnUpdate_KeyPress);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Image = global::M_P_ITEMS_VIEW.Properties.Resources.保存;
            this.btnSave.Location = new System.Drawing.Point(525, 19);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 30);
            this.btnSave.TabIndex = 16;
            this.btnSave.Text = "保存[&S]";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnSave.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.btnSave_KeyPress);
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.Image = global::M_P_ITEMS_VIEW.Properties.Resources.退回;
            this.btnExit.Location = new System.Drawing.Point(626, 19);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(90, 30);
            this.btnExit.TabIndex = 17;
            this.btnExit.Text = "取消[&C]";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            this.btnExit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.btnExit_KeyPress);
            // 
            // txt_2
            // 
            this.txt_2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_2.Location = new System.Drawing.Point(647, 23);
            this.txt_2.Name = "txt_2";
            this.txt_2.Size = new System.Drawing.Size(39, 21);
            this.txt_2.TabIndex = 23;
            // 
            // txt_1
            // 
            this.txt_1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_1.Location = new System.Drawing.Point(632, 23);
            this.txt_1.Name = "txt_1";
            this.txt_1.Size = new System.Drawing.Size(42, 21);
            this.txt_1.TabIndex = 24;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(730, 392);
            this.Controls.Add(this.panelControl5);
            this.Controls.Add(this.panelControl4);
            this.Controls.Add(this.panelControl3);
            this.Controls.Add(this.pccITEMSLEVEL);
            this.Controls.Add(this.pccITEMSORTNAME);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "MainForm";
            this.Text = "服务项目设置";
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pccITEMSORTNAME)).EndInit();
            this.pccITEMSORTNAME.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcITEMSORTNAME)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvITEMSORTNAME)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.t_ITEMSORTNAME.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pccITEMSLEVEL)).EndInit();
            this.pccITEMSLEVEL.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcITEMSLEVEL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvITEMSLEVEL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.t_ITEMSLEVEL.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
            this.panelControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pceITEMSLEVEL.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbeAPPLYSCOPE.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pceITEMSORTNAME.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkHAVINGSEGMENTS.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChinaMedi.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSINGLEUSEABLE.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkISMEDICINE.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWRITERATE.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLIMITPRICE.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSPEC.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUNIT.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtITEMNAME.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtITEMCODE.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).EndInit();
            this.panelControl4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl5)).EndInit();
            this.panelControl5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txt_2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_1.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        //初始化Grid表格
        public void SetTable()
        {
            //分段设置
            dt = new DataTable();
            // All four columns are strings, matching the CAST(... as varchar) in ShowMessages, so
            // fresh bands and loaded bands are treated alike. Column 0 is the band number, 1 the
            // lower bound, 2 the upper bound and 3 the rate.
            dt.Columns.Add(new DataColumn("序号",typeof(string)));
            dt.Columns.Add(new DataColumn("起始额[>]", typeof(string)));
            dt.Columns.Add(new DataColumn("段终止额[≤]", typeof(string)));
            dt.Columns.Add(new DataColumn("纳入补偿比例[%]", typeof(string)));
            // Starts with one blank row so the grid has a line to type into. The saves loop over
            // every row, so this row is sent whether or not it was filled.
            dr = dt.NewRow();
            dt.Rows.Add(dr);
            // AcceptChanges marks every row Unchanged. The saves read rows directly and never look
            // at RowState.
            dt.AcceptChanges();
            // Rebinding is needed because dt is a new object each time SetTable runs.
            this.gridControl1.DataSource = dt;

        }
        /// <summary>
        /// Appends one blank band row; gridView1_KeyDown calls it on Enter in the last row's rate
        /// cell. With 3 rows, the new row gets handle 3 and the grid's RowCount becomes 4.
        /// </summary>
        private void ReadGridView()
        {
            dr = dt.NewRow();
            dt.Rows.Add(dr);
            dt.AcceptChanges();
            this.gridControl1.DataSource = dt;
        }
        /// <summary>
        /// 获得字典数据集目前存放了医疗服务项目类别,项目级别信息
        /// </summary>
        public void GetSomeMedi()
        {
            // ds.Clear empties the rows of any tables already in ds, so a second call refills them
            // instead of appending.
            try
            {
                //清空数据集
                ds.Clear();
                //查询启用的医疗服务项目类别信息
                SqlDataAdapter ada = new SqlDataAdapter("select ITEMSORTCODE as 类别代码,ITEMSORTNAME as 类别名称,SPELL as 拼音码,WBX as 五笔码,STATE as 状态 from P_ITEMSORT where STATE = '1'", con);
                // Only categories with STATE '1' are offered. The Chinese aliases become the grid
                // captions and are also the column names that the filters, the QueryResultValue
                // handlers and the bindings look up.
                ada.Fill(ds, "P_ITEMSORT");
                //查询医疗服务项目级别
                ada = new SqlDataAdapter("select NO as 编码,NAME as 项目级别,SPELL as 拼音码,WBX as 五笔码 from P_DATADICTIONARYLIST where DICTIONARYCODE = '1002'", con);
                // Levels come from the dictionary list under code '1002'. Fill creates the table
                // P_DATADICTIONARYLIST_XM in ds on its first call.
                ada.Fill(ds, "P_DATADICTIONARYLIST_XM");
            }
            catch (System.Exception myException)
            {
                // Rethrows as a plain Exception carrying only the message, so callers see neither
                // the SqlException type nor its stack.
                throw new System.Exception(myException.Message);
            }

        }
        /// <summary>

        /// 为窗体中修改药品目录的文本框及下拉框的数据源赋值

        /// </summary>
        public void BindDataSourse()
        {
            //获得字典数据集数据集
            GetSomeMedi();
            //为类别名称下拉列表框,项目级别下拉列表框赋数据源

            this.gcITEMSORTNAME.DataSource = ds.Tables["P_ITEMSORT"];
            // Both popups show these tables directly. Refu and the search boxes filter the grid
            // views, not the tables.
            this.gcITEMSLEVEL.DataSource = ds.Tables["P_DATADICTIONARYLIST_XM"];
            //为编辑框txt_1和txt_2绑定类别代码和级别编码,这样在修改时

            //就会很容易把这两个值取出来
            this.txt_1.DataBindings.Add("EditValue", ds.Tables["P_ITEMSORT"], "类别代码");
            // Together with the txt_1 binding above, these are added once, from MainForm_Shown;
            // adding the same EditValue binding a second time throws. The QueryResultValue
            // handlers also write txt_1 and txt_2, and the saves send their text as ITEMSORTCODE
            // and ITEMSLEVEL.
            this.txt_2.DataBindings.Add("EditValue", ds.Tables["P_DATADICTIONARYLIST_XM"], "编码");

        }
        /// <summary>
        /// 检查必填项是否为空
        /// </summary>
        /// <returns></returns>
        public bool isNull()
        {
            //检查项目编码是否为空
            if (!string.IsNullOrEmpty(txtITEMCODE.Text.Trim()) == false)
            {
                // The test !IsNullOrEmpty(...) == false holds exactly when the trimmed text is
                // empty, so spaces alone count as blank. Fields are checked in form order, and
                // only the first blank one is reported and focused. OK is the only button, so
                // Focus runs whenever the box is closed.
                if (MessageBox.Show("项目编码不能为空!", "错误提示!", MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK)
                {
                    txtITEMCODE.Focus();
                }
                return false;
            }
            //检查项目名称是否为空
            if (!string.IsNullOrEmpty(txtITEMNAME.Text.Trim()) == false)
            {

                if (MessageBox.Show("项目名称不能为空!", "错误提示!", MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK)
                {
                    txtITEMNAME.Focus();
                }
                return false;
            }
            //检查类别名称是否为空
            if (!string.IsNullOrEmpty(pceITEMSORTNAME.Text.Trim()) == false)
            {
                if (MessageBox.Show("类别名称不能为空!", "错误提示!", MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK)
                {
                    pceITEMSORTNAME.Focus();
                }

                return false;
            }
            //检查适用范围是否为空
            if (!string.IsNullOrEmpty(cbeAPPLYSCOPE.Text.Trim()) == false)
            {
                if (MessageBox.Show("适用范围不能为空!", "错误提示!", MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK)
                {
                    cbeAPPLYSCOPE.Focus();
                }
                return false;

            }
            //检查项目级别是否为空
            if (!string.IsNullOrEmpty(pceITEMSLEVEL.Text.Trim()) == false)
            {
                if (MessageBox.Show("项目级别不能为空!", "错误提示!", MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK)
                {
                    pceITEMSLEVEL.Focus();
                }
                return false;
            }
            //检查单位是否为空
            if (!string.IsNullOrEmpty(txtUNIT.Text.Trim()) == false)
            {
                if (MessageBox.Show("单位不能为空!", "错误提示!", MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK)
                {
                    txtUNIT.Focus();
                }

                return false;
            }
            //检查规格是否为空
            if (!string.IsNullOrEmpty(txtSPEC.Text.Trim()) == false)
            {
                if (MessageBox.Show("规格不能为空!", "错误提示!", MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK)
                {
                    txtSPEC.Focus();
                }
                return false;
            }
            //检查限价是否为空
            if (!string.IsNullOrEmpty(txtLIMITPRICE.Text.Trim()) == false)
            {
                if (MessageBox.Show("限价不能为空!", "错误提示!", MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK)
                {
                    txtLIMITPRICE.Focus();
                }
                return false;
            }
            // True only when all eight fields hold non-blank text. The check boxes, the rate box
            // and the band grid are not checked here.
            return true;
        }
        /// <summary>

        /// 在窗体初始化时清空编辑框及下拉列表框中值

        /// </summary>

        public void ClearTextBox()
        {
            // Clearing txtITEMNAME raises TextChanged when it held text, which reruns the COM
            // lookups for uh.SPELL and uh.WBX.
            txtITEMCODE.Text = null;
            txtITEMNAME.Text = null;
            pceITEMSORTNAME.Text = null;
            cbeAPPLYSCOPE.Text = null;
            pceITEMSLEVEL.Text = null;
            txtUNIT.Text = null;
            txtSPEC.Text = null;
            txtLIMITPRICE.Text = null;
            txtWRITERATE.Text = null;
            chkISMEDICINE.Checked = false;
            chkChinaMedi.Checked = false;
            chkSINGLEUSEABLE.Checked = false;
            // Unticking a ticked box raises CheckedChanged, which sets state to 0 and calls
            // SetTable, so dt is a fresh one-row table by the next line. Trace: box ticked with 3
            // bands, ClearTextBox runs, SetTable makes a new table with 1 blank row, and dt.Clear
            // below leaves 0 rows.
            chkHAVINGSEGMENTS.Checked = false;
            // Removes every row from dt but keeps its columns, so the grid stays bound to the same
            // table.
            dt.Clear();
        
        }
        /// <summary>

        /// 关闭窗体中编辑框和下拉框及复选框(即修改窗体中不可编辑的框)

        /// </summary>

        public void CloseAllText()
        {
            // Disables the thirteen item fields. The band grid, txt_1, txt_2 and the buttons are
            // switched elsewhere.
            this.txtITEMCODE.Enabled = false;
            this.txtITEMNAME.Enabled = false;
            this.pceITEMSORTNAME.Enabled = false;
            this.cbeAPPLYSCOPE.Enabled = false;
            this.pceITEMSLEVEL.Enabled = false;
            this.txtUNIT.Enabled = false;
            this.txtSPEC.Enabled = false;
            this.txtLIMITPRICE.Enabled = false;
            this.txtWRITERATE.Enabled = false;
            this.chkISMEDICINE.Enabled = false;
            this.chkChinaMedi.Enabled = false;
            this.chkSINGLEUSEABLE.Enabled = false;
            this.chkHAVINGSEGMENTS.Enabled = false;
        }
        /// <summary>

        /// 打开窗体中编辑框和下拉框及复选框(即修改窗体中可编辑的框)

        /// </summary>

        public void OpenAllText()
        {
            // Reverse of CloseAllText. Whether the rate box and the grid stay usable afterwards
            // still depends on chkHAVINGSEGMENTS_CheckedChanged.
            this.txtITEMCODE.Enabled = true;
            this.txtITEMNAME.Enabled = true;
            this.pceITEMSORTNAME.Enabled = true;
            this.cbeAPPLYSCOPE.Enabled = true;
            this.pceITEMSLEVEL.Enabled = true;
            this.txtUNIT.Enabled = true;
            this.txtSPEC.Enabled = true;
            this.txtLIMITPRICE.Enabled = true;
            this.txtWRITERATE.Enabled = true;
            this.chkISMEDICINE.Enabled = true;
            this.chkChinaMedi.Enabled = true;
            this.chkSINGLEUSEABLE.Enabled = true;
            this.chkHAVINGSEGMENTS.Enabled = true;
        }

        /// <summary>
        /// 按顺序为命令添加参数@p0,@p1...
        /// </summary>
        private static void AddParameters(SqlCommand cmd, params object[] values)
        {
            // Clearing first lets one command be reused for the item call, the band delete and
            // each band insert without earlier parameters piling up.
            cmd.Parameters.Clear();
            for (int i = 0; i < values.Length; i++)
            {
                // Position i becomes @p{i}, so the value order must match the placeholder order in
                // the SQL text: AddParameters(cmd, "A01", null) yields @p0 = "A01" and @p1 = "".
                // Only a C# null is replaced with ""; DBNull.Value from an empty grid cell is
                // passed as it is.
                cmd.Parameters.AddWithValue("@p" + i, values[i] ?? "");
            }
        }

        /// <summary>

        /// 取得医疗服务项目各栏的值为数据库不能为空的栏赋数据
        /// 并把数据插入到数据库医疗服务项目表中

        /// </summary>
        public void SetITEMS()
        {
            // The caller's row as it was, put back when nothing is saved.
            object[] oldRow = (htParams["dr"] as DataRow).ItemArray;
            // state follows chkHAVINGSEGMENTS. The tiered branch stores a rate of 0 and inserts
            // the item and its bands in one transaction. The flat branch takes the rate from
            // txtWRITERATE and inserts the item alone.
            if (state == 1)
            {
                //是否有分段补偿为1
                uh.HAVINGSEGMENTS = "1";
                //纳入补偿范围比例为0;
                uh.WRITERATE = 0;
                // Codes go in from txt_1 and txt_2. The caller's row below gets the display names
                // from the popup editors instead.
                uh.ITEMCODE = txtITEMCODE.Text;
                uh.ITEMNAME = txtITEMNAME.Text;
                uh.ITEMSORTCODE = this.txt_1.Text;
                uh.UNIT = this.txtUNIT.Text;
                uh.SPEC = this.txtSPEC.Text;
                uh.ITEMSLEVEL = this.txt_2.Text;
                // Maps the scope text to a code: 门诊 gives "1", 住院 gives "2", and anything else, 全部
                // or typed text included, gives "3".
                if (this.cbeAPPLYSCOPE.Text == "门诊")
                {
                    uh.APPLYSCOPE = "1";
                }
                else if (this.cbeAPPLYSCOPE.Text == "住院")
                {
                    uh.APPLYSCOPE = "2";
                }
                else
                {
                    uh.APPLYSCOPE = "3";
                }
                (htParams["dr"] as DataRow)[0] = this.txtITEMCODE.Text;
                MessageBox.Show((htParams["dr"] as DataRow)[0].ToString());
                (htParams["dr"] as DataRow)[1] = this.txtITEMNAME.Text;
                (htParams["dr"] as DataRow)[2] = this.pceITEMSORTNAME.Text;
                (htParams["dr"] as DataRow)[3] = this.txtUNIT.Text;
                (htParams["dr"] as DataRow)[4] = this.txtSPEC.Text;
                (htParams["dr"] as DataRow)[5] = this.txtLIMITPRICE.Text;
                (htParams["dr"] as DataRow)[6] = this.pceITEMSLEVEL.Text;
                (htParams["dr"] as DataRow)[7] = this.cbeAPPLYSCOPE.Text;
                (htParams["dr"] as DataRow)[8] = "0.00";
                (htParams["dr"] as DataRow)[9] = "是";
                // Columns 10 to 12 of the caller's row take 是 or 否 for the three flags, while uh
                // gets "1" or "0". ShowMessages reads the same columns back by comparing them with
                // 是.
                if (this.chkISMEDICINE.Checked == true)
                {
                    uh.ISMEDICINE = "1";
                    (htParams["dr"] as DataRow)[10] = "是";
                }
                else
                {
                    uh.ISMEDICINE = "0";
                    (htParams["dr"] as DataRow)[10] = "否";
                }
                if (chkSINGLEUSEABLE.Checked == true)
                {
                    uh.SINGLEUSEABLE = "1";
                    (htParams["dr"] as DataRow)[11] = "是";
                }
                else
                {
                    uh.SINGLEUSEABLE = "0";
                    (htParams["dr"] as DataRow)[11] = "否";
                }
                if (chkChinaMedi.Checked == true)
                {
                    uh.ChinaMedi = "1";
                    (htParams["dr"] as DataRow)[12] = "是";
                }
                else
                {
                    uh.ChinaMedi = "0";
                    (htParams["dr"] as DataRow)[12] = "否";
                }
                // The caller's row has already been written above; it is put back when validation
                // fails here or the save rolls back.
                if (isNull() == true)
                {
                    // Column 13 holds the status text that lblState shows, and a new item is saved
                    // with STATE "1".
                    uh.STATE = "1";
                    (htParams["dr"] as DataRow)[13] = "有效";
                    // Sixteen placeholders, @p0 to @p15, matched by position to the sixteen values
                    // given to AddParameters below.
                    string szSQL = "exec Pro_AddITEMS @p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15";
                    // BeginTransaction runs before the try, so an exception from it is not caught
                    // in this method.
                    SqlTransaction st = con.BeginTransaction();
                    SqlCommand comm = con.CreateCommand();
                    // While a transaction is pending on the connection, SqlCommand requires its
                    // Transaction property to be set to that transaction, or ExecuteNonQuery
                    // throws. This assignment lets every statement below run inside st.
                    comm.Transaction = st;
                    try
                    {
                        // An empty limit price is stored as 0. Any other text must parse as a
                        // decimal, or Convert throws before any database call and the catch below
                        // shows it.
                        if (string.IsNullOrEmpty(this.txtLIMITPRICE.Text))
                        {
                            uh.LIMITPRICE = 0;

                        }
                        else
                        {
                            uh.LIMITPRICE = System.Convert.ToDecimal(this.txtLIMITPRICE.Text);
                        }
                        comm.CommandText = szSQL;
                        // uh.SPELL and uh.WBX are whatever txtITEMNAME_TextChanged last produced
                        // for the name.
                        AddParameters(comm, uh.ITEMCODE, uh.ITEMNAME, uh.SPELL, uh.WBX, uh.ITEMSORTCODE, uh.UNIT, uh.SPEC, uh.LIMITPRICE, uh.ITEMSLEVEL, uh.APPLYSCOPE, uh.WRITERATE, uh.HAVINGSEGMENTS, uh.ISMEDICINE, uh.SINGLEUSEABLE, uh.ChinaMedi, uh.STATE);
                        //执行增加医疗服务项目一条语句
                        comm.ExecuteNonQuery();
                        MessageBox.Show(dt.Rows.Count.ToString()); 
                        //增加分段记录
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // One call per dt row, blank rows included. Column 0 goes as its
                            // ToString() text (DBNull gives ""), and the other three go as the raw
                            // cell values. Three rows make three calls, all rolled back together
                            // if any one fails.
                            string strSql = "exec Pro_P_ITEMSSEGMENT @p0,@p1,@p2,@p3,@p4";
                            comm.CommandText = strSql;
                            AddParameters(comm, uh.ITEMCODE, dt.Rows[i][0].ToString(), dt.Rows[i][1], dt.Rows[i][2], dt.Rows[i][3]);

                            comm.ExecuteNonQuery();
                        }
                        
                        //提交
                        st.Commit();
                        
                        // Runs only after Commit. Clearing unticks the box, which also sets state
                        // back to 0 and disables the grid.
                        ClearTextBox();
                        // Save stays off until Add is clicked again.
                        btnSave.Enabled = false;
                        btnAdd.Enabled = true;
                        MessageBox.Show("新增成功!", "信息提示!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (System.Exception error)
                    {
                        MessageBox.Show(error.Message, "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Rollback undoes the item and any bands already inserted, and the
                        // caller's row goes back to its snapshot.
                        st.Rollback();
                        (htParams["dr"] as DataRow).ItemArray = oldRow;
                    }
                }
                else
                {
                    (htParams["dr"] as DataRow).ItemArray = oldRow;
                    return;
                }
            }
            else
            {
                // Flat-rate insert: no transaction and no band rows.
                uh.HAVINGSEGMENTS = "0";
                uh.ITEMCODE = txtITEMCODE.Text;
                uh.ITEMNAME = txtITEMNAME.Text;
                uh.ITEMSORTCODE = this.txt_1.Text;
                uh.UNIT = this.txtUNIT.Text;
                uh.SPEC = this.txtSPEC.Text;
                uh.ITEMSLEVEL = this.txt_2.Text;
                if (this.cbeAPPLYSCOPE.Text == "门诊")
                {
                    uh.APPLYSCOPE = "1";
                }
                else if (this.cbeAPPLYSCOPE.Text == "住院")
                {
                    uh.APPLYSCOPE = "2";
                }
                else
                {
                    uh.APPLYSCOPE = "3";
                }
                (htParams["dr"] as DataRow)[0] = this.txtITEMCODE.Text;
                (htParams["dr"] as DataRow)[1] = this.txtITEMNAME.Text;
                (htParams["dr"] as DataRow)[2] = this.pceITEMSORTNAME.Text;
                (htParams["dr"] as DataRow)[3] = this.txtUNIT.Text;
                (htParams["dr"] as DataRow)[4] = this.txtSPEC.Text;
                (htParams["dr"] as DataRow)[5] = this.txtLIMITPRICE.Text;
                (htParams["dr"] as DataRow)[6] = this.pceITEMSLEVEL.Text;
                (htParams["dr"] as DataRow)[7] = this.cbeAPPLYSCOPE.Text;
                (htParams["dr"] as DataRow)[9] = "否";
                if (this.chkISMEDICINE.Checked == true)
                {
                    uh.ISMEDICINE = "1";
                    (htParams["dr"] as DataRow)[10] = "是";
                }
                else
                {
                    uh.ISMEDICINE = "0";
                    (htParams["dr"] as DataRow)[10] = "否";
                }
                if (chkSINGLEUSEABLE.Checked == true)
                {
                    uh.SINGLEUSEABLE = "1";
                    (htParams["dr"] as DataRow)[11] = "是";
                }
                else
                {
                    uh.SINGLEUSEABLE = "0";
                    (htParams["dr"] as DataRow)[11] = "否";
                }
                if (chkChinaMedi.Checked == true)
                {
                    uh.ChinaMedi = "1";
                    (htParams["dr"] as DataRow)[12] = "是";
                }
                else
                {
                    uh.ChinaMedi = "0";
                    (htParams["dr"] as DataRow)[12] = "否";
                }
                uh.STATE = "1";
                (htParams["dr"] as DataRow)[13] = "有效";
                // Runs after the caller's row has been written, as in the tiered path; the row is
                // put back when nothing is saved.
                if (isNull() == true)
                {
                    try
                    {
                        if (string.IsNullOrEmpty(this.txtLIMITPRICE.Text))
                        {
                            uh.LIMITPRICE = 0;
                        }
                        else
                        {
                            // A non-numeric limit price throws here, and the catch below shows it.
                            uh.LIMITPRICE = System.Convert.ToDecimal(this.txtLIMITPRICE.Text);
                        }
                        // A blank rate defaults to 100 and shows as "100.00" in the caller's row.
                        // A typed "85" is stored as 85 and shown exactly as typed.
                        if (txtWRITERATE.Text.Trim().Length == 0)
                        {
                            uh.WRITERATE = 100;
                            (htParams["dr"] as DataRow)[8] = "100.00";
                        }
                        else
                        {
                            // Text that is not a decimal makes Convert throw; the catch below shows it.
                            uh.WRITERATE = System.Convert.ToDecimal(txtWRITERATE.Text);
                            (htParams["dr"] as DataRow)[8] = txtWRITERATE.Text;
                        }
                        string szSQL = "exec Pro_AddITEMS @p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15";
                        //执行增加医疗服务项目一条语句
                        SqlCommand mycommand = new SqlCommand(szSQL,con);
                        // No transaction is involved, so this single ExecuteNonQuery is the whole
                        // insert.
                        AddParameters(mycommand, uh.ITEMCODE, uh.ITEMNAME, uh.SPELL, uh.WBX, uh.ITEMSORTCODE, uh.UNIT, uh.SPEC, uh.LIMITPRICE, uh.ITEMSLEVEL, uh.APPLYSCOPE, uh.WRITERATE, uh.HAVINGSEGMENTS, uh.ISMEDICINE, uh.SINGLEUSEABLE, uh.ChinaMedi, uh.STATE);
                        // ExecuteNonQuery returns the affected-row count the server reports. Only
                        // a non-zero count clears the form and reports success; with 0, the form
                        // and the caller's updated row are left as they are.
                        int m = mycommand.ExecuteNonQuery();
                        if (m != 0)
                        {
                            ClearTextBox();
                            btnSave.Enabled = false;
                            btnAdd.Enabled = true;
                            MessageBox.Show("新增成功!", "信息提示!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    catch (System.Exception exp)
                    {
                        // Restores the caller's row whichever step threw, the Convert calls
                        // included.
                        MessageBox.Show(exp.Message, "错误提示!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        (htParams["dr"] as DataRow).ItemArray = oldRow;
                    }
                }
                else
                {
                    (htParams["dr"] as DataRow).ItemArray = oldRow;
                    return;
                }
            }
        }

        public void ShowMessages()
        {
            // Column layout of the caller's row, shared by every method here: 0 code, 1 name, 2
            // category name, 3 unit, 4 spec, 5 limit price, 6 level name, 7 scope text, 8 rate, 9
            // tiered 是/否, 10 to 12 the three flag texts, 13 status text.
            DataRow dr = htParams["dr"] as DataRow;
            this.txtITEMCODE.Text = dr[0].ToString();
            // code is the key the band query below and UpdateP_ITEMS look bands up by.
            code = dr[0].ToString();
            this.txtITEMNAME.Text = dr[1].ToString();
            this.pceITEMSORTNAME.Text = dr[2].ToString();
            this.txtUNIT.Text = dr[3].ToString();
            this.txtSPEC.Text = dr[4].ToString();
            this.txtLIMITPRICE.Text = dr[5].ToString();
            this.pceITEMSLEVEL.Text = dr[6].ToString();
            this.cbeAPPLYSCOPE.Text = dr[7].ToString();
            // The rate text is shown even for a tiered item, where the check box handler keeps the
            // box disabled.
            this.txtWRITERATE.Text = dr[8].ToString();
            //当是否分段补偿为"是"时查询出项目的分段信息
            if (dr[9].ToString() == "是")
            {
                try
                {
                    // Ticking raises CheckedChanged first, so state becomes 1, the rate box is
                    // disabled and the grid is enabled before any bands are loaded.
                    chkHAVINGSEGMENTS.Checked = true; 

                    // Casts the bands to strings so their columns match the layout that SetTable
                    // builds, the rate with its fraction, so for example 85.50 is saved again as is.
                    string szSQL = "select CAST(IDNO as varchar) as '序号',CAST(STARTFEE as varchar) as '起始额[>]',CAST(ENDFEE as varchar) as '段终止额[≤]',CAST(WRITERATE as varchar)as '纳入补偿比例[%]' from P_ITEMSSEGMENT where ITEMCODE = @code";
                    SqlCommand mycommand = new SqlCommand(szSQL,con);
                    mycommand.Parameters.AddWithValue("@code", code);
                    adapter = new SqlDataAdapter(mycommand);
                    
                    // Fill creates the P_ITEMSSEGMENT table in dsFQ on the first call. A later
                    // call on the same form would append to the rows already there.
                    adapter.Fill(dsFQ, "P_ITEMSSEGMENT");
                
                    // From here on the grid shows dsFQ, and dt is that table, so a row that Enter
                    // adds in the last rate cell is one of the bands that UpdateP_ITEMS re-inserts.
                    dt = dsFQ.Tables[0];
                    gridControl1.DataSource = dsFQ.Tables[0];
                    
                }
                catch (System.Exception myException)
                {
                    // A failed load is only reported. dt and the grid keep their previous table,
                    // and the box stays ticked.
                    MessageBox.Show(myException.Message);
                }
            }
            else
            {
                // CheckedChanged fires here only if the box was ticked, so in the usual case dt
                // stays as SetTable left it.
                chkHAVINGSEGMENTS.Checked = false;
            }
            // Each flag is ticked only when its column holds exactly 是; any other text, empty
            // included, leaves it unticked.
            if (dr[10].ToString() == "是")
            {
                this.chkISMEDICINE.Checked = true;
            }
            else
            {
                this.chkISMEDICINE.Checked = false;
            }
            if (dr[11].ToString() == "是")
            {
                this.chkSINGLEUSEABLE.Checked = true;
            }
            else
            {
                this.chkSINGLEUSEABLE.Checked = false;
            }
            if (dr[12].ToString() == "是")
            {
                this.chkChinaMedi.Checked = true;
            }
            else
            {
                this.chkChinaMedi.Checked = false;
            }
            // Shows the status text from column 13 next to the 状态 caption.
            this.lblState.Text = dr[13].ToString();
            // Moves the pick lists, and the codes bound to them, to the item's own category and level.
            Refu();
        }
        /// <summary>
        /// 退出按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExit_Click(object sender, EventArgs e)
        {
          
            // Returns to the idle state that MainForm_Shown sets when there is no State: fields
            // cleared and locked, Save off, Add on. The form stays open; only the toolbar item
            // closes it.
            this.ClearTextBox();
            this.CloseAllText();
            btnSave.Enabled = false;
            btnAdd.Enabled = true;

        }
        //TextEdit当用户按下键的输入和下箭头键时
        private void t_ITEMSORTNAME_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter closes the popup, which raises QueryResultValue and commits the focused row as
            // the category.
            if (e.KeyCode == Keys.Return)
            {//如按确认按钮则选中一行记录并关闭弹出框
                this.PopupContainerClosePopup1();
            }
            if (e.KeyCode == Keys.Up)
            {//当按向上箭头键时焦点往上
                // Up and Down move the list's focused row while typing continues in the search
                // box. Handled keeps the text box from also acting on the arrow keys.
                gvITEMSORTNAME.FocusedRowHandle--;
                e.Handled = true;
            }
            if (e.KeyCode == Keys.Down)
            {//当按向下箭头键时焦点往下
                gvITEMSORTNAME.FocusedRowHandle++;
                e.Handled = true;
            }
        }
        /// <summary>
        /// Same keys as t_ITEMSORTNAME_KeyDown, for the level popup.
        /// </summary>
        private void t_ITEMSLEVEL_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {//如按确认按钮则选中一行记录并关闭弹出框
                this.PopupContainerClosePopup2();
            }
            if (e.KeyCode == Keys.Up)
            {//当按向上箭头键时焦点往上
                gvITEMSLEVEL.FocusedRowHandle--;
                e.Handled = true;
            }
            if (e.KeyCode == Keys.Down)
            {//当按向下箭头键时焦点往下
                gvITEMSLEVEL.FocusedRowHandle++;
                e.Handled = true;
            }
        }
        //PopUp中把选到的数据显示到PopUp编辑框中
        private void pceITEMSLEVEL_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            // Negative handles are not data rows, for example when a filter leaves no rows, so the
            // editor keeps its previous value and txt_2 its previous code.
            if (gvITEMSLEVEL.FocusedRowHandle >= 0)
            {
                // The code goes to txt_2 for the save, and the name becomes the editor's shown
                // value.
                txt_2.Text = (string)gvITEMSLEVEL.GetDataRow(gvITEMSLEVEL.FocusedRowHandle)["编码"];
                e.Value = gvITEMSLEVEL.GetDataRow(gvITEMSLEVEL.FocusedRowHandle)["项目级别"];
            }
        }
        /// <summary>
        /// Same as the level handler, but writes the category code to txt_1.
        /// </summary>
        private void pceITEMSORTNAME_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            if (gvITEMSORTNAME.FocusedRowHandle >= 0)
            {
                txt_1.Text = (string)gvITEMSORTNAME.GetDataRow(gvITEMSORTNAME.FocusedRowHandle)["类别代码"];
                e.Value = gvITEMSORTNAME.GetDataRow(gvITEMSORTNAME.FocusedRowHandle)["类别名称"];
            }
        }
        //按空格键时弹出下拉框

        private void pceITEMSLEVEL_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Space sends F4, the key that opens a DevExpress popup editor, so the list can be
            // opened from the keyboard. SendWait returns only after the key has been processed.
            if (e.KeyCode == Keys.Space)
            {
                SendKeys.SendWait("{F4}");
            }
        }

        private void pceITEMSORTNAME_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                SendKeys.SendWait("{F4}");
            }
        }

        /// <summary>
        /// Closing through OwnerEdit raises QueryResultValue on the editor that opened the popup.
        /// OwnerEdit is null while no editor has the popup open, and then nothing happens.
        /// </summary>
        private void PopupContainerClosePopup2()
        {
            if (this.pccITEMSLEVEL.OwnerEdit != null)
            {
                this.pccITEMSLEVEL.OwnerEdit.ClosePopup();
            }
        }

        private void PopupContainerClosePopup1()
        {
            if (this.pccITEMSORTNAME.OwnerEdit != null)
            {
                this.pccITEMSORTNAME.OwnerEdit.ClosePopup();
            }
        }
        //TextEdit内容改变时按拼音码过滤表格

        private void t_ITEMSLEVEL_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            // Typing "ab" sets the filter 拼音码 like '%ab%', so every row whose code contains ab
            // stays visible. Clearing the box removes the filter, including the exact-name filter
            // that Refu set.
            string strEdit = e.NewValue.ToString();
            if (strEdit.Equals(""))
            {
               this.gvITEMSLEVEL.ActiveFilterString = "";
               this.gvITEMSLEVEL.FocusedRowHandle = 0;
            }
            else
            {
               // BeginUpdate and EndUpdate apply the filter, the panel mode and the focus as one
               // redraw. Focus moves to the first remaining row, so Enter picks it.
               this.gvITEMSLEVEL.BeginUpdate();
               this.gvITEMSLEVEL.ActiveFilterString = " 拼音码" + " like '%" + strEdit + "%'";
               this.gvITEMSLEVEL.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
               this.gvITEMSLEVEL.FocusedRowHandle = 0;
               this.gvITEMSLEVEL.EndUpdate();
            }
        }

        /// <summary>
        /// Same filtering, for the category list.
        /// </summary>
        private void t_ITEMSORTNAME_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            string strEdit = e.NewValue.ToString();
            if (strEdit.Equals(""))
            {
                this.gvITEMSORTNAME.ActiveFilterString = "";
                this.gvITEMSORTNAME.FocusedRowHandle = 0;
            }
            else
            {
                this.gvITEMSORTNAME.BeginUpdate();
                this.gvITEMSORTNAME.ActiveFilterString = " 拼音码" + " like '%" + strEdit + "%'";
                this.gvITEMSORTNAME.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
                this.gvITEMSORTNAME.FocusedRowHandle = 0;
                this.gvITEMSORTNAME.EndUpdate();
            }
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {

            // Lookups are loaded first so that ShowMessages can narrow them through Refu.
            BindDataSourse();
            // Any value other than "1" or "2" falls through to read-only browsing; a missing key
            // means idle until Add.
            if (htParams.Contains("State"))
            {
                // State "1" is a new item: an empty band table, with Save as the only action.
                if (htParams["State"].ToString() == "1")
                {
                    //设置分段Table表结构
                    SetTable();
                    btnAdd.Enabled = false;
                    btnUpdate.Enabled = false;
                    btnSave.Enabled = true;
                }
                else
                    if (htParams["State"].ToString() == "2")
                    {
                        // ExecuteScalar returns the first column of the first row, so n is 1 when
                        // a matching band row exists. With no row it returns null, and
                        // Convert.ToInt32(null) gives 0.
                        string szSQL = "select 1 from P_ITEMSSEGMENT where itemcode = @code";
                        SqlCommand mycommand = new SqlCommand(szSQL,con);
                        mycommand.Parameters.AddWithValue("@code", code);
                        int n= Convert.ToInt32(mycommand.ExecuteScalar());
                        if (n == 1)
                        {
                            //分段
                            ShowMessages();
                            btnAdd.Enabled = false;
                            txtITEMCODE.Enabled = false; 
                            btnUpdate.Enabled = false;
                            btnSave.Enabled = true;

                        }
                        else
                        {
                            //设置分段Table表结构
                            SetTable();
                            //分段
                            ShowMessages();
                            // The item code cannot be edited in edit mode; the update sends
                            // txtITEMCODE's text as ITEMCODE.
                            txtITEMCODE.Enabled = false; 
                            btnAdd.Enabled = false;
                            btnUpdate.Enabled = false;
                            btnSave.Enabled = true;
                        }
                    }
                    else//浏览，显示数据
                    {
                        // Read-only browsing of the caller's row.
                        ShowMessages();
                        CloseAllText();
                        // ShowMessages may have enabled the grid by ticking the tiered box, so it
                        // is disabled again here.
                        gridControl1.Enabled = false;
                        btnAdd.Enabled = false;
                        btnUpdate.Enabled = false;
                        btnSave.Enabled = false;
                        // Exit is disabled too, which leaves the toolbar item as the way out.
                        btnExit.Enabled = false;
                    }
            }
            else
            {
                //设置分段Table表结构
                SetTable();
                // No State: fields stay locked until Add is clicked, and btnSave_Click then
                // decides by the add field.
                CloseAllText();
                btnAdd.Enabled = true;
                btnUpdate.Enabled = false;
            }

            
        }
        /// <summary>
        /// 刷新服务项目级别
        /// </summary>
        public void Refu()
        {
            // Narrows the level list to rows whose 项目级别 equals the shown text; a text X gives the
            // filter 项目级别='X'. Typing in the search box later replaces this filter.
            gvITEMSLEVEL.BeginUpdate();
            gvITEMSLEVEL.ActiveFilterString = "项目级别=" + "'" + pceITEMSLEVEL.Text + "'";
            gvITEMSLEVEL.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            gvITEMSLEVEL.FocusedRowHandle = 0;
            gvITEMSLEVEL.EndUpdate();

            // Same for the category list, matched on 类别名称.
            gvITEMSORTNAME.BeginUpdate();
            gvITEMSORTNAME.ActiveFilterString = "类别名称=" + "'" + pceITEMSORTNAME.Text + "'";
            gvITEMSORTNAME.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            gvITEMSORTNAME.FocusedRowHandle = 0;
            gvITEMSORTNAME.EndUpdate();
        }
        private void txtITEMNAME_TextChanged(object sender, EventArgs e)
        {
            // Passes the current name to the COM object's PY and WB methods through late-bound
            // InvokeMember and keeps the two returned strings in uh.SPELL and uh.WBX, the third
            // and fourth insert and update parameters. It runs on every change, including text set
            // by ShowMessages and ClearTextBox, so the values follow the name at save time.
            Object[] objArgs = new Object[1];
            objArgs[0] = this.txtITEMNAME.Text;
            uh.SPELL = (string)FuncStorageComObj.GetType().InvokeMember("PY", BindingFlags.InvokeMethod, null, FuncStorageComObj, objArgs);
            uh.WBX = (string)FuncStorageComObj.GetType().InvokeMember("WB", BindingFlags.InvokeMethod, null, FuncStorageComObj, objArgs);
        }

        private void chkHAVINGSEGMENTS_CheckedChanged(object sender, EventArgs e)
        {
            if (chkHAVINGSEGMENTS.Checked == true)
            {
                // Ticked: tiered mode. The rate box locks and the band grid opens for editing.
                state = 1;
                txtWRITERATE.Enabled = false;
                gridControl1.Enabled = true;
            }
            else
            {
                // Unticked: SetTable replaces dt with a new one-blank-row table, so bands typed in
                // or loaded from dsFQ are dropped from what the saves will send.
                state = 0;
                SetTable();
                txtWRITERATE.Enabled = true;
                gridControl1.Enabled = false;

            }
        }

        /// <summary>
        /// Attached to gridView1.KeyDown in InitializeComponent.
        /// </summary>
        private void gridView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter elsewhere in the grid moves to the next column, as EnterMoveNextColumn is set
            // in InitializeComponent.
            if (e.KeyCode == Keys.Return)
            {//在最后一行的比例列按回车时增加一行
                // RowCount - 1 is the last row's handle: with 2 rows, Enter in row 1's rate column
                // adds a third row.
                if (this.gridView1.FocusedRowHandle == this.gridView1.RowCount - 1 && this.gridView1.FocusedColumn == this.gridView1.Columns["纳入补偿比例[%]"])
                {

                    ReadGridView();
                }

            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // State "1" inserts, "2" updates, and any other State value does nothing. Without a
            // State, add decides: 1 (after Add was clicked) inserts, 0 updates.
            if (htParams.Contains("State"))
            {
                if (htParams["State"].ToString() == "1")
                {
                    SetITEMS();
                }
                else
                    if (htParams["State"].ToString() == "2")
                    {
                        UpdateP_ITEMS();
                    }
            }
            else
                if (add == 1)
                {
                    SetITEMS();
                }
                else
                {
                    UpdateP_ITEMS();
                }

        }
        /// <summary>
        /// Enter moves focus on in tab order, as every KeyPress handler below does. In the top
        /// panel the order is code, name, category, scope, level, unit, spec, limit price, rate,
        /// then the four check boxes.
        /// </summary>
        private void txtITEMCODE_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {

                SendKeys.Send("{TAB}");
            }


        }

        private void txtITEMNAME_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {

                SendKeys.Send("{TAB}");
            }
 

        }


        private void pceITEMSORTNAME_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {

                SendKeys.Send("{TAB}");
            }


        }

        private void cbeAPPLYSCOPE_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {

                SendKeys.Send("{TAB}");
            }


        }

        private void pceITEMSLEVEL_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {

                SendKeys.Send("{TAB}");
            }


        }

        private void txtUNIT_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {

                SendKeys.Send("{TAB}");
            }


        }

        private void txtSPEC_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {

                SendKeys.Send("{TAB}");
            }


        }

        private void txtLIMITPRICE_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {

                SendKeys.Send("{TAB}");
            }


        }

        private void txtWRITERATE_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {

                SendKeys.Send("{TAB}");
            }


        }

        private void chkISMEDICINE_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {

                SendKeys.Send("{TAB}");
            }


        }

        private void chkChinaMedi_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {

                SendKeys.Send("{TAB}");
            }


        }

        private void chkSINGLEUSEABLE_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {

                SendKeys.Send("{TAB}");
            }


        }

        private void chkHAVINGSEGMENTS_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {

                SendKeys.Send("{TAB}");
            }


        }

        /// <summary>
        /// Enter on a button moves focus on as well.
        /// </summary>
        private void btnAdd_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {

                SendKeys.Send("{TAB}");
            }


        }

        private void btnUpdate_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {

                SendKeys.Send("{TAB}");
            }


        }

        private void btnSave_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {

                SendKeys.Send("{TAB}");
            }
            

        }

        private void btnExit_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {

                SendKeys.Send("{TAB}");
            }

           
        }



        /// <summary>
        /// 把取得的本窗体中编辑框的值按照医疗服务项目表的数据结构进行修改
        /// </summary>
        public void UpdateP_ITEMS()
        {

            // The update path depends on whether bands already exist in the database and the check
            // box is still ticked. For example, 1 means existing bands are replaced from the grid.
            string szSQL = "select 1 from P_ITEMSSEGMENT where itemcode = @code";
            SqlCommand mycommand = new SqlCommand(szSQL,con);
            mycommand.Parameters.AddWithValue("@code", code);
            // n is 1 when any band row matches code, and 0 when none does, because ExecuteScalar
            // returns null.
            int n = Convert.ToInt32(mycommand.ExecuteScalar());
            // Existing bands: the item update, the band delete and the re-insert from dt all
            // commit or roll back together.
            if (n == 1 && this.chkHAVINGSEGMENTS.Checked == true)
            {
                // Values are gathered before validation; nothing reaches the database or the
                // caller's row unless isNull passes.
                uh.HAVINGSEGMENTS = "1";
                uh.WRITERATE = 0;
                uh.ITEMCODE = txtITEMCODE.Text;
                uh.ITEMNAME = txtITEMNAME.Text;
                uh.ITEMSORTCODE = this.txt_1.Text;
                uh.UNIT = this.txtUNIT.Text;
                uh.SPEC = this.txtSPEC.Text;
                uh.ITEMSLEVEL = this.txt_2.Text;
                if (this.cbeAPPLYSCOPE.Text == "门诊")
                {
                    uh.APPLYSCOPE = "1";
                }
                else if (this.cbeAPPLYSCOPE.Text == "住院")
                {
                    uh.APPLYSCOPE = "2";
                }
                else
                {
                    uh.APPLYSCOPE = "3";
                }
                if (chkISMEDICINE.Checked == true)
                {
                    uh.ISMEDICINE = "1";
                }
                else
                {
                    uh.ISMEDICINE = "0";
                }
                if (chkSINGLEUSEABLE.Checked == true)
                {
                    uh.SINGLEUSEABLE = "1";
                }
                else
                {
                    uh.SINGLEUSEABLE = "0";
                }
                if (chkChinaMedi.Checked == true)
                {
                    uh.ChinaMedi = "1";
                }
                else
                {
                    uh.ChinaMedi = "0";
                }
                if (isNull() == true)
                {
                    // Same transaction rule as in SetITEMS: comm must carry st for every
                    // statement.
                    SqlTransaction st = con.BeginTransaction();
                    SqlCommand comm = con.CreateCommand();
                    comm.Transaction = st;
                    try
                    {
                        if (string.IsNullOrEmpty(this.txtLIMITPRICE.Text))
                        {
                            uh.LIMITPRICE = 0;

                        }
                        else
                        {
                            uh.LIMITPRICE = System.Convert.ToDecimal(this.txtLIMITPRICE.Text);
                        }
                        //进行修改
                        string strSql = "exec Pro_UpdateITEMS @p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14";
                        comm.CommandText = strSql;
                        // Fifteen placeholders; unlike Pro_AddITEMS, no STATE value is sent.
                        AddParameters(comm, uh.ITEMCODE, uh.ITEMNAME, uh.SPELL, uh.WBX, uh.ITEMSORTCODE, uh.UNIT, uh.SPEC, uh.LIMITPRICE, uh.ITEMSLEVEL, uh.APPLYSCOPE, uh.WRITERATE, uh.HAVINGSEGMENTS, uh.ISMEDICINE, uh.SINGLEUSEABLE, uh.ChinaMedi);
                        comm.ExecuteNonQuery();
                        //先把所有关于该医疗服务项目的记录删掉
                        string strSql1 = "delete from P_ITEMSSEGMENT where ITEMCODE = @p0";
                        comm.CommandText = strSql1;
                        AddParameters(comm, uh.ITEMCODE);
                        // Deleting and then re-inserting means the grid's rows fully replace the
                        // saved bands: 3 saved bands with 2 rows in the grid leave 2 bands after
                        // Commit.
                        comm.ExecuteNonQuery();
                        //增加新修改的记录
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string strSql2 = "exec Pro_P_ITEMSSEGMENT @p0,@p1,@p2,@p3,@p4";
                            comm.CommandText = strSql2;
                            AddParameters(comm, uh.ITEMCODE, dt.Rows[i][0].ToString(), dt.Rows[i][1], dt.Rows[i][2], dt.Rows[i][3]);
                            comm.ExecuteNonQuery();
                        }
                        //提交
                        st.Commit();

                        (htParams["dr"] as DataRow)[0] = this.txtITEMCODE.Text;
                        (htParams["dr"] as DataRow)[1] = this.txtITEMNAME.Text;
                        (htParams["dr"] as DataRow)[2] = this.pceITEMSORTNAME.Text;
                        (htParams["dr"] as DataRow)[3] = this.txtUNIT.Text;
                        (htParams["dr"] as DataRow)[4] = this.txtSPEC.Text;
                        (htParams["dr"] as DataRow)[5] = this.txtLIMITPRICE.Text;
                        (htParams["dr"] as DataRow)[6] = this.pceITEMSLEVEL.Text;
                        (htParams["dr"] as DataRow)[7] = this.cbeAPPLYSCOPE.Text;
                        (htParams["dr"] as DataRow)[8] = "0.00";
                        (htParams["dr"] as DataRow)[9] = "是";
                        (htParams["dr"] as DataRow)[10] = uh.ISMEDICINE == "1" ? "是" : "否";
                        (htParams["dr"] as DataRow)[11] = uh.SINGLEUSEABLE == "1" ? "是" : "否";
                        (htParams["dr"] as DataRow)[12] = uh.ChinaMedi == "1" ? "是" : "否";
                        // The caller's row above is written only after Commit, so a rollback
                        // leaves it untouched; column 13 is not changed here.
                        this.ClearTextBox();
                        btnAdd.Enabled = true;
                        btnSave.Enabled = false;
                        MessageBox.Show("修改成功!", "信息提示", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    }
                    catch (System.Exception myException)
                    {
                        MessageBox.Show(myException.Message, "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Rolls back the item update, the band delete and any bands already
                        // re-inserted.
                        st.Rollback();
                    }
                }
            }
            else
            {
                // No saved bands yet, or the box unticked: the check box decides between adding
                // new bands and a flat rate.
                if (this.chkHAVINGSEGMENTS.Checked == true)
                {
                    // Bands are inserted without a delete first, because this branch is reached
                    // with the box ticked only when n was not 1.
                    uh.HAVINGSEGMENTS = "1";
                    uh.WRITERATE = 0;
                    uh.ITEMCODE = txtITEMCODE.Text;
                    uh.ITEMNAME = txtITEMNAME.Text;
                    uh.ITEMSORTCODE = this.txt_1.Text;
                    uh.UNIT = this.txtUNIT.Text;
                    uh.SPEC = this.txtSPEC.Text;
                    uh.ITEMSLEVEL = this.txt_2.Text;
                    if (this.cbeAPPLYSCOPE.Text == "门诊")
                    {
                        uh.APPLYSCOPE = "1";
                    }
                    else if (this.cbeAPPLYSCOPE.Text == "住院")
                    {
                        uh.APPLYSCOPE = "2";
                    }
                    else
                    {
                        uh.APPLYSCOPE = "3";
                    }
                    if (chkISMEDICINE.Checked == true)
                    {
                        uh.ISMEDICINE = "1";
                    }
                    else
                    {
                        uh.ISMEDICINE = "0";
                    }
                    if (chkSINGLEUSEABLE.Checked == true)
                    {
                        uh.SINGLEUSEABLE = "1";
                    }
                    else
                    {
                        uh.SINGLEUSEABLE = "0";
                    }
                    if (chkChinaMedi.Checked == true)
                    {
                        uh.ChinaMedi = "1";
                    }
                    else
                    {
                        uh.ChinaMedi = "0";
                    }
                    if (isNull() == true)
                    {

                        // Item update and band inserts share one transaction, as in the branch
                        // above.
                        SqlTransaction st = con.BeginTransaction();
                        SqlCommand comm = con.CreateCommand();
                        comm.Transaction = st;
                        try
                        {
                            if (string.IsNullOrEmpty(this.txtLIMITPRICE.Text))
                            {
                                uh.LIMITPRICE = 0;
                            }
                            else
                            {
                                uh.LIMITPRICE = System.Convert.ToDecimal(this.txtLIMITPRICE.Text);
                            }
                            string strSql = "exec Pro_UpdateITEMS @p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14";
                            comm.CommandText = strSql;
                            AddParameters(comm, uh.ITEMCODE, uh.ITEMNAME, uh.SPELL, uh.WBX, uh.ITEMSORTCODE, uh.UNIT, uh.SPEC, uh.LIMITPRICE, uh.ITEMSLEVEL, uh.APPLYSCOPE, uh.WRITERATE, uh.HAVINGSEGMENTS, uh.ISMEDICINE, uh.SINGLEUSEABLE, uh.ChinaMedi);
                            //执行修改一条医疗服务项目记录的语句
                            comm.ExecuteNonQuery();
                            //给数据集合中的各项分段赋值
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // Each dt row becomes one band, blank rows included.
                                string strSql2 = "exec Pro_P_ITEMSSEGMENT @p0,@p1,@p2,@p3,@p4";
                                comm.CommandText = strSql2;
                                AddParameters(comm, uh.ITEMCODE, dt.Rows[i][0].ToString(), dt.Rows[i][1], dt.Rows[i][2], dt.Rows[i][3]);
                                comm.ExecuteNonQuery();
                            }
                            //提交
                            st.Commit();
                            //给调用窗体传入的数据行赋值,使其数据集跟着一起变化
                            (htParams["dr"] as DataRow)[0] = this.txtITEMCODE.Text;
                            (htParams["dr"] as DataRow)[1] = this.txtITEMNAME.Text;
                            (htParams["dr"] as DataRow)[2] = this.pceITEMSORTNAME.Text;
                            (htParams["dr"] as DataRow)[3] = this.txtUNIT.Text;
                            (htParams["dr"] as DataRow)[4] = this.txtSPEC.Text;
                            (htParams["dr"] as DataRow)[5] = this.txtLIMITPRICE.Text;
                            (htParams["dr"] as DataRow)[6] = this.pceITEMSLEVEL.Text;
                            (htParams["dr"] as DataRow)[7] = this.cbeAPPLYSCOPE.Text;
                            (htParams["dr"] as DataRow)[8] = "0.00";
                            (htParams["dr"] as DataRow)[9] = "是";
                            (htParams["dr"] as DataRow)[10] = uh.ISMEDICINE == "1" ? "是" : "否";
                            (htParams["dr"] as DataRow)[11] = uh.SINGLEUSEABLE == "1" ? "是" : "否";
                            (htParams["dr"] as DataRow)[12] = uh.ChinaMedi == "1" ? "是" : "否";
                            this.ClearTextBox();
                            btnAdd.Enabled = true;
                            btnSave.Enabled = false;
                            MessageBox.Show("修改成功!", "信息提示", MessageBoxButtons.OK, MessageBoxIcon.Information);

                        }
                        catch (System.Exception myException)
                        {
                            MessageBox.Show(myException.Message, "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Rolls back the item update and any bands already inserted; the
                            // caller's row has not been touched yet.
                            st.Rollback();
                        }
                    }
                }
                else
                {
                    // Flat-rate update.
                    uh.HAVINGSEGMENTS = "0";
                    // Reached whenever the box is unticked, whether or not bands exist.
                    uh.ITEMCODE = txtITEMCODE.Text;
                    uh.ITEMNAME = txtITEMNAME.Text;
                    uh.ITEMSORTCODE = this.txt_1.Text;
                    uh.UNIT = this.txtUNIT.Text;
                    uh.SPEC = this.txtSPEC.Text;
                    uh.ITEMSLEVEL = this.txt_2.Text;
                    if (this.cbeAPPLYSCOPE.Text == "门诊")
                    {
                        uh.APPLYSCOPE = "1";
                    }
                    else if (this.cbeAPPLYSCOPE.Text == "住院")
                    {
                        uh.APPLYSCOPE = "2";
                    }
                    else
                    {
                        uh.APPLYSCOPE = "3";
                    }
                    if (chkISMEDICINE.Checked == true)
                    {
                        uh.ISMEDICINE = "1";
                    }
                    else
                    {
                        uh.ISMEDICINE = "0";
                    }
                    if (chkSINGLEUSEABLE.Checked == true)
                    {
                        uh.SINGLEUSEABLE = "1";
                    }
                    else
                    {
                        uh.SINGLEUSEABLE = "0";
                    }
                    if (chkChinaMedi.Checked == true)
                    {
                        uh.ChinaMedi = "1";
                    }
                    else
                    {
                        uh.ChinaMedi = "0";
                    }
                    // Validation runs before any conversion, so a failed check leaves the database
                    // and the caller's row unchanged.
                    if (isNull() == true)
                    {
                        try
                        {
                            // Unlike the add path there is no default of 100: an empty or
                            // non-numeric rate box throws here, and the catch below shows it.
                            uh.WRITERATE = System.Convert.ToDecimal(this.txtWRITERATE.Text);
                            if (string.IsNullOrEmpty(this.txtLIMITPRICE.Text))
                            {
                                uh.LIMITPRICE = 0;
                            }
                            else
                            {
                                uh.LIMITPRICE = System.Convert.ToDecimal(this.txtLIMITPRICE.Text);
                            }
                            string szSQL1 = "exec Pro_UpdateITEMS @p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14";
                            //执行修改一条医疗服务项目记录的语句
                            SqlCommand mycommand1 = new SqlCommand(szSQL1,con);
                            AddParameters(mycommand1, uh.ITEMCODE, uh.ITEMNAME, uh.SPELL, uh.WBX, uh.ITEMSORTCODE, uh.UNIT, uh.SPEC, uh.LIMITPRICE, uh.ITEMSLEVEL, uh.APPLYSCOPE, uh.WRITERATE, uh.HAVINGSEGMENTS, uh.ISMEDICINE, uh.SINGLEUSEABLE, uh.ChinaMedi);
                            // No transaction: the update, then the band delete. A failure leaves
                            // the caller's row as it was.
                            mycommand1.ExecuteNonQuery();
                            // A flat rate keeps no bands: those saved while the item was tiered go.
                            mycommand1.CommandText = "delete from P_ITEMSSEGMENT where ITEMCODE = @p0";
                            // AddParameters clears the update's fifteen parameters and leaves only
                            // @p0 for the delete.
                            AddParameters(mycommand1, uh.ITEMCODE);
                            mycommand1.ExecuteNonQuery();
                            //给本窗体外返回框中对应的值赋值
                            (htParams["dr"] as DataRow)[0] = this.txtITEMCODE.Text;
                            (htParams["dr"] as DataRow)[1] = this.txtITEMNAME.Text;
                            (htParams["dr"] as DataRow)[2] = this.pceITEMSORTNAME.Text;
                            (htParams["dr"] as DataRow)[3] = this.txtUNIT.Text;
                            (htParams["dr"] as DataRow)[4] = this.txtSPEC.Text;
                            (htParams["dr"] as DataRow)[5] = this.txtLIMITPRICE.Text;
                            (htParams["dr"] as DataRow)[6] = this.pceITEMSLEVEL.Text;
                            (htParams["dr"] as DataRow)[7] = this.cbeAPPLYSCOPE.Text;
                            (htParams["dr"] as DataRow)[8] = this.txtWRITERATE.Text;
                            (htParams["dr"] as DataRow)[9] = "否";
                            (htParams["dr"] as DataRow)[10] = uh.ISMEDICINE == "1" ? "是" : "否";
                            (htParams["dr"] as DataRow)[11] = uh.SINGLEUSEABLE == "1" ? "是" : "否";
                            (htParams["dr"] as DataRow)[12] = uh.ChinaMedi == "1" ? "是" : "否";
                            // Columns 8 and 9 of the caller's row now carry the typed rate and 否,
                            // which is how ShowMessages recognizes a flat-rate item.
                            this.ClearTextBox();
                            btnAdd.Enabled = true;
                            btnSave.Enabled = false;
                            MessageBox.Show("修改成功!", "信息提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        catch (System.Exception myException)
                        {
                            MessageBox.Show(myException.Message, "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }


        #region 修改医疗服务项目基本信息
        /// <summary>
        /// 修改按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUpdate_Click(object sender, EventArgs e)
        {

            // Runs the same update as Save in edit mode, without btnSave_Click's State dispatch.
            UpdateP_ITEMS();

        }
        #endregion
        /// <summary>
        /// gvITEMSLEVEL和gvITEMSORTNAME的双击等同于按下enter的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gvITEMSLEVEL_DoubleClick(object sender, EventArgs e)
        {
            // MousePosition is in screen coordinates, and PointToClient turns it into grid
            // coordinates for CalcHitInfo. Only a double-click on a data row closes the popup and
            // so commits that row through QueryResultValue; headers and empty space do nothing.
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hi = this.gvITEMSLEVEL.CalcHitInfo(gcITEMSLEVEL.PointToClient(MousePosition));
            if (hi.InRow == true)//如果是双击的行时
            {
                if (this.pccITEMSLEVEL.OwnerEdit != null)
                {
                    this.pccITEMSLEVEL.OwnerEdit.ClosePopup();
                }
            }
        }

        private void gvITEMSORTNAME_DoubleClick(object sender, EventArgs e)
        {
            // Same for the category list.
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hi = this.gvITEMSORTNAME.CalcHitInfo(gcITEMSORTNAME.PointToClient(MousePosition));
            if (hi.InRow == true)
            {
                if (this.pccITEMSORTNAME.OwnerEdit != null)
                {
                    this.pccITEMSORTNAME.OwnerEdit.ClosePopup();
                }
            }
        }

        private void barLargeButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Closes the form only after OK; Cancel keeps it open with nothing changed.
            if (MessageBox.Show("是否真的要退出?", "信息提示!", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
            {
                this.Close();
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Marks insert mode for btnSave_Click when no State was passed.
            add = 1;
            this.OpenAllText();
            this.btnSave.Enabled = true;
            // Fields are enabled before clearing. ClearTextBox also unticks the tiered box if it
            // was ticked, which puts state back to 0 and locks the grid until the box is ticked
            // again.
            this.ClearTextBox();
        }

       
    }
}
