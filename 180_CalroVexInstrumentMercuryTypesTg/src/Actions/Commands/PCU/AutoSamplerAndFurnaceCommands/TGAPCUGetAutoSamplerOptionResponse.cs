/*
 * Reads the autosampler option reply into a TGAAutoSamplerOption value. ReadFromBinary decodes one
 * 32-bit integer and ToString prints the enum, while CopyFrom and Clone copy base state and then
 * Selection.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands
{
    public class TGAPCUGetAutoSamplerOptionResponse : MercuryResponse
    {
        #region Public Properties

        public TGAAutoSamplerOption Selection { get; set; }

        #endregion

        #region Public Methods

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // A C# cast from int to an enum never fails, so a value with no named member is kept
            // as it is. ToString then prints that value's number instead of a name.
            Selection = (TGAAutoSamplerOption)reader.ReadInt32();
        }

        public override string ToString()
        {
            return "AutoSampler selection = " + Selection;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            var objectPassed = o as TGAPCUGetAutoSamplerOptionResponse;
            CheckParameter.ForAsFailure(objectPassed, null);

            Selection = objectPassed.Selection;
        }

        public override object Clone()
        {
            var clone = new TGAPCUGetAutoSamplerOptionResponse();
            clone.CopyFrom(this);

            return clone;
        }

        #endregion
    }
}
