using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySdt
{
    /// <summary>
    /// Settings stored in the Mercury SDT settings file, written from its caller (SDTInstrument)
    /// after the TGA settings beside it: whether the autosampler loads samples.
    /// </summary>
    public class SDTSettings : InstrumentItemBase, IMercuryInstrumentSettings
    {
        private bool _autoSamplerEnabled = true;

        public bool AutoSamplerEnabled
        {
            get => _autoSamplerEnabled;
            set
            {
                _autoSamplerEnabled = value;
                OnPropertyChanged(nameof(AutoSamplerEnabled));
            }
        }

        /// <summary>
        /// Reads the base fields, then the autosampler flag, the order WriteToBinary writes them.
        /// </summary>
        public void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            ReadFromBinary((IMercuryVersionable)this, reader);
            _autoSamplerEnabled = reader.ReadBoolean();
        }

        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            WriteToBinary((IInstrumentItemBinaryWritable)this, writer);
            writer.Write(AutoSamplerEnabled);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override object Clone()
        {
            SDTSettings settings = new SDTSettings();
            CheckParameter.ForMismatchedType(settings, this, null);
            settings.CopyFrom(this);
            return settings;
        }
    }
}
