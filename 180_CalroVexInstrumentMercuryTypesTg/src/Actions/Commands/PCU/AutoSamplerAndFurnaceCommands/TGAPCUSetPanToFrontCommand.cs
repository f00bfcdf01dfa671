/*
 * Sends the number of the pan to move to the front as an Action command. WriteToBinary writes
 * PanNumber as the whole payload, and CopyFrom and Clone copy base state and then PanNumber.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands
{
    public class TGAPCUSetPanToFrontCommand : MercuryCommand
    {
        #region Public Properties

        /// <summary>
        /// No range is checked here, so any int value, including zero or a negative number, goes
        /// out unchanged.
        /// </summary>
        public int PanNumber { get; set; }

        #endregion

        #region Constructors and Destructors

        public TGAPCUSetPanToFrontCommand()
            : base(0x03013014u, InstrumentCommandType.Action, "TGAPCUSetPanToFrontCommand")
        {
        }

        #endregion

        #region Public Methods

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Write(int) emits four little-endian bytes, so pan 12 is sent as 0C 00 00 00.
            writer.Write(PanNumber);
        }

        public override string ToString()
        {
            return "Pan Number to Move to Front = " + PanNumber;
        }
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);
            var objectPassed = o as TGAPCUSetPanToFrontCommand;
            CheckParameter.ForAsFailure(objectPassed, null);

            PanNumber = objectPassed.PanNumber;
        }

        public override object Clone()
        {
            var clone = new TGAPCUSetPanToFrontCommand();
            clone.CopyFrom(this);

            return clone;
        }

        #endregion
    }
}
