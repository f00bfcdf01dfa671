/*
 * Holds one RTDataLogMatrix per Guid given at construction and routes incoming scalar values to
 * the matching log while logging is on. Turning LogOn on clears every log. Then, if a point data
 * object was supplied and Trigger is DataLogOnTq, it hands the torque log's live matrix to that
 * object as the last waveform matrix. Trigger must therefore be set before LogOn for the hand-off
 * to happen.
 */
namespace CalroVex.CommonComponents.InstrumentAresG2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

    /// <summary>
    /// For pointed data logs
    /// </summary>
    public class RTDataLogSet : Dictionary<Guid, RTDataLogMatrix>, IRTDataLogSet
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="pds">PointDataSync object</param>
        /// <param name="ids">array of Ids for the graph</param>
        public RTDataLogSet(IInstrumentPointData pds, Guid[] ids)
        {
            pointDataSynch = pds;
            this.LogOn = false;

            // Dictionary.Add throws on a repeated key, so the ids array must hold distinct Guids.
            foreach (Guid id in ids)
            {
                this.Add(id, new RTDataLogMatrix(id));
            }
        }

        // IRTDataLogSet // interface method
        /// <summary>
        /// remove old data
        /// </summary>
        public void Flush()
        {
            foreach (RTDataLogMatrix rm in this.Values)
            {
                rm.Flush();
            }
        }

        // IRTDataLogSet // interface method
        /// <summary>
        /// get a primary data value
        /// </summary>
        /// <param name="s">scalar Id</param>
        public void AddValue(Scalar s)
        {
            // Values that arrive while logging is off, or for Guids without a log, are dropped
            // without notice.
            if (LogOn)
            {
                if (this.Keys.Contains(s.Id))
                {
                    this[s.Id].Add(s.GetDouble());
                }
            }
        }

        /// <summary>
        /// set on/off
        /// </summary>
        public bool LogOn
        {
            get
            {
                return logOn;
            }
            set
            {
                logOn = value;
                // Setting true while already on still clears all logs, whereas setting false keeps
                // whatever was recorded.
                if (logOn)
                {
                    Flush();
                    setMatrix();
                }
            }
        }

        /// <summary>
        /// set semaphore
        /// </summary>
        public Seq1Semaphore Trigger { get; set; }

        private void setMatrix()
        {
            if (pointDataSynch != null)
            {
                switch (this.Trigger)
                {
                    case Seq1Semaphore.DataLogOnTq:
                        {
                            // Indexing with this id throws KeyNotFoundException unless it was
                            // among the ids passed to the constructor.
                            Guid id = TartScalarIds.CntrlXducerTorqueMeasG;
                            Guid PointGraphType = AresG2PointDataDefs.PointGraphTypeStepFlowRate;
                            pointDataSynch.SetLastWaveformMatrix(this[id].Matrix, PointGraphType);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        private readonly IInstrumentPointData pointDataSynch;
        private bool logOn;
    }
}
