/*
 * Groups the bias-related commands. The constructor builds five child wrappers from the same
 * source in a fixed order, and each read-only property returns the instance built for it, so
 * repeated reads share one object.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS {
    using Agilent.CommandExpert.InstrumentAbstraction;
    
    
    /// <summary>
    /// BIAS Subsystem.
    /// </summary>
    public class BIASClass {
        
        private CURRent.CURRentClass _CURRentField;
        
        private POLarity.POLarityClass _POLarityField;
        
        private RANGe.RANGeClass _RANGeField;
        
        private STATe.STATeClass _STATeField;
        
        private VOLTage.VOLTageClass _VOLTageField;
        
        /// <summary>
        /// Every child receives the identical rh reference, and none is created lazily. Any work
        /// done in the child constructors therefore happens once, here, when the parent SCPIClass
        /// builds this object.
        /// </summary>
        internal BIASClass(ISource rh) {
            this._CURRentField = new CURRent.CURRentClass(rh);
            this._POLarityField = new POLarity.POLarityClass(rh);
            this._RANGeField = new RANGe.RANGeClass(rh);
            this._STATeField = new STATe.STATeClass(rh);
            this._VOLTageField = new VOLTage.VOLTageClass(rh);
        }
        
        /// <summary>
        /// CURRent Command.
        /// </summary>
        public virtual CURRent.CURRentClass CURRent {
            // The fields are private and assigned only in the constructor with new, so these
            // getters always return the same non-null object.
            get {
                return this._CURRentField;
            }
        }
        
        /// <summary>
        /// POLarity Command.
        /// </summary>
        public virtual POLarity.POLarityClass POLarity {
            get {
                return this._POLarityField;
            }
        }
        
        /// <summary>
        /// RANGe Command.
        /// </summary>
        public virtual RANGe.RANGeClass RANGe {
            get {
                return this._RANGeField;
            }
        }
        
        /// <summary>
        /// STATe Command.
        /// </summary>
        public virtual STATe.STATeClass STATe {
            get {
                return this._STATeField;
            }
        }
        
        /// <summary>
        /// VOLTage Command.
        /// </summary>
        public virtual VOLTage.VOLTageClass VOLTage {
            get {
                return this._VOLTageField;
            }
        }
    }
}
