using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// ListBox used for the value selection for a given variable preference.
    /// (Note: as of right now, this will be used without a textbox above it that's the "value" - we might want to make that handle
    /// this better (The Hz variable preference, for example)).
    /// </summary>
    public class VariablePreferenceEditor : ListBox
    {
        private readonly IWindowsFormsEditorService _editorService;
        private readonly VariablePreference _preference;

        protected VariablePreferenceEditor()
        {
        }

        /// <summary>
        /// The list is filled before the handler is attached, so setting the initial selection does
        /// not write back to the preference or close the drop-down.
        /// </summary>
        public VariablePreferenceEditor(IWindowsFormsEditorService editorService, VariablePreference preference)
        {
            CheckParameter.ForNull(editorService);
            CheckParameter.ForNull(preference);
            _editorService = editorService;
            _preference = preference;

            this.FillList();
            this.SelectedIndexChanged += new EventHandler(ListSelectedIndexChanged);
        }

        /// <summary>
        /// The variable preference that this visual control represents.
        /// </summary>
        public VariablePreference Preference
        {
            get
            {
                return _preference;
            }
        }

        /// <summary>
        /// Fill the list box with the "Value Descriptions" in the VariablePreference object.
        /// </summary>
        private void FillList()
        {
            for (int i = 0; i < _preference.ValueCount; ++i)
            {
                Items.Add(_preference.GetValueDescription(i));
            }
            // The preference's SelectedIndex must lie between -1 and the value count minus one, or
            // the ListBox throws here.
            SelectedIndex = _preference.SelectedIndex;
        }

        /// <summary>
        /// Set the selected index, so we can get this information later.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListSelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing any item commits it to the preference and closes the drop-down right away.
            _preference.SelectedIndex = SelectedIndex;
            _editorService.CloseDropDown();
        }

    }
}
