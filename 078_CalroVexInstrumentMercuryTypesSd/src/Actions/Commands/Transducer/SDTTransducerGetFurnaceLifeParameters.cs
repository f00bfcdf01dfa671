/*
 * Represents a GetProperty request for furnace life data. It sends no payload of its own, and the
 * device's answer is parsed by SDTTransducerGetFurnaceLifeParametersResponse.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer
{
    public class SDTTransducerGetFurnaceLifeParameters : MercuryCommand
    {
       
        public SDTTransducerGetFurnaceLifeParameters(): base(50335790, InstrumentCommandType.GetProperty, "SDTTransducerGetFurnaceLifeParameters")
        {
        }

        public override string ToString()
        {
            return $@"SDTTransducerGetFurnaceLifeParameters";
        }

        #region ICopyable

        /// <summary>
        /// Clone checks that the types match, then copies the inherited command state into the new
        /// instance.
        /// </summary>
        public override Object Clone()
        {
            SDTTransducerGetFurnaceLifeParameters clonedObject = new SDTTransducerGetFurnaceLifeParameters();
            CheckParameter.ForMismatchedType(clonedObject, this);
            clonedObject.CopyFrom(this);
            return clonedObject;
        }

        #endregion ICopyable
    }
}
