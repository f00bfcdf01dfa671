/*
 * Defines a device status type identified by the fixed numeric id it passes to the MercuryStatus
 * base. Clone makes a new instance of this type and copies this one's contents into it with
 * CopyFrom.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Statuses
{
    public class TMAFEPGetForceCoilCalStatus : MercuryStatus
    {
        public TMAFEPGetForceCoilCalStatus()
            : base(100671489u)
        { }

        public override string ToString()
        {
            return "TMAFEPGetForceCoilCalStatus";
        }

        public override object Clone()
        {
            TMAFEPGetForceCoilCalStatus retVal = new TMAFEPGetForceCoilCalStatus();
            CheckParameter.ForMismatchedType(retVal, this);
            retVal.CopyFrom(this);
            return retVal;
        }
   }
}
