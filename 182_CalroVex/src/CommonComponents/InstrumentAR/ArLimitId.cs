/*
 * Declares a fixed set of Guid keys, one per named limit setting. The keys are grouped by blank
 * lines: measurement timing and gap or temperature settings, tolerances, hard limits, oscillation
 * and electro-rheology, steady rate and velocity log ramps, magneto-rheology, microscope and axial
 * settings, pump, fast ramp, and gap speed. Nothing here holds a limit value. Each field is only
 * an identity that other code can compare against.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Guid cannot be a C# compile-time constant, so every key is a static readonly field. Each one
    /// is parsed once when the type is first used. The Guid string constructor accepts the text
    /// both with and without braces and in any hex case, so the mixed formats below all parse to
    /// plain values.
    /// </summary>
    public static class ArLimitId
    {
        /// <summary>
        /// Guids compare by value, not by field name. Giving two fields the same Guid would make
        /// them indistinguishable, so every new entry needs a freshly generated value.
        /// </summary>
        public static readonly Guid SecondsPerPoint = new Guid("{7F0FA042-4487-49c3-AFB1-0679CC3680A9}");
        public static readonly Guid SampleCompressionNormalForce = new Guid("57DC5612-8990-4fd9-BC51-E779053015F8");
        public static readonly Guid GapZeroNormalForce = new Guid("{B1E8FA31-3D89-4a20-964A-2B44F23A01AA}");
        public static readonly Guid SampleCompressionDistance = new Guid("0784500B-B132-46cb-A9D8-2267CB4A2F75");
        public static readonly Guid GapVelocity = new Guid("{12EE5E3B-2BDD-42b5-91C2-269612E800B7}");
        public static readonly Guid TemperatureSpan = new Guid("7BEA6364-2EF8-409a-B26C-AF9C23920A92");
        public static readonly Guid TemperatureOffset = new Guid("595A35AA-98E1-46fc-8DCD-DAC683910965");
        public static readonly Guid TimeScalingFactorRange = new Guid("E3EC242E-C985-4a0d-B3A4-4FC9FA1481E1");

        /// <summary>
        /// These four keys start the tolerance and flow-minimum group. The blank line only groups
        /// the fields visually and has no effect on behaviour.
        /// </summary>
        public static readonly Guid TemperatureTolerance = new Guid("BA2A83B9-3795-4186-9DC8-B60A35A32F83");
        public static readonly Guid GapTolerance = new Guid("{D69274AF-B029-4c69-8035-AA5F0F90D2CF}");
        public static readonly Guid VelocityTolerance = new Guid("{192918A2-54CF-4b9f-A4FB-A49B5751AB23}");
        public static readonly Guid FlowMinimumVelocity = new Guid("{83FEF627-46B2-43bf-924A-DE6352713A5D}");

        /// <summary>
        /// The hard limits on torque, velocity, displacement, raw phase, normal force and normal
        /// stress are grouped together here.
        /// </summary>
        public static readonly Guid TorqueLimit = new Guid("{7F4EEAC3-EF3B-42fa-BBA1-CA3DBAFD0D12}");
        public static readonly Guid VelocityLimit = new Guid("{0FDE2FF5-B58D-42b5-8F6B-22E3217A254B}");
        public static readonly Guid DisplacementLimit = new Guid("{AE853DD3-9A76-441e-972D-D7F41DC7C08C}");
        public static readonly Guid RawPhaseLimit = new Guid("{342748AD-C756-489a-9FA3-EEA461D64999}");
        public static readonly Guid NormalForceLimit = new Guid("{BDA7C946-009A-4d31-8BFB-A9FC21D0E05F}");
        public static readonly Guid NormalStressLimit = new Guid("{2F4A3D9A-0804-4d55-A2EB-17CC4A86C9CB}");

        /// <summary>
        /// Oscillation sampling keys come first, followed by the two electro-rheology keys.
        /// </summary>
        public static readonly Guid OscillationSamplingTime = new Guid("{7708682A-2FE6-4026-9A45-A50842C82945}");
        public static readonly Guid OscillationSamplingCycles = new Guid("{6491BDBC-B0C5-4588-ABB8-E52EF6C86006}");
        public static readonly Guid ElectroRheologyDutyCycle = new Guid("0B3CBA02-C6C5-4614-A253-7BB0EC0E5588");
        public static readonly Guid ElectroRheologyBurstCount = new Guid("08A57DE2-3655-408E-BE57-F3BF93666723");

        /// <summary>
        /// There are four steady-rate ramp keys: full range, positive range and negative range log
        /// ramps, plus a full range log sweep. The velocity block below mirrors the same four
        /// variants.
        /// </summary>
        public static readonly Guid StdyRateFullRangeLogRamp = new Guid("B99C5565-1984-4FA0-8EFE-0BBE4B4C3224");
        public static readonly Guid StdyRatePositiveRangeLogRamp = new Guid("FED4EF42-A233-41C6-BDBA-6E590596A1D4");
        public static readonly Guid StdyRateNegativeRangeLogRamp = new Guid("6494AA4A-C5D0-4186-A44F-C697E333B5C1");
        public static readonly Guid StdyRateFullRangeLogSweep = new Guid("7DEBAC5E-C286-42D8-BF5E-DBD9D322BDEF");

        /// <summary>
        /// These keys match the steady-rate group above one for one, but for velocity. They have
        /// their own Guids, so a rate key never equals a velocity key.
        /// </summary>
        public static readonly Guid StdyVelocityFullRangeLogRamp = new Guid("3703C43B-01C0-40F9-A0B5-DD071555CD61");
        public static readonly Guid StdyVelocityPositiveRangeLogRamp = new Guid("8DE78FE1-6546-465C-91D0-E96EE401DBBA");
        public static readonly Guid StdyVelocityNegativeRangeLogRamp = new Guid("EA637015-CB2F-4281-AB6E-F63EC933369D");
        public static readonly Guid StdyVelocityFullRangeLogSweep = new Guid("BE5F7F52-3925-4FC6-A1B3-1B14212B66E9");

        public static readonly Guid MagnetoRheologyField = new Guid("C5313AF3-0B8C-4956-9FCF-2BB503B9F9BF");
        public static readonly Guid MagnetoRheologyFrequency = new Guid("{E185E923-3B25-43F4-ACA5-41A4F6CC955E}");

        /// <summary>
        /// This is the microscope group. The axial keys that follow sit in the same block, with no
        /// blank line between them.
        /// </summary>
        public static readonly Guid MicroscopeIllumination = new Guid("{54D8E4D7-A343-4246-8A9A-176F22D70545}");
        public static readonly Guid MicroscopeCounterRotationRatio = new Guid("{D1CD383F-EA0E-420B-B8B3-931E8BC8E4F5}");
        public static readonly Guid MicroscopePiezoPosition = new Guid("{0E0AF538-97F6-44F0-94F3-EE0DA4320AA9}");
        public static readonly Guid MicroscopeFrameRate = new Guid("{40208DDF-20DA-401E-884A-D339BA5011EE}");
        public static readonly Guid MicroscopeExposureTime = new Guid("{E9876E31-230C-401E-AA5E-D486E2784F22}");
        public static readonly Guid MicroscopeProcedureExposureTime = new Guid("{1DA469DF-D684-4A6F-A19E-561592DC74E5}");
        public static readonly Guid MicroscopeGain = new Guid("{B0413802-07CB-4F53-BB51-3BBB2B8164D3}");
        /// <summary>
        /// The axial keys come in three forms: increment, distance and iso. Each form has
        /// displacement, strain and strain-percent variants, which makes them separate keys.
        /// </summary>
        public static readonly Guid AxialForceCalibrationMass = new Guid("{2D38E5AD-641C-4971-A1A7-D5E955155BA2}");
        public static readonly Guid AxialDisplacementIncrement = new Guid("425833F2-DCD0-425A-8958-B06544035460");
        public static readonly Guid AxialStrainIncrement = new Guid("930B9B93-C712-4735-B732-1CAED02DEEFD");
        public static readonly Guid AxialStrainPercentIncrement = new Guid("68D2D0BA-9BAC-4C9E-97D8-FFAF722CD71E");
        public static readonly Guid AxialDistance = new Guid("5AEC9F7E-32F7-4d02-9FE7-7B6C60BD9915");
        public static readonly Guid AxialDisplacementIso = new Guid("D5E58F9D-DBD7-409F-9D02-C28446F23332");
        public static readonly Guid AxialStrainIso = new Guid("7BCC2113-E682-4E9E-A588-74AC997DC44B");
        public static readonly Guid AxialStrainPercentIso = new Guid("B4B87272-67B0-4E50-B270-3A28A19F4F86");
        public static readonly Guid HumidityStep = new Guid("{3DCA6394-0313-44F8-8F67-D792F8EB9CD3}");

        /// <summary>
        /// The pump syringe and flow rate keys come next.
        /// </summary>
        public static readonly Guid PumpSyringeCount = new Guid("{645474A5-F43B-4633-A058-C0A999ADD3D2}");
        public static readonly Guid PumpSyringeDiameter = new Guid("{D27605B0-F4D1-48EE-8A65-A7F1865AC6A2}");
        public static readonly Guid PumpFlowRate = new Guid("{41235B3C-FF3C-4B41-99B4-9ABAF0A1B9D8}");

        /// <summary>
        /// The two fast-ramp override keys cover time and temperature rate.
        /// </summary>
        public static readonly Guid FastRampOverriddenTime = new Guid("{CCE72835-C450-4040-9B83-4C26F5ED93B1}");
        public static readonly Guid FastRampOverriddenTemperatureRate = new Guid("{ADDCFCFC-6F71-4D25-BAE4-7D82BEC30984}");

        /// <summary>
        /// This key stands alone after the others. Its value differs from GapVelocity, so the two
        /// are distinct keys.
        /// </summary>
        public static readonly Guid GapSpeed = new Guid("{34B70E93-7B70-47f8-9EBF-D37283703A90}");
    }
}
