namespace CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using CommonComponents.General;
    using Common.MercuryDeviceSupport;
    using Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using Immutable2;
    using Common.LegacyTriFileFormat;
    using MercuryDeviceSupport;
    using Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Response class for RuboCmdGetTemperatureCalibration
    /// </summary>
    public class RuboCmdGetTemperatureCalibrationPolynomialResponse :
        MercuryResponse,
        IMercuryCalibrationWritable
    {
        /// <summary>
        /// The maximum number of curies and coefficients
        /// </summary>
        public const int MaxPoints = 10;

        /// <summary>
        /// Initializes a new instance of the <see cref="RuboCmdGetTemperatureCalibrationPolynomialResponse"/> class.
        /// </summary>
        public RuboCmdGetTemperatureCalibrationPolynomialResponse()
        {
            this.CalibrationValues = new List<PressurePoint>();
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
        /// Gets or sets the calibration values.
        /// </summary>
        /// <value>
        /// The calibration values.
        /// </value>
        public List<PressurePoint> CalibrationValues { get; set; }

        /// <summary>
        /// Gets or sets the type of the gas.
        /// </summary>
        /// <value>
        /// The type of the gas.
        /// </value>
        public int GasType { get; set; }

        #region Serializable serialization/deserialization

        /// <summary>
        /// Reads from binary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // An empty stream is taken to mean no calibration, the same as an all-zero GUID. The
            // other fields keep their previous values.
            if (reader.BaseStream.Length == 0)
            {
                this.GUID = Guid.Empty;
                return;
            }

            this.GUID = new Guid(reader.ReadBytes(16));
            if (this.GUID == Guid.Empty)
                return;

            // Field order on the wire: GUID, time, gas type, point count, then always MaxPoints
            // pressure blocks.
            var timeApplied = DateTime.FromBinary(reader.ReadInt64());
            this.TimeApplied = timeApplied;
            this.GasType = reader.ReadInt32();

            this.CalibrationValues.Clear();
            this.NumberOfPoints = reader.ReadUInt32();
            // All MaxPoints blocks are always read so the reader stays aligned, but only the first
            // NumberOfPoints are kept. For example, with a count of 3 the blocks 3 to 9 are read
            // and dropped.
            for (int i = 0; i < MaxPoints; ++i)
            {
                var point = new PressurePoint(reader);
                // Only actually store the needed values
                if (i < this.NumberOfPoints)
                {
                    this.CalibrationValues.Add(point);
                }
            }
        }

        /// <summary>
        /// Writes the instrument separated item (one message field per stored attribute).  This is for using messages
        /// rather than storing as binary.  Binary will often translate to less storage, but messages
        /// allow community (instrument -> host, instrument2 -> host, and host->instrument work better).
        /// </summary>
        /// <param name="writer">Destination.</param>
        /// <param name="context">Optional context (subclasses will have more specific types here).</param>
        /// <param name="entityIdToUse">Optional entity Id to use, if not supplied a new one will be picked by this method and returned.</param>
        /// <param name="elementKeyword">Optional, overrides element name for this item (if supported by format).</param>
        /// <returns>EntityId to use for this object.</returns>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            var id = writer.GetNextEntityId(entityIdToUse);
            InstrumentItemBase.Write((IInstrumentItemWritable)this, writer, id);

            writer.WriteField(id, Fields.MessageId, this.GUID, TargetFormatFlags.Both);
            writer.WriteFieldAsBinary(id, Fields.LocalTimestamp, this.TimeApplied, TargetFormatFlags.Both);
            // The int gas type is written as an enum, using the instrument-support type and the
            // legacy file-format type together.
            writer.WriteEnumField(id, Fields.GasType, typeof(Thermal.Mercury.InstrumentSupport.MercurySourceTwoGasType), typeof(Common.LegacyTriFileFormat.MercurySourceTwoGasType), this.GasType, TargetFormatFlags.Both);
            var values = this.CalibrationValues;
            var pressureCount = values.Count;
            // The real count is written only in the legacy format; the host format relies on the
            // PositionInParent entries instead.
            writer.WriteLegacyFormatOnly(pressureCount);

            // Write all the counts but only store the points we plan to use
            for (var i = 0; i < RuboCmdGetTemperatureCalibrationPolynomialResponse.MaxPoints; ++i)
            {
                // Missing slots are filled with empty PressurePoints at zero pressure, so exactly
                // MaxPoints entries are always written.
                var point = i < pressureCount ? values[i] : new PressurePoint { Pressure = 0f };
                var pressurePointEntityId = point.Write(writer, null)!.Value;

                // Write an index instead of a field name to the top-level to allow for future extension
                writer.WriteField(pressurePointEntityId, Fields.PositionInParent, i, TargetFormatFlags.HostOnly);
                writer.WriteField(id, Fields.PressurePointEntity, pressurePointEntityId);
            }

            // return the EntityId in case the caller needs it.
            return id;
        }

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The binary form goes through the IWriter path in Write, not through a separate
            // binary serializer.
            InstrumentItemBase.WriteToBinaryUsingIWriter((IInstrumentItemWritable)this, writer, instrumentVersion);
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
            message.AppendLine("Curie: ");

            foreach (var pressure in this.CalibrationValues)
            {
                message.Append(pressure.Pressure.ToString() + ": ");
                foreach (var curiePoint in pressure.CuriePoints)
                {
                    message.Append(curiePoint.Correct.ToString() + ": ");
                    message.Append(curiePoint.Measured.ToString());
                }
                message.AppendLine();

                message.Append("Coeff: ");
                foreach (var coefficient in pressure.PolynomialCoeff)
                    message.Append(coefficient.ToString() + ", ");

                message.AppendLine();
            }

            return message.ToString();
        }

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="o">The o.</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            var response = o as RuboCmdGetTemperatureCalibrationPolynomialResponse;
            CheckParameter.ForAsFailure(response);

            // The GUID, time, gas type and point count are copied, along with deep copies of the
            // points.
            this.GUID = new Guid(response.GUID.ToByteArray());
            this.TimeApplied = response.TimeApplied;
            this.GasType = response.GasType;
            this.NumberOfPoints = response.NumberOfPoints;

            this.CalibrationValues.Clear();
            foreach (var value in response.CalibrationValues)
                this.CalibrationValues.Add((PressurePoint)value.Clone());
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            var target = new RuboCmdGetTemperatureCalibrationPolynomialResponse();
            target.CopyFrom(this);
            return target;
        }

        #endregion

        #region ISupportTimeApplied Members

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

        #endregion
    }

    /// <summary>
    /// Contains the curie pressures and polynomial coefficients
    /// </summary>
    public class PressurePoint : Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWritable
    {
        /// <summary>
        /// The maximum number of curie points and polynomial coefficients
        /// </summary>
        public const int MaxPoints = 10;

        /// <summary>
        /// The backing field can be set to null through the setter, and ToBinary, Write and
        /// ToString would then throw.
        /// </summary>
        private List<float> _polynomialCoeff;

        /// <summary>
        /// Initializes a new instance of the <see cref="PressurePoint"/> class.
        /// </summary>
        public PressurePoint()
        {
            this.CuriePoints = new List<CuriePoint>();
            this.PolynomialCoeff = new List<float>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PressurePoint"/> class.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public PressurePoint(BinaryReader reader)
        {
            this.CuriePoints = new List<CuriePoint>();
            this.PolynomialCoeff = new List<float>();
            // The lists must exist before FromBinary runs, because it clears and fills them.
            FromBinary(reader);
        }

        /// <summary>
        /// Gets or sets the pressure.
        /// </summary>
        /// <value>
        /// The pressure.
        /// </value>
        public float Pressure { get; set; }

        /// <summary>
        /// Gets or sets the curie points.
        /// </summary>
        /// <value>
        /// The curie points.
        /// </value>
        public List<CuriePoint> CuriePoints { get; set; }

        /// <summary>
        /// Gets or sets the polynomial coefficient.
        /// </summary>
        /// <value>
        /// The polynomial coefficient.
        /// </value>
        public List<float> PolynomialCoeff
        {
            get { return this._polynomialCoeff; }
            set { _polynomialCoeff = value; }
        }

        /// <summary>
        /// Converts to binary for communication to the EXE
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void ToBinary(BinaryWriter writer)
        {
            writer.Write(Pressure);
            // Since we always send over at least 10 points, we need to write out
            // the amount in the list.
            writer.Write(CuriePoints.Count);
            writer.Write(PolynomialCoeff.Count);
            foreach (var point in CuriePoints)
            {
                writer.Write(point.Correct);
                writer.Write(point.Measured);
            }

            foreach (var coefficient in PolynomialCoeff)
                writer.Write(coefficient);
        }

        /// <summary>
        /// Writes the instrument separated item (one message field per stored attribute).  This is for using messages
        /// rather than storing as binary.  Binary will often translate to less storage, but messages
        /// allow community (instrument -> host, instrument2 -> host, and host->instrument work better).
        /// </summary>
        /// <param name="writer">Destination.</param>
        /// <param name="context">Optional context (subclasses will have more specific types here).</param>
        /// <param name="entityIdToUse">Optional entity Id to use, if not supplied a new one will be picked by this method and returned.</param>
        /// <param name="elementKeyword">Optional, overrides element name for this item (if supported by format).</param>
        /// <returns>EntityId to use for this object.</returns>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            var id = writer.GetNextEntityId(entityIdToUse);

            writer.WriteField(id, Fields.Pressure, this.Pressure, TargetFormatFlags.Both);
            var curiePoints = this.CuriePoints;
            var curiePointCount = curiePoints.Count;
            // Legacy format assumes we always send out 10 (which is constant in the defined data structure)
            writer.WriteLegacyFormatOnly(curiePointCount);
            var polynomialCoeffs = this.PolynomialCoeff;
            var polynomialCount = polynomialCoeffs.Count;
            // Legacy format assumes we always send out 10 (which is constant in the defined data structure)
            writer.WriteLegacyFormatOnly(polynomialCount);

            // Legacy format always assumed 10, so keep that
            for (var i = 0; i < RuboCmdGetTemperatureCalibrationPolynomialResponse.MaxPoints; ++i)
            {
                // An entity is written for each of the MaxPoints slots; unused slots get default
                // (zero) Correct and Measured values.
                var curiePointEntityId = writer.GetNextEntityId();
                if (i < curiePointCount)
                {
                    var curiePoint = curiePoints[i];
                    writer.WriteField(curiePointEntityId, Fields.CorrectTemperature, curiePoint.Correct, TargetFormatFlags.Both);
                    writer.WriteField(curiePointEntityId, Fields.MeasuredTemperature, curiePoint.Measured, TargetFormatFlags.Both);
                }
                else
                {
                    writer.WriteField(curiePointEntityId, Fields.CorrectTemperature, default, TargetFormatFlags.Both);
                    writer.WriteField(curiePointEntityId, Fields.MeasuredTemperature, default, TargetFormatFlags.Both);
                }
                writer.WriteField(curiePointEntityId, Fields.PositionInParent, i, TargetFormatFlags.HostOnly);
                writer.WriteField(id, Fields.CuriePointEntity, curiePointEntityId);
            }

            for (var i = 0; i < RuboCmdGetTemperatureCalibrationPolynomialResponse.MaxPoints; ++i)
            {
                // Coefficient slots past the real count are padded with 0, so the output always
                // has MaxPoints coefficients.
                var polynomialCoeffValue = i < polynomialCount ? polynomialCoeffs[i] : (float)default;
                var coefficientEntityId = writer.GetNextEntityId();
                writer.WriteField(coefficientEntityId, Fields.PolynomialCoefficient, polynomialCoeffValue, TargetFormatFlags.Both);
                writer.WriteField(coefficientEntityId, Fields.PositionInParent, i, TargetFormatFlags.HostOnly);
                writer.WriteField(id, Fields.PolynomialCoefficientEntity, coefficientEntityId);
            }


            // Return the optional value in case the caller needs it
            return id;
        }

        /// <summary>
        /// Converts from binary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void FromBinary(BinaryReader reader)
        {
            Pressure = reader.ReadSingle();
            this.CuriePoints.Clear();
            var curiePointsCount = reader.ReadInt32();
            var polynomialCount = reader.ReadInt32();
            // Always reads MaxPoints pairs of Correct then Measured to stay aligned, and keeps
            // only the first curiePointsCount; a negative count keeps none.
            for (var i = 0; i < RuboCmdGetTemperatureCalibrationPolynomialResponse.MaxPoints; i++)
            {
                var inCor = reader.ReadSingle();
                var inMea = reader.ReadSingle();
                if (i < curiePointsCount)
                    this.CuriePoints.Add(new CuriePoint(inCor, inMea));
            }

            PolynomialCoeff.Clear();
            // The coefficient block likewise is always MaxPoints floats, of which only the first
            // polynomialCount are kept.
            for (var i = 0; i < RuboCmdGetTemperatureCalibrationPolynomialResponse.MaxPoints; i++)
            {
                var coeff = reader.ReadSingle();
                if (i < polynomialCount)
                    PolynomialCoeff.Add(coeff);
            }
        }

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="o">The o.</param>
        /// <returns></returns>
        public bool CopyFrom(object o)
        {
            var point = o as PressurePoint;
            // Returns false instead of throwing when o is not a PressurePoint, and leaves this
            // instance unchanged.
            if (point == null)
                return false;

            this.Pressure = point.Pressure;
            this.CuriePoints.Clear();

            foreach (var curiePoint in point.CuriePoints)
                this.CuriePoints.Add((CuriePoint)curiePoint.Clone());

            // A new list, so the copy does not share coefficients with the source.
            this.PolynomialCoeff = new List<float>(point.PolynomialCoeff);

            return true;
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            var target = new PressurePoint();
            target.CopyFrom(this);
            return target;
        }
    }
}
