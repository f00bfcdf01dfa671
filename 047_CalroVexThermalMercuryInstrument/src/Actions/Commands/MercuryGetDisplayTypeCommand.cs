/*
 * Pairs a get-only request for the display panel type with a response that turns the raw integer
 * into a DisplayPanelTypes value. The response reads one signed 32-bit integer after the base
 * fields and maps large numbers to Invalid rather than keeping an unnamed enum value. Clone and
 * CopyFrom copy the decoded enum, not the raw number.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercuryGetDisplayTypeCommand : MercuryCommand
    {
        public MercuryGetDisplayTypeCommand()
            : base(GenericCommands.MercuryGetDisplayTypeCommand, InstrumentCommandType.GetOnly, nameof(MercuryGetDisplayTypeCommand))
        {
        }

        public override string ToString()
        {
            return $"{nameof(MercuryGetDisplayTypeCommand)}";
        }

        public override object Clone()
        {
            var clonedCommand = new MercuryGetDisplayTypeCommand();
            clonedCommand.CopyFrom(this);
            return clonedCommand;
        }
    }

    public class MercuryGetDisplayTypeResponse : MercuryResponse
    {
        public DisplayPanelTypes DisplayType { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            int rawDisplayType = reader.ReadInt32();            
            // Raw values 0 and 1 are cast directly. A value of 2 or more, for example 5, becomes
            // DisplayPanelTypes.Invalid, so callers see a named value rather than a bare number.
            if (rawDisplayType < 2)
            {
                DisplayType = (DisplayPanelTypes)rawDisplayType;
            }
            else
            {
                DisplayType = DisplayPanelTypes.Invalid;
            }
        }

        public override string ToString()
        {
            // Prints the enum name, for example "Display Type = Invalid" after a reading of 5.
            return $"Display Type = {DisplayType.ToString()}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var r = o as MercuryGetDisplayTypeResponse;
            CheckParameter.ForAsFailure(r);

            DisplayType = r.DisplayType;
        }

        public override object Clone()
        {
            var clonedCommand = new MercuryGetDisplayTypeResponse();
            clonedCommand.CopyFrom(this);

            return clonedCommand;
        }
    }
}
