/*
 * Tells the instrument to delete a file named by an IMercuryFile, sending only the UTF-16 name and
 * a two-byte null terminator.
 */
using System.Text;

using StaticCheck = CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    /// <summary>
    /// Deletes a file in Mercury
    /// NB: Firmware command
    /// </summary>
    public class MercuryDeleteFileCommand : CalroVex.MercuryDeviceSupport.MercuryCommand
    {
		public string Filename { get; set; }
        /// <summary>
        /// Keeps only the name, and a null file throws here.
        /// </summary>
        public MercuryDeleteFileCommand(Thermal.Mercury.InstrumentSupport.IMercuryFile file) :
            base((uint)MercuryCommandType.DeleteFile, CalroVex.MercuryDeviceSupport.InstrumentCommandType.InstrumentSet, "MercuryDeleteFileCommand")
        {
            Filename = file.Filename;
		}
        public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            char[] empty = { (char)0 };
            writer.Write(Encoding.Unicode.GetBytes(Filename));
            writer.Write(Encoding.Unicode.GetBytes(empty));
        }

        public override object Clone()
        {
            // Wraps the name in a new MercuryFile so the only constructor can be reused.
            return new MercuryDeleteFileCommand(new Thermal.Mercury.InstrumentSupport.MercuryFile(Filename));
        }
    }
}
