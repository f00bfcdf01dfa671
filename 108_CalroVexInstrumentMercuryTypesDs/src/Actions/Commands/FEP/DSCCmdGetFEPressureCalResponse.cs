using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.CommonComponents.General;

using CalroVex.Common.MercuryDeviceSupport;

using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
    /// <summary>
    /// Class DSCCmdGetFEPressureCalResponse.
    /// Implements the <see cref="CalroVex.MercuryDeviceSupport.MercuryResponse" />
    /// Implements the <see cref="CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryCalibration" />
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryResponse" />
    /// <seealso cref="CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryCalibration" />
    public class DSCCmdGetFEPressureCalResponse : MercuryResponse, IMercuryCalibrationBinaryReadableWritable, INotifyPropertyChanged, ISupportTimeApplied
    {
        /// <summary>
        /// Backing fields exist so each setter can raise PropertyChanged; the other properties in
        /// this class raise no notification.
        /// </summary>
        private float _lowerBoundRefMPa;
        private float _lowerBoundCellmV;
        private float _upperBoundRefMPa;
        private float _upperBoundCellmV;

        /// <summary>
        /// Initializes a new instance of the <see cref="DSCCmdGetFEPressureCalResponse" /> class.
        /// </summary>
        public DSCCmdGetFEPressureCalResponse()
        {
            Version = 8;
        }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>the unique identifier.</value>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public Guid GUID { get; set; }


        public float LowerBoundRefMPa
        {
            get => _lowerBoundRefMPa;
            set
            {

                _lowerBoundRefMPa = value;
                // The notification fires on every assignment, even when the value is unchanged, so
                // reading or copying raises four events.
                OnPropertyChanged(nameof(LowerBoundRefMPa));
            }

        }
        public float LowerBoundCellmV
        {
            get => _lowerBoundCellmV;
            set
            {

                _lowerBoundCellmV = value;
                OnPropertyChanged(nameof(LowerBoundCellmV));
            }

        }
        public float UpperBoundRefMPa
        {
            get => _upperBoundRefMPa;
            set
            {
        
                _upperBoundRefMPa = value;
                OnPropertyChanged(nameof(UpperBoundRefMPa));
            }

        }
        public float UpperBoundCellmV
        {
            get => _upperBoundCellmV;
            set
            {

                _upperBoundCellmV = value;
                OnPropertyChanged(nameof(UpperBoundCellmV));
            }

        }

        /// <summary>
        /// Gets the calibration type.
        /// </summary>
        /// <value>The type of the calibration.</value>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public CalibrationTypes CalibrationType { get => CalibrationTypes.PressureCell; }
        #region Overrides

        /// <summary>
        /// Reads from binary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        [ExcludeFromCodeCoverage]
        public override void ReadFromBinary(
            BinaryReader reader,
            int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // These values are not passed in from instrument.
            GUID = Guid.NewGuid();
            // The time comes first in the payload as a 64-bit value decoded with
            // DateTime.FromBinary, which keeps its Kind; the write side must encode with ToBinary
            // to round-trip.
            TimeApplied = DateTime.FromBinary(reader.ReadInt64());
            // Order after the time is lower reference, lower cell reading, upper reference, upper
            // cell reading, four bytes each, and must match WriteToBinary.
            LowerBoundRefMPa = reader.ReadSingle();
            LowerBoundCellmV = reader.ReadSingle();

            UpperBoundRefMPa = reader.ReadSingle();
            UpperBoundCellmV = reader.ReadSingle();
        }

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public void WriteToBinary(
            BinaryWriter writer,
            int instrumentVersion)
        {
            InstrumentItemBase.WriteToBinary(this, writer);
            // After the base part this writes 8 bytes of time and 16 bytes of floats, 24 bytes in
            // all.
            writer.Write(TimeApplied.ToBinary());
            writer.Write(LowerBoundRefMPa);
            writer.Write(LowerBoundCellmV);
            writer.Write(UpperBoundRefMPa);
            writer.Write(UpperBoundCellmV);
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return nameof(DSCCmdGetFEPressureCalResponse);
        }

        /// <summary>
        /// Copies the parameters of the provided object to this object.
        /// </summary>
        /// <param name="o">The object whose parameters should be copied.</param>
        [ExcludeFromCodeCoverage]
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            // Confirm that the types and contents are equivalent.
            CheckParameter.ForNull(o, null);
            DSCCmdGetFEPressureCalResponse removeNative = o as DSCCmdGetFEPressureCalResponse;
            CheckParameter.ForAsFailure(removeNative, null);

            // Assigning through the properties, not the fields, raises PropertyChanged for each
            // bound value during a copy.
            GUID = removeNative.GUID;
            TimeApplied = removeNative.TimeApplied;
            LowerBoundRefMPa = removeNative.LowerBoundRefMPa;
            LowerBoundCellmV = removeNative.LowerBoundCellmV;
            UpperBoundRefMPa = removeNative.UpperBoundRefMPa;
            UpperBoundCellmV = removeNative.UpperBoundCellmV;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The copied object.</returns>
        [ExcludeFromCodeCoverage]
        public override object Clone()
        {
            DSCCmdGetFEPressureCalResponse clone = new DSCCmdGetFEPressureCalResponse();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion


        /// <summary>
        /// Gets whether the response can be saved in the calibration file.
        /// </summary>
        /// <value>The valid.</value>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public bool IsValid { get => true; }

        /// <summary>
        /// Gets or sets the time applied.
        /// </summary>
        /// <value>The time applied.</value>
        public DateTime TimeApplied { get; set; }




        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The null-conditional call makes raising safe when nothing is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
