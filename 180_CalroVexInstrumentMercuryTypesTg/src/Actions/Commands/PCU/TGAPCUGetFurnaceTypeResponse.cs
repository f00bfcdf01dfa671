/*
 * Decodes the furnace type reply into a TgaFurnaceTypes value. ReadFromBinary reads one 32-bit
 * integer and ToString prints it, while CopyFrom and Clone copy base state and then FurnaceType.
 */
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU
{
    #region Using Directives

    using System.IO;
    using CommonComponents.General;
    using MercuryDeviceSupport;

    #endregion

    public class TGAPCUGetFurnaceTypeResponse : MercuryResponse
    {
        #region Public Properties

        public TgaFurnaceTypes FurnaceType { get; set; }

        #endregion

        #region Public Methods

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The int-to-enum cast accepts any number, so an unlisted value is stored and ToString
            // later prints it as its number.
            FurnaceType = (TgaFurnaceTypes)reader.ReadInt32();
        }

        public override string ToString()
        {
            return "Furnace selection = " + FurnaceType;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);
            var objectPassed = o as TGAPCUGetFurnaceTypeResponse;
            CheckParameter.ForAsFailure(objectPassed, null);

            FurnaceType = objectPassed.FurnaceType;
        }

        public override object Clone()
        {
            var clone = new TGAPCUGetFurnaceTypeResponse();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion
    }
}
