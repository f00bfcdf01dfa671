/*
 * Builds the graph layouts that describe per-point detail data for this instrument, selected by a
 * point-graph type id. A caller passes one of the public type ids plus the current results matrix
 * to GetPointDataDefinition. Two waveform layouts add waveform and Lissajous graphs through
 * RheologyPointDataHelper, and the step and levelling layouts are built as XY definitions from
 * fixed variable pairs. Waveform-matrix tracking is not supported here, and the change event keeps
 * no handlers.
 */
using System;
 using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
 using CalroVex.CommonComponents.ResultsHandler;
 using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;

 namespace CalroVex.CommonComponents.InstrumentAresG2
 {
       public class AresG2PointDataDefs : CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentPointData
        {
            /// <summary>
            /// Each array holds the variable ids for one graph: the waveform arrays list the y
            /// variable and then the x variable, and the Lissajous arrays hold the same two ids in
            /// the opposite order.
            /// </summary>
            private static readonly Guid[] waveformGraphVariables1 = {RheologyVariableConstants.WaveformTorque, RheologyVariableConstants.WaveformDisplacement};
            private static readonly Guid[] waveformGraphVariables2 = {RheologyVariableConstants.WaveformNormalForce, RheologyVariableConstants.WaveformDisplacement};
            private static readonly Guid[] waveformGraphVariables3 = {RheologyVariableConstants.WaveformNormalForce, RheologyVariableConstants.WaveformNormalDisplacement};
            private static readonly Guid[] waveformGraphVariables4 = { RheologyVariableConstants.WaveformNormalForce, RheologyVariableConstants.WaveformNormalDisplacement };
            private static readonly Guid[] lissajousGraphVariables1 = {RheologyVariableConstants.WaveformDisplacement, RheologyVariableConstants.WaveformTorque};
            private static readonly Guid[] lissajousGraphVariables2 = { RheologyVariableConstants.WaveformNormalDisplacement, RheologyVariableConstants.WaveformNormalForce };

            /// <summary>
            /// The step and levelling arrays list the x variable (measurement time or zone point
            /// index) and then the single y variable for an XY graph.
            /// </summary>
            private static readonly Guid[] stepFlowRateVariables = {RheologyVariableConstants.ProcedureMeasurementTime, TartScalarIds.CntrlXducerTorqueMeasG};
            private static readonly Guid[] stepStressVariables = {RheologyVariableConstants.ProcedureMeasurementTime, TartScalarIds.CntrlMotorCurrVelG};
            private static readonly Guid[] levellingCalibrationVariables = { RheologyVariableConstants.ZonePointIndex,TartVariableConstants.DynCalcPhaseResidual};

            /// <summary>
            /// Public ids that callers pass to GetPointDataDefinition to pick a layout.
            /// PointGraphTypeNone matches no branch, so it yields null.
            /// </summary>
            public static Guid PointGraphTypeWaveform = new Guid(" C4028D7C-173A-40dc-9442-6BBD0A2AF2F8");
            public static Guid PointGraphTypeStepFlowRate = new Guid("8316C16B-314D-496c-B911-4679E3D0CCFC");
            public static Guid PointGraphTypeStepStress = new Guid("533293C7-5E9B-45a1-BF18-226C4B30DCB0");
            public static Guid PointGraphTypeNone = new Guid("20B7282B-CC71-4de1-87F0-FE7356578B3B");
            public static Guid PointGraphOspTypeWaveform = new Guid("DED9043F-0E0A-4BB6-96C3-00317ADB4D3F");
            public static Guid PointGraphLevellingCalibration = new Guid("{B42E2D65-7361-45DF-AE56-8BB7E5BCCA52}");


            /// <summary>
            /// Returns a new definition for the requested type, or null for any id not listed
            /// below. The result is rebuilt on every call and nothing is cached.
            /// </summary>
            public PointDataDefinition GetPointDataDefinition(Guid pointDataType, ResultsMatrix resultsMatrix)
            {
                PointDataDefinition pdd=null;

                if (pointDataType == PointGraphTypeWaveform)
                {
                    //Add the torque vs displacement chart
                    pdd = new PointDataDefinition();
                    pdd.PointDataType = pointDataType;
                    // The waveform views turn off the table view, so they are only shown as
                    // graphs.
                    pdd.AllowShowTable = false;

                    RheologyPointDataHelper.AddWaveformGraphDefinition(pdd, waveformGraphVariables1, Resources.PointDataTorqueDisplacement, resultsMatrix);

                    //Add the normal force vs displacement chart
                    RheologyPointDataHelper.AddWaveformGraphDefinition(pdd, waveformGraphVariables2, Resources.PointDataNormalForceDisplacement, resultsMatrix);

                    // The Lissajous graph is given both its own x/y pair and the matching waveform
                    // pair, so it is built from the same torque and displacement columns as the
                    // first chart.
                    RheologyPointDataHelper.AddLissajousGraphDefinition(pdd, lissajousGraphVariables1, waveformGraphVariables1,
                        Resources.PointDataLissajousStressStrain, resultsMatrix);
                }
                else if (pointDataType == PointGraphOspTypeWaveform)
                {
                    //Add the torque vs displacement chart
                    pdd = new PointDataDefinition();
                    pdd.PointDataType = pointDataType;
                    // The oscillatory-waveform layout differs from the plain waveform layout in
                    // two ways: its second chart plots normal displacement rather than
                    // displacement, and it adds a second Lissajous graph for normal force against
                    // normal displacement.
                    pdd.AllowShowTable = false;

                    RheologyPointDataHelper.AddWaveformGraphDefinition(pdd, waveformGraphVariables1, Resources.PointDataTorqueDisplacement, resultsMatrix);

                    //Add the normal force vs normalDisplacement charts
                    RheologyPointDataHelper.AddWaveformGraphDefinition(pdd, waveformGraphVariables3, Resources.PointDataNormalForceDisplacement, resultsMatrix);

                    RheologyPointDataHelper.AddLissajousGraphDefinition(pdd, lissajousGraphVariables1, waveformGraphVariables1,
                        Resources.PointDataLissajousStressStrain, resultsMatrix);

                   RheologyPointDataHelper.AddLissajousGraphDefinition(pdd, lissajousGraphVariables2, waveformGraphVariables4,
                        Resources.PointDataLissajousNormalStressStrain, resultsMatrix);
                }
                else if (pointDataType == PointGraphTypeStepFlowRate)
                {
                    pdd = RheologyPointDataHelper.GetXYDataDefinition(PointGraphTypeStepFlowRate, stepFlowRateVariables);
                    // Step flow rate is the only layout here that turns on the table view. Step
                    // stress keeps whatever setting GetXYDataDefinition returns.
                    pdd.AllowShowTable = true;
                }
                else if (pointDataType == PointGraphTypeStepStress)
                {
                    pdd = RheologyPointDataHelper.GetXYDataDefinition(PointGraphTypeStepStress, stepStressVariables);
                }
                else if(pointDataType==PointGraphLevellingCalibration)
                {
                    // Built with the levelling calibration type id, so PointDataType matches the
                    // requested one.
                    pdd = RheologyPointDataHelper.GetXYDataDefinition(PointGraphLevellingCalibration, levellingCalibrationVariables);
    
                     //Make Y axis use linear ticks for this graph
                    PointDataGraphDefinition point= pdd.GetGraphDefinition(0);
                     // Assumes the XY definition holds at least one graph, with index 0 being its
                     // only graph.
                     point.DoDisplayTicksY = true;
                }

                return pdd;
            }

            public ResultsMatrix LastWaveformMatrix { get; set; }

            /// <summary>
            /// Throws on every call, so waveform matrices cannot be handed to this class.
            /// </summary>
            public void SetLastWaveformMatrix(ResultsMatrix rm, Guid dataPointDef)
            {
                throw new NotSupportedException();
            }

            public Guid LastPointGraphType { get; set; }

            public bool DefaultToLiveDisplay => false;

            /// <summary>
            /// The add and remove accessors are empty, so subscribing stores nothing and no handler
            /// is ever called.
            /// </summary>
            public event GeneralInstrument.WaveformMatrixChange OnWaveformChange
            {
                add { }
                remove{ }
            }
        }
 }
