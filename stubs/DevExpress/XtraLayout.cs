// Stand-in for DevExpress.XtraLayout (a licensed library that no registry serves). The layout tree
// that the designer code builds is turned into plain WinForms containers when the LayoutControl's
// initialisation ends: a group with a caption becomes a GroupBox, a tabbed group a TabControl with
// one page per group, and each item's control is placed by the item's Location and Size.
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
}

namespace DevExpress.XtraLayout
{
    public class BaseLayoutItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public string CustomizationFormText { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Locations TextLocation { get; set; }
        public Size TextSize { get; set; }
        public bool TextVisible { get; set; } = true;
        public LayoutVisibility Visibility { get; set; }
        public bool AllowHotTrack { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutItemCollection : Collection<BaseLayoutItem>
    {
        public void AddRange(BaseLayoutItem[] items)
        {
            foreach (var item in items) Add(item);
        }
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutItemCollection Items { get; } = new LayoutItemCollection();
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; } = true;
    }

    public class TabbedControlGroup : BaseLayoutItem
    {
        public LayoutItemCollection TabPages { get; } = new LayoutItemCollection();
        public LayoutControlGroup SelectedTabPage { get; set; }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }
        public ContentAlignment ControlAlignment { get; set; }
    }

    public class EmptySpaceItem : BaseLayoutItem
    {
    }

    public class SplitterItem : BaseLayoutItem
    {
    }

    public class LayoutControl : Control, IStyleController, ISupportInitialize
    {
        // Distance of a group's items from its edge; the top one leaves room for the caption.
        private static readonly Point RootIndent = new Point(10, 10);
        private static readonly Point GroupIndent = new Point(12, 30);
        private static readonly Point PageIndent = new Point(4, 4);
        private const int ItemPadding = 2;

        public LayoutControlGroup Root { get; set; }

        public void BeginInit() { }

        public void EndInit()
        {
            if (Root == null) return;
            foreach (var item in Root.Items) Place(item, this, RootIndent);
            // Controls that the form places beside the layout (labels) stay visible above it; a
            // wrapping label takes the free room up to the next layout control to its right.
            SendToBack();
            foreach (var label in Parent.Controls.OfType<LabelControl>().Where(l => l.Appearance.TextOptions.WordWrap == WordWrap.Wrap))
            {
                int right = Controls.Cast<Control>().Where(c => c.Left > label.Left && c.Bottom > label.Top).Select(c => c.Left).DefaultIfEmpty(Width).Min();
                label.AutoSize = false;
                label.Size = new Size(right - label.Left - ItemPadding, Height - label.Top - ItemPadding);
            }
        }

        private void Place(BaseLayoutItem item, Control host, Point origin)
        {
            var bounds = new Rectangle(origin.X + item.Location.X, origin.Y + item.Location.Y, item.Size.Width, item.Size.Height);
            if (item is LayoutControlItem controlItem)
            {
                if (controlItem.Control == null) return;
                // A hidden item keeps its control out of the window whatever the control's Visible says.
                if (item.Visibility == LayoutVisibility.Never)
                {
                    controlItem.Control.Parent?.Controls.Remove(controlItem.Control);
                    return;
                }
                bounds.Inflate(-ItemPadding, -ItemPadding);
                var control = controlItem.Control;
                if (item.TextVisible && !string.IsNullOrEmpty(item.Text))
                {
                    // The text goes above the control where the item has room for both, else beside it.
                    var text = new Label { Text = item.Text, AutoEllipsis = true };
                    host.Controls.Add(text);
                    if (bounds.Height >= item.TextSize.Height + ItemPadding + control.Height)
                    {
                        text.Bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, item.TextSize.Height + ItemPadding);
                        bounds.Y += text.Height;
                        bounds.Height -= text.Height;
                    }
                    else
                    {
                        text.Bounds = new Rectangle(bounds.X, bounds.Y + 3, item.TextSize.Width, bounds.Height - 3);
                        bounds.X += item.TextSize.Width + ItemPadding;
                        bounds.Width -= item.TextSize.Width + ItemPadding;
                    }
                }
                host.Controls.Add(control);
                control.Bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, System.Math.Min(control.Height, bounds.Height));
            }
            else if (item is LayoutControlGroup group)
            {
                var box = new GroupBox { Text = group.Text, Bounds = bounds };
                host.Controls.Add(box);
                foreach (var child in group.Items) Place(child, box, GroupIndent);
            }
            else if (item is TabbedControlGroup tabbed)
            {
                var tabs = new TabControl { Bounds = bounds };
                host.Controls.Add(tabs);
                foreach (LayoutControlGroup pageGroup in tabbed.TabPages)
                {
                    var page = new TabPage(pageGroup.Text);
                    tabs.TabPages.Add(page);
                    foreach (var child in pageGroup.Items) Place(child, page, PageIndent);
                    if (pageGroup == tabbed.SelectedTabPage) tabs.SelectedTab = page;
                }
            }
        }
    }
}
