using System;
using System.Collections;
using System.Windows.Forms;


namespace CalroVex.ThermalDMCComponents
{

    /// <summary>
    /// This class is an implementation of the 'IComparer' interface. Sort
    /// items by DateTime data type.
    /// Reference: http://support.microsoft.com/kb/319401
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        /// <summary>
        /// Specifies the column to be sorted
        /// </summary>
        private int ColumnToSort;
        /// <summary>
        /// Specifies the order in which to sort (i.e. 'Ascending').
        /// </summary>
        private SortOrder OrderOfSort;
        /// <summary>
        /// Case insentive comparer object.
        /// </summary>
        private CaseInsensitiveComparer ObjectCompare;

        /// <summary>
        /// Class constructor.  Initializes various elements
        /// </summary>
        public ListViewColumnSorter()
        {
            // Initialize the column to '0'.
            ColumnToSort = 0;

            // Initialize the sort order to 'ascending'.
            OrderOfSort = SortOrder.Ascending;

            // Initialize the CaseInsensitiveComparer object.
            ObjectCompare = new CaseInsensitiveComparer();
        }

        /// <summary>
        /// Compare two inputs.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(object x, object y)
        {
            int compareResult = 0;

            // Cast the objects to be compared to ListViewItem objects.
            ListViewItem listviewX, listviewY;
            // Both arguments must be ListViewItems; any other object makes the cast throw.
            listviewX = (ListViewItem)x;
            listviewY = (ListViewItem)y;

            // Sort by instrument ID.
            if (ColumnToSort == 0)
            {
                // The Tag is prefixed to the text so rows group by Tag before sorting by column
                // text, and every item needs a non-null Tag.
                compareResult =
                ObjectCompare.Compare(listviewX.Tag.ToString() +
                listviewX.SubItems[ColumnToSort].Text,
                listviewY.Tag.ToString() +
                listviewY.SubItems[ColumnToSort].Text);
            }
            // Sort by data. Leave empty data to the end.
            else if (ColumnToSort == 1)
            {
                // An empty cell sorts after any non-empty cell; two empty cells compare equal.
                if (listviewX.SubItems[ColumnToSort].Text == "" || listviewY.SubItems[ColumnToSort].Text == "")
                {
                    compareResult = (listviewX.SubItems[ColumnToSort].Text == "" ? 1 : 0) -
                    (listviewY.SubItems[ColumnToSort].Text == "" ? 1 : 0);
                }
                else
                {
                    // Non-empty cells must parse as Int64 or Convert throws; numeric comparison
                    // puts 9 before 10, unlike text.
                    compareResult =
                    ObjectCompare.Compare(Convert.ToInt64(listviewX.SubItems[ColumnToSort].Text),
                    Convert.ToInt64(listviewY.SubItems[ColumnToSort].Text));
                }
            }
            // Sort by timestamp.
            else if (ColumnToSort == 2)
            {
                // Dates are rewritten as yyyy-MM-dd HH:mm:ss so that string comparison follows
                // time order; text that does not parse as a date throws.
                string sortKeyX = listviewX.Tag.ToString() + Convert.ToDateTime(listviewX.SubItems[ColumnToSort].Text).ToString("yyyy-MM-dd HH:mm:ss");
                string sortKeyY = listviewY.Tag.ToString() + Convert.ToDateTime(listviewY.SubItems[ColumnToSort].Text).ToString("yyyy-MM-dd HH:mm:ss");
                compareResult = ObjectCompare.Compare(sortKeyX, sortKeyY);
            }

            // Get the result and take sort order into account
            if (OrderOfSort == SortOrder.Ascending)
            {
                // Ascending
                return compareResult;
            }
            else if (OrderOfSort == SortOrder.Descending)
            {
                // Descending
                return (-compareResult);
            }
            else
            {
                // Equal
                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
        /// </summary>
        public int SortColumn
        {
            set
            {
                ColumnToSort = value;
            }
            get
            {
                return ColumnToSort;
            }
        }

        /// <summary>
        /// // Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
        /// </summary>
        public SortOrder Order
        {
            set
            {
                OrderOfSort = value;
            }
            get
            {
                return OrderOfSort;
            }
        }

    }
}
