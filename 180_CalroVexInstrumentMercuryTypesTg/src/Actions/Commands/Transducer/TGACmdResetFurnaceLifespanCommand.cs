/*
 * Describes a furnace-lifespan reset command that carries only its numeric code, command type and
 * name, with no parameters of its own.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer
{
    public class TGACmdResetFurnaceLifespanCommand : MercuryCommand
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TGACmdResetFurnaceLifespanCommand()
            : base(50401310, (InstrumentCommandType)InstrumentCommandTypeTga.SettingOrProperty, "TGACmdResetFurnaceLifespanCommand")
        {

        }

        public override string ToString()
        {
            return string.Format("TGACmdResetFurnaceLifespanCommand");
        }

        public override object Clone()
        {
            // Builds a fresh instance without calling CopyFrom, so the copy holds only what the
            // constructor sets.
            return new TGACmdResetFurnaceLifespanCommand();
        }

        
    }
}
