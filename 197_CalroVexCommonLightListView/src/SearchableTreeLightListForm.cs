using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.Common.LightListView
{
    /// <summary>
    /// This class is a tree structured, printable lightlist with searching capablities
    /// </summary>
    public partial class SearchableTreeLightListForm : UserControl
    {
        /// <summary>
        /// Holds the designer's placeholder text, so the search handlers can tell the placeholder
        /// apart from real input.
        /// </summary>
        private readonly string searchTextString;

        #region CTOR 
        public SearchableTreeLightListForm()
        {
            InitializeComponent();
            
            // Set this text string so we can clear and gray, as needed
            searchTextString = textBoxSearch.Text;

            printableLightListView1.StretchLast = true;
            printableLightListView1.UseTreeExpanders = true;
            printableLightListView1.ColumnsSortable = false;
            printableLightListView1.SmallImageList = imageListTreeViewIcons;
            // These settings override the values from the designer, so they have to come after
            // InitializeComponent.
            printableLightListView1.DisableMouseSelection = true;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Readonly method, returns true if there are rows to be found in this light list.  False, otherwise
        /// </summary>
        public bool HasRows
        {
            get 
            {
                // Counts every row, including hidden ones, assuming RowCount is not limited to
                // visible rows.
                return (printableLightListView1.RowCount > 0);
            }
        }

        /// <summary>
        /// readonly property to provide access to the underlying PrintableLightListView
        /// </summary>
        public PrintableLightListView LightList
        {
            get
            {
                return printableLightListView1;
            }
        }

        /// <summary>
        /// AddColumn: Adds a column item, using this class's strucure to hold the 
        /// lightlistview column data.  This means the column items will be backed by data 
        /// from their corresponding IObjectList
        /// </summary>
        /// <param name="title">Name of the column header</param>
        /// <param name="width">width of the column</param>
        /// <param name="visible">flag to set visibilty of the column</param>
        /// <param name="dataColumnNumber">Column number in the lightlist</param>
        /// <param name="compare">Comparison to use to sort the current column</param>
        /// <param name="stringFormatter">stringFormatter for display output</param>
        /// <param name="alignment">alignment of the cell contents</param>
        /// <returns>Header new LightListViewHeader item</returns>
        public LightListViewHeader AddColumn(string title, int width, bool visible, int dataColumnNumber, IComparer compare, IStringFormatter stringFormatter, StringAlignment alignment = StringAlignment.Near)
        {
            // The list's own alignment arguments are fixed at Near, and the requested alignment is
            // then applied only to ColumnAlignment.
            LightListViewHeader col = printableLightListView1.AddColumn(title, width, visible, dataColumnNumber, compare, stringFormatter, StringAlignment.Near, StringAlignment.Near);
            col.ColumnAlignment = alignment;
            return col;
        }
        #endregion

        #region Public Methods
               /// <summary>
        /// This method adds a row to the lightlist, but if the object passed is a lightlistobjectarrayitem,
        /// we'll automatically set it's image index to our headerIcon, 0.
        /// </summary>
        /// <param name="o">the row object to add</param>
        /// <param name="header">true if the row is a header row</param>
        public void AddRowItem(object o, bool header)
        {
            if (header)
            {
                // Only LightListObjectArrayItem rows get the header icon; header rows of any other
                // type are added unchanged.
                LightListObjectArrayItem litem = o as LightListObjectArrayItem;
                if (litem != null)
                    litem.ImageIndex = 0;
            }

            printableLightListView1.AddRowItem(o);
        }

        public void PrintPreview()
        {
            printableLightListView1.PrintPreview();
        }

        public void Print(bool value)
        {  
            printableLightListView1.Print(value);
        }

        public void PrintPageSetup()
        {
            printableLightListView1.PrintPageSetup();
        }

        /// <summary>
        /// Useful function for conducting searches and omitting non-hits.
        /// </summary>
        public void MakeOnlyIconRowsVisible()
        {
            // Step 1: Let's see if we even have an ImageIndex yet, if we don't, let's abort here.
            bool hasIconImageIndex = false;
            // A first pass over the rows: if no row carries an icon, the visibility pass is
            // skipped so the list is not left with every row hidden.
            foreach (var data in printableLightListView1.LightData)
            {
                IObjectList objectlist = data as IObjectList;
                if (objectlist != null)
                {
                    // An ImageIndex of -1 means no icon; any other value counts as having an icon.
                    if (objectlist.ImageIndex != -1)
                        hasIconImageIndex = true;
                }
            }

            // If any rows have ImageIndex set, let's adjust the visibilty
            // It's important to stop doing what we do here if ImageIndex rows aren't present in the list,
            // Otherwise we've just taken this object-based structure and recreated the same exact treeview
            // as was there before
            if (hasIconImageIndex)
            {
                // Rows that are not IObjectList are skipped, and their visibility is left
                // unchanged.
                foreach (var data in printableLightListView1.LightData)
                {
                    IObjectList objectlist = data as IObjectList;
                    if (objectlist != null)
                    {
                        if (objectlist.ImageIndex == -1)
                            objectlist.Visible = false;
                        else
                            objectlist.Visible = true;
                    }
                }

                // Alt row color no longer makes sense
                printableLightListView1.AlternateDataColor = false;

                // Alternate row colouring is switched off during the refresh so the bands are not
                // drawn over the gaps where rows are hidden.
                printableLightListView1.AdjustAndUpdate();  // Refresh and update

                // If the bool were to change in code / programmatically, re-enable it. (say from true to false)
                printableLightListView1.AlternateDataColor = true;
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Let's create a way to search the treeview
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">not used</param>
        private void OnSearchTextChanged(object sender, EventArgs e)
        {
            // This code looks to adjust row visibility based on the hiding or displaying  
            // of certain rows within the internal ArrayList<IObjectList>
            printableLightListView1.SearchTreeForTextMatch(textBoxSearch.Text != searchTextString ? textBoxSearch.Text : "");
        }

        /// <summary>
        /// Adjust "blur" state and text based on focus of the searchbox control
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">not used</param>
        private void OnLeaveSearchBox(object sender, EventArgs e)
        {
            // When the box is left empty or with only whitespace, the placeholder is put back, and
            // the search handler then treats it as an empty search.
            if (string.IsNullOrWhiteSpace(textBoxSearch.Text))
            {
                textBoxSearch.Text = searchTextString;
                textBoxSearch.ForeColor = SystemColors.ScrollBar;
            }
        }

        /// <summary>
        /// Adjust "blur" state and text based on focus of the searchbox control
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">not used</param>
        private void OnEnterTextBox(object sender, EventArgs e)
        {
            // The colour is set before the text is cleared; clearing the text raises TextChanged,
            // which runs an empty search.
            if (textBoxSearch.Text == searchTextString)
            {
                textBoxSearch.ForeColor = SystemColors.WindowText;
                textBoxSearch.Text = "";
            }
        }

        #endregion
    }
}
