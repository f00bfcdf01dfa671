/*
 * Fits one parameter, exposed as Ea, to shift data. BespokeInitializationPrologue finds the
 * reference temperature, GuessStartParameters seeds Ea with a straight-line fit, and
 * GenerateTheoreticalCurve evaluates exp(-Ea/8.31451 * (1/Tr' - 1/(x+273.15))), where Tr' is the
 * reference temperature plus 273.15.
 */
using System;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.TTS
{

    public class ArrheniusTTSStep : RheologyWizardStep
    {
        /// <summary>
        /// Both indices are 0 but address different lists: Ea is Parameters[0], the reference
        /// temperature OutputParameters[0].
        /// </summary>
        const int ActivationEnergyIndex = 0;
		const int ReferenceTemperatureIndex = 0;
		double _oneOverReferenceTemperature;
		
		public double Ea
        {
            get { return Parameters[ActivationEnergyIndex].OutputValue; }
        }


        public ArrheniusTTSStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }

        protected override void GuessStartParameters()
        {
            TAMatrix xy = new TAMatrix();
            xy.CopyFrom(matrix);
            int rowcount = xy.RowCount;
            for (int i = rowcount - 1; i >= 0; i--)
            {
                // Linearises the model: x becomes (1/Tr' - 1/(x+273.15))/8.31451 and y becomes ln
                // y, so a y of 0 gives negative infinity and a negative y gives NaN.
                xy[i, 0] = (_oneOverReferenceTemperature - 1.0 / (xy[i, 0] - -273.15)) / 8.31451;
                xy[i, 1] = Math.Log(xy[i, 1]); 
            }
            Statistics s = new Statistics(xy,0,1);
            // Ea is seeded from the negated regression slope divided by 1000.
            Parameters[0].OutputValue = - s.Slope/1000;
        }
		
		public override void GenerateTheoreticalCurve()
        {
            int rowcount = outputMatrix.RowCount;
            double ea = Parameters[0].OutputValue;
            for (int i = 0; i < rowcount; i++)
            {
                double x = outputMatrix[i, 0];
				double y = Math.Exp(-ea / 8.31451 * (_oneOverReferenceTemperature - 1.0 / (x - -273.15)));
				outputMatrix[i, 1] = y;
            }
		}

		protected override bool BespokeInitializationPrologue(IResultsZone zone, AnalysisVariables variables)
		{
			bool ok = base.BespokeInitializationPrologue(zone, variables);
			if (ok)
			{
				// Takes the temperature of the row whose ShiftedZoneId equals the zone's TTS
				// reference id; the loop does not stop, so the last match wins, and with no match
				// the value stays NaN.
				Guid referenceStepId = ((IHasScalars)zone).ScalarPool[ScalarIds.TTSReferenceZone].GetGuid();
				double referenceTemperatureKelvin = double.NaN;
				int count = zone.Matrix.PointCount;
				for (int i = 0; i < count; i++)
				{
					Guid id = zone.Matrix.GetGuid(VariableConstants.ShiftedZoneId, i);
					if (id == referenceStepId)
						referenceTemperatureKelvin = zone.Matrix.GetDouble(VariableConstants.Temperature, i);
				}
				OutputParameters[ReferenceTemperatureIndex].Value = referenceTemperatureKelvin;
				_oneOverReferenceTemperature = 1.0 / (referenceTemperatureKelvin - -273.15);
			}
			return ok;
		}
	}
}
