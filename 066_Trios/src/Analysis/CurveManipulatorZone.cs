/*
 * Lets the user drag two graph cursors to shift or rotate, in place, the y data of the first
 * adjusted results zone. Dragging cursor 1 straight up or down adds the vertical change to every y
 * value. Dragging cursor 0 tilts the data about the anchor cursor's x, so the anchor point stays
 * put and the point at the rotate cursor moves by the drag amount. Each move step writes data at
 * once and adds to TotalDiffY. When the drag ends, one undo entry is recorded and the totals
 * reset. On log axes the arithmetic runs in axis (log) space, and cursor positions are converted
 * from display units to base units before use.
 */
using System;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using Trios.DocTabs;
using Trios.Properties;

namespace Trios.Analysis
{
   public class CurveManipulatorZone : CurveManipulator
   {
      /// <summary>
      /// Cursor indexes are slots within this manipulator's cursors, fetched through
      /// GraphTab.GetCursor(Id, index).
      /// </summary>
      private const int RotateCursorIndex = 0;
      private const int AnchorOrShiftCursorIndex = 1;
      /// <summary>
      /// Largest number of points read and written back per batch in Shift and Rotate.
      /// </summary>
      private const int BufferSize = 500;

      public CurveManipulatorZone(
         GraphTab graphTab, 
         IResultsZone resultsZone, 
         IAxis xAxis, 
         Guid xVariableId, 
         IAxis yAxis, 
         Guid yVariableId, 
         IGraphCurve curve,
         CurveManipulators curveManipulators)
         : base(
         graphTab, 
         resultsZone, 
         xAxis, 
         xVariableId, 
         yAxis, 
         yVariableId, 
         curve, 
         curveManipulators)
      {
      }

      public CurveManipulatorZone(
         GraphTab graphTab, 
         IResultsZone resultsZone, 
         CurveManipulatorDefinition definition, 
         CurveManipulators curveManipulators, 
         Guid modelId)
         : base(
         graphTab, 
         resultsZone, 
         definition, 
         curveManipulators,
         modelId)
      {
         // Only a zone definition carries cursor positions; other definitions skip the restore.
         CurveManipulatorZoneDefinition zoneDefinition = definition as CurveManipulatorZoneDefinition;
         if (zoneDefinition != null)
         {
            // Stored positions are in base units, so they are converted to display units before
            // being set. The stored ShiftCursorXPosition goes to cursor 0, which matches
            // Definition, where that name holds RotateCursorXPosition.
            SetParameter(
               AnalysisParameterType.GraphCursorXPosition,
               RotateCursorIndex,
               XVariable.ConvertToDisplay(
               zoneDefinition.ShiftCursorXPosition,
               XAxis.Preferences));

            SetParameter(
               AnalysisParameterType.GraphCursorXPosition,
               AnchorOrShiftCursorIndex,
               XVariable.ConvertToDisplay(
               zoneDefinition.AnchorCursorXPosition,
               XAxis.Preferences));
         }
      }

      public override CurveManipulatorDefinition Definition
      {
         get
         {
            // Cursor x positions are saved in base units, so the definition constructor can
            // convert them back for display.
            return new CurveManipulatorZoneDefinition(XVariableId, XAxis.Index, YSettings, OriginalZoneIds, AdjustedZoneIds, ManipulationType)
            {
               AnchorCursorXPosition = AnchorCursorXPosition,
               ShiftCursorXPosition = RotateCursorXPosition
            };
         }
      }

      public IGraphCursor AnchorCursor
      {
         get
         {
            return GraphTab.GetCursor(Id, AnchorOrShiftCursorIndex);
         }
      }

      /// <summary>
      /// Base-unit x of cursor 1; NaN passes through unchanged when the cursor has no position.
      /// </summary>
      private double AnchorCursorXPosition
      {
         get
         {
            return GetCursorXPosition(AnchorCursor);
         }
      }

      private double AnchorCursorYPosition
      {
         get
         {
            return GetCursorYPosition(AnchorCursor);
         }
      }

