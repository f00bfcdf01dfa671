/*
 * A MainGraph built on the given parent control, differing only by its fixed ToString name.
 */
namespace CalroVex.CommonComponents.Graph
{
    public class InsetGraph : MainGraph
    {
        public InsetGraph(ElteVan parentControl)
            : base(parentControl)
        {
        }

        #region General Commands

        public override string ToString()
        {
            return "InsetGraph";
        }
        #endregion General Commands
    }
}
