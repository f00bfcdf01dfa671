/*
 * A thermal results-matrix calculator for NG files that overrides how Cp standard variables are
 * obtained. It takes the user Cp variable list and Cp standards from CpStandardVariableFactory.
 * For Cp ramps it picks default temperature and heat-flow variables from the data file's selected
 * heat-flow channel. It also registers Temperature as required by the sapphire and polystyrene Cp
 * variables and by each user Cp variable.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;

namespace CalroVex.ThermalGeneral
{
    public class ResultsMatrixCalculatorThermalNG : ResultsMatrixCalculatorThermal
    {
        public ResultsMatrixCalculatorThermalNG(ResultsMatrix matrix) : base(matrix)
        {
        }

        protected override void InitializeUserCpStandardsVariables()
        {
            // This fills the list that PopulateInstrumentVariablesRequiredBy later iterates.
            _userCpStandardVariableList = CpStandardVariableFactory.Instance.GetCpUserVariables();
        }
        protected override ICpStandardEx GetCpStandard(Guid variableId)
        {
            return CpStandardVariableFactory.Instance.FromVariable(variableId);
        }

        protected override void GetTemperatureDataDefaults(int rampTypeIn, ref GraphAxisDefaultsCollection defaultsList)
        {
            // These stay as the defaults when the file has no usable channel preference or names
            // an unrecognised channel.
            Guid tempId = VariableConstants.Temperature;
            Guid flowId = VariableConstants.HeatFlow;
            // Only Cp and Cp2 ramps get defaults here, so any other ramp type leaves the list
            // unchanged.
            if (rampTypeIn == (int)DataFileInfoConstants.RampType.Cp || rampTypeIn == (int)DataFileInfoConstants.RampType.Cp2)
            {
                if (Matrix.Zone != null && ((IResultsZoneMain)Matrix.Zone).File is ResultsFileThermalNG)
                {
                    ResultsFileThermalNG file = ((IResultsZoneMain)Matrix.Zone).File as ResultsFileThermalNG;
                    // The SelectHeatFlow preference is read by field name; a missing field or
                    // another type gives null and keeps the defaults.
                    TAListSet<string> datachannel = iiAccessor.GetObjectField("SelectHeatFlow", file.DatafileInfo.Preferences) as TAListSet<string>;
                    if (datachannel != null && datachannel.selections.Length > 0)
                    {
                        // Only the first selection is used, and it indexes into the channel names.
                        // For example, selections [1] with items [T1Filt, T4Filt] picks T4Filt.
                        int index = datachannel.selections[0];
                        if (datachannel.items.Length > index)
                        {
                            string selection = datachannel.items[index];
                            if (selection == "Signal.DSC.HeatFlowT1Filt")
                            {
                                tempId = ThermalVariableConstants.SampleTCUncalib;
                                flowId = ThermalVariableConstants.NormalizedHeatFlowT1Filt;
                            }
                            else if (selection == "Signal.DSC.HeatFlowT4Filt")
                            {
                                tempId = ThermalVariableConstants.SampleTCUncalib;
                                flowId = ThermalVariableConstants.NormalizedHeatFlowT4Filt;
                            }
                            // T4P does not use SampleTCUncalib, it uses the sample pan temperature
                            if (selection == "Signal.DSC.HeatFlowT4P")
                            {
                                tempId = ThermalVariableConstants.SamplePanTCUncalib;
                                flowId = ThermalVariableConstants.NormalizedHeatFlowT4PFilt;
                            }
                        }
                    }
                    // Temperature goes in at index 0 and heat flow at index 2.
                    defaultsList.AddVariable(0, tempId);
                    defaultsList.AddVariable(2, flowId);
                }
                else if (Matrix.Zone != null && ((IResultsFileEx)((IResultsZoneMain)Matrix.Zone).File).IsThermalResultsFile)
                {
                    // Other thermal results files have no channel preference to read, so all three
                    // filtered heat-flow variables are offered at index 2.
                    defaultsList.AddVariable(0, ThermalVariableConstants.SampleTCUncalib);
                    defaultsList.AddVariable(2, ThermalVariableConstants.NormalizedHeatFlowT1Filt);
                    defaultsList.AddVariable(2, ThermalVariableConstants.NormalizedHeatFlowT4Filt);
                    defaultsList.AddVariable(2, ThermalVariableConstants.NormalizedHeatFlowT4PFilt);
                }
            }
        }

        protected override void PopulateInstrumentVariablesRequiredBy()
        {
            PopulateVariablesRequiredBy(ThermalVariableConstants.HeatCapacitySapphire,
                VariableConstants.Temperature);
            PopulateVariablesRequiredBy(ThermalVariableConstants.HeatCapacityPolystyrene,
                VariableConstants.Temperature);
            // Each user Cp variable collected by InitializeUserCpStandardsVariables also requires
            // Temperature.
            foreach (Guid userCp in _userCpStandardVariableList)
                PopulateVariablesRequiredBy(userCp, VariableConstants.Temperature);
        }
    }
}
