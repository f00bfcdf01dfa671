/*
 * Gives a property grid a drop-down editor for VariablePreference values. GetEditStyle asks for a
 * drop-down, and EditValue shows a VariablePreferenceEditor through the Windows Forms editor
 * service, then returns a new VariablePreference filled by CopyFrom from the editor's Preference
 * while the editor is still undisposed. Without a context, provider or editor service it falls
 * back to the base editor.
 */
namespace CalroVex.CommonComponents.Variables
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    /// <summary>
    /// VariablePreferenceTypeEditor
    /// </summary>
    internal class VariablePreferenceTypeEditor : UITypeEditor
    {
        #region Implimentation

        /// <summary>
        /// Gets the edit style.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>The edit style</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Edits the value.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="provider">The provider.</param>
        /// <param name="value">The value.</param>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            if (context != null && provider != null)
            {
                IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (service != null)
                {
                    // A value that is not a VariablePreference reaches the editor as null.
                    using (VariablePreferenceEditor preferencesEditor = new VariablePreferenceEditor(service, value as VariablePreference))
                    {
                        // DropDownControl returns only when the drop-down closes, so Preference is
                        // read after the user finishes editing.
                        service.DropDownControl((Control)preferencesEditor);

                        VariablePreference preference = new VariablePreference();
                        preference.CopyFrom(preferencesEditor.Preference);
                        return preference;
                    }
                }
            }
            // The base UITypeEditor behaviour applies when no editor service is available.
            return base.EditValue(context, provider, value);
        }
        #endregion
    }
}
