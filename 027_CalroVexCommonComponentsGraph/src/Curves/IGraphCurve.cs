/*
 * Declares the contracts for a drawn curve. IGraphCurve pairs a results matrix with an X and a Y
 * curve axis and formats point values. IGraphCurveFind searches for visible points on either side
 * of a value. IGraphCurveFormat formats points and maps point indexes. IGraphCurveSelection
 * reports which points of a curve are selected.
 */
using System;
using System.Drawing;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Curves
{
    public interface IGraphCurve
    {
        IGraphResultsMatrix GraphResultsMatrix { get; }

        ICurveAxis XAxis { get; }
        ICurveAxis YAxis { get; }

        bool IsDefined { get; }

        Color CurveColor { get; }
        bool DoShowProperties { get; set; }
        DisplayValue GetXValueDisplayPosition(int pointIndex);
        DisplayValue GetYValueDisplayPosition(int pointIndex);
        String FormatPoint(int pointIndex);
        String FormatXValue(int pointIndex);
        String FormatYValue(int pointIndex);
        String FormatPointStamp(int pointIndex, string command);
        /// <summary>
        /// Every class inherits a public Equals(object) from object, and that inherited method
        /// satisfies this member without an override. Comparing curves by content needs the
        /// implementing class to override it.
        /// </summary>
        bool Equals(object obj);

        void OnVariablesChanged();

        /// <summary>
        /// The displayed index of a results-matrix point, -1 when it is not displayed.
        /// </summary>
        int GetCachedPointIndex(int originalPointIndex);
    }

    public interface IGraphCurveFind
    {
        /// <summary>
        /// Both methods return the found value and give its point index through the out parameter,
        /// which C# requires to be set on every return path.
        /// </summary>
        double FindFirstVisiblePointAfter(double value, out int pointIndex);
        double FindLastVisiblePointBefore(double value, out int pointIndex);
    }

    public interface IGraphCurveFormat
    {
        /// <summary>
        /// FormatPoint and FormatPointStamp have the same signatures as in IGraphCurve, so one
        /// public method can implement both interfaces. The second overload picks the parts to show
        /// with PointStampContents flags.
        /// </summary>
        String FormatPoint(int pointIndex);
        String FormatPoint(int pointIndex, PointStampContents stampContents);
        string FormatPointStamp(int pointIndex, string command);
        int GetOriginalPointIndex(int pointIndex);
    }

    public interface IGraphCurveSelection
    {
        int AnchorDisplayPointIndex { get; }
        bool AnyPointsSelected { get; }
        IGraphCurve Curve { get; }
        bool IsSelected { get; }
        bool DoShowProperties { get; }


        string SelectedPointText { get; }

        /// <summary>
        /// The selected state of a matrix can be asked for with the Y variable as an
        /// IVariableDisplay, as a Guid, or with no variable at all.
        /// </summary>
        bool IsResultsMatrixSelected(IGraphResultsMatrix resultsMatrix, IVariableDisplay yVariable);
        bool IsResultsMatrixSelected(IGraphResultsMatrix resultsMatrix, System.Guid yVariableId);
        bool IsResultsMatrixSelected(IGraphResultsMatrix resultsMatrix);
        int LastSelectedDisplayPointIndex { get; }
        SelectedPointCollection SelectedPoints { get; }
        SelectedPointRangeCollection SelectedPointRanges { get; }

        void StampSelectedPoints();
        void ClearToAnchorPoint();
        void ForceUpdateSelectedPoints();
    }
}
