namespace CalroVex.Common.ReportViews.Interfaces
{
    interface IFontManipulator
    {
        /// <summary>
        /// A null twips means the size was already calculated. The return value is the resulting
        /// size in twips.
        /// </summary>
        int IncrementFont(
        int? twips); // if null, already calculated
        int DecrementFont(int? twips); // if null, already calculated
    }
}
