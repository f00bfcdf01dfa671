using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Control for selective editing style sheet attributes with int values.
    /// </summary>
    internal class IntListEditorControl : ListBox 
    {
        /// <summary>
        /// Interface for providing drop down for editor.
        /// </summary>
        private readonly IWindowsFormsEditorService _editorService;

        /// <summary>
        /// Protected constructor so that we can't just construct without specifying list box items.
        /// </summary>
        protected IntListEditorControl()
        {
        }

        /// <summary>
        /// The constructor for the int list editor.
        /// </summary>
        /// <param name="availableValues">Values for the list editor</param>
        /// <exception cref="ArgumentNullException">Thrown when the available values is null.</exception>
        public IntListEditorControl(IEnumerable<int> availableValues)
        {
            // Items are added before the handler is attached, so filling the list never raises
            // SelectedIndexChanged or closes a drop-down.
            FillList(availableValues);
            // Hook up a handler for the selected index changed
            SelectedIndexChanged += IntListEditorControlSelectedIndexChanged;
        }

        /// <summary>
        /// The constructor for the int list editor.
        /// </summary>
        /// <param name="editorService">The service to support drop downs.  Can be null for no drop down.</param>
        /// <param name="availableValues">Values for the list editor</param>
        public IntListEditorControl(IWindowsFormsEditorService editorService, int[] availableValues)
            : this((IEnumerable<int>)availableValues)

        {
            // Set after the chained constructor has filled the list, so the service stays null
            // while items are added.
            _editorService = editorService; 
        }

        /// <summary>
        /// Get or set the selected index.
        /// </summary>
        public int SelectedValue
        {
            get
            {
                // With nothing selected, the getter reports the first item; an empty list makes
                // Items[0] throw here.
                if (SelectedIndex >= 0)
                {
                    // Cast is safe - fill list can only place ints into list
                    return (int)Items[SelectedIndex];
                }
                else
                {
                    // Cast is safe - fill list can only place ints into list, range is checked at list fill
                    return (int)Items[0];
                }
            }
            set
            {
                bool valueInRange = false;

                // The first exact match wins; with duplicate values, the earliest index is
                // selected.
                for (int index = 0; index < Items.Count; index++)
                {
                    if ((int)Items[index] == value)
                    {
                        SelectedIndex = index;
                        valueInRange = true;
                        break;
                    }
                }

                // Out-of-range values snap to the nearest end, assuming the list is in ascending
                // order, e.g. items 8, 10, 12 and value 20 select 12, value 2 selects 8.
                if (!valueInRange)
                {
                    // Failed to find an item in the list - select the list item closest to the selected value
                    if (value < (int)Items[0])
                    {
                        SelectedIndex = 0;
                    }
                    else
                    {
                        // A value between two items that is not itself an item (e.g. 9 for items
                        // 8, 10, 12) selects the nearest item.
                        if (value > (int)Items[(Items.Count - 1)])
                        {
                            SelectedIndex = Items.Count - 1;
                        }
                        else
                        {
                            // Select the item closest to the value
                            int closestIndex = 0;
                            for (int index = 1; index < Items.Count; index++)
                            {
                                if (Math.Abs((long)(int)Items[index] - value) < Math.Abs((long)(int)Items[closestIndex] - value))
                                {
                                    closestIndex = index;
                                }
                            }
                            SelectedIndex = closestIndex;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fill the list.
        /// </summary>
        /// <param name="availableValues">The available values to put into the list</param>
        /// <exception cref="ArgumentNullException">Thrown when the available values is null.</exception>
        private void FillList(IEnumerable<int> availableValues)
        {
            if (availableValues == null)
            {
                // The message is formatted through the GraphFailure resource so it matches other
                // graph errors.
                throw new ArgumentNullException("availableValues", 
                                                 String.Format(Resources.GraphFailure, 
                                                               "The values for the list must be specified."));
            }

            // Add all the available sizes into the list.
            foreach (int value in availableValues)
            {
                // Values are boxed ints, which is what makes the (int) casts in SelectedValue
                // hold.
                Items.Add(value);
            }
        }

        /// <summary>
        /// When the index changes in the list box we should close the editor.
        /// </summary>
        /// <param name="sender">Who sent it</param>
        /// <param name="e">What happened</param>
        private void IntListEditorControlSelectedIndexChanged(object sender, EventArgs e)
        {
            // The service is null when the two-argument constructor was not used, so a selection
            // change then only updates the list.
            if (_editorService != null)
            {
                _editorService.CloseDropDown();
            }
        }

    }

}
