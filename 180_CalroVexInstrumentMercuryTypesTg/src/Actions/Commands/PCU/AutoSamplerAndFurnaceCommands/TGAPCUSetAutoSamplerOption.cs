/*
 * Sends the chosen autosampler option as an Action command. WriteToBinary writes Selection as a
 * 32-bit integer, and CopyFrom and Clone copy base state and then Selection.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands
{
    public class TGAPCUSetAutoSamplerOption : MercuryCommand
    {
        #region Public Properties

        public TGAAutoSamplerOption Selection { get; set; }

        #endregion

        #region Constructors and Destructors

        public TGAPCUSetAutoSamplerOption()
            : base(0x0301300Fu, InstrumentCommandType.Action, "TGAPCUSetAutoSamplerOption")
        {
        }

        #endregion

        #region Public Methods

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The enum is cast to int so exactly four bytes go out, the same width that
            // TGAPCUGetAutoSamplerOptionResponse reads. An undefined enum value is sent unchanged
            // as its number.
            writer.Write((int)Selection);
        }

        public override string ToString()
        {
            // Enum ToString gives the member name, or the number when no member matches.
            return "AutoSampler Selection = " + Selection;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);
            var objectPassed = o as TGAPCUSetAutoSamplerOption;
            CheckParameter.ForAsFailure(objectPassed, null);

            Selection = objectPassed.Selection;
        }

        public override object Clone()
        {
            var clone = new TGAPCUSetAutoSamplerOption();
            clone.CopyFrom(this);

            return clone;
        }

        #endregion
    }
}
