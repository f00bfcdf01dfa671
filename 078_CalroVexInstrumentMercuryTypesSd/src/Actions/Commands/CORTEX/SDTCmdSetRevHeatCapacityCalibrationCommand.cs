namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using CalroVex.CommonComponents.General;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.MercuryDeviceSupport;

    #region SDTCmdSetRevHeatCapacityCalibrationCommand class

    /// <summary>
    /// A command send to the instrument to set a Reversing Heat Capacity Calibration
    /// </summary>
    public class SDTCmdSetRevHeatCapacityCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        /// <summary>
        /// Initializes a new instance of the SDTCmdSetRevHeatCapacityCalibrationCommand class.
        /// <param name="response">calibrationResponse</param>
        /// </summary>
        public SDTCmdSetRevHeatCapacityCalibrationCommand(IMercuryCalibration response = null) : base(50397198u,
               InstrumentCommandType.Action,
               nameof(SDTCmdSetRevHeatCapacityCalibrationCommand))
        {
            if (response != null)
            {
                this.InitWithCalibration(response);
            }
            else
            {
                // When no calibration is given, the table starts empty with a new GUID, so the
                // command always has a list and an identity.
                this.RevHeatCapacityTable = new List<byte>();
                this.GUID = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Initializes the command with a given calibration
        /// </summary>
        /// <param name="response"></param>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            // Only a reversing heat-capacity get response can be turned into this byte table.
            if (!(response is SDTCmdGetRevHeatCapacityCalibrationResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCmdSetRevHeatCapacityCalibrationCommand COMMAND!");
            }

            SDTCmdGetRevHeatCapacityCalibrationResponse temp = response as SDTCmdGetRevHeatCapacityCalibrationResponse;

            // The row count is copied from the response, not counted here, so it can differ from
            // the number of rows actually converted.
            this.RevHeatCapacityTableRows = temp.RevHeatCapacityTableRows;
            this.RevHeatCapacityTable = new List<byte>();
            
            // Each row becomes 8 bytes, 4 for the temperature and 4 for Cp, in the machine's byte
            // order; a 10-row table gives 80 bytes.
            foreach (var item in temp.RevHeatCapacityTable)
            {
                this.RevHeatCapacityTable.AddRange(BitConverter.GetBytes(item.Temp));
                this.RevHeatCapacityTable.AddRange(BitConverter.GetBytes(item.Cp));
            }
            this.GUID = response.GUID;
            this.TimeApplied = ((ISupportTimeApplied)response).TimeApplied;
        }

        /// <summary>
        /// This is the definition of the Globally Unique Identifier (GUID) for this calibration.
        /// </summary>
        public Guid GUID { get; set; }

        /// -------------------------------------------------------------------
        /// <summary>
        /// Gets/sets the heatcap table as raw bytes (temperature and Cp of each row).
        /// </summary>
        /// -------------------------------------------------------------------
        public List<byte> RevHeatCapacityTable { get; set; }

        /// <summary>
        /// Gets/sets the Rows for this particular Table.
        /// </summary>
        public int RevHeatCapacityTableRows { get; set; }

        /// <summary>
        /// Write to Binarry
        /// </summary>
        /// <param name="writer">writer</param>
        /// <param name="instrumentVersion">instrument Version</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(this.GUID.ToByteArray());
            // The row count comes before the raw row bytes, and the instrument splits the bytes
            // into rows using this count.
            writer.Write(this.RevHeatCapacityTableRows);
            // Writing the array puts the bytes out raw, with no length prefix.
            writer.Write(this.RevHeatCapacityTable.ToArray());
            // The time applied is written as eight bytes only for instrument version 2 and later.
            if (instrumentVersion >= 2)
            {
                writer.Write(this.TimeApplied.ToBinary());
            }
        }
        /// <summary>
        /// A compact string description of this object.
        /// </summary>
        /// <returns>String description of this object.</returns>
        public override string ToString()
        {
            return nameof(SDTCmdSetRevHeatCapacityCalibrationCommand);
        }

        /// <summary>
        /// Copy the contents of another item into this item
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            SDTCmdSetRevHeatCapacityCalibrationCommand other = o as SDTCmdSetRevHeatCapacityCalibrationCommand;
            CheckParameter.ForAsFailure(other);

            this.GUID = new Guid(other.GUID.ToByteArray());

            // AddRange copies the bytes into this command's own list, so the source table is not
            // shared.
            this.RevHeatCapacityTable.Clear();
            this.RevHeatCapacityTable.AddRange(other.RevHeatCapacityTable);
            this.RevHeatCapacityTableRows = other.RevHeatCapacityTableRows;
            this.TimeApplied = other.TimeApplied;
        }

        /// <summary>
        /// Clone the set command.
        /// </summary>
        /// <returns>A clone of the set command.</returns>
        public override object Clone()
        {
            // Passing null gives an allocated table, which CopyFrom needs before it can clear and
            // fill it.
            SDTCmdSetRevHeatCapacityCalibrationCommand command = new SDTCmdSetRevHeatCapacityCalibrationCommand(null);
            command.CopyFrom(this);
            return command;
        }

        public DateTime TimeApplied { get; set; }
    }

    #endregion

}
