/*
 * Sends whether the pan punch is available as an Action command. WriteToBinary encodes IsAvailable
 * as a 32-bit integer, and CopyFrom and Clone copy base state and then the flag.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands
{
    public class TGAPCUSetPanPunchAvailableCommand : MercuryCommand
    {

        #region Public Properties

        public bool IsAvailable { get; set; }

        #endregion

        #region Constructors and Destructors

        public TGAPCUSetPanPunchAvailableCommand()
            :base(0x03013010u, InstrumentCommandType.Action, "TGAPCUSetPanPunchAvailableCommand")
        {
        }

        #endregion


        #region Public Methods

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // True becomes 1 and false becomes 0. TGAPCUGetPanPunchAvailableResponse treats only 1
            // as true, so both values map back correctly.
            writer.Write(IsAvailable? 1:0);
        }

        public override string ToString()
        {
            return "Punch is Available = " + IsAvailable;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);
            // The cast yields null for another type, and the copy below reads objectPassed, so
            // ForAsFailure must stay between the two.
            var objectPassed = o as TGAPCUSetPanPunchAvailableCommand;
            CheckParameter.ForAsFailure(objectPassed, null);

            IsAvailable = objectPassed.IsAvailable;
        }

        public override object Clone()
        {
            var clone = new TGAPCUSetPanPunchAvailableCommand();
            clone.CopyFrom(this);

            return clone;
        }

        #endregion

    }
}