      public IGraphCursor RotateCursor
      {
         get
         {
            return GraphTab.GetCursor(Id, RotateCursorIndex);
         }
      }

      private double RotateCursorXPosition
      {
         get
         {
            return GetCursorXPosition(RotateCursor);
         }
      }

      /// <summary>
      /// Set by any move step that altered zone data; read at drag end to decide whether an undo is
      /// recorded.
      /// </summary>
      private bool DataChanged { get; set; }

      /// <summary>
      /// Sum of the y changes over one drag, as applied by Shift or Rotate (log-space differences
      /// on a log y axis); reset to zero at drag end.
      /// </summary>
      private double TotalDiffY { get; set; }

      /// <summary>
      /// Fails through CheckParameter when the axis does not implement IAxisConvert.
      /// </summary>
      private IAxisConvert XAxisConvert
      {
         get
         {
            IAxisConvert axisConvert = XAxis as IAxisConvert;
            CheckParameter.ForAsFailure(axisConvert, "X axis convert");
            return axisConvert;
         }
      }

      private IAxisConvert YAxisConvert
      {
         get
         {
            // Uses the axis of the first y setting only.
            IAxisConvert axisConvert = YSettings[0].Axis as IAxisConvert;
            CheckParameter.ForAsFailure(axisConvert, "Y axis convert");
            return axisConvert;
         }
      }

      /// <summary>
      /// Subscribes the start, move and end handlers on every cursor index below XCursorCount;
      /// Dispose removes the same set.
      /// </summary>
      public override void CursorsAdded()
      {
         int cursorCount = XCursorCount;
         for (int cursorIndex = 0; cursorIndex < cursorCount; cursorIndex++)
         {
            var graphCursor = GraphTab.GetCursor(Id, cursorIndex); 
            graphCursor.CursorMoving += CursorCursorMoving;
            graphCursor.StartCursorMoving += CursorStartCursorMoving;
            graphCursor.EndCursorMoving += CursorEndCursorMoving;
         }
      }

      /// <summary>
      /// Clearing DataChanged at drag start makes the end handler consider only changes made during
      /// this drag.
      /// </summary>
      void CursorStartCursorMoving(object sender, GraphCursorMovedEventArgs e)
      {
         if (GraphTab != null)
         {
            GraphTab.Graph.IgnoreDataChangeIfWithinScaleRange = true;
         }

          DataChanged = false;
      }

      /// <summary>
      /// Records at most one undo per drag, and only when some move step changed data. TotalDiffY
      /// and the graph's scale-range flag are reset whether or not an undo was added.
      /// </summary>
      void CursorEndCursorMoving(object sender, EventArgs e)
      {
         IGraphCursor cursor = sender as IGraphCursor;
         CheckParameter.ForAsFailure(cursor, "sender as IGraphCursor");
         int cursorIndex = GraphTab.GetCursorIndex(Id, cursor);
         if (DataChanged && YSettings.Count > 0)
         {
            ResultsDocUndoableAction undoableAction;
            string undoText;
            string yUnit = YSettings[0].Variable.GetCurrentUnits(GraphTab.Graph.Preferences);
            string totalDiff = YSettings[0].Variable.Format(TotalDiffY, GraphTab.Graph.Preferences);
            
            // Rotate undo text names the total change, the rotate cursor x and the anchor point.
            // Shift text gives only the total change and its unit.
            if (cursorIndex == RotateCursorIndex)
            {
               undoableAction = ResultsDocUndoableAction.Rotate;
               string xUnit = XVariable.GetCurrentUnits(GraphTab.Graph.Preferences);

               string anchorCursorXPosition = XVariable.Format(
                  AnchorCursorXPosition,
                  GraphTab.Graph.Preferences,
                  null,
                  false,
                  0,
                  false);
               string anchorCursorYPosition = YSettings[0].Variable.Format(
                  AnchorCursorYPosition,
                  GraphTab.Graph.Preferences,
                  null,
                  false,
                  0,
                  false);
               string rotateCursorXPosition = XVariable.Format(
                  RotateCursorXPosition,
                  GraphTab.Graph.Preferences,
                  null,
                  false,
                  0,
                  false);

               undoText = string.Format(Resources.RotateUndoText, totalDiff, yUnit, rotateCursorXPosition, xUnit, anchorCursorXPosition, anchorCursorYPosition);
            }
            else
            {
               undoableAction = ResultsDocUndoableAction.Shift;
               undoText = string.Format(Resources.ShiftUndoText, totalDiff, yUnit);
            }

            // The undo command is attached to the first adjusted zone by name.
            ResultsDocCommand resultsDocCommand = GraphTab.GetResultsDocCommand(FirstAdjustedZone.Name, undoableAction, undoText);

            AddUndo(resultsDocCommand, CurveManipulatorUndoableAction.AdjustData);
         }

         TotalDiffY = 0;
         if (GraphTab != null)
         {
            GraphTab.Graph.IgnoreDataChangeIfWithinScaleRange = false;
         }
      }

