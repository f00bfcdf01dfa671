/*
 * Builds the graph layouts shown for a single measured point, chosen by a point-data type id.
 * GetPointDataDefinition compares the requested id with the public type ids and fills a
 * PointDataDefinition through RheologyPointDataHelper. The private arrays supply the ordered
 * variable pairs for each graph, and the waveform layouts also pass in the results matrix. Ids
 * that no branch matches, PointGraphTypeNone among them, yield null. The waveform-matrix members
 * that the interface requires hold no behaviour: the property only stores a value,
 * SetLastWaveformMatrix throws, and event subscriptions are dropped.
 */
using System;
using CalroVex.Rheology.ARES;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAres;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public class AresG3PointDataDefs : IInstrumentPointData
    {
        /// <summary>
        /// Each branch of GetPointDataDefinition is selected by value equality with exactly one of
        /// these ids.
        /// </summary>
        public static Guid PointGraphTypeWaveform = new("{C4028D7C-173A-40dc-9442-6BBD0A2AF2F8}");
        public static Guid PointGraphTypeStepFlowRate = new("{8316C16B-314D-496c-B911-4679E3D0CCFC}");

        public static Guid PointGraphTypeStepStress = new("{533293C7-5E9B-45a1-BF18-226C4B30DCB0}");

        /// <summary>
        /// No branch of GetPointDataDefinition matches this id, so requesting it returns null;
        /// RealTimeResultFactoryAresG3.NewPage passes it when clearing a sink's waveform matrix.
        /// </summary>
        public static Guid PointGraphTypeNone = new("{20B7282B-CC71-4de1-87F0-FE7356578B3B}");

        public static Guid PointGraphOspTypeWaveform = new("{DED9043F-0E0A-4BB6-96C3-00317ADB4D3F}");

        public static Guid PointGraphLevellingCalibration = new("{B42E2D65-7361-45DF-AE56-8BB7E5BCCA52}");

        /// <summary>
        /// Each array is an ordered pair of variable ids. The waveform pairs list the measured
        /// quantity before the displacement, and the Lissajous pairs hold the same ids in reverse
        /// order.
        /// </summary>
        private static readonly Guid[] waveformGraphVariables1 =
        {
            RheologyVariableConstants.WaveformTorque,
            RheologyVariableConstants.WaveformDisplacement
        };


        private static readonly Guid[] waveformGraphVariables2 =
        {
            RheologyVariableConstants.WaveformNormalForce,
            RheologyVariableConstants.WaveformDisplacement
        };

        private static readonly Guid[] waveformGraphVariables3 =
        {
            RheologyVariableConstants.WaveformNormalForce,
            RheologyVariableConstants.WaveformNormalDisplacement
        };

        /// <summary>
        /// Holds the same ids as waveformGraphVariables3. The OSP branch uses 3 for its second
        /// waveform graph and 4 as the source pair for the normal-force Lissajous graph.
        /// </summary>
        private static readonly Guid[] waveformGraphVariables4 =
        {
            RheologyVariableConstants.WaveformNormalForce,
            RheologyVariableConstants.WaveformNormalDisplacement
        };

        private static readonly Guid[] lissajousGraphVariables1 =
        {
            RheologyVariableConstants.WaveformDisplacement,
            RheologyVariableConstants.WaveformTorque
        };

        private static readonly Guid[] lissajousGraphVariables2 =
        {
            RheologyVariableConstants.WaveformNormalDisplacement,
            RheologyVariableConstants.WaveformNormalForce
        };

        /// <summary>
        /// The step graphs pair procedure measurement time with one measured quantity: transducer
        /// torque here, and motor velocity for the step-stress graph.
        /// </summary>
        private static readonly Guid[] stepFlowRateVariables =
        {
            RheologyVariableConstants.ProcedureMeasurementTime,
            TartScalarIds.CntrlXducerTorqueMeasG
        };


        private static readonly Guid[] stepStressVariables =
        {
            RheologyVariableConstants.ProcedureMeasurementTime,
            MotorControlBase.CntrlMotorCurrVelG
        };

        /// <summary>
        /// Pairs the zone point index with the phase residual for the levelling-calibration graph.
        /// </summary>
        private static readonly Guid[] levellingCalibrationVariables =
        {
            RheologyVariableConstants.ZonePointIndex,
            TartVariableConstants.DynCalcPhaseResidual
        };
        #region IInstrumentPointData Members

        /// <summary>
        /// Tests the id against each type in turn and builds a definition only in the matching
        /// branch. With no match, ret stays null, so callers must handle a null result.
        /// </summary>
        public PointDataDefinition GetPointDataDefinition(Guid pointDataType, ResultsMatrix resultsMatrix)
        {
            PointDataDefinition ret = null;

            // The plain waveform layout has two waveform graphs plus one Lissajous graph built
            // from waveformGraphVariables1 as its source. The table view is turned off.
            if (pointDataType == PointGraphTypeWaveform)
            {
                ret = new PointDataDefinition();
                ret.PointDataType = pointDataType;
                ret.AllowShowTable = false;
                RheologyPointDataHelper.AddWaveformGraphDefinition(ret, waveformGraphVariables1,
                    Resources.PointDataTorqueDisplacement, resultsMatrix);
                RheologyPointDataHelper.AddWaveformGraphDefinition(ret, waveformGraphVariables2,
                    Resources.PointDataNormalForceDisplacement, resultsMatrix);
                RheologyPointDataHelper.AddLissajousGraphDefinition(ret, lissajousGraphVariables1,
                    waveformGraphVariables1, Resources.PointDataLissajousStressStrain, resultsMatrix);
            }
            else if (pointDataType == PointGraphOspTypeWaveform)
            {
                // Unlike the plain waveform layout, the second waveform graph uses normal
                // displacement. A second Lissajous graph is added for normal force against normal
                // displacement.
                ret = new PointDataDefinition();
                ret.PointDataType = pointDataType;
                ret.AllowShowTable = false;
                RheologyPointDataHelper.AddWaveformGraphDefinition(ret, waveformGraphVariables1,
                    Resources.PointDataTorqueDisplacement, resultsMatrix);
                RheologyPointDataHelper.AddWaveformGraphDefinition(ret, waveformGraphVariables3,
                    Resources.PointDataNormalForceDisplacement, resultsMatrix);
                RheologyPointDataHelper.AddLissajousGraphDefinition(ret, lissajousGraphVariables1,
                    waveformGraphVariables1, Resources.PointDataLissajousStressStrain, resultsMatrix);
                RheologyPointDataHelper.AddLissajousGraphDefinition(ret, lissajousGraphVariables2,
                    waveformGraphVariables4, Resources.PointDataLissajousNormalStressStrain, resultsMatrix);
            }
            else if (pointDataType == PointGraphTypeStepFlowRate)
            {
                // Only the flow-rate step graph turns the table on explicitly. Step stress keeps
                // whatever AllowShowTable value the helper sets.
                ret = RheologyPointDataHelper.GetXYDataDefinition(
                    PointGraphTypeStepFlowRate, stepFlowRateVariables);
                ret.AllowShowTable = true;
            }
            else if (pointDataType == PointGraphTypeStepStress)
            {
                ret = RheologyPointDataHelper.GetXYDataDefinition(PointGraphTypeStepStress, stepStressVariables);
            }
            else if (pointDataType == PointGraphLevellingCalibration)
            {
                // The definition is built with PointGraphLevellingCalibration as its type id, so
                // the returned PointDataType matches the requested one.
                ret = RheologyPointDataHelper.GetXYDataDefinition(PointGraphLevellingCalibration, levellingCalibrationVariables);
                // Index 0 assumes the helper created at least one graph definition. Y-axis ticks
                // are turned on only for that first graph.
                var xDef = ret.GetGraphDefinition(0);
                xDef.DoDisplayTicksY = true;
            }

            return ret;
        }

        /// <summary>
        /// A plain stored value that nothing in this class reads or writes.
        /// </summary>
        public ResultsMatrix LastWaveformMatrix { get; set; }

        public void SetLastWaveformMatrix(ResultsMatrix rm, Guid dataPointDef)
        {
            // Every call throws. If this class were assigned as a factory's PointDataSink, NewPage
            // would throw here, and ProcessNewPage would cancel the stopwatch promise and leave
            // lastPgInd unchanged.
            throw new NotSupportedException();
        }
        
        public Guid LastPointGraphType { get; set; }

        /// <summary>
        /// Always false for this instrument.
        /// </summary>
        public bool DefaultToLiveDisplay => false;

        /// <summary>
        /// Both accessors ignore the handler, so subscribers are never stored or called.
        /// </summary>
        public event GeneralInstrument.WaveformMatrixChange OnWaveformChange
        {
            add {}
            remove {}
        }

        #endregion
    }
}
