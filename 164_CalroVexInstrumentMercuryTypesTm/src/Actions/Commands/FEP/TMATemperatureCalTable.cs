using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;

using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The sequence type to read and write persistent instrument calibrations.
    /// </summary>
    public class TMATemperatureCalTable : ICloneable, IDeepCopyableFrom, INotifyPropertyChanged
    {
        /// <summary>
        /// Construct the sequence with reasonable default values.
        /// </summary>
        public TMATemperatureCalTable()
        {
        }

        /// <summary>
        /// Construct the sequence by deserializing from the binary reader.
        /// </summary>
        public TMATemperatureCalTable(BinaryReader reader, int instrumentVersion)
        {
            // Reads two floats, observed first, then corrected. This is the same order that
            // ToBinary writes.
            this.FromBinary(reader, instrumentVersion);
        }

        /// <summary>
        /// _obserevedTemp field
        /// </summary>
        private float _obserevedTemp;

        /// <summary>
        /// Gets or sets the Observed Temperature that was read
        /// </summary>  
        public float ObservedTemp
        {
            get
            {
                return _obserevedTemp;
            }

            set
            {
                _obserevedTemp = value;
                // Every assignment raises PropertyChanged with the property name supplied by
                // CallerMemberName, even when the value is unchanged.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// _correctTemp field
        /// </summary>
        private float _correctTemp;

        /// <summary>
        /// Gets or sets the Correct Temperature to be written
        /// </summary>
        public float CorrectTemp
        {
            get
            {
                return _correctTemp;
            }

            set
            {
                _correctTemp = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Copy all data from others instance to this instance (deep copy)
        /// </summary>
        /// <param name="o">other instance</param>
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            var castedO = o as TMATemperatureCalTable;
            CheckParameter.ForAsFailure(castedO);
            // Copying goes through the setters, so a CopyFrom raises two PropertyChanged events.
            this.ObservedTemp = castedO.ObservedTemp;
            this.CorrectTemp = castedO.CorrectTemp;
        }

        /// <summary>
        /// Deep Clone (all data is copied) this instance.
        /// </summary>
        /// <returns>Deep Cloned object</returns>
        public object Clone()
        {
            var copy = new TMATemperatureCalTable();
            copy.CopyFrom(this);
            return copy;
        }

        /// <summary>
        /// ToBinary method
        /// </summary>
        /// <param name="writer">binary writer</param>
        /// <param name="instrumentVersion">instrument version</param>
        public void ToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Each entry takes 8 bytes, observed first, matching the read loop in
            // TmaCmdGetTempCalResponse and the write loop in TmaCmdSetTempCal.
            writer.Write(this.ObservedTemp);
            writer.Write(this.CorrectTemp);
        }

        /// <summary>
        /// FromBinary method
        /// </summary>
        /// <param name="reader">Binary reader</param>
        /// <param name="instrumentVersion">instrument version</param>
        public void FromBinary(BinaryReader reader, int instrumentVersion)
        {
            this.ObservedTemp = reader.ReadSingle();
            this.CorrectTemp = reader.ReadSingle();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
