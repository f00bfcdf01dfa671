/*
 * Records timestamped samples as two parallel lists: elapsed seconds in X and values in FX. It
 * turns them into a two-column ResultsMatrix whose first column is measurement time and whose
 * second is the log's Guid. RTDataLog builds that matrix on demand through BuildMatrix, while
 * RTDataLogMatrix keeps a live matrix filled point by point as each sample arrives. Flush empties
 * the lists, and in the subclass the live matrix too, so the next Add restarts the clock.
 */
namespace CalroVex.CommonComponents.InstrumentAresG2
{
    using System;
    using System.Collections.Generic;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.CommonComponents.ResultsHandler;

    // utility for 2d data logging

    public class RTDataLog
    {
        public RTDataLog(Guid id)
        {
            this.id = id;
            x = new List<double>();
            fx = new List<double>();
        }

        public void Flush()
        {
            x.Clear();
            fx.Clear();
        }

        public List<double> X { get { return x; } }

        public List<double> FX { get { return fx; } }

        public void Add(double y)
        {
            double xVal = 0.0;
            // The first sample after construction or Flush fixes the start time and gets x = 0.
            // Later samples get the seconds elapsed since then, so a sample taken 1.5 s after the
            // first gets x = 1.5.
            if (x.Count == 0)
            {
                dtStart = DateTime.Now;
            }
            else
            {
                xVal = (DateTime.Now - dtStart).TotalSeconds;
            }
            x.Add(xVal);
            fx.Add(y);
        }

        public ResultsMatrix BuildMatrix(double scaleFactor)
        {
            ResultsMatrix rm = new ResultsMatrix();
            rm.AddVariable(RheologyVariableConstants.ProcedureMeasurementTime, ValueStorageType.Double);
            rm.AddVariable(id, ValueStorageType.Double);
            int count = x.Count - 1;
            // With zero or one sample, the returned matrix has both variables defined but no
            // points.
            if (x.Count > 1)
            {
                rm.AddPoint(count);
                for (int i = 0; i < count; i++)
                {
                    rm.SetValue(0, i, x[i]); // fast axis
                    rm.SetValue(1, i, scaleFactor *fx[i]); // slow axis
                }
            }
            return rm;
        }

        protected readonly List<double> fx;

        protected readonly List<double> x;
        private readonly Guid id;
        private DateTime dtStart;
    }

    public class RTDataLogMatrix : RTDataLog
    {
        public RTDataLogMatrix(Guid id) : base(id)
        {
            this.ScaleFactor = 1.0; 
            rm = new ResultsMatrix();
            rm.AddVariable(RheologyVariableConstants.ProcedureMeasurementTime, ValueStorageType.Double);
            rm.AddVariable(id, ValueStorageType.Double);
        }

        public double ScaleFactor { get; set; }

        public ResultsMatrix Matrix
        {
            get
            {
                return rm;
            }
        }

        /// <summary>
        /// This hides rather than overrides the base Add, so a call made through an RTDataLog
        /// reference runs only the base version and does not touch the live matrix.
        /// </summary>
        public new void Add(double y)
        {
            base.Add(y);

            using (Transaction rt = Transaction.On(rm))
            {
                // Before AddPoint, PointCount equals the index of the sample base.Add just
                // appended, as long as the lists and the matrix change only together through these
                // methods. The scale factor is applied here, so a later ScaleFactor change leaves
                // stored points as they were.
                int count = rm.PointCount;
                rm.AddPoint();
                rm.SetValue(0, count, x[count]); //time
                rm.SetValue(1, count, this.ScaleFactor * fx[count]); //data
            }
        }

        public new void Flush()
        {
            base.Flush();
            rm.RemoveAllPoints();
        }

        private readonly ResultsMatrix rm;
    }
}
