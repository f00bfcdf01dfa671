using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    /// <summary>
    /// Estimates the angular frequency of the strain signal from the spacing of its zero crossings
    /// around the midpoint between its maximum and minimum.
    /// </summary>
    internal static class CalculateFundamentalFreq
    {
        internal static double FrequencyFromZeroCrossing(IResultsZone zone)
        {
            double frequency = 0.0;
            int nzci = 0;
            int N = zone.Matrix.PointCount;

            bool isLinearTest = FTRheoHelpers.IsLinearTest(zone);
            Guid varGuid = VariablesManager.Instance.GetEquivalent(VariableConstants.Strain, isLinearTest);
            List<double> osc = zone.Matrix.GetDoubles(zone.Matrix.GetVariableIndex(varGuid), 0, N, true).ToList();
            var middle = (osc.Max() + osc.Min()) / 2;
            for (int ix = 0; ix < osc.Count; ix++)
            {
                osc[ix] -= middle;
            }

            List<int> zci_list= new List<int>();
            // Crossings less than 6 samples after the previous one are ignored, so noise near zero
            // is not counted twice.
            int minLastZCI = -5;  // Default value, don't require 5 pts between the first zci and the first index in osc.
            // This is because we want the zci to come between actual data points if possible.
            for (int ix = 0; ix < (N - 1); ix++)
            {
              double pt1 = osc[ix];
              double pt2 = osc[ix + 1];
              // Check if we have a zero crossing
              if (((pt1 < 0) && (pt2 >= 0)
                  || ((pt2 < 0) && (pt1 >= 0)))
                   && (ix - minLastZCI > 5))  // make sure the zci is not too close to the previous zci
              {
                zci_list.Add(ix + 1);
                minLastZCI = ix;
              }
            }
            int nzci_list = zci_list.Count;
            if (nzci_list < 2)
            {
                // With fewer than two crossings, the half-period is assumed to be half the zone.
                nzci = (int)Math.Ceiling((double)N / 2);
            }
            else if (nzci_list == 2)
            {
                nzci = zci_list[1] - zci_list[0];
            }
            else   // if there are more than 2 zero crossings we average over the number of waves
            {
                List<int> periods = new List<int>();
                for (int ix = 0; ix < (nzci_list - 1); ix++)
                    periods.Add(zci_list[ix+1] - zci_list[ix]);
                // Integer truncation of the mean half-period biases the frequency upward slightly.
                nzci = (int)periods.Average();    // average the length of each wave
            }
            var starttime = zone.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, 0);
            var endtime = zone.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, N-1);
            var deltaTime = (endtime - starttime) / (N - 1);
            // nzci is a half period in samples, so the period is 2*dt*nzci. Example: dt 0.01 s and
            // nzci 50 give 1 s, so ω = 2π rad/s.
            double w =  (2*deltaTime)*nzci;
            frequency = 2.0 * Math.PI / (w);
            return frequency;
        }
    }
}
