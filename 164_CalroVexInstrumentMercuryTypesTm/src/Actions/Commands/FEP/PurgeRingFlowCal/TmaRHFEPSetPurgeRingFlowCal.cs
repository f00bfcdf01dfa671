using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PurgeRingFlowCal
{
    /// <summary>
    /// This encapsulates a mercury command TmaRHFEPSetPurgeRingFlowCal, which is
    /// used to transmit the Purge Ring Flow calibration  change to YCfg
    /// </summary>
    public class TmaRHFEPSetPurgeRingFlowCal : MercuryCommand, IMercuryCalibrationCommand
    {
        /// <summary>
        /// Constructs a TmaRHFEPSetPurgeRingFlowCal command
        /// </summary>
        public TmaRHFEPSetPurgeRingFlowCal(IMercuryCalibration response = null)
            : base(100737078u, InstrumentCommandType.Action, "TmaRHFEPSetPurgeRingFlowCal")
        {

            // With a calibration, the command takes its table, GUID and time. Without one, it gets
            // an empty table and a fresh GUID, and TimeApplied stays default.
            if (response != null)
            {
                this.InitWithCalibration(response);
            }

            else
            {
                this.PurgeFlowRingCalTable = new List<TmaRHPurgeRingFlowTable>();
                this.GUID = System.Guid.NewGuid();
            }
        }

        /// <summary>
        /// The identifier of the calibration
        /// </summary>
        public Guid GUID
        {
            get;
            set;
        }

        /// <summary>
        /// This returns the time of the calibration applied.
        /// This is the time stamp on the Get cal response.
        /// Thise will be the current time the cal was applied.
        /// </summary>
        public DateTime TimeApplied
        {
            get;
            set;
        }

        /// <summary>
        /// The number of points in the Pirge Ring Flow Cal Table
        /// </summary>
        public uint NumberOfPoints
        {
            get;
            set;
        }

        /// <summary>
        /// The table containing the purge ring flow calibration results
        /// </summary>
        public List<TmaRHPurgeRingFlowTable> PurgeFlowRingCalTable
        {
            get;
            set;
        }

        /// <summary>
        /// Write Bianry out
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="instrumentVersion"></param>
        public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            // This writes the layout that TmaRHFEPGetPurgeRingFlowCalResponse.ReadFromBinary
            // reads: GUID, time, count, then all ActualFlow values followed by all ObservedFlow
            // values.
            writer.Write(GUID.ToByteArray());
            writer.Write(TimeApplied.ToBinary());
            // NumberOfPoints is written as stored, not taken from the list. It must equal
            // PurgeFlowRingCalTable.Count, or the reader will misalign.
            writer.Write(NumberOfPoints);

            if (PurgeFlowRingCalTable.Count > 0)
            {
                foreach (TmaRHPurgeRingFlowTable entry in PurgeFlowRingCalTable)
                {
                    writer.Write(entry.ActualFlow);
                }

                foreach (TmaRHPurgeRingFlowTable entry in PurgeFlowRingCalTable)
                {
                    writer.Write(entry.ObservedFlow);
                }
            }
        }
        /// <summary>
        /// To String
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "TmaRHFEPSetPurgeRingFlowCal";
        }

        /// <summary>
        /// Copy From
        /// </summary>
        public override void CopyFrom(object o)
        {
            // The base state and type are checked, then the calibration properties are copied,
            // so a clone carries the same table, GUID and time.
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            TmaRHFEPSetPurgeRingFlowCal source = o as TmaRHFEPSetPurgeRingFlowCal;
            CheckParameter.ForAsFailure(source);

            this.GUID = source.GUID;
            this.TimeApplied = source.TimeApplied;
            this.NumberOfPoints = source.NumberOfPoints;
            this.PurgeFlowRingCalTable = source.PurgeFlowRingCalTable == null
                ? null
                : new List<TmaRHPurgeRingFlowTable>(source.PurgeFlowRingCalTable);
        }

        /// <summary>
        /// Clone me
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            TmaRHFEPSetPurgeRingFlowCal newObject = new TmaRHFEPSetPurgeRingFlowCal();
            newObject.CopyFrom(this);
            return newObject;
        }

        /// <summary>
        /// Initializes this command using an instance of the calibration
        /// that was sent to the instrument, this way the recipe history
        /// yields the exact value that was run in the experiment
        /// </summary>
        /// <param name="response">the cal set to the instrument</param>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            if (response is TmaRHFEPGetPurgeRingFlowCalResponse == false)
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO TmaRHFEPSetPurgeRingFlowCal COMMAND!");
            }

            TmaRHFEPGetPurgeRingFlowCalResponse cal = response as TmaRHFEPGetPurgeRingFlowCalResponse;
            // The table list is shared with the calibration, not copied. Edits to either are
            // visible in both.
            this.PurgeFlowRingCalTable = cal.PurgeFlowRingCalTable;
            this.NumberOfPoints = cal.NumberOfPoints;
            this.GUID = response.GUID;
            // This assumes the calibration also implements ISupportTimeApplied. If it does not,
            // the as-cast yields null and this line throws NullReferenceException.
            this.TimeApplied = (response as ISupportTimeApplied).TimeApplied;
        }
    }
}
