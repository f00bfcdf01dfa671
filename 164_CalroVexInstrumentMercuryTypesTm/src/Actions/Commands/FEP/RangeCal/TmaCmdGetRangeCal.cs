using System;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.RangeCal
{
    /// <summary>
    /// This encapsulates a mercury command TmaCmdGetRangeCal
    /// which sends the Get to YCFG
    /// </summary>
    public class TmaCmdGetRangeCal : MercuryCommand
    {
        /// <summary>
        /// Constructs a TmaCmdGetRangeCal command
        /// </summary>
        public TmaCmdGetRangeCal()
            : base(100671506u, InstrumentCommandType.GetProperty, "TmaCmdGetRangeCal")
        {
        }

        #region ToString Override
        /// <summary>
        /// TestString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "TmaCmdGetRangeCal";
        }
        #endregion

        #region Clone Override
        /// <summary>
        /// Clone Override

        /// </summary>
        /// <returns></returns>
        public override Object Clone()
        {
            // Clone builds a fresh instance of this exact type and then copies the base state into
            // it.
            TmaCmdGetRangeCal newObject = new TmaCmdGetRangeCal();
            // This throws if this instance is a subclass, because the new object would not match
            // its type.
            CheckParameter.ForMismatchedType(newObject, this);

            newObject.CopyFrom(this);

            return newObject;
        }

        #endregion


    }
}
