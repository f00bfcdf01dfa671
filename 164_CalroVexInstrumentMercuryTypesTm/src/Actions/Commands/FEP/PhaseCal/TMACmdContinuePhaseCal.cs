using System;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PhaseCal
{
    /// <summary>
    /// This encapsulates a mercury command TmaCmdContinuePhaseCal which is
    /// used to continue the Phase calibration.
    /// </summary>
    public class TMACmdContinuePhaseCal : MercuryCommand
    {
        #region Constructor
        /// <summary>
        /// Constructs a TMACmdContinuePhaseCal command
        /// </summary>
        public TMACmdContinuePhaseCal()
            : base(100737073u, InstrumentCommandType.Action, "TMACmdContinuePhaseCal")
        {

        }
        #endregion
        
        #region Public Operations

        /// <summary>
        /// To String
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The returned name matches the name passed to the base constructor.
            return "TMACmdContinuePhaseCal";
        }

        /// <summary>
        /// Clone me
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            TMACmdContinuePhaseCal newObject = new TMACmdContinuePhaseCal();
            // This throws if the instance is a subclass, because the new object would not match
            // its type.
            CheckParameter.ForMismatchedType(newObject, this);

            newObject.CopyFrom(this);

            return newObject;
        }

        #endregion
    }
}
