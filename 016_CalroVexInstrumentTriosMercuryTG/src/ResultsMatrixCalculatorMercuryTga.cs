using System;
using System.Linq;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonTestService.Enums;

using CalroVex.ThermalCommon;
using CalroVex.Common.LegacyTriFileFormat;


namespace CalroVex.InstrumentTriosMercuryTGA
{
    public class ResultsMatrixCalculatorMercuryTga : ResultsMatrixCalculatorThermal
    {
        #region ---------------GENERAL SECTION----------------

        #region Initialization
        public ResultsMatrixCalculatorMercuryTga(ResultsMatrix matrix) : base(matrix)
        {
        }
        #endregion
        #region Data Handling Methods

        /// <summary>
        /// Adds the Default Dependent Variables to be displayed for this Result Type, 
        /// both on the Framework as well as when exporting to Excel.
        /// </summary>
        protected override void GetTemperatureDataDefaults(int rampTypeIn, ref GraphAxisDefaultsCollection defaultsList)
        {
            // Temperature and heat-flow axes are only added for DTA and CT ramps; other ramp types
            // leave the list unchanged.
            if ((RampType)rampTypeIn == InstrumentTriosMercuryTGA.RampType.DTA ||
                (RampType)rampTypeIn == InstrumentTriosMercuryTGA.RampType.CT)
            {
                defaultsList.AddVariable(GraphAxisDefaultsCollection.Y1, ThermalVariableConstants.SampleTempRawC);
                defaultsList.AddVariable(GraphAxisDefaultsCollection.Y2, ThermalVariableConstants.HeatFlowDeltaTUV);
            }
        }
        /// <summary>
        /// Is The Property A "IsStandard" Property
        /// </summary>
        /// <param name="variable">The variable to check</param>
        /// <returns>True if the variable is a standard variable</returns>
        public override bool IsStandardVariable(Guid variable)
        {
            // Retrieve the Default
            var standard = base.IsStandardVariable(variable);
            // Whatever the base class marks as standard stays standard, and the checks below never
            // override it.
            if (standard) return standard;

            // Any variable other than activation energy that the base does not treat as standard
            // is reported as non-standard.
            if (variable != ThermalVariableConstants.MTGA_ActivationEnergykJ)
                return false;

            // If its an MTGA_ActivationEnergy check whether the procedure holds an off-gas segment
            if (((Matrix.Zone.File as ResultsFileMercury)!.TestObject != null))
            {
                // Activation energy counts as standard only when the procedure has at least one
                // off-gas segment.
                standard = (((Matrix.Zone.File as ResultsFileMercury)!.TestObject.Procedure).Segments.Any(x => x.Type == SegmentType.OffGas));
            }
            return standard;
        }
        #endregion
        #endregion GENERAL SECTION
    }
}
