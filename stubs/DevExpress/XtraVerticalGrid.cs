// Stand-in for DevExpress.XtraVerticalGrid (a licensed library that no registry serves): the
// property grid is the WinForms PropertyGrid; the description control shows the description of the
// property selected in it.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraVerticalGrid
{
    public class PropertyGridControl : PropertyGrid, ISupportInitialize
    {
        public PropertyGridControl()
        {
            HelpVisible = false;
        }

        public bool AutoGenerateRows { get; set; }

        /// <summary>Builds the rows of the selected object anew.</summary>
        public void RetrieveFields()
        {
            Refresh();
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class PropertyDescriptionControl : Label
    {
        private PropertyGridControl propertyGrid;

        public IStyleController StyleController { get; set; }

        public PropertyGridControl PropertyGrid
        {
            get { return propertyGrid; }
            set
            {
                propertyGrid = value;
                propertyGrid.SelectedGridItemChanged += (s, e) => Text = e.NewSelection?.PropertyDescriptor?.Description;
            }
        }
    }
}
