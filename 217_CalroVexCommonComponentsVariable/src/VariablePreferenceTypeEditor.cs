using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Property editor for VariablePreference class.
    /// </summary>
    internal class VariablePreferenceTypeEditor : UITypeEditor
    {
        #region UITypeEditor Overrides

        /// <summary>
        /// Gets the editor style, which is a drop-down.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        ///<summary>
        ///Edits the specified object's value using the editor style indicated by <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"></see>.
        ///</summary>
        ///
        ///<returns>
        ///The new value of the object. If the value of the object has not changed, this should return the same object it was passed.
        ///</returns>
        ///
        ///<param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that can be used to gain additional context information.</param>
        ///<param name="provider">An <see cref="T:System.IServiceProvider"></see> that this editor can use to obtain services.</param>
        ///<param name="value">The object to edit.</param>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            object workingValue;

            if ((context != null) && (provider != null))
            {
                IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (editorService != null)
                {
                    // The current value is handed to the editor, so a value that is not a
                    // VariablePreference arrives as null.
                    using (VariablePreferenceEditor editor = new VariablePreferenceEditor(editorService, value as VariablePreference))
                    {
                        editorService.DropDownControl(editor);

                        // A new instance is returned instead of the editor's object, so the
                        // property grid sees a changed reference and the editor's object is not
                        // kept after it is disposed.
                        VariablePreference newPref = new VariablePreference();
                        newPref.CopyFrom(editor.Preference);
                        workingValue = newPref;
                    }
                }
                else
                {
                    workingValue = base.EditValue(context, provider, value);
                }
            }
            else
            {
                // Without a context or editor service, the base editor is used and returns the
                // value unchanged.
                workingValue = base.EditValue(context, provider, value);
            }

            return workingValue;
        }

        #endregion

    }
}
