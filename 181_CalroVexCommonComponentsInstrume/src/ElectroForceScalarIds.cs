using System;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    /// <summary>
    /// This class contains the unique identifiers for the variables used by the ElectroForce procedure external user interface and the RheologyAnalyzer.
    /// Do not use this class with any other software, as there are no guarantees that the module will have all of the variables exposed by the
    /// ElectroForce procedure.
    /// </summary>
    public class ElectroForceScalarIds
    {
        /// <summary>
        /// The protected constructor stops callers from creating instances while still allowing a
        /// derived class. All members are static, so no instance is ever needed to read an
        /// identifier. The Guid strings below are parsed when the type initializes. Guid parsing
        /// ignores leading and trailing whitespace, accepts the braced and bare forms, and ignores
        /// letter case, so the leading spaces and mixed formats all give ordinary values. If any
        /// one string is malformed, the first access to any member fails with a
        /// TypeInitializationException. Both sides look up stored variables by these values, so an
        /// identifier must not change once data has been written with it. Each new variable needs a
        /// Guid that no other entry uses.
        /// </summary>
        protected ElectroForceScalarIds()
        {
        }

        #region Variables with no dependents.

        /// <summary>
        /// This variable stores the Measured Oven Temperature
        /// Values, Range [-60...600] deg C
        /// </summary>
        public static Guid MeasuredOvenTemp = new Guid(" F0CA7F53-3408-43FB-ADB4-CE4A92DFFE37");

        /// <summary>
        /// This variable stores the Temperature Setpoint
        /// Values, Range [-60...600] deg C
        /// </summary>
        public static Guid DesiredTemp = new Guid(" 77270AA1-C1B9-4B0D-A354-0775B7B7E6D1");

        /// <summary>
        /// This guid stores the desired gap.
        /// </summary>
        public static Guid DesiredGap = new Guid(" C8449EC0-45F3-4B60-82ED-83CEA4B27EEE");
        /// <summary>
        /// This variable stores the Displacement THDN
        /// Values, Range [N/A...N/A]
        /// </summary>
        public static Guid DisplacementTHDN = new Guid(" 4D38A616-37E2-416D-9893-DA2335516BDD");

        /// <summary>
        /// This variable stores the Load THDN
        /// Values, Range [N/A...N/A]
        /// </summary>
        public static Guid LoadTHDN = new Guid(" EB6C6B93-E360-4761-A121-8E845AC469FB");

        /// <summary>
        /// This guid stores the time to wait at the specified dwell at mean.
        /// </summary>
        public static Guid DwellatMean = new Guid(" 5E7AA752-9BBC-441C-AF6C-D4E79F075E82");

        /// <summary>
        /// This guid stores the number of times to repeat the precycles.
        /// </summary>
        public static Guid PreCycles = new Guid(" 02B5C7D2-61AA-4847-A4DB-BA18036C469B");

        /// <summary>
        /// This guid stores the time to wait at the specified temperature.
        /// </summary>
        public static Guid DwellatTemp = new Guid(" 07C16350-7FE4-4B9D-966C-633F4EAB9013");

        /// <summary>
        /// This guids stores the double value for how the step should control (force/disp)
        /// </summary>
        public static Guid HoldValue = new Guid(" D5176473-442D-428B-B137-48B9517832F7");

        /// <summary>
        /// This guids stores the duration in seconds 
        /// </summary>
        public static Guid HoldValueDwell = new Guid(" 80160C91-FBC2-4FF0-814C-C97CAF8161DF");


        /// <summary>
        /// This guid stores the shape type for the waveform profile.
        /// </summary>
        public static Guid ShapeTypeEnum = new Guid(" 68F670F6-A416-4648-8038-DFE75A993EF9");

        /// <summary>
        /// This variable stores which clamp equation set our UI has informed us to use.
        /// </summary>
        public static Guid ClampEquationSet = new Guid(" B93E2C5B-E9FB-43E9-B3FB-25DE32C79DFF");


        /// <summary>
        /// This variable stores which geometry mask is currently enabled for this procedure or step.
        /// </summary>
        public static Guid ProcedureGeomMaskBits = new Guid(" 54FE6A8A-FEC9-426E-BECA-45E79FF2CFD2");


        /// <summary>
        /// This variable holds the type of calc from the in process calc setup mmIC GUI.
        /// The variable is initially set at collect time for use in the IC GUI.
        /// 20 - Linear Stiffness
        /// 21 - Modulus
        /// 22 - Stifness Ratio
        /// 23 - Poissons Ratio
        /// </summary>
        public static Guid CalcType = new Guid(" {2D7051D5-73B4-4C7D-AC14-B46B3134858A}");

        /// <summary>
        /// This variable stores file name the raw file can be accessed at for use in the IC GUI.
        /// </summary>
        public static Guid RawFileName = new Guid(" {f26c8f4a-6bce-47e7-b7c5-75f5f31855ce}");

        /// <summary>
        /// This variable stores the type of apex to use.
        /// </summary>
        public static Guid ApexTestType = new Guid(" de912cb3-4afc-4cdd-9cc4-e9fcae34ae06");

        /// <summary>
        /// Apex Level 1 used when the mover control channel is Force or Stress
        /// </summary>
        public static Guid ApexLevel1 = new Guid(" 4b6e789f-306d-460c-a955-a39301951868");

        /// <summary>
        /// Apex Level 1 used when the mover control channel is Displacement or Strain
        /// </summary>
        public static Guid ApexLevel1WhenChannelIsDisp = new Guid(" 2F653727-299B-4763-9723-DA35D9FF4A4E");

        /// <summary>
        /// Apex Level 1 used when the mover control channel is Load
        /// </summary>
        public static Guid ApexLevel1WhenChannelIsLoad = new Guid(" 8FBD9743-6BAC-4AAB-81A7-35FF5101A381");

        /// <summary>
        /// Apex Level 2 used when the mover channel is Force or Stress
        /// </summary>
        public static Guid ApexLevel2 = new Guid(" 2c95dde6-4302-43a2-a211-1bdb8533ff75");

        /// <summary>
        /// Apex Level 2 used when the mover channel is Displacement or Strain
        /// </summary>
        public static Guid ApexLevel2WhenChannelIsDisp = new Guid(" D6F77F81-E370-4FCB-80E6-1469EC393EDD");

        /// <summary>
        /// Apex Level 2 used when the mover channel is Load
        /// </summary>
        public static Guid ApexLevel2WhenChannelIsLoad = new Guid(" FED0BF78-CD1E-4B59-A9EE-1E37AF9DA6D1");

        /// <summary>
        /// Apex Frequency
        /// </summary>
        public static Guid ApexFrequency = new Guid(" bbefb4f3-366e-41c8-b238-32596b202a93");

        /// <summary>
        /// Apex Cycles
        /// </summary>
        public static Guid ApexCycles = new Guid(" 3264f41b-2f88-41a7-a311-34b1d2de49d8");

        /// <summary>
        /// Apex Rate used when the mover channel is Force or Stress
        /// </summary>
        public static Guid ApexRate = new Guid(" 08453954-b5ee-4604-bcdb-6af415fe5693");

        /// <summary>
        /// Apex Rate used when the mover channel is Displacement or Strain
        /// </summary>
        public static Guid ApexRateWhenChannelIsDisp = new Guid(" 3D43F06F-72E2-4B95-9EF5-AB7411C1D1BB");

        /// <summary>
        /// Apex Rate used when the mover channel is Load
        /// </summary>
        public static Guid ApexRateWhenChannelIsLoad = new Guid(" 93A87F8F-211A-41F3-A8AF-08D67195D0A5");

        /// <summary>
        /// Apex level
        /// </summary>
        public static Guid ApexLevel = new Guid(" c1faaf8e-3186-4fc3-9740-6ce73eb5942b");

        /// <summary>
        /// This guid stores the type of monotonic step.
        /// </summary>
        public static Guid MonotonicStepType = new Guid(" 0C545A3A-8674-49AF-9573-1DD79797D324");
        /// <summary>
        /// Monotonic Enabled
        /// </summary>
        public static Guid MonotonicStepEnabled = new Guid(" f6c72362-5556-45a6-8e42-db3affbbec25");

        /// <summary>
        /// Monotonic main control channel
        /// </summary>
        public static Guid ControlChannel = new Guid(" ba9d9a31-2ed6-49dc-ad7e-1270c2cdbc97");

        /// <summary>
        /// Monotonic Preload used when the mover channel is Force or Stress
        /// </summary>
        public static Guid MonotonicPreloadValue = new Guid(" 9326f618-e6ea-4648-9461-34a7ee6612e9");

        /// <summary>
        /// Monotonic Preload used when the mover channel is Displacement or Strain
        /// </summary>
        public static Guid MonotonicPreloadValueWhenChannelIsDisp = new Guid(" A71BB0DB-C734-49E3-90FA-841197D99221");

        /// <summary>
        /// Monotonic Preload used when the mover channel is Load
        /// </summary>
        public static Guid MonotonicPreloadValueWhenChannelIsLoad = new Guid(" 7C2BC799-EEFA-4982-B785-37643A670104");

        /// <summary>
        /// Monotonic Temperature Soak Setpoint
        /// </summary>
        public static Guid MonotonicTemperatureSoakSetPoint = new Guid(" 2b8498e0-4a18-4333-9280-caebfe3ffab9");

        /// <summary>
        /// Monotonic Temperature Soak Dwell
        /// </summary>
        public static Guid MonotonicTemperatureSoakDwell = new Guid(" 9d93308e-9ea7-40aa-ace5-dd1304e840dc");

        /// <summary>
        /// variable store waveform data wave type
        /// </summary>
        public static Guid WaveformDataWaveType = new Guid(" a20be73e-0979-4b88-a52c-8f1253975766");

        /// <summary>
        /// variable store waveform data display precision
        /// </summary>
        public static Guid WaveformDataDisplayPrecision = new Guid(" 05d61ed2-a7da-4ce3-a88f-e51c2746af22");

        /// <summary>
        /// variable store waveform data display digits
        /// </summary>
        public static Guid WaveformDataDisplayDigits = new Guid(" 36fd4bc5-8ba5-49ed-87e1-2b9399403b27");
        /// <summary>
        /// variable store waveform data mover id
        /// </summary>
        public static Guid WaveformDataMoverId = new Guid(" d4504173-2489-4b60-8061-850767d8738e");
        /// <summary>
        /// variable store waveform data orientation
        /// </summary>
        public static Guid WaveformDataOrientation = new Guid(" b2bb0801-336b-403d-a30f-42f12257adde");

        /// <summary>
        /// variable store waveform setup start frequency
        /// </summary>
        public static Guid WaveformSetupStartFrequency = new Guid(" 7e21229a-687d-4664-816f-e873c2ee1a57");

        /// <summary>
        /// variable store waveform setup end frequency
        /// </summary>
        public static Guid WaveformSetupEndFrequency = new Guid(" ec869bf8-2968-41b6-9b74-1821b110c80f");

        /// <summary>
        /// variable store waveform setup done level
        /// </summary>
        public static Guid WaveformSetupDoneLevel = new Guid(" faf0d737-5dc8-437c-99dd-9bc9ab4c5591");

        /// <summary>
        /// variable store use direct and indirect on which channel 
        /// </summary>
        public static Guid AdMoverInputChannel = new Guid(" 4013b31a-d053-46c6-b059-4db5d6c8fc31");

        /// <summary>
        /// variable store wave type under block 
        /// </summary>
        public static Guid BlockWaveType = new Guid(" 7084e0a4-3d66-455d-99cd-23a917049b2b");
        /// <summary>
        /// variable store block setup on which channel
        /// </summary>
        public static Guid BlockSetupChannel = new Guid(" 660674b3-89ef-4645-a9ec-031f222d9626");
        /// <summary>
        /// Variable store block setup wave feedback
        /// </summary>
        public static Guid BlockWaveFeedback = new Guid(" 466178d8-f3e6-41b4-a579-e9fa7ec5ea48");
        /// <summary>
        /// Variable store block setup block wave step
        /// </summary>
        public static Guid BlockWaveStep = new Guid(" d03516eb-f75b-455a-85d6-ef99ae2000dd");
        /// <summary>
        /// variable store the dwell time length
        /// </summary>
        public static Guid DwellSetupDwellTime = new Guid(" 40f801c3-87c9-4290-b8f1-1df707a6d036");

        /// <summary>
        /// DWS level 1 variable when the channel is direct.
        /// </summary>
        public static Guid DirectLevel1 = new Guid(" 8f0db3fe-a339-496e-add4-bfb5b644d7ce");

        /// <summary>
        /// DWS level 2 variable when the channel is direct.
        /// </summary>
        public static Guid DirectLevel2 = new Guid(" 541db532-1989-442e-bbff-8d7331ab682e");

        /// <summary>
        /// DWS level 1 variable when the channel is indirect.
        /// </summary>
        public static Guid IndirectLevel1 = new Guid(" cc64c2da-bd4b-4956-8f31-16d3f59ed455");

        /// <summary>
        /// DWS level 2 variable when the channel is indirect.
        /// </summary>
        public static Guid IndirectLevel2 = new Guid(" 1599b5ae-1934-4538-9b44-4367b32e0525");

        /// <summary>
        /// /// variable store the repeats 
        /// </summary>
        public static Guid Repeats = new Guid(" eb6eef48-bc4f-44a4-a60f-df94e249ae5f");

        /// <summary>
        /// /// variable store the cycles repeats
        /// </summary>
        public static Guid BlockTo = new Guid(" e1e91f3a-737e-434b-8914-edfe0bb7c9c6");

        /// <summary>
        /// /// variable store the movers number in block
        /// </summary>
        public static Guid BlockMovers = new Guid(" 294dbb51-03a0-471e-b2ac-a2a9da755464");

        /// <summary>
        /// /// variable store the digital out line
        /// </summary>
        public static Guid DOutLine = new Guid(" 39f88199-5535-4253-8502-a60cbd19339a");

        /// <summary>
        /// /// variable store the digital out state
        /// </summary>
        public static Guid DOutState = new Guid(" 4a12055b-8772-4896-8313-aa0f279cb3cf");

        /// <summary>
        /// Apply the offset amount to displacement
        /// </summary>
        public static Guid DisplacementZeroCorrection = new Guid(" {FCBB6E92-989B-426F-83DC-FF01DD69D6D0}");

        /// <summary>
        /// Apply the offset amount to extensional strain.
        /// </summary>
        public static Guid ExtensionalStrainZeroCorrection = new Guid(" {D99D5DF8-D63B-45CA-9A5B-02FC5F130299}");

        /// <summary>
        /// Apply and offset variable to extensional strain to allow for offset after stip.
        /// </summary>
        public static Guid ExtensionalStrainZeroAdjustment = new Guid(" {FCDDF242-33F8-4843-908B-E1CBEAF99CB2}");

        /// <summary>
        /// Apply and offset variable to extensional stress to allow for offset after strip.
        /// </summary>
        public static Guid ExtensionalStressZeroAdjustment = new Guid(" {9841FD1E-546D-4CDE-ACFC-34F86A95DCE1}");

        /// <summary>
        /// Variable to store the current procedure type on positional layer.
        /// </summary>
        public static Guid Ls1TestType = new Guid(" 07779A2E-58B1-4310-86EC-ECADDE7AD9FE");

        /// <summary>
        /// This variable holds on if the strain data traces should be driven from the extensometer trimmed data.
        /// </summary>
        public static Guid UseExtensometerStrain = new Guid(" {62CA2C1D-0365-45A3-B40E-47B90D7E62AD}");

        /// <summary>
        /// Whether the specimen test is in the transverse or machine direction
        /// </summary>
        public static Guid SpecimenDirection = new Guid(" {74017A24-9722-433E-93EF-3D46447CBB4A}");

        #endregion
    }
}
