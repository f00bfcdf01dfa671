/*
 * Builds the display definitions (graphs and tables) for an AR instrument's point data, keyed by
 * graph-type GUIDs. It also remembers the last waveform matrix and raises an event when that
 * matrix changes. GetPointDataDefinition compares the requested GUID against the five public IDs
 * and hands off to one static builder; a GUID that matches none gives null. The waveform builder
 * passes the private variable arrays to RheologyPointDataHelper, and the steady-state builders do
 * the same through its XY helper. SetLastWaveformMatrix stores the graph type before the matrix,
 * so the change event reports the new type along with the new matrix.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public class ArPointDataDefinitions : IInstrumentPointData
    {
        #region Private Members
        /// <summary>
        /// Waveform variable pairs list the measured quantity first and its displacement second.
        /// Each Lissajous array holds the same two GUIDs in the opposite order, and the Lissajous
        /// helper receives both arrays.
        /// </summary>
        private static readonly Guid[] WaveformVariablesTorque =
        {
            ARVariableConstants.ARWaveformTorque,
            ARVariableConstants.ARWaveformDisplacement
        };
        private static readonly Guid[] LissajousGraphVariablesTorque =
        {
            ARVariableConstants.ARWaveformDisplacement,
            ARVariableConstants.ARWaveformTorque
        };
        private static readonly Guid[] WaveformVariablesForce =
        {
            ARVariableConstants.ARWaveformForce,
            ARVariableConstants.ARWaveformAxialDisplacement
        };
        private static readonly Guid[] LissajousGraphVariablesForce =
        {
            ARVariableConstants.ARWaveformAxialDisplacement,
            ARVariableConstants.ARWaveformForce
        };

        /// <summary>
        /// Pairs time with strain for the torque-flow XY definition. The velocity-flow array below
        /// pairs time with torque instead.
        /// </summary>
        private static readonly Guid[] SteadyStateTorqueFlowVariables =
        {
            ARVariableConstants.ARPointDataTimeSeconds,
            ARVariableConstants.ARPointDataStrain
        };

        private static readonly Guid[] SteadyStateVelocityFlowVariables =
        {
            ARVariableConstants.ARPointDataTimeSeconds,
            ARVariableConstants.ARPointDataTorque
        };
        /// <summary>
        /// Each graph-type ID is a private readonly field exposed through a static getter.
        /// GetPointDataDefinition compares incoming GUIDs against these getters to choose a
        /// builder.
        /// </summary>
        private static readonly Guid PointGraphTypeWaveformTorqueId = new Guid(" 5526D125-8B86-47f1-89E4-C1C1FE4E3288");
        public static Guid PointGraphTypeWaveformTorque => PointGraphTypeWaveformTorqueId;

        private static readonly Guid PointGraphTypeWaveformForceId = new Guid("{922457D2-0AFC-4DFD-8722-EC09291193B0}");
        public static Guid PointGraphTypeWaveformForce => PointGraphTypeWaveformForceId;

        private static readonly Guid PointGraphTypeStrainTryInformationId = new Guid(" 441EE9BA-A803-48e7-9880-F31F0639A33B");
        public static Guid PointGraphTypeStrainTryInformation => PointGraphTypeStrainTryInformationId;

        private static readonly Guid PointGraphTypeSteadyStateTorqueFlowInformationId = new Guid("{166B70A3-8E71-442e-895D-131EF4E6D7D1}");
        public static Guid PointGraphTypeSteadyStateTorqueFlowInformation => PointGraphTypeSteadyStateTorqueFlowInformationId;

        private static readonly Guid PointGraphTypeSteadyStateVelocityFlowInformationId = new Guid("{1FC2D6AF-FD3A-4d7c-87E8-EFBA564942FB}");
        public static Guid PointGraphTypeSteadyStateVelocityFlowInformation => PointGraphTypeSteadyStateVelocityFlowInformationId;
        #endregion

        #region IInstrumentPointData Implementation
        public Guid LastPointGraphType { get; set; }

        public bool DefaultToLiveDisplay => false;

        private ResultsMatrix _lastWaveformMatrix;

        public ResultsMatrix LastWaveformMatrix
        {
            get
            {
                return _lastWaveformMatrix;
            }

            // Every assignment raises OnWaveformChange, including null or an unchanged matrix. The
            // handler receives whatever LastPointGraphType holds at that moment, so the type must
            // be set first.
            set
            {
                _lastWaveformMatrix = value;

                OnWaveformChange?.Invoke(_lastWaveformMatrix, LastPointGraphType);
            }
        }

        public event GeneralInstrument.WaveformMatrixChange OnWaveformChange;

        /// <summary>
        /// Only the torque waveform ID selects the torque and displacement variables. Any other
        /// GUID, not just the force ID, falls through to the force and axial-displacement
        /// variables. GetPointDataDefinition limits calls to the two waveform IDs. Tables are
        /// turned off for both waveform kinds.
        /// </summary>
        public static PointDataDefinition GetWaveformPointDataDefinition(ResultsMatrix resultsMatrix, Guid pointDataType)
        {
            PointDataDefinition defintion = new PointDataDefinition { PointDataType = pointDataType, AllowShowTable = false };
            if (pointDataType == PointGraphTypeWaveformTorque)
            {
                RheologyPointDataHelper.AddWaveformGraphDefinition(defintion, WaveformVariablesTorque, Properties.Resources.PointDataTorqueDisplacement, resultsMatrix);
                RheologyPointDataHelper.AddLissajousGraphDefinition(defintion, LissajousGraphVariablesTorque, WaveformVariablesTorque, Properties.Resources.PointDataLissajousTorqueDisplacement, resultsMatrix);
            }
            else
            {
                RheologyPointDataHelper.AddWaveformGraphDefinition(defintion, WaveformVariablesForce, Properties.Resources.PointDataForceAmplitude, resultsMatrix);
                RheologyPointDataHelper.AddLissajousGraphDefinition(defintion, LissajousGraphVariablesForce, WaveformVariablesForce, Properties.Resources.PointDataLissajousForceAmplitude, resultsMatrix);
            }

            return defintion;
        }

        public static PointDataDefinition GetStrainTryInformationDataDefinition()
        {
            PointDataDefinition definition = new PointDataDefinition
                                                 {
                                                     PointDataType = PointGraphTypeStrainTryInformation,
                                                     AllowShowTable = false
                                                 };

            // Waveform display definition.
            PointDataGraphDefinition waveform = new PointDataGraphDefinition
                                                    {
                                                        XVariable = ARVariableConstants.TryNumber
                                                    };
            List<Guid> variables = new List<Guid> { VariableConstants.OscillatoryTorque };
            waveform.SetYVariables(0, variables);
            variables.Clear();
            variables.Add(VariableConstants.OscillatoryDisplacement);
            waveform.SetYVariables(1, variables);
            // The graph is flagged as a waveform and uses the X-width-window scaling mode.
            waveform.IsWaveform = true;
            waveform.AxisScalingMode = PointGraphScalingMode.ScaleXWidthWindow;
            definition.AddGraphDefinition(waveform);

            // A table holding the same two oscillatory variables is still added, even though
            // AllowShowTable stays false for this definition.
            PointDataTableDefinition table = new PointDataTableDefinition();
            table.Variables.Add(VariableConstants.OscillatoryTorque);
            table.Variables.Add(VariableConstants.OscillatoryDisplacement);
            definition.AddTableDefinition(table);
            return definition;
        }

        /// <summary>
        /// Unlike the waveform and strain-try definitions, both steady-state definitions switch
        /// AllowShowTable on after the XY helper builds them.
        /// </summary>
        public static PointDataDefinition GetSteadyStateTorqueFlowDataDefinition()
        {
            PointDataDefinition definition = RheologyPointDataHelper.GetXYDataDefinition(PointGraphTypeSteadyStateTorqueFlowInformation, SteadyStateTorqueFlowVariables);
            definition.AllowShowTable = true;
            return definition;
        }

        public static PointDataDefinition GetSteadyStateVelocityFlowDataDefinition()
        {
            PointDataDefinition definition = RheologyPointDataHelper.GetXYDataDefinition(PointGraphTypeSteadyStateVelocityFlowInformation, SteadyStateVelocityFlowVariables);
            definition.AllowShowTable = true;
            return definition;
        }

        /// <summary>
        /// Dispatch is by GUID equality in a fixed order. resultsMatrix is used only on the
        /// waveform branch; the other builders ignore it. An unrecognised type returns null, so
        /// callers must check for null before using the result.
        /// </summary>
        public PointDataDefinition GetPointDataDefinition(Guid pointDataType, ResultsMatrix resultsMatrix)
        {
            if (pointDataType == PointGraphTypeWaveformTorque || pointDataType == PointGraphTypeWaveformForce)
            {
                return GetWaveformPointDataDefinition(resultsMatrix, pointDataType);
            }
            else if (pointDataType == PointGraphTypeStrainTryInformation)
            {
                return GetStrainTryInformationDataDefinition();
            }
            else if (pointDataType == PointGraphTypeSteadyStateTorqueFlowInformation)
            {
                return GetSteadyStateTorqueFlowDataDefinition();
            }
            else if (pointDataType == PointGraphTypeSteadyStateVelocityFlowInformation)
            {
                return GetSteadyStateVelocityFlowDataDefinition();
            }
            
            return null;
        }

        /// <summary>
        /// The order matters here. Setting LastPointGraphType before LastWaveformMatrix means the
        /// event raised by the matrix setter carries this call's graph type rather than the
        /// previous one.
        /// </summary>
        public void SetLastWaveformMatrix(ResultsMatrix rm, Guid dataPointDef)
        {
            LastPointGraphType = dataPointDef;
            LastWaveformMatrix = rm;
        }
        #endregion
    }
}
