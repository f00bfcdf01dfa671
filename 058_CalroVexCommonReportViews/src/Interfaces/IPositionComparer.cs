/*
 * Orders objects by position, with float start and end.
 */
namespace CalroVex.Common.ReportViews.Interfaces
{
    interface IPositionComparer
    {
        float GetStart(object obj);
        float GetEnd(object obj);

        int Compare(object x, object y);
    }
}
