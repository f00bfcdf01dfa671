#region Using directives

using System.Windows.Controls;
using System.Windows.Data;
using CalroVex.VelroLio.Controls;

#endregion

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls
{
    ///************************************************************************
    /// <summary>
    /// Derived variation of TAComboBox which provides extended capabilities
    /// for ScalarList items.
    /// </summary>
	///************************************************************************
    public class ScalarListComboBox : TAComboBox
    {
        //****************************************************************
        /// <summary>        
        /// Constructor
        /// </summary>
        //****************************************************************
        public ScalarListComboBox()
        {
            // TargetUpdated fires when a binding pushes a new value into this control, which is
            // how a reloaded list is detected.
            this.TargetUpdated += ComboTargetUpdated;
        }

        //****************************************************************
        /// <summary>        
        /// OnSelectionChanged.
        /// </summary>
        /// <remarks>
        /// Tracks changes to SelectedIndex.
        /// </remarks>
        /// <param name="e">Event data</param>
        //****************************************************************
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // Reloading or clearing the list drops SelectedIndex to -1. Ignoring negatives keeps
            // the last real position, so it can be restored afterwards.
            if (SelectedIndex >= 0)
            {
                selectedIndex = SelectedIndex;
            }
        }

        //****************************************************************
        /// <summary>        
        /// ComboTargetUpdated.
        /// </summary>
        /// <remarks>
        /// Ensure the previous value is selected when the list changes.
        /// </remarks>
        /// <param name="e">Event data</param>
        //****************************************************************
        private void ComboTargetUpdated(object sender, DataTransferEventArgs e)
        {
            // The position is restored only if the new list is long enough. For example, a saved
            // index of 3 is restored when the list has 4 or more items; with 3 items it is left
            // alone. Comparing first avoids an extra SelectionChanged when the index already
            // matches.
            if (Items.Count > selectedIndex && SelectedIndex != selectedIndex)
            {
                SelectedIndex = selectedIndex;
            }
        }

        //****************************************************************
        /// <summary>        
        /// ToString
        /// </summary>
        /// <returns>Control contents</returns>
        //****************************************************************
        public override string ToString()
        {
            // An empty combo returns an empty string rather than null, so summaries built from it
            // never contain the text "null".
            return SelectedItem != null ? SelectedItem.ToString() : string.Empty;
        }

        // Local variables

        /// <summary>Index of currently targeted item </summary>
        private int selectedIndex = 0;
    }
}
