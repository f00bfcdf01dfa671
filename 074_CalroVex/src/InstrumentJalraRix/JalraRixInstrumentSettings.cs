/*
 * Holds two instrument settings, an auto-sampler switch and an integer value, and raises
 * PropertyChanged whenever either is set through its property. Binary storage writes the base
 * item's data first, then the boolean, then a 32-bit integer. Reading must use the same order.
 * Clone builds a new instance and fills it from this one through the inherited CopyFrom.
 */
#region NameSpaces
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentMercuryTga.Properties;
using CalroVex.Mercury.GeneralUI.Annotations;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
#endregion

namespace CalroVex.InstrumentJalraRix
{
    public class JalraRixInstrumentSettings: InstrumentItemBase, IMercuryInstrumentSettings
    {
        #region private fields

        /// <summary>
        /// These defaults hold until ReadFromBinary or a setter replaces them.
        /// </summary>
        private bool _autoSamplerEnabled = true;
        private int _data = 7;
        #endregion private fields

        #region public Properties

        public bool AutoSamplerEnabled
        {
            get => _autoSamplerEnabled;
            set
            {
                _autoSamplerEnabled = value;
                OnPropertyChanged(nameof(AutoSamplerEnabled));
            }
        }

        public int Data
        {
            get => _data;
            set
            {
                _data = value;
                OnPropertyChanged(nameof(Data));
            }
        }
        #endregion public Properties

        #region Public Methods
        /// <summary>
        /// Reads the base item's data first, then the two fields in the order WriteToBinary writes
        /// them. The fields are assigned directly, so loading raises no PropertyChanged.
        /// instrumentVersion is not consulted.
        /// </summary>
        public void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            ReadFromBinary((IMercuryVersionable)this, reader);

            _autoSamplerEnabled = reader.ReadBoolean();
            _data = reader.ReadInt32();
        }

        /// <summary>
        /// The order must mirror ReadFromBinary: base data, the boolean, then the Int32. Any change
        /// here breaks reading of stored data.
        /// </summary>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            WriteToBinary((IInstrumentItemBinaryWritable)this, writer);

            writer.Write(AutoSamplerEnabled);
            writer.Write(Data);
        }
        #endregion Public Methods

        #region INotifyPropertyChanged interface

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region ICloneable

        public override object Clone()
        {
            JalraRixInstrumentSettings instrumentJalraRixSettings = new JalraRixInstrumentSettings();

            CheckParameter.ForMismatchedType(instrumentJalraRixSettings, this, null);

            instrumentJalraRixSettings.CopyFrom(this);
            return instrumentJalraRixSettings;
        }
        #endregion
    }
}
