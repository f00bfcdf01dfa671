namespace CalroVex.InstrumentTriosMercurySDT {
   using System;

   using CalroVex.CommonComponents.Analysis.ThermalTransforms;
   using CalroVex.CommonComponents.General;
   using CalroVex.CommonComponents.ResultsHandler;
   using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
   using CalroVex.CommonComponents.Variables;
   using CalroVex.CommonComponents.Variables.Graph;
   using CalroVex.ThermalCommon;
   using CalroVex.ThermalCommon.Analysis;

   /// <summary>
   ///  The Results Matrix Calculator is responsible for calculating results parameters.
   ///  It is also responsible for adding these parameters into the results matrix, so
   ///  they can be used by other algorithms within the TRIOS Core Services.
   /// </summary>
   public class ResultsMatrixCalculatorMercurySdt : ResultsMatrixCalculatorThermal {

      /// <summary>
      /// Initializes a new instance of the ResultsMatrixCalculatorMercurySdt class.
      /// </summary>
      /// <param name="matrix">The results matrix to calculate against.</param>
      public ResultsMatrixCalculatorMercurySdt(ResultsMatrix matrix)
         : base(matrix) {
      }

      protected override void GetTemperatureDataDefaults(int rampTypeIn, ref GraphAxisDefaultsCollection defaultsList) {

         if (rampTypeIn == (int)ThermalRampType.IsothermalDeltaTMVFC) {
            defaultsList.AddVariable(GraphAxis.X, ThermalVariableConstants.SampleTempRawC);
            defaultsList.AddVariable(GraphAxis.Y1, ThermalVariableConstants.HeatFlowDeltaTUV);
         }

         if (rampTypeIn == (int)ThermalRampType.IsothermalDeltaTMVFC) {
            defaultsList.AddVariable(GraphAxis.X, ThermalVariableConstants.SampleTempRawC);
            defaultsList.AddVariable(GraphAxis.Y1, ThermalVariableConstants.HeatFlowDeltaTUV);
         }
      }

      /// <summary>
      /// For the exotherm-direction item, a value stored on the sample is preferred; only when the
      /// sample lacks it is the file's own graph text item used, and the base calculator is the
      /// last fallback.
      /// </summary>
      public override Scalar GetGraphTextItem(Guid scalarId) {
         Scalar scalar = null;

         if (Matrix.File != null) {
            if (scalarId == ScalarIds.IsExothermDown) {
               Sample sample = ((IHasSample)Matrix.File).Sample;

               // If results sample info has the value, use that. Otherwise,
               // use calib vals for target sample info.
               if (sample != null) {
                  if (!sample.ScalarPool.ContainsScalar(scalarId)) {
                     scalar = ((IResultsFileMain)Matrix.File).GetGraphTextItem(scalarId);
                  }
               }
               if (scalar == null) {
                  scalar = base.GetGraphTextItem(scalarId);
               }
            } else {
               scalar = base.GetGraphTextItem(scalarId);
            }
         } else {
            // With no file attached a generic string scalar is returned, so callers never receive
            // null.
            scalar = new Scalar(ScalarIds.GenericString); // Dummy return to prevent access violations
         }

         return scalar;
      }

      /// <summary>
      /// Tells the instrument-specific matrix calculator what variables it requires.
      /// </summary>
      protected override void PopulateInstrumentVariablesRequiredBy() {

         // Both heat-capacity standards are computed from temperature, so temperature must be
         // available before either is calculated.
         PopulateVariablesRequiredBy(ThermalVariableConstants.HeatCapacitySapphire, VariableConstants.Temperature);
         PopulateVariablesRequiredBy(ThermalVariableConstants.HeatCapacityPolystyrene, VariableConstants.Temperature);

      }

      /// <summary>
      /// Reads the temperature at the given point and returns the reference heat capacity there, or
      /// NaN when no standard matches the variable.
      /// </summary>
      protected override double CalcCpValue(Guid variableId, int pointNumber) {
         double tempC = this.Matrix.GetDouble(VariableConstants.Temperature, pointNumber);
         if (variableId == ThermalVariableConstants.HeatCapacitySapphire) {
            // Sapphire uses the SDT-specific formula, scaled by the kJ-to-J constant to give
            // J/g*K.
            return CalroVex.CommonComponents.Analysis.ThermalUtils.CalculateSdtHeatCapacity(tempC) * UnitConversionConstants.KJ_TO_J;  // J/g*K
         } else {
            ICpStandardEx cpStandard = GetCpStandard(variableId);
            if (cpStandard == null) {
               return double.NaN;
            }

            // Any other standard, such as polystyrene, is looked up through the variable factory
            // and evaluated at the same temperature.
            return cpStandard.Cp(tempC);
         }
      }

      protected override ICpStandardEx GetCpStandard(Guid variableId) {
         return CpStandardVariableFactory.Instance.FromVariable(variableId);
      }
   }
}
