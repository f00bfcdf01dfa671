using System;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PurgeRingFlowCal
{
    /// <summary>
    /// This encapsulates a mercury command TmaRHFEPGetPurgeRingFlowCal
    /// which sends the Get to YCFG
    /// </summary>
    public class TmaRHFEPGetPurgeRingFlowCal : MercuryCommand
    {
        /// <summary>
        /// Constructs a TmaRHFEPGetPurgeRingFlowCal command
        /// </summary>
        public TmaRHFEPGetPurgeRingFlowCal()
            : base(100671527u, InstrumentCommandType.GetProperty, "TmaRHFEPGetPurgeRingFlowCal")
        {
        }

        #region ToString Override
        /// <summary>
        /// TestString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The returned name matches the name passed to the base constructor.
            return "TmaRHFEPGetPurgeRingFlowCal";
        }
        #endregion

        #region Clone Override
        /// <summary>
        /// Clone Override

        /// </summary>
        /// <returns></returns>
        public override Object Clone()
        {
            TmaRHFEPGetPurgeRingFlowCal newObject = new TmaRHFEPGetPurgeRingFlowCal();
            // This throws if the instance is a subclass, because new TmaRHFEPGetPurgeRingFlowCal
            // would not match its type.
            CheckParameter.ForMismatchedType(newObject, this);

            newObject.CopyFrom(this);

            return newObject;
        }

        #endregion
    }
}
