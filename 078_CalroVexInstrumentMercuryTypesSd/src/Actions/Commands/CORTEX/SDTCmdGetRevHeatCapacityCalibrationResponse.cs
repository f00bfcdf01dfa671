namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    using CalroVex.CommonComponents.General;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.Common.LegacyTriFileFormat;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Immutable2;

    #region SDTCmdGetRevHeatCapacityCalibrationResponse class

    /// <summary>
    /// This is the response to a request to get a Reversing Heat Capacity calibration from the instrument.
    /// </summary>
    public class SDTCmdGetRevHeatCapacityCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable
    {
        /// -------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the SDTCmdGetRevHeatCapacityCalibrationResponse class.
        /// </summary>
        /// -------------------------------------------------------------------
        public SDTCmdGetRevHeatCapacityCalibrationResponse()
        {
            // The table starts empty so that ReadFromBinary can always call Clear on it.
            this.RevHeatCapacityTable = new List<HeatCapacityValues>();
        }

        /// -------------------------------------------------------------------
        /// <summary>
        /// Gets the type of the mercury calibration
        /// </summary>
        /// -------------------------------------------------------------------
        public CalibrationTypes CalibrationType => CalibrationTypes.RevCp;

        /// <summary>
        /// This is the definition of the Globally Unique Identifier (GUID) for this calibration.
        /// </summary>
        public Guid GUID { get; set; }

        /// -------------------------------------------------------------------
        /// <summary>
        /// Gets the heatcapacity within a list using HeatCapacityValues items.
        /// </summary>
        /// -------------------------------------------------------------------
        public List<HeatCapacityValues> RevHeatCapacityTable { get; set; }

        /// <summary>
        /// Gets/sets the Rows for this particular Table.
        /// </summary>
        public int RevHeatCapacityTableRows { get; set; }

        /// <summary>Read a byte encoded structure and populate this object.</summary>
        /// <param name="reader">Contains the encoded buffer.</param>
        /// <param name="instrumentVersion"></param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            ////Read in temperature/heatcapacity 
            ////OK to call at all times - method will handle length check
            this.RevHeatCapacityTable.Clear();
            this.RevHeatCapacityTableRows = 0;

            //if there is no GUID then this is not a valid calibration.
            //length will always be >0 currently, but just checking the length now could cause problems in the future
            //if structure is updated.
            if (reader.BaseStream.Length == 0)
            {
                // An empty stream means there is no calibration; an empty GUID is how that is
                // reported to callers.
                this.GUID = Guid.Empty;//needed if stream is empty
                return;
            }
            // Everything after the header depends on this GUID, which is stored as exactly 16
            // bytes.
            this.GUID = new System.Guid(reader.ReadBytes(16));
            // An all-zero GUID marks no valid calibration, and nothing after it is read, so the
            // time applied keeps its earlier value.
            if (this.GUID == Guid.Empty)
            {
                return;
            }

            // The row count is an unsigned 32-bit value cast to int; a value above int.MaxValue
            // becomes negative and no rows are read.
            this.RevHeatCapacityTableRows = (int)reader.ReadUInt32();

            this.RevHeatCapacityTable = new List<HeatCapacityValues>();
            for (int i = 0; i < this.RevHeatCapacityTableRows; i++)
            {
                HeatCapacityValues revHeatCapValues = new HeatCapacityValues();
                // Each row is 8 bytes: temperature, then Cp, both 4-byte floats.
                revHeatCapValues.Temp = reader.ReadSingle();
                revHeatCapValues.Cp = reader.ReadSingle();

                this.RevHeatCapacityTable.Add(revHeatCapValues);
            }
            // Only instrument version 2 and later append the time applied as DateTime.ToBinary, an
            // 8-byte value.
            if (instrumentVersion >= 2)
            {
                DateTime tempDateTime = DateTime.FromBinary(reader.ReadInt64());
                this.TimeApplied = tempDateTime;
            }
        }

        #region IWritable concrete implementation

        /// <summary>
        /// Write to the IWriter
        /// </summary>
        /// <param name="writer">write to </param>
        /// <param name="context">context object</param>
        /// <param name="entityIdToUse">Id of the entity being written - optional</param>
        /// <param name="elementKeyword">keyword for the element being written - optional</param>
        // ReSharper disable once ParameterHidesMember
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The context must be a boxed int holding the instrument version, or this cast throws.
            int instrumentVersion = (int)context;
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            InstrumentItemBase.Write(this, writer, entityId);

            writer.WriteField(entityId, Fields.MessageId, this.GUID);

            int tableRows = this.RevHeatCapacityTableRows;
            // Only the legacy format carries the row count; the other format gets the rows from
            // the child entities.
            writer.WriteLegacyFormatOnly(tableRows);

            var heatCapList = this.RevHeatCapacityTable;

            // The loop uses RevHeatCapacityTableRows, not the list length, so a count larger than
            // the list throws an index error.
            for (int i = 0; i < tableRows; i++)
            {
                EntityId heatCapEntityId = writer.GetNextEntityId();

                var heatCapItem = heatCapList[i];
                
                writer.WriteField(heatCapEntityId, Fields.TemperatureSingle, heatCapItem.Temp);
                writer.WriteField(heatCapEntityId, Fields.Capacity, heatCapItem.Cp);
                // The row position is only needed for the entity/attribute/value format; the legacy
                // format keeps the order of the rows.
                writer.WriteField(heatCapEntityId, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);

                //make HeatCap child of the message
                writer.WriteField(entityId, Fields.HeatCapacityEntity, heatCapEntityId);
            }

            if (instrumentVersion >= 2)
            {
                writer.WriteFieldAsBinary(entityId, Fields.LocalTimestamp, this.TimeApplied);
            }

            return entityId;
        }
        #endregion

        /// <summary>Write to a byte steam.</summary>
        /// <param name="writer">The writer to write with.</param>
        /// <param name="instrumentVersion">instrument version</param>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The binary form is produced by the same Write method, so the two outputs cannot
            // drift apart.
            WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }

        /// <summary>
        /// A compact string description of this object.
        /// </summary>
        /// <returns>String description of this object.</returns>
        public override string ToString()
        {
            return nameof(SDTCmdGetRevHeatCapacityCalibrationResponse);
        }

        /// -------------------------------------------------------------------
        /// <summary>
        /// Copies the contents of another response into this response
        /// </summary>
        /// <param name="o">Response to copy from.</param>
        /// -------------------------------------------------------------------
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SDTCmdGetRevHeatCapacityCalibrationResponse response = o as SDTCmdGetRevHeatCapacityCalibrationResponse;
            CheckParameter.ForAsFailure(response);

            this.GUID = response.GUID;
            // Clone here creates a new list for this copy, so later edits to the table do not
            // reach the source.
            this.RevHeatCapacityTable = response.RevHeatCapacityTable.Clone() as List<HeatCapacityValues>;
            this.RevHeatCapacityTableRows = response.RevHeatCapacityTableRows;
            this.TimeApplied = response.TimeApplied;
        }

        /// <summary>Clone the response.</summary>
        /// <returns>A duplicate response.</returns>
        public override object Clone()
        {
            SDTCmdGetRevHeatCapacityCalibrationResponse response = new SDTCmdGetRevHeatCapacityCalibrationResponse();
            response.CopyFrom(this);
            return response;
        }
        
        /// <summary>
        /// Implementation of IMercuryCalibrationWritable Property
        /// </summary>
        public DateTime TimeApplied { get; set; }

        /// <summary>
        /// Returns a value showing if this is a valid calibration for the purposes of including it in a group of calibrations to be used together.
        /// </summary>
        public bool IsValid => true;//currently there are no conditions to make a reversing HC calibration invalid... if one occurs for a future firmware
        //that this code needs to work on that should be checked here.
    }

    #endregion

}
