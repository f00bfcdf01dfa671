namespace CalroVex.RheologyWpfControls.Properties {
    using System;
    
    
    public partial class RheologyWpfControls {
        
        /// <summary>
        ///   Looks up a localized string similar to Simultaneous.
        /// </summary>
        public static string Simultaneous {
            get {
                return ResourceManager.GetString("Simultaneous", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single.
        /// </summary>
        public static string Single {
            get {
                return ResourceManager.GetString("Single", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Soak For.
        /// </summary>
        public static string SoakFor {
            get {
                return ResourceManager.GetString("SoakFor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stabilization Cycles.
        /// </summary>
        public static string StabilizationCycles {
            get {
                return ResourceManager.GetString("StabilizationCycles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard.
        /// </summary>
        public static string Standard {
            get {
                return ResourceManager.GetString("Standard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step Termination Repeat Count
        ///If an Adjust Step action exists, repeats adjust step.
        /// </summary>
        public static string StepTermination_RepeatCount_2 {
            get {
                return ResourceManager.GetString("StepTermination_RepeatCount_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step Termination Repeat Step
        ///Repeats step from the repeat step.
        /// </summary>
        public static string StepTermination_StepRepeat_1 {
            get {
                return ResourceManager.GetString("StepTermination_StepRepeat_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step Termination Repeat Step and Adjust Step
        ///Repeats step from the repeat step and repeats adjust step.
        /// </summary>
        public static string StepTerminationRepeat_Adjuststep_3 {
            get {
                return ResourceManager.GetString("StepTerminationRepeat_Adjuststep_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strain.
        /// </summary>
        public static string Strain {
            get {
                return ResourceManager.GetString("Strain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strain (Constant).
        /// </summary>
        public static string StrainConstant {
            get {
                return ResourceManager.GetString("StrainConstant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strain (Constant Linear).
        /// </summary>
        public static string StrainConstantLinear {
            get {
                return ResourceManager.GetString("StrainConstantLinear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stress (Constant).
        /// </summary>
        public static string StressConstant {
            get {
                return ResourceManager.GetString("StressConstant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stress (Constant Linear).
        /// </summary>
        public static string StressConstantLinear {
            get {
                return ResourceManager.GetString("StressConstantLinear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Surface Finish.
        /// </summary>
        public static string SurfaceFinish {
            get {
                return ResourceManager.GetString("SurfaceFinish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tapering Parameter [%].
        /// </summary>
        public static string TaperingParameterPercent {
            get {
                return ResourceManager.GetString("TaperingParameterPercent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Terminate Step When.
        /// </summary>
        public static string TerminateStepWhen {
            get {
                return ResourceManager.GetString("TerminateStepWhen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timed Event.
        /// </summary>
        public static string TimedEvent {
            get {
                return ResourceManager.GetString("TimedEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To.
        /// </summary>
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Length of Chirp.
        /// </summary>
        public static string TotalLengthOfChirp {
            get {
                return ResourceManager.GetString("TotalLengthOfChirp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transient Force Precision.
        /// </summary>
        public static string TransientForcePrecision {
            get {
                return ResourceManager.GetString("TransientForcePrecision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Friction force constant.
        /// </summary>
        public static string TribologyConstants_Frictionforceconstant_1 {
            get {
                return ResourceManager.GetString("TribologyConstants_Frictionforceconstant_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load force constant.
        /// </summary>
        public static string TribologyConstants_Loadforceconstant_2 {
            get {
                return ResourceManager.GetString("TribologyConstants_Loadforceconstant_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sliding speed constant.
        /// </summary>
        public static string TribologyConstants_Slidingspeedconstant_3 {
            get {
                return ResourceManager.GetString("TribologyConstants_Slidingspeedconstant_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trim.
        /// </summary>
        public static string Trim {
            get {
                return ResourceManager.GetString("Trim", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trim Sample.
        /// </summary>
        public static string TrimSample {
            get {
                return ResourceManager.GetString("TrimSample", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unit.
        /// </summary>
        public static string Unit {
            get {
                return ResourceManager.GetString("Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlocked.
        /// </summary>
        public static string Unlocked {
            get {
                return ResourceManager.GetString("Unlocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upper Compliance.
        /// </summary>
        public static string UpperCompliance {
            get {
                return ResourceManager.GetString("UpperCompliance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upper Geometry Mass.
        /// </summary>
        public static string UpperGeometryMass {
            get {
                return ResourceManager.GetString("UpperGeometryMass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Current.
        /// </summary>
        public static string UseCurrent {
            get {
                return ResourceManager.GetString("UseCurrent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Defined.
        /// </summary>
        public static string UserDefined {
            get {
                return ResourceManager.GetString("UserDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Defined Scalars.
        /// </summary>
        public static string UserDefinedScalars {
            get {
                return ResourceManager.GetString("UserDefinedScalars", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variable.
        /// </summary>
        public static string Variable {
            get {
                return ResourceManager.GetString("Variable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wait for Angular Velocity Bias.
        /// </summary>
        public static string WaitForAngularVelocity {
            get {
                return ResourceManager.GetString("WaitForAngularVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wait for Axial Relaxation.
        /// </summary>
        public static string WaitForAxialRelaxation {
            get {
                return ResourceManager.GetString("WaitForAxialRelaxation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wait for Torque Bias Setting.
        /// </summary>
        public static string WaitForTorque {
            get {
                return ResourceManager.GetString("WaitForTorque", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wait Until Maximum Relaxation Timeout occurs.
        /// </summary>
        public static string WaitUntilMaximumRelaxationTimeOut {
            get {
                return ResourceManager.GetString("WaitUntilMaximumRelaxationTimeOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zero.
        /// </summary>
        public static string Zero {
            get {
                return ResourceManager.GetString("Zero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zero torque.
        /// </summary>
        public static string Zero_torque {
            get {
                return ResourceManager.GetString("Zero_torque", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zero velocity.
        /// </summary>
        public static string Zero_velocity {
            get {
                return ResourceManager.GetString("Zero_velocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zero Displacement at Start.
        /// </summary>
        public static string ZeroDisplacementAtStart {
            get {
                return ResourceManager.GetString("ZeroDisplacementAtStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zeroing Timing.
        /// </summary>
        public static string ZeroingTiming {
            get {
                return ResourceManager.GetString("ZeroingTiming", resourceCulture);
            }
        }
    }
}
