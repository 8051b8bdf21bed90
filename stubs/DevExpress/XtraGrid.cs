// Stand-in for DevExpress.XtraGrid: a grid control showing a DataTable in a DataGridView, whose view's
// current row is the position of the form's BindingContext for that table, so that controls bound to
// the same table follow it. Only the members MainForm uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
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
        internal readonly GridTable Grid;
        object dataSource;

        public GridControl()
        {
            Grid = new GridTable(this);
            Grid.Dock = DockStyle.Fill;
            Controls.Add(Grid);
        }

        /// <summary>
        /// A plain control never added to the grid, so nothing a caller sets on it shows, unlike
        /// DevExpress's navigator bar.
        /// </summary>
        public Control EmbeddedNavigator { get; } = new Control();

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        public GridView MainView { get; set; }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                // MainView must be set before DataSource, and its Editable and NewItemRowPosition
                // are read only here. Changing them later has no effect in this stub, unlike
                // DevExpress, which applies option changes at once.
                Grid.ReadOnly = !MainView.OptionsBehavior.Editable;
                Grid.SelectionMode = Grid.ReadOnly ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
                Grid.Bind((CurrencyManager)BindingContext[value], !Grid.ReadOnly && MainView.OptionsView.NewItemRowPosition == NewItemRowPosition.Bottom);
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>
    /// The rows of a CurrencyManager, filled in here (Mono's own binding of a new row adds blank rows
    /// to the table), and below them the new-item row where the view has one: a row typed into it
    /// becomes a row of the table when Enter leaves its last column and when the grid loses the focus.
    /// Enter ends the cell's edit and raises the view's KeyDown once; with EnterMoveNextColumn it then
    /// moves to the next column, or from the last one to the first column of the next row.
    /// </summary>
    class GridTable : DataGridView
    {
        readonly GridControl owner;
        CurrencyManager rows;
        bool newItemRow, filling;

        public GridTable(GridControl owner)
        {
            this.owner = owner;
            AllowUserToAddRows = false;
        }

        public CurrencyManager Manager { get { return rows; } }

        public bool OnNewItemRow
        {
            get { return newItemRow && CurrentCell != null && CurrentCell.RowIndex == rows.Count; }
        }

        bool EnterMovesNextColumn
        {
            get { return owner.MainView.OptionsNavigation.EnterMoveNextColumn && CurrentCell != null; }
        }

        public void Bind(CurrencyManager manager, bool withNewItemRow)
        {
            if (rows != null)
            {
                ((IBindingList)rows.List).ListChanged -= ListChanged;
                rows.PositionChanged -= PositionChanged;
            }
            rows = manager;
            newItemRow = withNewItemRow;
            ((IBindingList)rows.List).ListChanged += ListChanged;
            rows.PositionChanged += PositionChanged;
            filling = true;
            Columns.Clear();
            foreach (PropertyDescriptor column in rows.GetItemProperties())
                Columns.Add(new DataGridViewTextBoxColumn { Name = column.Name, HeaderText = column.Name, ValueType = column.PropertyType });
            filling = false;
            Fill();
        }

        void ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType != ListChangedType.ItemChanged)
                Fill();
        }

        void Fill()
        {
            int column = CurrentCell == null ? 0 : CurrentCell.ColumnIndex;
            filling = true;
            Rows.Clear();
            foreach (DataRowView row in rows.List)
                Rows.Add(row.Row.ItemArray);
            if (newItemRow)
                Rows.Add();
            filling = false;
            CurrentCell = rows.Position < 0 ? null : this[column, rows.Position];
        }

        void PositionChanged(object sender, EventArgs e)
        {
            if (!filling && rows.Position >= 0 && rows.Position < RowCount)
                CurrentCell = this[CurrentCell == null ? 0 : CurrentCell.ColumnIndex, rows.Position];
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (!filling && CurrentCell != null && CurrentCell.RowIndex < rows.Count)
                rows.Position = CurrentCell.RowIndex;
        }

        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            base.OnCellValueChanged(e);
            if (!filling && e.RowIndex >= 0 && e.RowIndex < rows.Count)
                ((DataRowView)rows.List[e.RowIndex]).Row[e.ColumnIndex] = this[e.ColumnIndex, e.RowIndex].Value ?? DBNull.Value;
        }

        void EndNewItemRow()
        {
            if (!newItemRow || RowCount <= rows.Count)
                return;
            object[] values = Rows[rows.Count].Cells.Cast<DataGridViewCell>().Select(cell => cell.Value ?? DBNull.Value).ToArray();
            if (values.All(value => Convert.ToString(value) == ""))
                return;
            ((DataView)rows.List).Table.Rows.Add(values);
            rows.Position = rows.Count - 1;
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData != Keys.Enter)
                return base.ProcessDialogKey(keyData);
            OnKeyDown(new KeyEventArgs(keyData));
            return true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyData != Keys.Enter || !EnterMovesNextColumn)
            {
                base.OnKeyDown(e);
                return;
            }
            EndEdit();
            int column = CurrentCell.ColumnIndex + 1, row = CurrentCell.RowIndex;
            if (column == ColumnCount)
            {
                column = 0;
                row++;
                if (OnNewItemRow)
                    EndNewItemRow();
            }
            base.OnKeyDown(e);
            if (row < RowCount)
                CurrentCell = this[column, row];
        }

        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            return e.KeyData == Keys.Enter && EnterMovesNextColumn || base.ProcessDataGridViewKey(e);
        }

        /// <summary>Mono's DoEvents hands an edited cell's Enter here, not to ProcessDialogKey.</summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            if (m.Msg == 0x100 && (Keys)m.WParam.ToInt32() == Keys.Enter)
                return ProcessDialogKey(Keys.Enter);
            return base.ProcessKeyPreview(ref m);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            EndNewItemRow();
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

    /// <summary>
    /// Only NewItemRowPosition is read in this stub; the other view options, the print options and
    /// the appearances change nothing on screen, unlike DevExpress.
    /// </summary>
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
            get { return gridControl.Grid.Manager; }
        }

        /// <summary>
        /// Takes DataView.RowFilter syntax here, not the DevExpress criteria language, so a filter
        /// written for DevExpress may fail or match other rows.
        /// </summary>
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
            get { return gridControl.Grid.OnNewItemRow ? int.MinValue + 1 : Rows.Position; }
            // Clamped into the list here, unlike DevExpress, which keeps negative handles such as
            // the new-item row's: setting -5 focuses row 0, and setting 9 on three rows focuses
            // row 2.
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
            // Only layout is suspended: list changes still rebuild every row at once, unlike
            // DevExpress, which defers redrawing until EndUpdate.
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
