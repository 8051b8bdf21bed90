// Stand-in for DevExpress.XtraGrid: a grid control showing a DataTable in a DataGridView, whose view's
// current row is the position of the form's BindingContext for that table, so that controls bound to
// the same table follow it. Only the members MainForm uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    public class GridControl : Control, ISupportInitialize
    {
        internal readonly DataGridView Grid = new GridTable();
        object dataSource;

        public GridControl()
        {
            Grid.Dock = DockStyle.Fill;
            Controls.Add(Grid);
        }

        public Control EmbeddedNavigator { get; } = new Control();

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        public GridView MainView { get; set; }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                Grid.ReadOnly = !MainView.OptionsBehavior.Editable;
                Grid.AllowUserToAddRows = MainView.OptionsView.NewItemRowPosition == NewItemRowPosition.Bottom;
                Grid.SelectionMode = Grid.ReadOnly ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
                Grid.DataSource = value;
            }
        }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Enter raises KeyDown before the grid moves on, as in an edited cell.</summary>
        class GridTable : DataGridView
        {
            protected override bool ProcessDialogKey(Keys keyData)
            {
                if (keyData == Keys.Enter)
                {
                    EndEdit();
                    KeyEventArgs e = new KeyEventArgs(keyData);
                    OnKeyDown(e);
                    if (e.Handled)
                        return true;
                }
                return base.ProcessDialogKey(keyData);
            }
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>A view's columns by field name: the DataGridView columns that show them.</summary>
    public class GridColumnCollection
    {
        readonly DataGridView grid;

        internal GridColumnCollection(DataGridView grid)
        {
            this.grid = grid;
        }

        public DataGridViewColumn this[string fieldName] { get { return grid.Columns[fieldName]; } }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum GridAnimationType { Default, NeverAnimate, AnimateAllContent }
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }

    public class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GroupDrawMode { Default, Standard, Office2003 }
    public enum NewItemRowPosition { None, Top, Bottom }

    public class GridOptionsBehavior
    {
        public bool Editable = true;
    }

    public class GridOptionsNavigation
    {
        public bool AutoFocusNewRow, EnterMoveNextColumn;
    }

    public class GridOptionsPrint
    {
        public bool EnableAppearanceEvenRow, EnableAppearanceOddRow;
    }

    public class GridOptionsView
    {
        public bool AutoCalcPreviewLineCount, EnableAppearanceEvenRow, EnableAppearanceOddRow, RowAutoHeight;
        public bool ShowGroupPanel = true, ShowIndicator = true, ShowVertLines = true;
        public GridAnimationType AnimationType;
        public GroupDrawMode GroupDrawMode;
        public NewItemRowPosition NewItemRowPosition;
        public ShowFilterPanelMode ShowFilterPanelMode;
    }

    public class GridViewAppearances
    {
        public AppearanceObject HeaderPanel = new AppearanceObject(), VertLine = new AppearanceObject();
    }

    /// <summary>
    /// The rows of the grid's DataTable, as the form's BindingContext holds them: the focused row is
    /// that binding's position and the filter is that view's RowFilter.
    /// </summary>
    public class GridView : BaseView
    {
        GridControl gridControl;

        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();

        public event EventHandler DoubleClick;
        public event KeyEventHandler KeyDown;

        public GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                gridControl = value;
                gridControl.Grid.DoubleClick += delegate(object sender, EventArgs e) { if (DoubleClick != null) DoubleClick(this, e); };
                gridControl.Grid.KeyDown += delegate(object sender, KeyEventArgs e) { if (KeyDown != null) KeyDown(this, e); };
            }
        }

        CurrencyManager Rows
        {
            get { return (CurrencyManager)gridControl.BindingContext[gridControl.DataSource]; }
        }

        public string ActiveFilterString
        {
            get { return ((DataView)Rows.List).RowFilter; }
            set
            {
                // The position is not moved back into a list that the filter shrinks, so start from the top.
                if (Rows.Count > 0)
                    Rows.Position = 0;
                ((DataView)Rows.List).RowFilter = value;
            }
        }

        public int RowCount { get { return Rows.Count; } }

        public int FocusedRowHandle
        {
            get { return Rows.Position; }
            set { Rows.Position = Math.Max(0, Math.Min(value, Rows.Count - 1)); }
        }

        public GridColumnCollection Columns { get { return new GridColumnCollection(gridControl.Grid); } }

        public DataGridViewColumn FocusedColumn
        {
            get { return gridControl.Grid.CurrentCell == null ? null : gridControl.Grid.CurrentCell.OwningColumn; }
        }

        public DataRow GetDataRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < Rows.Count ? ((DataRowView)Rows.List[rowHandle]).Row : null;
        }

        public GridHitInfo CalcHitInfo(Point pt)
        {
            return new GridHitInfo(gridControl.Grid.HitTest(pt.X, pt.Y).RowIndex >= 0);
        }

        public void BeginUpdate()
        {
            gridControl.Grid.SuspendLayout();
        }

        public void EndUpdate()
        {
            gridControl.Grid.ResumeLayout();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        public GridHitInfo(bool inRow)
        {
            InRow = inRow;
        }

        public bool InRow { get; }
    }
}