      /// <summary>
      /// Each move step turns the old and new display y values into base units and takes their
      /// difference. On a log y axis it takes the difference of their Log values instead, so the
      /// change acts as a ratio rather than an amount.
      /// </summary>
      private void CursorCursorMoving(object sender, GraphCursorMovedEventArgs e)
      {
         // Implement drag for a particular cursor
         if (!e.IgnoreY && YSettings.Count > 0)
         {
            double diffY;

            ManipulatorVariableSettings ySettings = YSettings[0];
            IAxis yAxis = ySettings.Axis;
            IVariableDisplay yVariable = ySettings.Variable;
            IVariablePreferences yPreferences = yAxis.Preferences;
            if (yAxis.LogScale)
            {
               IAxisConvert yAxisConvert = YAxisConvert;
               double oldValue = yVariable.ConvertFromDisplay(e.OldY, yPreferences);
               double newValue = yVariable.ConvertFromDisplay(e.NewY, yPreferences);

               diffY = yAxisConvert.Log(newValue) - yAxisConvert.Log(oldValue);
            }
            else
            {
               diffY =
                  yVariable.ConvertFromDisplay(e.NewY, yPreferences) -
                  yVariable.ConvertFromDisplay(e.OldY, yPreferences);
            }

            // A zero change, or a manipulation type other than ShiftRotate, leaves the data
            // untouched.
            if (!DoubleRange.IsValueZero(diffY) && ManipulationType == CurveManipulationType.ShiftRotate)
            {
               IGraphCursor cursor = sender as IGraphCursor;
               CheckParameter.ForAsFailure(cursor, "sender as IGraphCursor");

               int cursorIndex = GraphTab.GetCursorIndex(Id, cursor);
               // Cursor 1 shifts; any other index of this manipulator (cursor 0) rotates.
               if (cursorIndex == AnchorOrShiftCursorIndex)
               {
                  // For shifting curves, we only want to shift when the up-down arrow cursor is dragged vertically (ie, not changing x)
                  if (DoubleRange.AreValuesEqual(e.OldX, e.NewX))
                  {
                     // Data is rewritten on every move step, so consecutive small steps accumulate
                     // in the zone.
                     Shift(
                        FirstAdjustedZone,
                        BufferSize,
                        ySettings.VariableId,
                        ySettings.Axis,
                        diffY);

                     TotalDiffY += diffY;

                     DataChanged = true;
                  }
               }
               else
               {
                  // Rotation pivots on the anchor cursor's current x, using both cursor positions
                  // in base units.
                  Rotate(
                     FirstAdjustedZone,
                     BufferSize,
                     XVariableId,
                     ySettings.VariableId,
                     XAxis,
                     ySettings.Axis,
                     AnchorCursorXPosition,
                     RotateCursorXPosition,
                     diffY);

                  TotalDiffY += diffY;

                  DataChanged = true;
               }
            }
         }
      }

