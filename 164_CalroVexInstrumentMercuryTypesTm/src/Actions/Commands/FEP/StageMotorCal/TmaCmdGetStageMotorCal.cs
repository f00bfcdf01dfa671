/*
 * A get-property command with no payload of its own: the base constructor receives its identifier,
 * command type and name, and cloning creates a fresh instance and copies the inherited state into
 * it.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.StageMotorCal
{
    public class TmaCmdGetStageMotorCal : MercuryCommand
    {
        /// <summary>
        /// Constructs a TmaCmdGetStageMotorCal command
        /// </summary>
        public TmaCmdGetStageMotorCal()
            : base(100671510u, InstrumentCommandType.GetProperty, "TmaCmdGetStageMotorCal")
        {
        }

        #region ToString Override
        /// <summary>
        /// TestString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "TmaCmdGetStageMotorCal";
        }
        #endregion

        #region Clone Override
        /// <summary>
        /// Clone Override

        /// </summary>
        /// <returns></returns>
        public override Object Clone()
        {
            TmaCmdGetStageMotorCal newObject = new TmaCmdGetStageMotorCal();
            // The type check comes before the copy, so the new instance and this one are compared
            // before any state is copied.
            CheckParameter.ForMismatchedType(newObject, this);

            // This class adds no fields, so the inherited CopyFrom copies everything.
            newObject.CopyFrom(this);

            return newObject;
        }

        #endregion
    }
}
