/*
 * Represents a GetProperty request, with no payload, that asks the device for the sample pan
 * pre-weigh reading.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer
{
    public class SDTTransducerGetSamplePreWeighData : MercuryCommand
    {
 
        public SDTTransducerGetSamplePreWeighData(): base(50335786, InstrumentCommandType.GetProperty, "SDTTransducerGetSamplePreWeighData")
        {
        }

        public override string ToString()
        {
            return $@"SDTTransducerGetSamplePreWeighData";
        }

        #region ICopyable

        /// <summary>
        /// Clone checks the new instance's type against this one, then copies the inherited state,
        /// which is the only state this command has.
        /// </summary>
        public override Object Clone()
        {
            SDTTransducerGetSamplePreWeighData clonedObject = new SDTTransducerGetSamplePreWeighData();
            CheckParameter.ForMismatchedType(clonedObject, this);
            clonedObject.CopyFrom(this);
            return clonedObject;
        }

        #endregion ICopyable
    }
    
}
