/*
 * Maps unique names to a PrefixType, makes an id absent from the given list, and dumps ids under a
 * title.
 */
using System.Collections.Generic;
using CalroVex.Common.ReportViews.Enums;
using TXTextControl;

namespace CalroVex.Common.ReportViews.Interfaces
{
    interface ITextControlIdHelper
    {
        PrefixType PrefixTypeFromUniqueName(string uniqueName);

        int GenerateUnusedId(IFormattedText control, IList<int> ids);

        void DumpIds(IFormattedText control, string title);
    }
}
