/*
 * Holds stored calibration coordinates for a reference point and for samples A, B and C, each as
 * X, Y and Z integers, and moves them to and from a binary stream. Every property setter stores
 * the value and raises PropertyChanged with its own name, so listeners see each change.
 * ReadFromBinary and WriteToBinary walk the twelve values in one fixed order. The set-calibrations
 * command and the stored-calibrations response reuse that order when they embed this object.
 */
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.AutoSampler
{
    public class DscMultiSampleAutoSamplerPositionData : IDscMultiSampleAutoSamplerPositionData, INotifyPropertyChanged
    {
        #region Private Fields

        /// <summary>
        /// Backing fields for the twelve properties; they hold zero until set or read.
        /// </summary>
        private int _msReferenceX;
        private int _msReferenceY;
        private int _msReferenceZ;
        private int _msSampleAX;
        private int _msSampleAY;
        private int _msSampleAZ;
        private int _msSampleBX;
        private int _msSampleBY;
        private int _msSampleBZ;
        private int _msSampleCX;
        private int _msSampleCY;
        private int _msSampleCZ;       

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Each setter raises PropertyChanged even when the new value equals the old one;
        /// CallerMemberName supplies the property name, here MsReferenceX.
        /// </summary>
        public int MsReferenceX { get => _msReferenceX; set { _msReferenceX = value; OnPropertyChanged(); } }

        public int MsReferenceY { get => _msReferenceY; set { _msReferenceY = value; OnPropertyChanged(); } }

        public int MsReferenceZ { get => _msReferenceZ; set { _msReferenceZ = value; OnPropertyChanged(); } }
        public int MsSampleAX { get => _msSampleAX; set { _msSampleAX = value; OnPropertyChanged(); } }

        public int MsSampleAY { get => _msSampleAY; set { _msSampleAY = value; OnPropertyChanged(); } }

        public int MsSampleAZ  { get => _msSampleAZ; set { _msSampleAZ = value; OnPropertyChanged(); } }

        public int MsSampleBX { get => _msSampleBX; set { _msSampleBX = value; OnPropertyChanged(); } }

        public int MsSampleBY { get => _msSampleBY; set { _msSampleBY = value; OnPropertyChanged(); } }

        public int MsSampleBZ { get => _msSampleBZ; set { _msSampleBZ = value; OnPropertyChanged(); } }

        public int MsSampleCX { get => _msSampleCX; set { _msSampleCX = value; OnPropertyChanged(); } }

        public int MsSampleCY { get => _msSampleCY; set { _msSampleCY = value; OnPropertyChanged(); } }

        public int  MsSampleCZ { get => _msSampleCZ; set { _msSampleCZ = value; OnPropertyChanged(); } }

        #endregion Public Properties

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null check skips raising the event when nothing has subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged Members

        #region Public Methods

        public void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Reads go through the setters, so a full read raises PropertyChanged twelve times. If
            // the stream ends early, ReadInt32 throws EndOfStreamException and the values already
            // read stay assigned.
            MsReferenceX = reader.ReadInt32();
            MsReferenceY = reader.ReadInt32();
            MsReferenceZ = reader.ReadInt32();
            MsSampleAX = reader.ReadInt32();
            MsSampleAY = reader.ReadInt32();
            MsSampleAZ = reader.ReadInt32();
            MsSampleBX = reader.ReadInt32();
            MsSampleBY = reader.ReadInt32();
            MsSampleBZ = reader.ReadInt32();
            MsSampleCX = reader.ReadInt32();
            MsSampleCY = reader.ReadInt32();
            MsSampleCZ = reader.ReadInt32();
        }

        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Writes the same twelve values in the same order that ReadFromBinary reads them, 4
            // bytes each and 48 in total, so the two lists must change together.
            writer.Write(MsReferenceX);
            writer.Write(MsReferenceY);
            writer.Write(MsReferenceZ);
            writer.Write(MsSampleAX);
            writer.Write(MsSampleAY);
            writer.Write(MsSampleAZ);
            writer.Write(MsSampleBX);
            writer.Write(MsSampleBY);
            writer.Write(MsSampleBZ);
            writer.Write(MsSampleCX);
            writer.Write(MsSampleCY);
            writer.Write(MsSampleCZ);
        }

        #endregion Public Methods
    }
}
