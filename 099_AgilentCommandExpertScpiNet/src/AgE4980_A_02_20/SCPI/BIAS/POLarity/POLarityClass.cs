/*
 * Groups the three BIAS polarity children, the AUTO mode switch and the current and voltage level
 * readers, each built once from the same source in the constructor and returned as the same
 * instance by its property.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity {
    public class POLarityClass {
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.AUTO.AUTOClass _AUTOField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.CURRent.CURRentClass _CURRentField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.VOLTage.VOLTageClass _VOLTageField;
        
        /// <summary>
        /// All three children share rh and each resolves its own SCPI node under BIAS:POLarity, so
        /// the whole subtree exists before any property is read.
        /// </summary>
        internal POLarityClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._AUTOField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.AUTO.AUTOClass(rh);
            this._CURRentField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.CURRent.CURRentClass(rh);
            this._VOLTageField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.VOLTage.VOLTageClass(rh);
        }
        
        /// <summary>
        /// Returns the cached AUTO node; no lookup happens on access.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.AUTO.AUTOClass AUTO {
            get {
                return this._AUTOField;
            }
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.CURRent.CURRentClass CURRent {
            get {
                return this._CURRentField;
            }
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.VOLTage.VOLTageClass VOLTage {
            get {
                return this._VOLTageField;
            }
        }
    }
}
