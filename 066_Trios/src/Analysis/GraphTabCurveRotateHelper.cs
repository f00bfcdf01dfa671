/*
 * Handles the "AnalysisRotate" graph-tab command by rotating the curve of the first selected Y
 * variable against the selected X variable in the active results zone. ExecuteCommand gathers the
 * selection from the GraphTab. GetInternalParameters converts the display-unit values in a
 * GraphTabCurveRotateParameters into internal units, and GetYAtSpecifiedX interpolates the curve's
 * current Y at the rotate position. The gap between that Y and the target Y, taken in log space on
 * a log-scaled axis, is passed with the anchor and rotate positions to
 * CurveManipulatorZone.Rotate. The helper holds only its GraphTab, so every call reads the tab's
 * current selection.
 */
using System;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using Trios.DocTabs;

namespace Trios.Analysis
{
    public class GraphTabCurveRotateHelper : IGraphTabAnalysisHelper
    {
        /// <summary>
        /// Passed unchanged to CurveManipulatorZone.Rotate on every rotation.
        /// </summary>
        const int BufferSize = 500;

        GraphTab _graphTab;

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="graphTab"></param>
        public GraphTabCurveRotateHelper(GraphTab graphTab)
        {
            _graphTab = graphTab;
        }

        /// <summary>
        /// 対応可能なコマンド
        /// </summary>
        public string[]    SupportedCommands
        {
            get { return _supportedCommands; }
        }

        /// <summary>
        /// 指定したコマンドを実行可能かどうかを返す
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public bool    CanExecuteCommand(string command, out bool visible)
        {
            visible = true;
            // visible is always reported as true, and only an exact match of the command name
            // against _supportedCommands decides whether the command can run.
            return _supportedCommands.Contains(command);
        }

