/*
 * Sends the auxiliary heater enable flag as an Action command. WriteToBinary encodes Enabled as a
 * 32-bit integer, and CopyFrom and Clone copy base state and then Enabled.
 */
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU
{
    #region Using Directives

    using System.IO;
    using CommonComponents.General;
    using MercuryDeviceSupport;

    #endregion

    public class TGAPCUSetAuxiliaryHeaterEnableCommand : MercuryCommand
    {
        #region Public Properties

        public bool Enabled { get; set; }

        #endregion

        #region Constructors and Destructors

        public TGAPCUSetAuxiliaryHeaterEnableCommand()
            : base(0x03013011u, InstrumentCommandType.Action, "TGAPCUSetAuxilaryHeaterEnableCommand")
        {
        }

        #endregion

        #region Public Methods

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // True becomes 1 and false becomes 0, four bytes each.
            // TGAPCUGetAuxiliaryHeaterEnableResponse reads only 1 as enabled, so both values
            // round-trip.
            writer.Write(Enabled ? 1 : 0);
        }

        public override string ToString()
        {
            return "Auxilliary Heater is Enabled = " + Enabled;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);
            // A cast to another type yields null, and Enabled is then read from objectPassed, so
            // the ForAsFailure call must stay before that read.
            var objectPassed = o as TGAPCUSetAuxiliaryHeaterEnableCommand;
            CheckParameter.ForAsFailure(objectPassed, null);

            Enabled = objectPassed.Enabled;
        }

        public override object Clone()
        {
            var clone = new TGAPCUSetAuxiliaryHeaterEnableCommand();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion
    }
}
