/*
 * Document lifecycle hooks around saving and closing. The bool-returning ones give an answer
 * before a document closes or the application exits.
 */
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentDocumentSupport
    {
        void BeforeSaveDocument(IAppDoc document);
        void AfterSaveDocument(IAppDoc document);
        bool BeforeCloseDocument(IAppDoc document);
        bool AllowCloseDocument(IAppDoc document);
        bool CanCloseApp();
    }
}
