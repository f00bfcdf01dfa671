/*
 * Declares a single parameterless call, ReconsileViews, that implementers carry out.
 */
namespace CalroVex.Common.ResultsHandler
{
    public interface IDocumentViewReconsiler
    {
        void ReconsileViews();
    }
}
