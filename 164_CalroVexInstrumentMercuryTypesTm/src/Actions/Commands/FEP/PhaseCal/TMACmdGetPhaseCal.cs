using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PhaseCal
{
    /// <summary>
    /// This encapsulates a mercury command TmaCmdGetPhaseCal
    /// which sends the Get to YCFG
    /// </summary>
    public class TMACmdGetPhaseCal : MercuryCommand
    {
        /// <summary>
        /// Constructs a TMACmdGetPhaseCal command
        /// </summary>
        public TMACmdGetPhaseCal()
            : base(100671516u, InstrumentCommandType.GetProperty, "TMACmdGetPhaseCal")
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
            return "TMACmdGetPhaseCal";
        }
        #endregion

        #region Clone Override
        /// <summary>
        /// Clone Override

        /// </summary>
        /// <returns></returns>
        public override Object Clone()
        {
            TMACmdGetPhaseCal newObject = new TMACmdGetPhaseCal();
            // This throws if the instance is a subclass, because new TMACmdGetPhaseCal would not
            // match its type.
            CheckParameter.ForMismatchedType(newObject, this);

            newObject.CopyFrom(this);

            return newObject;
        }

        #endregion
    }
}
