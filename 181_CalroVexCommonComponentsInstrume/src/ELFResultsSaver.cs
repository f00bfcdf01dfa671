/*
 * Declares an empty results-saver class that has only a parameterless constructor and holds no
 * state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentElectroForce;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    public class ELFResultsSaver
    {
        #region Constructors
        public ELFResultsSaver()
        {
        }
        #endregion
    }
}
