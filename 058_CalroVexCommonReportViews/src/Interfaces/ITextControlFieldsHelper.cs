using TXTextControl;

namespace CalroVex.Common.ReportViews.Interfaces
{
    interface ITextControlFieldsHelper : ITextControlIdHelper
    {
        // Fields are placed inside parts of the document.  The parts
        // consist of title, headers, main and footers.
        // This walks our through all of those.
        TextField GetField(IFormattedText control, int fieldID, int textPartIndex);
        /// <summary>
        /// textPartIndex selects which document part holds the field, matching GetField.
        /// </summary>
        void RemoveField(IFormattedText control, int fieldID, int textPartIndex);
    }
}
