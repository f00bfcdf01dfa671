/*
 * Fits a cubic spline of activation energy against reaction conversion from one results zone, then
 * samples it over an evenly spaced conversion range. The constructor builds the spline that
 * BuildConversion reads, and each BuildConversion call replaces the sampled table, whose time
 * column starts at zero.
 */
using CalroVex.CommonComponents.ResultsHandler;
using System.Collections.Generic;

using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    public class MFKConversion
    {
        private readonly CubicSpline mfkSpline;
        private TAMatrix mfkConv;

        private const int iConv = 0;
        private const int iEa = 1;
        const int iTime = 2;

        private readonly List<System.Guid> mfkEaVars = new List<System.Guid>() 
        { AnalysisThermalVariableConstants.ReactionConversion,  VariableConstants.ActivationEnergy };

        public MFKConversion(IResultsZone mfkZone)
        {
            TAMatrix mfkSelected = new TAMatrix(mfkZone.Matrix, mfkEaVars, false);
            mfkSpline = new CubicSpline(mfkSelected, iConv, iEa);
        }

        public void BuildConversion(double convInit, double convFinal, int ipts)
        {
            mfkConv = new TAMatrix(ipts, 3);
            // Both ends are included: convInit 0.1, convFinal 0.9 and ipts 5 give delta 0.2 and
            // rows at 0.1, 0.3, 0.5, 0.7 and 0.9.
            double delta = (convFinal - convInit) / (ipts - 1);

            for (int i = 0; i < ipts; i++)
            {
                double x = convInit + i * delta;
                mfkConv[i, iConv] = x;
                mfkConv[i, iEa] = mfkSpline.Interpolate(x);
                mfkConv[i, iTime] = 0.0;
            }
 
        }
    }
}
