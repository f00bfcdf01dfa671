using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace Trios.DocTabs
{
    public partial class GraphTab
    {
        /// <summary>
        /// The point selected on the selected curve, or -1 when no point or more than one is
        /// selected.
        /// </summary>
        public int GetSelectedPointNumber()
        {
            if (Graph != null)
            {
                IGraphCurveSelection curveSelection = Graph.CurveSelection as IGraphCurveSelection;
                if (curveSelection != null && curveSelection.SelectedPoints.Count == 1)
                {
                    foreach (int point in curveSelection.SelectedPoints)
                    {
                        return point;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// The attachments of the single selected point and the instrument of its file; null
        /// (and no instrument) when not exactly one point is selected or the point has none.
        /// </summary>
        public AttachmentList GetSelectedPointData(out IInstrumentPointData instrument)
        {
            instrument = null;
            int point = GetSelectedPointNumber();
            if (point < 0)
            {
                return null;
            }

            IGraphCurveSelection curveSelection = (IGraphCurveSelection)Graph.CurveSelection;
            ResultsMatrix matrix = curveSelection.Curve?.GraphResultsMatrix?.OriginalResultsMatrix;
            if (matrix == null)
            {
                return null;
            }

            AttachmentList attachmentList = matrix.GetPointAttachments(point);
            if (attachmentList != null && matrix.File != null && matrix.File.Doc != null)
            {
                instrument = matrix.File.Doc.Instrument as IInstrumentPointData;
            }
            return attachmentList;
        }
    }
}
