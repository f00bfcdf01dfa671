/*
 * Provides a fixed table of process-wide Guid values, one per named scalar analysis parameter,
 * each parsed from a string literal when the class's static fields are first initialized. No
 * method in the class reads or writes these fields, so each value's identity rests entirely on the
 * text of its literal. Each literal goes through the Guid string constructor, which trims the
 * leading space every literal carries and accepts both hyphenated and brace-wrapped forms in any
 * letter case, so the formatting differences between lines do not affect the values. The class
 * holds no other state, and no call order is needed beyond the runtime running the initializers
 * before first use.
 */
using System;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// This class defines the unique identifiers for scalar parameters that are important for analysis but are not
    /// saved in the result files. These guids are meant to be fixed.
    /// </summary>
    public class AnalysisScalarIds
    {
        /// <summary>
        /// Being protected, this constructor lets only the class itself and its subclasses write
        /// new AnalysisScalarIds(). It does not seal the class, so a subclass can be instantiated
        /// and can also name these fields through its own type: for a subclass D, D.StandardError
        /// reads the same field as AnalysisScalarIds.StandardError.
        /// </summary>
        protected AnalysisScalarIds() { }

        /// <summary>
        /// Static initializers run in textual order, starting here, before the first access to any
        /// field. If a literal is not a valid Guid, the constructor throws FormatException during
        /// that run. It surfaces as TypeInitializationException on the first access and again on
        /// every later access, so one bad line makes every identifier in the class unreadable for
        /// the life of the process.
        /// </summary>
        public static Guid StandardError = new Guid(" c2935441-9ee1-47ae-a150-02f8e524e9c7");
        /// <summary>
        /// Hex digits parse without regard to case, so the mixed-case "
        /// BE4C37B9-3D13-4ffb-8D39-FCCA580BF842" gives the same 16 bytes as an all-lower or
        /// all-upper spelling. Its default ToString() output is
        /// "be4c37b9-3d13-4ffb-8d39-fcca580bf842". Comparing the text of two literals is therefore
        /// not a reliable way to tell whether two fields share a value.
        /// </summary>
        public static Guid Iterations = new Guid(" BE4C37B9-3D13-4ffb-8D39-FCCA580BF842");
        /// <summary>
        /// Like every field in the class, this one is static and not readonly. An assignment
        /// anywhere in the program replaces the value for every later reader. Guid is a value type,
        /// so code that copied the value before such an assignment keeps the earlier 16 bytes and
        /// will no longer compare equal to the field.
        /// </summary>
        public static Guid CalculateViscosity = new Guid(" 8fdff254-cabd-4031-b9e6-d4e9a75f10df");
        public static Guid CalculateYield = new Guid(" e1b3768a-a628-40aa-be5a-c76c848e4fb8");
        public static Guid CalculateRateIndex = new Guid(" 4b09e1fb-ffac-4a43-aace-9f5ce74ce4aa");
        /// <summary>
        /// The braced form " {1BBA2051-B23F-4D85-B69F-1CB6A5F67344}" is trimmed and then read as a
        /// brace-wrapped Guid. It yields exactly the value the same digits would give without
        /// braces. Braced and unbraced lines mix freely in this class, and the choice of form has
        /// no effect on equality, hashing or ToString().
        /// </summary>
        public static Guid CalculateTransitionIndex = new Guid(" {1BBA2051-B23F-4D85-B69F-1CB6A5F67344}");
        public static Guid CalculateInfiniteRateViscosity = new Guid(" 73608a19-dc0d-471b-8b4c-d6b32a18919d");
        public static Guid CalculateZeroRateViscosity = new Guid(" 345dfbe6-8534-48f2-97c8-69f67d62d163");
        public static Guid CalculateConsistency = new Guid(" d820224b-9b3a-4b0d-b514-5e4b51a91113");
        public static Guid CalculateZeroStressViscosity = new Guid(" c62411b5-01af-4581-ba90-3ba794ca3d30");
        public static Guid CalculateInfiniteStressViscosity = new Guid(" 9841B82A-E9A7-43f4-8845-E461D7600FBC");
        public static Guid CalculateEllisConsistency = new Guid(" 7BA0FABC-120E-4883-9286-78E26D70DF4D");
        public static Guid CalculateStressIndex = new Guid(" 97056906-B1DB-4657-A2B5-DEC619392E1D");
        public static Guid CalculateOscillationConsistency = new Guid(" 5e5587e8-91ed-4fed-a65a-20c18034fa1e");
        /// <summary>
        /// Leading zeros are kept as part of the value: " {00593D36-FB58-42D6-B0B2-E322F46A3F09}"
        /// formats back as "00593d36-fb58-42d6-b0b2-e322f46a3f09". Dropping a zero from the literal
        /// leaves fewer than 32 hex digits, so it is not read as a shorter number. The Guid
        /// constructor rejects it, which fails type initialization as described at the first field.
        /// </summary>
        public static Guid CalculatePowerLawStressConsistency = new Guid(" {00593D36-FB58-42D6-B0B2-E322F46A3F09}");
        public static Guid CalculatePowerLawViscosityConsistency = new Guid(" {B9FCAC24-590F-4E1B-8B2D-30584031E52A}");
        public static Guid CalculateFrequencyIndex = new Guid(" 7f7e3634-adbc-41da-92ff-d155f3819ec6");
        /// <summary>
        /// NumberOfTerms and NumberOfPolynomialTerms, declared much further down, have different
        /// literals and so are different keys. Code that stores a value under one of them will not
        /// find it under the other.
        /// </summary>
        public static Guid NumberOfTerms = new Guid(" 11F85DAC-C28F-44e5-8B0A-2ED0F48E794A");
        /// <summary>
        /// X and Y coordinates get separate identifiers, so recording one point takes two keyed
        /// values. The same split is used for the onset, endset, tangent-endpoint and
        /// baseline-endpoint pairs that follow. Time and temperature partners for some of these
        /// points are declared far below, near the end of the class.
        /// </summary>
        public static Guid OnsetX = new Guid(" AD566DCE-7C2E-494d-BFBD-71FFC6659711");
        public static Guid OnsetY = new Guid(" AA76EF22-0150-43b8-B0CA-EA653B6A0485");
        public static Guid OnsetTangentType = new Guid(" 3C7145B4-E2FD-4438-87C8-D6322572C4DD");
        public static Guid EndsetX = new Guid(" {84E7C824-18E8-4750-9729-14B55C9FD054}");
        public static Guid EndsetY = new Guid(" {F53E4489-18E3-4773-8F47-639CAB1C1A82}");
        public static Guid EndsetTangentType = new Guid(" {A3793491-7C85-4B64-9C52-CD1822DE2BAD}");
        /// <summary>
        /// TransitionTangentType sits beside OnsetTangentType and EndsetTangentType, and its
        /// endpoint X/Y pair comes a few lines later. The three tangent families each use one type
        /// identifier plus two endpoint coordinates, all with distinct literals.
        /// </summary>
        public static Guid TransitionTangentType = new Guid(" 686E4B3C-E38A-4FAD-885A-17991EAA9035");
        public static Guid OnsetTangentEndpointX = new Guid(" EE1E4959-06B2-4A11-A2EE-486B066FDA1B");
        public static Guid OnsetTangentEndpointY = new Guid(" C88648E7-680A-4064-91AC-C81E44539169");
        public static Guid EndsetTangentEndpointX = new Guid(" {4CC284C6-2940-4F00-A017-2911D085D9D6}");
        public static Guid EndsetTangentEndpointY = new Guid(" {DFE11DA0-D852-4D85-9ADB-08871996E681}");
        public static Guid TransitionTangentEndpointX = new Guid(" B0994CCE-1374-4ADF-A5D9-F497CC3F18D1");
        public static Guid TransitionTangentEndpointY = new Guid(" 2658A6E0-9E61-4438-9786-EB96D67B8476");
        /// <summary>
        /// EndpointX/EndpointY and BaselineEndpointX/BaselineEndpointY are two separate coordinate
        /// pairs with unrelated literals. They share nothing with EndX/EndY or the tangent endpoint
        /// pairs, so a lookup must use the exact field meant.
        /// </summary>
        public static Guid EndpointX = new Guid(" E5AE12DF-AEC0-49B0-955A-DD471F25905C");
        public static Guid EndpointY = new Guid(" 3D028E31-9085-4926-9F44-AF0BF90F295F");
        public static Guid BaselineEndpointX = new Guid(" 9ACE0758-AC16-4ac8-BB13-B2855245BDC3");
        public static Guid BaselineEndpointY = new Guid(" 128CC4AB-B06B-4817-BB12-BA43F4449616");
        /// <summary>
        /// These five peak identifiers cover one height and four coordinates, each held as its own
        /// value. PeakMaxXSignal, PeakMaxSuppressBaseline and PeakMaxSense, declared shortly after,
        /// are further independent keys rather than parts of this group.
        /// </summary>
        public static Guid PeakHeight = new Guid(" 6F8CB4C1-75DD-4c8d-B50A-049B26A2CB37");
        public static Guid PeakMaxX = new Guid(" 18B2232C-0AFA-4eea-8DBF-912CC6FD57DC");
        public static Guid PeakMaxY = new Guid(" E561046A-7DB0-4f6f-B0F8-6761C348818F");
        public static Guid PeakMaxTime = new Guid(" FAF5F369-4FE2-4c7d-94B2-7BC83EB2CB15");
        public static Guid PeakMaxTemperature = new Guid(" BA6AA79A-EA38-4751-993A-C62C977C6DEE");
        /// <summary>
        /// SignalThreshold and the two baseline-type identifiers after it are independent Guids.
        /// BaselineType here and RunInt_BaselineType further down have different literals, so a
        /// value recorded under one is not visible under the other.
        /// </summary>
        public static Guid SignalThreshold = new Guid(" C144CB1B-57EA-4027-A080-D69D651E200A");
        public static Guid BaselineType = new Guid(" 498FE245-E16D-4939-882E-8D93765AB0D1");
        public static Guid LinearBaselineType = new Guid(" EB5A29D6-5879-4a3a-8892-048FD804A449");
        /// <summary>
        /// CalculateOnset, OnsetType, CalculateOnsetUsing and the OnsetEndpoint pair are five more
        /// onset-related keys. Their literals are unrelated to OnsetX/OnsetY above, so each must be
        /// looked up on its own.
        /// </summary>
        public static Guid CalculateOnset = new Guid(" 80075AC5-64DA-4B66-8D8B-62C36E7E91F0");
        public static Guid OnsetType = new Guid(" 01CE96A6-3B95-43f2-A665-F04BD71F8A59");
        public static Guid CalculateOnsetUsing = new Guid(" 51A8404A-59E2-4c17-994F-8252027201F7");
        public static Guid OnsetEndpointX = new Guid(" DA2313EE-40F1-4d8b-B7E9-B34D5A44EBDA");
        public static Guid OnsetEndpointY = new Guid(" 75E2E1D2-363A-4a3b-BE20-CC76AFF07A4A");
        public static Guid PeakWidthAtHalfHeight = new Guid(" DACD3813-88A5-4f74-9FD0-DC5090B4F8CB");
        public static Guid PeakMaxXSignal = new Guid(" 6FAED0B6-FA1B-4aec-892B-911B7A72D6C9");
        public static Guid PeakMaxSuppressBaseline = new Guid(" {E09DE23B-E73E-4AF5-9E7F-A24710C6B960}");
        public static Guid PeakMaxSense = new Guid(" {C3F7FE5D-841E-435D-8FE6-3FA8B87658C3}");
        /// <summary>
        /// OnsetPresent is followed by two fields carrying their own doc comments, OnsetTime and
        /// OnsetXSignal. They are initialized in the same textual sequence as every other field.
        /// </summary>
        public static Guid OnsetPresent = new Guid(" 6A807AD4-4A1C-48a6-8F79-9DACD58E1FFD");

        ///<summary>Displayed time at the onset point after normalization - input into normalization algorithm calculation</summary> 
        public static Guid OnsetTime = new Guid(" 1B154F66-EF64-4e8a-A70B-6E37E38E4B9E");
        ///<summary>Displayed signal at the onset point after normalization - input into normalization algorithm calculation </summary>
        public static Guid OnsetXSignal = new Guid(" B5A054B5-E633-437f-B540-2A1A93B47480");
        /// <summary>
        /// Because these fields are static fields and not compile-time constants (Guid cannot be
        /// const), none of them can appear as a plain case label in a switch statement. Code
        /// elsewhere must match them with ==, Equals, if chains, pattern guards or dictionary
        /// lookups, and all of these compare the 16-byte value.
        /// </summary>
        public static Guid BaselineSlope = new Guid(" DB4744D8-7AD9-4fd4-8503-E11CA893B475");
        /// <summary>
        /// The slope family has four members here: OnsetSlope, OnsetTimeSlope,
        /// OnsetTemperatureSlope and OnsetTemperatureSlopeUnnormalized. Together with BaselineSlope
        /// above, each is a separate key, and an unnormalized value has its own identifier rather
        /// than sharing one with the normalized form.
        /// </summary>
        public static Guid OnsetSlope = new Guid(" 8E736CF2-7C39-4FAF-AE49-334982F59EC5");
        public static Guid OnsetTimeSlope = new Guid(" {DB9A2BE7-AB68-4542-8187-D5B21B5D71AD}");
        public static Guid OnsetTemperatureSlope = new Guid(" {ED01F538-DE3A-4D3F-B957-4D3F68917269}");
        public static Guid OnsetTemperatureSlopeUnnormalized = new Guid(" {F9ACA8F8-B219-40C4-AFED-0AE259B34DD9}");
        /// <summary>
        /// SampleSizeForNormalization and SigmoidalEndpointType are single standalone identifiers
        /// with no numbered or paired partners in this class.
        /// </summary>
        public static Guid SampleSizeForNormalization = new Guid(" C76C1527-BD25-4666-91B3-0A359F5A8FEF");
        public static Guid SigmoidalEndpointType = new Guid(" A02B2376-2E28-4E3C-B606-597D41465072");
        /// <summary>
        /// CurveX, CurveY, CurveTime and CurveTemperature form a group of four keys describing one
        /// curve position. CurveYInput, declared much later, is a fifth, distinct value and is not
        /// a duplicate of CurveY.
        /// </summary>
        public static Guid CurveX = new Guid(" A9A5D5FF-C6BD-41FE-9E30-EF864DF52397");
        public static Guid CurveY = new Guid(" 7D5FB78F-36CA-41FE-862B-3DB18EEC4016");
        public static Guid CurveTime = new Guid(" 5B1AA016-AA1A-41A7-A0CC-4C4C633E100F");
        public static Guid CurveTemperature = new Guid(" 1FC5D6CA-BB4F-401C-BBA2-9434DA786BE6");
        /// <summary>
        /// EndTangentType, MidpointType, ChangeFromType and ChangeToType are four selector-style
        /// identifiers. Each has its own literal, so adding another selector means adding a new
        /// field with a new, distinct Guid string.
        /// </summary>
        public static Guid EndTangentType = new Guid(" 6429C962-A5F5-44C5-9265-F768047D329D");
        public static Guid MidpointType = new Guid(" 33F188E0-30D8-4290-A675-510D2FFF281B");
        public static Guid ChangeFromType = new Guid(" 03EF344E-E21C-4FA6-9420-66FB51729C72");
        public static Guid ChangeToType = new Guid(" F5FE2F41-E62B-417A-AD80-1313805988A4");
        public static Guid EndTangentEndpointX = new Guid(" 589CB5B9-F144-45C7-A3BE-4DBA91239C75");
        public static Guid EndTangentEndpointY = new Guid(" 76B22197-A020-4AA5-8043-5C41DEE3F558");
        /// <summary>
        /// EndX/EndY is yet another coordinate pair. Its time and temperature partners, EndTime and
        /// EndTemperature, sit near the end of the class, so searching only this region misses
        /// them.
        /// </summary>
        public static Guid EndX = new Guid(" 81AD78BD-3320-49FA-9920-B2E3CCFBCCC5");
        public static Guid EndY = new Guid(" 46F71088-C25F-44C1-B19D-A4E099C828E4");
        public static Guid Midpoint = new Guid(" C9C29CC0-1EE0-4615-B729-B5C338F339DF");
        /// <summary>
        /// The Change family has four sign and normalization variants here. Two more,
        /// ChangeNormalizedPercent and ChangeNormalizedPercentUnsigned, are declared far below. Any
        /// code that enumerates every Change variant has to include both locations.
        /// </summary>
        public static Guid Change = new Guid(" 8A97B96E-0FDD-40DD-A30E-27D0FCAD25D6");
        public static Guid ChangeUnsigned = new Guid(" 5199A4E5-967A-48E4-8B5C-DD89238F953B");
        public static Guid ChangeNormalized = new Guid(" 69BAAE84-2CD6-4495-A588-86FFC92E8934");
        public static Guid ChangeNormalizedUnsigned = new Guid(" 3EB03D65-AC7B-4A34-B5A5-C86C67CD8928");
        /// <summary>
        /// Six DividePeak identifiers come first, before the results group. Each is a separate key,
        /// so the count, the by-value and the at-value inputs are stored independently rather than
        /// packed into one parameter.
        /// </summary>
        public static Guid DividePeak = new Guid(" {D91FC339-CC82-4B3F-859B-4BD8CC916D7F}");
        public static Guid DividePeakType = new Guid(" {DB8BABA0-B66A-4F9B-9A76-D2D70B627244}");
        public static Guid DividePeakVariable = new Guid(" {407D09CC-E55E-4429-99A5-58B54DB8F767}");
        public static Guid DividePeakIntoCount = new Guid(" {26450020-76D1-4147-B339-5861A313BA86}");
        public static Guid DividePeakByValue = new Guid(" {3914C270-4BBE-42FB-AB0D-CC7DA8AEAAEE}");
        public static Guid DividePeakAtValue = new Guid(" {E256C6D4-26A0-43E5-BF0B-877F0304C7F2}");
        /// <summary>
        /// Ten PeakDivision identifiers follow: a count, left and right X, four enthalpy variants
        /// and three area variants. The DividedIntegral group further down has a parallel set of
        /// six, with enthalpy and area variants but no count, positions or percentage. Its literals
        /// differ from these, so the two groups never share keys.
        /// </summary>
        public static Guid PeakDivisionCount = new Guid(" {C15DA909-685E-4E19-B927-ACD3A1785213}");
        public static Guid PeakDivisionLeftX = new Guid(" {D5DBC4A1-7EA1-4AE7-BD65-D4C899F021CA}");
        public static Guid PeakDivisionRightX = new Guid(" {650012D1-3D64-43E4-ABDD-D6296DE383AE}");
        public static Guid PeakDivisionEnthalpy = new Guid(" {A51415C0-D6F0-4EBA-A03A-9F1612B90528}");
        public static Guid PeakDivisionEnthalpyNormalized = new Guid(" {D878467B-DC54-40A0-BCDF-4863DE91DAF9}");
        public static Guid PeakDivisionEnthalpyUnsigned = new Guid(" {3F7AD46E-B848-425A-8175-77032F2D6AE2}");
        public static Guid PeakDivisionEnthalpyNormalizedUnsigned = new Guid(" {318283A5-4548-4FC2-B023-A8F73416189F}");
        public static Guid PeakDivisionArea = new Guid(" {B624659B-F638-4245-B55B-C03D79E0C28E}");
        public static Guid PeakDivisionAreaUnsigned = new Guid(" {D1F45E36-8D81-4A7E-A9A8-3FAD21AC1BD1}");
        public static Guid PeakDivisionAreaPercentage = new Guid(" {0C51469D-41A3-4116-BE9F-E8F6DCF6AD1B}");
        /// <summary>
        /// SourceFileName, like every field here, is only a Guid key; the class stores no file name
        /// or other payload. Enabled, declared next, is likewise just an identifier.
        /// </summary>
        public static Guid SourceFileName = new Guid(" {41C322FF-394A-4613-B659-716ABE9D1936}");
        public static Guid Enabled = new Guid(" {AE0E2152-6D0B-44E6-9F0D-BA16CE9EA985}");
        /// <summary>
        /// The four SignalMin/SignalMax X and Y identifiers are completed by SignalMaxTime,
        /// SignalMaxTemperature, SignalMinTime and SignalMinTemperature near the end of the class.
        /// That makes eight keys for the two extremes, split across two distant places.
        /// </summary>
        public static Guid SignalMinX = new Guid(" 1A65AB64-F87A-46B6-A731-DE8F2EA36C61");
        public static Guid SignalMinY = new Guid(" 9875A8B5-FF84-40C1-A520-052E9C7401EE");
        public static Guid SignalMaxX = new Guid(" 5D4FC4E5-A851-4D4A-8FFE-0BF137FA99AD");
        public static Guid SignalMaxY = new Guid(" 4634642F-9536-44E3-8E7B-11933802938C");
        /// <summary>
        /// StraightA/StraightB, the eight Poly coefficients and, further down, ExponentialA through
        /// ExponentialC each occupy one identifier per coefficient, named by letter or index.
        /// </summary>
        public static Guid StraightA = new Guid(" 15E1FD1F-6FAE-4322-9C19-72710576174C");
        public static Guid StraightB = new Guid(" 628AD196-3147-44d7-8F28-57DD6B7A9895");
        /// <summary>
        /// PolyA0 through PolyA7 are eight consecutive fields, indexed 0 to 7. Nothing in the class
        /// links them to NumberOfPolynomialTerms or caps the index, so supporting a ninth
        /// coefficient would need a new field with a new literal rather than any computed id.
        /// </summary>
        public static Guid PolyA0 = new Guid(" 2AED5CF9-FAAD-4a7a-90D8-BD7D7E2114E7");
        public static Guid PolyA1 = new Guid(" 211D04AE-A4A7-4dc5-B984-42E3B8417259");
        public static Guid PolyA2 = new Guid(" 8E541473-44C2-499d-B77D-91D843B34D19");
        public static Guid PolyA3 = new Guid(" AF4FE4D9-52A8-4ef5-84B4-BF651C192786");
        public static Guid PolyA4 = new Guid(" 576950BF-0529-4a99-B097-1BB26A006A82");
        public static Guid PolyA5 = new Guid(" 499F446B-61B5-4430-AF6F-0D2FF060F528");
        public static Guid PolyA6 = new Guid(" 2CB0EC72-80E9-4cc8-BFCE-0ADC5756506F");
        public static Guid PolyA7 = new Guid(" C79D2EB9-7A6E-4dea-A9AD-33B07486168E");
        public static Guid NumberOfPolynomialTerms = new Guid(" E2AF9B34-7AC0-4497-BB0B-4BA2E0424789");
        /// <summary>
        /// The two Arrhenius identifiers and the Calculate-prefixed fields near the top have
        /// independent literals, although they share the same naming pattern. The prefix has no
        /// effect on the values.
        /// </summary>
        public static Guid CalculateArrheniusViscosityCoefficient = new Guid(" 0be750d0-f997-4753-aefd-81fa149070bd");
        public static Guid CalculateArrheniusTemperatureCoefficient = new Guid(" ff817c59-ab7c-4c1e-8c9f-45153c82a041");
        /// <summary>
        /// SignalChangeX/SignalChangeY are completed by SignalChangeTime and
        /// SignalChangeTemperature near the end of the class, following the same split as the
        /// signal extremes.
        /// </summary>
        public static Guid SignalChangeX = new Guid(" 165DCFCF-746B-4977-AA39-5D55A35CA4D6");
        public static Guid SignalChangeY = new Guid(" 1333831F-6CC8-418E-A7EC-CF1AF25292CF");
        public static Guid ExponentialA = new Guid(" F1BDF9B3-68DF-4866-BF1F-BE67D8D61198");
        public static Guid ExponentialB = new Guid(" F4746DCB-68E8-439f-BEC9-44EB4C9BEA68");
        public static Guid ExponentialC = new Guid(" 53170D88-8C99-465e-913A-45D8C6AF4E8F");
        /// <summary>
        /// CalculateGCrossover, CalculateXCrossover, ASTMMethodRef and RelatedAnalysis are
        /// standalone identifiers. GCrossoverTechnique, declared later, is a separate key from
        /// CalculateGCrossover.
        /// </summary>
        public static Guid CalculateGCrossover = new Guid(" 1E222750-56CE-423e-AEA3-B438897D1D26");
        public static Guid CalculateXCrossover = new Guid(" AC2DB98C-1EE0-471d-9DA9-20A44CA7B64E");
        public static Guid ASTMMethodRef = new Guid(" 68992DB2-1C4B-4914-9325-3ABAF128705C");
        public static Guid RelatedAnalysis = new Guid(" {E492BF15-F216-48EC-83A3-FDA0EB02D4E1}");
        /// <summary>
        /// Ten RSquared identifiers, one per model name, are declared here in a fixed sequence.
        /// Their order carries no meaning to the runtime; only the Guid values matter. Reordering
        /// these lines changes nothing for code that reads them.
        /// </summary>
        public static Guid NewtonianRSquared = new Guid(" {24DF3416-5374-4491-A74E-0342CB58C75A}");
        public static Guid BinghamRSquared = new Guid(" {381356BD-3D05-4CC4-A4C4-83F656DB2B24}");
        public static Guid CassonRSquared = new Guid(" {7A0FCD0B-5425-41DD-BCC7-AE83B4F57E98}");
        public static Guid PowerLawRSquared = new Guid(" {CF2C4710-D60F-4F2B-A531-0205CCDAD37A}");
        public static Guid HerschelBulkleyRSquared = new Guid(" {16A04F2D-547A-47F2-9DBA-4A7A411945C4}");
        public static Guid CrossRSquared = new Guid(" {5530EB6C-01DE-488D-9B95-77507ECEEF42}");
        public static Guid CarreauRSquared = new Guid(" {19DF26E8-DDDD-4694-AE23-E4D431975C6C}");
        public static Guid CarreauYasudaRSquared = new Guid(" {BE81FE69-ED68-4EBB-B769-941D73AB7BEC}");
        public static Guid SiskoRSquared = new Guid(" {6334E698-1817-4286-87D6-57C7FB433A31}");
        public static Guid WilliamsonRSquared = new Guid(" {93D5A82D-2379-4940-B9A2-156C1D6B3AD6}");
        /// <summary>
        /// ShapeFactor stands alone. The cross-linking block that follows uses three measures (TC,
        /// TOnset, ShapeFactor), each at ZeroPercent and HundredPercent, then one CrossLinking
        /// result per measure and AverageCrossLinking. That makes ten keys in all, counting this
        /// ShapeFactor.
        /// </summary>
        public static Guid ShapeFactor = new Guid(" {2DC4A71E-5E39-49DE-9599-165F302381D3}");
        public static Guid TCZeroPercentCrossLinked = new Guid(" {34707DE6-3F81-4994-BCE0-E4B0E338E9DB}");
        public static Guid TCHundredPercentCrossLinked = new Guid(" {77EBACE5-27F4-4A91-B793-C52808C7B8EC}");
        public static Guid TOnsetZeroPercentCrossLinked = new Guid(" {005FDAAE-8A05-447D-843B-9E71A4ADADDD}");
        public static Guid TOnsetHundredPercentCrossLinked = new Guid(" {ABA56ECC-A2EC-4F4E-A420-A7F9553D81F1}");
        public static Guid ShapeFactorZeroPercentCrossLinked = new Guid(" {FA854A7A-4105-4E61-9C2D-AFECB754DF72}");
        public static Guid ShapeFactorHundredPercentCrossLinked = new Guid(" {9EF94E60-9690-4964-B456-D93B8FD5496B}");
        public static Guid TCCrossLinking = new Guid(" {54F250D2-EAFC-4C81-B8BE-022C09B71078}");
        public static Guid TOnsetCrossLinking = new Guid(" {D99DF981-924E-475B-8D81-46B71B978EDA}");
        public static Guid ShapeFactorCrossLinking = new Guid(" {37D032E6-4211-47E9-89B1-C304C1ECC320}");
        public static Guid AverageCrossLinking = new Guid(" {392622D0-6579-43CD-AEC4-EF75BB699B8A}");
        /// <summary>
        /// ReferenceEnthalpy and ReferenceEnthalpyNormalized are a plain/normalized pair. They
        /// share no value with the PeakDivision, DividedIntegral or DSCAuto enthalpy identifiers.
        /// </summary>
        public static Guid ReferenceEnthalpy = new Guid(" {1E3A041D-189A-40CE-A89C-21218E162E57}");
        public static Guid ReferenceEnthalpyNormalized = new Guid(" {4EB5BAD4-2B31-447F-8F89-F1619B9417B6}");
        public static Guid GCrossoverTechnique = new Guid(" {86991D55-975D-42B3-88DB-6F0D0680335D}");
        /// <summary>
        /// CalculateEta1, CalculateLambda1, CalculateLambda2 and CalculateSpriggsAlpha are four
        /// more independent keys. The numeric suffixes in Eta1 and Lambda1/Lambda2 are part of the
        /// names only and are not produced by any indexing code here.
        /// </summary>
        public static Guid CalculateEta1 = new Guid(" bc9d0f70-a68a-4145-8896-fedb08b1e425");
        public static Guid CalculateLambda1 = new Guid(" 3f783026-6567-4730-8c0a-8d805c599c39");
        public static Guid CalculateLambda2 = new Guid(" 7766932b-284a-46de-93d8-e5f3cb85020a");
        public static Guid CalculateSpriggsAlpha = new Guid(" {E2E690C0-A749-41F6-8814-2530E2E5CEB8}");
        /// <summary>
        /// The seven RunInt_ fields share a name prefix, but the prefix is not used by any code
        /// shown. Each value is still an independent Guid, and RunInt_BaselineType is a different
        /// key from the earlier BaselineType.
        /// </summary>
        public static Guid RunInt_BaselineType = new Guid(" A2E37375-9CB8-4286-B63A-5943D52EB82C");
        public static Guid RunInt_Inverted = new Guid(" 858C99D3-EC0A-4C33-BB5D-4A1B74CDB0E1");
        public static Guid RunInt_Normalized = new Guid(" A28E0EC5-A194-4DFA-94BA-E48A512C95FF");
        public static Guid RunInt_TotalArea = new Guid(" C38AB984-6B2F-4A4B-AB96-1A5BD54A783D");
        public static Guid RunInt_IntegralType = new Guid(" 70E3AD97-DF42-411E-ABE0-F77788294A94");
        public static Guid RunInt_HfIntegral = new Guid(" 99D84123-C1F2-40B3-B00D-A8FA6BFE23CB");
        public static Guid RunInt_NormHfIntegral = new Guid(" 7B44F5CD-D2A3-4B52-8786-69039DE32E02");
        /// <summary>
        /// The fourteen WtChng_ identifiers pair absolute and percent forms for start, change,
        /// gain, end, current and residue, plus an override percent and OverrideStart.
        /// WeightPercentEnd and WeightPercentCurr sit apart from WeightPercentStart,
        /// WeightPercentChange and WeightPercentGain, so the percent forms are not contiguous.
        /// </summary>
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
        /// <summary>
        /// This literal is lowercase inside braces, while its neighbours are uppercase. Parsing
        /// ignores case, so the value is unaffected.
        /// </summary>
        public static Guid WtChng_WeightPercentGain = new Guid(" {ffea5fcf-7555-4fbe-9a69-78e5aaa950bd}");
        public static Guid WtChng_OverrideStart = new Guid(" {61BAAF0E-6899-416B-B66C-637A47030432}");
        public static Guid TGAReset_ReferenceWeight = new Guid(" {92D199D7-B8EA-4C94-A4C4-0D56C845BDED}");
        public static Guid TGAReset_ReferenceWeightOverride = new Guid(" {5757DBE7-58FE-4604-802B-675E449FCFC9}");
        public static Guid TGAReset_MeasuredWeight = new Guid(" {AACFE92A-A85E-48A5-AB33-8377398BC50A}");
        public static Guid TGAReset_MeasuredWeightPercent = new Guid(" {9C46FA22-8F4C-42BD-8416-F2093095BE0B}");
        public static Guid TGAReset_DesiredWeightPercent = new Guid(" 7BE9C6FB-69EB-4E27-B14C-AA2BB2797252");
        public static Guid TGAReset_WeightPercentOverride = new Guid(" {6E56CE5B-94CD-4854-8855-7FD531383E2D}");
        /// <summary>
        /// AnalysisAnnotation, ShowRunningIntegral, RunningIntegralAsPercentage and
        /// BaselineVerificationResult are single keys. The RunningIntegral settings here are
        /// separate from the RunInt_ group above.
        /// </summary>
        public static Guid AnalysisAnnotation = new Guid(" {FA1A4646-2971-48E3-A516-24805FB39B26}");
        public static Guid ShowRunningIntegral = new Guid(" {442A2DB6-F587-45C9-9836-4ECEE6E11107}");
        public static Guid RunningIntegralAsPercentage = new Guid(" {982BC1E2-1CBE-4971-A682-242EA21DD62D}");
        public static Guid BaselineVerificationResult = new Guid(" {192BAC10-23CC-4E8A-BE45-5B2ADA62367F}");
        /// <summary>
        /// Seven SpecialAreaCalculation identifiers follow: the base flag, a type, and five
        /// result-style variants. HeatPerMole and HeatPerMoleCal are different keys, so each form
        /// is stored under its own Guid.
        /// </summary>
        public static Guid SpecialAreaCalculationStandardHeat = new Guid(" {B5959DF2-1B1D-44FC-9AAB-4DC9B95EFD0A}");
        public static Guid SpecialAreaCalculation = new Guid(" {C8D593F6-0E25-4004-B212-DC8BE6981348}");
        public static Guid SpecialAreaCalculationType = new Guid(" {D05A6EA7-C2B0-4BE0-9B14-A9D985D4942E}");
        public static Guid SpecialAreaCalculationPercentCrystallized = new Guid(" {F8523899-6567-43B6-9611-8618CE339295}");
        public static Guid SpecialAreaCalculationPercentCured = new Guid(" {1BC49864-5719-4E25-B73D-178C218E3C66}");
        public static Guid SpecialAreaCalculationHeatPerMole = new Guid(" {750A4AF6-2AE2-4CA9-8731-7EE0AFB2B9F7}");
        public static Guid SpecialAreaCalculationHeatPerMoleCal = new Guid(" {EC131E64-E1C7-4E85-B907-CD8C34DB8EE2}");
        /// <summary>
        /// DivideRunningIntegral and DivideRunningIntegralAt are the inputs, and the six
        /// DividedIntegral identifiers after them hold enthalpy and area variants mirroring part of
        /// the PeakDivision group.
        /// </summary>
        public static Guid DivideRunningIntegral = new Guid(" {6B19AD80-5086-422D-B6BB-74E8F8C11F23}");
        public static Guid DivideRunningIntegralAt = new Guid(" {AA7D7A3F-392D-4009-ADAC-21402CBAD0A5}");
        public static Guid DividedIntegralEnthalpy = new Guid(" {47FA6436-2E25-4948-B3CA-BCC6499F5644}");
        public static Guid DividedIntegralEnthalpyNormalized = new Guid(" {C0F7F8BC-7C69-4737-AFC6-563283E43E2A}");
        public static Guid DividedIntegralEnthalpyUnsigned = new Guid(" {659E932C-6BCA-4550-B1CD-160D308B9ECF}");
        public static Guid DividedIntegralEnthalpyNormalizedUnsigned = new Guid(" {2A667A86-F8AA-42E9-BAA3-0639726C4266}");
        public static Guid DividedIntegralArea = new Guid(" {C06E1A0F-A776-4886-A5C6-CB352A946F5E}");
        public static Guid DividedIntegralAreaUnsigned = new Guid(" {4A5FC3F9-9238-4BE9-99B2-BD03FE4F5B36}");
        /// <summary>
        /// IsExothermDownForAnalysis is a single key between the divided-integral and TGAAuto
        /// blocks.
        /// </summary>
        public static Guid IsExothermDownForAnalysis = new Guid(" {E4EF1D10-755C-4709-9A65-1A5748420436}");
        /// <summary>
        /// TGAAuto settings begin here: threshold, arrows, individual colors and a selected bank
        /// index, followed by eight color identifiers numbered 1 to 8. A ninth color would need a
        /// new field and a new literal.
        /// </summary>
        public static Guid TGAAutoThreshold = new Guid(" {A31EA7A7-5E30-487D-94D6-D6253A0ADC91}");
        public static Guid TGAAutoArrows = new Guid(" {421E1DED-ADD6-4FC5-87C4-420A38F15B2B}");
        public static Guid TGAAutoIndividualColors = new Guid(" {B15278DE-CE92-4A11-9619-20137B98DBD2}");
        public static Guid TGAAutoSelectedBankIndex = new Guid(" {D0FA43DE-945E-48CD-95C1-488B141B60F6}");
        public static Guid TGAAutoColor1 = new Guid(" {42A01DC3-66D6-430C-B571-2D89AFEB0E48}");
        public static Guid TGAAutoColor2 = new Guid(" {75BEFD20-2F3C-470B-9588-E7F95EF08480}");
        public static Guid TGAAutoColor3 = new Guid(" {44F97514-212F-405F-8E49-DC9BD92725E3}");
        public static Guid TGAAutoColor4 = new Guid(" {08996D8A-78B9-4409-ADC0-A08F9FBCA097}");
        public static Guid TGAAutoColor5 = new Guid(" {038A4EBC-9DE2-42F5-AA7D-E7BABDE9B33A}");
        public static Guid TGAAutoColor6 = new Guid(" {30F0565F-7F82-47D0-8D5C-36A13DB48BAA}");
        public static Guid TGAAutoColor7 = new Guid(" {5FDBE8F1-F36A-4004-B43E-58CB8CCC7BD9}");
        public static Guid TGAAutoColor8 = new Guid(" {BB52FFC4-0B48-47DE-B16B-5B2868459E29}");
        /// <summary>
        /// After TGAAutoSummary come four blocks of four fields each (Present, WeightLoss,
        /// WeightLossPercent, PeakDerivativeX) for indices 1 to 4, then two residue fields. A fifth
        /// block would need four new distinct literals.
        /// </summary>
        public static Guid TGAAutoSummary = new Guid(" {6395E49F-CF3C-4F3E-A36F-C3E2782116D9}");
        public static Guid TGAAutoWeightLossPresent1 = new Guid(" {6024637B-AE8F-40FC-A859-9AE633B93259}");
        public static Guid TGAAutoWeightLoss1 = new Guid(" {FB870EE3-1F1A-4E0D-9FB3-C4C8AB96AC9E}");
        public static Guid TGAAutoWeightLossPercent1 = new Guid(" {6D7CB612-76BA-44B9-B014-AB64D995985A}");
        public static Guid TGAAutoPeakDerivativeX1 = new Guid(" {0E0615A9-E3E8-45D2-9BCB-C2313D702BC7}");
        public static Guid TGAAutoWeightLossPresent2 = new Guid(" {72057B66-5E37-4AFA-B22E-A72A38E1F471}");
        public static Guid TGAAutoWeightLoss2 = new Guid(" {5D06D4DD-1226-44B8-8952-1D4C443CCCC1}");
        public static Guid TGAAutoWeightLossPercent2 = new Guid(" {A1717A0B-0332-489E-A9B0-8F154FB1017D}");
        public static Guid TGAAutoPeakDerivativeX2 = new Guid(" {99209CB0-3B6F-42E8-B592-9605A5EAFEA9}");
        public static Guid TGAAutoWeightLossPresent3 = new Guid(" {1C7513CD-5B1A-4F37-91B6-633B2E4B94D8}");
        public static Guid TGAAutoWeightLoss3 = new Guid(" {3A187B5A-5A16-4E76-962A-0E92E66C7C68}");
        public static Guid TGAAutoWeightLossPercent3 = new Guid(" {5E9DF201-A4C8-4D0F-BB9D-B1A91F994A9B}");
        public static Guid TGAAutoPeakDerivativeX3 = new Guid(" {693B4EC4-719E-4330-BE81-E11985A4D410}");
        public static Guid TGAAutoWeightLossPresent4 = new Guid(" {E1A2C878-3EB1-483C-8A9E-4613553D10B3}");
        public static Guid TGAAutoWeightLoss4 = new Guid(" {6381B243-E588-4ADF-8ED1-B8CF3AA0CDFC}");
        public static Guid TGAAutoWeightLossPercent4 = new Guid(" {720BCC3C-2B6B-4DB3-BF98-706A9889E300}");
        public static Guid TGAAutoPeakDerivativeX4 = new Guid(" {4E92ADA0-4677-4CBB-B4BA-ED1740DCD729}");
        public static Guid TGAAutoResidueWeight = new Guid(" {3F291EB0-AB3D-4B02-8EFA-F5043BA53006}");
        public static Guid TGAAutoResidueWeightPercent = new Guid(" {BFF39131-95AC-4BDF-A8C3-289F4AB770EC}");
        /// <summary>
        /// PowerLawExponent and PowerLawMultiplier are separate from
        /// CalculatePowerLawStressConsistency and CalculatePowerLawViscosityConsistency near the
        /// top; all four have unrelated literals.
        /// </summary>
        public static Guid PowerLawExponent = new Guid(" {D815D9D2-61EE-45F0-B338-A980D4A94661}");
        public static Guid PowerLawMultiplier = new Guid(" {A443368E-DF74-4651-82CA-9E4EA341A534}");
        /// <summary>
        /// The six alpha fields mix the TMA and Tma spellings in their names. C# identifiers are
        /// case-sensitive, so callers must use each spelling exactly as declared. The casing of the
        /// names has no bearing on the Guid values.
        /// </summary>
        public static Guid TMAAlphaIntercept = new Guid(" {9C88EC5A-917B-4D7B-9FE3-1D9F04C1E59A}");
        public static Guid TMAAlphaSlope = new Guid(" {6CA14452-FF73-4FDA-9BC1-33765F6428E1}");
        public static Guid TmaAlphaLowerTemp = new Guid(" {2a7e8afb-bad3-43fd-9a0d-3b3fae598485}");
        public static Guid TmaAlphaUpperTemp = new Guid(" {0535c3ca-02b6-4b72-b3a8-e14253c0648d}");
        public static Guid TmaAlphaTemperature = new Guid(" {78f4b4da-2387-4594-8da0-85350db6fec4}");
        public static Guid TMAAlphaX1Width = new Guid(" {9E9030AC-5312-4ED3-99F0-0D9D403A480D}");

        /// <summary>
        /// SignalMeanY, StandardDeviation, RelativeStandardDeviation and Variance are four
        /// statistics keys, each independent of the others and of StandardError at the top of the
        /// class.
        /// </summary>
        public static Guid SignalMeanY = new Guid(" 45A3E973-3CBC-42C0-AE9E-C476E58F6FEB");
        public static Guid StandardDeviation = new Guid(" B5B6E0AA-1E01-41A3-A183-643052D44AF7");
        public static Guid RelativeStandardDeviation = new Guid(" E5464377-6EF6-4E18-81FB-02D5961A488C");
        public static Guid Variance = new Guid(" 219700C8-5F34-461F-B16A-51DB95010CF4");
        /// <summary>
        /// PassFailParameterId1 to PassFailParameterId3 are three numbered keys. Their values are
        /// unrelated literals rather than a sequence, so no id can be derived from another by
        /// arithmetic on the index.
        /// </summary>
        public static Guid PassFailParameterId1 = new Guid(" {C13DB3D9-8B33-4A29-B080-301FA57837DD}");
        public static Guid PassFailParameterId2 = new Guid(" {60CF2E3D-DD6D-4388-B418-10D25570288B}");
        public static Guid PassFailParameterId3 = new Guid(" {8EDB6FD4-516F-4E65-8461-DC68F80DB0F5}");
        /// <summary>
        /// Four WaxContent identifiers, followed by three AtMisIsoTime temperature keys and several
        /// check and drift keys, all standalone.
        /// </summary>
        public static Guid WaxContentType = new Guid(" {F2F97C15-5803-4635-BAC6-869CEFC8DE96}");
        public static Guid WaxContentTotal = new Guid(" {D7F2C27F-3EA1-44CE-8F18-44D6CCC456BF}");
        public static Guid WaxContentAt0F = new Guid(" {B18325E7-11B1-4CB4-AF93-277648ACB8CF}");
        public static Guid WaxContentAppearanceTemperature = new Guid(" {1954C5D9-A685-4751-847F-351D125A8BDE}");
        public static Guid SampleTemperatureAtMisIsoTime = new Guid(" {551baaaf-c166-44e3-b0e2-b6dae6dcf3a4}");
        public static Guid MidheaterTemperatureAtMisIsoTime = new Guid(" {f06bbdab-7edd-45db-8c4a-60aa9bc745cc}");
        public static Guid HeaterTemperatureAtMisIsoTime = new Guid(" {f4b193c6-b473-4a2a-84a0-cd2b305d485f}");
        /// <summary>
        /// TemperatureCheck20 carries a number in its name only; the class does not use that number
        /// in any computation.
        /// </summary>
        public static Guid TemperatureCheck20 = new Guid(" {4bf8d1e8-3891-4eec-aa2b-2baa1fb9a8b9}");
        public static Guid TemperatureDifferenceOverIso = new Guid(" {f60db31c-b219-4217-8564-3367b4712b40}");
        public static Guid MaxMinDifference = new Guid(" {0f1a9d5f-60f5-4272-bdb4-399b2de2c962}");
        public static Guid DimensionChangeDriftOver10Sec = new Guid(" {8eea124a-49f6-4ba2-a6d1-c5eac5d10480}");
        public static Guid DimensionDriftTolerance = new Guid(" {506d1102-1b4d-4e49-b5e5-88c1a4418e1e}");
        public static Guid DimensionDrift = new Guid(" {44bde0d0-14f1-4d71-bbaf-94d74c5a621b}");
        /// <summary>
        /// The three Magnitude-related identifiers must be referenced by their exact declared
        /// spellings, since identifier lookup is by exact name.
        /// </summary>
        public static Guid SignalChangeOverMagitudeValue = new Guid(" {a9aacdf2-1387-4d16-a466-8530b45897ac}");
        public static Guid SignalMaxOverMagnitude = new Guid(" {ac7f793d-dc6a-4eb4-906f-cbcf672cf3cc}");
        public static Guid SignalMinOverMagnitude = new Guid(" {074ecd05-7d7b-4425-8643-b09fd8448480}");
        /// <summary>
        /// DSCAutoSummary is followed by three blocks of seven enthalpy fields (Present, plain,
        /// Unsigned, Normalized, NormalizedUnsigned, PeakTemperature, OnsetX) for indices 1 to 3.
        /// Two blocks of three Tg fields follow for indices 1 and 2, for 27 numbered fields in all.
        /// </summary>
        public static Guid DSCAutoSummary = new Guid(" {2ED0FBFE-99A8-4380-8CC1-7AE3A1ACAFD1}");
        public static Guid DSCAutoEnthalpyPresent1 = new Guid(" {7728E474-3ED6-4A4B-B702-3277003F1CAF}");
        public static Guid DSCAutoEnthalpy1 = new Guid(" {31E4BEA8-3A12-439C-83DB-B528DB899FB0}");
        public static Guid DSCAutoEnthalpyUnsigned1 = new Guid(" {5DE67448-E369-4151-8D0A-EBD5B493F7CD}");
        public static Guid DSCAutoEnthalpyNormalized1 = new Guid(" {1126F3A0-2064-4D96-B3D0-8EABFFC6A8DC}");
        public static Guid DSCAutoEnthalpyNormalizedUnsigned1 = new Guid(" {EF42D8F7-E084-44AC-B1F9-4FDAD2DD691D}");
        public static Guid DSCAutoEnthalpyPeakTemperature1 = new Guid(" {20B7F444-0288-48E4-87C5-92967C3C5053}");
        public static Guid DSCAutoEnthalpyOnsetX1 = new Guid(" {22B6042B-8B3F-4870-ACC1-F8D38E5162AB}");
        public static Guid DSCAutoEnthalpyPresent2 = new Guid(" {BBFC8CB4-2A02-4C3F-8883-4B70A56923E2}");
        public static Guid DSCAutoEnthalpy2 = new Guid(" {54B14027-81F4-4898-9314-90F00AC4E581}");
        public static Guid DSCAutoEnthalpyUnsigned2 = new Guid(" {2AAFDD77-A71C-420E-AD9B-39EE5DEDAE7A}");
        public static Guid DSCAutoEnthalpyNormalized2 = new Guid(" {12329549-D925-4F84-9580-5302DD78EEA9}");
        public static Guid DSCAutoEnthalpyNormalizedUnsigned2 = new Guid(" {DE797E24-E084-46AA-A6CD-393DDF10E168}");
        public static Guid DSCAutoEnthalpyPeakTemperature2 = new Guid(" {4D2BBBF1-6B0B-4E01-B0F1-B312D84EE2E8}");
        public static Guid DSCAutoEnthalpyOnsetX2 = new Guid(" {947C4807-03C3-4FA4-8C58-D099258A950A}");
        public static Guid DSCAutoEnthalpyPresent3 = new Guid(" {07CC0645-06E9-4779-BB25-E9849E3182E6}");
        public static Guid DSCAutoEnthalpy3 = new Guid(" {FA81E44F-0073-4D7A-BC3E-4F22E8CE37D2}");
        public static Guid DSCAutoEnthalpyUnsigned3 = new Guid(" {BAF0DB44-38C9-4F43-8D62-671995AB6923}");
        public static Guid DSCAutoEnthalpyNormalized3 = new Guid(" {686386A1-CE72-4904-85AF-7113A54D6239}");
        public static Guid DSCAutoEnthalpyNormalizedUnsigned3 = new Guid(" {AFA8F7EF-35D5-4402-8ABC-D03B8CBD0C51}");
        public static Guid DSCAutoEnthalpyPeakTemperature3 = new Guid(" {8E0C4681-AC55-42EF-8AAC-59F8BB048F4D}");
        public static Guid DSCAutoEnthalpyOnsetX3 = new Guid(" {906977B7-A07E-4395-9D4D-4FA737510926}");
        /// <summary>
        /// The Tg blocks use three fields per index (Present, MidPoint, MidPointType), fewer than
        /// the enthalpy blocks above, so the two kinds of block are not interchangeable by
        /// position.
        /// </summary>
        public static Guid DSCAutoTgPresent1 = new Guid(" {2B97DAD8-6FE6-4940-83DB-EAB9E13C4A09}");
        public static Guid DSCAutoTgMidPoint1 = new Guid(" {9E280C26-986E-48C7-81E5-D9F6F59CE88F}");
        public static Guid DSCAutoTgMidPointType1 = new Guid(" {B2C1C49A-F58F-4387-94BF-D606B4E13571}");
        public static Guid DSCAutoTgPresent2 = new Guid(" {80C53B8D-84F2-4325-B189-47952373D483}");
        public static Guid DSCAutoTgMidPoint2 = new Guid(" {52F0901A-4730-49E4-B73A-D3E88782C123}");
        public static Guid DSCAutoTgMidPointType2 = new Guid(" {BC1CFA1B-E716-4F30-B8DB-DABFA0B96A39}");
        /// <summary>
        /// LangmuirConstant through SaIsoThermTemperature are a run of standalone keys.
        /// GABParamK/GABParamC and DLPCoeff1 to DLPCoeff4 are the only numbered or lettered
        /// subgroups inside it.
        /// </summary>
        public static Guid LangmuirConstant = new Guid(" {A09B6C0E-E29C-46B4-9076-AF9E57347AC8}");
        public static Guid MonolayerCapacity = new Guid(" {8CC886EB-D812-48B7-B2E8-01234C9A3243}");
        public static Guid SaAbsorbateMolecularWeight = new Guid(" {52aad6a4-eef8-4809-a42c-80225c6eb45a}");
        public static Guid SaAbsorbateCrossSectionalArea = new Guid(" {b763bb49-d945-4440-99d0-87cc89998652}");
        public static Guid SaSurfaceArea = new Guid(" {E08415A5-ADE1-45FE-8DF4-93C1145DDBAB}");
        public static Guid HenryConstant = new Guid(" {8821E046-35BA-4D55-9888-FD08C3D1EE59}");
        public static Guid GABParamK = new Guid(" {fc1d4ffe-be06-4aea-ae79-7bb0c80a29c2}");
        public static Guid GABParamC = new Guid(" {ba4b9fe1-faef-4d57-bcf6-5530fe646390}");
        public static Guid SaKineticsInitialWeightPercent = new Guid(" {5ad8e0e0-c124-4b77-ab24-b694ab417503}");
        public static Guid SaKineticsWeightChange = new Guid(" {2f891ddf-09d9-4a53-8d9d-8b51575cf1f3}");
        public static Guid SaKineticsRateConstant = new Guid(" {97557bb6-e589-4ba4-ad5f-a16906b7dd8f}");
        public static Guid BETConstant = new Guid(" {c255b720-c7fc-43d0-b9e7-bf159069cb23}");
        public static Guid SaNetHeatOfAdsorption = new Guid(" {caa112bf-5663-4044-b1cf-04e76dabd46f}");
        public static Guid DLPCoeff1 = new Guid(" {515a5a64-3112-488a-a400-e52fffb51ec6}");
        public static Guid DLPCoeff2 = new Guid(" {2bdf85ac-6c12-412f-afd3-eb66bf3a71c6}");
        public static Guid DLPCoeff3 = new Guid(" {69b12b8e-073e-4937-8496-d22426722394}");
        public static Guid DLPCoeff4 = new Guid(" {50633ced-c9b0-4e22-9e00-9902757c5749}");
        public static Guid SaIsoThermTemperature = new Guid(" {21052f5a-5ee6-43d3-9add-9d71adf3388b}");
        /// <summary>
        /// ConversionPercentage, TimeAtConversionPercentage, ModulusAtConversionPercentage and the
        /// Min/Max conversion modulus keys form a group of five.
        /// </summary>
        public static Guid ConversionPercentage = new Guid(" {B1266858-4605-4EB1-A8CB-D803A28047B8}");
        public static Guid TimeAtConversionPercentage = new Guid(" {1A8303EF-F7E4-4108-B190-0CD4E95F7C17}");
        public static Guid ModulusAtConversionPercentage = new Guid(" {B7B7E729-1025-49D6-B0B4-4B4EEE6DE584}");
        public static Guid MinConversionModulus = new Guid(" {023157BD-4A8E-4054-B5AB-C7EFAE16952E}");
        public static Guid MaxConversionModulus = new Guid(" {81AF49D8-4844-4D23-9A96-8D8DE1CB202B}");
        /// <summary>
        /// CurveYInput and RMSE are written without braces, like the early fields. CurveYInput is a
        /// different value from CurveY.
        /// </summary>
        public static Guid CurveYInput = new Guid(" C1EA9CC2-32D1-4824-A32B-38AA88C65C6E");
        public static Guid RMSE = new Guid(" c0012737-3a72-45b4-b388-e4bf7ed868dd");
        /// <summary>
        /// The four TMAReset_ identifiers parallel the TGAReset_ group in naming only. They have
        /// their own distinct literals.
        /// </summary>
        public static Guid TMAReset_DimensionChange = new Guid(" {B1795A7D-8603-4A52-B5E1-B3F2D06853C2}");
        public static Guid TMAReset_NormalizedDimensionChange = new Guid(" {A507310B-A243-48ED-B6C8-C4C895CD3735}");
        public static Guid TMAReset_DesiredNormalizedDimensionChange = new Guid(" {22F10AAD-6B8F-4246-A223-B282C5143F94}");
        public static Guid TMAReset_InitialLength = new Guid(" {318CB93F-A6DF-4B75-959F-02EDCBE62FF8}");

        // Powder Analysis
        public static Guid PowderAnalysisShearPeakStress = new Guid(" {1F32FD93-F434-4F7E-A49C-6F5FCA88762A}");
        /// <summary>
        /// The powder-analysis stress identifiers continue from the unnumbered first line of the
        /// group. Each stress and its normal stress are separate keys.
        /// </summary>
        public static Guid PowderAnalysisNormalStressAtShearPeakStress = new Guid(" {3A322731-F7A8-491F-A534-8C7B986633C0}");
        public static Guid PowderAnalysisPreshearSteadyStateStress = new Guid(" {2164B72D-5867-4B1D-A753-03CAAC3D1844}");
        public static Guid PowderAnalysisNormalStressAtPreshearSteadyStateStress = new Guid(" {03097008-3046-4D01-90F4-BB6E575F47F9}");
        public static Guid PowderAnalysisTemperature = new Guid(" {D1E6773F-F81D-4D1F-9E58-FE6D41AD07A4}");
        /// <summary>
        /// Fifteen YieldLocus identifiers follow, covering derived strengths, three friction-angle
        /// variants, a tangent point as an X/Y pair, max, slope, intercept and preshear values,
        /// plus a prorating setting.
        /// </summary>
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
        public static Guid YieldLocusPreshearNormalStress = new Guid(" {3060BDCC-F5D2-4C6C-A8AA-C4099989BF46}");
        public static Guid YieldLocusPreshearStress = new Guid(" {48D39E0A-CF4E-4616-A16D-E166C5842B5D}");
        public static Guid YieldLocusShearDataProrating = new Guid(" {E8AD64A3-6CBD-4937-BD91-8FF51847924B}");

        // FindPeaks
        public static Guid FindPeaks_Peak1Found = new Guid(" {1404BAF9-B570-4540-8BEA-1461412C49C0}");
        /// <summary>
        /// The FindPeaks block holds five groups of three fields (Found, Y, X) for peaks 1 to 5,
        /// and the group for peak 1 begins on the unnumbered line above. Within each group Y is
        /// declared before X, the reverse of most X/Y pairs in the class, though declaration order
        /// does not affect the values.
        /// </summary>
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

        /// <summary>
        /// The three total-energy keys, the flowability step type and the two flowability indices
        /// are standalone. PowderFlowabilityRateIndex is a different key from CalculateRateIndex
        /// near the top.
        /// </summary>
        public static Guid PowderAnalysisTotalFlowEnergy = new Guid(" {9D0795D2-9CE0-47C5-9EB8-B498508A2A3B}");
        public static Guid PowderAnalysisTotalTorqueEnergy = new Guid(" {2200C780-0589-4E0D-9F64-F395E5446FFA}");
        public static Guid PowderAnalysisTotalForceEnergy = new Guid(" {E28F395D-409A-468D-8BEA-FC0CA3BAFCA0}");
        public static Guid PowderAnalysisFlowabilityStepType = new Guid(" {0695DFBC-747E-4CD4-8B69-5475B77A0266}");
        public static Guid PowderFlowabilityStabilityIndex = new Guid(" {D827172C-1129-4308-B08A-3AE172F97C7E}");
        public static Guid PowderFlowabilityRateIndex = new Guid(" {1D12F699-4722-44D7-A6E2-F4F1FB2E74B7}");
        /// <summary>
        /// The wall-friction angle, slope and intercept are three keys. The angle's literal is
        /// lowercase inside braces, which parses the same as uppercase.
        /// </summary>
        public static Guid PowderAnalysisWallFrictionAngle = new Guid(" {9c5778bd-fd59-445a-84ed-b581ba719b9f}");
        public static Guid PowderAnalysisWallFrictionSlope = new Guid(" {BBD6C7AF-BDED-4336-A7D4-12E16277A0E6}");
        public static Guid PowderAnalysisWallFrictionIntercept = new Guid(" {DFCBFD77-DFD3-4608-A00E-BAFD0DCE5C13}");
        /// <summary>
        /// PowderCompressibility and PowderCompressibilityAtX close the powder identifiers.
        /// </summary>
        public static Guid PowderCompressibility = new Guid(" {09858A44-DCB0-4885-818C-E5CEB406BDA1}");
        public static Guid PowderCompressibilityAtX = new Guid(" {5A785A99-56A3-4FBD-A750-025417F447DD}");

        // RheologyTg
        public static Guid RheologyTg_Summary = new Guid(" {3A4A3310-5A04-4166-A659-982BA7AF2A3D}");
        /// <summary>
        /// After the unnumbered RheologyTg_Summary line come three groups of six fields
        /// (TransitionFound, StorageModulusOnsetX, LossModulusPeak X/Y, TanDeltaPeak X/Y) for
        /// indices 1 to 3.
        /// </summary>
        public static Guid RheologyTg_TransitionFound1 = new Guid(" {99EDB576-87F2-4649-B27D-911F0052CFE8}");
        public static Guid RheologyTg_StorageModulusOnsetX1 = new Guid(" {1F5B4B0D-B0EA-405C-AEDE-DB9F983E9481}");
        public static Guid RheologyTg_LossModulusPeakX1 = new Guid(" {12DA6AE2-55BC-4A6F-B0FF-097C291BCC8A}");
        public static Guid RheologyTg_LossModulusPeakY1 = new Guid(" {B1686283-D0D2-4F35-88A6-C6E0EF36706D}");
        public static Guid RheologyTg_TanDeltaPeakX1 = new Guid(" {94AF52CB-6B17-4CB2-A18E-A80D212004B4}");
        public static Guid RheologyTg_TanDeltaPeakY1 = new Guid(" {8663A891-C8EB-4AC5-AFF2-54A3D9A984AF}");
        public static Guid RheologyTg_TransitionFound2 = new Guid(" {105A5384-2595-4250-8FD6-336F5285E417}");
        public static Guid RheologyTg_StorageModulusOnsetX2 = new Guid(" {E47A0977-8D26-4D72-AC67-ADEF520A6173}");
        public static Guid RheologyTg_LossModulusPeakX2 = new Guid(" {4DD68213-A5AE-42A3-B014-74C522F84FB4}");
        public static Guid RheologyTg_LossModulusPeakY2 = new Guid(" {AB9F9559-1A55-463B-A51D-250FF7FB6C0D}");
        public static Guid RheologyTg_TanDeltaPeakX2 = new Guid(" {904071A5-B66C-404E-90C2-3D2EA025D6E1}");
        public static Guid RheologyTg_TanDeltaPeakY2 = new Guid(" {FA92C001-4936-435A-A432-ADAA37FC3408}");
        public static Guid RheologyTg_TransitionFound3 = new Guid(" {25CFA684-6F1F-412B-AE75-BF3D1A2DCDE7}");
        public static Guid RheologyTg_StorageModulusOnsetX3 = new Guid(" {8667AB57-8841-471D-9F38-2E40739149DA}");
        public static Guid RheologyTg_LossModulusPeakX3 = new Guid(" {403A076C-905E-4D2F-B510-46A376DBE04E}");
        public static Guid RheologyTg_LossModulusPeakY3 = new Guid(" {09CD6939-2CF5-486E-BAAC-EB0B55369A41}");
        public static Guid RheologyTg_TanDeltaPeakX3 = new Guid(" {4A7502C4-F32E-40AE-821F-F449B09234F7}");
        public static Guid RheologyTg_TanDeltaPeakY3 = new Guid(" {6D38A897-3874-4760-8EBB-E5B940D147CE}");

        /// <summary>
        /// These two percent variants belong with the four Change identifiers declared much
        /// earlier; together the family has six keys.
        /// </summary>
        public static Guid ChangeNormalizedPercent = new Guid(" {6608E28E-FED4-4157-9D80-9C978B93E1EF}");
        public static Guid ChangeNormalizedPercentUnsigned = new Guid(" {92D246B1-51A4-4DC1-933A-DE8A811B680F}");

        //Stress Strain
        public static Guid YieldStrengthIntercept = new Guid(" {6591E27F-B0BD-4EF8-A9CE-E89947352145}");
        /// <summary>
        /// The stress-strain block starts on the unnumbered line above and runs to
        /// YieldOffsetStrain. YieldStrength here, OffsetYieldStrength and YieldOffsetStrain are
        /// three distinct keys despite their similar names.
        /// </summary>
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
        /// <summary>
        /// Four modulus keys (Youngs, Chord, Secant, Tangent) are followed by ModulusStress and
        /// ModulusStrain, each independent of MonotonicModulus above.
        /// </summary>
        public static Guid YoungsModulus = new Guid(" {8C2DAD3C-BBE4-4E65-AE9D-77B2EF1099EE}");
        public static Guid ChordModulus = new Guid(" {532DBB7C-3EEC-4D40-95FF-B0C7824B25D8}");
        public static Guid SecantModulus = new Guid(" {51CF9D00-B3B3-46E7-8709-4E8AFA090CE0}");
        public static Guid TangentModulus = new Guid(" {FDC1C6A8-0ED3-4659-810A-1FF8E7C9C541}");
        public static Guid ModulusStress = new Guid(" {6920EC1C-98F5-490C-B097-A0DD1077B7EB}");
        public static Guid ModulusStrain = new Guid(" {DC8B00CC-6C4D-4978-8D56-81D5BE0734B3}");
        public static Guid YieldOffsetStrain = new Guid(" {4C352CC2-C8DC-478D-88C5-2C6D94C04E79}");

        //Monotonic Tensile
        public static Guid MonotonicModulusType = new Guid(" {68A8092C-629A-4228-9F03-5C165624173D}");
        /// <summary>
        /// Following the unnumbered MonotonicModulusType, yield results come in stress/strain pairs
        /// for extension-under-load, first maximum and four YPE points, and one YPE elongation
        /// value ends the run.
        /// </summary>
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
        /// The ASTME3076 identifiers open with one Result key. Then come three metric blocks, each
        /// starting with a Passed flag: the first data metric has five more keys, the first fit
        /// metric five and the second fit metric two.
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

        //Creep
        public static Guid TRxxDeviationThresholdPercentage1 = new Guid(" {25AE70F7-1A08-4DEE-B670-E589B30F0E48}");
        /// <summary>
        /// The TRxx block, begun on the unnumbered line above, has three numbered fields for each
        /// of threshold percentage, deviation X and active flag, nine in all, for indices 1 to 3.
        /// </summary>
        public static Guid TRxxDeviationThresholdPercentage2 = new Guid(" {6D71CDD8-C012-4909-9278-B2E4CE5D8B6C}");
        public static Guid TRxxDeviationThresholdPercentage3 = new Guid(" {E366C881-9CBD-48D4-95AC-5A6F3843FE13}");
        public static Guid TRxxDeviationX1 = new Guid(" {84862068-976F-4BFB-9DC0-23ED511B756C}");
        public static Guid TRxxDeviationX2 = new Guid(" {30D6DC3D-F517-4530-BE2A-9D13C858B73B}");
        public static Guid TRxxDeviationX3 = new Guid(" {B2748482-4589-4EB8-90EC-2ED33AF1D65B}");
        public static Guid TRxxDeviation1Active = new Guid(" {C0F275C0-0753-4A8D-ADC4-881850FA6BA3}");
        public static Guid TRxxDeviation2Active = new Guid(" {CE19EBA8-F402-4410-9D52-19AA09BBC7BA}");
        public static Guid TRxxDeviation3Active = new Guid(" {C9A4EFAF-4EFC-40AE-B7C6-FE5572FAF0AA}");

        /// <summary>
        /// The Time/Temperature pairs from here to EndTemperature complete the earlier X/Y pairs
        /// for signal max, signal min, signal change, endset and end. Each pair adds two keys with
        /// fresh literals.
        /// </summary>
        public static Guid SignalMaxTime = new Guid(" {A90BC01A-720B-4644-B64C-412DA0A016F7}");
        public static Guid SignalMaxTemperature = new Guid(" {CF06B4FE-F321-4CB3-9C67-511179B87597}");

        public static Guid SignalMinTime = new Guid(" {D1B3959C-96CC-44DA-AA1F-66783AF7E66E}");
        public static Guid SignalMinTemperature = new Guid(" {8F8A0831-A8E2-4C24-9812-F1B4C3941776}");

        public static Guid SignalChangeTime = new Guid(" {17C6EB43-E8D9-41E9-B726-50FB67A21B6E}");
        public static Guid SignalChangeTemperature = new Guid(" {E4AC9B54-2CE6-4B8D-9768-25FCE3D00AE0}");

        public static Guid EndsetTime = new Guid(" {BD4C452D-9365-4DF0-BE54-F2DB282B5C23}");
        public static Guid EndsetTemperature = new Guid(" {CB66D1B1-A6F4-44D7-818F-FE8AA4CE0306}");

        public static Guid EndTime = new Guid(" {17CDA01B-1A05-4D9A-9307-AEB3847271A3}");
        public static Guid EndTemperature = new Guid(" {94506650-D5D8-497E-A40E-4A33C814695C}");

        /// <summary>
        /// NumPeaksToFind and the three Use flags are standalone settings. The four index fields
        /// after them come as left/right pairs for the fit range and the first curve fit.
        /// </summary>
        public static Guid NumPeaksToFind = new Guid(" {C9C41B45-09B8-46E0-949C-F9CD1DBF0102}");
        public static Guid UseSkewedGaussianCurve = new Guid(" {B99B21B6-9E4F-4CB0-9803-60407290760C}");
        public static Guid UseNegativeAmplitude = new Guid(" {D3804B67-A455-4D92-A325-632A90066948}");
        public static Guid UseSlope = new Guid(" {B621F654-5B2D-4B20-93A2-3D6EF87396CA}");
        public static Guid FitRangeLeftXIndex = new Guid(" {895B9DF4-3F4E-4069-B08F-440D332FE38F}");
        public static Guid FitRangeRightXIndex = new Guid(" {880596E1-FB3D-4739-A500-20EC48482144}");
        public static Guid FirstCurveFitLeftXIndex = new Guid(" {01019E7E-72F0-4A47-8FDF-5D3D26FDB195}");
        /// <summary>
        /// No initializer reads another field, so a new identifier can be added anywhere. It only
        /// has to be a valid Guid string, and its value should not repeat an existing one, or the
        /// two fields would compare equal and be indistinguishable.
        /// </summary>
        public static Guid FirstCurveFitRightXIndex = new Guid(" {7DFF167C-0135-40DA-881A-AAF5A7D33620}");
    }
}
