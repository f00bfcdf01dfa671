/*
 * Wizard callbacks for start, finish, and moves to the next or previous page; each page move
 * passes an IGeometryPage.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IGeometryWizard
    {
        void OnStartNewGeometryWizard();
        void OnFinishNewGeometryWizard();
        void OnNextPage(IGeometryPage page);
        void OnPreviousPage(IGeometryPage page);
    }
}
