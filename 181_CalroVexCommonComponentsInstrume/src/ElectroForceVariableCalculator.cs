/*
 * Derives stress, strain and modulus columns for each row of an ElectroForce results matrix from
 * measured force, displacement and phase angle, using constants from the geometry.
 * AddCalculatedVariables first adds the output columns. Linear geometry gets extensional E and D
 * variables; shear geometry gets G and J variables. CalculateMatrix then fills every row. Within
 * CalculateRow the steps share fields. calculateGeometry sets kstrain and kstress,
 * calculateStresStrain uses them to set strain and stress, and the final step reads those, so the
 * steps must run in that order.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentElectroForce.Geometry;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    class ElectroForceVariableCalculator
    {
        private readonly ResultsMatrix matrix;
		/// <summary>
		/// Its CalcType selects linear or shear handling, and UpdateFactors changes its constants
		/// from row to row.
		/// </summary>
		private readonly IElectroForceGeometry geom;
        private List<Guid> calcVarList;
		/// <summary>
		/// kstrain and kstress hold the current row's geometry constants, and strain and stress its
		/// oscillatory values. Each CalculateRow call overwrites them.
		/// </summary>
		private double kstress;
		private double kstrain;
		private double stress;
		private double strain;

		public ElectroForceVariableCalculator(ResultsMatrix rm, IElectroForceGeometry g)
        {
            matrix = rm;
			geom = g;
        }

        public void AddCalculatedVariables()
        {
            // Columns already in the matrix are skipped, so calling this again adds no duplicates.
            calcVarList = getCalculatedVariableList();

            foreach (Guid id in calcVarList)
            {
                if (!matrix.ContainsVariable(id))
                {
                    matrix.AddVariable(id);
                }
            }
        }

        public void CalculateMatrix()
        {
            // Rows are processed in index order, each using its own Offset for the geometry
            // update.
            for (int irow = 0; irow < matrix.PointCount; irow++)
            {
                CalculateRow(irow);
            }
        }

		/// <summary>
		/// Lists the columns that CalculateRow writes: a set for linear or shear geometry, plus
		/// four columns written in both modes.
		/// </summary>
		private List<Guid> getCalculatedVariableList()
		{
			List<Guid> c = new List<Guid>();

			if (IsLinear)
			{
				c.Add(ElectroForceVariableConstants.MeanExtensionalStress);
				c.Add(ElectroForceVariableConstants.MeanExtensionalStrain);
				c.Add(ElectroForceVariableConstants.DesiredMeanExtensionalStrain);
				c.Add(ElectroForceVariableConstants.DesiredMeanExtensionalStress);
				c.Add(ElectroForceVariableConstants.DesiredOscillationExtensionalStrain);
				c.Add(ElectroForceVariableConstants.DesiredOscillationExtensionalStress);
				c.Add(RheologyVariableConstants.LinearStrainConstant);
				c.Add(RheologyVariableConstants.LinearStressConstant);
				c.Add(VariableConstants.ExtensionalOscillatoryStrain);
				c.Add(VariableConstants.ExtensionalOscillatoryStress);
				c.Add(VariableConstants.EStar);
				c.Add(VariableConstants.EPrime);
				c.Add(VariableConstants.EDoublePrime);
                c.Add(VariableConstants.DStar);
                c.Add(VariableConstants.DPrime);
                c.Add(VariableConstants.DDoublePrime);
			}
			else
			{
				c.Add(ElectroForceVariableConstants.MeanStrain);
				c.Add(ElectroForceVariableConstants.MeanStress);
				c.Add(ElectroForceVariableConstants.DesiredMeanStrain);
				c.Add(ElectroForceVariableConstants.DesiredMeanStress);
				c.Add(ElectroForceVariableConstants.DesiredOscillationStrain);
				c.Add(ElectroForceVariableConstants.DesiredOscillationStress);
				c.Add(RheologyVariableConstants.StrainConstant);
				c.Add(RheologyVariableConstants.StressConstant);
				c.Add(VariableConstants.OscillatoryStrain);
				c.Add(VariableConstants.OscillatoryStress);
				c.Add(VariableConstants.GStar);
				c.Add(VariableConstants.GPrime);
				c.Add(VariableConstants.GDoublePrime);
                c.Add(VariableConstants.JStar);
                c.Add(VariableConstants.JPrime);
                c.Add(VariableConstants.JDoublePrime);
			}

			// These four are added in both modes because the common step and both final steps
			// write them whatever the geometry.
			c.Add(VariableConstants.TanDelta);
			c.Add(VariableConstants.AngularFrequency);
            c.Add(ElectroForceVariableConstants.Hysteresis);
            c.Add(ElectroForceVariableConstants.PretensionRatio);

			return c;
		}
		//-----------------------------------------------------------

		public void CalculateRow(int irow)
		{
			calculateGeometry(irow);
			calculateStresStrain(irow);
			CalculateCommonVariables(irow);
			if (IsLinear)
			{
				calculateVariablesLinear(irow);
			}
			else
			{
				calculateVariablesShear(irow);
			}
		}
		//-----------------------------------------------------------

		private bool IsLinear
		{
			get { return geom.CalcType == GeometryCalcType.Linear; }
		}
		//-----------------------------------------------------------

		private void calculateGeometry(int irow)
		{
			// The row's Offset drives UpdateFactors, so the constants written below can differ per
			// row.
			double dist = matrix.GetDouble(ElectroForceVariableConstants.Offset, irow);
			geom.UpdateFactors(dist);

			if (IsLinear)
			{
				kstrain = geom.LinearStrainConstant;
				matrix.SetValue(RheologyVariableConstants.LinearStrainConstant, irow, kstrain);

				kstress = geom.LinearStressConstant;
				matrix.SetValue(RheologyVariableConstants.LinearStressConstant, irow, kstress);
			}
			else
			{
				kstrain = geom.StrainConstant;
				matrix.SetValue(RheologyVariableConstants.StrainConstant, irow, kstrain);

				kstress = geom.StressConstant;
				matrix.SetValue(RheologyVariableConstants.StressConstant, irow, kstress);
			}
		}
		//-----------------------------------------------------------

        private void CalculateCommonVariables(int irow)
        {
			double disp = matrix.GetDouble(ElectroForceVariableConstants.StaticDisp, irow);
			// Mean values scale by the same constants as oscillatory ones: static displacement
			// times kstrain, and mean force times kstress.
			matrix.SetValue(IsLinear ? ElectroForceVariableConstants.MeanExtensionalStrain : ElectroForceVariableConstants.MeanStrain, irow, disp * kstrain);

			double force = matrix.GetDouble(ElectroForceVariableConstants.MeanForce, irow);
			matrix.SetValue(IsLinear ? ElectroForceVariableConstants.MeanExtensionalStress : ElectroForceVariableConstants.MeanStress, irow, force * kstress);

			double oscForce = matrix.GetDouble(RheologyVariableConstants.OscForce, irow);
			double oscDisp = matrix.GetDouble(RheologyVariableConstants.OscAxialDisp, irow);
			double delta = matrix.GetDouble(VariableConstants.Delta, irow);
            // Hysteresis is pi times oscillatory force times oscillatory displacement times
            // sin(delta). For example, 10, 0.001 and delta = pi/2 give about 0.0314.
            matrix.SetValue(ElectroForceVariableConstants.Hysteresis, irow, Math.PI * oscForce * oscDisp * Math.Sin(delta));
            // With zero oscillatory force this is infinity, or NaN when the mean force is also
            // zero, as double division gives.
            matrix.SetValue(ElectroForceVariableConstants.PretensionRatio, irow, force / oscForce);

			double freq = matrix.GetDouble(VariableConstants.Frequency, irow);
			// Multiplies by 2 pi, so a frequency of 1.0 gives about 6.2832.
			matrix.SetValue(VariableConstants.AngularFrequency, irow, freq * Math.PI * 2);

            double desiredForce = matrix.GetDouble(ElectroForceVariableConstants.DesiredMeanForce, irow);
            matrix.SetValue(IsLinear ? ElectroForceVariableConstants.DesiredMeanExtensionalStress : ElectroForceVariableConstants.DesiredMeanStress, irow, desiredForce * kstress);

            double desiredDisp = matrix.GetDouble(ElectroForceVariableConstants.DesiredMeanDeflection, irow);
            matrix.SetValue(IsLinear ? ElectroForceVariableConstants.DesiredMeanExtensionalStrain : ElectroForceVariableConstants.DesiredMeanStrain, irow, desiredDisp * kstrain);

            double desiredOscDisp = matrix.GetDouble(ElectroForceVariableConstants.DesiredOscillationDisplacement, irow);
            matrix.SetValue(IsLinear ? ElectroForceVariableConstants.DesiredOscillationExtensionalStrain : ElectroForceVariableConstants.DesiredOscillationStrain, irow, desiredOscDisp * kstrain);

            double desiredOscForce = matrix.GetDouble(ElectroForceVariableConstants.DesiredOscillationForce, irow);
            matrix.SetValue(IsLinear ? ElectroForceVariableConstants.DesiredOscillationExtensionalStress : ElectroForceVariableConstants.DesiredOscillationStress, irow, desiredOscForce * kstress);
		}

		/// <summary>
		/// Sets the shared strain and stress fields that the linear or shear step reads next.
		/// </summary>
		private void calculateStresStrain(int irow)
		{
			var disp = matrix.GetDouble(RheologyVariableConstants.OscAxialDisp, irow);
			var force = matrix.GetDouble(RheologyVariableConstants.OscForce, irow);

			strain = kstrain * disp;
			stress = kstress * force;

			if (IsLinear)
			{
				matrix.SetValue(VariableConstants.ExtensionalOscillatoryStrain, irow, strain);
				matrix.SetValue(VariableConstants.ExtensionalOscillatoryStress, irow, stress);
			}
			else
			{
				matrix.SetValue(VariableConstants.OscillatoryStrain, irow, strain);
				matrix.SetValue(VariableConstants.OscillatoryStress, irow, stress);
			}
		}

		//-----------------------------------------------------------
		private void calculateVariablesLinear(int irow)
		{
			var delta = matrix.GetDouble(VariableConstants.Delta, irow);
			// E* = stress / strain. Stress 2000 and strain 0.01 give 200000. With delta = pi/6, E'
			// is about 173205, E'' 100000 and tan delta about 0.577. Zero strain makes E*, E', E''
			// and tan delta all NaN.
			var stressStar = (strain == 0) ? double.NaN : stress / strain;   // EStar
			var stressStarStress = (!Double.IsNaN(stressStar)) ? stressStar * Math.Cos(delta) : double.NaN;   // EPrime
			var stressStarStrain = (!Double.IsNaN(stressStar)) ? stressStar * Math.Sin(delta) : double.NaN;   // EDoublePrime

			// tan delta is also NaN when E' is exactly 0, as happens with zero stress.
			var tanDelta = (!Double.IsNaN(stressStarStrain) && !Double.IsNaN(stressStarStress) && stressStarStress != 0) ? stressStarStrain / stressStarStress : double.NaN;

			// D* is 1/E*, which is 5e-6 in the example above. A NaN E* gives NaN. A zero E* gives
			// an infinite D*, and D' and D'' follow through cos and sin of delta.
			var dStar = 1.0 / stressStar;
			var dPrime = dStar * Math.Cos(delta);
			var dDoublePrime = dStar * Math.Sin(delta);

			matrix.SetValue(VariableConstants.EStar, irow, stressStar);
			matrix.SetValue(VariableConstants.EPrime, irow, stressStarStress);
			matrix.SetValue(VariableConstants.EDoublePrime, irow, stressStarStrain);

            matrix.SetValue(VariableConstants.DStar, irow, dStar);
            matrix.SetValue(VariableConstants.DPrime, irow, dPrime);
            matrix.SetValue(VariableConstants.DDoublePrime, irow, dDoublePrime);

			matrix.SetValue(VariableConstants.TanDelta, irow, tanDelta);
		}
		//-----------------------------------------------------------

		private void calculateVariablesShear(int irow)
		{
			// Uses the same arithmetic as the linear step but writes the shear columns: G* =
			// stress / strain, G' and G'' from cos and sin of delta, and J* = 1/G*.
			var delta = matrix.GetDouble(VariableConstants.Delta, irow);
			var stressStar = (strain == 0) ? double.NaN : stress / strain;  // GStar
			var stressStarStress = (!Double.IsNaN(stressStar)) ? stressStar * Math.Cos(delta) : double.NaN;  // GPrime
			var stressStarStrain = (!Double.IsNaN(stressStar)) ? stressStar * Math.Sin(delta) : double.NaN;  // GDoublePrime

            var tanDelta = (!Double.IsNaN(stressStarStrain) && !Double.IsNaN(stressStarStress) && stressStarStress != 0) ? stressStarStrain / stressStarStress : double.NaN;

            var jStar = 1.0 / stressStar;
            var jPrime = jStar * Math.Cos(delta);
            var jDoublePrime = jStar * Math.Sin(delta);

			matrix.SetValue(VariableConstants.GStar, irow, stressStar);
			matrix.SetValue(VariableConstants.GPrime, irow, stressStarStress);
			matrix.SetValue(VariableConstants.GDoublePrime, irow, stressStarStrain);

            matrix.SetValue(VariableConstants.JStar, irow, jStar);
            matrix.SetValue(VariableConstants.JPrime, irow, jPrime);
            matrix.SetValue(VariableConstants.JDoublePrime, irow, jDoublePrime);

			matrix.SetValue(VariableConstants.TanDelta, irow, tanDelta);
		}
	}
}
