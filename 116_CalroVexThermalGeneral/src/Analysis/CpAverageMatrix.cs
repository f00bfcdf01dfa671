using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.ThermalGeneral.Analysis
{
    /// <summary>
    /// Create common xVar values for the set of results, calc avg and stddev of resulting yvar values.
    /// Cooling results vary widely at the endpoints, so the results have to be confined to the widest
    /// set of points common to all the spectra, and additionaly excluding zero's. 
    /// </summary>
    public class CpAverageMatrix:AvgXYMatrix
    {

        /// <summary>
        /// Averages with NaN x bounds passed to the base class, so the common range comes from the
        /// matrices themselves.
        /// </summary>
        public CpAverageMatrix(List<ResultsMatrix> rms, Guid xVar, Guid yVar, int numberOfPoints):
            base(rms, xVar, yVar, numberOfPoints, 3, double.NaN,double.NaN)
        { }

        /// <summary>
        /// Keeps only the rows from the first to the last non-zero y value. Zeros in between are
        /// kept, and only the x and y columns are copied. Fewer than two such rows marks the matrix
        /// invalid and returns it unchanged.
        /// </summary>
        protected override TAMatrix ProcessMatrix(TAMatrix m)
        {
            int pts = m.RowCount; 
            int indStart = -1;
            for (int i = 0; i < pts; i++)
            {
                if (m[i, 1].NotZeroish())
                {
                    indStart = i;
                    break; 
                }
            }

            int indEnd = -1;
            for (int i = pts - 1; i >= 0; i--)
            {
                if (m[i, 1].NotZeroish())
                {
                    indEnd = i;
                    break; 
                }
            }
            int retNum = (indEnd - indStart + 1); 
            TAMatrix retMat; 
            if (retNum > 1 && indStart != -1 && indEnd != -1)
            {

                retMat = new TAMatrix(retNum, m.ColumnCount);
                for (int j = 0; j < retNum; j++)
                {
                    retMat[j,0] = m[j + indStart, 0];
                    retMat[j, 1] = m[j + indStart, 1]; 
                }
                IsValid = true;
            }
            else
            {
                IsValid = false; 
                retMat = m; 
            }
            return retMat; 
        }
    }
}
