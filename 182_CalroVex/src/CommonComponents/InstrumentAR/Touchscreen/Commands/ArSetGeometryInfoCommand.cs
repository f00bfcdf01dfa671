/*
 * Sends geometry settings after the base part: Gap and LoadingGap as 8-byte doubles, GeomType as
 * its 32-bit enum value, AlignmentPosition as a 32-bit int, and GeomName as UTF-8 bytes. The name
 * goes last as raw bytes with no length in front of it, unlike the other string-carrying commands
 * here.
 */
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    internal class ArSetGeometryInfoCommand : ArSetMercuryCommand
    {
        public string GeomName { get; set; }
        public double Gap { get; set; }
        public double LoadingGap { get; set; }
        public ResultsHandler.InstrumentGeneral.GeometryType GeomType { get; set; }
        public int AlignmentPosition { get; set; }


        #region Constructor

        public ArSetGeometryInfoCommand()
            : base(0x08010137,
                  InstrumentCommandType.None,
                  "ArSetGeometryInfoCommand")
        {
            // AlignmentPosition starts at int.MinValue instead of 0, so a command whose position
            // is never set writes int.MinValue.
            AlignmentPosition = int.MinValue;
        }
        #endregion

        #region Overrides
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            writer.Write(Gap);
            writer.Write(LoadingGap);
            // The enum is cast so that its numeric value, not its name, goes on the wire.
            writer.Write((int)GeomType);
            writer.Write(AlignmentPosition);

            // GeomName must be non-null, since Encoding.UTF8.GetBytes throws on null.
            byte[] geomNameBytes = Encoding.UTF8.GetBytes(GeomName);
            writer.Write(geomNameBytes);
        }


        public override string ToString()
        {
            return "ArSetGeometryInfoCommand " + GeomName;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            ArSetGeometryInfoCommand command = o as ArSetGeometryInfoCommand;
            CheckParameter.ForAsFailure(command);
            // Clone goes through CopyFrom, so AlignmentPosition carries the source's value rather
            // than the constructor's int.MinValue.
            GeomName = command.GeomName;
            Gap = command.Gap;
            LoadingGap = command.LoadingGap;
            GeomType = command.GeomType;
            AlignmentPosition = command.AlignmentPosition;
        }

        public override object Clone()
        {
            ArSetGeometryInfoCommand clone = new ArSetGeometryInfoCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
