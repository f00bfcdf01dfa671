/*
 * Set-only command that sends a DisplayPanelTypes choice to the instrument. After the base writes
 * its part, the enum is written as a signed 32-bit integer, the same width the get response reads
 * back. CopyFrom and Clone copy the chosen type.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercurySetDisplayTypeCommand : MercuryCommand
    {
        public MercurySetDisplayTypeCommand() : base(GenericCommands.MercurySetDisplayTypeCommand, InstrumentCommandType.SetOnly, nameof(MercurySetDisplayTypeCommand))
        {
        }

        #region Properties

        public DisplayPanelTypes DisplayType { get; set; }

        #endregion /* Properties */

        #region Methods
        
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // Any enum value is sent as its number, including Invalid. Unlike the read side's
            // mapping of 0 and 1, no range check runs here.
            writer.Write((int)DisplayType);
        }

        public override string ToString()
        {
            // Returns only the enum name.
            return $"{DisplayType.ToString()}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var r = o as MercurySetDisplayTypeCommand;
            CheckParameter.ForAsFailure(r);

            DisplayType = r.DisplayType;
        }

        public override object Clone()
        {
            var clonedCommand = new MercurySetDisplayTypeCommand();
            clonedCommand.CopyFrom(this);

            return clonedCommand;
        }

        #endregion /* Methods */
    }
}
