namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Single-bit flags, so several can be set in one status word; test each with a bitwise AND
    /// rather than equality.
    /// </summary>
    public enum TempStatBitDef : int
    {
        TempCmdExe      = 0x00000001,
        OnTemp          = 0x00000002,
        TempLow         = 0x00000004,
        TempHi          = 0x00000008,
        LN2Rdy          = 0x00000010,
        GasOk           = 0x00000020,
        OvenClosed      = 0x00000040,
        OvenNotPark     = 0x00000080,

        /// <summary>
        /// Bits between 0x100 and 0x1000 are not assigned here, so a status word showing them
        /// cannot be named by this enum.
        /// </summary>
        FillCmd			= 0x00002000,

        /// <summary>
        /// Fault bits start at 0x00010000, so a mask of 0xFFFF0000 covers every error condition
        /// defined below.
        /// </summary>
        Error           = 0x00010000, // error bit
        OverUserTemp    = 0x00020000, // User defined over temperature limit
        LowPressure     = 0x00040000,
        CircError       = 0x00080000, // user temperature recalculation error - circulator only
    }

    /// <summary>
    /// Values are explicit and gapped at 21 to 31, so they can be stored or sent as integers;
    /// renumbering would misread saved values.
    /// </summary>
    public enum TempDeviceType : int
    {
        Unknown = 0,
        None = 1,
        OvenAir   = 2,
        OvenGas   = 3,
        OvenLN2   = 4,
        OvenLN2Air = 5,
        OvenLN2Gas = 6,
        OvenOff = 7,
        Bath = 8,
        Peltier = 9,
        EHP = 10,
        PeltierCou = 11,
        // these are for DMA ONLY
        DmaFurnace =12,
        DmaPurge = 13,
        DmaNPC = 14,
        DmaGCA = 15,
        DmaACS2=16,
        DmaACS3=17,
        DmaACS4=18,
        DmaRH = 19,
        DMARHInvld = 20,

        // these are for RSA only
        RSAImmersion = 32, // RSA does not have any attached controller. Use 32 for the python script.

        // flow-controlled ovens (FCO)
        UsaFcoHt = 33,
        UsaFcoHtUni = 34,
        UsaFcoImsnLn2 = 35,
        UsaFcoLt = 36,
        UsaFcoLtLN2 = 37,
        UsaFcoLtOrg = 38,
        UsaFcoOrgLn2 = 39,
        BTC0137 = 40,
        EHP0044 = 41,
        FCO0012 = 42,
        FCO0012Generic = 43,
        FTC0014 = 44,
        Furnace1 = 45,
        Furnace1Generic = 46,
        Furnace2 = 47,
        Furnace2Generic = 48,
        GOF = 49,
        LSTImmersionFluidCooling = 50,
        NoDevice = 51,
        Pelt0016 = 52,
        RSA3_Bath = 53,
    }

    /// <summary>
    /// Members rely on implicit numbering from 0 to 11, matching the action codes in the comments;
    /// inserting a member shifts every later code.
    /// </summary>
    public enum TempFCOOpt
    {
        NoChng = 0,
        Disable,     //	:	action	:=	1	;	TurnDeviceOff			|
        AirOn,       //	:	action	:=	2	;	setDevice( Air )		|
        GasOn,       //	:	action	:=	3	;	setDevice( Gas )		|
        LN2On,       //	:	action	:=	4	;	setDevice( LN2 )		|
        LN2Air,      //	:	action	:=	5	;	setDevice( LN2Air )		|
        LN2Gas,      //	:	action	:=	6	;	setDevice( LN2Gas )		|
        EnvGasOff,   //	:	action	:=	7	;	setDevice( GasOff )		|
        EnvGas1,     //	:	action	:=	8	;	setDevice( EnvGas1      |		|
        EnvGas2,     //	:	action	:=	9	;	setDevice( EnvGas2      |		|
        EnvGas12,    //	:	action	:=	10	;	setDevice( EnvGas1  |	EnvGas2)|		|
        CircOn,       //	:	action	:=	11	;	setDevice( CircOn )     ;
        Oven = 12,		
    }

    /// <summary>
    /// Implicit values 0 to 7 mirror the codes shown in the comments, so member order must not
    /// change.
    /// </summary>
    public enum TempOuterLoopCntrl
    {
        Default = 0,//		:	auto := 0x00	;      This Is The Default		|
        UpperLower,//		:	combine	:= 0x01 ;      Use Both T1 And T2		|
        Upper, //		:	t1only	:= 0x02	;      Use The Upper Ctrl T1	|
        Lower, //		:	t2only	:= 0x03	;      Use The Lower Ctrl T2	|

        AuxTemp,//		:	aux		:= 0x04	;      Use Auxiliary Temp    |
        SrcCntrl, //		:	src		:= 0x05	;      Use Auxiliary Temp    |  
        UndefOne,//		:	undef1	:= 0x06	;                            |
        UndefTwo//		:	undef2	:= 0x07			;                        |
    };

    /// <summary>
    /// High byte groups the events: 0x01 time events, 0x02 remaining counts, 0x03 waits.
    /// </summary>
    public enum TestEventId : int
    {
        UnkownTime   = 0x0100,
        ZeroTime     = 0x0101,
        CorrTime     = 0x0102,
        TransTime    = 0x0103,
        StdyTime     = 0x0104,
        TempTime     = 0x0105,
        DelayTime    = 0x0106,

        PtsLeft      = 0x0201,
        StepLeft     = 0x0202,

        WaitForTemp      = 0x0301,
        RSAMotorTempCal1 = 0x0310,
        RSAMotorTempCal2 = 0x0311,
    }

    /// <summary>
    /// Values are powers of two, so they can be combined as flags.
    /// </summary>
    internal enum TweakType : int
    {
        Hide     = 1,
        ReadOnly = 2,
        Show     = 4,
    }

}
