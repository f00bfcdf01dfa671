/*
 * Fits the two constants C1 and C2 to shift data. BespokeInitializationPrologue stores the
 * reference temperature in OutputParameters[0], GuessStartParameters seeds fixed values, and
 * GenerateTheoreticalCurve evaluates 10^(-C1*(x-Tr)/(C2+x-Tr)) at each output temperature.
 */
using System;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.TTS
{
	public class WLFTTSStep : RheologyWizardStep
	{
		/// <summary>
		/// C1Index and C2Index address Parameters; ReferenceTemperatureIndex addresses
		/// OutputParameters.
		/// </summary>
		const int C1Index = 0;
		const int C2Index = 1;
		const int ReferenceTemperatureIndex = 0;
		
		public double C1
		{
			get { return Parameters[C1Index].OutputValue; }
		}

		public double C2
		{
			get { return Parameters[C2Index].OutputValue; }
		}

		public WLFTTSStep(AnalysisModel model, AnalysisStepDefinition definition)
			:
			base(model, definition)
		{
		}

		protected override void GuessStartParameters()
		{
			TAMatrix xy = new TAMatrix();
			xy.CopyFrom(matrix);
			
			//Skip fancy rough guess and simply start at 5 and 150, C1 and C2 according to WLF theory.
			Parameters[C1Index].OutputValue = 5;
			Parameters[C2Index].OutputValue = 150;
		}

		public override void GenerateTheoreticalCurve()
		{
			int rowcount = outputMatrix.RowCount;
			double c1 = Parameters[C1Index].OutputValue;
			double c2 = Parameters[C2Index].OutputValue;
			double referenceTemperature = OutputParameters[ReferenceTemperatureIndex].Value;
			for (int i = 0; i < rowcount; i++)
			{
				double x = outputMatrix[i, 0];
				// With C1 = 5, C2 = 150 and x - Tr = 50 the exponent is -250/200 = -1.25, so w is
				// about 0.056; at x = Tr, w is 1. Unlike the Arrhenius step, no 273.15 offset is
				// applied.
				double w = Math.Pow(10, -c1*(x - referenceTemperature)/(c2 + x - referenceTemperature));
				outputMatrix[i, 1] = w;
			}
		}

		protected override bool BespokeInitializationPrologue(IResultsZone zone, AnalysisVariables variables)
		{
			bool ok = base.BespokeInitializationPrologue(zone, variables);
			if (ok)
			{
				Guid referenceStepId = ((IHasScalars)zone).ScalarPool[ScalarIds.TTSReferenceZone].GetGuid();
				// The last row whose ShiftedZoneId matches the reference id supplies the
				// temperature; with no match it stays NaN and every curve value becomes NaN.
				double referenceTemperatureKelvin = double.NaN;
				int count = zone.Matrix.PointCount;
				for (int i = 0; i < count; i++)
				{
					Guid id = zone.Matrix.GetGuid(VariableConstants.ShiftedZoneId, i);
					if (id == referenceStepId)
						referenceTemperatureKelvin = zone.Matrix.GetDouble(VariableConstants.Temperature, i);
				}
				OutputParameters[ReferenceTemperatureIndex].Value = referenceTemperatureKelvin;
			}
			return ok;
		}
	}
}
