/*
 * Heat capacity standard built from user-entered tables. The spline is built on the first Cp call
 * and again after every Rebuild, so changes to the item's tables take effect only after the
 * factory invalidates this standard.
 */
using System.Diagnostics;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;

namespace CalroVex.ThermalCommon.Analysis
{
    public class CpUserVariable : CpRefInterpolated
    {
        /// <summary>
        /// TMin and TMax come from the item's user low and high limits.
        /// </summary>
        public CpUserVariable(HeatCapacityItem hci) : base(1, hci.UserLowLimit, hci.UserHighLimit)
        {
            Cpi = hci;
        }

        public override void Rebuild()
        {
            // Only clears the spline; the tables are read again on the next Cp call.
            cpSplineMatrix = null;
        }

        public HeatCapacityItem Cpi { get; set; }

        public override double Cp(double temp)
        {
            if (cpSplineMatrix == null)
            {
                buildSplineMatrix();
            }
            return base.Cp(temp);
        }

        /// <summary>
        /// Pairs TmpTable[i] with HtcTable[i] for every row of TmpTable, so HtcTable must have at
        /// least as many entries. If Cpi is null, no spline is built.
        /// </summary>
        private void buildSplineMatrix()
        {
            if (Cpi != null)
            {
                int bufCpiTable = Cpi.TmpTable.Count;
                var bufCpMatrix = new TAMatrix(bufCpiTable, 2);
                for (int i = 0; i < bufCpiTable; i++)
                {
                    bufCpMatrix[i, 0] = Cpi.TmpTable[i];
                    bufCpMatrix[i, 1] = Cpi.HtcTable[i];
                    var x = bufCpMatrix[i, 0];
                    var y = bufCpMatrix[i, 1];
                    Trace.WriteLine("    " + i.ToString() + " " + x.ToString() + " " + y.ToString());
                }

                cpSplineMatrix = new CubicSpline(bufCpMatrix, 0, 1);
                dump();
            }
        }

        /// <summary>
        /// Writes 100 evenly spaced samples from TMin upward to the trace output. Like FillRange,
        /// it stops one step short of TMax.
        /// </summary>
        private void dump()
        {
            var deltaT = (TMax - TMin) / 100.0;
            for (var i = 0; i < 100; i++)
            {
                var temp = TMin + i * deltaT;
                var cp = base.Cp(temp);
                Trace.WriteLine(i.ToString() + " " + temp.ToString() + " " + cp.ToString());
            }
        }
    }
}
