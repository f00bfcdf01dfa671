/*
 * The on/off setting of one blending gas with validation: the validator on Enabled reads
 * Compatible, so changing Compatible re-runs the check on Enabled and its error follows the
 * compatibility. CopyFrom copies both values and then validates again.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.CommonComponents.General;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.VelroLio.SupportClasses.Validators {
    /// <summary>
    /// The on/off setting of one blending gas. Turning it on is an error while Compatible is false.
    /// </summary>
    public class HPTGAGasEnableValidatableProperty : ValidatableNotificationObject, IHPTGAGasEnableValidatableProperty {
        private bool _enabled;
        private bool _compatible;

        /// <summary>
        /// Starts off and compatible, so a new instance holds no error.
        /// </summary>
        public HPTGAGasEnableValidatableProperty() : this(false, true) {
        }

        public HPTGAGasEnableValidatableProperty(bool enabled, bool compatible) {
            _enabled = enabled;
            _compatible = compatible;
        }

        [HPTGAGasEnableValidator("Compatible")]
        public bool Enabled {
            get { return _enabled; }
            set { SetProperty(ref _enabled, value); }
        }

        public bool Compatible {
            get { return _compatible; }
            set {
                if(_compatible == value) {
                    return;
                }
                _compatible = value;
                RaisePropertyChanged("Compatible");
                // Enabled's validator depends on Compatible, so Enabled must be checked again even
                // though its own value did not change.
                ValidateProperty("Enabled");
            }
        }

        public void ReValidate() {
            ValidateProperties();
        }

        public string ValidText {
            get { return Resources.IncompatibleGases; }
        }

        public object Clone() {
            var cloneObject = new HPTGAGasEnableValidatableProperty();
            cloneObject.CopyFrom(this);
            return cloneObject;
        }

        public void CopyFrom(object o) {
            CheckParameter.ForNull(o, @"o");
            var newObject = o as HPTGAGasEnableValidatableProperty;
            CheckParameter.ForAsFailure(newObject, @"Model handed in not of type HPTGAGasEnableValidatableProperty");
            _compatible = newObject.Compatible;
            // Both fields are written directly, bypassing SetProperty and the Compatible setter;
            // the ReValidate below then recomputes the errors for the copied pair.
            _enabled = newObject.Enabled;
            ReValidate();
        }

        public void Dispose() {
        }
    }
}
