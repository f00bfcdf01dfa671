/*
 * Holds a fixed catalogue of Guid values as public static fields of a single class. Each field is
 * parsed once from a string literal by the type initializer before the class is first used.
 * Nothing here computes, stores or looks anything up at run time: callers read a field by name,
 * such as AnalysisVariableConstants.Iterations, and compare or pass on the resulting Guid. The
 * literals mix the hyphen-only and brace-wrapped forms, in upper and lower case, each preceded by
 * a space. Every one of them parses to a plain 128-bit value, so these spelling differences never
 * reach callers.
 */
using System;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Has no instance fields or methods, so every member is reached through the class name, not an
    /// object. The class is neither static nor sealed, so a subclass can be declared. Reading a
    /// field through such a subclass still reaches the one shared static field declared here, not a
    /// copy of it.
    /// </summary>
    public class AnalysisVariableConstants
    {
        /// <summary>
        /// Being protected, this constructor stops code outside the class hierarchy from writing
        /// new AnalysisVariableConstants(), but a derived class can still chain to it. The body is
        /// empty, so any instance made through a subclass carries no state of its own.
        /// </summary>
        protected AnalysisVariableConstants() { }

        // Used by intergral/baseline analysis if there is a problem calculating the baseline
        public static Guid OriginalPointNumber = new Guid(" ccc10b5f-69c4-4702-8c71-bf6e050f5c98");
        
        // Used by linear regression to track the stanard error, even though might not show it via the UI.
        public static Guid StandardError = new Guid(" c2935441-9ee1-47ae-a150-02f8e524e9c7");

        // Used by several minimizer to track the number of overall itertations needed to find an optimal solution
        public static Guid Iterations = new Guid(" be4c37b9-3d13-4ffb-8d39-fcca580bf842");

        // Rheology Analysis - Equilibrium Flow
        public static Guid CalculateViscosity = new Guid(" 8fdff254-cabd-4031-b9e6-d4e9a75f10df");
        /// <summary>
        /// Static field initializers run in the order the fields are written. No initializer here
        /// reads another field, so moving a declaration up or down the class never changes any
        /// value. Order only decides which literal is parsed first.
        /// </summary>
        public static Guid CalculateYield = new Guid(" e1b3768a-a628-40aa-be5a-c76c848e4fb8");
        public static Guid CalculateRateIndex = new Guid(" 4b09e1fb-ffac-4a43-aace-9f5ce74ce4aa");
        public static Guid CalculateTransitionIndex = new Guid(" 1bba2051-b23f-4d85-b69f-1cb6a5f67344");

        // Summary variables
        public static Guid CalculateZeroRateViscosity = new Guid(" 345dfbe6-8534-48f2-97c8-69f67d62d163");
        public static Guid CalculateInfiniteRateViscosity = new Guid(" 73608a19-dc0d-471b-8b4c-d6b32a18919d");
        public static Guid CalculateConsistency = new Guid(" d820224b-9b3a-4b0d-b514-5e4b51a91113");

        // Rheology Analysis - Stress Growth
        public static Guid CalculateZeroStressViscosity = new Guid(" c62411b5-01af-4581-ba90-3ba794ca3d30");
        public static Guid CalculateInfiniteStressViscosity = new Guid(" 9841b82a-e9a7-43f4-8845-e461d7600fbc");
        public static Guid CalculateEllisConsistency = new Guid(" 7ba0fabc-120e-4883-9286-78e26d70df4d");
        public static Guid CalculateStressIndex = new Guid(" 97056906-b1db-4657-a2b5-dec619392e1d");

        // Rheology Analysis - Oscillation
        public static Guid CalculateOscillationConsistency = new Guid(" 5e5587e8-91ed-4fed-a65a-20c18034fa1e");

        // Rheology Analysis - Power Law Fit Results
        public static Guid CalculatePowerLawStressConsistency = new Guid(" {00593D36-FB58-42D6-B0B2-E322F46A3F09}");
        public static Guid CalculatePowerLawViscosityConsistency = new Guid(" {B9FCAC24-590F-4E1B-8B2D-30584031E52A}");
        /// <summary>
        /// Written in the hyphen-only form right after two braced literals. Both forms yield
        /// ordinary Guid values, so mixing them within one group changes nothing when the three are
        /// compared or stored.
        /// </summary>
        public static Guid CalculateFrequencyIndex = new Guid(" 7f7e3634-adbc-41da-92ff-d155f3819ec6");

        // Used by Polynomial and Spline Fit Analysis
        public static Guid NumberOfTerms = new Guid(" 11f85dac-c28f-44e5-8b0a-2ed0f48e794a");

        // Used by LinearRegression
        public static Guid OnsetX = new Guid(" ad566dce-7c2e-494d-bfbd-71ffc6659711");
        public static Guid OnsetY = new Guid(" aa76ef22-0150-43b8-b0ca-ea653b6a0485");
        public static Guid OnsetTangentType = new Guid(" 3c7145b4-e2fd-4438-87c8-d6322572c4dd");

        // Used by LinearRegression when the CalculateOnsetUsing property is set to "Endset".
        public static Guid EndsetX = new Guid(" 84e7c824-18e8-4750-9729-14b55c9fd054");
        public static Guid EndsetY = new Guid(" f53e4489-18e3-4773-8f47-639cab1c1a82");
        public static Guid EndsetTangentType = new Guid(" a3793491-7c85-4b64-9c52-cd1822de2bad");
        
        // Used by LinearRegression when the CalculateOnsetUsing property is set to "Transition".
        public static Guid TransitionTangentType = new Guid(" 686e4b3c-e38a-4fad-885a-17991eaa9035");

        /// <summary>
        /// The ten fields from here through BaselineEndpointY come in X/Y pairs, five pairs in all,
        /// with one Guid per coordinate. Code that needs both coordinates of one endpoint must name
        /// two fields, and adding another endpoint kind means adding two new fields, not one.
        /// </summary>
        public static Guid OnsetTangentEndpointX = new Guid(" ee1e4959-06b2-4a11-a2ee-486b066fda1b");
        public static Guid OnsetTangentEndpointY = new Guid(" c88648e7-680a-4064-91ac-c81e44539169");
        public static Guid EndsetTangentEndpointX = new Guid(" 4cc284c6-2940-4f00-a017-2911d085d9d6");
        public static Guid EndsetTangentEndpointY = new Guid(" dfe11da0-d852-4d85-9adb-08871996e681");
        public static Guid TransitionTangentEndpointX = new Guid(" b0994cce-1374-4adf-a5d9-f497cc3f18d1");
        public static Guid TransitionTangentEndpointY = new Guid(" 2658a6e0-9e61-4438-9786-eb96d67b8476");
        public static Guid EndpointX = new Guid(" e5ae12df-aec0-49b0-955a-dd471f25905c");
        public static Guid EndpointY = new Guid(" 3d028e31-9085-4926-9f44-af0bf90f295f");
        public static Guid BaselineEndpointX = new Guid(" 9ace0758-ac16-4ac8-bb13-b2855245bdc3");
        public static Guid BaselineEndpointY = new Guid(" 128cc4ab-b06b-4817-bb12-ba43f4449616");

        // Used by Peak Analysis
        public static Guid PeakHeight = new Guid(" 6f8cb4c1-75dd-4c8d-b50a-049b26a2cb37");
        public static Guid PeakMaxX = new Guid(" 18b2232c-0afa-4eea-8dbf-912cc6fd57dc");
        public static Guid PeakMaxY = new Guid(" e561046a-7db0-4f6f-b0f8-6761c348818f");
        public static Guid PeakMaxTime = new Guid(" faf5f369-4fe2-4c7d-94b2-7bc83eb2cb15");
        public static Guid PeakMaxTemperature = new Guid(" ba6aa79a-ea38-4751-993a-c62c977c6dee");
        public static Guid SignalThreshold = new Guid(" c144cb1b-57ea-4027-a080-d69d651e200a");
        public static Guid BaselineType = new Guid(" 498fe245-e16d-4939-882e-8d93765ab0d1");
        public static Guid LinearBaselineType = new Guid(" eb5a29d6-5879-4a3a-8892-048fd804a449");
        public static Guid SigmoidalEndpointType = new Guid(" a02b2376-2e28-4e3c-b606-597d41465072");
        public static Guid CalculateOnset = new Guid(" 80075ac5-64da-4b66-8d8b-62c36e7e91f0");
        public static Guid OnsetType = new Guid(" 01ce96a6-3b95-43f2-a665-f04bd71f8a59");
        public static Guid CalculateOnsetUsing = new Guid(" 51a8404a-59e2-4c17-994f-8252027201f7");
        public static Guid OnsetEndpointX = new Guid(" da2313ee-40f1-4d8b-b7e9-b34d5a44ebda");
        public static Guid OnsetEndpointY = new Guid(" 75e2e1d2-363a-4a3b-be20-cc76aff07a4a");
        public static Guid PeakWidthAtHalfHeight = new Guid(" dacd3813-88a5-4f74-9fd0-dc5090b4f8cb");
        public static Guid PeakMaxXSignal = new Guid(" 6faed0b6-fa1b-4aec-892b-911b7a72d6c9");
        public static Guid PeakMaxSuppressBaseline = new Guid(" {E09DE23B-E73E-4AF5-9E7F-A24710C6B960}");
        public static Guid PeakMaxSense = new Guid(" {C3F7FE5D-841E-435D-8FE6-3FA8B87658C3}");
        public static Guid OnsetTime = new Guid(" 1b154f66-ef64-4e8a-a70b-6e37e38e4b9e");
        public static Guid OnsetXSignal = new Guid(" b5a054b5-e633-437f-b540-2a1a93b47480");
        public static Guid BaselineSlope = new Guid(" db4744d8-7ad9-4fd4-8503-e11ca893b475");
        public static Guid OnsetSlope = new Guid(" 8e736cf2-7c39-4faf-ae49-334982f59ec5");
        public static Guid OnsetTimeSlope = new Guid(" db9a2be7-ab68-4542-8187-d5b21b5d71ad");
        public static Guid OnsetTemperatureSlope = new Guid(" ed01f538-de3a-4d3f-b957-4d3f68917269");
        public static Guid AreaFraction = new Guid(" 0ce0f946-8d11-4b6c-b17d-3c4f265b8760");

        // Used by Calculated Curve Points Analysis
        public static Guid CurveX = new Guid(" a9a5d5ff-c6bd-41fe-9e30-ef864df52397");
        public static Guid CurveY = new Guid(" 7d5fb78f-36ca-41fe-862b-3db18eec4016");
        public static Guid CurveTime = new Guid(" 5b1aa016-aa1a-41a7-a0cc-4c4c633e100f");
        public static Guid CurveTemperature = new Guid(" 1fc5d6ca-bb4f-401c-bba2-9434da786be6");
        public static Guid EndTangentType = new Guid(" 6429c962-a5f5-44c5-9265-f768047d329d");
        public static Guid MidpointType = new Guid(" 33f188e0-30d8-4290-a675-510d2fff281b");
        public static Guid ChangeFromType = new Guid(" 03ef344e-e21c-4fa6-9420-66fb51729c72");
        public static Guid ChangeToType = new Guid(" f5fe2f41-e62b-417a-ad80-1313805988a4");
        public static Guid EndTangentEndpointX = new Guid(" 589cb5b9-f144-45c7-a3be-4dba91239c75");
        public static Guid EndTangentEndpointY = new Guid(" 76b22197-a020-4aa5-8043-5c41dee3f558");
        public static Guid EndX = new Guid(" 81ad78bd-3320-49fa-9920-b2e3ccfbccc5");
        public static Guid EndY = new Guid(" 46f71088-c25f-44c1-b19d-a4e099c828e4");
        public static Guid Midpoint = new Guid(" c9c29cc0-1ee0-4615-b729-b5c338f339df");
        public static Guid Change = new Guid(" 8a97b96e-0fdd-40dd-a30e-27d0fcad25d6");
        public static Guid ChangeUnsigned = new Guid(" 5199a4e5-967a-48e4-8b5c-dd89238f953b");
        public static Guid ChangeNormalized = new Guid(" 69baae84-2cd6-4495-a588-86ffc92e8934");
        public static Guid ChangeUnsignedNormalized = new Guid(" 3eb03d65-ac7b-4a34-b5a5-c86c67cd8928");

        // Used by Peak Dividing Analysis  
        public static Guid DividePeak = new Guid(" d91fc339-cc82-4b3f-859b-4bd8cc916d7f");
        public static Guid DividePeakType = new Guid(" db8baba0-b66a-4f9b-9a76-d2d70b627244");
        public static Guid DividePeakVariable = new Guid(" 407d09cc-e55e-4429-99a5-58b54db8f767");
        public static Guid DividePeakIntoCount = new Guid(" 26450020-76d1-4147-b339-5861a313ba86");
        public static Guid DividePeakByValue = new Guid(" 3914c270-4bbe-42fb-ab0d-cc7da8aeaaee");
        public static Guid PeakDivisionCount = new Guid(" c15da909-685e-4e19-b927-acd3a1785213");
        public static Guid PeakDivisionLeftX = new Guid(" d5dbc4a1-7ea1-4ae7-bd65-d4c899f021ca");
        public static Guid PeakDivisionRightX = new Guid(" 650012d1-3d64-43e4-abdd-d6296de383ae");
        /// <summary>
        /// The enthalpy result comes in four spellings: plain, Normalized, Unsigned and
        /// NormalizedUnsigned. The area result has plain, Unsigned and Percentage forms. Each is a
        /// separate Guid, with no shared base value.
        /// </summary>
        public static Guid PeakDivisionEnthalpy = new Guid(" a51415c0-d6f0-4eba-a03a-9f1612b90528");
        public static Guid PeakDivisionEnthalpyNormalized = new Guid(" d878467b-dc54-40a0-bcdf-4863de91daf9");
        public static Guid PeakDivisionEnthalpyUnsigned = new Guid(" 3f7ad46e-b848-425a-8175-77032f2d6ae2");
        public static Guid PeakDivisionEnthalpyNormalizedUnsigned = new Guid(" 318283a5-4548-4fc2-b023-a8f73416189f");
        public static Guid PeakDivisionArea = new Guid(" b624659b-f638-4245-b55b-c03d79e0c28e");
        public static Guid PeakDivisionAreaUnsigned = new Guid(" d1f45e36-8d81-4a7e-a9a8-3fad21ac1bd1");
        public static Guid PeakDivisionAreaPercentage = new Guid(" 0c51469d-41a3-4116-be9f-e8f6dcf6ad1b");
        public static Guid SourceFileName = new Guid(" 41c322ff-394a-4613-b659-716abe9d1936");
        public static Guid Enabled = new Guid(" ae0e2152-6d0b-44e6-9f0d-ba16ce9ea985");
        public static Guid PeakDivideAtValue = new Guid(" e256c6d4-26a0-43e5-bf0b-877f0304c7f2");
        /// <summary>
        /// EndpointX1Mapped through EndpointX6Mapped are six separate fields, followed by six
        /// matching Y fields. The class offers no array or lookup, so code that picks one by number
        /// must name each field itself. For example, index 4 pairs with EndpointX4Mapped and
        /// EndpointY4Mapped, and no field exists for index 7.
        /// </summary>
        public static Guid EndpointX1Mapped = new Guid(" 28b0c5ab-02b9-4e62-a47c-a0e1a7edffdb");
        public static Guid EndpointX2Mapped = new Guid(" c5889cfd-8005-4396-b641-1ab2f33648bb");
        public static Guid EndpointX3Mapped = new Guid(" a4685bc2-291c-44f4-b3b5-5f0afb0a1f86");
        public static Guid EndpointX4Mapped = new Guid(" 92d54159-a558-4435-af6f-bccd61659bd0");
        public static Guid EndpointX5Mapped = new Guid(" 25b300dd-6b50-4a44-b4e6-ea6cd7794a40");
        public static Guid EndpointX6Mapped = new Guid(" 253a8d8e-68f2-4d5a-8854-04e14e593e4e");
        public static Guid EndpointY1Mapped = new Guid(" 8d995b97-3b34-4d8a-bc62-366e941d304d");
        public static Guid EndpointY2Mapped = new Guid(" 30adc2eb-2ae7-49f5-b359-c79c0b9ec91b");
        public static Guid EndpointY3Mapped = new Guid(" b8c8ae7f-011d-4713-808d-e1456045d9a0");
        public static Guid EndpointY4Mapped = new Guid(" a2661ceb-3c98-4f2a-935d-5f84427b5c9d");
        public static Guid EndpointY5Mapped = new Guid(" 4b14e6d7-e84a-493d-9d9f-41a885a7a50d");
        public static Guid EndpointY6Mapped = new Guid(" b9217fc7-7c2b-410a-83a3-2971be71765e");
        /// <summary>
        /// Ten numbered fields, PeakDivideAtValue1Mapped through PeakDivideAtValue10Mapped,
        /// numbered from 1. A loop over positions cannot reach them by index through this class.
        /// Supporting an eleventh position would need a new field with its own new literal.
        /// </summary>
        public static Guid PeakDivideAtValue1Mapped = new Guid(" bfd6c10a-ff21-474f-a186-e62473beae7a");
        public static Guid PeakDivideAtValue2Mapped = new Guid(" cb9e175b-28fb-4b42-a18f-731f23111cb3");
        public static Guid PeakDivideAtValue3Mapped = new Guid(" e6a841bc-c88d-4dad-9672-01a4441c532f");
        public static Guid PeakDivideAtValue4Mapped = new Guid(" bc75e87e-2112-4d7f-a7d8-9974ccae46cc");
        public static Guid PeakDivideAtValue5Mapped = new Guid(" 781ee2f7-4f53-40b2-b487-0b628b5f4c38");
        public static Guid PeakDivideAtValue6Mapped = new Guid(" f95f0f35-09f7-4d75-87e2-3eb099e78cdb");
        public static Guid PeakDivideAtValue7Mapped = new Guid(" b0bf5ea4-4aa0-4144-b07e-754e032ed53b");
        public static Guid PeakDivideAtValue8Mapped = new Guid(" 6c23c35c-96f2-404e-bb70-1658bf681f1b");
        public static Guid PeakDivideAtValue9Mapped = new Guid(" 66998de3-a2c5-4f0f-ad93-6303ae1ba76b");
        public static Guid PeakDivideAtValue10Mapped = new Guid(" fbde22a7-2ee6-439b-bfd7-e81c95cf475c");

        // Used by Signal Min/Max Analysis
        public static Guid SignalMinX = new Guid(" 1a65ab64-f87a-46b6-a731-de8f2ea36c61");
        public static Guid SignalMinY = new Guid(" 9875a8b5-ff84-40c1-a520-052e9c7401ee");
        public static Guid SignalMaxX = new Guid(" 5d4fc4e5-a851-4d4a-8ffe-0bf137fa99ad");
        public static Guid SignalMaxY = new Guid(" 4634642f-9536-44e3-8e7b-11933802938c");

        // Used in linear regression
        public static Guid StraightLineA = new Guid(" 29e932f5-c196-4ecf-b36c-b2f1980920f4");
        public static Guid StraightLineB = new Guid(" dca03e97-0a49-4204-afd9-77b6bcc62720");

        // Polynomial Curve Fit
        public static Guid PolynomialTerm0 = new Guid(" f0a3b42d-0363-49a5-bcac-27dabe9edb6f");
        public static Guid PolynomialTerm1 = new Guid(" 68ba6db4-b861-4b99-b690-ccee6abed2a5");
        public static Guid PolynomialTerm2 = new Guid(" 9e0989a0-4779-46db-89f1-03c3cf063271");
        public static Guid PolynomialTerm3 = new Guid(" 7ac13f6a-dd52-4a3d-8c11-70dee5c42dfc");
        public static Guid PolynomialTerm4 = new Guid(" 0aab8fab-9f4f-4760-b06a-bb3dbc6ccecf");
        public static Guid PolynomialTerm5 = new Guid(" 28719b1e-c511-4075-839a-2cc6c29d55fb");
        public static Guid PolynomialTerm6 = new Guid(" 350a89e3-c1d2-4f24-9750-989336405e52");
        public static Guid PolynomialTerm7 = new Guid(" 7e443be2-9e04-4e68-8427-378addce898d");

        // Used to calculate Arrehenius Temperature Coefficient
        public static Guid CalculateArrheniusViscosityCoefficient = new Guid(" 0be750d0-f997-4753-aefd-81fa149070bd");
        public static Guid CalculateArrheniusTemperatureCoefficient = new Guid(" ff817c59-ab7c-4c1e-8c9f-45153c82a041");

        /// <summary>
        /// A lone field with no header of its own. SignalChangeTime and SignalChangeTemperature are
        /// declared near the end of the class, and reading one never touches the others.
        /// </summary>
        public static Guid SignalChangeX = new Guid(" 165dcfcf-746b-4977-aa39-5d55a35ca4d6");

        // Exponential Fit
        public static Guid ExponentialA = new Guid(" f1bdf9b3-68df-4866-bf1f-be67d8d61198");
        public static Guid ExponentialB = new Guid(" f4746dcb-68e8-439f-bec9-44eb4c9bea68");
        public static Guid ExponentialC = new Guid(" 53170d88-8c99-465e-913a-45d8c6af4e8f");

        // Rheology G Crossover
        public static Guid GCrossover = new Guid(" 1e222750-56ce-423e-aea3-b438897d1d26");

        // Rheology (not G) Crossover
        public static Guid CrossoverXValue = new Guid(" ac2db98c-1ee0-471d-9da9-20a44ca7b64e");

        // Used by PeakMaxTemperatureCorr
        public static Guid PeakMaxTemperatureCorr = new Guid(" 4f3efd41-d7a4-4a4a-b869-4c6cc7e2fb4b");

        // Used in DSC, TGA and TMA to set the ASTM Method reference field in Run Information
        public static Guid ASTMMethodRef = new Guid(" 68992db2-1c4b-4914-9325-3abaf128705c");

        // Rheology Analysis - Fit Analysis
        public static Guid NewtonianRSquared = new Guid(" 24df3416-5374-4491-a74e-0342cb58c75a");
        public static Guid BinghamRSquared = new Guid(" 381356bd-3d05-4cc4-a4c4-83f656db2b24");
        public static Guid CassonRSquared = new Guid(" 7a0fcd0b-5425-41dd-bcc7-ae83b4f57e98");
        public static Guid PowerLawRSquared = new Guid(" cf2c4710-d60f-4f2b-a531-0205ccdad37a");
        public static Guid HerschelBulkleyRSquared = new Guid(" 16a04f2d-547a-47f2-9dba-4a7a411945c4");
        // Unused RSquared Quantities
        public static Guid CrossRSquared = new Guid(" 5530eb6c-01de-488d-9b95-77507eceef42");
        public static Guid CarreauRSquared = new Guid(" 19df26e8-dddd-4694-ae23-e4d431975c6c");
        public static Guid CarreauYasudaRSquared = new Guid(" be81fe69-ed68-4ebb-b769-941d73ab7bec");
        public static Guid SiskoRSquared = new Guid(" 6334e698-1817-4286-87d6-57c7fb433a31");
        public static Guid WilliamsonRSquared = new Guid(" 93d5a82d-2379-4940-b9a2-156c1d6b3ad6");

        // TMA CrossLinking    
        public static Guid ShapeFactor = new Guid(" 2dc4a71e-5e39-49de-9599-165f302381d3");
        public static Guid TemperatureOverHeatFlow = new Guid(" 3399ca37-bb0b-4134-ad27-a3ae49951294");
        public static Guid TcZeroPercentCrossLinked = new Guid(" 34707de6-3f81-4994-bce0-e4b0e338e9db");
        public static Guid TCHundredPercentCrossLinked = new Guid(" 77ebace5-27f4-4a91-b793-c52808c7b8ec");
        public static Guid TOnsetZeroPercentCrossLinked = new Guid(" 005fdaae-8a05-447d-843b-9e71a4adaddd");
        public static Guid TOnsetHundredPercentCrossLinked = new Guid(" aba56ecc-a2ec-4f4e-a420-a7f9553d81f1");
        public static Guid ShapeFactorZeroPercentCrossLinked = new Guid(" fa854a7a-4105-4e61-9c2d-afecb754df72");
        public static Guid ShapeFactorHundredPercentCrossLinked = new Guid(" 9ef94e60-9690-4964-b456-d93b8fd5496b");
        public static Guid TCCrossLinking = new Guid(" 54f250d2-eafc-4c81-b8be-022c09b71078");
        public static Guid TOnsetCrossLinking = new Guid(" d99df981-924e-475b-8d81-46b71b978eda");
        public static Guid ShapeFactorCrossLinking = new Guid(" 37d032e6-4211-47e9-89b1-c304c1ecc320");
        public static Guid AverageCrossLinking = new Guid(" 392622d0-6579-43cd-aec4-ef75bb699b8a");

        // Used by Baseline Offset
        public static Guid ReferenceEnthalpy = new Guid(" 1e3a041d-189a-40ce-a89c-21218e162e57");
        public static Guid ReferenceEnthalpyNormalized = new Guid(" 4eb5bad4-2b31-447f-8f89-f1619b9417b6");

        // Rheology G Crossover - Technique Used
        public static Guid GCrossoverTechnique = new Guid(" 86991d55-975d-42b3-88db-6f0d0680335d");

        // Rheology - Breakage Kinetics
        public static Guid CalculateEta1 = new Guid(" bc9d0f70-a68a-4145-8896-fedb08b1e425");
        public static Guid CalculateLambda1 = new Guid(" 3f783026-6567-4730-8c0a-8d805c599c39");
        public static Guid CalculateLambda2 = new Guid(" 7766932b-284a-46de-93d8-e5f3cb85020a");
        public static Guid CalculateSpriggsAlpha = new Guid(" e2e690c0-a749-41f6-8814-2530e2e5ceb8");

        // Running Integral Results
        public static Guid RunInt_BaselineType = new Guid(" A2E37375-9CB8-4286-B63A-5943D52EB82C");
        public static Guid RunInt_Inverted = new Guid(" 858C99D3-EC0A-4C33-BB5D-4A1B74CDB0E1");
        public static Guid RunInt_Normalized = new Guid(" A28E0EC5-A194-4DFA-94BA-E48A512C95FF");
        public static Guid RunInt_TotalArea = new Guid(" C38AB984-6B2F-4A4B-AB96-1A5BD54A783D");
        public static Guid RunInt_IntegralType = new Guid(" 70E3AD97-DF42-411E-ABE0-F77788294A94");
        public static Guid RunInt_HfIntegral = new Guid(" 99D84123-C1F2-40B3-B00D-A8FA6BFE23CB");
        /// <summary>
        /// Marker fields in this group use the braced form while their partner fields are
        /// hyphen-only. RunInt_NormHcIntegral is braced as well. None of these spellings affects
        /// equality, so pairing a result field with its marker depends on the names alone.
        /// </summary>
        public static Guid RunInt_HfIntegralMarker = new Guid(" {4E598E3D-39BD-489C-80A7-261221B9D412}");
        public static Guid RunInt_NormHfIntegral = new Guid(" 7B44F5CD-D2A3-4B52-8786-69039DE32E02");
        public static Guid RunInt_NormHfIntegralMarker = new Guid(" {6B65229B-4786-4E26-9EA5-FC9AFF99D29D}");
        public static Guid RunInt_HcIntegral = new Guid(" 7E78E374-BD42-49C8-8CB9-D5E68C7389F0");
        public static Guid RunInt_HcIntegralMarker = new Guid(" {750C6AD3-BECE-4F10-872F-0FA55E56B0B8}");
        public static Guid RunInt_NormHcIntegral = new Guid(" {F853A4BB-F9A4-46E7-908D-B0AEF4B2566A}");
        public static Guid RunInt_NormHcIntegralMarker = new Guid(" {8DEAA426-7058-40B4-8046-8F9456CE6A0E}");
        public static Guid RunInt_Area = new Guid(" 5B86FB02-12BC-4DC5-B895-61AD83CB4E97");
        public static Guid RunInt_AreaMarker = new Guid(" {9C734DC1-7A9B-4E29-8521-FF371D259F1C}");
        public static Guid RunInt_PercentageArea = new Guid(" 015AB889-9F06-4488-967A-047679199C7E");
        public static Guid RunInt_PercentageAreaMarker = new Guid(" {A137A328-4710-4C44-A80A-534E8FEDCA4A}");

        // Used by Calculated Curve Points Analysis
        public static Guid ASTMHeatCapacity = new Guid(" 6A4FDA64-5FBF-46E4-A030-5B632BE64425");
        public static Guid SapphireHeatFlow = new Guid(" 927D4397-6D29-4CAC-94F4-9B9AA426C863");
        public static Guid BaselineHeatFlow = new Guid(" E2476946-4DC5-40E9-99A8-9AE3D994ACE9");

        // Used by TGA Weight Change
        public static Guid WtChng_WeightStart = new Guid(" 153D7CCE-57E4-4F30-8536-7C66C8922D0E");
        public static Guid WtChng_WeightChange = new Guid(" 807C4652-DB85-498F-B041-767282C6AE5F");
        public static Guid WtChng_WeightGain = new Guid(" 2bbd1522-6b0e-49e0-994e-63b4acf940dd");
        public static Guid WtChng_WeightEnd = new Guid(" 68A6124D-B34B-47A9-B8F3-35774C671311");
        public static Guid WtChng_WeightPercentEnd = new Guid(" 098BA38B-31FB-481E-9471-3C53CF0B7E6F");
        public static Guid WtChng_WeightCurr = new Guid(" 3315A323-EC03-4C3B-978B-8FFADA53FACE");
        public static Guid WtChng_WeightPercentCurr = new Guid(" B22D76D6-5B78-4C88-BCF7-81B0BA7A521B");
        public static Guid WtChng_Residue = new Guid(" {1B229B46-5FC1-4BF9-9598-9B9D1738AC42}");
        public static Guid WtChng_ResiduePercent = new Guid(" {37A419C5-E736-4235-B705-FF27066B888C}");
        public static Guid WtChng_WeightPercentOverride = new Guid(" {17EF8552-7EC3-4287-A0F6-4FEB999B1432}");
        public static Guid WtChng_WeightPercentStart = new Guid(" {F0C42F41-ED83-43B1-A5FC-1F1C73D943E6}");
        public static Guid WtChng_WeightPercentChange = new Guid(" {E500493B-C138-46D2-A2C2-32C4D7CC0AF5}");
        public static Guid WtChng_WeightPercentGain = new Guid(" {ffea5fcf-7555-4fbe-9a69-78e5aaa950bd}");
        public static Guid WtChng_OverrideStart = new Guid(" {61BAAF0E-6899-416B-B66C-637A47030432}");

        // Used by TGA Reset
        public static Guid TGAReset_ReferenceWeight = new Guid(" {92D199D7-B8EA-4C94-A4C4-0D56C845BDED}");
        public static Guid TGAReset_ReferenceWeightOverride = new Guid(" {5757DBE7-58FE-4604-802B-675E449FCFC9}");
        public static Guid TGAReset_MeasuredWeight = new Guid(" {AACFE92A-A85E-48A5-AB33-8377398BC50A}");
        public static Guid TGAReset_MeasuredWeightPercent = new Guid(" {9C46FA22-8F4C-42BD-8416-F2093095BE0B}");
        public static Guid TGAReset_DesiredWeightPercent = new Guid(" 7BE9C6FB-69EB-4E27-B14C-AA2BB2797252");
        public static Guid TGAReset_WeightPercentOverride = new Guid(" {6E56CE5B-94CD-4854-8855-7FD531383E2D}");

        // Used by Annotation Analysis
        public static Guid AnalysisAnnotation = new Guid(" {FA1A4646-2971-48E3-A516-24805FB39B26}");
        
        // Used by Running Integral
        public static Guid ShowRunningIntegral = new Guid(" {442A2DB6-F587-45C9-9836-4ECEE6E11107}");
        public static Guid RunningIntegralAsPercentage = new Guid(" {982BC1E2-1CBE-4971-A682-242EA21DD62D}");        
                
        //Baseline Verification
        public static Guid BaselineVerificationResult = new Guid(" {192BAC10-23CC-4E8A-BE45-5B2ADA62367F}");

        // Equilibrium Flow - Thixotropy
        public static Guid SpecialAreaCalculationStandardHeat = new Guid(" {B5959DF2-1B1D-44FC-9AAB-4DC9B95EFD0A}");

        // New variables for special area calculation analysis
        public static Guid SpecialAreaCalculation = new Guid(" {C8D593F6-0E25-4004-B212-DC8BE6981348}");
        public static Guid SpecialAreaCalculationType = new Guid(" {D05A6EA7-C2B0-4BE0-9B14-A9D985D4942E}");
        public static Guid SpecialAreaCalculationPercentCrystallized = new Guid(" {F8523899-6567-43B6-9611-8618CE339295}");
        public static Guid SpecialAreaCalculationPercentCured = new Guid(" {1BC49864-5719-4E25-B73D-178C218E3C66}");
        public static Guid SpecialAreaCalculationHeatPerMole = new Guid(" {750A4AF6-2AE2-4CA9-8731-7EE0AFB2B9F7}");
        public static Guid SpecialAreaCalculationHeatPerMoleCal = new Guid(" {EC131E64-E1C7-4E85-B907-CD8C34DB8EE2}");

        // Dividing Running Integral
        public static Guid DivideRunningIntegral = new Guid(" {6B19AD80-5086-422D-B6BB-74E8F8C11F23}");
        public static Guid DivideRunningIntegralAt = new Guid(" {AA7D7A3F-392D-4009-ADAC-21402CBAD0A5}");

        // Peak Dividing in TRIOS2
        public static Guid DividedIntegralEnthalpy = new Guid(" {47FA6436-2E25-4948-B3CA-BCC6499F5644}");
        public static Guid DividedIntegralEnthalpyNormalized = new Guid(" {C0F7F8BC-7C69-4737-AFC6-563283E43E2A}");
        public static Guid DividedIntegralEnthalpyUnsigned = new Guid(" {659E932C-6BCA-4550-B1CD-160D308B9ECF}");
        public static Guid DividedIntegralEnthalpyNormalizedUnsigned = new Guid(" {2A667A86-F8AA-42E9-BAA3-0639726C4266}");
        public static Guid DividedIntegralArea = new Guid(" {C06E1A0F-A776-4886-A5C6-CB352A946F5E}");
        public static Guid DividedIntegralAreaUnsigned = new Guid(" {4A5FC3F9-9238-4BE9-99B2-BD03FE4F5B36}");

        // Rheology - Power Law Viscosity Fit and Power Law Flow Consistency
        public static Guid PowerLawMultiplier = new Guid(" {A443368E-DF74-4651-82CA-9E4EA341A534}");
        public static Guid PowerLawExponent = new Guid(" {D815D9D2-61EE-45F0-B338-A980D4A94661}");
        
        // Used by Peak Analysis in TMA Alpha Calculation
        public static Guid TMAAlphaIntercept = new Guid(" {9C88EC5A-917B-4D7B-9FE3-1D9F04C1E59A}");
        public static Guid TMAAlphaSlope = new Guid(" {6CA14452-FF73-4FDA-9BC1-33765F6428E1}");
        public static Guid TmaAlphaLowerTemp = new Guid(" {2a7e8afb-bad3-43fd-9a0d-3b3fae598485}");
        public static Guid TmaAlphaUpperTemp = new Guid(" {0535c3ca-02b6-4b72-b3a8-e14253c0648d}");
        public static Guid TmaAlphaTemperature = new Guid(" {78f4b4da-2387-4594-8da0-85350db6fec4}");

        /// <summary>
        /// A standalone field with the TMAAlpha prefix, declared after a blank line rather than
        /// with the five above. That placement has no effect on its value.
        /// </summary>
        public static Guid TMAAlphaX1Width = new Guid(" {9E9030AC-5312-4ED3-99F0-0D9D403A480D}");

        /// <summary>
        /// Four fields with no header, all upper-case hyphen-only. They are initialized in the
        /// order written, like every other field.
        /// </summary>
        public static Guid SignalMeanY = new Guid(" 45A3E973-3CBC-42C0-AE9E-C476E58F6FEB");
        public static Guid StandardDeviation = new Guid(" B5B6E0AA-1E01-41A3-A183-643052D44AF7");
        public static Guid RelativeStandardDeviation = new Guid(" E5464377-6EF6-4E18-81FB-02D5961A488C");
        public static Guid Variance = new Guid(" 219700C8-5F34-461F-B16A-51DB95010CF4");

        // Used by Neural Net Pass/Fail
        public static Guid PassFailMinimum1 = new Guid(" {6607E32E-BA2F-4FF7-B534-A1CE40785005}");
        public static Guid PassFailMaximum1 = new Guid(" {4920546A-4AB5-4CEF-9CD8-D86A251B8F72}");
        public static Guid PassFailResult1 = new Guid(" {1DFC21AA-F684-4F3B-BF6F-F2CBEE1FD518}");
        public static Guid PassFailParameter1 = new Guid(" {50F823FD-EFA8-46A2-AE83-ADA5F27B0019}");
        public static Guid PassFailResultBool1 = new Guid(" {994C3754-0A85-4568-96FA-AAF1A1D3D483}");

        /// <summary>
        /// Second block of the pass/fail set, the same five suffixes with the number 2.
        /// </summary>
        public static Guid PassFailMinimum2 = new Guid(" {0FA6147C-A43C-45F0-A690-B5BCC57786E5}");
        public static Guid PassFailMaximum2 = new Guid(" {650C2195-D060-465A-B456-C6916AA23A9C}");
        public static Guid PassFailResult2 = new Guid(" {88921D9D-23F9-41AC-9F94-8C4E24C3DE9D}");
        public static Guid PassFailParameter2 = new Guid(" {0BCCF331-3991-4DFF-A35C-6432FFF0223F}");
        public static Guid PassFailResultBool2 = new Guid(" {7C17661C-8A5E-4993-9283-4A9EE0F0ED09}");

        /// <summary>
        /// Third and last block of the pass/fail set, the same five suffixes with the number 3.
        /// </summary>
        public static Guid PassFailMinimum3 = new Guid(" {2770A788-03BF-4169-9207-4E32C2F8997B}");
        public static Guid PassFailMaximum3 = new Guid(" {0E9E81CE-1E98-4596-BD65-AE91DE23734E}");
        public static Guid PassFailResult3 = new Guid(" {966DF1DF-8761-4776-8F27-3A72994B1A5C}");
        public static Guid PassFailParameter3 = new Guid(" {12140053-FC0A-4A67-BF01-7EF57C0EBFBF}");
        public static Guid PassFailResultBool3 = new Guid(" {BF74DAC6-D7F1-4BDA-B60B-A052878BEE38}");

        // Used by Wax Content Analysis
        public static Guid WaxContentType = new Guid(" {F2F97C15-5803-4635-BAC6-869CEFC8DE96}");
        public static Guid WaxContentTotal = new Guid(" {D7F2C27F-3EA1-44CE-8F18-44D6CCC456BF}");
        public static Guid WaxContentAt0F = new Guid(" {B18325E7-11B1-4CB4-AF93-277648ACB8CF}");
        public static Guid WaxContentAppearanceTemperature = new Guid(" {1954C5D9-A685-4751-847F-351D125A8BDE}");

        // Used by Coefficient of Thermal Expansion (CTE) Analysis
        public static Guid CTE = new Guid(" {F3E31521-C400-485C-86CE-B006E381FBA8}");

        /// <summary>
        /// A single summary field. The numbered DSCAuto fields below are separate Guids, not parts
        /// of this one.
        /// </summary>
        public static Guid DSCAutoSummary = new Guid(" {2ED0FBFE-99A8-4380-8CC1-7AE3A1ACAFD1}");

        /// <summary>
        /// Seven fields per index: Present, Enthalpy, Unsigned, Normalized, NormalizedUnsigned,
        /// PeakTemperature and OnsetX. Indices run from 1 to 3, giving twenty-one fields in this
        /// and the next two blocks.
        /// </summary>
        public static Guid DSCAutoEnthalpyPresent1 = new Guid(" {7728E474-3ED6-4A4B-B702-3277003F1CAF}");
        public static Guid DSCAutoEnthalpy1 = new Guid(" {31E4BEA8-3A12-439C-83DB-B528DB899FB0}");
        public static Guid DSCAutoEnthalpyUnsigned1 = new Guid(" {5DE67448-E369-4151-8D0A-EBD5B493F7CD}");
        public static Guid DSCAutoEnthalpyNormalized1 = new Guid(" {1126F3A0-2064-4D96-B3D0-8EABFFC6A8DC}");
        public static Guid DSCAutoEnthalpyNormalizedUnsigned1 = new Guid(" {EF42D8F7-E084-44AC-B1F9-4FDAD2DD691D}");
        public static Guid DSCAutoEnthalpyPeakTemperature1 = new Guid(" {20B7F444-0288-48E4-87C5-92967C3C5053}");
        public static Guid DSCAutoEnthalpyOnsetX1 = new Guid(" {22B6042B-8B3F-4870-ACC1-F8D38E5162AB}");

        /// <summary>
        /// Second block of the seven DSCAuto enthalpy fields, with the suffix 2.
        /// </summary>
        public static Guid DSCAutoEnthalpyPresent2 = new Guid(" {BBFC8CB4-2A02-4C3F-8883-4B70A56923E2}");
        public static Guid DSCAutoEnthalpy2 = new Guid(" {54B14027-81F4-4898-9314-90F00AC4E581}");
        public static Guid DSCAutoEnthalpyUnsigned2 = new Guid(" {2AAFDD77-A71C-420E-AD9B-39EE5DEDAE7A}");
        public static Guid DSCAutoEnthalpyNormalized2 = new Guid(" {12329549-D925-4F84-9580-5302DD78EEA9}");
        public static Guid DSCAutoEnthalpyNormalizedUnsigned2 = new Guid(" {DE797E24-E084-46AA-A6CD-393DDF10E168}");
        public static Guid DSCAutoEnthalpyPeakTemperature2 = new Guid(" {4D2BBBF1-6B0B-4E01-B0F1-B312D84EE2E8}");
        public static Guid DSCAutoEnthalpyOnsetX2 = new Guid(" {947C4807-03C3-4FA4-8C58-D099258A950A}");

        /// <summary>
        /// Third and last block of the seven DSCAuto enthalpy fields, with the suffix 3.
        /// </summary>
        public static Guid DSCAutoEnthalpyPresent3 = new Guid(" {07CC0645-06E9-4779-BB25-E9849E3182E6}");
        public static Guid DSCAutoEnthalpy3 = new Guid(" {FA81E44F-0073-4D7A-BC3E-4F22E8CE37D2}");
        public static Guid DSCAutoEnthalpyUnsigned3 = new Guid(" {BAF0DB44-38C9-4F43-8D62-671995AB6923}");
        public static Guid DSCAutoEnthalpyNormalized3 = new Guid(" {686386A1-CE72-4904-85AF-7113A54D6239}");
        public static Guid DSCAutoEnthalpyNormalizedUnsigned3 = new Guid(" {AFA8F7EF-35D5-4402-8ABC-D03B8CBD0C51}");
        public static Guid DSCAutoEnthalpyPeakTemperature3 = new Guid(" {8E0C4681-AC55-42EF-8AAC-59F8BB048F4D}");
        public static Guid DSCAutoEnthalpyOnsetX3 = new Guid(" {906977B7-A07E-4395-9D4D-4FA737510926}");

        /// <summary>
        /// Three fields per index, Present, MidPoint and MidPointType, for indices 1 and 2: six
        /// fields in all.
        /// </summary>
        public static Guid DSCAutoTgPresent1 = new Guid(" {2B97DAD8-6FE6-4940-83DB-EAB9E13C4A09}");
        public static Guid DSCAutoTgMidPoint1 = new Guid(" {9E280C26-986E-48C7-81E5-D9F6F59CE88F}");
        public static Guid DSCAutoTgMidPointType1 = new Guid(" {B2C1C49A-F58F-4387-94BF-D606B4E13571}");

        public static Guid DSCAutoTgPresent2 = new Guid(" {80C53B8D-84F2-4325-B189-47952373D483}");
        public static Guid DSCAutoTgMidPoint2 = new Guid(" {52F0901A-4730-49E4-B73A-D3E88782C123}");
        public static Guid DSCAutoTgMidPointType2 = new Guid(" {BC1CFA1B-E716-4F30-B8DB-DABFA0B96A39}");

        /// <summary>
        /// A single summary field, separate from the numbered TGAAuto fields that follow.
        /// </summary>
        public static Guid TGAAutoSummary = new Guid(" {6395E49F-CF3C-4F3E-A36F-C3E2782116D9}");

        /// <summary>
        /// Four fields per index, Present, WeightLoss, WeightLossPercent and PeakDerivativeX, for
        /// indices 1 to 4: sixteen fields across this block and the next three.
        /// </summary>
        public static Guid TGAAutoWeightLossPresent1 = new Guid(" {6024637B-AE8F-40FC-A859-9AE633B93259}");
        public static Guid TGAAutoWeightLoss1 = new Guid(" {FB870EE3-1F1A-4E0D-9FB3-C4C8AB96AC9E}");
        public static Guid TGAAutoWeightLossPercent1 = new Guid(" {6D7CB612-76BA-44B9-B014-AB64D995985A}");
        public static Guid TGAAutoPeakDerivativeX1 = new Guid(" {0E0615A9-E3E8-45D2-9BCB-C2313D702BC7}");

        /// <summary>
        /// Second block of the four TGAAuto fields, with the suffix 2.
        /// </summary>
        public static Guid TGAAutoWeightLossPresent2 = new Guid(" {72057B66-5E37-4AFA-B22E-A72A38E1F471}");
        public static Guid TGAAutoWeightLoss2 = new Guid(" {5D06D4DD-1226-44B8-8952-1D4C443CCCC1}");
        public static Guid TGAAutoWeightLossPercent2 = new Guid(" {A1717A0B-0332-489E-A9B0-8F154FB1017D}");
        public static Guid TGAAutoPeakDerivativeX2 = new Guid(" {99209CB0-3B6F-42E8-B592-9605A5EAFEA9}");

        /// <summary>
        /// Third block of the four TGAAuto fields, with the suffix 3.
        /// </summary>
        public static Guid TGAAutoWeightLossPresent3 = new Guid(" {1C7513CD-5B1A-4F37-91B6-633B2E4B94D8}");
        public static Guid TGAAutoWeightLoss3 = new Guid(" {3A187B5A-5A16-4E76-962A-0E92E66C7C68}");
        public static Guid TGAAutoWeightLossPercent3 = new Guid(" {5E9DF201-A4C8-4D0F-BB9D-B1A91F994A9B}");
        public static Guid TGAAutoPeakDerivativeX3 = new Guid(" {693B4EC4-719E-4330-BE81-E11985A4D410}");

        /// <summary>
        /// Fourth and last numbered TGAAuto block, with the suffix 4.
        /// </summary>
        public static Guid TGAAutoWeightLossPresent4 = new Guid(" {E1A2C878-3EB1-483C-8A9E-4613553D10B3}");
        public static Guid TGAAutoWeightLoss4 = new Guid(" {6381B243-E588-4ADF-8ED1-B8CF3AA0CDFC}");
        public static Guid TGAAutoWeightLossPercent4 = new Guid(" {720BCC3C-2B6B-4DB3-BF98-706A9889E300}");
        public static Guid TGAAutoPeakDerivativeX4 = new Guid(" {4E92ADA0-4677-4CBB-B4BA-ED1740DCD729}");

        /// <summary>
        /// Two unnumbered residue fields close the TGAAuto set; no index applies to them.
        /// </summary>
        public static Guid TGAAutoResidueWeight = new Guid(" {3F291EB0-AB3D-4B02-8EFA-F5043BA53006}");
        public static Guid TGAAutoResidueWeightPercent = new Guid(" {BFF39131-95AC-4BDF-A8C3-289F4AB770EC}");

        /// <summary>
        /// Two fields with no header, written in upper-case hyphen-only form.
        /// </summary>
        public static Guid LangmuirConstant = new Guid(" A09B6C0E-E29C-46B4-9076-AF9E57347AC8");
        public static Guid MonolayerCapacity = new Guid(" 8CC886EB-D812-48B7-B2E8-01234C9A3243");

        // Used by Surface Area Analysis
        public static Guid SaAbsorbateMolecularWeight = new Guid(" 52aad6a4-eef8-4809-a42c-80225c6eb45a");
        public static Guid SaAbsorbateCrossSectionalArea = new Guid(" b763bb49-d945-4440-99d0-87cc89998652");
        public static Guid SaSurfaceArea = new Guid(" E08415A5-ADE1-45FE-8DF4-93C1145DDBAB");
        public static Guid SaLangmuirSorptionParam = new Guid(" 0777d4ad-bbf1-440a-924f-2e9875f3d8e9");
        public static Guid SaBETSorptionParam = new Guid(" 33ad7cdb-9d0c-4498-bc24-7a82a1f1d457");
        public static Guid SaLangmuirSorptionParamMarker = new Guid(" 9a4926a9-c6a0-45a6-8d08-031a03cda26e");
        public static Guid SaBETSorptionParamMarker = new Guid(" 040562aa-4255-449f-86d5-93a1d9e5680f");
        public static Guid TmaRHCHEMarker = new Guid(" edbf7bc7-1ed2-4114-902a-89fe37efbea3");
        public static Guid HenryConstant = new Guid(" 8821E046-35BA-4D55-9888-FD08C3D1EE59");
        public static Guid GABParamC = new Guid(" ba4b9fe1-faef-4d57-bcf6-5530fe646390");
        public static Guid GABParamK = new Guid(" fc1d4ffe-be06-4aea-ae79-7bb0c80a29c2");

        // Used by Surface Area - Kinetics Analysis
        public static Guid SaKineticsInitialWeightPercent = new Guid(" 5ad8e0e0-c124-4b77-ab24-b694ab417503");
        public static Guid SaKineticsWeightChange = new Guid(" 2f891ddf-09d9-4a53-8d9d-8b51575cf1f3");
        public static Guid SaKineticsRateConstant = new Guid(" 97557bb6-e589-4ba4-ad5f-a16906b7dd8f");

        // Used by Surface Area - Chemisorption Analysis
        public static Guid BETConstant = new Guid(" c255b720-c7fc-43d0-b9e7-bf159069cb23");
        public static Guid SaNetHeatOfAdsorption = new Guid(" caa112bf-5663-4044-b1cf-04e76dabd46f");

        // Used by Surface Area - Isotherm Temperature
        public static Guid DLPCoeff1 = new Guid(" 515a5a64-3112-488a-a400-e52fffb51ec6");
        public static Guid DLPCoeff2 = new Guid(" 2bdf85ac-6c12-412f-afd3-eb66bf3a71c6");
        public static Guid DLPCoeff3 = new Guid(" 69b12b8e-073e-4937-8496-d22426722394");
        public static Guid DLPCoeff4 = new Guid(" 50633ced-c9b0-4e22-9e00-9902757c5749");
        public static Guid SaIsoThermTemperature = new Guid(" 21052f5a-5ee6-43d3-9add-9d71adf3388b");

        /// <summary>
        /// Two braced fields with no header, an X and a Y counterpart.
        /// </summary>
        public static Guid AnalyzedYVariableName = new Guid(" {906E441F-3D32-4175-B9A3-382007DB0B3B}");
        public static Guid AnalyzedXVariableName = new Guid(" {D08949B5-21E3-4A0A-B791-C686AE8C1D39}");

        // Results for the Modulus At Conversion Time analysis
        public static Guid ConversionPercentage = new Guid(" {B1266858-4605-4EB1-A8CB-D803A28047B8}");
        public static Guid TimeAtConversionPercentage = new Guid(" {1A8303EF-F7E4-4108-B190-0CD4E95F7C17}");
        public static Guid ModulusAtConversionPercentage = new Guid(" {B7B7E729-1025-49D6-B0B4-4B4EEE6DE584}");
        public static Guid MinConversionModulus = new Guid(" {023157BD-4A8E-4054-B5AB-C7EFAE16952E}");
        public static Guid MaxConversionModulus = new Guid(" {81AF49D8-4844-4D23-9A96-8D8DE1CB202B}");

        // For Curve Comparison
        public static Guid CurveYInput = new Guid(" C1EA9CC2-32D1-4824-A32B-38AA88C65C6E");

        // For curve fitting statistics
        public static Guid RMSE = new Guid(" c0012737-3a72-45b4-b388-e4bf7ed868dd");

        // TMA In-Room Results
        public static Guid TMAReset_DimensionChange = new Guid(" {B1795A7D-8603-4A52-B5E1-B3F2D06853C2}");
        public static Guid TMAReset_NormalizedDimensionChange = new Guid(" {A507310B-A243-48ED-B6C8-C4C895CD3735}");
        public static Guid TMAReset_DesiredNormalizedDimensionChange = new Guid(" {22F10AAD-6B8F-4246-A223-B282C5143F94}");
        public static Guid TMAReset_InitialLength = new Guid(" {318CB93F-A6DF-4B75-959F-02EDCBE62FF8}");

        /// <summary>
        /// Powder Analysis - Shear Cell Test
        /// </summary>
        public static Guid PowderAnalysisShearPeakStress = new Guid(" {1F32FD93-F434-4F7E-A49C-6F5FCA88762A}");
        public static Guid PowderAnalysisNormalStressAtShearPeakStress = new Guid(" {3A322731-F7A8-491F-A534-8C7B986633C0}");
        public static Guid PowderAnalysisPreshearSteadyStateStress = new Guid(" {2164B72D-5867-4B1D-A753-03CAAC3D1844}");
        public static Guid PowderAnalysisNormalStressAtPreshearSteadyStateStress = new Guid(" {03097008-3046-4D01-90F4-BB6E575F47F9}");
        public static Guid YieldLocusCohesion = new Guid(" {BA6C8348-EDE9-4132-87E9-F84D2C89C268}");
        public static Guid YieldLocusUnconfinedYieldStrength = new Guid(" {33346957-4DE3-4FB4-8F77-53AD04468F56}");
        public static Guid YieldLocusMajorPrincipalStress = new Guid(" {AD7253B0-55FD-402E-A817-6F2DD8B12746}");
        public static Guid YieldLocusFlowFunction = new Guid(" {50D4FCC1-A56F-41E7-A5F8-3233409F52D9}");
        public static Guid YieldLocusAngleOfInternalFriction = new Guid(" {A230BBB7-781E-49D4-84BD-D98DF1226219}");
        public static Guid YieldLocusAngleOfInternalFrictionSteadyState = new Guid(" {817B7434-C19F-46C2-8A36-377228E8A4DB}");
        public static Guid YieldLocusEffectiveAngleOfInternalFriction = new Guid(" {FB25D58C-801E-4EC9-B65D-B5E8FB42762F}");
        public static Guid YieldLocusTangentPointX = new Guid(" {99FFEAFF-228D-4E13-960B-53BA0CB87872}");
        public static Guid YieldLocusTangentPointY = new Guid(" {7D40C0B9-E02C-4448-824B-CC8EBB3E74F7}");
        public static Guid YieldLocusMax = new Guid(" {208C9404-712D-4869-A262-0D8FD6ABF1B6}");
        public static Guid YieldLocusSlope = new Guid(" {DB9D2297-4689-4051-9393-4F345CD155A0}");
        public static Guid YieldLocusIntercept = new Guid(" {AAE5393B-CBAE-46B7-9DAC-7A1E99E016BC}");
        public static Guid YieldLocusShearDataProrating = new Guid(" {E8AD64A3-6CBD-4937-BD91-8FF51847924B}");
        public static Guid YieldLocusPreshearStress = new Guid(" {48D39E0A-CF4E-4616-A16D-E166C5842B5D}");
        public static Guid YieldLocusPreshearNormalStress = new Guid(" {3060BDCC-F5D2-4C6C-A8AA-C4099989BF46}");

        /// <summary>
        /// Find Peaks - For TMA Auto-Classifier
        /// </summary>
        public static Guid FindPeaks_Peak1Found = new Guid(" {1404BAF9-B570-4540-8BEA-1461412C49C0}");
        public static Guid FindPeaks_Peak1Y = new Guid(" {DBF788FA-C9B8-4CF6-834E-AEB54EC9B14A}");
        public static Guid FindPeaks_Peak1X = new Guid(" {4514C4FF-E4B7-4F80-98B5-D29FEEBDB15A}");
        public static Guid FindPeaks_Peak2Found = new Guid(" {2F3598CD-061B-4BDB-88A9-26368BA63DA3}");
        public static Guid FindPeaks_Peak2Y = new Guid(" {55F738E1-881E-4617-BD58-67F50C7767DD}");
        public static Guid FindPeaks_Peak2X = new Guid(" {B9A2C291-B71E-4157-94E7-99564BCF0806}");
        public static Guid FindPeaks_Peak3Found = new Guid(" {8FD27B56-E173-4B23-87A3-B99EAFBBA2B0}");
        public static Guid FindPeaks_Peak3Y = new Guid(" {9E5EC9B2-DF3A-4C0D-9F05-1D01CC607DFE}");
        public static Guid FindPeaks_Peak3X = new Guid(" {790A1B1D-60F1-4260-B93D-F6E562620653}");
        public static Guid FindPeaks_Peak4Found = new Guid(" {EB763C19-7609-4CAE-9B43-2F7350FC9381}");
        public static Guid FindPeaks_Peak4Y = new Guid(" {B6447B04-3C2A-45B7-8E9A-871D741C1731}");
        public static Guid FindPeaks_Peak4X = new Guid(" {101ABA55-6093-4CAC-AB0E-34904DDF6296}");
        public static Guid FindPeaks_Peak5Found = new Guid(" {BEB8A146-0216-4601-A9BF-7113F6BCD868}");
        public static Guid FindPeaks_Peak5Y = new Guid(" {D8DBEA6E-018B-48CC-8ED1-B65541E140CA}");
        public static Guid FindPeaks_Peak5X = new Guid(" {D0CE98C9-98CB-458A-9635-B124451A38E8}");

        // Powder Flowability - Energy and Stability/Rate Index
        public static Guid PowderAnalysisTotalFlowEnergy = new Guid(" {9D0795D2-9CE0-47C5-9EB8-B498508A2A3B}");
        public static Guid PowderAnalysisTotalTorqueEnergy = new Guid(" {2200C780-0589-4E0D-9F64-F395E5446FFA}");
        public static Guid PowderAnalysisTotalForceEnergy = new Guid(" {E28F395D-409A-468D-8BEA-FC0CA3BAFCA0}");
        public static Guid PowderAnalysisFlowEnergy = new Guid(" {8A362584-11A6-4643-B247-45B1BB31805F}");
        public static Guid PowderAnalysisTorqueEnergy = new Guid(" {53FF9206-17FF-4EB7-9C98-35B97D4F9C7E}");
        public static Guid PowderAnalysisForceEnergy = new Guid(" {35B60E4F-5F8B-469C-98E9-CC8E6FF52523}");
        public static Guid PowderAnalysisFlowEnergyMarker = new Guid(" {549C82DF-9FFB-49A8-9F9D-B4E460397FF6}");

        /// <summary>
        /// Four more fields under the energy header, StepIndex among them. StepIndex has no powder
        /// prefix but is declared the same way.
        /// </summary>
        public static Guid PowderAnalysisFlowabilityStepType = new Guid(" {0695DFBC-747E-4CD4-8B69-5475B77A0266}");
        public static Guid StepIndex = new Guid(" {4189E0C8-22A4-43FD-B2BC-9011566E29B6}");
        public static Guid PowderFlowabilityStabilityIndex = new Guid(" {D827172C-1129-4308-B08A-3AE172F97C7E}");
        public static Guid PowderFlowabilityRateIndex = new Guid(" {1D12F699-4722-44D7-A6E2-F4F1FB2E74B7}");

        // Powder Analysis - Wall Friction
        public static Guid PowderAnalysisWallFrictionAngle = new Guid(" {9c5778bd-fd59-445a-84ed-b581ba719b9f}");
        public static Guid PowderAnalysisWallFrictionSlope = new Guid(" {BBD6C7AF-BDED-4336-A7D4-12E16277A0E6}");
        public static Guid PowderAnalysisWallFrictionIntercept = new Guid(" {DFCBFD77-DFD3-4608-A00E-BAFD0DCE5C13}");

        // Powder Analysis - Compressibility
        public static Guid PowderCompressibility = new Guid(" {09858A44-DCB0-4885-818C-E5CEB406BDA1}");
        public static Guid PowderCompressibilityAtX = new Guid(" 5A785A99-56A3-4FBD-A750-025417F447DD");

        //Temperature used for Powder Testing
        public static Guid PowderAnalysisTemperature = new Guid(" {D1E6773F-F81D-4D1F-9E58-FE6D41AD07A4}");


        // Used by RheologyTg Analysis
        //Group 1 
        public static Guid RheologyTg_Summary = new Guid(" {3A4A3310-5A04-4166-A659-982BA7AF2A3D}");
        public static Guid RheologyTg_TransitionFound1 = new Guid(" {99EDB576-87F2-4649-B27D-911F0052CFE8}");
        public static Guid RheologyTg_StorageModulusOnsetX1 = new Guid(" {1F5B4B0D-B0EA-405C-AEDE-DB9F983E9481}");
        public static Guid RheologyTg_LossModulusPeakX1 = new Guid(" {12DA6AE2-55BC-4A6F-B0FF-097C291BCC8A}");
        public static Guid RheologyTg_LossModulusPeakY1 = new Guid(" {B1686283-D0D2-4F35-88A6-C6E0EF36706D}");
        public static Guid RheologyTg_TanDeltaPeakX1 = new Guid(" {94AF52CB-6B17-4CB2-A18E-A80D212004B4}");
        public static Guid RheologyTg_TanDeltaPeakY1 = new Guid(" {8663A891-C8EB-4AC5-AFF2-54A3D9A984AF}");
        //Group 2
        public static Guid RheologyTg_TransitionFound2 = new Guid(" {105A5384-2595-4250-8FD6-336F5285E417}");
        public static Guid RheologyTg_StorageModulusOnsetX2 = new Guid(" {E47A0977-8D26-4D72-AC67-ADEF520A6173}");
        public static Guid RheologyTg_LossModulusPeakX2 = new Guid(" {4DD68213-A5AE-42A3-B014-74C522F84FB4}");
        public static Guid RheologyTg_LossModulusPeakY2 = new Guid(" {AB9F9559-1A55-463B-A51D-250FF7FB6C0D}");
        public static Guid RheologyTg_TanDeltaPeakX2 = new Guid(" {904071A5-B66C-404E-90C2-3D2EA025D6E1}");
        public static Guid RheologyTg_TanDeltaPeakY2 = new Guid(" {FA92C001-4936-435A-A432-ADAA37FC3408}");
        //Group 3
        public static Guid RheologyTg_TransitionFound3 = new Guid(" {25CFA684-6F1F-412B-AE75-BF3D1A2DCDE7}");
        public static Guid RheologyTg_StorageModulusOnsetX3 = new Guid(" {8667AB57-8841-471D-9F38-2E40739149DA}");
        public static Guid RheologyTg_LossModulusPeakX3 = new Guid(" {403A076C-905E-4D2F-B510-46A376DBE04E}");
        public static Guid RheologyTg_LossModulusPeakY3 = new Guid(" {09CD6939-2CF5-486E-BAAC-EB0B55369A41}");
        public static Guid RheologyTg_TanDeltaPeakX3 = new Guid(" {4A7502C4-F32E-40AE-821F-F449B09234F7}");
        public static Guid RheologyTg_TanDeltaPeakY3 = new Guid(" {6D38A897-3874-4760-8EBB-E5B940D147CE}");

        // Peak Dividing MapBy Support
        public static Guid PeakDivisionEnthalpyMapped2 = new Guid(" {6025D74A-35B3-43A6-A3DD-AF240BC94F82}");
        public static Guid PeakDivisionEnthalpyMapped3 = new Guid(" {A4AD9365-0882-4CB9-80AA-569D28247F45}");
        public static Guid PeakDivisionEnthalpyMapped4 = new Guid(" {A285633D-0B3E-4950-B95E-D760AEB3AEF2}");
        public static Guid PeakDivisionEnthalpyMapped5 = new Guid(" {3CE7863C-8AA4-45D9-B244-8039B0FFEE87}");
        public static Guid PeakDivisionEnthalpyMapped6 = new Guid(" {4B8F06B8-F5A7-4F69-9FC5-D78574CDE73E}");
        public static Guid PeakDivisionEnthalpyMapped7 = new Guid(" {406F79F4-6D04-4868-BC9F-D5E101C8CD57}");
        public static Guid PeakDivisionEnthalpyMapped8 = new Guid(" {0F1392B4-46CF-4713-BF2B-005CE42246F9}");
        public static Guid PeakDivisionEnthalpyMapped9 = new Guid(" {3FFCFE3B-9AAF-4163-85A5-A997DD79222F}");
        public static Guid PeakDivisionEnthalpyMapped10 = new Guid(" {F48B774E-6AC5-4BF0-AF2A-1449859B2638}");
        public static Guid PeakDivisionEnthalpyNormalizedMapped2 = new Guid(" {AAEDD9C4-7FE7-49C7-A0CC-838E9FC7BB94}");
        public static Guid PeakDivisionEnthalpyNormalizedMapped3 = new Guid(" {91BA5C63-8383-491F-9776-E79ADC4C4917}");
        public static Guid PeakDivisionEnthalpyNormalizedMapped4 = new Guid(" {9A1ED068-FF9E-4E5D-917C-A5BFDFBE7E26}");
        public static Guid PeakDivisionEnthalpyNormalizedMapped5 = new Guid(" {DFB45002-C290-4A26-A558-426510316861}");
        public static Guid PeakDivisionEnthalpyNormalizedMapped6 = new Guid(" {31927AB2-3DA8-42C9-98DD-8C3D1E1C45D2}");
        public static Guid PeakDivisionEnthalpyNormalizedMapped7 = new Guid(" {D6BD878B-BE8C-40F0-8B60-6D9FA45B9662}");
        public static Guid PeakDivisionEnthalpyNormalizedMapped8 = new Guid(" {D63EE976-0819-499F-9DBA-4C2A473BCFB4}");
        public static Guid PeakDivisionEnthalpyNormalizedMapped9 = new Guid(" {2240F39D-FC40-4471-AE6D-CAA97C41C2C3}");
        public static Guid PeakDivisionEnthalpyNormalizedMapped10 = new Guid(" {E6B3F82D-96DF-4BBF-A369-799008810200}");
        public static Guid PeakDivisionEnthalpyUnsignedMapped2 = new Guid(" {8132AFF3-6A08-4744-AB69-CD135B136251}");
        public static Guid PeakDivisionEnthalpyUnsignedMapped3 = new Guid(" {7DA662A9-CFE3-4B62-9F31-E55EB30CE561}");
        public static Guid PeakDivisionEnthalpyUnsignedMapped4 = new Guid(" {9A9864CE-7AFD-49CA-BDBE-FF7C7776B5C4}");
        public static Guid PeakDivisionEnthalpyUnsignedMapped5 = new Guid(" {74739B43-70FB-4382-A0FC-90E3F81EAE76}");
        public static Guid PeakDivisionEnthalpyUnsignedMapped6 = new Guid(" {9B21EC80-00B0-4ABF-BF80-C4FFCA55EE48}");
        public static Guid PeakDivisionEnthalpyUnsignedMapped7 = new Guid(" {795FF5D5-29ED-4F13-82A9-E8D33CBBBE00}");
        public static Guid PeakDivisionEnthalpyUnsignedMapped8 = new Guid(" {24927C5A-AC9F-4720-A07E-88F788367931}");
        public static Guid PeakDivisionEnthalpyUnsignedMapped9 = new Guid(" {EC243F4E-C2BD-427B-A4E5-85ACF0FE2590}");
        public static Guid PeakDivisionEnthalpyUnsignedMapped10 = new Guid(" {2307A1FA-704A-49A4-825C-E9325C8B6514}");
        public static Guid PeakDivisionEnthalpyNormalizedUnsignedMapped2 = new Guid(" {B0C61C88-346C-4E08-84AA-3AD3D91C181B}");
        public static Guid PeakDivisionEnthalpyNormalizedUnsignedMapped3 = new Guid(" {2365962E-91B9-4BBB-A56D-2B06CFED30A4}");
        public static Guid PeakDivisionEnthalpyNormalizedUnsignedMapped4 = new Guid(" {7E1DED0D-2D42-44DE-B87E-E2933034B4DE}");
        public static Guid PeakDivisionEnthalpyNormalizedUnsignedMapped5 = new Guid(" {97970111-C62F-47D4-BD8C-0188C449F1B7}");
        public static Guid PeakDivisionEnthalpyNormalizedUnsignedMapped6 = new Guid(" {F08DD4C0-F2B0-4D7F-BA30-D3A7EAC2CC59}");
        public static Guid PeakDivisionEnthalpyNormalizedUnsignedMapped7 = new Guid(" {1A88F1E9-BE2D-4BD3-B4C2-FFD1D86AFA2C}");
        public static Guid PeakDivisionEnthalpyNormalizedUnsignedMapped8 = new Guid(" {5A2AD9A4-6CBF-47A5-9E9F-9BF76F9E74B8}");
        public static Guid PeakDivisionEnthalpyNormalizedUnsignedMapped9 = new Guid(" {5CAAC4D6-E0A5-4DE0-9459-1427CA956AB6}");
        public static Guid PeakDivisionEnthalpyNormalizedUnsignedMapped10 = new Guid(" {73E5B07C-7A1B-4072-8F8B-A2AE188B1134}");
        public static Guid PeakDivisionAreaPercentageMapped2 = new Guid(" {0FACA7C0-B4BA-44F4-99B4-4F86DED12AA4}");
        public static Guid PeakDivisionAreaPercentageMapped3 = new Guid(" {31444792-76D7-422E-94B5-90218827A081}");
        public static Guid PeakDivisionAreaPercentageMapped4 = new Guid(" {A1BDDBCB-DDD3-4AC5-B884-1D695FF01B52}");
        public static Guid PeakDivisionAreaPercentageMapped5 = new Guid(" {E369837B-7709-466D-9DB9-987188B7AF47}");
        public static Guid PeakDivisionAreaPercentageMapped6 = new Guid(" {A14A7745-6460-4630-A8FE-EB1C922B32F7}");
        public static Guid PeakDivisionAreaPercentageMapped7 = new Guid(" {1A7E86F5-AF90-4888-8C67-3624A27C8C2A}");
        public static Guid PeakDivisionAreaPercentageMapped8 = new Guid(" {4C28332E-B646-4BD1-BF0B-549142AFAAE6}");
        public static Guid PeakDivisionAreaPercentageMapped9 = new Guid(" {3C3E74A6-6E42-4BA7-81C2-01A4D49CE891}");
        public static Guid PeakDivisionAreaPercentageMapped10 = new Guid(" {7C5F4AFC-BD95-4D97-ACAB-0F845C9798B8}");

        // New variables added for modulus rate analysis
        public static Guid ChangeNormalizedPercent = new Guid(" {6608E28E-FED4-4157-9D80-9C978B93E1EF}");
        public static Guid ChangeNormalizedPercentUnsigned = new Guid(" {92D246B1-51A4-4DC1-933A-DE8A811B680F}");

        // Uniaxial tensile pull test analysis variables.
        public static Guid YieldStrengthIntercept = new Guid(" {6591E27F-B0BD-4EF8-A9CE-E89947352145}");
        public static Guid YieldStrengthSlope = new Guid(" {B5595BE2-567F-4A46-A05A-84616DB472B4}");
        public static Guid MonotonicModulus = new Guid(" {44833310-4A4F-42C6-A91A-298BB6163140}");
        public static Guid MonotonicModulusXIntercept = new Guid(" {548A757E-0C42-43B1-A55B-A9093F1368A4}");
        public static Guid OffsetYieldStrength = new Guid(" {6D3D8A13-3805-48E8-A64D-FCA81CE1E7BE}");
        public static Guid OffsetYieldStrain = new Guid(" {4364E614-0D7E-41E6-BA9A-F4490F349264}");
        public static Guid OffsetStrainInput = new Guid(" {9194A568-0821-4A19-88F7-9787C7408B8F}");
        public static Guid YieldStrength = new Guid(" {075FCF28-1F24-4176-9B84-EFA31B3D7647}");
        public static Guid YieldElongation = new Guid(" {223771D9-6271-4A92-9E1F-F7AD58A8FE52}");
        public static Guid UltimateStrength = new Guid(" {DEBB9D66-95AD-4897-AB9B-5045D00990CE}");
        public static Guid UltimateElongation = new Guid(" {1C02033A-476F-4DB6-999A-E5D482D0FAAD}");
        public static Guid PullTestAutoSummary = new Guid(" {A019F2C4-318D-4989-B0BF-326B6BE2A8D8}");
        public static Guid BreakStrength = new Guid(" {CA8E4815-A6E6-43BF-B1A8-221591F6E907}");
        public static Guid BreakElongation = new Guid(" {DB1DE401-53BB-4BAB-8F1A-997C9ABD1D8C}");
        public static Guid PullTestToeStrainCorrection = new Guid(" {ECE51026-2A43-44F3-87BB-5AA812C58DDC}");
        public static Guid YoungsModulus = new Guid(" {8C2DAD3C-BBE4-4E65-AE9D-77B2EF1099EE}");
        public static Guid ChordModulus = new Guid(" {532DBB7C-3EEC-4D40-95FF-B0C7824B25D8}");
        public static Guid SecantModulus = new Guid(" {51CF9D00-B3B3-46E7-8709-4E8AFA090CE0}");
        public static Guid TangentModulus = new Guid(" {FDC1C6A8-0ED3-4659-810A-1FF8E7C9C541}");
        public static Guid ModulusStress = new Guid(" {6920EC1C-98F5-490C-B097-A0DD1077B7EB}");
        public static Guid ModulusStrain = new Guid(" {DC8B00CC-6C4D-4978-8D56-81D5BE0734B3}");
        public static Guid MonotonicModulusType = new Guid(" {68A8092C-629A-4228-9F03-5C165624173D}");
        public static Guid MonotonicExtensionUnderLoadYieldStress = new Guid(" {E2315663-0984-417D-BA9A-354A644A499E}");
        public static Guid MonotonicExtensionUnderLoadYieldStrain = new Guid(" {A9F26E33-ED33-4C60-A295-E8BE92B9ED8B}");
        public static Guid MonotonicFirstMaximumYieldStress = new Guid(" {302858B8-A20D-4698-9A5A-A0B923F783D4}");
        public static Guid MonotonicFirstMaximumYieldStrain = new Guid(" {EA5B241C-2692-4635-BD1E-FCCD66EC0725}");
        public static Guid MonotonicYPEUpperYieldStress = new Guid(" {5FE3701E-2C09-492F-B33D-8A2D28C7CACA}");
        public static Guid MonotonicYPEUpperYieldStrain = new Guid(" {09C0DA11-5624-47F6-BC32-4EE321BE807E}");
        public static Guid MonotonicYPELowerYieldStress = new Guid(" {12E46FB0-6F73-473C-B74E-F1B7D3185391}");
        public static Guid MonotonicYPELowerYieldStrain = new Guid(" {DB4C7B6D-B1AE-47B9-8F18-23A4FE255663}");
        public static Guid MonotonicYPEZeroSlopeStress = new Guid(" {F747FA54-C8F6-47E2-8CAE-D333A77D262D}");
        public static Guid MonotonicYPEZeroSlopeStrain = new Guid(" {47F16B9B-EE0C-414E-84BD-D3FC90E45977}");
        public static Guid MonotonicYPEStrainHardeningStress = new Guid(" {BAA2C96A-E145-47CF-BAAA-B1C329C5AE8F}");
        public static Guid MonotonicYPEStrainHardeningStrain = new Guid(" {C92C9010-89A5-471D-8C35-69B298B02EB5}");
        public static Guid MonotonicYPEYieldPointElongation = new Guid(" {71B1DD47-626D-4A3E-B64F-CB96C9860465}");
        /// <summary>
        /// These sixteen fields share the MonotonicASTME3076 prefix and come in three Passed
        /// subsets, one for the data metric and two for the fit metrics, each followed by its own
        /// value fields.
        /// </summary>
        public static Guid MonotonicASTME3076Result = new Guid(" {B7E53CC9-9651-468B-BC39-AE7D9A8B432B}");
        public static Guid MonotonicASTME3076FirstDataMetricPassed = new Guid(" {3F1EFA86-758E-4D98-952C-50845BB958EB}");
        public static Guid MonotonicASTME3076FirstDataMetricMaximumNormalizedNoise = new Guid(" {2BB0CF92-57EC-4513-BDC3-8B2B3852B097}");
        public static Guid MonotonicASTME3076FirstDataMetricNormalizedNoiseX = new Guid(" {46D99033-3FAA-450F-8783-8770009EBA57}");
        public static Guid MonotonicASTME3076FirstDataMetricRelativeNoiseX = new Guid(" {74A35A1B-2D8E-49E1-A9EF-DE0DB1ACA17F}");
        public static Guid MonotonicASTME3076FirstDataMetricNormalizedNoiseY = new Guid(" {B6E801D0-F083-48ED-A3EF-D233B3F92811}");
        public static Guid MonotonicASTME3076FirstDataMetricRelativeNoiseY = new Guid(" {ECF39FC3-3924-47BC-95EA-EFC9251DDB8C}");
        public static Guid MonotonicASTME3076FirstFitMetricPassed = new Guid(" {0BE6EE6F-A836-4B77-8D0A-E246F8B063D2}");
        public static Guid MonotonicASTME3076FirstFitMetricMaximumQuartileResidualSlopeCoefficient = new Guid(" {05BED397-1C1F-4ED7-9D68-B3E1FED4B5E2}");
        public static Guid MonotonicASTME3076FirstFitMetricFirstQuartileResidualSlope = new Guid(" {CAE1D9CC-1B28-4D97-8B72-54CE17A67555}");
        public static Guid MonotonicASTME3076FirstFitMetricRelativeFirstQuartileResidualSlope = new Guid(" {0955A81C-A9ED-4FCD-8375-39054717C6C6}");
        public static Guid MonotonicASTME3076FirstFitMetricFourthQuartileResidualSlope = new Guid(" {776758B0-0609-48AD-88A6-D67B1128DABA}");
        public static Guid MonotonicASTME3076FirstFitMetricRelativeFourthQuartileResidualSlope = new Guid(" {51BE9404-AB14-4DE9-92FA-09DB375DD6B2}");
        public static Guid MonotonicASTME3076SecondFitMetricPassed = new Guid(" {34855E18-11E9-4065-9866-8C3D5B8E6085}");
        public static Guid MonotonicASTME3076SecondFitMetricMinimumYRangePercentage = new Guid(" {78B47BF0-2F4C-4F3A-BF6D-8E68925C1E06}");
        public static Guid MonotonicASTME3076SecondFitMetricYRangePercentage = new Guid(" {8321EAA9-EF65-4D86-8FA4-78AE858F1E64}");

        // DMA tr threshold methods
        public static Guid TRxxDeviationThresholdPercentage1 = new Guid(" {25AE70F7-1A08-4DEE-B670-E589B30F0E48}");
        public static Guid TRxxDeviationThresholdPercentage2 = new Guid(" {6D71CDD8-C012-4909-9278-B2E4CE5D8B6C}");
        public static Guid TRxxDeviationThresholdPercentage3 = new Guid(" {E366C881-9CBD-48D4-95AC-5A6F3843FE13}");
        public static Guid TRxxDeviationX1 = new Guid(" {84862068-976F-4BFB-9DC0-23ED511B756C}");
        public static Guid TRxxDeviationX2 = new Guid(" {30D6DC3D-F517-4530-BE2A-9D13C858B73B}");
        public static Guid TRxxDeviationX3 = new Guid(" {B2748482-4589-4EB8-90EC-2ED33AF1D65B}");
        public static Guid TRxxDeviation1Active = new Guid(" {C0F275C0-0753-4A8D-ADC4-881850FA6BA3}");
        public static Guid TRxxDeviation2Active = new Guid(" {CE19EBA8-F402-4410-9D52-19AA09BBC7BA}");
        public static Guid TRxxDeviation3Active = new Guid(" {C9A4EFAF-4EFC-40AE-B7C6-FE5572FAF0AA}");

        /// <summary>
        /// Six fields with no header, Max, Min and Change, each with a Time and a Temperature form.
        /// They are declared well away from SignalMaxX, SignalMinX and SignalChangeX, which carries
        /// no meaning in code.
        /// </summary>
        public static Guid SignalMaxTime = new Guid(" {A90BC01A-720B-4644-B64C-412DA0A016F7}");
        public static Guid SignalMaxTemperature = new Guid(" {CF06B4FE-F321-4CB3-9C67-511179B87597}");
        public static Guid SignalMinTime = new Guid(" {D1B3959C-96CC-44DA-AA1F-66783AF7E66E}");
        public static Guid SignalMinTemperature = new Guid(" {8F8A0831-A8E2-4C24-9812-F1B4C3941776}");
        public static Guid SignalChangeTime = new Guid(" {17C6EB43-E8D9-41E9-B726-50FB67A21B6E}");
        public static Guid SignalChangeTemperature = new Guid(" {E4AC9B54-2CE6-4B8D-9768-25FCE3D00AE0}");

        /// <summary>
        /// Four fields with no header, Time and Temperature forms for Endset and for End.
        /// </summary>
        public static Guid EndsetTime = new Guid(" {BD4C452D-9365-4DF0-BE54-F2DB282B5C23}");
        public static Guid EndsetTemperature = new Guid(" {CB66D1B1-A6F4-44D7-818F-FE8AA4CE0306}");
        public static Guid EndTime = new Guid(" {17CDA01B-1A05-4D9A-9307-AEB3847271A3}");
        public static Guid EndTemperature = new Guid(" {94506650-D5D8-497E-A40E-4A33C814695C}");

        /// <summary>
        /// Thirty fields follow, three per curve for curves 1 to 10: plain, Normalized and Marker.
        /// Only GaussianCurve1 and GaussianCurve1Normalized are hyphen-only, and the rest are
        /// braced, with no effect on the values. Curve n's fields are GaussianCurven,
        /// GaussianCurvenNormalized and GaussianCurvenMarker; for example, curve 7 uses
        /// GaussianCurve7Marker.
        /// </summary>
        public static Guid GaussianCurve1 = new Guid(" AA924FBF-5B54-41AD-B8F4-D2A61408EE4C");
        public static Guid GaussianCurve1Normalized = new Guid(" B0C580ED-ED95-420E-9AB3-334DA2ACF976");
        public static Guid GaussianCurve1Marker = new Guid(" {20262F2D-BAB2-44DA-ACCD-9A6683D5C796}");
        public static Guid GaussianCurve2 = new Guid(" {90E8BEFD-0807-4592-8D39-9CDA29EF759D}");
        public static Guid GaussianCurve2Normalized = new Guid(" {AAABBC77-B6E8-4717-AA50-1BB0B695401E}");
        public static Guid GaussianCurve2Marker = new Guid(" {31272BA8-49B3-4995-A38E-475B73F30432}");
        public static Guid GaussianCurve3 = new Guid(" {B3E84070-63B0-4F19-A397-6755F2B4792E}");
        public static Guid GaussianCurve3Normalized = new Guid(" {0A55302D-278E-426E-82F9-6D40F39B87B4}");
        public static Guid GaussianCurve3Marker = new Guid(" {B4F9E395-2771-47F1-B0A8-E4990373BA06}");
        public static Guid GaussianCurve4 = new Guid(" {D41ED729-3D7B-405B-9FA3-D552D292A026}");
        public static Guid GaussianCurve4Normalized = new Guid(" {19BF8F20-DAAE-433B-9E3C-00F25D3603CC}");
        public static Guid GaussianCurve4Marker = new Guid(" {07FE3C49-F9F2-4968-8DFC-5A4BB78E099F}");
        public static Guid GaussianCurve5 = new Guid(" {7E1A50FC-6853-426D-A231-6B22098148DA}");
        public static Guid GaussianCurve5Normalized = new Guid(" {28957D69-ADAC-4060-BE45-7683EF592C59}");
        public static Guid GaussianCurve5Marker = new Guid(" {7007E1DD-E7E9-4A25-815A-A87CA7FE9ECE}");
        public static Guid GaussianCurve6 = new Guid(" {C5391AA8-238C-487A-BC20-E3CD55B04079}");
        public static Guid GaussianCurve6Normalized = new Guid(" {FC268A45-A550-4A1C-8134-D040C661352C}");
        public static Guid GaussianCurve6Marker = new Guid(" {8D9EAED9-B43C-45C0-90CC-6E5D7AB17B86}");
        public static Guid GaussianCurve7 = new Guid(" {FC3A57D3-7A2A-48EE-977E-6195BEBE536D}");
        public static Guid GaussianCurve7Normalized = new Guid(" {4087EE66-8B52-4CC4-B1BA-E1FA7FAE5E9C}");
        public static Guid GaussianCurve7Marker = new Guid(" {5FE51E02-2202-4617-982A-B026AFFF9F03}");
        public static Guid GaussianCurve8 = new Guid(" {294F75BD-DAFC-4898-99E9-C98B243E4F95}");
        public static Guid GaussianCurve8Normalized = new Guid(" {BBF891F0-858E-4276-99E4-13437549E49B}");
        public static Guid GaussianCurve8Marker = new Guid(" {82D1FB78-8443-4A5A-AE87-E7F80A46CFC7}");
        public static Guid GaussianCurve9 = new Guid(" {08A6CC3C-53CA-4F01-881C-6DE209B47943}");
        public static Guid GaussianCurve9Normalized = new Guid(" {E2234269-53F4-449E-94A7-6441A6B39B9A}");
        public static Guid GaussianCurve9Marker = new Guid(" {1AB468DC-984C-4A83-A311-12D5EF8FAFFF}");
        public static Guid GaussianCurve10 = new Guid(" {7C6748DA-D1C9-445F-B728-D39C2D0C154B}");
        public static Guid GaussianCurve10Normalized = new Guid(" {6CEF6D5D-B0D7-4317-A6FC-5BA00227D251}");
        public static Guid GaussianCurve10Marker = new Guid(" {BDB5677C-584E-414D-90D7-D32D3D0E9D79}");
    }
}
