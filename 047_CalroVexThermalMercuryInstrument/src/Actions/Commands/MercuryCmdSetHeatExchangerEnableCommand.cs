/*
 * Builds the command that switches the heat exchanger on or off. The base class gets a fixed
 * command code, the Action type and a name. WriteToBinary appends IsEnabled after whatever the
 * base writes. CopyFrom and Clone carry the flag over, so a clone sends the same setting.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    #region Set Heat Exchanger Enable Request

    public class MercuryCmdSetHeatExchangerEnableCommand : MercuryCommand
    {
        public MercuryCmdSetHeatExchangerEnableCommand()
            : base(0x0201000Eu, InstrumentCommandType.Action, "MercuryCmdSetHeatExchangerEnableCommand")
        {
        }

        public bool IsEnabled { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // The flag goes out as a four-byte unsigned value, 1 for enabled and 0 for disabled,
            // placed after the base class's fields.
            writer.Write((uint)(IsEnabled ? 1 : 0));
        }

        public override string ToString()
        {
            return "MercuryCmdSetHeatExchangerEnableCommand";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            MercuryCmdSetHeatExchangerEnableCommand request = o as MercuryCmdSetHeatExchangerEnableCommand;
            CheckParameter.ForAsFailure(request);

            IsEnabled = request.IsEnabled;
        }

        public override object Clone()
        {
            MercuryCmdSetHeatExchangerEnableCommand clone = new MercuryCmdSetHeatExchangerEnableCommand();
            // Clone has no copying of its own; it starts from a fresh command and relies on
            // CopyFrom for both the base state and IsEnabled.
            clone.CopyFrom(this);

            return clone;
        }
    }


    #endregion
}
