// Stand-in for DevExpress.XtraEditors: the form, panels, labels, buttons and edits that MainForm uses,
// built on Windows Forms controls, with only the members MainForm calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        public XtraForm()
        {
            KeyPreview = true;
        }

        /// <summary>
        /// Mono's SendKeys hands a Tab to the focused control past the step that moves the focus,
        /// so a Tab that gets this far moves it to the next control.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Tab && !e.Handled)
            {
                SelectNextControl(ActiveControl, !e.Shift, true, true, true);
                e.Handled = true;
            }
        }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LabelControl : Label
    {
    }

    public class SimpleButton : Button
    {
    }

    /// <summary>A text box whose EditValue mirrors Text and can be bound.</summary>
    public class TextEdit : TextBox
    {
        readonly RepositoryItemTextEdit properties;

        public TextEdit()
        {
            properties = new RepositoryItemTextEdit(this);
        }

        public RepositoryItemTextEdit Properties { get { return properties; } }

        public event ChangingEventHandler EditValueChanging;

        /// <summary>
        /// Unlike DevExpress, where EditValue keeps the object it is given, this stub stores it as
        /// text: null reads back as "" and a number as its string.
        /// </summary>
        public object EditValue
        {
            get { return Text; }
            set { Text = Convert.ToString(value); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // This stub raises it after Text has already changed, with no old value and no way to
            // cancel, unlike DevExpress, which raises it before the change and lets a handler
            // cancel it.
            if (EditValueChanging != null)
                EditValueChanging(this, new ChangingEventArgs(Text));
            base.OnTextChanged(e);
        }
    }

    public class CheckEdit : CheckBox
    {
        readonly RepositoryItemCheckEdit properties;

        public CheckEdit()
        {
            properties = new RepositoryItemCheckEdit(this);
        }

        public RepositoryItemCheckEdit Properties { get { return properties; } }
    }

    public class ComboBoxEdit : ComboBox
    {
        readonly RepositoryItemComboBox properties;

        public ComboBoxEdit()
        {
            properties = new RepositoryItemComboBox(this);
        }

        public RepositoryItemComboBox Properties { get { return properties; } }
    }

    /// <summary>
    /// A text box with a drop-down button. The button or F4 shows Properties.PopupControl under it;
    /// ClosePopup hides it and shows the value that QueryResultValue gives.
    /// </summary>
    public class PopupContainerEdit : TextEdit
    {
        readonly RepositoryItemPopupContainerEdit properties = new RepositoryItemPopupContainerEdit();

        public PopupContainerEdit()
        {
            Button button = new Button();
            button.Text = "▼";
            button.Dock = DockStyle.Right;
            button.Width = 18;
            button.TabStop = false;
            button.Click += delegate { ShowPopup(); };
            Controls.Add(button);
        }

        public new RepositoryItemPopupContainerEdit Properties { get { return properties; } }

        public event QueryResultValueEventHandler QueryResultValue;

        public void ShowPopup()
        {
            PopupContainerControl popup = properties.PopupControl;
            if (popup == null || popup.Parent == null)
                return;
            popup.OwnerEdit = this;
            popup.Location = popup.Parent.PointToClient(Parent.PointToScreen(new Point(Left, Bottom)));
            popup.BringToFront();
            popup.Visible = true;
            popup.SelectNextControl(null, true, true, true, false);
        }

        public void ClosePopup()
        {
            PopupContainerControl popup = properties.PopupControl;
            popup.Visible = false;
            popup.OwnerEdit = null;
            QueryResultValueEventArgs e = new QueryResultValueEventArgs(EditValue);
            if (QueryResultValue != null)
                QueryResultValue(this, e);
            EditValue = e.Value;
            Focus();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F4)
                ShowPopup();
        }
    }

    /// <summary>
    /// The panel that a PopupContainerEdit shows; hidden until shown so. Escape in it, or the focus
    /// leaving it, hides it without a pick, the edit keeping its value.
    /// </summary>
    public class PopupContainerControl : PanelControl
    {
        public PopupContainerControl()
        {
            Visible = false;
            BorderStyle = BorderStyle.FixedSingle;
        }

        public PopupContainerEdit OwnerEdit { get; set; }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData != Keys.Escape || OwnerEdit == null)
                return base.ProcessDialogKey(keyData);
            PopupContainerEdit edit = OwnerEdit;
            Cancel();
            edit.Focus();
            return true;
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            Cancel();
        }

        void Cancel()
        {
            Visible = false;
            OwnerEdit = null;
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        readonly TextBox owner;

        public RepositoryItemTextEdit(TextBox owner)
        {
            this.owner = owner;
        }

        public int MaxLength
        {
            get { return owner.MaxLength; }
            set { owner.MaxLength = value; }
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        readonly CheckBox owner;

        public RepositoryItemCheckEdit(CheckBox owner)
        {
            this.owner = owner;
        }

        public string Caption
        {
            get { return owner.Text; }
            set { owner.Text = value; }
        }
    }

    public class RepositoryItemComboBox : RepositoryItem
    {
        readonly ComboBox owner;

        public RepositoryItemComboBox(ComboBox owner)
        {
            this.owner = owner;
        }

        public List<EditorButton> Buttons { get; } = new List<EditorButton>();

        public ComboBox.ObjectCollection Items { get { return owner.Items; } }
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItem
    {
        /// <summary>
        /// Never read in this stub: the one drop-down button always comes from the constructor,
        /// whatever is added here.
        /// </summary>
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();

        public PopupContainerControl PopupControl { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo }

    public class EditorButton
    {
        /// <summary>
        /// The kind is ignored, and ComboBoxEdit shows the plain ComboBox's own drop-down whatever
        /// Buttons holds.
        /// </summary>
        public EditorButton(ButtonPredefines kind)
        {
        }
    }

    public class ChangingEventArgs : EventArgs
    {
        public ChangingEventArgs(object newValue)
        {
            NewValue = newValue;
        }

        public object NewValue { get; }
    }

    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class QueryResultValueEventArgs : EventArgs
    {
        public QueryResultValueEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
    }

    public delegate void QueryResultValueEventHandler(object sender, QueryResultValueEventArgs e);
}
