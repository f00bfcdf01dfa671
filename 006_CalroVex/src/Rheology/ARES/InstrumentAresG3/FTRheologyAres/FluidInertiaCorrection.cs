/*
 * Computes a fluid-inertia phase shift from gap, density, angular frequency and modulus gstar.
 */
using System;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    internal class FluidInertiaCorrection
    {
        // Up to this value of M no phase correction is applied
        private const double MinPhaseCorrM = 0.1;
        private const double halfPhase = (Math.PI / 4);

 
        internal static double PhaseShift(double gap, double density, double omega, double gstar)
        {
            double phaseShift = 0.0;

            if ((gstar > 0) && (density > 0))
            {
                // Non-positive gstar or density, or M = √(ρ/G*)·ω·gap at or below 0.1, leave the
                // shift at zero.
                double M = Math.Sqrt(density / gstar) * omega * gap;

                if (M > MinPhaseCorrM)
                {
                    phaseShift = -halfPhase + Math.Atan(Math.Tanh(M * Math.Sin(halfPhase)) / Math.Tan(M * Math.Cos(halfPhase)));
                }
            }
            return phaseShift;
        }
    }
}
