/*
 * Holds a fixed block of autosampler coordinates, gripper settings and calibration values as 48
 * four-byte numbers, and moves that block to and from a binary stream. Each value sits in a
 * private field behind a property whose setter stores the new value and then raises
 * PropertyChanged with that property's name, so bound views see every change. ReadFromBinary and
 * WriteToBinary walk the same 48 properties in the same order, so the stream layout is fixed at
 * 192 bytes with no header or count. The two methods must be changed together: any value added,
 * removed or reordered in one must be matched in the other, or every later value lands in the
 * wrong property.
 */
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CalroVex.CommonComponents.General;
using System.IO;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    #region Auto Sampler Position Data
    /// <summary>
    /// Autosampler position data
    /// </summary>
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    public class AutoSamplerPositionData : IAutoSamplerPositionData, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the first 15 signed values, five positions of X, Y and Z each; they
        /// take bytes 0 to 59 of the binary block.
        /// </summary>
        int _parkX;
        int _parkY;
        int _parkZ;
        int _tray1X;
        int _tray1Y;
        int _tray1Z;
        int _sampleX;
        int _sampleY;
        int _sampleZ;
        int _referenceX;
        int _referenceY;
        int _referenceZ;
        int _openLidX;
        int _openLidY;
        int _openLidZ;
        /// <summary>
        /// The three gripper values are unsigned, unlike the signed coordinates around them, and
        /// take bytes 60 to 71; the type matters only for how the four bytes are read back, since
        /// 0xFFFFFFFF is 4294967295 as a uint but -1 as an int.
        /// </summary>
        uint _gripOpenCell;
        uint _gripOpenTray;
        uint _gripClose;
        /// <summary>
        /// From here on the fields back the calibration properties, starting at byte 72; each group
        /// of three X, Y and Z fields takes 12 bytes.
        /// </summary>
        int _grpLsrCalStrtX;
        int _grpLsrCalStrtY;
        int _grpLsrCalStrtZ;
        int _grpLsrOffsetX;
        int _grpLsrOffsetY;
        int _grpLsrOffsetZ;
        int _trayCalStartX;
        int _trayCalStartY;
        int _trayCalStartZ;
        int _cellCalStartX;
        int _cellCalStartY;
        int _cellCalStartZ;
        int _calGrpStartX;
        int _calGrpStartY;
        int _calGrpStartZ;
        int _lsrSetupStartX;
        int _lsrSetupStartY;
        int _lsrSetupStartZ;
        /// <summary>
        /// Three more unsigned values, at bytes 144, 148 and 152 of the block.
        /// </summary>
        uint _grpFxtrCal;
        uint _grpOpenWide;
        uint _grpOpenMin;
        /// <summary>
        /// Three signed values that are not coordinate triples, at bytes 156, 160 and 164.
        /// </summary>
        int _grpOffsetOc;
        int _grpOffsetOt;
        int _grpOffsetCls;
        /// <summary>
        /// The last two triples take bytes 168 to 191, so WasteBinZ ends the 192-byte block.
        /// </summary>
        int _vertCalX;
        int _vertCalY;
        int _vertCalZ;
        int _wasteBinX;
        int _wasteBinY;
        int _wasteBinZ;

        #region PropertyChanged implementation

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Propagates the occurrence of the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The delegate is copied to a local first so that a handler removed on another thread
            // between the null check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            // With no subscribers nothing is raised, so setters are cheap when the object is not
            // bound to anything.
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region POSITION & GRIP DATA Properties

        /// <summary>
        /// X park position
        /// </summary>
        public int ParkX
        {
            get { return _parkX; }
            set
            {
                // The event is raised even when the new value equals the old one, so listeners
                // cannot rely on it to mean a real change; the name is passed explicitly with
                // nameof, which keeps it correct if the call moves.
                _parkX = value; OnPropertyChanged(nameof(ParkX));
            }
        }

        /// <summary>
        /// Y park position
        /// </summary>
        public int ParkY
        {
            get { return _parkY; }
            set
            {
                _parkY = value; OnPropertyChanged(nameof(ParkY));
            }
        }

        /// <summary>
        /// Z park position
        /// </summary>
        public int ParkZ
        {
            get { return _parkZ; }
            set
            {
                _parkZ = value; OnPropertyChanged(nameof(ParkZ));
            }
        }

        /// <summary>
        /// X tray postion
        /// </summary>
        public int Tray1X
        {
            get { return _tray1X; }
            set
            {
                _tray1X = value; OnPropertyChanged(nameof(Tray1X));
            }
        }

        /// <summary>
        /// Y tray position
        /// </summary>
        public int Tray1Y
        {
            get { return _tray1Y; }
            set
            {
                _tray1Y = value; OnPropertyChanged(nameof(Tray1Y));
            }
        }

        /// <summary>
        /// Z tray position
        /// </summary>
        public int Tray1Z
        {
            get { return _tray1Z; }
            set
            {
                _tray1Z = value; OnPropertyChanged(nameof(Tray1Z));
            }
        }

        /// <summary>
        /// X sample position
        /// </summary>
        public int SampleX
        {
            get { return _sampleX; }
            set
            {
                _sampleX = value; OnPropertyChanged(nameof(SampleX));
            }
        }

        /// <summary>
        /// Y sample position
        /// </summary>
        public int SampleY
        {
            get { return _sampleY; }
            set
            {
                _sampleY = value; OnPropertyChanged(nameof(SampleY));
            }
        }

        /// <summary>
        /// Z sample position
        /// </summary>
        public int SampleZ
        {
            get { return _sampleZ; }
            set
            {
                _sampleZ = value; OnPropertyChanged(nameof(SampleZ));
            }
        }

        /// <summary>
        /// X reference position
        /// </summary>
        public int ReferenceX
        {
            get { return _referenceX; }
            set
            {
                _referenceX = value; OnPropertyChanged(nameof(ReferenceX));
            }
        }

        /// <summary>
        /// Y reference position
        /// </summary>
        public int ReferenceY
        {
            get { return _referenceY; }
            set
            {
                _referenceY = value; OnPropertyChanged(nameof(ReferenceY));
            }
        }

        /// <summary>
        /// Z reference position
        /// </summary>
        public int ReferenceZ
        {
            get { return _referenceZ; }
            set
            {
                _referenceZ = value; OnPropertyChanged(nameof(ReferenceZ));
            }
        }
        /// <summary>
        /// The open-lid triple follows the reference triple and is read and written as bytes 48 to
        /// 59, the last of the plain positions.
        /// </summary>
        public int OpenLidX
        {
            get { return _openLidX; }
            set
            {
                _openLidX = value; OnPropertyChanged(nameof(OpenLidX));
            }
        }

        public int OpenLidY
        {
            get { return _openLidY; }
            set
            {
                _openLidY = value; OnPropertyChanged(nameof(OpenLidY));
            }
        }

        public int OpenLidZ
        {
            get { return _openLidZ; }
            set
            {
                _openLidZ = value; OnPropertyChanged(nameof(OpenLidZ));
            }
        }

        /// <summary>
        /// Stored as uint to match the ReadUInt32 and unsigned Write calls used for it; changing
        /// the type here without changing both methods would misread values above int.MaxValue as
        /// negative.
        /// </summary>
        public uint GripOpenCell
        {
            get { return _gripOpenCell; }
            set
            {
                _gripOpenCell = value; OnPropertyChanged(nameof(GripOpenCell));
            }
        }

        public uint GripOpenTray
        {
            get { return _gripOpenTray; }
            set
            {
                _gripOpenTray = value; OnPropertyChanged(nameof(GripOpenTray));
            }
        }

        /// <summary>
        /// GripClose is the last of the first group; anything read after it belongs to the
        /// calibration region.
        /// </summary>
        public uint GripClose
        {
            get { return _gripClose; }
            set
            {
                _gripClose = value; OnPropertyChanged(nameof(GripClose));
            }
        }

        #endregion

        #region Calibration Data Properties

        /// <summary>
        /// Calibration properties behave the same as the position properties: plain storage plus a
        /// change notification, with no range checks, so any int, including negative values, is
        /// accepted.
        /// </summary>
        public int GrpLsrCalStrtX
        {
            get { return _grpLsrCalStrtX; }
            set
            {
                _grpLsrCalStrtX = value; OnPropertyChanged(nameof(GrpLsrCalStrtX));
            }
        }

        public int GrpLsrCalStrtY
        {
            get { return _grpLsrCalStrtY; }
            set
            {
                _grpLsrCalStrtY = value; OnPropertyChanged(nameof(GrpLsrCalStrtY));
            }
        }

        public int GrpLsrCalStrtZ
        {
            get { return _grpLsrCalStrtZ; }
            set
            {
                _grpLsrCalStrtZ = value; OnPropertyChanged(nameof(GrpLsrCalStrtZ));
            }
        }

        public int GrpLsrOffsetX
        {
            get { return _grpLsrOffsetX; }
            set
            {
                _grpLsrOffsetX = value; OnPropertyChanged(nameof(GrpLsrOffsetX));
            }
        }

        public int GrpLsrOffsetY
        {
            get { return _grpLsrOffsetY; }
            set
            {
                _grpLsrOffsetY = value; OnPropertyChanged(nameof(GrpLsrOffsetY));
            }
        }

        public int GrpLsrOffsetZ
        {
            get { return _grpLsrOffsetZ; }
            set
            {
                _grpLsrOffsetZ = value; OnPropertyChanged(nameof(GrpLsrOffsetZ));
            }
        }

        public int TrayCalStartX
        {
            get { return _trayCalStartX; }
            set
            {
                _trayCalStartX = value; OnPropertyChanged(nameof(TrayCalStartX));
            }
        }

        public int TrayCalStartY
        {
            get { return _trayCalStartY; }
            set
            {
                _trayCalStartY = value; OnPropertyChanged(nameof(TrayCalStartY));
            }
        }

        public int TrayCalStartZ
        {
            get { return _trayCalStartZ; }
            set
            {
                _trayCalStartZ = value; OnPropertyChanged(nameof(TrayCalStartZ));
            }
        }

        public int CellCalStartX
        {
            get { return _cellCalStartX; }
            set
            {
                _cellCalStartX = value; OnPropertyChanged(nameof(CellCalStartX));
            }
        }

        public int CellCalStartY
        {
            get { return _cellCalStartY; }
            set
            {
                _cellCalStartY = value; OnPropertyChanged(nameof(CellCalStartY));
            }
        }

        public int CellCalStartZ
        {
            get { return _cellCalStartZ; }
            set
            {
                _cellCalStartZ = value; OnPropertyChanged(nameof(CellCalStartZ));
            }
        }

        public int CalGrpStartX
        {
            get { return _calGrpStartX; }
            set
            {
                _calGrpStartX = value; OnPropertyChanged(nameof(CalGrpStartX));
            }
        }

        public int CalGrpStartY
        {
            get { return _calGrpStartY; }
            set
            {
                _calGrpStartY = value; OnPropertyChanged(nameof(CalGrpStartY));
            }
        }

        public int CalGrpStartZ
        {
            get { return _calGrpStartZ; }
            set
            {
                _calGrpStartZ = value; OnPropertyChanged(nameof(CalGrpStartZ));
            }
        }

        public int LsrSetupStartX
        {
            get { return _lsrSetupStartX; }
            set
            {
                _lsrSetupStartX = value; OnPropertyChanged(nameof(LsrSetupStartX));
            }
        }

        public int LsrSetupStartY
        {
            get { return _lsrSetupStartY; }
            set
            {
                _lsrSetupStartY = value; OnPropertyChanged(nameof(LsrSetupStartY));
            }
        }

        public int LsrSetupStartZ
        {
            get { return _lsrSetupStartZ; }
            set
            {
                _lsrSetupStartZ = value; OnPropertyChanged(nameof(LsrSetupStartZ));
            }
        }

        /// <summary>
        /// One of three unsigned calibration values; the same int-versus-uint rule as the grip
        /// values applies.
        /// </summary>
        public uint GrpFxtrCal
        {
            get { return _grpFxtrCal; }
            set
            {
                _grpFxtrCal = value; OnPropertyChanged(nameof(GrpFxtrCal));
            }
        }

        public uint GrpOpenWide
        {
            get { return _grpOpenWide; }
            set
            {
                _grpOpenWide = value; OnPropertyChanged(nameof(GrpOpenWide));
            }
        }

        public uint GrpOpenMin
        {
            get { return _grpOpenMin; }
            set
            {
                _grpOpenMin = value; OnPropertyChanged(nameof(GrpOpenMin));
            }
        }

        /// <summary>
        /// These three are signed, so a negative offset such as -5 round-trips as the bytes FB FF
        /// FF FF and reads back as -5.
        /// </summary>
        public int GrpOffsetOc
        {
            get { return _grpOffsetOc; }
            set
            {
                _grpOffsetOc = value; OnPropertyChanged(nameof(GrpOffsetOc));
            }
        }

        public int GrpOffsetOt
        {
            get { return _grpOffsetOt; }
            set
            {
                _grpOffsetOt = value; OnPropertyChanged(nameof(GrpOffsetOt));
            }
        }

        public int GrpOffsetCls
        {
            get { return _grpOffsetCls; }
            set
            {
                _grpOffsetCls = value; OnPropertyChanged(nameof(GrpOffsetCls));
            }
        }

        public int VertCalX
        {
            get { return _vertCalX; }
            set
            {
                _vertCalX = value; OnPropertyChanged(nameof(VertCalX));
            }
        }

        public int VertCalY
        {
            get { return _vertCalY; }
            set
            {
                _vertCalY = value; OnPropertyChanged(nameof(VertCalY));
            }
        }

        public int VertCalZ
        {
            get { return _vertCalZ; }
            set
            {
                _vertCalZ = value; OnPropertyChanged(nameof(VertCalZ));
            }
        }

        /// <summary>
        /// The waste-bin triple is the final entry of the layout, read and written last.
        /// </summary>
        public int WasteBinX
        {
            get { return _wasteBinX; }
            set
            {
                _wasteBinX = value; OnPropertyChanged(nameof(WasteBinX));
            }
        }

        public int WasteBinY
        {
            get { return _wasteBinY; }
            set
            {
                _wasteBinY = value; OnPropertyChanged(nameof(WasteBinY));
            }
        }

        public int WasteBinZ
        {
            get { return _wasteBinZ; }
            set
            {
                _wasteBinZ = value; OnPropertyChanged(nameof(WasteBinZ));
            }
        }

        #endregion


        /// <summary>
        /// Reads from binary.
        /// </summary>
        /// <param name="reader">The binary reader.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Values are taken from the reader in a fixed order, each ReadInt32 or ReadUInt32
            // consuming four little-endian bytes. Setting through the properties rather than the
            // fields raises one PropertyChanged per value, 48 in all. If the stream runs out
            // partway, BinaryReader throws EndOfStreamException and the properties already read
            // keep their new values while the rest keep their old ones.
            ParkX = reader.ReadInt32();
            ParkY = reader.ReadInt32();
            ParkZ = reader.ReadInt32();
            Tray1X = reader.ReadInt32();
            Tray1Y = reader.ReadInt32();
            Tray1Z = reader.ReadInt32();
            SampleX = reader.ReadInt32();
            SampleY = reader.ReadInt32();
            SampleZ = reader.ReadInt32();
            ReferenceX = reader.ReadInt32();
            ReferenceY = reader.ReadInt32();
            ReferenceZ = reader.ReadInt32();
            // The open-lid values are read before the grip values; the order here must match
            // WriteToBinary exactly.
            OpenLidX = reader.ReadInt32();
            OpenLidY = reader.ReadInt32();
            OpenLidZ = reader.ReadInt32();
            // From this point three values are read unsigned, matching the uint properties;
            // reading them with ReadInt32 would not compile without a cast, which guards the
            // pairing of type and read.
            GripOpenCell = reader.ReadUInt32();
            GripOpenTray = reader.ReadUInt32();
            GripClose = reader.ReadUInt32();
            // The calibration region starts at byte 72 of the block; a stream with only the first
            // 72 bytes would fill the positions and grip values and then throw here.
            GrpLsrCalStrtX = reader.ReadInt32();
            GrpLsrCalStrtY = reader.ReadInt32();
            GrpLsrCalStrtZ = reader.ReadInt32();
            GrpLsrOffsetX = reader.ReadInt32();
            GrpLsrOffsetY = reader.ReadInt32();
            GrpLsrOffsetZ = reader.ReadInt32();
            TrayCalStartX = reader.ReadInt32();
            TrayCalStartY = reader.ReadInt32();
            TrayCalStartZ = reader.ReadInt32();
            CellCalStartX = reader.ReadInt32();
            CellCalStartY = reader.ReadInt32();
            CellCalStartZ = reader.ReadInt32();
            CalGrpStartX = reader.ReadInt32();
            CalGrpStartY = reader.ReadInt32();
            CalGrpStartZ = reader.ReadInt32();
            LsrSetupStartX = reader.ReadInt32();
            LsrSetupStartY = reader.ReadInt32();
            LsrSetupStartZ = reader.ReadInt32();
            // The unsigned calibration values at bytes 144 to 155.
            GrpFxtrCal = reader.ReadUInt32();
            GrpOpenWide = reader.ReadUInt32();
            GrpOpenMin = reader.ReadUInt32();
            // Back to signed reads for the three offsets.
            GrpOffsetOc = reader.ReadInt32();
            GrpOffsetOt = reader.ReadInt32();
            GrpOffsetCls = reader.ReadInt32();
            VertCalX = reader.ReadInt32();
            VertCalY = reader.ReadInt32();
            VertCalZ = reader.ReadInt32();
            WasteBinX = reader.ReadInt32();
            WasteBinY = reader.ReadInt32();
            // After this read the reader has advanced exactly 192 bytes past where the method
            // started, leaving the stream positioned at whatever follows the block.
            WasteBinZ = reader.ReadInt32();
        }

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Values are written in the same order ReadFromBinary reads them, so a block written
            // here reads back into equal property values. Reading through the getters raises no
            // events. BinaryWriter picks the Write overload from the property type, giving four
            // bytes each, little-endian.
            writer.Write(ParkX);
            writer.Write(ParkY);
            writer.Write(ParkZ);
            writer.Write(Tray1X);
            writer.Write(Tray1Y);
            writer.Write(Tray1Z);
            writer.Write(SampleX);
            writer.Write(SampleY);
            writer.Write(SampleZ);
            writer.Write(ReferenceX);
            writer.Write(ReferenceY);
            writer.Write(ReferenceZ);
            // The open-lid values are written after the reference values and before the grip
            // values, matching the read order.
            writer.Write(OpenLidX);
            writer.Write(OpenLidY);
            writer.Write(OpenLidZ);
            // These resolve to the Write(uint) overload because the properties are uint, so the
            // four bytes are the same as the reader's ReadUInt32 expects.
            writer.Write(GripOpenCell);
            writer.Write(GripOpenTray);
            writer.Write(GripClose);
            // The calibration values start here at byte 72; reordering any of the writes below
            // without the same change in ReadFromBinary shifts every later value by its width.
            writer.Write(GrpLsrCalStrtX);
            writer.Write(GrpLsrCalStrtY);
            writer.Write(GrpLsrCalStrtZ);
            writer.Write(GrpLsrOffsetX);
            writer.Write(GrpLsrOffsetY);
            writer.Write(GrpLsrOffsetZ);
            writer.Write(TrayCalStartX);
            writer.Write(TrayCalStartY);
            writer.Write(TrayCalStartZ);
            writer.Write(CellCalStartX);
            writer.Write(CellCalStartY);
            writer.Write(CellCalStartZ);
            writer.Write(CalGrpStartX);
            writer.Write(CalGrpStartY);
            writer.Write(CalGrpStartZ);
            writer.Write(LsrSetupStartX);
            writer.Write(LsrSetupStartY);
            writer.Write(LsrSetupStartZ);
            // Unsigned writes for the three values at bytes 144 to 155.
            writer.Write(GrpFxtrCal);
            writer.Write(GrpOpenWide);
            writer.Write(GrpOpenMin);
            // Signed writes resume for the three offsets.
            writer.Write(GrpOffsetOc);
            writer.Write(GrpOffsetOt);
            writer.Write(GrpOffsetCls);
            writer.Write(VertCalX);
            writer.Write(VertCalY);
            writer.Write(VertCalZ);
            writer.Write(WasteBinX);
            writer.Write(WasteBinY);
            // The final write ends the block at 192 bytes; nothing marks its end, so a reader must
            // already know the block length.
            writer.Write(WasteBinZ);
        }
    }
    #endregion
}
