// Stand-in for DevExpress.XtraBars: the bar manager shows the items linked to its bars as a toolbar at
// the top of its form; a click on one raises its ItemClick. Only the members MainForm uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarLinkUserDefines { None, PaintStyle }

    public class ItemClickEventArgs : EventArgs
    {
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarItem
    {
        public string Caption { get; set; }
        public Image Glyph { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }

        public event ItemClickEventHandler ItemClick;

        internal void OnItemClick()
        {
            if (ItemClick != null)
                ItemClick(this, new ItemClickEventArgs());
        }
    }

    public class BarLargeButtonItem : BarItem
    {
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle)
        {
            Item = item;
        }

        internal BarItem Item { get; }
    }

    public class BarOptions
    {
        public bool MultiLine, UseWholeRow;
    }

    public class Bar
    {
        public string BarName { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public BarOptions OptionsBar { get; } = new BarOptions();
        public string Text { get; set; }
    }

    /// <summary>Empty until the bar manager puts its toolbar into the top one.</summary>
    public class BarDockControl : Panel
    {
        public BarDockControl()
        {
            Size = Size.Empty;
        }
    }

    public class BarManager : Component, ISupportInitialize
    {
        public BarManager(IContainer container)
        {
            container.Add(this);
        }

        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public Control Form { get; set; }
        public Bar MainMenu { get; set; }
        public int MaxItemId { get; set; }

        public void BeginInit() { }

        /// <summary>
        /// Puts a toolbar with a button for each linked item into the first dock control, docked at the
        /// top of the form.
        /// </summary>
        public void EndInit()
        {
            ToolStrip strip = new ToolStrip();
            foreach (Bar bar in Bars)
            {
                foreach (LinkPersistInfo link in bar.LinksPersistInfo)
                {
                    BarItem item = link.Item;
                    ToolStripButton button = new ToolStripButton(item.Caption, item.Glyph, delegate { item.OnItemClick(); }, item.Name);
                    button.TextImageRelation = TextImageRelation.ImageAboveText;
                    strip.Items.Add(button);
                }
            }
            DockControls[0].Dock = DockStyle.Top;
            DockControls[0].Height = strip.PreferredSize.Height;
            DockControls[0].Controls.Add(strip);
        }
    }
}