      /// <summary>
      /// Does nothing unless both axes implement IAxisConvert. Inside a transaction on the zone, it
      /// reads x and y in batches, rotates each batch with RotateValues and writes back only y.
      /// </summary>
      public static void Rotate(
         IResultsZone zone,
         int bufferSize,
         Guid xVariableId,
         Guid yVariableId,
         IAxis xAxis,
         IAxis yAxis,
         double anchorXPositionBaseUnit,
         double roateXPositionBaseUnit,
         double diffY)
      {
         IAxisConvert xAxisConvert = xAxis as IAxisConvert;
         IAxisConvert yAxisConvert = yAxis as IAxisConvert;
         if (xAxisConvert != null && yAxisConvert != null)
         {
            using (Transaction transaction = Transaction.On(zone))
            {
               ResultsMatrix matrix = zone.Matrix;
               int totalCount = matrix.PointCount;
               // Clamping keeps the step no larger than the data. For example, 1200 points with
               // bufferSize 500 give batches at offsets 0, 500 and 1000 with counts 500, 500 and
               // 200. With no points the loop does not run.
               bufferSize = Math.Min(bufferSize, totalCount);
               int yVariableIndex = matrix.GetVariableIndex(yVariableId);
               int xVariableIndex = matrix.GetVariableIndex(xVariableId);
               bool yLogScale = yAxis.LogScale;
               for (int offset = 0; offset < totalCount; offset += bufferSize)
               {
                  int count = Math.Min(totalCount - offset, bufferSize);
                  double[] xValues = matrix.GetDoubles(xVariableIndex, offset, count, true);
                  double[] yValues = matrix.GetDoubles(yVariableIndex, offset, count, true);

                  RotateValues(
                     xValues,
                     yValues,
                     anchorXPositionBaseUnit,
                     roateXPositionBaseUnit,
                     diffY,
                     xAxis.LogScale,
                     yAxis.LogScale,
                     xAxisConvert,
                     yAxisConvert,
                     xVariableId,
                     yVariableId);

                  matrix.SetValues(yVariableIndex, offset, count, yValues);
               }
            }
         }
      }

      /// <summary>
      /// Same batching as Rotate, but only the y column is read and written.
      /// </summary>
      public static void Shift(
         IResultsZone zone,
         int bufferSize,
         Guid yVariableId,
         IAxis yAxis,
         double diffY)
      {
         IAxisConvert yAxisConvert = yAxis as IAxisConvert;
         if (yAxisConvert != null)
         {
            using (Transaction transaction = Transaction.On(zone))
            {
               ResultsMatrix matrix = zone.Matrix;
               int totalCount = matrix.PointCount;
               bufferSize = Math.Min(bufferSize, totalCount);
               int yVariableIndex = matrix.GetVariableIndex(yVariableId);
               for (int offset = 0; offset < totalCount; offset += bufferSize)
               {
                  int count = Math.Min(totalCount - offset, bufferSize);
                  double[] yValues = matrix.GetDoubles(yVariableIndex, offset, count, true);

                  ShiftValues(
                     yValues,
                     diffY,
                     yAxis.LogScale,
                     yAxisConvert,
                     yVariableId);

                  matrix.SetValues(yVariableIndex, offset, count, yValues);
               }
            }
         }
      }

      /// <summary>
      /// On a linear axis diff is added directly; for example, {1, 2} with diff 0.5 become {1.5,
      /// 2.5}. On a log axis each value is converted to axis space, shifted there and converted
      /// back. Values whose axis value is NaN keep their old value.
      /// </summary>
      public static void ShiftValues(
         double[] values,
         double diff,
         bool logScale,
         IAxisConvert axisConvert,
         Guid variableId)
      {
         int pointCount = values.Length;

         if (logScale)
         {
            for (int i = 0; i < pointCount; i++)
            {
               double pointLogged = axisConvert.BaseValueToAxisValue(values[i], variableId);
               if (!double.IsNaN(pointLogged))
               {
                  values[i] = axisConvert.AxisValueToBaseValue(pointLogged + diff, variableId);
               }
            }
         }
         else
         {
            for (int i = 0; i < pointCount; i++)
            {
               values[i] += diff;
            }
         }
      }

