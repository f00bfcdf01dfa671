/*
 * Decodes the reply that reports the common IDD version, a single signed 32-bit integer read after
 * the base fields. IDDVersion has a private setter, so it changes only through ReadFromBinary or
 * CopyFrom. Clone relies on CopyFrom to carry it to the new object.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    #region Commands Added in 1.18.0.48

    public class MercuryGetCommonIDDVersionResponse : MercuryResponse
    {
        #region Properties

        public int IDDVersion { get; private set; }

        #endregion /* Properties */

        #region Methods

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            IDDVersion = reader.ReadInt32();
        }

        public override string ToString()
        {
            // Formats the number after a fixed label. For example, a value of 7 prints as "COMMON
            // IDD VERSION:7".
            return $"COMMON IDD VERSION:{IDDVersion}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            
            CheckParameter.ForNull(o);
            var r = o as MercuryGetCommonIDDVersionResponse;
            CheckParameter.ForAsFailure(r);

            IDDVersion = r.IDDVersion;
        }

        public override object Clone()
        {
            MercuryGetCommonIDDVersionResponse clonedResponse = new MercuryGetCommonIDDVersionResponse();
            clonedResponse.CopyFrom(this);
            return clonedResponse;
        }
        
        #endregion /* Methods */
    }

    #endregion /* Commands Added in 1.18.0.48 */
}
