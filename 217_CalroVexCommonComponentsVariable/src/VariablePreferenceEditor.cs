using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.Variables
{

   /// <summary>
   /// Provides drop down edit functionality for the Variable Preferences.
   /// </summary>
   [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
   [SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass")]
   public class VariablePreferenceEditor : ListBox
   {
      private readonly IWindowsFormsEditorService _editorService;
      private readonly VariablePreference _preference;


       /// <summary>
        /// Don't allow default to be created
        /// </summary>
        protected VariablePreferenceEditor() 
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VariablePreferenceEditor"/> class.
        /// </summary>
        /// <param name="editorService">The editor service.</param>
        /// <param name="preference">The preference.</param>
        public VariablePreferenceEditor(IWindowsFormsEditorService editorService, VariablePreference preference)
        {
            CheckParameter.ForNull(editorService, null);
            CheckParameter.ForNull(preference, null);
            _editorService = editorService;
            _preference = preference;
            FillList();
            this.SelectedIndexChanged += new System.EventHandler(ListSelectedIndexChanged);

        }


       public VariablePreference Preference
       {
         get
         {
            return _preference;
         }
       }


      private void FillList()
      {
         for (int j = 0; j < _preference.ValueCount; j++)
         {
            // Items are added in value order, so each list position equals the preference's value
            // index.
            Items.Add(_preference.GetValueDescription(j));
         }

         // Must lie in -1..count-1, or the ListBox throws. It is set before the handler is
         // attached, so the initial selection neither writes back nor closes the drop-down.
         this.SelectedIndex = _preference.SelectedIndex;
 
      }


      private void ListSelectedIndexChanged(object sender, System.EventArgs e)
      {
         // Any change, including one made with the keyboard, writes through and closes the
         // drop-down.
         _preference.SelectedIndex = this.SelectedIndex;
         //hide the list after selecting a value.
         _editorService.CloseDropDown();
      }
   }
}
