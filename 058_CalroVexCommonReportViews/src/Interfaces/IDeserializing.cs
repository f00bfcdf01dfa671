/*
 * Exposes a settable Deserializing flag that callers can test.
 */
namespace CalroVex.Common.ReportViews.Interfaces
{
    interface IDeserializing
    {
        bool Deserializing
        { get; set; }
    }
}
