/*
 * Indexes history document settings for an instrument and shows a document by its int Type.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IHistoryDocuments
    {
        int Count { get; }
        IHistoryDocumentSettings this[int index] { get; }
        IInstrument Instrument { get; }
        void ShowDocument(int type);
    }
}