      /// <summary>
      /// The slope is rotateDiffY / (rotatePositionX - anchorPositionX), and each y gains slope *
      /// (x - anchor). For example, anchor 2, rotate 6 and diff 2 give slope 0.5, so a point at x
      /// 10 with y 3 becomes 7. On a log x axis, xValues is overwritten in place with axis values.
      /// </summary>
      public static void RotateValues(
         double[] xValues,
         double[] yValues,
         double anchorPositionX,
         double rotatePositionX,
         double rotateDiffY,
         bool xLogScale,
         bool yLogScale,
         IAxisConvert xAxisConvert,
         IAxisConvert yAxisConvert,
         Guid xVariableId,
         Guid yVariableId)
      {
         int pointCount = xValues.Length;

         if (xLogScale)
         {
            anchorPositionX = xAxisConvert.BaseValueToAxisValue(anchorPositionX, xVariableId);
            rotatePositionX = xAxisConvert.BaseValueToAxisValue(rotatePositionX, xVariableId);

            for (int i = 0; i < pointCount; i++)
            {
               xValues[i] = xAxisConvert.BaseValueToAxisValue(xValues[i], xVariableId);
            }
         }

         double cursorsDiffX = rotatePositionX - anchorPositionX;
         // A NaN cursor position or coinciding cursors give slope 0 and no change, avoiding
         // division by zero.
         double rotateRatio = double.IsNaN(anchorPositionX) || double.IsNaN(rotatePositionX) || DoubleRange.IsValueZero(cursorsDiffX) ? 0 : rotateDiffY / cursorsDiffX;
         if (yLogScale)
         {
            for (int i = 0; i < pointCount; i++)
            {
               double yValueLog = yAxisConvert.BaseValueToAxisValue(yValues[i], yVariableId);
               double xValueLog = xValues[i];

               // Points with a NaN axis value for x or y keep their old y.
               if (!double.IsNaN(yValueLog) && !double.IsNaN(xValueLog))
               {
                  yValues[i] = yAxisConvert.AxisValueToBaseValue(yValueLog + rotateRatio * (xValueLog - anchorPositionX), yVariableId);
               }
            }
         }
         else
         {
            for (int i = 0; i < pointCount; i++)
            {
               yValues[i] += rotateRatio * (xValues[i] - anchorPositionX);
            }
         }
      }

      /// <summary>
      /// Left empty; this manipulator reacts through its own cursor event handlers instead.
      /// </summary>
      public override void OnCursorMoved(IGraphCursor cursor, GraphCursorMovedEventArgs e, IResultsZone zone)
      {
      }

      /// <summary>
      /// Ownership is by reference equality with the two cursors fetched by index.
      /// </summary>
      public override bool IsOwnedCursor(IGraphCursor cursor)
      {
         return cursor == AnchorCursor || cursor == RotateCursor;
      }

      double GetCursorXPosition(IGraphCursor cursor)
      {
         double value = cursor.CursorXPosition;
         if (!double.IsNaN(value))
         {
            value = XVariable.ConvertFromDisplay(value, XAxis.Preferences);
         }

         return value;
      }

      double GetCursorYPosition(IGraphCursor cursor)
      {
         double value = cursor.CursorYPosition;
         if (!double.IsNaN(value) && YSettings.Count > 0)
         {
            value = YSettings[0].Variable.ConvertFromDisplay(value, YSettings[0].Axis.Preferences);
         }

         return value;
      }

      /// <summary>
      /// Handlers are detached from each cursor that still exists before base disposal.
      /// </summary>
      protected override void Dispose(bool isDisposing)
      {
         if (isDisposing)
         {
            if (GraphTab != null)
            {
               int cursorCount = XCursorCount;
               for (int cursorIndex = 0; cursorIndex < cursorCount; cursorIndex++)
               {
                  var graphCursor = GraphTab.GetCursor(Id, cursorIndex);
                  if (graphCursor != null)
                  {
                     graphCursor.CursorMoving -= CursorCursorMoving;
                     graphCursor.StartCursorMoving -= CursorStartCursorMoving;
                     graphCursor.EndCursorMoving -= CursorEndCursorMoving;
                  }
               }
            }
         }

         base.Dispose(isDisposing);
      }
   }
}
