/*
 * Manages TextFields inside a TextControl and its text parts. GenerateUnusedId gathers the IDs of
 * fields already in the control and hands them, with the caller's list, to the base class's random
 * search. DumpIds traces each field's ID and name. GetField and RemoveField first find a text part
 * by its zero-based position in the ICommonText text-part collection, then look a field up there
 * by ID. When no text part is found, GetField returns null and RemoveField returns without
 * changing anything.
 */
#region Using

using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CalroVex.Common.ReportViews.Enums;
using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;

#endregion

namespace CalroVex.Common.ReportViews.Classes.Helpers
{
    internal class TextControlFieldsHelper : TextControlHelperBase, ITextControlFieldsHelper, ITextControlIdHelper
    {
        public override int GenerateUnusedId(IFormattedText control, IList<int> ids)
        {
            // Fields whose ID is 0 are left out of the used list, so zero never counts as taken;
            // the result avoids both the control's own field IDs and the caller-supplied ids.
            return GenerateUnusedId(control.TextFields.Cast<TextField>().Where(field => field.ID != 0).Select(field => field.ID).ToList(), ids);
        }

        /// <summary>
        /// Dump the field ids for debugging.
        /// </summary>
        /// <param name="control">The text control containing the TextFields.</param>
        /// <param name="title">The title of the dump.</param>
        public override void DumpIds(IFormattedText control, string title)
        {
            // Dump the field ids for debugging.
            Trace.WriteLine($"{title} Field count ={control.TextFields.Count}");
            foreach (TextField field in control.TextFields)
            {
                Trace.WriteLine($"Field id={field.ID}, Name={field.Name}");
            }
        }

        public TextField GetField(IFormattedText control, int fieldID, int textPartIndex)
        {
            IFormattedText textPart = FindTextPart(control, textPartIndex);

            // The null-conditional yields null when no text part was found at the given index.
            return textPart?.TextFields.GetItem(fieldID);
        }

        public void RemoveField(IFormattedText control, int fieldID, int textPartIndex)
        {
            IFormattedText textPart = FindTextPart(control, textPartIndex);

            if (textPart == null)
            {
                return;
            }

            TextField field = textPart.TextFields.GetItem(fieldID);
            // A null lookup result leaves the field collection unchanged.
            if (field != null)
            {
                textPart.TextFields.Remove(field);
            }
        }

        /// <summary>
        /// Counts text parts in enumeration order from zero, so index 2 returns the third part; a
        /// control that is not ICommonText, a negative index, or an index past the end returns
        /// null.
        /// </summary>
        private IFormattedText FindTextPart(IFormattedText control, int textPartIndex)
        {
            if (!(control is ICommonText commonText))
            {
                return null;
            }

            IFormattedText textPart = null;

            int i = 0;
            foreach (IFormattedText tp in commonText.TextParts)
            {
                if (i == textPartIndex)
                {
                    textPart = tp;
                    break;
                }

                i++;
            }

            return textPart;
        }
    }
}
