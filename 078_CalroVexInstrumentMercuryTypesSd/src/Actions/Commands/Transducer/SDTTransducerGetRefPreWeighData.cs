/*
 * Represents a GetProperty request, with no payload, that asks the device for the reference pan
 * pre-weigh reading.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer
{
    public class SDTTransducerGetRefPreWeighData : MercuryCommand
    {

        public SDTTransducerGetRefPreWeighData() : base(50335787, InstrumentCommandType.GetProperty, "SDTTransducerGetRefPreWeighData")
        {
        }

        public override string ToString()
        {
            return $@"SDTTransducerGetRefPreWeighData";
        }

        #region ICopyable

        /// <summary>
        /// Clone checks that the types match, then copies the inherited state; there are no fields
        /// of its own.
        /// </summary>
        public override Object Clone()
        {
            SDTTransducerGetRefPreWeighData clonedObject = new SDTTransducerGetRefPreWeighData();
            CheckParameter.ForMismatchedType(clonedObject, this);
            clonedObject.CopyFrom(this);
            return clonedObject;
        }

        #endregion ICopyable
    }


}
