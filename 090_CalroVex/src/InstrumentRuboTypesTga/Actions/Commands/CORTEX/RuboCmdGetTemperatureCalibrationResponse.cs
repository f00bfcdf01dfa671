namespace CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using CommonComponents.General;
    using Common.MercuryDeviceSupport;
    using MercuryDeviceSupport;
    using Thermal.Mercury.InstrumentSupport;
    using RuboTGATemperatureOffsetTable = CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX.JalraRixTemperatureOffsetTable;

    /// <summary>
    /// Response class for RuboCmdGetTemperatureCalibration
    /// </summary>
    public class RuboCmdGetTemperatureCalibrationResponse : MercuryResponse, IMercuryCalibrationBinaryReadableWritable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RuboCmdGetTemperatureCalibrationResponse"/> class.
        /// </summary>
        public RuboCmdGetTemperatureCalibrationResponse()
        {
            this.TemperatureTableList = new List<RuboTGATemperatureOffsetTable>();
        }

        /// <summary>
        /// Gets the calibration type.
        /// </summary>
        /// <value>
        /// The calibration type.
        /// </value>
        public CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.Temperature; }
        }

        /// <summary>
        /// Gets or sets the unique identifier of the calibration
        /// </summary>
        public Guid GUID { get; set; }

        /// <summary>
        /// Gets or sets the number points in the measure value array
        /// </summary>
        public uint NumberOfPoints { get; set; }

        /// <summary>
        /// Gets or sets the temperature table list.
        /// </summary>
        /// <value>
        /// The temperature table list.
        /// </value>
        public List<RuboTGATemperatureOffsetTable> TemperatureTableList { get; set; }

        /// <summary>
        /// Reads from binary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The table list is cleared first, so an empty or all-zero-GUID reply leaves an empty
            // list.
            this.TemperatureTableList.Clear();
            base.ReadFromBinary(
                        reader,
                        instrumentVersion);
            // On the last step of calibration the hardware didn't send over calibration
            // nor did it send over a zero guid, now we have to fake it
            if (reader.BaseStream.Length == 0)
            {
                // An empty stream is treated as having no calibration, the same as an all-zero
                // GUID.
                GUID = Guid.Empty;
                return;
            }

             GUID = new Guid(reader.ReadBytes(16));
             if (GUID == Guid.Empty)
             {
                 return;
             }

            // NumberOfPoints comes from the stream unchecked and drives how many tables are read.
            this.NumberOfPoints = reader.ReadUInt32();
            for (int i = 0; i < NumberOfPoints; ++i)
            {
                var table = new RuboTGATemperatureOffsetTable { MeasuredAtPressure = new Dictionary<float, float>() };

                table.Correct = reader.ReadSingle();
                var mapCount = reader.ReadInt32();
                for (int j = 0; j < mapCount; j++)
                    table.MeasuredAtPressure.Add(reader.ReadSingle(), reader.ReadSingle());

                this.TemperatureTableList.Add(table);
            }

            var timeApplied = DateTime.FromBinary(reader.ReadInt64());
            this.TimeApplied = timeApplied;
        }

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Unlike ReadFromBinary, the base header goes through InstrumentItemBase, and there is
            // no early return for an empty GUID.
            InstrumentItemBase.WriteToBinary((IInstrumentItemBinaryWritable)this, writer);
            writer.Write(GUID.ToByteArray());
            // The count is written before sorting, which is fine since sorting does not change it.
            // Sorting changes the list itself, ordering it by Correct from lowest to highest.
            writer.Write(this.TemperatureTableList.Count);
            TemperatureTableList.Sort((x, y) => { return x.Correct.CompareTo(y.Correct); });
            if (TemperatureTableList.Count > 0)
            {
                foreach (var table in TemperatureTableList)
                {
                    writer.Write(table.Correct);
                    writer.Write(table.MeasuredAtPressure.Count);
                    foreach (KeyValuePair<float, float> kvp in table.MeasuredAtPressure)
                    {
                        writer.Write(kvp.Key);
                        writer.Write(kvp.Value);
                    }
                }
            }
            writer.Write(this.TimeApplied.ToBinary());
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            var message = new System.Text.StringBuilder();
            foreach (var table in TemperatureTableList)
            {
                message.Append("Known: " + table.Correct.ToString());
                foreach (KeyValuePair<float, float> kvp in table.MeasuredAtPressure)
                {
                    message.Append(" Pressure: " + kvp.Key.ToString() + " Curie: " + kvp.Value.ToString());
                }
                message.AppendLine();
            }
            return "RuboCmdGetTemperatureCalibrationResponse:" + message;
        }

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="o">The o.</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            var response = o as RuboCmdGetTemperatureCalibrationResponse;
            CheckParameter.ForAsFailure(response);

            // NumberOfPoints and TimeApplied are copied along with the GUID and tables.
            GUID = new Guid(response.GUID.ToByteArray());
            this.NumberOfPoints = response.NumberOfPoints;
            this.TimeApplied = response.TimeApplied;
            // Makes a new list through the Clone extension on IList; the as cast gives null if
            // that extension does not return a List.
            this.TemperatureTableList = (response.TemperatureTableList as IList<RuboTGATemperatureOffsetTable>).Clone() as List<RuboTGATemperatureOffsetTable>;
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            var target = new RuboCmdGetTemperatureCalibrationResponse();
            target.CopyFrom(this);
            return target;
        }

        /// <summary>
        /// Gets or sets the time the calibration has been applied.
        /// </summary>
        /// <value>
        /// The time applied.
        /// </value>
        public DateTime TimeApplied
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsValid
        {
            get
            {
                return true;
            }
        }
    }
}
