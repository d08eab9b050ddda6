// Stand-in for DevExpress.XtraEditors (a licensed library that no registry serves): the editors
// the program uses, each a WinForms control of the same kind.
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>Marks a component that styles editors; the stand-in draws in the system style.</summary>
    public interface IStyleController
    {
    }

    public class XtraForm : Form
    {
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(IWin32Window owner, string text)
        {
            return MessageBox.Show(owner, text);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(owner, text, caption, buttons);
        }
    }

    public class SimpleButton : Button
    {
        public IStyleController StyleController { get; set; }

        public SuperToolTip SuperTip
        {
            set { value.Attach(this); }
        }
    }

    /// <summary>
    /// A Label that sizes itself to its text. With AllowHtmlString the tags &lt;b&gt; and
    /// &lt;/br&gt; are not drawn: a break becomes a new line, other tags are dropped.
    /// </summary>
    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
        }

        public bool AllowHtmlString { get; set; }
        public IStyleController StyleController { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public override string Text
        {
            get { return base.Text; }
            set
            {
                if (AllowHtmlString && value != null)
                    value = Regex.Replace(value.Replace("</br>", Environment.NewLine), "<[^>]*>", string.Empty);
                base.Text = value;
            }
        }
    }

    /// <summary>A drop-down list whose Properties.Items are the ComboBox items.</summary>
    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties = new RepositoryItemComboBox(this);
        }

        public RepositoryItemComboBox Properties { get; }
        public IStyleController StyleController { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; }
    }

    public class EditorButtonCollection : System.Collections.ObjectModel.Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (var b in buttons) Add(b);
        }
    }

    public class ComboBoxItemCollection
    {
        private readonly ComboBox owner;

        internal ComboBoxItemCollection(ComboBox owner)
        {
            this.owner = owner;
        }

        public int Count => owner.Items.Count;

        public int Add(object item)
        {
            return owner.Items.Add(item);
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemButtonEdit
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit, ISupportInitialize
    {
        private readonly ComboBox owner;

        internal RepositoryItemComboBox(ComboBox owner)
        {
            this.owner = owner;
            Items = new ComboBoxItemCollection(owner);
        }

        public ComboBoxItemCollection Items { get; }

        public int DropDownItemHeight
        {
            get { return owner.ItemHeight; }
            set { owner.ItemHeight = value; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
