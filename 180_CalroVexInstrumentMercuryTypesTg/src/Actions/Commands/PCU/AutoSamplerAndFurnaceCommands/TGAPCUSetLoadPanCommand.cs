/*
 * Sends a pan number to load as an Action command. WriteToBinary writes PanNumber as the entire
 * payload, and CopyFrom and Clone copy base state and then PanNumber.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands
{
    public class TGAPCUSetLoadPanCommand : MercuryCommand
    {
        #region Public Properties

        /// <summary>
        /// No range is enforced here, so any int, including zero or a negative number, is written
        /// as it is.
        /// </summary>
        public int PanNumber { get; set; }

        #endregion

        #region Constructors and Destructors

        public TGAPCUSetLoadPanCommand()
        : base(0x03013012u, InstrumentCommandType.Action, "TGAPCUSetLoadPanCommand")
        {
        }

        #endregion

        #region Public Methods

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Write(int) emits four little-endian bytes, so pan 3 goes out as 03 00 00 00.
            writer.Write(PanNumber);
        }

        public override string ToString()
        {
            return "Pan Number to Load = " + PanNumber;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);
            var objectPassed = o as TGAPCUSetLoadPanCommand;
            CheckParameter.ForAsFailure(objectPassed, null);

            PanNumber = objectPassed.PanNumber;
        }

        public override object Clone()
        {
            var clone = new TGAPCUSetLoadPanCommand();
            clone.CopyFrom(this);

            return clone;
        }
        #endregion
    }
}
