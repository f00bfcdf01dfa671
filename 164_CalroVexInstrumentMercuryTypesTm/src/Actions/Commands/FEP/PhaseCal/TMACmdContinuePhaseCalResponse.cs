using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PhaseCal
{
    /// <summary>
    /// This Encapsulates the TMACmdContinuePhaseCalResponse.
    /// </summary>
    public class TMACmdContinuePhaseCalResponse : MercuryResponse
    {
        #region Public Operations
        /// <summary>
        /// Copies the value from another object, this does a deep
        /// copy
        /// </summary>
        /// <param name="o">The source object</param>
        public override void CopyFrom(object o)
        {
            // The response has no fields of its own, so the copy is only the base state plus a
            // type check.
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            TMACmdContinuePhaseCalResponse source = o as TMACmdContinuePhaseCalResponse;
            CheckParameter.ForAsFailure(source);
        }

        /// <summary>
        /// Clones the value of this instance to a new instance.
        /// Note that this IS a deep copy, changing either
        /// instance will not reflect in the other.
        /// </summary>
        /// <returns>The cloned instance</returns>
        public override object Clone()
        {
            // Clone makes a new instance and copies the base state into it through CopyFrom.
            TMACmdContinuePhaseCalResponse newObject = new TMACmdContinuePhaseCalResponse();
            newObject.CopyFrom(this);
            return newObject;
        }
        #endregion
    }

}
