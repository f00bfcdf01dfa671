using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.WINDow.TEXT;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.WINDow {
    /// <summary>
    ///Allows access to the 'WINDow' subsystem.
    ///</summary>
    public class WINDowClass {
        
        private TEXTClass _TEXTField;
        
        internal WINDowClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // The child is built once in the constructor, so the TEXT property always returns the
            // same instance.
            _TEXTField = new TEXTClass(rh);
        }
        
        /// <summary>
        ///Provides access to the 'TEXT' subsystem.
        ///</summary>
        public virtual TEXTClass TEXT {
            get {
                // Callers share this single instance, and its timeout settings persist across
                // uses.
                return _TEXTField;
            }
        }
    }
}
