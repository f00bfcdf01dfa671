/*
 * Groups the VOLTage subsystem around its single LEVel command group, which is built once from the
 * source and returned on every read of LEVel.
 */
using Agilent.CommandExpert.InstrumentAbstraction;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.VOLTage
{
    /// <summary>
    /// SCPI subsystem definition.
    /// </summary>
    public class VOLTageClass
    {
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.VOLTage.LEVel.LEVelClass _LEVelField;

        internal VOLTageClass(ISource rh)
        {
            // A NullReferenceException during LEVelClass's lookup is caught inside it, so this
            // field is always set.
            _LEVelField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.VOLTage.LEVel.LEVelClass(rh);
        }

        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.VOLTage.LEVel.LEVelClass LEVel
        {
            get
            {
                return this._LEVelField;
            }
        }
    }
}
