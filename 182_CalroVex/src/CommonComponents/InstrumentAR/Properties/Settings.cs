/*
 * Keeps the AR instrument's per-user choices for the microscope, its camera and 3D stacks, the
 * interfacial pump and two warning prompts between runs. Each property is a typed view over the
 * settings store of ApplicationSettingsBase. It reads and writes the base indexer under its own
 * name and casts the stored object to its declared type. When the user has no stored value, the
 * attribute's default string is converted to that type. All callers share one instance through
 * Default, and values that are set stay in memory until the base class saves them.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Properties {

    /// <summary>
    /// The AR instrument user settings: the accessory choices (microscope camera, interfacial pump) kept between runs.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {

        /// <summary>
        /// Synchronized wraps the instance so that the base settings collection can be used from
        /// several threads. The static initialiser builds it once, before Default is first read.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                // Every caller gets this same wrapped instance. A Settings made with new elsewhere
                // would hold its own values and would not be synchronized.
                return defaultInstance;
            }
        }

        /// <summary>
        /// UserScopedSetting makes the value per user and writable at run time. DefaultSettingValue
        /// "10" is parsed to the double 10 when nothing is stored yet.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public double CameraExposureTime {
            get {
                // The indexer key must match a declared settings property name, or the base class
                // throws. The cast must also match the stored type: the object here is a boxed
                // double, so casting it to int would fail at run time.
                return ((double)(this["CameraExposureTime"]));
            }
            set {
                // The assignment only changes the in-memory value. It is kept between runs only
                // after the settings are saved.
                this["CameraExposureTime"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public double CameraFrameRate {
            get {
                return ((double)(this["CameraFrameRate"]));
            }
            set {
                this["CameraFrameRate"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double CameraGain {
            get {
                return ((double)(this["CameraGain"]));
            }
            set {
                this["CameraGain"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int CameraGainAuto {
            // CameraGainAuto is stored as an int, not a bool, so callers compare it with numbers.
            // The default string "0" gives 0.
            get {
                return ((int)(this["CameraGainAuto"]));
            }
            set {
                this["CameraGainAuto"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int InterfacialPumpBaudRateIndex {
            get {
                return ((int)(this["InterfacialPumpBaudRateIndex"]));
            }
            set {
                this["InterfacialPumpBaudRateIndex"] = value;
            }
        }

        /// <summary>
        /// The pump port defaults to 1 and the baud rate index defaults to 0. Both are plain ints
        /// with no range check here, so any value a caller sets is stored as given.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int InterfacialPumpComPort {
            get {
                return ((int)(this["InterfacialPumpComPort"]));
            }
            set {
                this["InterfacialPumpComPort"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int InterfacialPumpSyringeCount {
            // The syringe count defaults to 1. The syringe diameter below defaults to 0, so code
            // that reads it gets zero until a value has been set.
            get {
                return ((int)(this["InterfacialPumpSyringeCount"]));
            }
            set {
                this["InterfacialPumpSyringeCount"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double InterfacialPumpSyringeDiameter {
            get {
                return ((double)(this["InterfacialPumpSyringeDiameter"]));
            }
            set {
                this["InterfacialPumpSyringeDiameter"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int Microscope3dStackCount {
            // The 3D stack values form a group. The count defaults to 1; the initial location,
            // final location, step size and time between default to 0; the step recording length
            // defaults to 1. Nothing here checks that they agree with each other.
            get {
                return ((int)(this["Microscope3dStackCount"]));
            }
            set {
                this["Microscope3dStackCount"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double Microscope3dStackFinalLocation {
            get {
                return ((double)(this["Microscope3dStackFinalLocation"]));
            }
            set {
                this["Microscope3dStackFinalLocation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double Microscope3dStackInitialLocation {
            get {
                return ((double)(this["Microscope3dStackInitialLocation"]));
            }
            set {
                this["Microscope3dStackInitialLocation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double Microscope3dStackStepRecordingLength {
            get {
                return ((double)(this["Microscope3dStackStepRecordingLength"]));
            }
            set {
                this["Microscope3dStackStepRecordingLength"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double Microscope3dStackStepSize {
            get {
                return ((double)(this["Microscope3dStackStepSize"]));
            }
            set {
                this["Microscope3dStackStepSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double Microscope3dStackTimeBetween {
            get {
                return ((double)(this["Microscope3dStackTimeBetween"]));
            }
            set {
                this["Microscope3dStackTimeBetween"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MicroscopeDoShowMissingCameraWarning {
            // Bool defaults come from the strings "True" and "False", which are parsed
            // case-insensitively to the bool values.
            get {
                return ((bool)(this["MicroscopeDoShowMissingCameraWarning"]));
            }
            set {
                this["MicroscopeDoShowMissingCameraWarning"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MicroscopeDoWaitMotorCommand {
            get {
                return ((bool)(this["MicroscopeDoWaitMotorCommand"]));
            }
            set {
                this["MicroscopeDoWaitMotorCommand"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double MicroscopeEnteredCounterRotation {
            get {
                return ((double)(this["MicroscopeEnteredCounterRotation"]));
            }
            set {
                this["MicroscopeEnteredCounterRotation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double MicroscopeEnteredIllumination {
            get {
                return ((double)(this["MicroscopeEnteredIllumination"]));
            }
            set {
                this["MicroscopeEnteredIllumination"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double MicroscopeEnteredPiezoPosition {
            get {
                return ((double)(this["MicroscopeEnteredPiezoPosition"]));
            }
            set {
                this["MicroscopeEnteredPiezoPosition"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MicroscopeFilter {
            get {
                return ((int)(this["MicroscopeFilter"]));
            }
            set {
                this["MicroscopeFilter"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double MicroscopeFocusCorrectionFactor {
            // The focus correction factor defaults to 1, not 0, so an untouched store leaves the
            // focus value unscaled when multiplied.
            get {
                return ((double)(this["MicroscopeFocusCorrectionFactor"]));
            }
            set {
                this["MicroscopeFocusCorrectionFactor"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MicroscopeIlluminationOn {
            // MicroscopeIlluminationOn is an int with default 0. MicroscopePolarizationOn further
            // down is a bool, so the two on/off values are stored as different types.
            get {
                return ((int)(this["MicroscopeIlluminationOn"]));
            }
            set {
                this["MicroscopeIlluminationOn"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MicroscopeImageFormat {
            get {
                return ((int)(this["MicroscopeImageFormat"]));
            }
            set {
                this["MicroscopeImageFormat"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double MicroscopeInitialLocationOffset {
            get {
                return ((double)(this["MicroscopeInitialLocationOffset"]));
            }
            set {
                this["MicroscopeInitialLocationOffset"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double MicroscopeInitialPiezoDelay {
            get {
                return ((double)(this["MicroscopeInitialPiezoDelay"]));
            }
            set {
                this["MicroscopeInitialPiezoDelay"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double MicroscopeLightingDelay {
            get {
                return ((double)(this["MicroscopeLightingDelay"]));
            }
            set {
                this["MicroscopeLightingDelay"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public int MicroscopeMaxFrames {
            // MicroscopeMaxFrames is an int defaulting to 1000. Setting a double through the
            // indexer instead of this property would store the wrong type and break the cast in
            // the getter.
            get {
                return ((int)(this["MicroscopeMaxFrames"]));
            }
            set {
                this["MicroscopeMaxFrames"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double MicroscopeObjectiveRadialPosition {
            get {
                return ((double)(this["MicroscopeObjectiveRadialPosition"]));
            }
            set {
                this["MicroscopeObjectiveRadialPosition"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MicroscopePolarizationOn {
            get {
                return ((bool)(this["MicroscopePolarizationOn"]));
            }
            set {
                this["MicroscopePolarizationOn"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double MicroscopeRecordingDelayTime {
            get {
                return ((double)(this["MicroscopeRecordingDelayTime"]));
            }
            set {
                this["MicroscopeRecordingDelayTime"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public double MicroscopeRecordingLength {
            // Recording length defaults to 10 and the time-lapse value defaults to 1. Both are
            // doubles, while the recording type, the image format and the video format are int
            // codes defaulting to 0.
            get {
                return ((double)(this["MicroscopeRecordingLength"]));
            }
            set {
                this["MicroscopeRecordingLength"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double MicroscopeRecordingTimeLapse {
            get {
                return ((double)(this["MicroscopeRecordingTimeLapse"]));
            }
            set {
                this["MicroscopeRecordingTimeLapse"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MicroscopeRecordingType {
            get {
                return ((int)(this["MicroscopeRecordingType"]));
            }
            set {
                this["MicroscopeRecordingType"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MicroscopeSelectedObjective {
            get {
                return ((int)(this["MicroscopeSelectedObjective"]));
            }
            set {
                this["MicroscopeSelectedObjective"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double MicroscopeStepPiezoDelay {
            get {
                return ((double)(this["MicroscopeStepPiezoDelay"]));
            }
            set {
                this["MicroscopeStepPiezoDelay"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MicroscopeStoreVideoWithResults {
            get {
                return ((bool)(this["MicroscopeStoreVideoWithResults"]));
            }
            set {
                this["MicroscopeStoreVideoWithResults"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MicroscopeStrobeLighting {
            get {
                return ((bool)(this["MicroscopeStrobeLighting"]));
            }
            set {
                this["MicroscopeStrobeLighting"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MicroscopeTimeLapseImageOrVideo {
            get {
                return ((bool)(this["MicroscopeTimeLapseImageOrVideo"]));
            }
            set {
                this["MicroscopeTimeLapseImageOrVideo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MicroscopeVideoFormat {
            get {
                return ((int)(this["MicroscopeVideoFormat"]));
            }
            set {
                this["MicroscopeVideoFormat"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TemperatureTooHighDoNotShow {
            // This flag defaults to false, so a new user store reads false until a caller sets it.
            get {
                return ((bool)(this["TemperatureTooHighDoNotShow"]));
            }
            set {
                this["TemperatureTooHighDoNotShow"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpgradeRequired {
            // UpgradeRequired defaults to true, so a user store that lacks this value reads true.
            // The property only returns and stores whatever callers put in it.
            get {
                return ((bool)(this["UpgradeRequired"]));
            }
            set {
                this["UpgradeRequired"] = value;
            }
        }
    }
}
