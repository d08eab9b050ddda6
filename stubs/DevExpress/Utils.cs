// Stand-in for DevExpress.Utils (a licensed library that no registry serves): the appearance and
// tool-tip types that the program's designer code sets, as plain WinForms-backed classes.
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }
    public enum Locations { Default, Left, Top, Right, Bottom }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, Wrap, NoWrap }

    public class TextOptions
    {
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseTextOptions { get; set; }
    }

    public class AppearanceObject
    {
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
    }

    public abstract class BaseToolTipItem
    {
        public string Text { get; set; }
    }

    public class ToolTipItem : BaseToolTipItem
    {
        public int LeftIndent { get; set; }
    }

    public class ToolTipTitleItem : ToolTipItem
    {
    }

    public class ToolTipItemCollection
    {
        internal readonly List<BaseToolTipItem> items = new List<BaseToolTipItem>();

        public int Add(BaseToolTipItem item)
        {
            items.Add(item);
            return items.Count - 1;
        }
    }

    /// <summary>A tool tip of title and text lines, shown by a WinForms ToolTip.</summary>
    public class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();

        internal void Attach(Control control)
        {
            var lines = new List<string>();
            foreach (var item in Items.items) lines.Add(item.Text);
            new ToolTip().SetToolTip(control, string.Join("\n", lines));
        }
    }
}
