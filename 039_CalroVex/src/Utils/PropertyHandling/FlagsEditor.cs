/*
 * Edits a [Flags] enum value in a property grid through a checked list dropped down under the
 * property. EditValue lists each single-bit value of the enum, checked when its bit is set in the
 * current value. It waits for the drop-down to close, then ORs the checked bits into the result.
 * Derived editors supply localized names through GetResourceManager and GetResourceCulture.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CalroVex.Utils.PropertyHandling
{
    /// <summary>
    /// Property grid editor for a [Flags] enum: a drop-down list with a check box for each flag,
    /// named by its localized text ("EnumTypeName_ValueName" in the resource manager the derived
    /// editor gives, else the flag's own name). Only single-bit values are listed; zero and
    /// combinations of flags are not.
    /// </summary>
    public class FlagsEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a provider, a value or an enum, the base editor handles the call and returns
            // the value unchanged.
            if (provider == null || value == null || !value.GetType().IsEnum)
            {
                return base.EditValue(context, provider, value);
            }
            var editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (editorService == null)
            {
                return base.EditValue(context, provider, value);
            }

            Type enumType = value.GetType();
            long current = Convert.ToInt64(value, CultureInfo.InvariantCulture);
            ResourceManager resourceManager = GetResourceManager(value);
            CultureInfo resourceCulture = GetResourceCulture(value);

            using (var list = new CheckedListBox { CheckOnClick = true, BorderStyle = BorderStyle.None })
            {
                foreach (object flag in Enum.GetValues(enumType))
                {
                    long bits = Convert.ToInt64(flag, CultureInfo.InvariantCulture);
                    // bits & (bits - 1) clears the lowest set bit, so it is zero only for a single
                    // bit: 4 (100) is listed, while 6 (110) and 0 are skipped.
                    if (bits == 0 || (bits & (bits - 1)) != 0)
                    {
                        continue;
                    }
                    string name = Enum.GetName(enumType, flag);
                    string text = resourceManager != null ? resourceManager.GetString(enumType.Name + "_" + name, resourceCulture) : null;
                    // The result is built only from checked items, so bits of the current value
                    // that no listed flag covers are not carried into it.
                    list.Items.Add(new FlagItem(bits, text ?? name), (current & bits) == bits);
                }
                // DropDownControl blocks until the drop-down closes, so the checked items below
                // are read only after the user is done.
                editorService.DropDownControl(list);

                long result = 0;
                foreach (FlagItem item in list.CheckedItems)
                {
                    result |= item.Bits;
                }
                // Enum.ToObject turns the combined bits into a value of the enum type; for
                // example, checking 1 and 4 gives the value 5.
                return Enum.ToObject(enumType, result);
            }
        }

        /// <summary>
        /// The resources holding the flags' localized names; none by default.
        /// </summary>
        protected virtual ResourceManager GetResourceManager(object value)
        {
            return null;
        }

        protected virtual CultureInfo GetResourceCulture(object value)
        {
            return CultureInfo.CurrentUICulture;
        }

        private sealed class FlagItem
        {
            public FlagItem(long bits, string text)
            {
                Bits = bits;
                Text = text;
            }

            public long Bits { get; private set; }

            public string Text { get; private set; }

            public override string ToString()
            {
                return Text;
            }
        }
    }
}
