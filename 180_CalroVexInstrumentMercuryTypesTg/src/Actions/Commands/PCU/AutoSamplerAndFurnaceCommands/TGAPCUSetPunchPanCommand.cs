/*
 * Sends the number of the pan to punch as an Action command. WriteToBinary writes only PanNumber.
 * CopyFrom and Clone copy base state and then PanNumber, and the cast is checked before the copy.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands
{
    public class TGAPCUSetPunchPanCommand : MercuryCommand
    {
        #region Public Properties

        /// <summary>
        /// The value is not validated here and is written exactly as set. A new instance defaults
        /// to 0.
        /// </summary>
        public int PanNumber { get; set; }

        #endregion

        #region Constructors and Destructors
        public TGAPCUSetPunchPanCommand()
            :base(0x03013015u, InstrumentCommandType.Action, "TGAPCUSetPunchPanCommand")
        {
        }
        #endregion

        #region Public Methods
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Write(int) gives four little-endian bytes, so pan 5 goes out as 05 00 00 00.
            writer.Write(PanNumber);
        }

        public override string ToString()
        {
            return "Pan Number to Punch = " + PanNumber;
        }
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);
            var objectPassed = o as TGAPCUSetPunchPanCommand;
            CheckParameter.ForAsFailure(objectPassed, null);

            PanNumber = objectPassed.PanNumber;
        }

        public override object Clone()
        {
            var clone = new TGAPCUSetPunchPanCommand();
            clone.CopyFrom(this);

            return clone;
        }
        #endregion

    }
}
