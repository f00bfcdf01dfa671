/*
 * Supplies a fixed table of Guid keys, one per named variable, data channel, per-channel peak and
 * valley reading, and test-setup setting, so other code can refer to a variable by a stable
 * identifier rather than by its name. Each key is built once, when the type is first initialized,
 * by parsing its literal with the Guid string constructor. Nothing in the class reads or changes
 * the keys afterward. The class holds no instance state, so callers reach every field through the
 * type name. A literal that fails to parse would stop initialization and make every field in the
 * type unavailable, not just that one.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    /// <summary>
    /// This class defines constants for Variables.
    /// 
    /// Each constant is a per variable Guid that is the key to use
    /// that variable.
    /// 
    /// </summary>
    public class ElectroForceVariableConstants
    {
        /// <summary>
        /// Protected rather than private, so outside code cannot create an instance but a derived
        /// class still can. An instance would carry no data of its own, since every field declared
        /// here is static.
        /// </summary>
        protected ElectroForceVariableConstants() { }
        /// <summary>
        /// The literal keeps a leading space. The Guid string constructor trims surrounding
        /// whitespace and reads hex digits in either case, so this yields the same value as the
        /// text without the space. A malformed literal here or anywhere below throws
        /// FormatException during type initialization. Callers then see TypeInitializationException
        /// on their first access to any field of the class.
        /// </summary>
        public static Guid MeasuredOvenTemp = new Guid(" F0CA7F53-3408-43FB-ADB4-CE4A92DFFE37"); 
        /// <summary>
        /// DesiredTemp and MeasuredOvenTemp have different Guids, so a setpoint and a reading never
        /// share an entry in a Guid-keyed store. The same holds for every Desired key below and its
        /// un-prefixed counterpart, such as DesiredMeanStrain and MeanStrain.
        /// </summary>
        public static Guid DesiredTemp = new Guid(" 77270AA1-C1B9-4B0D-A354-0775B7B7E6D1"); 
        public static Guid DesiredGap = new Guid(" C8449EC0-45F3-4B60-82ED-83CEA4B27EEE"); 
        public static Guid DisplacementTHDN = new Guid(" 4D38A616-37E2-416D-9893-DA2335516BDD"); 
        public static Guid LoadTHDN = new Guid(" EB6C6B93-E360-4761-A121-8E845AC469FB"); 
        public static Guid DwellAtMean = new Guid(" 5E7AA752-9BBC-441C-AF6C-D4E79F075E82"); 
        /// <summary>
        /// Each name here is a separate key with no ordering or numbering between them. Field order
        /// only sets the order in which the keys are parsed during initialization and has no effect
        /// on their values.
        /// </summary>
        public static Guid PreCycles = new Guid(" 02B5C7D2-61AA-4847-A4DB-BA18036C469B"); 
        public static Guid DwellAtTemp = new Guid(" 07C16350-7FE4-4B9D-966C-633F4EAB9013"); 
        public static Guid HoldValueDwell = new Guid(" 80160C91-FBC2-4FF0-814C-C97CAF8161DF"); 
        /// <summary>
        /// DesiredLoadGap with LoadHoldValue, and DesiredDispGap with DispHoldValue, give the load
        /// and displacement forms of a setting their own keys. DesiredGap and HoldValueDwell are
        /// different keys again. A value stored under one of these is not found under any of the
        /// others.
        /// </summary>
        public static Guid DesiredLoadGap = new Guid(" 7DD1EB8C-163D-4E74-A67B-D0C2D55BB4AC"); 
        public static Guid LoadHoldValue = new Guid(" BAD2787E-40F4-43D9-BF31-D3CF6201D3A3"); 
        public static Guid DesiredDispGap = new Guid(" D72831F5-0553-445B-84B1-3D2355DEA98C"); 
        public static Guid DispHoldValue = new Guid(" E3F18704-E0CC-43AA-AA10-666D0242E908"); 
        /// <summary>
        /// Only the key is fixed here. What kind of value is stored under ShapeTypeEnum or
        /// ProcedureGeomMaskBits, and how it is read, is decided by the code that stores it, since
        /// a Guid carries no type information.
        /// </summary>
        public static Guid ShapeTypeEnum = new Guid(" 68F670F6-A416-4648-8038-DFE75A993EF9"); 
        public static Guid ClampEquationSet = new Guid(" B93E2C5B-E9FB-43E9-B3FB-25DE32C79DFF"); 
        public static Guid ProcedureGeomMaskBits = new Guid(" 54FE6A8A-FEC9-426E-BECA-45E79FF2CFD2"); 
        /// <summary>
        /// From here the literals use the braced form, which the constructor accepts as well as the
        /// bare hyphenated form. For example, " {2409D937-E3DE-43B1-A496-C6765E74F4B1}" and
        /// "2409d937-e3de-43b1-a496-c6765e74f4b1" give equal Guids. Compare keys as Guid values:
        /// Guid.ToString() returns the lowercase, unbraced form, which differs as text from most
        /// literals in this class.
        /// </summary>
        public static Guid DesiredMeanDeflection = new Guid(" {2409D937-E3DE-43B1-A496-C6765E74F4B1}"); 
        public static Guid MeanExtensionalStrain = new Guid(" {D54A9E26-220C-4C46-8905-027CD992685C}"); 
        public static Guid MeanStrain = new Guid(" {037B46D6-EBE8-429F-B746-E88999DC67B0}");
        /// <summary>
        /// Mean, extensional and plain strain each come as a measured key and a Desired key, and
        /// the oscillation forms have Desired keys only. That makes these separate entries, none
        /// derived from another.
        /// </summary>
        public static Guid DesiredMeanExtensionalStrain = new Guid(" {A26AA47E-C216-4ADE-8662-49AC67FDB6D9}"); 
        public static Guid DesiredMeanStrain = new Guid(" {45850939-DB50-4DDE-BB6B-67F8A25AB63A}"); 
        public static Guid DesiredOscillationExtensionalStrain = new Guid(" {FA42692F-0548-4C00-AB0C-325F2B32FA73}"); 
        public static Guid DesiredOscillationStrain = new Guid(" {4AF4343D-BF37-4527-87E9-81726CDA5240}"); 
        /// <summary>
        /// The force keys follow the same split as strain: DesiredMeanForce, MeanForce and
        /// DesiredOscillationForce are three unrelated Guids.
        /// </summary>
        public static Guid DesiredMeanForce = new Guid(" {8F186D40-4F47-4831-8221-3F677D4DFEA5}"); 
        public static Guid MeanForce = new Guid(" {112A45A3-8687-4478-BF30-4CA0598A2210}"); 
        public static Guid DesiredOscillationForce = new Guid(" {9AF2CA8A-B5E0-4C61-A727-9CFA69EF387E}"); 
        /// <summary>
        /// The stress keys repeat the strain pattern exactly: measured and Desired mean keys in
        /// extensional and plain forms, plus Desired oscillation keys. Keep the pairs distinct when
        /// adding a new quantity in this style.
        /// </summary>
        public static Guid MeanExtensionalStress = new Guid(" {449B4D08-46B2-46BC-BC95-82D669B4EFBA}"); 
        public static Guid MeanStress = new Guid(" {7693D448-B457-4AE6-B9CD-3C0D450AD2FF}");
        public static Guid DesiredMeanExtensionalStress = new Guid(" {C6330D48-91D8-48E4-A541-4153D697FF65}"); 
        public static Guid DesiredMeanStress = new Guid(" {D6056C9F-4256-42F7-9C3E-5FBBEC169000}"); 
        public static Guid DesiredOscillationExtensionalStress = new Guid(" {649DA5C8-E28D-495E-98F1-44D7423F6937}"); 
        public static Guid DesiredOscillationStress = new Guid(" {AFBC8CAC-C8B1-4F28-B9D9-75D2521FCD65}"); 
        /// <summary>
        /// DispMean, Offset and StaticDisp are distinct keys. Nothing here relates them to
        /// DesiredMeanDeflection or DesiredOscillationDisplacement below, so any link between them
        /// exists only in how other code uses the keys.
        /// </summary>
        public static Guid DispMean = new Guid(" {3F2F32F9-1D1E-4CB0-831C-3A6FF2948305}"); 
        public static Guid Offset = new Guid(" {53D815A3-642E-4694-987F-DDD473B60B9F}");
        public static Guid StaticDisp = new Guid(" {EEE04E76-D872-4875-893E-5B8305F2A5EC}"); 
        /// <summary>
        /// ControlTemp, AuxTemp, DesiredTemp and MeasuredOvenTemp are four separate keys. AuxTemp's
        /// literal is lowercase and braced, and it parses the same as an uppercase one.
        /// </summary>
        public static Guid ControlTemp = new Guid(" {35DB1320-D604-487F-9184-2BE061156017}"); 
        public static Guid AuxTemp = new Guid(" {9f3dff3a-b115-433b-a0bf-eb4a03e85deb}");
        public static Guid PretensionRatio = new Guid(" {89B491FA-E415-4951-88D4-766EB816BA6E}"); 
        public static Guid Hysteresis = new Guid(" {3F621AD4-33F7-45A7-A418-49C1C76AE719}"); 
        public static Guid DesiredOscillationDisplacement = new Guid(" {C67CA038-4595-462B-B555-4ABE713A86F8}"); 
        public static Guid CommandedForceTrackPct = new Guid(" {5F5FC381-CEFB-417B-B3AE-30ADDFA23551}");
        /// <summary>
        /// The lowercase hyphenated literals from here parse identically to the uppercase ones
        /// above, since hex case is ignored. Mixed styles in this class do not change how the keys
        /// compare.
        /// </summary>
        public static Guid EsgElapsedTime = new Guid(" ab7cb133-d271-44d1-af2e-73590922a16a");
        /// <summary>
        /// Each key named ...Channel has separate Guids from that channel's Peak and Valley keys
        /// further down. Looking up a channel's key therefore never yields its peak or valley
        /// value, and the reverse also holds.
        /// </summary>
        public static Guid DispChannel = new Guid(" fec3e7e4-fed4-4fa0-86ec-caf1aa5e706b");
        public static Guid DispCompChannel = new Guid(" e5159eac-dd8b-4cf6-8813-6453e067974b");
        /// <summary>
        /// DispCompChannelDupe has a Guid different from DispCompChannel, so the two are
        /// independent keys. Code that needs both must look each one up.
        /// </summary>
        public static Guid DispCompChannelDupe = new Guid(" 38d5266c-16b4-49f3-86e9-421479649996");
        public static Guid LoadChannel = new Guid(" 9585faff-5924-4b53-b6be-160175d2e5b2");
        public static Guid AccelChannel = new Guid(" b1cc5165-316d-41a2-8464-ecd9a0f54928");
        public static Guid Load3Channel = new Guid(" 3ea3f3cf-d8ed-4290-bfe8-44e36eacd0b5");
        /// <summary>
        /// Ch4Channel's peak and valley keys below are named Ch4Peak and Ch4Valley, without the
        /// word Channel. Building a key name by appending Peak or Valley to a channel field name
        /// would not find them.
        /// </summary>
        public static Guid Ch4Channel = new Guid(" d4aa338f-524f-41db-aad5-8ab4b1b9a369");
        public static Guid TemperatureChannel = new Guid(" 60e15d8c-ab82-4abe-b272-5d6316a01fe8");
        public static Guid DirCmdAChannel = new Guid(" d3ebadc9-70e3-49f4-ab48-ffc9f6a3bee5");
        public static Guid AccelHADSChannel = new Guid(" 49afd2db-1606-4a75-8f99-07fcad77afba");
        public static Guid LoadCompHChannel = new Guid(" aeae0f05-b3b3-40b0-80e8-cd5038833a69");
        public static Guid EStarChannel = new Guid(" 3464c14e-bbeb-479b-b0db-52fb1e7daf71");
        public static Guid EPrimeChannel = new Guid(" 7adee3c2-afcd-4a58-8ee2-8c1475bcbc17");
        public static Guid EDoublePrimeChannel = new Guid(" c8aff8e7-8031-400d-baf7-92ab07626444");
        public static Guid DeltaChannel = new Guid(" d0022f2e-6f4c-49c4-92d6-e392d7c0ef89");
        public static Guid TanDeltaChannel = new Guid(" f1d6a5b6-f1b4-435d-9d9b-9ab02cd3d38f");
        public static Guid LoadFChannel = new Guid(" 0b86df58-cf09-49dd-a3ee-9b746906d6b1");
        public static Guid AxialCmdVoltsChannel = new Guid(" be2198c3-83aa-4c74-a87c-3c1424b5e3d6");
        public static Guid AxialCmdLoadChannel = new Guid(" a4a8460c-b492-43c8-a7e7-d2fd25c54520");
        public static Guid AxialCmdDispChannel = new Guid(" 96bf0d69-6d10-40f6-b083-77a271661fd5");
        public static Guid AxialErrChannel = new Guid(" 5b0f1a28-9774-4d22-9b15-449c14de95b7");
        public static Guid AxialDrvChannel = new Guid(" e65e2664-e043-4e61-8dd2-71f0e2996891");
        public static Guid TempCmdChannel = new Guid(" 237b3c1b-e092-4030-a8de-3257fb683f4e");
        public static Guid TempErrChannel = new Guid(" dec63337-1c87-43e4-9fad-207abdfba23e");
        public static Guid TempDrvChannel = new Guid(" e82b9f0b-717b-404f-b529-80dc80db7839");
        public static Guid Load3FChannel = new Guid(" d8e8dc36-83b2-480d-8ea1-161d9f2a3bc0");
        public static Guid Load2Channel = new Guid(" a0ae068d-3bc1-4318-ab50-6aad61c868d6");
        public static Guid EpsilonONEChannel = new Guid(" 14de0bda-0d5e-4d1b-8302-b220f5cfe819");
        public static Guid T1ControlChannel = new Guid(" 092c6a2f-9bc2-48f5-b6d2-890a46086598");
        public static Guid T2ChamberChannel = new Guid(" cb33c928-28a3-40f7-b6a1-5830158e84b9");
        public static Guid ElongationChannel = new Guid(" b622282f-2ff8-4a6e-bc54-a2b0318513b7");
        public static Guid Ch2Channel = new Guid(" a2722820-527e-46b4-8108-75c5fc16ff9e");
        public static Guid Ch3Channel = new Guid(" 1604f15c-5de3-4e06-b461-815a8ae14884");
        /// <summary>
        /// TempChannel and TemperatureChannel are two keys with different Guids. Data stored under
        /// one is not visible under the other, and both have their own Peak and Valley keys.
        /// </summary>
        public static Guid TempChannel = new Guid(" 1094b8a5-d3a5-4a87-88cd-4ee454fee4f3");
        public static Guid LoadCompAcChannel = new Guid(" a1c92cbc-d7c4-4717-a833-a83771770327");
        public static Guid TorqueChannel = new Guid(" df4e86c1-9fbb-414a-a635-318c1da9658b");
        public static Guid T3_AuxChannel = new Guid(" 61f8f543-96f2-4cf1-8638-04e9f7c03c55");
        public static Guid RotationChannel = new Guid(" d10add39-8ac1-41f2-afc8-58ff42df839e");
        public static Guid DirCmdTChannel = new Guid(" aa7c5f78-0a55-4749-bb52-de17e21e803a");
        public static Guid UserCalc1Channel = new Guid(" 53565d3d-c2e6-4cf6-8fc8-06a213828d3a");
        /// <summary>
        /// UserCalc1ChannelDupe has its own Guid, distinct from UserCalc1Channel, and its own Peak
        /// and Valley pair below.
        /// </summary>
        public static Guid UserCalc1ChannelDupe = new Guid(" d8a7dba9-3583-494d-8f79-0b727353d906");
        public static Guid TorsionCmdChannel = new Guid(" ef1dbf42-e8b3-47f5-8212-fcd3a806fc7e");
        public static Guid TorsionErrChannel = new Guid(" c5a8179a-7b4f-4ca2-bbc1-6ac01a81a9a4");
        public static Guid TorsionDrvChannel = new Guid(" 62ca5d95-331d-4c65-bea2-b496a08e9a6d");
        /// <summary>
        /// Each channel key above has a matching Peak and Valley key here, two distinct Guids per
        /// channel, listed mostly in the same order. The UserCalc1 pairs come before the Temp
        /// pairs, which has no effect on lookups because each field stands alone.
        /// </summary>
        public static Guid DispChannelPeak = new Guid(" 8e29438b-bbd6-42fa-84e0-1893f1b14242");
        public static Guid DispChannelValley = new Guid(" dc1aa46c-2551-40e0-8a77-0af99b99dae7");
        public static Guid DispCompChannelPeak = new Guid(" bca9a52d-0bfb-4614-9bb8-ca47556017d5");
        public static Guid DispCompChannelValley = new Guid(" f73afc47-1393-42f3-b97e-13f73161e927");
        public static Guid DispCompChannelDupePeak = new Guid(" c826369f-a378-4b49-9a37-ff2369bd63b5");
        public static Guid DispCompChannelDupeValley = new Guid(" a23bdf5c-6c40-4edf-bfb4-be6b3bf6603b");
        public static Guid LoadChannelPeak = new Guid(" b9b2989a-e8d7-4804-8178-8bef5131e9e0");
        public static Guid LoadChannelValley = new Guid(" 813b70a9-75dc-4c56-9dd2-ab314fcf7095");
        public static Guid AccelChannelPeak = new Guid(" b573c0dc-720a-4f9d-9547-3085a6674d1c");
        public static Guid AccelChannelValley = new Guid(" 9d282746-ffd0-4c45-b99e-f1618fe11bab");
        public static Guid Load3ChannelPeak = new Guid(" a7a0503a-cc44-4fec-b28d-aff71a2e87f0");
        public static Guid Load3ChannelValley = new Guid(" 99eb88b0-6a6f-4fd0-aefb-0534097cb5a1");
        public static Guid Ch4Peak = new Guid(" 76d28ec6-94a0-4ca3-beb0-fc085a110b5c");
        public static Guid Ch4Valley = new Guid(" aef6531a-548e-48a7-a43f-baf5b07c33e1");
        /// <summary>
        /// TemperatureChannelPeak and TemperatureChannelValley belong to TemperatureChannel.
        /// TempChannel's own pair, TempChannelPeak and TempChannelValley, appears further down.
        /// </summary>
        public static Guid TemperatureChannelPeak = new Guid(" a05da738-00d0-4072-8133-ea2e70c28768");
        public static Guid TemperatureChannelValley = new Guid(" b3825503-f31a-4288-bbe1-e6a06bfc1dbf");
        public static Guid DirCmdAChannelPeak = new Guid(" a9cada9e-7e70-485a-9379-7603c0602c19");
        public static Guid DirCmdAChannelValley = new Guid(" 2aa3591d-e877-478f-96d2-c41eca87e3ca");
        public static Guid AccelHADSChannelPeak = new Guid(" dc7d056e-1cbf-4666-968f-dadbabd47e3e");
        public static Guid AccelHADSChannelValley = new Guid(" 61e16e1e-48f6-498b-92ad-b5875f65b401");
        public static Guid LoadCompHChannelPeak = new Guid(" d6b481a3-a687-4620-a328-1ea306be2ffd");
        public static Guid LoadCompHChannelValley = new Guid(" 73397a0e-f58b-4c63-9da7-5d00d24f1c15");
        public static Guid EStarChannelPeak = new Guid(" 50bdc200-bced-47cd-983b-72f928944491");
        public static Guid EStarChannelValley = new Guid(" a9424d78-0217-4272-b97d-9e581754903b");
        public static Guid EPrimeChannelPeak = new Guid(" 3b546cac-d67a-4922-b383-7610a3cf38a1");
        public static Guid EPrimeChannelValley = new Guid(" 18c88b3b-6cd0-4490-bbc9-b53298642065");
        public static Guid EDoublePrimeChannelPeak = new Guid(" 785a5884-fd6a-4017-9fae-4d7b317ee01b");
        public static Guid EDoublePrimeChannelValley = new Guid(" 2b439241-235c-4948-a275-edb046c22c52");
        public static Guid DeltaChannelPeak = new Guid(" 62a4fe0e-92f6-4094-9d6e-cb4e19a55e63");
        public static Guid DeltaChannelValley = new Guid(" 6fc1c9dd-2f37-499c-a5bc-c1d0ebcf8750");
        public static Guid TanDeltaChannelPeak = new Guid(" 28c99765-889b-4635-963f-a2bb53c98256");
        public static Guid TanDeltaChannelValley = new Guid(" 0716778f-b112-47e4-a272-fcbb396b3305");
        public static Guid LoadFChannelPeak = new Guid(" 3629466d-099b-4975-b8cd-9711ec0020f8");
        public static Guid LoadFChannelValley = new Guid(" b7d90974-ccfc-4856-bceb-8ff1450e057c");
        public static Guid AxialCmdVoltsChannelPeak = new Guid(" 98b76a3e-7f43-496d-9727-29ab599f0c0f");
        public static Guid AxialCmdVoltsChannelValley = new Guid(" fd730272-b970-472a-89ed-206f5b65f2e1");
        public static Guid AxialCmdLoadChannelPeak = new Guid(" 34991caf-8173-45b5-85b5-fbccd923f601");
        public static Guid AxialCmdLoadChannelValley = new Guid(" c6bc0d02-fc78-4bfe-b5a5-943351ccbb20");
        public static Guid AxialCmdDispChannelPeak = new Guid(" 730ad3ed-6b0c-468e-8e2f-361980479265");
        public static Guid AxialCmdDispChannelValley = new Guid(" 96df64bb-6651-4e6d-a06e-b69afc770db2");
        public static Guid AxialErrChannelPeak = new Guid(" 5967e9ac-87be-40d6-b0f4-cc3e5ffe292b");
        public static Guid AxialErrChannelValley = new Guid(" 07d363d1-dada-4f0a-8b49-9ecccd1a0080");
        public static Guid AxialDrvChannelPeak = new Guid(" a85b4ce4-ca73-4795-ac70-efc8aada8846");
        public static Guid AxialDrvChannelValley = new Guid(" 024bdf5c-341e-4df1-b81e-844788f17129");
        public static Guid TempCmdChannelPeak = new Guid(" 3a20a8e0-e3ea-4c50-9c17-d953ec11844e");
        public static Guid TempCmdChannelValley = new Guid(" 1e2e4e9a-d38a-47f8-a7c5-b89bb7782475");
        public static Guid TempErrChannelPeak = new Guid(" 9e8e4c19-55f6-4da8-a22b-ac0ed5613f6f");
        public static Guid TempErrChannelValley = new Guid(" d40aa0aa-914d-405b-a639-44445f4f185f");
        public static Guid TempDrvChannelPeak = new Guid(" c947e5fa-9dd5-435d-8cd8-f2b782b1a753");
        public static Guid TempDrvChannelValley = new Guid(" 9c843976-dddf-4439-920e-8df81c20934f");
        public static Guid Load3FChannelPeak = new Guid(" 79dc89e5-3797-42a4-a5b6-b703470aa54e");
        public static Guid Load3FChannelValley = new Guid(" 60841ae7-0c5a-4ac8-9d40-b698a3819d7e");
        public static Guid Load2ChannelPeak = new Guid(" 407f06af-ed1c-4a40-9b00-a9e3f280a9ef");
        public static Guid Load2ChannelValley = new Guid(" 052fe9f7-7565-46b5-93ae-2f4136a3085a");
        public static Guid EpsilonONEChannelPeak = new Guid(" 7695b36c-81f6-4909-883e-3c584f60515b");
        public static Guid EpsilonONEChannelValley = new Guid(" 650b1529-9e89-4a8f-ad3a-7c996bd0b016");
        public static Guid T1ControlChannelPeak = new Guid(" 1784257e-0131-42c0-b620-8eb909ea51a1");
        public static Guid T1ControlChannelValley = new Guid(" cb39a4b8-091f-416b-b8e3-515b933c0470");
        public static Guid T2ChamberChannelPeak = new Guid(" 8ab0a5ea-0173-4d46-8192-66477322b2a0");
        public static Guid T2ChamberChannelValley = new Guid(" 4b54226c-128d-46f2-8705-da04fe356db7");
        public static Guid ElongationChannelPeak = new Guid(" d9384111-ee04-410f-86fb-7de5fff53652");
        public static Guid ElongationChannelValley = new Guid(" d957c7e7-e767-482c-95ae-fb74cba94fd6");
        public static Guid Ch2ChannelPeak = new Guid(" 3f0104ff-0346-4a96-84da-f3ae9c6e42e9");
        public static Guid Ch2ChannelValley = new Guid(" a08518fc-d125-4613-80de-bf99ee0d2c61");
        public static Guid Ch3ChannelPeak = new Guid(" d076ebcf-f148-4e50-8ce2-5fe25c76c940");
        public static Guid Ch3ChannelValley = new Guid(" 1f59cb08-d55d-41c0-8e64-737411385a6c");
        /// <summary>
        /// The Dupe channel keeps its separate identity here too. UserCalc1ChannelDupePeak and
        /// UserCalc1ChannelDupeValley are not the same keys as the UserCalc1ChannelPeak and
        /// UserCalc1ChannelValley pair.
        /// </summary>
        public static Guid UserCalc1ChannelPeak = new Guid(" f6af4239-8370-4986-8b49-415e48bda297");
        public static Guid UserCalc1ChannelValley = new Guid(" 7f4c052b-282b-434f-81a6-76e772c7a512");
        public static Guid UserCalc1ChannelDupePeak = new Guid(" 4b94c3ea-9a9b-4b56-824f-ed80d532e277");
        public static Guid UserCalc1ChannelDupeValley = new Guid(" 3fbb973a-deb6-4964-8fa8-c82ccc6a95ac");
        public static Guid TempChannelPeak = new Guid(" 621fa93e-9cee-4acf-a269-d6590d9b210f");
        public static Guid TempChannelValley = new Guid(" 6bec07ac-dbcf-4376-990a-6704fb84ff21");
        public static Guid LoadCompAcChannelPeak = new Guid(" 0bdababc-79f6-49b1-875c-97dfe1861b9b");
        public static Guid LoadCompAcChannelValley = new Guid(" 2829be47-decb-4be3-8a33-c40a12b18e7a");
        public static Guid TorqueChannelPeak = new Guid(" 9bc48854-3837-4805-b598-8b7f40e03039");
        public static Guid TorqueChannelValley = new Guid(" 46725daf-cf0f-4aaf-8184-a6d2c922317e");
        public static Guid T3_AuxChannelPeak = new Guid(" 9b07deba-f072-4eca-bfb3-cfc1ec9bb6da");
        public static Guid T3_AuxChannelValley = new Guid(" 3a4fd1f5-98ec-40d8-8761-568351c78068");
        public static Guid RotationChannelPeak = new Guid(" 957c4cfe-0dee-45ae-8156-55b88ee20e38");
        public static Guid RotationChannelValley = new Guid(" cd487cd8-18bd-4b3d-ac20-832738bd1c41");
        public static Guid DirCmdTChannelPeak = new Guid(" 988580b8-4078-46bc-9772-f50a9db095b5");
        public static Guid DirCmdTChannelValley = new Guid(" fd8928d3-5635-462f-83ba-ddc54cd3c3c5");
        public static Guid TorsionCmdChannelPeak = new Guid(" 64d017ab-e074-4c6e-8064-ae3fe5f48d86");
        public static Guid TorsionCmdChannelValley = new Guid(" f9c9bc28-6082-4f55-890f-873de67c804b");
        public static Guid TorsionErrChannelPeak = new Guid(" 730123e2-f343-4aa0-a12d-a1eebef21adc");
        public static Guid TorsionErrChannelValley = new Guid(" 21f5c722-793f-4783-a350-b3c1488693d7");
        public static Guid TorsionDrvChannelPeak = new Guid(" ca537da8-a717-403f-a6d1-f21c41af19a1");
        public static Guid TorsionDrvChannelValley = new Guid(" fa39b570-388a-4751-ab96-8190a03bfac0");
        /// <summary>
        /// Keys are not limited to numeric readings. RawFileName and PointDisplayId are keyed in
        /// the same way, and the type of the value behind each key is set by the code that stores
        /// it.
        /// </summary>
        public static Guid PointDisplayId = new Guid(" 9fde1786-487b-4e76-b719-87af6e3b41d8");
        public static Guid RawFileName = new Guid(" f26c8f4a-6bce-47e7-b7c5-75f5f31855ce");
        public static Guid LinearVelocity = new Guid(" ef806bab-06ba-4dba-988d-650a48f5d55f");
        /// <summary>
        /// The zero-correction, zero-adjustment and unadjusted keys are separate entries, so an
        /// adjusted value and its unadjusted counterpart can be held side by side. This class does
        /// no arithmetic between them.
        /// </summary>
        public static Guid DisplacementZeroCorrection = new Guid(" {FCBB6E92-989B-426F-83DC-FF01DD69D6D0}"); 
        public static Guid ExtensionalStrainZeroCorrection = new Guid(" {D99D5DF8-D63B-45CA-9A5B-02FC5F130299}"); 
        public static Guid ExtensionalStrainZeroAdjustment = new Guid(" {FCDDF242-33F8-4843-908B-E1CBEAF99CB2}"); 
        public static Guid ExtensionalStressZeroAdjustment = new Guid(" {9841FD1E-546D-4CDE-ACFC-34F86A95DCE1}"); 
        public static Guid ExtensionalStrainUnadjusted = new Guid(" {928062D6-45A2-4A6C-A524-2071429409D9}"); 
        public static Guid ExtensionalStressUnadjusted = new Guid(" {3CD106EA-E023-4E81-BFF4-E8539ADB56B4}");
        /// <summary>
        /// ApexLevel1, ApexLevel2 and ApexRate each have a WhenChannelIsDisp key and a
        /// WhenChannelIsLoad key with distinct Guids. ApexLevel, ApexFrequency and ApexCycles have
        /// one key each. Nothing here maps ControlChannel to a variant, so the reading code must
        /// pick the Disp or Load key itself.
        /// </summary>
        public static Guid ApexTestType = new Guid(" de912cb3-4afc-4cdd-9cc4-e9fcae34ae06");
        public static Guid ApexLevel1WhenChannelIsDisp = new Guid(" 2F653727-299B-4763-9723-DA35D9FF4A4E"); 
        public static Guid ApexLevel1WhenChannelIsLoad = new Guid(" 8FBD9743-6BAC-4AAB-81A7-35FF5101A381"); 
        public static Guid ApexLevel2WhenChannelIsDisp = new Guid(" D6F77F81-E370-4FCB-80E6-1469EC393EDD"); 
        public static Guid ApexLevel2WhenChannelIsLoad = new Guid(" FED0BF78-CD1E-4B59-A9EE-1E37AF9DA6D1"); 
        public static Guid ApexFrequency = new Guid(" bbefb4f3-366e-41c8-b238-32596b202a93");
        public static Guid ApexCycles = new Guid(" 3264f41b-2f88-41a7-a311-34b1d2de49d8");
        public static Guid ApexRateWhenChannelIsDisp = new Guid(" 3D43F06F-72E2-4B95-9EF5-AB7411C1D1BB"); 
        public static Guid ApexRateWhenChannelIsLoad = new Guid(" 93A87F8F-211A-41F3-A8AF-08D67195D0A5"); 
        public static Guid ControlChannel = new Guid(" ba9d9a31-2ed6-49dc-ad7e-1270c2cdbc97"); 
        public static Guid ApexLevel = new Guid(" c1faaf8e-3186-4fc3-9740-6ce73eb5942b");
        /// <summary>
        /// MonotonicPreloadValue follows the same Disp and Load split as the Apex keys, with two
        /// distinct Guids. The soak set point, dwell, step type and step-enabled keys each have one
        /// key.
        /// </summary>
        public static Guid MonotonicStepType = new Guid(" 0C545A3A-8674-49AF-9573-1DD79797D324"); 
        public static Guid MonotonicStepEnabled = new Guid(" f6c72362-5556-45a6-8e42-db3affbbec25"); 
        public static Guid MonotonicPreloadValueWhenChannelIsDisp = new Guid(" A71BB0DB-C734-49E3-90FA-841197D99221"); 
        public static Guid MonotonicPreloadValueWhenChannelIsLoad = new Guid(" 7C2BC799-EEFA-4982-B785-37643A670104"); 
        public static Guid MonotonicTemperatureSoakSetPoint = new Guid(" 2b8498e0-4a18-4333-9280-caebfe3ffab9");
        public static Guid MonotonicTemperatureSoakDwell = new Guid(" 9d93308e-9ea7-40aa-ace5-dd1304e840dc");
        /// <summary>
        /// The WaveformData and WaveformSetup prefixes only group names. Each field is an
        /// independent Guid, and no structure or containment links one setting to another.
        /// </summary>
        public static Guid WaveformDataWaveType = new Guid(" a20be73e-0979-4b88-a52c-8f1253975766");
        public static Guid WaveformDataDisplayPrecision = new Guid(" 05d61ed2-a7da-4ce3-a88f-e51c2746af22");
        public static Guid WaveformDataDisplayDigits = new Guid(" 36fd4bc5-8ba5-49ed-87e1-2b9399403b27");
        public static Guid WaveformDataMoverId = new Guid(" d4504173-2489-4b60-8061-850767d8738e");
        public static Guid WaveformDataOrientation = new Guid(" b2bb0801-336b-403d-a30f-42f12257adde");
        public static Guid WaveformSetupStartFrequency = new Guid(" 7e21229a-687d-4664-816f-e873c2ee1a57");
        public static Guid WaveformSetupEndFrequency = new Guid(" ec869bf8-2968-41b6-9b74-1821b110c80f");
        public static Guid WaveformSetupDoneLevel = new Guid(" faf0d737-5dc8-437c-99dd-9bc9ab4c5591");
        public static Guid AdMoverInputChannel = new Guid(" 4013b31a-d053-46c6-b059-4db5d6c8fc31");
        /// <summary>
        /// DirectLevel1, DirectLevel2, IndirectLevel1 and IndirectLevel2 are four distinct keys,
        /// not two keys with an index. Likewise, Repeats, BlockTo, BlockMovers and the DOut keys
        /// each stand alone.
        /// </summary>
        public static Guid BlockWaveType = new Guid(" 7084e0a4-3d66-455d-99cd-23a917049b2b"); 
        public static Guid BlockSetupChannel = new Guid(" 660674b3-89ef-4645-a9ec-031f222d9626"); 
        public static Guid BlockWaveFeedback = new Guid(" 466178d8-f3e6-41b4-a579-e9fa7ec5ea48"); 
        public static Guid BlockWaveStep = new Guid(" d03516eb-f75b-455a-85d6-ef99ae2000dd"); 
        public static Guid DwellSetupDwellTime = new Guid(" 40f801c3-87c9-4290-b8f1-1df707a6d036");
        public static Guid DirectLevel1 = new Guid(" 8f0db3fe-a339-496e-add4-bfb5b644d7ce");
        public static Guid DirectLevel2 = new Guid(" 541db532-1989-442e-bbff-8d7331ab682e");
        public static Guid IndirectLevel1 = new Guid(" cc64c2da-bd4b-4956-8f31-16d3f59ed455");
        public static Guid IndirectLevel2 = new Guid(" 1599b5ae-1934-4538-9b44-4367b32e0525");
        public static Guid Repeats = new Guid(" eb6eef48-bc4f-44a4-a60f-df94e249ae5f");
        public static Guid BlockTo = new Guid(" e1e91f3a-737e-434b-8914-edfe0bb7c9c6"); 
        public static Guid BlockMovers = new Guid(" 294dbb51-03a0-471e-b2ac-a2a9da755464"); 
        public static Guid DOutLine = new Guid(" 39f88199-5535-4253-8502-a60cbd19339a");
        public static Guid DOutState = new Guid(" 4a12055b-8772-4896-8313-aa0f279cb3cf");
        /// <summary>
        /// Ls1TestType and ApexTestType are separate keys with different Guids, so each test-type
        /// value is stored apart from the other.
        /// </summary>
        public static Guid Ls1TestType = new Guid(" 07779A2E-58B1-4310-86EC-ECADDE7AD9FE");

        /// <summary>
        /// DebugChannel1 through DebugChannel5 are five separate fields with unrelated Guids. There
        /// is no array or formula behind them, so a caller choosing one by number must map each
        /// number to its field itself.
        /// </summary>
        public static Guid DebugChannel1 = new Guid(" 967f11e0-a32b-4488-ad0a-6ffba51cbeab");
        public static Guid DebugChannel2 = new Guid(" f3ce4644-a6bc-4fa5-ab33-f5d0e4d59edc");
        public static Guid DebugChannel3 = new Guid(" 1cb63975-6f25-4191-bad7-dd483ee255ce");
        public static Guid DebugChannel4 = new Guid(" accc2c9d-835b-4f99-a964-63893ace385c");
        public static Guid DebugChannel5 = new Guid(" 7b4cd542-2a0d-4082-99f1-f86ff8a7c86d");

        /// <summary>
        /// ExtensionalStrainExtensometer, ExtensionalStrainFromDisp and UseExtensometerStrain are
        /// three distinct keys. This class holds no link between them, so any choice between the
        /// two strain sources is made by code that reads these keys.
        /// </summary>
        public static Guid ExtensionalStrainExtensometer = new Guid(" {C075AFC0-C1A6-4792-93A2-DA9100374967}"); 
        public static Guid ExtensionalStrainFromDisp = new Guid(" {772864F5-1CEF-4BD2-B692-94AD823AF76F}"); 
        public static Guid AxialCount = new Guid(" {729034C1-A0E7-4918-A1FC-F0FC468C107C}"); 
        public static Guid UseExtensometerStrain = new Guid(" {62CA2C1D-0365-45A3-B40E-47B90D7E62AD}"); 
        /// <summary>
        /// To add a key, append another static Guid built from a new literal. Reusing an existing
        /// literal would make two names equal keys, because nothing here checks that the values are
        /// unique.
        /// </summary>
        public static Guid SpecimenDirection = new Guid(" {74017A24-9722-433E-93EF-3D46447CBB4A}");
    }
}
