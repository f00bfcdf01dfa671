using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MathNet.Numerics.Interpolation;
using ZedGraph;
using System.IO;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;

namespace CalroVex.AresLog.AresLogControls
{
    internal class ZedPlotMatrix
    {
        const string fmtStr = "G8";

        Dictionary<string, CubicSpline> SplineSet { get; set; }
        double XMax { get; set; }
        double XMin { get; set; }
        List<double> XOffsets { get; set; }

        /// <summary>
        /// Each series needs at least one point, since the first and last points are read
        /// unguarded; the Akima spline may demand more.
        /// </summary>
        internal ZedPlotMatrix(Dictionary<TocDef, RollingPointPairList> ppd)
        {
            // first compute the size of the matrix
            // this requires us to find the spline set and x-min and x-max

            SplineSet = new Dictionary<string, CubicSpline>();
            XOffsets = new List<double>();

            // Start inverted so the first series always sets both bounds.
            XMin = Double.MaxValue;
            XMax = Double.MinValue;
            foreach (TocDef td in ppd.Keys)
            {
                RollingPointPairList rl = ppd[td];
                int dataLen = rl.Count;
                string baseName = TartWrap.GetName(td);
                if (rl[0].X < XMin)
                {
                    XMin = rl[0].X;
                }

                // Assumes each series is sorted by X, so its last point is its largest X.
                if (rl[dataLen - 1].X > XMax)
                {
                    XMax = rl[dataLen - 1].X;
                }

                double[] x, y;
                x = new double[dataLen];
                y = new double[dataLen];

                // Each spline is built on X shifted to start at zero; the matching offset in
                // XOffsets must be subtracted again when sampling.
                double baseX = rl[0].X;
                for (int k = 0; k < dataLen; ++k)
                {
                    // create an x-column from the data in span [0, maxX-baseX];
                    x[k] = rl[k].X - baseX;
                    y[k] = rl[k].Y;
                }
                CubicSpline cs = CubicSpline.InterpolateAkima(x, y);
                SplineSet.Add(baseName, cs);
                // XOffsets follows the dictionary's enumeration order; buildMatrix relies on
                // SplineSet.Keys enumerating in that same order.
                XOffsets.Add(baseX);
            }
        }

        internal bool SaveToRadFile(string fileName, double deltaTime)
        {
            // With one series or none, no combined file is written and false is returned.
            if (SplineSet.Count > 1)
            {
                List<List<double>> dataMatrix = buildMatrix(deltaTime);
                List<string> nameList = new List<string>();

                foreach (string s in SplineSet.Keys)
                {
                    nameList.Add(s);
                }

                int ncolumns = dataMatrix.Count;
                int nrows = dataMatrix[0].Count;

                using (StreamWriter sw = System.IO.File.CreateText(fileName))
                {
                    // Header: a zero line, row count, column count, then a name and unit line for
                    // the time column and for each series.
                    sw.WriteLine("0");
                    sw.WriteLine(nrows);
                    sw.WriteLine(ncolumns);

                    sw.WriteLine("time");
                    sw.WriteLine("s");

                    foreach (string st in nameList)
                    {
                        sw.WriteLine(st);
                        sw.WriteLine("---");
                    }

                    StringBuilder builder = new StringBuilder();

                    for (int rowIdx = 0; rowIdx < nrows; ++rowIdx)
                    {
                        builder.Clear();
                        for (int colIdx = 0; colIdx < ncolumns; ++colIdx)
                        {
                            builder.Append(dataMatrix[colIdx][rowIdx].ToString(fmtStr));
                            if (colIdx < (ncolumns - 1))
                            {
                                builder.Append("\t");
                            }
                        }

                        sw.WriteLine(builder.ToString());
                    }
                }

                return true;
            }

            return false;
        }

        private List<List<double>> buildMatrix(double deltaTime)
        {
            // A zero or negative step would give a meaningless grid, so it falls back to 1.
            if (deltaTime <= 0.0)
            {
                deltaTime = 1.0;
            }

            // Rounds the span to the nearest step count, e.g. span 10, step 3 gives 3 rows at
            // XMin, XMin+3, XMin+6; XMax itself is not included.
            int dataLen = (int)((XMax - XMin) / deltaTime + 0.5);
            List<List<double>> retVal = new List<List<double>>();

            List<double> xColumn = new List<double>();
            for (int i = 0; i < dataLen; ++i)
            {
                xColumn.Add(XMin + i * deltaTime);
            }

            retVal.Add(xColumn);

            int sidx = 0;
            foreach (string st in SplineSet.Keys)
            {
                CubicSpline spline = SplineSet[st];
                double xoffset = XOffsets[sidx++];
                List<double> yValues = new List<double>(xColumn.Count);
                for (int idx = 0; idx < dataLen; ++idx)
                {
                    // Grid points before this series starts or after it ends are extrapolated by
                    // the spline.
                    yValues.Add(spline.Interpolate(xColumn[idx] - xoffset));
                }

                retVal.Add(yValues);
            }

            return retVal;
        }
    }
}
