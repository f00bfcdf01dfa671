/*
 * Holds fixed Guid values that identify analysis models, plus a parameter definition type that
 * records which scalar a model parameter refers to, where its variable id comes from, whether its
 * label shows by default and how many results it yields. That definition is filled in one of three
 * ways: from XML through Load, from another instance through CopyFrom or Clone, or from the binary
 * fast-serialization format through Read. Write and Read hand the same object type id and version
 * to the serialization helpers, and FastWriteContent and FastReadContent must keep the same field
 * order. The file also has event arguments that carry a model's old and new step state, and
 * helpers that build and parse label-visibility key strings.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Maps model Ids to known model Guids.
    /// </summary>
    public class AnalysisModels
    {
        /// <summary>
        /// The class keeps no instance state, since every identifier below is a static field, so
        /// this constructor does nothing.
        /// </summary>
        public AnalysisModels() { }

        /// <summary>
        /// The System.Guid string constructor accepts the braced and unbraced forms and upper- or
        /// lower-case hex used throughout this class; neither braces nor letter case change the
        /// parsed value, so two fields differing only in those would compare equal.
        /// </summary>
        public static System.Guid UserDefined = new System.Guid("264C9B55-2059-446E-B304-D96DFBCD0177");
        // Viscosity Fits
        public static System.Guid Polynomial = new System.Guid("671D12A1-96A7-48bb-8668-534265CC85D7");
        public static System.Guid StraightLine = new System.Guid("CC4BEC95-D8C3-4a1b-A00E-6F4C7350F688");
        public static System.Guid Exponential = new System.Guid("9F4FCE63-E23A-4a20-8143-4EC24298EFC9");

        // TTS Fits
        public static System.Guid ArrheniusTTS = new System.Guid("924AE70B-3805-4d0c-AF79-2C59A4B3307D");
        public static System.Guid WLFTTS = new System.Guid("259F1029-1626-420e-AEC3-FFA8CAAC0A42");
        
        // Transforms
        // -- Linear
        public static System.Guid DriftSubtraction = new System.Guid("3C393A72-8710-444b-B179-CB03E1BDBC46");

        // Discrete Retardation
        public static System.Guid CreepToDiscreteRetardationSpectrum = new System.Guid("0114D7F9-9E30-4426-A89F-6D7FC7B5482F");
        public static System.Guid CreepRecoveryToDiscreteRetardationSpectrum = new System.Guid("2A0DA7DD-D9AF-4107-99C6-F5D99A5DB2D2");

        public static System.Guid StressRelaxationToDiscreteRelaxationSpectrum = new System.Guid("D84ECAB4-17E8-4afa-88F0-B10546CFCE48");
        public static System.Guid OscToDiscreteRelaxationSpectrum = new System.Guid("A2A1A190-CD9C-4a7d-AE4C-8FC33E4AA1F0");

        // Continuous Retardation
        public static System.Guid CreepToContinuousRetardationSpectrum = new System.Guid("1A89398A-D215-46e5-9076-4C6368442417");
        public static System.Guid CreepRecoveryToContinuousRetardationSpectrum = new System.Guid("1EFEB681-9FDB-4d90-A501-FF5649D9DFAF");

        public static System.Guid StressRelaxationToContinuousRelaxationSpectrum = new System.Guid("AEAA459E-0999-48d8-8F6A-460BC7A33C54");
        public static System.Guid OscToContinuousRelaxationSpectrum = new System.Guid("C19A8A1C-1822-499b-AEC8-9DE293B563B7");
		
		// Smoothing
		public static System.Guid Smoothing = new System.Guid("7489F0CC-2722-4e8f-B724-AA30A4AE289F");

        //Baseline Subtraction
        public static System.Guid BaselineSubtraction = new System.Guid("{1ABACF00-FE37-4CA9-BC09-A404DA605B92}");

        // Linear Transformation
        public static System.Guid LinearTransform = new System.Guid("{60AC3D71-0872-4919-BEDD-2B1AB11EDAE9}");

        public static System.Guid Derivative = new System.Guid("05485D4D-BAAE-4f0e-93F1-0E763EC8F31D");
        public static System.Guid Integral = new System.Guid("274DF817-C502-421B-BB88-314FF4E49263");

        // MWD Analysis
        public static System.Guid MWD = new System.Guid("F7E1BB58-269F-4628-AAEF-B09EAF786076");
        
        // Peak Integration
        public static System.Guid PeakIntegration = new System.Guid("AB112CF6-31E6-4d59-B5CF-678BAD9970FE");
        
        public static System.Guid GlassTransition = new System.Guid("5F23D74B-F8CD-4202-B7FE-BC38446EA4AF");
        public static System.Guid StepTransition = new System.Guid("16BE884F-7557-42E6-94AA-96E902FD5B02");
           
        public static System.Guid Onset2 = new System.Guid("615092CE-D07A-41E8-9A0C-8C27BCE54D4B");
        public static System.Guid Endset2 = new System.Guid("FFF69D20-9DBD-4E4B-A80D-6A343BEF1076");
        
        public static System.Guid SignalMax = new System.Guid("306CB9BB-69DA-4ABA-AE3C-606C98C650A4");
        public static System.Guid CurveYatXaxisTma = new System.Guid("aed8b271-c561-4f04-a5d8-79d24408d505");
        public static System.Guid SignalChangeConditionTma = new System.Guid("26c9a939-f849-4049-bbfe-b96314c6150a");
        public static System.Guid SignalChangeOverMagnitude = new System.Guid("c60a2e1e-18bb-4325-ac96-5dd55a5d8fcd");
        public static System.Guid SignalMin = new System.Guid("F1651E9E-F5DC-4BDB-B1F0-8853C4BB8AA0");
        public static System.Guid PeakMax = new System.Guid("38109095-04EB-46D3-A22D-C1DE49CA7EF0");
        public static System.Guid SignalChange = new System.Guid("718E36C1-2A63-4E8E-A87E-A31D38655549");
        public static System.Guid OxidationTemperature = new System.Guid("95D4A084-84E6-4B61-B2F8-165D0D2C2433");
        public static System.Guid OxidationTime = new System.Guid("C296931B-48F0-4DB0-88CC-619A24FCFC90");
        public static System.Guid Purity = new System.Guid("1B740B50-CDAD-46A1-BEAD-B09251635594");

        // DMA Kinetics
        public static System.Guid KineticsConversion = new System.Guid("2E08F195-9CBA-4839-9E56-EF5C79A66820");

        // TGA Kinetics
        public static System.Guid KineticsConversionTGA = new System.Guid("DD3AFBCC-7EB9-4F20-B3FB-741BF9359A45");
        public static System.Guid KineticsCrystallization = new System.Guid("73E076FC-D3DE-43C4-92F7-565B9182DEDD");
        public static System.Guid IsoKinetics = new System.Guid("3E5A183D-38BA-4A0E-94E5-EB7E48D56041");
        public static System.Guid IsoArrhenius = new System.Guid("1B98D1F7-B764-4CB4-936C-CF7E377A428A");
        public static System.Guid AvramiKinetics = new System.Guid("9FA0820F-E1F4-4228-A477-CD2108DAA137");
        public static System.Guid MalkinKinetics = new System.Guid("2F7AA164-DE1C-4E36-8333-624A61C1FA25");
        public static System.Guid KamalKinetics = new System.Guid("BFDD611E-AD92-44CD-B263-21B5A8D30CFB");
        public static System.Guid ASTMKinetics = new System.Guid("CB206938-675D-44FE-AAD7-36572601C7BB");
        public static System.Guid BDKinetics = new System.Guid("60DC447C-2E80-4DD4-963C-97F7FC888A98");
        public static System.Guid FlynnWallKinetics = new System.Guid("5B3EC878-391D-4BDB-B672-B0B07627F9A6");

        public static System.Guid CurveYatX = new System.Guid("8EA46B3C-E1BB-4193-B10C-8B61EBB63992");
        public static System.Guid CurveXatY = new System.Guid("a8bfda36-9210-493d-8ae4-9be2a5491090");

        public static System.Guid GeneralPeakIntegration = new System.Guid("EBBD0B16-5B3B-4834-8DDA-551D71D1F7CF");

        public static System.Guid BestFitFlowStressVsRate = new System.Guid("{58B518F1-3725-4563-95EC-F8C665337752}");
        public static System.Guid BestFitFlowViscosityVsRate = new System.Guid("{01CE06F9-5463-46F1-8DF9-34DAC7A98955}");
        
        public static System.Guid Sollia = new System.Guid("{865CB0DC-0FE8-4C45-A692-24FDC1266570}");
        public static System.Guid SolliaEnthalpy = new System.Guid("{AE5436CA-B573-44AA-A045-8B66302F7D92}");
        
        public static System.Guid Thixotropy = new System.Guid("{018206A7-9A05-451A-AF45-D4C6DBB80FEA}");

        public static System.Guid AreaUnderCurve = new System.Guid("{3AE0826C-4719-40BF-9677-D8CDC4FB4134}");

        public static System.Guid Oldroyd = new System.Guid("{2D2C35E8-52C3-4A0B-9159-3A21AE7EAF56}");
        public static System.Guid Spriggs = new System.Guid("{D9CAB04F-87E1-4689-B6C2-BD744BA99ED5}");

        public static System.Guid RunningIntegral = new System.Guid("{B30B19AF-0C2B-4C21-B6E5-25BEC6D0ED89}");

        public static System.Guid TGASignalChange = new System.Guid("49C116CF-4216-4D74-8DBE-300F0FE0E5B2");
        public static System.Guid TGAReset = new System.Guid("569FFE90-562F-4E69-B676-C15C4795D709");
        public static System.Guid TGAResidue = new System.Guid("5A8F67DE-92E4-4688-B1A3-F5E5987F3254");
        public static System.Guid TGAWeight = new System.Guid("6F629EC8-5AC9-4482-B4C1-501ECC9DEE28");
        public static System.Guid TGAWeightLoss = new System.Guid("D1EC3299-9261-4257-9A6A-F9D7AAD28CFF");

        public static System.Guid BaselineVerification = new System.Guid("{4271E200-DB8E-4E0A-B36C-E2D3343BB43E}");

        public static System.Guid BaselineMultiVerification = new System.Guid("{2387d797-50fa-4d38-b8df-9685ebd288c6}");

        public static System.Guid SAWeightChangeGain = new System.Guid("f74a5439-c4e1-4657-ba29-2e2bc643dfd7");
        
        /// <summary>
        /// Built with the numeric constructor rather than a string: the uint and two ushorts fill
        /// the first three hyphen-separated groups and the eight bytes fill the last two groups,
        /// giving an ordinary Guid comparable with the string-built fields.
        /// </summary>
        public static System.Guid Desmear = new System.Guid(0xD904EC57, 0xE27D, 0x469A, 0xB1, 0xDB, 0x5C, 0x7F, 0xCB, 0xD4, 0x95, 0x27);
        
        
        /// <summary>
        /// Guid and System.Guid name the same type here because of the using System directive, so
        /// the mixed spellings in this class make no difference.
        /// </summary>
        public static Guid CreepRingingKelvinUnderdamped = new Guid("{280A22E1-034B-469D-86A2-FBCFFEA97C6F}");
        public static Guid CreepRingingKelvinOverdamped = new Guid("{8797DE5F-BC3C-4C0D-BFE7-F1D94BE24FFC}");

        public static Guid CreepRingingKelvinRecoilUnderdamped = new Guid("{4722928E-6DB3-4C57-A011-A98D8C8A7A1B}");
        public static Guid CreepRingingKelvinRecoilOverdamped = new Guid("{242225AF-2A0A-4496-8430-62C98716A0FD}");

        public static Guid CreepRingingMaxwellUnderdamped = new Guid("{36A9A49E-7832-4C7C-9BFE-0FF4D14F6935}");
        public static Guid CreepRingingMaxwellOverdamped = new Guid("{B329E7FE-0C8D-4C80-A33E-EC505CC7AECD}");

        public static Guid CreepRingingJeffreysUnderdamped = new Guid("{02EDF75C-F144-4BC1-A801-260B39A9A4B8}");
        public static Guid CreepRingingJeffreysOverdamped = new Guid("{3301B601-7B4E-4401-A187-1997722C3A02}");

        public static Guid TGAAuto = new Guid("{0164440A-0F1D-460E-AF83-7F1050A9857C}");
        public static Guid DSCAuto = new Guid("{b8b2fefb-1f74-4a05-8c44-0020d5d27f27}");
        
        public static Guid DSCHeatFlowPhase = new Guid("{85F14EE2-5FFC-4391-B1ED-F8D4E146575D}");

        public static Guid TMAAlphaX1ToX2 = new Guid("{CCEE48F8-925B-4B4C-B988-161217CF9F02}");
        public static Guid TMAAlphaFitX1ToX2 = new Guid("{9F6FD0DF-0216-46A1-A52A-40511C79D28D}");
        public static Guid TMAAlphaX1 = new Guid("{F82395BE-0980-4D85-9671-A5B9BE20ADDC}");

        public static Guid Statistics = new Guid("{CA15FC7C-2F7D-416E-A707-CF7633974E80}");
        public static Guid WaxContentHeavy = new Guid("{83A3CDA8-A2A3-4E66-A9AC-4DC0DDA7AC1C}");
        public static Guid WaxContentLight = new Guid("{4BAC4935-FC7F-4E9A-8A6E-D1F872F46402}");

        public static Guid TMACTESignal = new Guid("{3327E072-8546-457F-8CEC-D865D35EF4EA}");

        // Sorption//Desorption Isotherms
        public static System.Guid SALangmuir = new System.Guid("{7E776015-2E07-4E00-90DE-18C74B5E363B}");
        public static System.Guid SAHenry = new System.Guid("{C5F65B0C-8219-4D5F-B456-1B749D31DB38}");
        public static System.Guid SAGAB = new System.Guid("{f36301b5-e88d-4148-ad55-e815d3db2a69}");
        public static System.Guid SABET = new System.Guid("{7e0d5d41-3e60-429e-a47e-ff25d12b55fb}");

        //Kinetics
        public static System.Guid SASorptionKinetics = new System.Guid("{124019e9-616d-47b5-805a-13930edf9a78}");
        public static System.Guid SADLP = new System.Guid("{d25de990-cd51-4931-91d7-ebc1167b6c8a}");
        public static System.Guid Arrhenius = new System.Guid("{9078af73-e763-4746-a795-d1719504f489}");

        public static System.Guid TGAKineticsConversionLevel = new System.Guid("{0df94427-ec1c-4bdf-98f0-ee3925c856e4}");

        public static System.Guid ModulusConversion = new System.Guid("{7D27F05F-EAEF-4EB8-9380-A5AF347D02AD}");


        // TMA RH
        public static System.Guid TmaRHChe = new Guid("{c6c3a13c-fbb0-4f5e-9789-94c9abe8b49b}");

        // TMA Reset
        public static Guid TMAReset = new Guid("399E7BFD-F245-45FD-BB57-03CB7443AE57");

        // Rheology
        public static System.Guid Bingham = new System.Guid("127B324F-64B7-4e75-A1C9-0AA4F5E53532");
        public static System.Guid HerschelBulkley = new System.Guid("926D6641-040D-4ba2-8400-296A0AA8D5F3");
        public static System.Guid PowerLawFlow = new System.Guid("41E89092-43F0-4f36-8D86-EC479A384214");
        public static System.Guid PowerLawFlowViscosity = new System.Guid("CE6F4B41-4DF2-44B6-9A78-73D3FB48DD24");
        public static System.Guid PowerLaw = new System.Guid("{43C06F6B-EF1F-4271-9AC0-2853C3311419}");
        public static System.Guid Casson = new System.Guid("928A5521-7E86-48da-8C5F-34C621E1468D");
        public static System.Guid Sisko = new System.Guid("DAE12D03-DE14-45a9-B7B5-84DAE415674B");
        public static System.Guid Williamson = new System.Guid("A2071DDA-B19D-458a-8876-C9F38D3DBD07");
        public static System.Guid Cross = new System.Guid("FCACF429-5DB0-44f4-9E3A-65304BA6354D");
        public static System.Guid Ellis = new System.Guid("2CD9BDFB-44F7-4454-97A1-1B965C31ECD0");
        public static System.Guid Carreau = new System.Guid("32C4840E-63DB-46e0-B8F3-3EFEC7B0EAED");
        public static System.Guid CarreauYasuda = new System.Guid("{EAACCEBB-0724-4656-B305-7543DC493066}");
        public static Guid ArrheniusFlow = new System.Guid("DB77F021-A6A0-4698-A9F2-991E95470473");

        public static System.Guid NewtonianFlow = new System.Guid("DC15C015-8CF5-4f41-8EAC-31D8815DD21E");
        public static System.Guid NewtonianOscillation = new System.Guid("CC11650D-A7F0-4c90-9AA7-6819EA38708B");
        public static System.Guid PowerLawOscillation = new System.Guid("780D0054-C039-47ee-A393-14D27CA0D76E");
        public static System.Guid GCrossover = new System.Guid("D5ECF0A1-9A15-4377-84E0-6956C435212A");
        public static System.Guid WilliamsonOscillation = new System.Guid("F9907524-1C21-46fb-944A-98E2F7D9AB29");
        
        public static System.Guid ShearPeakStress = new System.Guid("88782D9C-63A0-438D-ACA9-EB2E16BE82F4");
        public static System.Guid PreshearSteadyStateStress = new System.Guid("40C6B819-E19A-447D-A13D-A33208571B99");
        public static System.Guid YieldLocus = new Guid("7BAAC553-7E2B-45BC-922E-2035F263578E");
        public static Guid FindMultiplePeaks = new Guid("{1404BAF9-B570-4540-8BEA-1461412C49C0}");
        
        public static Guid FlowEnergy = new Guid("DCF9AC57-3B43-4299-8C46-5DA824998B2D");
        public static Guid FlowStabilityIndex = new Guid("1F6D831F-EF44-438E-86B4-CE25EC7C4FA8");
        public static Guid FlowRateIndex = new Guid("{9CB790BA-25BF-439E-A3F1-1CA80D8B8CC8}");
        public static Guid WallFriction = new Guid("{71C993E2-32B5-44A0-8F05-6F7319B1D79E}");

        public static Guid Compressibility = new Guid("{B04B891B-D1D5-47DD-9F21-367E350E8D9C}");

        public static Guid RheologyTgAuto = new Guid("{D2E003AC-D817-4BD7-9CF7-09377B2616DF}");

        public static Guid PullTestAuto = new Guid("{0721F8D0-71FE-4A22-9A52-C87673252290}");
        public static Guid UltimateStrength = new Guid("{C504EB69-B56E-4FA7-A4B4-0E0DB552AD74}");
        
        public static Guid BreakPoint = new Guid("{D5AB994B-938D-443C-8DA1-AB17C8D19239}");
        
        public static Guid MonotonicModulusWithOffsetYield = new Guid("{AF3DA4E3-7065-49DD-BC53-DC1B668FE741}");
        
        public static Guid MonotonicModulus = new Guid("{8B8A10C2-81DD-4666-AFCD-C5C2E89FEA77}");
        
        public static Guid MonotonicExtensionUnderLoadYield = new Guid("{5988E100-475A-4D73-93ED-7ACE20155459}");
        
        public static Guid MonotonicFirstMaximumYield = new Guid("{85074EC1-6EC4-454F-B6D5-BA30E43ED644}");
        
        public static Guid MonotonicDiscontinuousYield = new Guid("{2CA01705-0AC5-479D-8602-C42B6662329D}");

        public static Guid TRxx = new Guid("{FF125559-944C-4AEF-8778-284B885558DE}");

        public static Guid PeakDeconvolution = new Guid("{D28D87A6-1F27-4E1C-AFEE-528ED50904DC}");

    }

    /// <summary>
    /// Describes one parameter of an analysis model. It stores a scalar id, the source enum for its
    /// variable id, a default label-visibility flag and a result count. Instances get their values
    /// from XML, from another instance or from a binary stream, and they write all four fields when
    /// serialized.
    /// </summary>
    public class AnalysisParameterDefinition : System.ICloneable, IDeepCopyableFrom,
        CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWritable,
       Common.PublicInterfaces.CommonComponents.General.FastSerialization.ILegacyFormatReadable
    {

        #region Private Fields
        /// <summary>
        /// Set from ScalarManager2's lookup result when loaded from XML, but taken directly from 16
        /// raw bytes when read from the binary format.
        /// </summary>
        private System.Guid _scalarId;
        /// <summary>
        /// Holds the enum's zero value until loaded; a binary read of version 1 sets it to None
        /// explicitly.
        /// </summary>
        private AnalysisParameterVariableIdSource _variableIdSource;

        /// <summary>
        /// Defaults to 1 so that older data without a count yields a single result; both the
        /// version-gated binary read and XML without a Count element keep that value.
        /// </summary>
        private int _count = 1;

        /// <summary>
        /// Represents the visibility state of the label associated with the AnalysisParameterDefinition.
        /// When true, the label is shown; when false, it is hidden.
        /// </summary>

        private bool _defaultLabelVisibility = true;

        #endregion

        #region Public Properties
        /// <summary>
        /// Load, CopyFrom and FastReadContent assign the backing field directly rather than going
        /// through this setter.
        /// </summary>
        public System.Guid ScalarId
        {
            get { return _scalarId; }
            internal set { _scalarId = value; } // public set is needed for serialization. internal set because NEVER for public to use
        }

        public AnalysisParameterVariableIdSource VariableIdSource
        {
            get { return _variableIdSource; }
            internal set { _variableIdSource = value; } // public set is needed for serialization. internal set because nEVER for public to use
        }

        /// <summary>
        /// Visibility setting for the label associated with the AnalysisParameterDefinition.
        /// Determines if the label is displayed or hidden.
        /// </summary>
        public bool DefaultLabelVisibility => _defaultLabelVisibility;

        /// <summary>
        /// how many results this model generates. This is typically 1, but could be that many subcases run or something else was input.
        /// </summary>
        public int Count => _count;
        #endregion

        #region Public Methods

        /// <summary>
        /// Accepts two XML shapes. If the node's inner XML begins with markup, each child element
        /// is matched by name: Scalar, VariableIdSource, DefaultLabelVisibility and Count. Unknown
        /// names are ignored, and a repeated name overwrites the earlier value. For example,
        /// children Scalar and Count with text 3 set the scalar id and a count of 3, and keep the
        /// other two fields as they were. Otherwise the node's whole text is treated as the scalar
        /// text.
        /// </summary>
        public void Load(XPathNavigator navigator)
        {
            if (navigator.InnerXml.StartsWith("<"))
            {
                // Inner XML that starts with markup means at least one child node exists, so this
                // move lands on it before the loop reads it.
                navigator.MoveToFirstChild();
                // A do-while is used so the first child is handled before MoveToNext advances; a
                // while loop would skip it.
                do
                {
                    if (navigator.Name == "Scalar")
                    {
                        // The element text is passed to ScalarManager2's lookup, and the Guid it
                        // returns is what gets stored, not the raw text.
                        _scalarId = ScalarManager2.Instance.Lookup(navigator.Value);
                    }
                    else if (navigator.Name == "VariableIdSource")
                    {
                        // Enum.Parse is case-sensitive here and throws ArgumentException for a
                        // name that is not in the enum, so malformed input stops the load instead
                        // of leaving a default.
                        _variableIdSource =
                            (AnalysisParameterVariableIdSource)Enum.Parse(typeof(AnalysisParameterVariableIdSource),
                            navigator.Value);
                    }
                    else if (navigator.Name == "DefaultLabelVisibility")
                    {
                        // TryParse writes its out argument even on failure, so text other than
                        // true or false (any case) sets the flag to false rather than keeping the
                        // default true.
                        bool.TryParse(navigator.Value, out _defaultLabelVisibility);
                    }
                    else if (navigator.Name == "Count")
                    {
                        // Likewise, text that is not an integer sets the count to 0 instead of
                        // keeping 1, because TryParse assigns 0 on failure.
                        int.TryParse(navigator.Value, out _count);
                    }

                }
                while (navigator.MoveToNext());
                // After the loop the navigator sits on the last child; moving to the parent
                // returns it to the element the caller passed in, so the caller's position is
                // unchanged.
                navigator.MoveToParent();
            }
            else
            {
                // For backwards compatibility of a project bug. This is a guid.
                _scalarId = ScalarManager2.Instance.Lookup(navigator.Value);
            }
        }


        /// <summary>
        /// Copies all four fields from another definition. Null, or any object that is not an
        /// AnalysisParameterDefinition, leaves this instance untouched and raises no error.
        /// </summary>
        public void CopyFrom(object o)
        {
            AnalysisParameterDefinition p = o as AnalysisParameterDefinition;
            if (p != null)
            {
                _scalarId = p._scalarId;
                _variableIdSource = p._variableIdSource;
                _defaultLabelVisibility = p._defaultLabelVisibility;
                _count = p._count;
            }
        }

        /// <summary>
        /// Builds a default instance and copies into it through CopyFrom. All four fields are value
        /// types, so the clone shares no state with the source.
        /// </summary>
        public Object Clone()
        {
            AnalysisParameterDefinition newObject = new AnalysisParameterDefinition();
            newObject.CopyFrom(this);
            return newObject;
        }

        #endregion


        #region CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWritable members

        /// <summary>
        /// Gets an entity id from the writer, passing the requested id through, then has the helper
        /// write the type id 12040 and version 4, with FastWriteContent as the callback that writes
        /// the fields. The returned id is the one under which this object was written.
        /// </summary>
        public Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId> Write(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, object context, Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId> entityIdToUse = default(Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId>), Immutable2.Keyword elementKeyword = null)
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(writer, entityId, this.ObjectTypeId, this.Version, this.FastWriteContent, context);

            return entityId;
        }



        /// <summary>
        /// PreRead checks the stored header against this type id and version and reports the
        /// version found in the stream. The fields are read and PostRead runs only when that
        /// succeeds; on failure the method returns false and this instance keeps its previous
        /// values.
        /// </summary>
        public bool Read(System.IO.BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
            Byte thisVersion;
            Int32 numItems;
            bool isSuccessful = helper.PreRead(out thisVersion, out numItems);
            if (isSuccessful)
            {
                this.FastReadContent(reader, thisVersion);
                helper.PostRead();
            }
            return isSuccessful;
        }

        /// <summary>
        /// Writes all four fields in the fixed order of scalar id, variable id source, label
        /// visibility and count; FastReadContent reads them back in this order, gated by version.
        /// The source is written as a short, which matches the ReadInt16 on the read side.
        /// </summary>
        private void FastWriteContent(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId entityId, object context)
        {
            writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ScalarId, _scalarId, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.Common);

            writer.WriteEnumField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.AnalysisParameterVariableIdSource, typeof(AnalysisParameterVariableIdSource), typeof(CalroVex.Common.LegacyTriFileFormat.AnalysisParameterVariableIdSource), (short)_variableIdSource, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.Common);
            writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.DefaultLabelVisibility, _defaultLabelVisibility, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.Common);
            writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.CountInt32, _count, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.Common);
        }

        /// <summary>
        /// Reads the fields in write order and fills in defaults for fields that older versions
        /// lack. Traced: version 1 reads only the Guid and gives None, true and 1; version 3 also
        /// reads an Int16 and a bool and keeps count 1; version 4 reads all four.
        /// </summary>
        private void FastReadContent(System.IO.BinaryReader reader, Byte thisVersion)
        {
            // The Guid(byte[]) constructor needs exactly 16 bytes; if the stream ends early,
            // ReadBytes returns fewer and the constructor throws ArgumentException.
            _scalarId = new Guid(reader.ReadBytes(16));
            // prior to version 2, the scalar variable id source did not exist
            this._variableIdSource = AnalysisParameterVariableIdSource.None;
            // Only streams of version 2 or later carry the Int16 source value, so reading it for
            // version 1 would consume bytes belonging to whatever follows.
            if (thisVersion > 1)
            {
                // The Int16 is cast straight to the enum without a range check, so an undefined
                // stored value becomes an enum value with no name.
                _variableIdSource = (AnalysisParameterVariableIdSource)reader.ReadInt16();
            }
            // version 3 added the default label visibility....
            this._defaultLabelVisibility = true;
            // Version 3 and later append a single boolean byte after the source value.
            if (thisVersion > 2 ){
                _defaultLabelVisibility = reader.ReadBoolean();
            }

            _count = 1;
            // Version 4 appends the Int32 count last, which is why older streams can stop before
            // it.
            if (thisVersion > 3) {
                _count = reader.ReadInt32();
            }
        }

        /// <summary>
        /// The newest layout, written by Write and checked against by PreRead. A new field would
        /// need to go at the end of FastWriteContent, behind a matching thisVersion check in
        /// FastReadContent, with this number raised.
        /// </summary>
        private Byte Version
        {
            get { return 4; }
        }

        /// <summary>
        /// Identifies this type in the binary stream. Write and Read both pass this same value to
        /// their helpers, so the two must stay equal.
        /// </summary>
        private Int16 ObjectTypeId
        {
            get { return 12040; }
        }




        #endregion
    }


    /// <summary>
    /// Carries one model's transition from an old step state to a new one. The fields are readonly
    /// and set only in the constructor, so a handler cannot change what other handlers see.
    /// </summary>
    public class AnalysisModelStateChangedEventArgs : EventArgs
    {
        private readonly AnalysisModel _model;
        private readonly AnalysisStepState _oldState;
        private readonly AnalysisStepState _newState;

        public AnalysisModel Model
        {
            get { return _model; }
        }

        public AnalysisStepState OldState
        {
            get { return _oldState; }
        }

        public AnalysisStepState NewState
        {
            get { return _newState; }
        }

        /// <summary>
        /// Stores the arguments as given, with no null check on the model.
        /// </summary>
        public AnalysisModelStateChangedEventArgs(AnalysisModel model, AnalysisStepState oldState, AnalysisStepState newState)
        {
            _model = model;
            _oldState = oldState;
            _newState = newState;
        }
    }


    /// <summary>
    /// Builds the string keys used for label visibility. The fixed keys are plain constants, and
    /// the indexed keys append the decimal index to a prefix with no separator.
    /// </summary>
    internal static class LabelVisibilityKey
    {
        public const string ModelName = "ModelName";
        public const string InputData = "InputData";
        public const string PointValues = "PointValues";
        public const string PassFail = "PassFail";
        public const string YVariable = "YVariable";
        public const string XVariable = "XVariable";
        public const string Warnings = "Warnings";

        /// <summary>
        /// For example, index 0 gives "InputParameter0" and index 12 gives "InputParameter12".
        /// </summary>
        public static string InputParameter(int index)
        {
            return string.Format("InputParameter{0}", index);
        }

        /// <summary>
        /// The prefix TryGetOutputParameterIndex strips. It must match the literal text in
        /// OutputParameter's format string for parsing to invert what that method builds.
        /// </summary>
        public const string OutputParameterKeyText = "OutputParameter";
        public static string OutputParameter(int index)
        {
            return string.Format("OutputParameter{0}", index);
        }

        /// <summary>
        /// Same pattern as the other indexed keys: index 2 gives "CalculatedParameter2".
        /// </summary>
        public static string CalculatedParameter(int index)
        {
            return string.Format("CalculatedParameter{0}", index);
        }

        public static string LimitParameter(int index)
        {
            return string.Format("LimitParameter{0}", index);
        }

        /// <summary>
        /// Inverts OutputParameter. For example, "OutputParameter12" passes the ordinal prefix
        /// check, leaves "12" once the prefix is removed, and returns true with index 12.
        /// "InputParameter1" fails the prefix check and returns false. A null key throws because
        /// StartsWith is called on it.
        /// </summary>
        public static bool TryGetOutputParameterIndex(string keyName, out int index)
        {
            // The -1 survives only when the prefix check fails. If the prefix matches but the
            // remainder is not an integer, for example bare "OutputParameter", TryParse returns
            // false and sets index to 0.
            index = -1;
            if (!keyName.StartsWith(OutputParameterKeyText, StringComparison.Ordinal)) { return false; }

            return int.TryParse(keyName.Replace(OutputParameterKeyText, string.Empty), out index);
        }
    }
}
