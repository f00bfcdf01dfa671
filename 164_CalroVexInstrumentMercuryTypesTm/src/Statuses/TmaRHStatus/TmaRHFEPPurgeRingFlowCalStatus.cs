/*
 * Decodes a purge ring flow calibration status record. Its header holds test method, state, step,
 * set point and point count, followed by four column blocks (actual flow, observed flow, error,
 * result), each a fixed 14-slot array of 4-byte values. Only the first NumberOfPoints slots of
 * each block are kept, as TmaRHPurgeRingFlowTable rows. A derived Difference is filled in for each
 * row. CopyFrom replaces the table with a cloned list from the source.
 */
namespace CalroVex.InstrumentMercuryTypesTma.Statuses.TmaRHStatus
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Text;

    using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PurgeRingFlowCal;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    using CalroVex.CommonComponents.General;

    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "TMA", Justification = "This is an existing name, consistent with the instruments documentation.")]
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "TMARH", Justification = "This is an existing name, consistent with the instrument documentation.")]
    public class TmaRHFEPPurgeRingFlowCalStatus : MercuryStatus
    {
        /// <summary>
        /// Gets or sets Test Method
        /// </summary>
        public TestMethodEnum TestMethod { get; set; }

        /// <summary>
        /// Gets or sets the purge ring flow cal state
        /// </summary>
        public PurgeRingMassFlowStateEnum State { get; set; }

        /// <summary>
        /// Gets or sets TestStep
        /// </summary>
        public uint TestStep { get; set; }

        /// <summary>
        /// Gets or sets SetPoint
        /// </summary>
        public float SetPoint { get; set; }

        /// <summary>
        /// Gets or sets NumberOfPoints
        /// </summary>
        public uint NumberOfPoints { get; set; }

        /// <summary>
        /// Gets or sets purgeRingFlowCalTable.
        /// </summary>
        public List<TmaRHPurgeRingFlowTable> PurgeFlowRingCalTable { get; set; }

        public TmaRHFEPPurgeRingFlowCalStatus()
            : base((uint)TMARHStatusEnum.TmaRhFepPurgeRingFlowCalStatus, "TmaRHFEPPurgeRingFlowCalStatus")
        {
            // The table starts empty, not null, so CopyFrom can call Clear on it before
            // ReadFromBinary has run.
            this.PurgeFlowRingCalTable = new List<TmaRHPurgeRingFlowTable>();
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            this.TestMethod = (TestMethodEnum)reader.ReadInt32();
            this.State = (PurgeRingMassFlowStateEnum)reader.ReadUInt32();
            this.TestStep = reader.ReadUInt32();
            this.SetPoint = reader.ReadSingle();
            this.NumberOfPoints = reader.ReadUInt32();
            // Each block has 14 slots, so any larger count is rejected before the table is built.
            // NumberOfPoints is unsigned, so it cannot be negative. The header has been read by
            // the time this throws.
            if (this.NumberOfPoints > 14)
            {
                throw new InvalidDataException(string.Format("NumberOfPoints {0} exceeds the table size of 14", this.NumberOfPoints));
            }

            // A new list is built for each read, so rows from an earlier read are not kept.
            this.PurgeFlowRingCalTable = new List<TmaRHPurgeRingFlowTable>();

            // This loop creates the rows, and the later loops index into them. For 3 points it
            // reads 12 bytes, and the padding skip then drops (14 - 3) * 4 = 44 bytes, so each
            // block always uses 56 bytes.
            for (var i = 0; i < this.NumberOfPoints; ++i)
            {
                this.PurgeFlowRingCalTable.Add(new TmaRHPurgeRingFlowTable());
                this.PurgeFlowRingCalTable[i].ActualFlow = reader.ReadSingle();
            }

            // skip padding
            reader.ReadBytes((14 - (int)this.NumberOfPoints) * 4);

            // The observed flows fill the rows in the same order as the actual flows.
            for (var i = 0; i < this.NumberOfPoints; ++i)
            {
                this.PurgeFlowRingCalTable[i].ObservedFlow = reader.ReadSingle();
            }

            // skip padding
            reader.ReadBytes((14 - (int)this.NumberOfPoints) * 4);

            // Difference is the absolute gap between actual and observed flow, for example actual
            // 10.0 and observed 9.5 give 0.5. It is computed from the data and is not read from
            // the record.
            for (var i = 0; i < this.PurgeFlowRingCalTable.Count; i++)
            {
               this.PurgeFlowRingCalTable[i].Difference = Math.Abs(this.PurgeFlowRingCalTable[i].ActualFlow - this.PurgeFlowRingCalTable[i].ObservedFlow);
            }
          
            // The error block is the third 56-byte block.
            for (var i = 0; i < this.NumberOfPoints; ++i)
            {
                this.PurgeFlowRingCalTable[i].Error = reader.ReadSingle();
            }

            // skip padding
            reader.ReadBytes((14 - (int)this.NumberOfPoints) * 4);

            // Results are unsigned 32-bit values, and the last padding skip ends the record at 20
            // header bytes plus 4 × 56, which is 244 bytes.
            for (var i = 0; i < this.NumberOfPoints; ++i)
            {
                this.PurgeFlowRingCalTable[i].Result = reader.ReadUInt32();
            }

            // skip padding
            reader.ReadBytes((14 - (int)this.NumberOfPoints) * 4);
        }

        public override string ToString()
        {
            var status = new StringBuilder();
            return status.ToString();
        }

        public override void CopyFrom(object o)
        {
            // Common handling of copying status members
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            // Cast passed instance for local access
            var s = o as TmaRHFEPPurgeRingFlowCalStatus;
            CheckParameter.ForAsFailure(s);

            // Copy required members
            this.TestMethod = s.TestMethod;
            this.State = s.State;
            this.TestStep = s.TestStep;
            this.SetPoint = s.SetPoint;
            this.NumberOfPoints = s.NumberOfPoints;
            // The current list is emptied and then replaced by a clone of the source table.
            this.PurgeFlowRingCalTable.Clear();

            // The table is obtained through Clone on the source list rather than being shared, and
            // NumberOfPoints is copied alongside it.
            this.PurgeFlowRingCalTable = s.PurgeFlowRingCalTable.Clone() as List<TmaRHPurgeRingFlowTable>;
        }

        public override object Clone()
        {
            // Clone starts from the constructor's empty table and then copies everything through
            // CopyFrom.
            var n = new TmaRHFEPPurgeRingFlowCalStatus();
            n.CopyFrom(this);
            return n;
        }
    }
}