        /// <summary>
        /// 指定したコマンドを実行する。
        /// </summary>
        /// <param name="command"></param>
        public void    ExecuteCommand(string command, object param = null)
        {
            GraphTabCurveRotateParameters rotateParams;

            // Any other param, including null or the default argument, ends the command without
            // changes, so callers must pass a boxed GraphTabCurveRotateParameters.
            if (param is GraphTabCurveRotateParameters) {
                rotateParams = (GraphTabCurveRotateParameters)param;
            } else {
                return;
            }

            IAxis     xAxis      = _graphTab.SelectedXAxis;
            // Only the first selected Y axis and Y variable are used, so both selection lists must
            // hold at least one entry.
            IAxis     yAxis      = _graphTab.SelectedYAxes[0];
            Guid      xVariable  = _graphTab.SelectedXVariableId;
            Guid      yVariable  = _graphTab.SelectedYVariablesId[0];
            Guid      zoneId     = _graphTab.GetActiveZoneId();
            IResultsZone resultsZone = ((IResultsDocEx)_graphTab.HostDocument).GetZone(zoneId);
            double    anchorPositionX;
            double    rotatePositionX;
            double    rotateToY;
            // The third out value receives the Y offset computed by GetInternalParameters, not the
            // target Y itself.
            GetInternalParameters(
                ((IResultsZoneMain)resultsZone).Matrix,
                xVariable, yVariable,
                ((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences,
                yAxis, rotateParams,
                out anchorPositionX, out rotatePositionX, out rotateToY);

            CurveManipulatorZone.Rotate (resultsZone, BufferSize, xVariable, yVariable, xAxis, yAxis, anchorPositionX, rotatePositionX, rotateToY);

        }



        static void        GetInternalParameters(
            ResultsMatrix                   matrix,
            Guid                            xVariableId,
            Guid                            yVariableId,
            IVariablePreferences            pref,
            IAxis                           yAxis,
            GraphTabCurveRotateParameters   rotateParams,
            out double                      anchorPositionX,
            out double                      rotatePositionX,
            out double                      rotateDiffY)
        {
            // axisのZoomRange、digits等convertの処理を実装するのが面倒だったので既存conversionで実装した。
            int     xVariableIndex = matrix.GetVariableIndex(xVariableId);
            // The indices locate the variables' columns in the zone's matrix, while the Variable
            // objects convert display values to internal units using the app's variable
            // preferences.
            int     yVariableIndex = matrix.GetVariableIndex(yVariableId);
            Variable xVariable     = VariablesManager.Instance.FindVariable(xVariableId);
            Variable yVariable     = VariablesManager.Instance.FindVariable(yVariableId);
            rotatePositionX        = xVariable.ConvertFromDisplay(rotateParams.RotatePositionX, pref, null);
            anchorPositionX        = xVariable.ConvertFromDisplay(rotateParams.AnchorPositionX, pref, null);
            double rotateToY       = yVariable.ConvertFromDisplay(rotateParams.RotateToY, pref, null);
            double yValue          = GetYAtSpecifiedX(matrix, xVariableIndex, yVariableIndex, rotatePositionX);

            // rotatePositionXが全てのポイントの範囲外だった場合
            if (Double.IsNaN(yValue)) {
                // If the rotate position lies outside every point's X range, or the matching
                // point's Y is NaN, the Y offset is zero, while both X positions are still
                // returned converted.
                rotateDiffY        = 0.0;
                return;
            }

            // On a log-scaled Y axis the offset is the difference between the axis's Log values of
            // the target Y and the current Y. Otherwise it is the plain difference, so a target of
            // 5 and a current Y of 3 give 2.
            if (yAxis.LogScale) {
                IAxisConvert yAxisConvert = (IAxisConvert)yAxis;
                rotateDiffY      = yAxisConvert.Log(rotateToY)-yAxisConvert.Log(yValue);
            } else {
                rotateDiffY      = rotateToY-yValue;
            }
        }

        
        /// <summary>
        /// 指定したX座標におけるY座標を線形補間で出す。
        /// 指定したX座標上に複数のY座標が存在する場合は最初に見つかったY座標が返される。(網羅的にチェックすると重いため)
        /// </summary>
        /// <param name="matrix"></param>
        /// <param name="xVariableIndex"></param>
        /// <param name="yVariableIndex"></param>
        /// <param name="positionX"></param>
        /// <returns>指定したX座標が全てのY座標の範囲外でであった場合はdouble.NaN</returns>
        static double    GetYAtSpecifiedX(ResultsMatrix matrix, int xVariableIndex, int yVariableIndex, double positionX)
        {
            // 前の有効なポイント
            double previousX = 0.0;
            // Returned when no pair of valid X values brackets or matches positionX, which
            // includes an empty matrix or one whose X values are all NaN.
            double notFound  = double.NaN;

            int pointCount       = matrix.PointCount;
            // xを連鎖的にさかのぼる
            int currentIndex     = 0;
            int previousIndex    = 0;  // previousX == matrix.GetDouble(xVariableIndex, previousIndex);

            // 最初の有効なポイントを探す。最初の有効なポイントを前の有効なポイントとする。
            while (currentIndex < pointCount) {
                previousX = matrix.GetDouble(xVariableIndex, currentIndex);
                previousIndex = currentIndex;
                if (!Double.IsNaN(previousX)){
                    break;
                }
                currentIndex++;
            }
            // The scan restarts at the first valid point itself, so that point is checked for an
            // exact match before any interpolation. Points with a NaN X are skipped and never
            // become the previous point.
            while (currentIndex < pointCount) {
                double currentX = matrix.GetDouble(xVariableIndex, currentIndex);
                if (Double.IsNaN(currentX)) {
                    currentIndex++;
                    continue;
                }

                // 0の時は別処理  比較回数を極力減らしたいので、値が0の時のみここで処理する。
                if (DoubleRange.IsValueZero(currentX-positionX)) {
                    return matrix.GetDouble(yVariableIndex, currentIndex);
                }

                // 指定された位置を超えていた場合は線形補間する。
                if ((previousX < positionX && positionX < currentX) ||(positionX < previousX && currentX < positionX)) {
                    double beforeY   = matrix.GetDouble(yVariableIndex, previousIndex);
                    double currentY  = matrix.GetDouble(yVariableIndex, currentIndex);

                    return  (beforeY-currentY)/(previousX-currentX)*(positionX-previousX)+beforeY;
                }

                // The current point becomes the previous one only after both checks fail, so each
                // bracket is formed by neighbouring valid points.
                previousX        = currentX;
                previousIndex    = currentIndex;
                currentIndex++;
            }
            return notFound;
        }





        /// <summary>
        /// 対応コマンド
        /// </summary>
        static string[] _supportedCommands = new string[] {
            "AnalysisRotate",
        };
    }


    /// <summary>
    /// Carries the rotate position, the target Y and the anchor position in display units, and
    /// GetInternalParameters converts each one through its variable before use. The fields are
    /// readonly, so a value is fixed at construction.
    /// </summary>
    public struct GraphTabCurveRotateParameters
    {
        public readonly double RotatePositionX;
        public readonly double RotateToY;
        public readonly double AnchorPositionX;

        public GraphTabCurveRotateParameters(double rotatePositionX, double rotateToY, double anchorPositionX)
        {
            RotatePositionX = rotatePositionX;
            RotateToY       = rotateToY;
            AnchorPositionX = anchorPositionX;
        }
    }
}
