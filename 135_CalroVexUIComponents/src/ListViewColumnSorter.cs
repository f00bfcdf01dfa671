using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;

namespace CalroVex.UIComponents
{
    /// <summary>
    /// Compares list view items by the sort column, using the column's sort type.
    /// </summary>
    public class ListViewColumnSorter : System.Collections.IComparer
    {
        private readonly System.Collections.CaseInsensitiveComparer ObjectCompare;
        /// <summary>
        /// Holds one type per column index; a null entry or string sorts as text.
        /// </summary>
        private List<Type> sortTypes;

        /// <summary>
        /// Gets an indexable list of the Object types to sort on for each column.
        /// </summary>
        public List<Type> SortTypes
        {
            get
            {
                return this.sortTypes;
            }
            set
            {
                this.sortTypes = value;
            }
        }

        /// <summary>
        /// Class constructor.  Initializes various elements
        /// </summary>
        public ListViewColumnSorter()
        {
            // Initialize the sort order.
            this.Order = SortOrder.Ascending;

            // Initialize the CaseInsensitiveComparer object
            this.ObjectCompare = new System.Collections.CaseInsensitiveComparer();
        }

        /// <summary>
        /// This method is inherited from the IComparer interface.  It compares the two objects passed using a case insensitive comparison.
        /// </summary>
        /// <param name="x">First object to be compared</param>
        /// <param name="y">Second object to be compared</param>
        /// <returns>The result of the comparison. "0" if equal, negative if 'x' is less than 'y' and positive if 'x' is greater than 'y'</returns>
        public int Compare(Object x, Object y)
        {
            int compareResult = 0;

            ListViewItem listviewX, listviewY;

            // Cast the objects to be compared to ListViewItem objects
            listviewX = (ListViewItem)x;
            listviewY = (ListViewItem)y;

            // Items without the sort column count as equal to everything.
            if (this.SortColumn >= listviewX.SubItems.Count || this.SortColumn >= listviewY.SubItems.Count)
            {
                return 0;
            }
            // Get the value string of each item (and it's sub-items!)
            string resultX = listviewX.SubItems[this.SortColumn].Text;
            string resultY = listviewY.SubItems[this.SortColumn].Text;

            // Exception check
            if (this.sortTypes == null)
            {
                throw new Exception(Properties.Resources.ListViewColumnSorter_Compare_The_sortTypes_type_of_the_list_view_has_not_been_initialized_);
            }


            // Use the sort type to do a proper comparison
            if (this.sortTypes[this.SortColumn] == null || this.sortTypes[this.SortColumn] == typeof(string))
            {
                compareResult = ObjectCompare.Compare(resultX, resultY);
            }
            else if (this.sortTypes[this.SortColumn] == typeof(DateTime))
            {
                // Dates and numbers are parsed with the current culture; text that cannot be
                // parsed throws during the sort.
                compareResult = ObjectCompare.Compare(Convert.ToDateTime(resultX), Convert.ToDateTime(resultY));
            }
            else if (this.sortTypes[this.SortColumn] == typeof(int))
            {
                // Empty cells count as 0.
                compareResult = ObjectCompare.Compare(resultX == "" ? 0 : Convert.ToInt32(resultX), resultY == "" ? 0 : Convert.ToInt32(resultY));
            }
            else if (this.sortTypes[this.SortColumn] == typeof(double))
            {
                // Only the text before the first ':' is compared as a number; a colon at position
                // 0 is kept.
                int sepIndex = resultX.IndexOf(':');
                if (sepIndex > 0)
                    resultX = resultX.Substring(0, sepIndex);
                sepIndex = resultY.IndexOf(':');
                if (sepIndex > 0)
                    resultY = resultY.Substring(0, sepIndex);

                compareResult = ObjectCompare.Compare(Convert.ToDouble(resultX), Convert.ToDouble(resultY));
            }

            // Calculate the correct return value based on the object comparison
            if (this.Order == SortOrder.Ascending)
            {
                // Ascending sort is selected, return normal result of compare operation
                return compareResult;
            }
            else if (this.Order == SortOrder.Descending)
            {
                // Descending sort is selected, return negative result of compare operation
                return (-compareResult);
            }
            else
            {
                // Return '0' to indicate they are equal
                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
        /// </summary>
        public int SortColumn
        {
            get
            {
                return this.sortColumn;
            }
            set
            {
                this.sortColumn = value;
                UIComponents.Properties.Settings.Default.ListViewSortColumn = value;
            }
        }
        private int sortColumn = UIComponents.Properties.Settings.Default.ListViewSortColumn;
        private SortOrder order;
        /// <summary>
        /// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
        /// </summary>
        public SortOrder Order
        {
            get
            {
                return this.order;
            }
            set
            {
                this.order = value;
                UIComponents.Properties.Settings.Default.ListViewSortOrder = (int)value;
            }
        }
    }
}
