using System;
using System.Linq;

namespace CalroVex.CommonComponents.InstrumentAR.RheologyAdvantage
{
	/// <summary>
	/// Definitions of the Rheology Advantage process and data description.
	/// </summary>
	public class RheologyAdvantageDefinitions
	{
		/// <summary>
		/// All builds prior to the 22/02/08, older files coming back from the Instrument.
		/// Instrument Inertia Levels.  This is a group of options that have been
		/// deprecated and will not be coming back from the instrument.  If they
		/// do come back from the instrument add 3999 to their index. At present don't
		/// have any so no values are applied.  Numbers as in master database.
		/// </summary>
		public const short OPT_INSTRUMENTINERTIA = 3999;

		/// <summary>
		/// RheologyAdvantage system 
		/// </summary>
		public const short OPTS_START = 4000;

		/// <summary>
		/// PC software version in format n.nn.nn[.n]
		/// </summary>
		public const short OPT_SOFTWAREVERSION = 4000;

		/// <summary>
		/// 3000=V1.0 instrument, 30001=V1.1(combined instrument), 3002=V2, 3003=V3, 3004=V4,
		/// 3005=RHEOLOGYADVANTAGE, 3006=CSL2, 3007=AR-G2, 3008=DHR, 3009=Discovery, 3010=Trios
		/// </summary>
		public const short OPT_RECORDTYPE = 4001;

		/// <summary>
		/// Instrument Serial Number (3-4 digits)
		/// </summary>
		public const short OPT_INSTRUMENTSERIALNUMBER = 4002;

		/// <summary>
		/// Instrument options. Raw value: O(LSB).. O(MSB) 
		/// </summary>
		public const short OPT_INSTRUMENTOPTIONS = 4003;

		/// <summary>
		/// Instrument software dongle code 
		/// </summary>
		public const short OPT_SOFTWAREDONGLE = 4004;

		/// <summary>
		/// Firmware instrument type:
		/// 0=CS, 1=ST, 2=SC, 4=CSL, 5=RheoAdv, 6=CSL2, 7=AR-G2, 8=DHR, 9=Discovery, 10=Trios
		/// </summary>
		public const short OPT_FIRMWAREINSTRUMENTTYPE = 4005;

		/// <summary>
		/// Firmware instrument type:
		/// 0=CS, 1=ST, 2=SC, 4=CSL, 5=RheoAdv
		/// </summary>
		public const short OPT_FIRMWAREINSTRUMENTCONFIG = 4006;

		/// <summary>
		/// Firmware version in format n.nn.nn
		/// </summary>
		public const short OPT_FIRMWAREVERSION = 4007;

		/// <summary>
		/// Firmware Configuration file version in format n.nn.nn
		/// </summary>
		public const short OPT_FIRMWARECONFIGVERSION = 4008;

		/// <summary>
		/// Firmware Parameter file version in format n.nn.nn
		/// </summary>
		public const short OPT_FIRMWAREPARAMVERSION = 4009;

		/// <summary>
		/// Firmware PCB Version Number  93110-001, 93830-002, 93590-016
		/// </summary>
		public const short OPT_FIRMWAREPCBNUMBER = 4010;

		/// <summary>
		/// Firmware Version in format n.nn.nn (formatted the same as OPT_FIRMWAREVERSION
		/// </summary>
		public const short OPT_FIRMWAREWHOLEID = 4201;

		/// <summary>
		/// Instrument Capabilities 
		/// </summary>
		public const short OPT_INSTRCAPABILITIES = 4202;

		/// <summary>
		/// Windows version in format "Wxpx" , "Win98" or "WinNT"  
		/// </summary>
		public const short OPT_WINDOWSVERSION = 4203;

		/// <summary>
		/// Instrument variant 
		/// </summary>
		public const short OPT_INSTRUMENTVARIANT = 4032;

		/// <summary>
		/// Subtract geometry inertia from measurements 
		/// </summary>
		public const short OPT_CSL_INERTIACORRECTION = 4035;

		/// <summary>
		/// The option ids in this block lie between OPTS_START (4000) and OPTS_DERIVED_START
		/// (4500). The derived-start comment says options at or above 4500 are not sent to the
		/// instrument, so options meant for the instrument must stay below it.
		/// </summary>
		public const short OPT_CSL_GEOMETRYINERTIA = 4037;

		public const short OPT_CSL_TEMPERATURECONTROL = 4038;

		public const short OPT_CSL_TEMPERATURESOURCE = 4039;

		public const short OPT_CSL_GAPTEMPERATURECOMPENSATION = 4040;

		public const short OPT_CSL_PELTIERGAPTEMPCOMP = 4041;

		public const short OPT_CSL_ETMGAPTEMPCOMP = 4042;

		public const short OPT_CSL_OTHERGAPTEMPCOMP = 4043;

		public const short OPT_CSL_BEARINGFRICTIONCORRECTION = 4044;

		public const short OPT_CSL_RAMUPDISABLE = 4045;

		public const short OPT_CSL_BEARINGOFFSET = 4046;

		public const short OPT_CSL_GAPZEROMODE = 4047;

		public const short OPT_CSL_GAPCOMPMODE = 4048;

		public const short OPT_CSL_COMPDISTANCE = 4049;

		public const short OPT_CSL_COMPVELOCITY = 4050;

		public const short OPT_CSL_LOWVELOCITY = 4051;

		public const short OPT_CSL_HIGHVELOCITY = 4052;

		public const short OPT_CSL_OTHERVELOCITY = 4053;

		public const short OPT_CSL_AUTOMICROMETERBACKOFF = 4054;

		/// <summary>
		/// The comms port and baud rate options share the 4000 range with the instrument options,
		/// even though they lack the CSL prefix.
		/// </summary>
		public const short OPT_COMMSPORT = 4055;

		public const short OPT_BAUDRATE = 4056;

		public const short OPT_CSL_BEARINGFRICTION = 4057;

		public const short OPT_CSL_ASPHALTBATHSTOP = 4058;

		public const short OPT_CSL_TEMPERATUREOFFSET = 4059;

		public const short OPT_CSL_TEMPERATURESPAN = 4060;

		public const short OPT_COMMSCONNECTIONSTRING = 4061;

		/// <summary>
		/// The ids jump from 4061 to 4072. Numbers in the gap are not defined here.
		/// </summary>
		public const short OPT_CSL_PREEXP_TEMPTOLERANCE = 4072;

		public const short OPT_CSL_PREEXP_TEMPWITHINDURATION = 4073;

		public const short OPT_CSL_PREEXP_GAPTOLERANCE = 4074;

		public const short OPT_CSL_PREEXP_GAPWITHINDURATION = 4075;

		public const short OPT_CSL_AUTOINCRUNNUMBER = 4076;

		public const short OPT_CSL_FLOWVELTRANSDUCERMIN = 4077;

		public const short OPT_CSL_CREEPZERODISP = 4078;

		public const short OPT_CSL_OSCDISPLAYWAVEFORM = 4079;

		public const short OPT_CSL_OSCSTOREWAVEFORM = 4080;

		public const short OPT_CSL_EXPDIRECTION = 4081;

		public const short OPT_OSCWAVEFORMPOINTS = 4082;

		/// <summary>
		/// The ids continue at 4251 after 4082, and 4201 to 4203 are used by the firmware and
		/// Windows options above. A new option needs a number not used anywhere in this block.
		/// </summary>
		public const short OPT_CSL_PREEXP_VELOCITYTOLERANCE = 4251;

		public const short OPT_CSL_PREEXP_ZEROTORQUEAFTERPRESHEAR = 4252;

		public const short OPT_CSL_PREEXP_WAITFORTEMPEVENIFOK = 4253;

		public const short OPT_CSL_PREEXP_OVERRIDEWAITFORGAP = 4254;

		public const short OPT_CSL_FLOWVELSTORAGEMIN = 4255;

		public const short OPT_CSL_FLOWDISPLAYPOINTGRAPH = 4256;

		public const short OPT_CSL_FLOWSTOREPOINTGRAPH = 4257;

		public const short OPT_DISPLAYSTATUSGAUGES = 4258;

		public const short OPT_DISPLAYEXPVALUEGAUGES = 4259;

		public const short OPT_GAUGECOLOUR = 4260;

		public const short OPT_MAXIMIZEFORRUN = 4261;

		public const short OPT_PREEXP_ZEROTIMERBEFORERUN = 4262;

		public const short OPT_FLOWPOINTGRAPHCOLOUR1 = 4263;

		public const short OPT_FLOWPOINTGRAPHCOLOUR2 = 4264;

		public const short OPT_PROMPTMAPONGEOMETRYCHANGE = 4265;

		public const short OPT_OSCDISPLAYAUTOSTRAINTRY = 4266;

		public const short OPT_OSCSTOREAUTOSTRAINTRY = 4267;

		public const short OPT_AUTOSAVERESULTS = 4268;

		/// <summary>
		/// 4269 is skipped, and the image options take 4270 to 4275.
		/// </summary>
		public const short OPT_IMAGE_DISPLAYTYPE = 4270;

		public const short OPT_IMAGE_SIZEX = 4271;

		public const short OPT_IMAGE_SIZEY = 4272;

		public const short OPT_IMAGE_BRIGHTNESS = 4273;

		public const short OPT_IMAGE_CONTRAST = 4274;

		public const short OPT_IMAGE_JPEGQUALITY = 4275;

		public const short OPT_FLOW_ZEROSTRAIN = 4288;

		public const short OPT_PROMPTATSTARTOFRUN = 4289;

		public const short OPT_PROPAGATEPREEXPTEMPERATURE = 4290;

		/// <summary>
		/// The experiment notes options take 4300 to 4305.
		/// </summary>
		public const short OPT_EXPNOTES_RESULTSFILENAME = 4300;

		public const short OPT_EXPNOTES_RUNNUMBER = 4301;

		public const short OPT_EXPNOTES_OPERATOR = 4302;

		public const short OPT_EXPNOTES_NOTES = 4303;

		public const short OPT_EXPNOTES_DATE = 4304;

		public const short OPT_EXPNOTES_RESULTSDIRECTORY = 4305;

		/// <summary>
		/// The value limit options take 4310 to 4316, and the "value differs" options take 4320 to
		/// 4325, with gaps between them.
		/// </summary>
		public const short OPT_OSCVALUELIMIT_TORQUE = 4310;

		public const short OPT_OSCVALUELIMIT_DISPLACEMENT = 4311;

		public const short OPT_OSCVALUELIMIT_RAWPHASE = 4312;

		public const short OPT_VALUELIMIT_NORMALFORCEMIN = 4313;

		public const short OPT_VALUELIMIT_NORMALFORCEMAX = 4314;

		public const short OPT_FLOWVALUELIMIT_TORQUE = 4315;

		public const short OPT_FLOWVALUELIMIT_VELOCITY = 4316;

		public const short OPT_OSCVALUEDIFFERS_TORQUE = 4320;

		public const short OPT_OSCVALUEDIFFERS_DISPLACEMENT = 4321;

		public const short OPT_OSCVALUEDIFFERS_VELOCITY = 4322;

		public const short OPT_FLOWVALUEDIFFERS_VELOCITY = 4323;

		public const short OPT_VALUEDIFFERS_TEMPERATURE = 4325;

		public const short OPT_RECORDCOMMENTS = 4365;

		public const short OPT_DISPLAYFUNCTIONSRECORDED = 4366;

		public const short OPT_EXPERIMENTSWHILERECORDING = 4367;

		public const short OPT_SUPPREfloSSNOTSUPPORTEDWARNINGS = 4370;

		/// <summary>
		/// 4381 is the highest option id defined here, well below OPTS_DERIVED_START (4500).
		/// </summary>
		public const short OPT_RESULTFILESTORETYPE = 4381;

		/// <summary>
		/// RheologyAdvantage derived options : Do not send these to the instrument
		/// </summary>
		public const short OPTS_DERIVED_START = 4500;

		/// <summary>
		/// These two are numerically equal to PROCITEM_T_NAME and PROCITEM_T_NOTES (300 and 301).
		/// Either name decodes to the same id.
		/// </summary>
		public const short PROCITEM_NAME = 300;

		public const short PROCITEM_NOTES = 301;

		/// <summary>
		/// The ids 400 to 410 are shared by the CSLPE, CPPE and PREEXPSTEP sets. A parameter number
		/// alone does not say which step it belongs to, so the step type is needed to interpret it.
		/// </summary>
		public const short PROCSTEP_V_CSLPE_INITIALTEMPERATURE = 400;

		public const short PROCSTEP_V_CSLPE_WAITFORTEMPERATURE = 401;

		public const short PROCSTEP_V_CSLPE_PERFORMPRESHEAR = 402;

		public const short PROCSTEP_V_CSLPE_PRESHEARVARIABLE = 403;

		public const short PROCSTEP_V_CSLPE_PRESHEARAPPLIEDVALUE = 404;

		/// <summary>
		/// PREEXPSTEP_PRESHEARCONTROLLEDVARIABLE uses 2101, not 403, so this id and that one are
		/// separate parameters.
		/// </summary>
		public const short PROCSTEP_V_CSLPE_PRESHEARDURATION = 405;

		public const short PROCSTEP_V_CSLPE_PERFORMEQUILIBRATION = 406;

		public const short PROCSTEP_V_CSLPE_EQUILIBRATIONDURATION = 407;

		public const short PROCSTEP_V_CSLPE_WAITFORZEROVELOCITY = 408;

		public const short PROCSTEP_V_CSLPE_WAITFORNORMALFORCE = 409;

		public const short PROCSTEP_V_CSLPE_NORMALFORCEVALUE = 410;

		/// <summary>
		/// The ids 500 to 515 are shared by CSLF, CPF and several FLOWSTEP constants. For example,
		/// 501 is the start temperature in all three.
		/// </summary>
		public const short PROCSTEP_V_CSLF_STEPTYPE = 500;

		public const short PROCSTEP_V_CSLF_STARTTEMPERATURE = 501;

		public const short PROCSTEP_V_CSLF_ENDTEMPERATURE = 502;

		public const short PROCSTEP_V_CSLF_RAMPMODE = 503;

		/// <summary>
		/// FLOWSTEP_CONTROLLEDVARIABLE is 2304, not 504, so the flow step's controlled variable
		/// does not use this id.
		/// </summary>
		public const short PROCSTEP_V_CSLF_VARIABLE = 504;

		public const short PROCSTEP_V_CSLF_STARTVALUE = 505;

		public const short PROCSTEP_V_CSLF_ENDVALUE = 506;

		public const short PROCSTEP_V_CSLF_NUMBEROFPOINTS = 507;

		public const short PROCSTEP_V_CSLF_DURATION = 508;

		public const short PROCSTEP_V_CSLF_CONSTANTPOINTTIME = 509;

		public const short PROCSTEP_V_CSLF_INVPROPPOINTTIME = 510;

		public const short PROCSTEP_V_CSLF_WAITFOREQUILIBRATION = 511;

		public const short PROCSTEP_V_CSLF_PCTOLERANCE = 512;

		public const short PROCSTEP_V_CSLF_MAXPOINTTIME = 513;

		public const short PROCSTEP_V_CSLF_CONSECUTIVEWITHINTOL = 514;

		public const short PROCSTEP_V_CSLF_AVERAGETEMPERATURE = 515;

		/// <summary>
		/// The ids 600 to 609 are creep step parameters. CREEPSTEP_TEMPERATURE (606) and
		/// CREEPSTEP_TESTTYPE (609) reuse this numbering.
		/// </summary>
		public const short PROCSTEP_V_CSLC_APPLIEDSTRESS = 600;

		public const short PROCSTEP_V_CSLC_MAXIMUMSTEPTIME = 601;

		public const short PROCSTEP_V_CSLC_TERMINATEONEQUILIBRIUM = 602;

		public const short PROCSTEP_V_CSLC_PCTOLERANCE = 603;

		public const short PROCSTEP_V_CSLC_SAMPLEPERIOD = 604;

		public const short PROCSTEP_V_CSLC_CONSECUTIVEWITHINTOL = 605;

		public const short PROCSTEP_V_CSLC_TEMPERATURE = 606;

		/// <summary>
		/// Applied torque (607) has no ARSR equivalent. The ARSR set skips 600 and 607.
		/// </summary>
		public const short PROCSTEP_V_CSLC_APPLIEDTORQUE = 607;

		public const short PROCSTEP_V_CSLC_AVERAGETEMPERATURE = 608;

		public const short PROCSTEP_V_CSLC_TESTTYPE = 609;

		/// <summary>
		/// The ARSR set reuses the CSLC ids 601 to 606, 608 and 609 for the same quantities. Only
		/// the applied strain, percent strain and displacement ids (650 to 652) belong to it alone.
		/// </summary>
		public const short PROCSTEP_V_ARSR_MAXIMUMSTEPTIME = 601;

		public const short PROCSTEP_V_ARSR_TERMINATEONEQUILIBRIUM = 602;

		public const short PROCSTEP_V_ARSR_PCTOLERANCE = 603;

		public const short PROCSTEP_V_ARSR_SAMPLEPERIOD = 604;

		public const short PROCSTEP_V_ARSR_CONSECUTIVEWITHINTOL = 605;

		public const short PROCSTEP_V_ARSR_TEMPERATURE = 606;

		public const short PROCSTEP_V_ARSR_AVERAGETEMPERATURE = 608;

		public const short PROCSTEP_V_ARSR_TESTTYPE = 609;

		/// <summary>
		/// The ids 650 to 652 go with the OV_DISPLACEMENT/OV_PCSTRAIN switch and a plain strain
		/// value.
		/// </summary>
		public const short PROCSTEP_V_ARSR_APPLIEDSTRAIN = 650;

		public const short PROCSTEP_V_ARSR_APPLIEDPCSTRAIN = 651;

		public const short PROCSTEP_V_ARSR_APPLIEDDISPLACEMENT = 652;

		/// <summary>
		/// The event ids start at 801. There is no 800.
		/// </summary>
		public const short PROCSTEP_V_AREV_EVENTNUM = 801;

		public const short PROCSTEP_V_AREV_DELAYTIME = 802;

		public const short PROCSTEP_V_AREV_DURATION = 803;

		public const short PROCSTEP_V_AREV_TIMERSTART = 804;

		public const short PROCSTEP_V_AREV_EVENTSTATE = 805;

		/// <summary>
		/// The ids 700 to 720 are shared by the CSLO, CPO and several OSCSTEP constants.
		/// OSCSTEP_MULTIFREQUENCYNUMPOINTS, however, uses 2527 instead of 718.
		/// </summary>
		public const short PROCSTEP_V_CSLO_SETTLECONSTANTTIME = 700;

		public const short PROCSTEP_V_CSLO_SETTLEINVPROPTIME = 701;

		public const short PROCSTEP_V_CSLO_SAMPLECONSTANTTIME = 702;

		public const short PROCSTEP_V_CSLO_SAMPLEINVPROPTIME = 703;

		public const short PROCSTEP_V_CSLO_FLOWVARIABLE = 704;

		public const short PROCSTEP_V_CSLO_APPLIEDFLOWVALUE = 705;

		/// <summary>
		/// Step type is 706 here, while OSCSTEP_RAMPTYPE is 329 (PROCSTEP_V_RAMPTYPE). The two
		/// carry the ramp type under different ids.
		/// </summary>
		public const short PROCSTEP_V_CSLO_STEPTYPE = 706;

		public const short PROCSTEP_V_CSLO_STARTFREQUENCY = 707;

		public const short PROCSTEP_V_CSLO_ENDFREQUENCY = 708;

		public const short PROCSTEP_V_CSLO_STARTTEMPERATURE = 709;

		public const short PROCSTEP_V_CSLO_ENDTEMPERATURE = 710;

		public const short PROCSTEP_V_CSLO_VARIABLE = 711;

		public const short PROCSTEP_V_CSLO_STARTVALUE = 712;

		public const short PROCSTEP_V_CSLO_ENDVALUE = 713;

		public const short PROCSTEP_V_CSLO_NUMBEROFPOINTS = 714;

		public const short PROCSTEP_V_CSLO_DURATION = 715;

		public const short PROCSTEP_V_CSLO_RAMPMODE = 716;

		public const short PROCSTEP_V_CSLO_MULTIFREQUENCYRAMPMODE = 717;

		public const short PROCSTEP_V_CSLO_MULTIFREQUENCYNUMPOINTS = 718;

		/// <summary>
		/// 719 is also OSCSTEP_ISMULTIFREQUENCY, so both names read the same parameter.
		/// </summary>
		public const short PROCSTEP_V_CSLO_ISMULTIFREQUENCY = 719;

		public const short PROCSTEP_V_CSLO_AVERAGETEMPERATURE = 720;

		/// <summary>
		/// These have the same values as the CSLPE set (400 to 410). Which name is used depends
		/// only on the instrument family in the calling code.
		/// </summary>
		public const short PROCSTEP_V_CPPE_INITIALTEMPERATURE = 400;

		public const short PROCSTEP_V_CPPE_WAITFORTEMPERATURE = 401;

		public const short PROCSTEP_V_CPPE_PERFORMPRESHEAR = 402;

		public const short PROCSTEP_V_CPPE_PRESHEARVARIABLE = 403;

		public const short PROCSTEP_V_CPPE_PRESHEARAPPLIEDVALUE = 404;

		public const short PROCSTEP_V_CPPE_PRESHEARDURATION = 405;

		public const short PROCSTEP_V_CPPE_PERFORMEQUILIBRATION = 406;

		public const short PROCSTEP_V_CPPE_EQUILIBRATIONDURATION = 407;

		public const short PROCSTEP_V_CPPE_WAITFORZEROVELOCITY = 408;

		public const short PROCSTEP_V_CPPE_WAITFORNORMALFORCE = 409;

		public const short PROCSTEP_V_CPPE_NORMALFORCEVALUE = 410;

		/// <summary>
		/// These have the same values as the CSLF set (500 to 515).
		/// </summary>
		public const short PROCSTEP_V_CPF_STEPTYPE = 500;

		public const short PROCSTEP_V_CPF_STARTTEMPERATURE = 501;

		public const short PROCSTEP_V_CPF_ENDTEMPERATURE = 502;

		public const short PROCSTEP_V_CPF_RAMPMODE = 503;

		public const short PROCSTEP_V_CPF_VARIABLE = 504;

		public const short PROCSTEP_V_CPF_STARTVALUE = 505;

		public const short PROCSTEP_V_CPF_ENDVALUE = 506;

		public const short PROCSTEP_V_CPF_NUMBEROFPOINTS = 507;

		public const short PROCSTEP_V_CPF_DURATION = 508;

		public const short PROCSTEP_V_CPF_CONSTANTPOINTTIME = 509;

		public const short PROCSTEP_V_CPF_INVPROPPOINTTIME = 510;

		public const short PROCSTEP_V_CPF_WAITFOREQUILIBRATION = 511;

		public const short PROCSTEP_V_CPF_PCTOLERANCE = 512;

		public const short PROCSTEP_V_CPF_MAXPOINTTIME = 513;

		public const short PROCSTEP_V_CPF_CONSECUTIVEWITHINTOL = 514;

		public const short PROCSTEP_V_CPF_AVERAGETEMPERATURE = 515;

		/// <summary>
		/// These have the same values as the CSLO set (700 to 720).
		/// </summary>
		public const short PROCSTEP_V_CPO_SETTLECONSTANTTIME = 700;

		public const short PROCSTEP_V_CPO_SETTLEINVPROPTIME = 701;

		public const short PROCSTEP_V_CPO_SAMPLECONSTANTTIME = 702;

		public const short PROCSTEP_V_CPO_SAMPLEINVPROPTIME = 703;

		public const short PROCSTEP_V_CPO_FLOWVARIABLE = 704;

		public const short PROCSTEP_V_CPO_APPLIEDFLOWVALUE = 705;

		public const short PROCSTEP_V_CPO_STEPTYPE = 706;

		public const short PROCSTEP_V_CPO_STARTFREQUENCY = 707;

		public const short PROCSTEP_V_CPO_ENDFREQUENCY = 708;

		public const short PROCSTEP_V_CPO_STARTTEMPERATURE = 709;

		public const short PROCSTEP_V_CPO_ENDTEMPERATURE = 710;

		public const short PROCSTEP_V_CPO_VARIABLE = 711;

		public const short PROCSTEP_V_CPO_STARTVALUE = 712;

		public const short PROCSTEP_V_CPO_ENDVALUE = 713;

		public const short PROCSTEP_V_CPO_NUMBEROFPOINTS = 714;

		public const short PROCSTEP_V_CPO_DURATION = 715;

		public const short PROCSTEP_V_CPO_RAMPMODE = 716;

		public const short PROCSTEP_V_CPO_MULTIFREQUENCYRAMPMODE = 717;

		public const short PROCSTEP_V_CPO_MULTIFREQUENCYNUMPOINTS = 718;

		public const short PROCSTEP_V_CPO_ISMULTIFREQUENCY = 719;

		public const short PROCSTEP_V_CPO_AVERAGETEMPERATURE = 720;

		public const short PROCITEM_T_NAME = 300;

		public const short PROCITEM_T_NOTES = 301;

		/// <summary>
		/// The process type stored under this id takes the PROCTYPE_ values.
		/// </summary>
		public const short PROCITEM_V_TYPE = 302;

		/// <summary>
		/// This is the step count of the procedure item. The step records themselves use the
		/// PROCSTEP_ ids from 320 on.
		/// </summary>
		public const short PROCITEM_V_NUMSTEPS = 303;

		/// <summary>
		/// These are equal to PROCSTEP_STEPNAME (320) and PROCSTEP_STEPNOTES (321).
		/// </summary>
		public const short PROCSTEP_T_NAME = 320;

		public const short PROCSTEP_T_NOTES = 321;

		public const short PROCSTEP_V_MACHINE = 322;

		/// <summary>
		/// This is 329, the same id as OSCSTEP_RAMPTYPE, so oscillation ramp types travel under the
		/// general ramp type id.
		/// </summary>
		public const short PROCSTEP_V_RAMPTYPE = 329;

		/// <summary>
		/// This takes the STEPTYPE_ values and is equal to PROCSTEP_STEPTYPE (330).
		/// </summary>
		public const short PROCSTEP_V_STEPTYPE = 330;

		public const short PROCSTEP_V_PERFORMSTEP = 331;

		public const short PROCSTEP_V_PARAMETERS = 332;

		/// <summary>
		/// Equal to PROCSTEP_ISDISABLED (333).
		/// </summary>
		public const short PROCSTEP_V_ISDISABLED = 333;

		/// <summary>
		/// The general step ids 2000 to 2018 sit below PREEXPSTEP_START (2100), so they do not
		/// collide with the pre-step block.
		/// </summary>
		public const short PROCSTEP_PARAMVERSION = 2000;

		/// <summary>
		/// These repeat the ids 320, 330, 331, 333 and 321 under a second set of names.
		/// </summary>
		public const short PROCSTEP_STEPNAME = 320;

		public const short PROCSTEP_STEPTYPE = 330;

		public const short PROCSTEP_PERFORMSTEP = 331;

		public const short PROCSTEP_ISDISABLED = 333;

		public const short PROCSTEP_STEPNOTES = 321;

		public const short PROCSTEP_TEMPERATURE = 2005;

		public const short PROCSTEP_TERMINATIONTYPE = 2011;

		public const short PROCSTEP_MAXTIME = 2012;

		public const short PROCSTEP_EQUILIBRIUMVAR = 2013;

		public const short PROCSTEP_EQUILIBRIUMPERCENTAGETOLERANCE = 2014;

		public const short PROCSTEP_EQUILCONSECUTIVEWITHIN = 2015;

		public const short PROCSTEP_EXCEEDSBOUNDSVAR = 2016;

		public const short PROCSTEP_EXCEEDSBOUNDSMAXVALUE = 2017;

		/// <summary>
		/// PROCSTEPFLAGS_DISABLED (1) is the only step flag value defined here.
		/// </summary>
		public const short PROCSTEP_FLAGS = 2018;

		/// <summary>
		/// Start of Pre Specific ones
		/// </summary>
		public const short PREEXPSTEP_START = 2100;

		/// <summary>
		/// Start of Post Specific ones.
		/// </summary>
		public const short POSTEXPSTEP_START = 2200;

		/// <summary>
		/// Start of Flow Specific ones
		/// </summary>
		public const short FLOWSTEP_START = 2300;

		/// <summary>
		/// Start of Creep Specific ones
		/// </summary>
		public const short CREEPSTEP_START = 2400;

		/// <summary>
		/// Start of Osc Specific ones.
		/// </summary>
		public const short OSCSTEP_START = 2500;

		/// <summary>
		/// A start from current temperature step started from an 'offset' value in the Mercury IPC definition.
		/// This step has additional parameters that are not recognised by the (Mercury &lt; installer version 1) firmware,
		/// so they must get a unique identifier. 
		/// </summary>
		public const short OSCSTEP_ADDITIONALSTART = 3000;

		/// <summary>
		/// Step parm set version 
		/// </summary>
		public const short PREEXPSTEP_PARAMVERSION = 2100;

		/// <summary>
		/// Start temperature for step 
		/// </summary>
		public const short PREEXPSTEP_INITTEMPERATURE = 400;

		/// <summary>
		/// Set to wait until temperature is within defined time and range.
		/// 0=Don't wait, >0 = time in ms
		/// </summary>
		public const short PREEXPSTEP_WAITFORTEMPERATURE = 401;

		/// <summary>
		/// Perform preshear step (0=no, 1=yes)
		/// </summary>
		public const short PREEXPSTEP_PERFORMPRESHEAR = 402;

		/// <summary>
		/// Preshear controlled flow variable
		/// </summary>
		public const short PREEXPSTEP_PRESHEARCONTROLLEDVARIABLE = 2101;

		/// <summary>
		/// Preshear applied value (rpm)
		/// </summary>
		public const short PREEXPSTEP_APPLIEDPRESHEARVALUE = 404;

		/// <summary>
		/// Preshear duration (ms) 
		/// </summary>
		public const short PREEXPSTEP_PRESHEARDURATION = 405;

		/// <summary>
		/// Perform equilibriation step (0=no, 1=yes)
		/// </summary>
		public const short PREEXPSTEP_PERFORMEQUILIBRATION = 406;

		/// <summary>
		/// Duration for equilibration (ms)
		/// </summary>
		public const short PREEXPSTEP_EQUILIBRATIONDURATION = 407;

		/// <summary>
		/// Wait for zero velocity (0=no, 1=yes)
		/// </summary>
		public const short PREEXPSTEP_WAITFORZEROVELOCITY = 408;

		/// <summary>
		/// Wait for Normal Force (0=no, 1=yes)
		/// </summary>
		public const short PREEXPSTEP_WAITFORNORMALFORCE = 409;

		/// <summary>
		/// Normal Force Limit Value (grams) 
		/// </summary>
		public const short PREEXPSTEP_NORMALFORCEVALUE = 410;

		/// <summary>
		/// Start value for derived parameters.
		/// </summary>
		public const short PREEXPSTEP_DERIVEDSTART = 2140;

		/// <summary>
		/// Normal force setting parameter (g)
		/// </summary>
		public const short ARPREEXPSTEP_CONTROLNF_FORCE = 2140;

		/// <summary>
		/// Normal force tolerance parameter (g)
		/// </summary>
		public const short ARPREEXPSTEP_CONTROLNF_TOLERANCE = 2141;

		/// <summary>
		/// Normal force control gap change limit (down) parameter (um)
		/// </summary>
		public const short ARPREEXPSTEP_CONTROLNF_GAPCHANGELIMITDOWN = 2142;

		/// <summary>
		/// Control NF Options
		/// </summary>
		public const short ARPREEXPSTEP_CONTROLNF_OPTIONS = 2143;

		/// <summary>
		/// Control NF gap monitor active parameter (0/1)
		/// </summary>
		public const short ARPREEXPSTEP_CONTROLNF_GAPMONACTIVE = 2144;

		/// <summary>
		/// Control NF flag set to tell acutal instrument settings to be used.
		/// </summary>
		public const short ARPREEXPSTEP_CONTROLNF_USEINSTRSETTINGS = 2145;

		/// <summary>
		/// Normal force control gap change limit (up) parameter (um)
		/// </summary>
		public const short ARPREEXPSTEP_CONTROLNF_GAPCHANGELIMITUP = 2146;

		/// <summary>
		/// Normal force setting parameter (g)
		/// </summary>
		public const short ARPREEXPSTEP_PARAMVERSION = 2147;

		/// <summary>
		/// Override which controlled variable the normal force step is 
		/// first controlled in: independent from remembered value in settings
		/// 0=torque, 1=velocity
		/// </summary>
		public const short ARPREEXPSTEP_NORMALFORCEVARSWITCH = 2148;

		/// <summary>
		/// The "applied" preshear value for controlled variable defined by ARPREEXPSTEP_PRESHEARVARSWITCH1,
		/// If PROCSTEP_V_CSLPE_PRESHEARVARIABLE not set to varNone overrides value in ARPREEXPSTEP_PRESHEARTORQUE/ARPREEXPSTEP_PRESHEARVELOCITY
		/// </summary>
		public const short ARPREEXPSTEP_PRESHEARVALUE1 = 2149;

		/// <summary>
		/// The "applied" preshear value for controlled variable defined by ARPREEXPSTEP_PRESHEARVARSWITCH2, if 
		/// ARPREEXPSTEP_PRESHEARVARSWITCH2 == varNone does not overried ARPREEXPSTEP_PRESHEARTORQUE/ARPREEXPSTEP_PRESHEARVELOCITY
		/// </summary>
		public const short ARPREEXPSTEP_PRESHEARVALUE2 = 2150;

		/// <summary>
		/// The value of the controlled passed in the parameter block or varNone if no override.
		/// This replaces the previous use of PROCSTEP_V_CSLPE_PRESHEARVARIABLE through a configuration file change
		/// E.G. PROCSTEP_V_CSLPE_PRESHEARAPPLIEDVALUE - ARPREEXPSTEP_PRESHEARVARSWITCH1 and 
		///                                              ARPREEXPSTEP_PRESHEARVALUE1
		/// E.G. ARPREEXPSTEP_PRESHEARVARSWITCH2 and ARPREEXPSTEP_PRESHEARVALUE2
		/// Define the "applied" preshear value for controlled variable defined by ARPREEXPSTEP_PRESHEARVARSWITCH1.
		/// 
		/// If PROCSTEP_V_CSLPE_PRESHEARVARIABLE not set to varNone overrides value in ARPREEXPSTEP_PRESHEARVELOCITY using the on in 
		/// ARPREEXPSTEP_PRESHEARVARSWITCH1
		/// </summary>
		public const short ARPREEXPSTEP_PRESHEARVARSWITCH1 = 2151;

		/// <summary>
		/// The value of the controlled passed in the parameter block or varNone if no override
		/// This replaces the previous use of PROCSTEP_V_CSLPE_PRESHEARVARIABLE through a configuration file change
		/// E.G. PROCSTEP_V_CSLPE_PRESHEARAPPLIEDVALUE - ARPREEXPSTEP_PRESHEARVARSWITCH1 and 
		///                                              ARPREEXPSTEP_PRESHEARVALUE1
		/// E.G. ARPREEXPSTEP_PRESHEARVARSWITCH2 and ARPREEXPSTEP_PRESHEARVALUE2
		/// The "applied" preshear value for controlled variable defined by ARPREEXPSTEP_PRESHEARVARSWITCH2, if 
		/// ARPREEXPSTEP_PRESHEARVARSWITCH2 == varNone does not override ARPREEXPSTEP_PRESHEARVELOCITY 
		/// </summary>
		public const short ARPREEXPSTEP_PRESHEARVARSWITCH2 = 2152;

		/// <summary>
		/// The preshear toruqe parameter (torque preshear usage - override velocity)
		/// </summary>
		public const short ARPREEXPSTEP_PRESHEARTORQUE = 2153;

		/// <summary>
		/// The preshear stress parameter (stress preshear usage)
		/// </summary>
		public const short ARPREEXPSTEP_PRESHEARSTRESS = 2154;

		/// <summary>
		/// The preshear velocity parametern (velocity preshear usage)
		/// </summary>
		public const short ARPREEXPSTEP_PRESHEARVELOCITY = 2155;

		/// <summary>
		/// The preshear rate parameter (rate preshear usage - override velocity)
		/// </summary>
		public const short ARPREEXPSTEP_PRESHEARRATE = 2156;

		/// <summary>
		/// The navigator normal force variable
		/// </summary>
		public const short ARPREEXPSTEP_NAVIGNORMALFORCE = 2157;

		/// <summary>
		/// The navigator normal stress variable
		/// </summary>
		public const short ARPREEXPSTEP_NAVIGNORMALSTRESS = 2158;

		/// <summary>
		/// The flag controls what the ARPREEXPSTEP_CONTROLNF_FORCE value does if the normal force is not as expected.
		/// </summary>
		public const short ARPREEXPSTEP_CONTROLNF_SETINITIALVALUE = 2159;

		/// <summary>
		/// The flag controls what the ARPREEXPSTEP_CONTROLNF_FORCE value does if the normal force is not as expected 1 of 2.
		/// </summary>
		public const short ARPREEXPSTEP_CONTROLNF_ACTIONOUTSIDERANGE = 2160;

		/// <summary>
		/// The flag controls what the ARPREEXPSTEP_CONTROLNF_FORCE value does if the normal force is not as expected, 2 of 2 , this
		/// is only used if the ARPREEXPSTEP_CONTROLNF_ACTIONOUTSIDERANGE flag set a value of 1
		/// </summary>
		public const short ARPREEXPSTEP_CONTROLNF_TENSIONORCOMPRESSION = 2161;

		/// <summary>
		/// The control flags defining how what the axial motor is doing during control normal force
		/// </summary>
		public const short ARPREEXPSTEP_MOTORMODE = 2162;

		/// <summary>
		/// The parameter defining if the temperature should be set after purging just the gas line or the entire system.
		/// </summary>
		public const short ARPREEXPSTEP_PURGEGASONLY = 2163;

		/// <summary>
		/// The flag defining if the temperature should be set.
		/// </summary>
		public const short ARPREEXPSTEP_DOSETTEMPERATURE = 2164;

		/// <summary>
		/// Step parm set version - deprecated do not use
		/// </summary>
		public const short CREEPSTEP_PARAMVERSION = 2400;

		/// <summary>
		/// Applied Value (Pa)
		/// </summary>
		public const short CREEPSTEP_APPLIEDVALUE = 2401;

		/// <summary>
		/// Max Step Time (ms)
		/// </summary>
		public const short CREEPSTEP_MAXSTEPTIME = 2402;

		/// <summary>
		/// Applied value variable switch, used to directly specifiy the mode that the user
		/// has requested when entering the step editor.  The value is speficied from the
		/// VariableNumber enumeration
		/// </summary>
		public const short CREEPSTEP_APPLIEDVALUEVARSWITCH = 2403;

		/// <summary>
		/// Equilibrium type termination criteria (0/1)
		/// </summary>
		public const short CREEPSTEP_TERMINATEONEQUILIBRIUM = 602;

		/// <summary>
		/// Equilibrium percentage tolerance (%)
		/// </summary>
		public const short CREEPSTEP_PERCENTAGETOLERANCE = 603;

		/// <summary>
		/// Initial Time Between Points (ms)
		/// </summary>
		public const short CREEPSTEP_SAMPLEPERIOD = 604;

		/// <summary>
		/// Number of consecutive points within tolerance required to satisfy test termination criteria
		/// </summary>
		public const short CREEPSTEP_CONSECUTIVEWITHIN = 605;

		/// <summary>
		/// Start Temperature (Celsius)
		/// </summary>
		public const short CREEPSTEP_TEMPERATURE = 606;

		/// <summary>
		/// Took a spare Param Id
		/// </summary>
		public const short CREEPSTEP_FASTSAMPLING = 2407;

		/// <summary>
		/// Took a spare Param Id
		/// </summary>
		public const short CREEPSTEP_WAITFORTEMPERATURE = 2408;

		/// <summary>
		/// For oversampling initial time between points.
		/// </summary>
		public const short CREEPSTEP_INITIALTIMEBETWEENPOINTS = 2409;

		/// <summary>
		/// For oversampling the number of points to take before the step is complete.
		/// </summary>
		public const short CREEPSTEP_NUMPOINTSBEFORECHANGE = 2410;

		/// <summary>
		/// Zero displacement before step
		/// </summary>
		public const short CREEPSTEP_ZERODISPLACEMENT = 2411;

		/// <summary>
		/// Equilibration time (ms)
		/// </summary>
		public const short CREEPSTEP_EQUILIBRATIONTIME = 2412;

		/// <summary>
		/// 0=Standard, 1=Repeated Asphalt
		/// </summary>
		public const short CREEPSTEP_TESTTYPE = 609;

		/// <summary>
		/// 0=Fixed Temperature, 1=Unlimited Temperature
		/// </summary>
		public const short CREEPSTEP_UNLIMITEDTIME = 2413;

		/// <summary>
		/// Start value for derived parameters.
		/// </summary>
		public const short CREEPSTEP_DERIVEDSTART = 2450;

		/// <summary>
		/// Step parm set version - deprecated do not use
		/// </summary>
		public const short ARCREEPSTEP_PARAMVERSION = 2450;

		/// <summary>
		/// Retardation time 
		/// </summary>
		public const short ARCREEPSTEP_RETARDATIONTIME = 2451;

		/// <summary>
		/// Recovery time
		/// </summary>
		public const short ARCREEPSTEP_RECOVERYTIME = 2452;

		/// <summary>
		/// Number of repeats (for log value changes)
		/// </summary>
		public const short ARCREEPSTEP_NUMREPEATS = 2453;

		/// <summary>
		/// Number of Retardation Points
		/// </summary>
		public const short ARCREEPSTEP_NUMRETARDATIONPOINTS = 2455;

		/// <summary>
		/// Number of Recovery Points
		/// </summary>
		public const short ARCREEPSTEP_NUMRECOVERYPOINTS = 2456;

		/// <summary>
		/// Creep Braking
		/// </summary>
		public const short ARCREEPSTEP_CREEPBRAKING = 2457;

		/// <summary>
		/// Multiplier Number of repeats (for log value changes)
		/// </summary>
		public const short ARCREEPSTEP_MULTIPLIERNUMREPEATS = 2458;

		/// <summary>
		/// Multiplier the values over the repeats.
		/// </summary>
		public const short ARCREEPSTEP_MULTIPLIER = 2459;

		/// <summary>
		/// Doubling Retardation time 
		/// </summary>
		public const short ARCREEPSTEP_RETARDATIONTIMEDOUBLE = 2460;

		/// <summary>
		/// Recovery time
		/// </summary>
		public const short ARCREEPSTEP_RECOVERYTIMEDOUBLE = 2461;

		/// <summary>
		/// Step parm set version - deprecated do not use, 2450 also use by small creep param.
		/// </summary>
		public const short ARSTRESSRELAXATIONSTEP_PARAMVERSION = 2450;

		/// <summary>
		/// Strain Rate (%)
		/// </summary>
		public const short ARSTRESSRELAXATIONSTEP_STRAINRISETIME = 2452;

		/// <summary>
		/// Step parm set version - deprecated do not use.
		/// </summary>
		public const short FLOWSTEP_PARAMVERSION = 2300;

		/// <summary>
		/// Sets whether it's a temperature + flow ramp or a single parameter value ramp (0=flow/1=temp)
		/// </summary>
		public const short FLOWSTEP_FLOWRAMPTYPE = 2301;

		/// <summary>
		/// Start Temperature (Celsius)
		/// </summary>
		public const short FLOWSTEP_STARTTEMPERATURE = 501;

		/// <summary>
		/// End Temperature (Celsius) 
		/// </summary>
		public const short FLOWSTEP_ENDTEMPERATURE = 502;

		/// <summary>
		/// Ramp Mode (0=Linear / 1=Log)
		/// </summary>
		public const short FLOWSTEP_RAMPMODE = 503;

		/// <summary>
		/// Controlled Variable
		/// Velocity = 0,  Stress = 1
		/// This is changed if user chooses which of those variables is being controlled;
		/// e.g. controlling velocity and reading stress
		/// </summary>
		public const short FLOWSTEP_CONTROLLEDVARIABLE = 2304;

		/// <summary>
		/// Start value relevant to controlled variable
		/// </summary>
		public const short FLOWSTEP_STARTVALUE1 = 2305;

		/// <summary>
		/// End value relevant to controlled variable
		/// </summary>
		public const short FLOWSTEP_ENDVALUE1 = 2306;

		/// <summary>
		/// Defines an alternative start value when rate have been selected as the
		/// ControlledValueVariableSwitch1
		/// </summary>
		public const short FLOWSTEP_STARTVALUE2 = 2307;

		/// <summary>
		/// Defines an alternative end value when rate have been selected as the
		/// ControlledValueVariableSwitch1 
		/// </summary>
		public const short FLOWSTEP_ENDVALUE2 = 2308;

		/// <summary>
		/// Number of Points in ramp
		/// </summary>
		public const short FLOWSTEP_NUMPOINTS = 2309;

		/// <summary>
		/// Ramp Duration (ms)
		/// </summary>
		public const short FLOWSTEP_RAMPDURATION = 2310;

		/// <summary>
		/// Controlled Value selected by primary switch
		/// </summary>
		public const short FLOWSTEP_CONTROLLEDVALUEVARSWITCH1 = 2311;

		/// <summary>
		/// Controlled Value selected by switch energing the step editor
		/// </summary>
		public const short FLOWSTEP_CONTROLLEDVALUEVARSWITCH2 = 2312;

		/// <summary>
		/// Maimum Point Time (ms)
		/// Controls the period between settle and measurement periods of the measurement point
		/// </summary>
		public const short FLOWSTEP_CONSTANTPOINTTIME = 509;

		/// <summary>
		/// Maximum Inverse Proportional Time (1/Hz)
		/// </summary>
		public const short FLOWSTEP_INVPROPPOINTTIME = 510;

		/// <summary>
		/// Equilibrium type termination criteria (0/1)
		/// </summary>
		public const short FLOWSTEP_TERMINATEONEQUILIBRIUM = 511;

		/// <summary>
		/// Percentage Tolerance (%) 
		/// </summary>
		public const short FLOWSTEP_PERCENTAGETOLERANCE = 512;

		/// <summary>
		/// Maximum time for one measurement point (ms)
		/// </summary>
		public const short FLOWSTEP_MAXPOINTTIME = 513;

		/// <summary>
		/// Consecutive necessary within tolerance 
		/// </summary>
		public const short FLOWSTEP_CONSECUTIVEINTOLERANCE = 514;

		/// <summary>
		/// Flow ids 2317 to 2320 lie in the flow block (2300 to 2349), below FLOWSTEP_DERIVEDSTART
		/// (2350).
		/// </summary>
		public const short FLOWSTEP_DURATIONORRATE = 2317;

		/// <summary>
		/// The navigator comment on 2329 states that that id overlaps this flow sample interval
		/// setting.
		/// </summary>
		public const short FLOWSTEP_SAMPLEPOINTSORINTERVAL = 2318;

		public const short FLOWSTEP_SAMPLEINTERVAL = 2319;

		public const short FLOWSTEP_RAMPRATE = 2320;

		/// <summary>
		/// Set to wait until temperature is within defined time and range.
		/// 0=Don't wait, >0 = time in ms
		/// </summary>
		public const short FLOWSTEP_WAITFORTEMPERATURE = 2321;

		/// <summary>
		/// Controls whether the step will be matched exactly as performed in the previous step. i.e. overrides operator defined values.
		/// </summary>
		public const short FLOWSTEP_MATCHPREVIOUSSTEP = 2322;
	  
		/// <summary>
		/// For navigator number of points defined by operator
		/// </summary>
		public const short FLOWSTEP_NAVIGNUMPOINTS = 2323;

		/// <summary>
		/// For navigator sample interval defined by operator
		/// </summary>
		public const short FLOWSTEP_NAVIGSAMPLEINTERVAL = 2324;

		/// <summary>
		/// For navigator ramp rate defined by operator 
		/// </summary>
		public const short FLOWSTEP_NAVIGRAMPRATE = 2325;

		/// <summary>
		/// For navigator ramp duration defined by operator
		/// </summary>
		public const short FLOWSTEP_NAVIGRAMPDURATION = 2326;

		/// <summary>
		/// For navigator points per decade defined by operator
		/// </summary>
		public const short FLOWSTEP_NAVIGPOINTSPERDECADE=2327;

		/// <summary>
		/// For averaging (flow step only)
		/// </summary>
		public const short FLOWSTEP_AVERAGELASTXSECONDS = 2328;

    /// <summary>
    /// This value overlapps with FLOWSTEP_SAMPLEINTERVAL and is only used in the navigator
    /// </summary>
    public const short FLOWSTEP_POINTSPERDECADEORINTERVAL = 2329;

		/// <summary>
		/// Start value for derived parameters.
		/// </summary>
			public const short FLOWSTEP_DERIVEDSTART  = 2350;
		  
		/// <summary>
		/// Step parm set version
		/// </summary>
		public const short ARFLOWSTEP_PARAMVERSION = 2350;

		/// <summary>
		/// GapSpeed
		/// </summary>
		public const short ARFLOWSTEP_GAPSPEED =2351;

		/// <summary>
		/// Duration Or GapDistance
		/// </summary>
		public const short ARFLOWSTEP_DURATIONORGAPDISTANCE =2352;

		/// <summary>
		/// GapDistance
		/// </summary>
		public const short ARFLOWSTEP_GAPDISTANCE =2353;

		/// <summary>
		/// Torque values
		/// </summary>
		public const short ARFLOWSTEP_TORQUE =2354;

		/// <summary>
		/// Stress values
		/// </summary>
		public const short ARFLOWSTEP_STRESS =2355;

		/// <summary>
		/// velocity values
		/// </summary>
		public const short ARFLOWSTEP_VELOCITY =2356;

		/// <summary>
		/// rate values
		/// </summary>
		public const short ARFLOWSTEP_RATE =2357;

		/// <summary>
		/// Start Torque Value
		/// </summary>
		public const short ARFLOWSTEP_STARTTORQUE =2358;

		/// <summary>
		/// Start Stress Value
		/// </summary>
		public const short ARFLOWSTEP_STARTSTRESS =2359;

		/// <summary>
		/// Start Velocity Value
		/// </summary>
		public const short ARFLOWSTEP_STARTVELOCITY =2360;

		/// <summary>
		/// Start rate value
		/// </summary>
		public const short ARFLOWSTEP_STARTRATE =2361;

		/// <summary>
		/// End Torque Value
		/// </summary>
		public const short ARFLOWSTEP_ENDTORQUE =2362;

		/// <summary>
		/// End Stress Value
		/// </summary>
		public const short ARFLOWSTEP_ENDSTRESS =2363;

		/// <summary>
		/// End Velocity Value
		/// </summary>
		public const short ARFLOWSTEP_ENDVELOCITY =2364;

		/// <summary>
		/// End rate value
		/// </summary>
		public const short ARFLOWSTEP_ENDRATE =2365;

		/// <summary>
		/// 0=tension 1=compression
		/// </summary>
		public const short ARFLOWSTEP_GAPTENSIONORCOMPRESSION =2366;

		/// <summary>
		/// For the Navigator does operator wish to change duration or gapdistance
		/// </summary>
		public const short ARFLOWSTEP_NAVIGGAPDURATION = 2367;

		/// <summary>
		/// The AR flow ids run from 2350 to 2375. They must stay below CREEPSTEP_START (2400) to
		/// avoid colliding with creep ids.
		/// </summary>
		public const short ARFLOWSTEP_NAVIGGAPDISTANCE = 2368;

		public const short ARFLOWSTEP_NAVIGGAPSPEED = 2369;

		/// <summary>
		/// The AR flow motor mode has its own id. The pre-step and oscillation motor modes are 2162
		/// and 2577.
		/// </summary>
		public const short ARFLOWSTEP_MOTORMODE = 2370;

		public const short ARFLOWSTEP_FASTSAMPLING = 2371;

		public const short ARFLOWSTEP_REVERSEROTATION = 2372;
		
		/// <summary>
		/// This is a single id for advanced flags, and its bit layout is not defined here.
		/// </summary>
		public const short ARFLOWSTEP_ADVANCEDFLAGS = 2373;

		public const short ARFLOWSTEP_OVERSAMPLING = 2374;

		/// <summary>
		/// 2375 is the last AR flow id defined here.
		/// </summary>
		public const short ARFLOWSTEP_INTEGERROTATIONAVERAGING = 2375;

		/// <summary>
		/// Step parm set version - deprecated do not use
		/// </summary>
		public const short OSCSTEP_PARAMVERSION = 2500;

		/// <summary>
		/// For variants of the instruments that reported settling for a defined
		/// time before deciding it was OK to sample, it is better to actually measure it!
		///
		/// Calculates a perminant value for the lower torque limit
		/// </summary>
		public const short OSCSTEP_SETTLECONSTANTTIME = 700;

		/// <summary>
		/// underlying value of eequilabrium time calculated from the time for each frequency (or maximum of)
		/// divided by the number of settle cycles - then clipped between EquilabrationConsistency and 5x
		/// EquilabrationConsistency
		/// Used by FV
		/// </summary>
		public const short OSCSTEP_SETTLEINVPROPTIME = 701;

		/// <summary>
		/// For measurements of at least a few tens of cycles, the error due to end point effects
		/// and possible variation over the time period are relatively small, however if the number of cycles is low (in steady state modes)
		/// the user can effectively select their own defined measurement time.  If the number of oscillations from the user is 
		/// less than a quarter of this value then a slight increase on the data measured is taken by the method
		///
		/// Calculates a "constant" set value for the induction time per point
		/// </summary>
		public const short OSCSTEP_SAMPLECONSTANTTIME = 702;

		/// <summary>
		/// For measurements of at least a few tens of cycles, the error due to end point effects
		/// and possible variation over the time period are relatively small, however if the number of cycles is low (in steady state modes)
		/// the user can effectively select their own defined measurement time.  If the number of oscillations from the user is 
		/// less than a quarter of this value then a slight increase on the data measured is taken by the method
		///
		/// Calculates a "Inverse Proportional" number of cycles based on the measured frequency 
		/// </summary>
		public const short OSCSTEP_SAMPLEINVPROPTIME = 703;

		/// <summary>
		/// Defines the active flow variable (torque, stress, velocity, rate)
		/// </summary>
		public const short OSCSTEP_CONTROLLEDFLOWVARIABLE = 2501;

		/// <summary>
		/// The current applied flow value either torque/stress or velocity/rate
		/// </summary>
		public const short OSCSTEP_APPLIEDFLOWVALUE = 705;

		/// <summary>
		/// Ramp Type (0=Freq/1=Temp/2-Ampltitude/3=Torque/4=Time/5=Manual)
		/// </summary>
		public const short OSCSTEP_RAMPTYPE = 329;

		/// <summary>
		/// Start Frequency (rad/s)
		/// </summary>
		public const short OSCSTEP_STARTFREQUENCY = 707;

		/// <summary>
		/// End Frequency (rad/s)
		/// </summary>
		public const short OSCSTEP_ENDFREQUENCY = 708;
		
		/// <summary>
		/// Start Temperature (Celsius)
		/// </summary>
		public const short OSCSTEP_STARTTEMPERATURE = 709;

		/// <summary>
		/// End Temperature (Celsius)
		/// </summary>
		public const short OSCSTEP_ENDTEMPERATURE = 710;

		/// <summary>
		/// Defines an alternative applied value either torque/stress or velocity/rate when torque/stress
		/// have been selected as the ControlledFlowVariableSwitch1
		/// </summary>
		public const short OSCSTEP_APPLIEDFLOWVALUE1 = 2502;

		/// <summary>
		/// Defines an alternative applied value either torque/stress or velocity/rate when velocity/rate 
		/// have been selected as the ControlledFlowVariableSwitch1
		/// </summary>
		public const short OSCSTEP_APPLIEDFLOWVALUE2 = 2503;

		/// <summary>
		/// Defines what operator applied flow variable should switch to
		/// ValueVariableNumber type.
		/// </summary>
		public const short OSCSTEP_APPLIEDFLOWVARSWITCH1 = 2504;

		/// <summary>
		/// Defines what operator applied flow variable should switch to
		/// ValueVariableNumber type.
		/// </summary>
		public const short OSCSTEP_APPLIEDFLOWVARSWITCH2 = 2505;

		/// <summary>
		/// Defines what operator frequency variable should switch to
		/// ValueVariableNumber type.
		/// </summary>
		public const short OSCSTEP_FREQUENCYVARSWITCH = 2506;

		/// <summary>
		/// Switch between the two controlled value names for start value input
		/// </summary>
		public const short OSCSTEP_CONTROLLEDVALUEVARSWITCH1 = 2507;

		/// <summary>
		/// Switch between the two controlled value names for start value input
		/// </summary>
		public const short OSCSTEP_CONTROLLEDVALUEVARSWITCH2 = 2508;

		/// <summary>
		/// Value defining the currently selected variable for control, either
		/// torque/stress or displacement/pcstrain - note that in the case of strain control the sigma is
		/// included as an additional value (see below).
		/// </summary>
		public const short OSCSTEP_CONTROLLEDVARIABLE = 2511;

		/// <summary>
		/// Oscillation start value for controlled variable
		/// </summary>
		public const short OSCSTEP_STARTVALUE1 = 2512;

		/// <summary>
		/// Oscillation end value for controlled variable.
		/// </summary>
		public const short OSCSTEP_ENDVALUE1 = 2513;

		/// <summary>
		/// Number of Points in ramp
		/// </summary>
		public const short OSCSTEP_NUMPOINTS = 2514;

		/// <summary>
		/// Ramp Duration (ms)
		/// </summary>
		public const short OSCSTEP_DURATION = 2515;

		/// <summary>
		/// Ramp Mode (0=Linear / 1=Log)
		/// </summary>
		public const short OSCSTEP_RAMPMODE = 716;

		/// <summary>
		/// For strain control oscillation sweeps there are two strain
		/// limits elements for the low and high strain.
		/// DEPRECATED, now 2513/2512
		/// </summary>
		public const short OSCSTEP_STARTVALUE2 = 2517;

		/// <summary>
		/// For strain control oscillation sweeps there are two strain
		/// limits elements for the low and high strain.
		/// DEPRECATED, now 2514
		/// </summary>
		public const short OSCSTEP_ENDVALUE2 = 2518;

		/// <summary>
		/// Set to wait until temperature is within defined time and range.
		/// 0=Don't wait, 1 = time in s, please note deprecated usage of > 1 = time in us
		/// </summary>
		public const short OSCSTEP_WAITFORTEMPERATURE = 2519;

		/// <summary>
		/// For temperature ramps this duration or temperature rate is defined.
		/// </summary>
		public const short OSCSTEP_DURATIONORRATE = 2520;

		/// <summary>
		/// For stepped temperature steps this sets the number of points.
		/// </summary>
		public const short OSCSTEP_NUMPOINTSORINCREMENT = 2521;

		/// <summary>
		/// For stepped temperature steps this sets the increment in the temperature
		/// between points.
		/// </summary>
		public const short OSCSTEP_TEMPERATUREINCREMENT = 2522;

		/// <summary>
		/// Sets the rate for the temperature step if not steppepd
		/// </summary>
		public const short OSCSTEP_RAMPRATE = 2523;

		/// <summary>
		/// Define the wait time before reading is valid.
		/// </summary>
		public const short OSCSTEP_EQUILIBRATIONTIME = 2524;

		/// <summary>
		/// Defines the number of settle cycles the user defined in their step.
		/// </summary>
		public const short OSCSTEP_SETTLECYCLESDEFINED = 2525;

		/// <summary>
		/// Defines the number of sample cycles the user defined in their step.
		/// </summary>
		public const short OSCSTEP_SAMPLECYCLESDEFINED = 2526;

		/// <summary>
		/// Multifrequency ramp mode
		/// </summary>
		public const short OSCSTEP_MULTIFREQUENCYRAMPMODE = 717;

		/// <summary>
		/// Multifrequency number of points
		/// </summary>
		public const short OSCSTEP_MULTIFREQUENCYNUMPOINTS = 2527;

		/// <summary>
		/// Defines if there are multiple frequencies specified in the step
		/// </summary>
		public const short OSCSTEP_ISMULTIFREQUENCY =719;

		/// <summary>
		/// Frequency Step Navigator
		/// </summary>
		public const short OSCSTEP_NAVIGSTARTFREQUENCY = 2528;

		/// <summary>
		/// Frequency Step Navigator
		/// </summary>
		public const short OSCSTEP_NAVIGENDFREQUENCY = 2529;

		/// <summary>
		/// Frequency navigator using angualr frequncy units
		/// </summary>
		public const short OSCSTEP_NAVIGSTARTANGFREQUENCY = 2530;

		/// <summary>
		/// Frequency navigagor using angualr frequency units
		/// </summary>
		public const short OSCSTEP_NAVIGENDANGFREQUENCY = 2531;

		/// <summary>
		/// For Stepped Temperature Ramps - the time be take on each step.
		/// </summary>
		public const short OSCSTEP_TIMEBETWEENPOINTS = 2532;

		/// <summary>
		/// Either the number of points specified during the ramp or the
		/// time between points.
		/// </summary>
		public const short OSCSTEP_NUMPOINTSORTIMEBETWEEN = 2533;

		/// <summary>
		/// Arfv2 user navigator to stepped temperature ramps.
		/// </summary>
		public const short OSCSTEP_NAVIGNUMPOINTS = 2544;

		/// <summary>
		/// Arfv2 user navigator to stepped temperature logramps.
		/// </summary>
		public const short OSCSTEP_NAVIGPOINTSPERDECADE = 2545;

		/// <summary>
		/// Arfv2 user navigator to temperature ramps.
		/// </summary>
		public const short OSCSTEP_NAVIGRAMPRATE = 2546;

		/// <summary>
		/// Arfv2 user navigator to temperature ramps.
		/// </summary>
		public const short OSCSTEP_NAVIGRAMPDURATION = 2547;

		/// <summary>
		/// Arfv2 user navigator to stepped temperature logramps.
		/// </summary>
		public const short OSCSTEP_NAVIGTIMEBETWEENPOINTS = 2548;

		/// <summary>
		/// 2549 is the last oscillation id below OSCSTEP_DERIVEDSTART (2550). The
		/// start-from-current-temperature step uses 3000 (OSCSTEP_ADDITIONALSTART) so that it sits
		/// outside this block.
		/// </summary>
		public const short OSCSTEP_NAVIGTEMPERATUREINTERVAL = 2549;

		/// <summary>
		/// A start from current temperature step.
		/// </summary>
		public const short OSCSTEP_STARTFROMCURRENTTEMPERATURE = OSCSTEP_ADDITIONALSTART;

		/// <summary>
		/// Start value for derived parameters.
		/// </summary>
		public const short OSCSTEP_DERIVEDSTART  = 2550;
		  
		/// <summary>
		/// Applied Value (Pa)
		/// </summary>
		public const short AROSCSTEP_INITIALSTRESS = 2550;

		/// <summary>
		/// Axial oscillation parameter Maximum axial force tracking
		/// </summary>
		public const short AROSCSTEP_LOWERTORQUELIMIT = 2551;

		/// <summary>
		/// Strain sampling type iterative/fixed/continuous OSCSTRAINSAMPLINGTYPE_NONITERATIVE
		/// </summary>
		public const short AROSCSTEP_STRAINSAMPLINGTYPE = 2552;

		/// <summary>
		/// Applied value variable switch, used to directly specifiy the mode that the user
		/// has requested when entering the step editor.  The value is speficied from the
		/// VariableNumber enumeration
		/// </summary>
		public const short AROSCSTEP_INITIALSTRESSVARSWITCH = 2553;

		/// <summary>
		/// Oscillation parameter block version.
		/// </summary>
		public const short AROSCSTEP_PARAMVERSION = 2554;

		/// <summary>
		/// Superposition flow torque
		/// </summary>
		public const short AROSCSTEP_FLOWTORQUE = 2555;

		/// <summary>
		/// Superposition flow stress
		/// </summary>
		public const short AROSCSTEP_FLOWSTRESS = 2556;

		/// <summary>
		/// Superposition velocity
		/// </summary>
		public const short AROSCSTEP_FLOWVELOCITY = 2557;

		/// <summary>
		/// Superposition rate
		/// </summary>
		public const short AROSCSTEP_FLOWRATE = 2558;

		/// <summary>
		/// Start torque
		/// </summary>
		public const short AROSCSTEP_STARTOSCTORQUE = 2559;

		/// <summary>
		/// End torque
		/// </summary>
		public const short AROSCSTEP_ENDOSCTORQUE = 2560;

		/// <summary>
		/// Start stress
		/// </summary>
		public const short AROSCSTEP_STARTOSCSTRESS = 2561;

		/// <summary>
		/// End stress
		/// </summary>
		public const short AROSCSTEP_ENDOSCSTRESS = 2562;

		/// <summary>
		/// Start displacement
		/// </summary>
		public const short AROSCSTEP_STARTOSCDISPLACEMENT = 2563;

		/// <summary>
		/// End displacement
		/// </summary>
		public const short AROSCSTEP_ENDOSCDISPLACEMENT = 2564;

		/// <summary>
		/// Start strain value
		/// </summary>
		public const short AROSCSTEP_STARTOSCSTRAIN = 2565;

		/// <summary>
		/// End strain value
		/// </summary>
		public const short AROSCSTEP_ENDOSCSTRAIN = 2566;

		/// <summary>
		/// Start PC strain value
		/// </summary>
		public const short AROSCSTEP_STARTOSCPCSTRAIN = 2567;

		/// <summary>
		/// End PC strain value
		/// </summary>
		public const short AROSCSTEP_ENDOSCPCSTRAIN = 2569;

		/// <summary>
		/// The number of strain tries allowed when AROSCSTEP_STRAINSAMPLINGTYPE 
		/// parameter has value ARSTRAINSAMPLINGTYPE_PRECISION
		/// </summary>
		public const short AROSCSTEP_CONTROLLEDSTRAINNUMTRIES = 2570;

		/// <summary>
		/// The tolerance of the strainv value when AROSCSTEP_STRAINSAMPLINGTYPE 
		/// parameter has value ARSTRAINSAMPLINGTYPE_PRECISION
		/// </summary>
		public const short AROSCSTEP_CONTROLLEDSTRAINTOLERANCE = 2571;

		/// <summary>
		/// Output all data from tries, will have the status flat OK to highlight if the data is
		/// acceptable or not.
		/// </summary>
		public const short AROSCSTEP_STOREALLTRIESASPOINTS = 2572;

		/// <summary>
		/// Output all data from tries, will have the status flat OK to highlight if the data is
		/// acceptable or not.
		/// </summary>
		public const short AROSCSTEP_STARTINGGUESSFROMPREVIOUSSTEP = 2573;

		/// <summary>
		/// Initial Osc Torque for the Stress Control Auto Strain
		/// </summary>
		public const short AROSCSTEP_NAVIGINITIALOSCTORQUE = 2574;

		/// <summary>
		/// Initial Osc stress for the Auto Strain
		/// </summary>
		public const short AROSCSTEP_NAVIGINITIALOSCSTRESS = 2575;

		/// <summary>
		/// Stress sampling type iterative/fixed/continuous OSCSTRESSSAMPLINGTYPE_NONITERATIVE
		/// </summary>
		public const short AROSCSTEP_STRESSSAMPLINGTYPE = 2576;

		/// <summary>
		/// The motor setting, at present this is only used to show the actual instrument
		/// capabilities so should be read only, in future may also be used to control
		/// which motor is being used when the instrument supports more that one
		/// </summary>
		public const short AROSCSTEP_MOTORMODE = 2577;

		/// <summary>
		/// Step parm set version - deprecated do not use
		/// </summary>
		public const short POSTEXPSTEP_PARAMVERSION = 2200;

		/// <summary>
		/// Set Temperature (Celsius)
		/// </summary>
		public const short POSTEXPSTEP_TEMPERATURE = 2201;

		/// <summary>
		/// Set Temperature (0=No/1=Yes)
		/// </summary>
		public const short POSTEXPSTEP_DOSETTEMPERATURE = 2202;

		/// <summary>
		/// Auto save results file (0=No/1=Yes)
		/// </summary>
		public const short POSTEXPSTEP_AUTOSAVERESULTS = 2203;

		/// <summary>
		/// A flag to carry out a temperature control specificed temperature change when idle, finishes the
		/// the current ramp/plate rate, so may not be immediatately,
		/// if the bottom plate has been rotating at a high speed the system will not
		/// change till the normal ramp or plate rate has stopped rotating.
		/// </summary>
		public const short POSTEXPSTEP_DOSETTEMPERATURESYSTEMIDLE = 2204;

		/// <summary>
		/// Start value for derived parameters.
		/// </summary>
		public const short POSTEXPSTEP_DERIVEDSTART  = 2230;
		  
		/// <summary>
		/// Step parm set version
		/// </summary>
		public const short ARPOSTEXPSTEP_PARAMVERSION = 2230;



		//*****************************************************
		// PROCESS TYPE                         
		//*****************************************************
		public const short PROCTYPE_FLOW = 0;
		/// <summary>
		/// Creep is 1 in both the process type list and the step type list, so a value read from a
		/// process or step record means creep only if you know which list it came from.
		/// </summary>
		public const short PROCTYPE_CREEP = 1;
		public const short PROCTYPE_OSCILLATION = 2;
		/// <summary>
		/// A mixed process has no matching step type. Each of its steps carries its own STEPTYPE
		/// code instead.
		/// </summary>
		public const short PROCTYPE_MIXED = 50;
		/// <summary>
		/// Process types 0 to 2 have the same values as the matching STEPTYPE codes, but from 50 up
		/// they follow their own numbering. ARSTRESSRELAXATION is 51 as a process type and 5 as a
		/// step type, so the two lists cannot be swapped for each other.
		/// </summary>
		public const short PROCTYPE_ARSTRESSRELAXATION = 51;
		/// <summary>
		/// Extensional is 52 as a process type but 7 as a step type (STEPTYPE_EXTENSIONAL).
		/// </summary>
		public const short PROCTYPE_EXTENSIONAL = 52;

		//*****************************************************
		// STEP TYPE                         
		//*****************************************************
		public const short STEPTYPE_FLOW = 0;
		public const short STEPTYPE_CREEP = 1;
		public const short STEPTYPE_OSCILLATION = 2;
		/// <summary>
		/// Pre- and post-experiment steps (3 and 4) exist only as step types. No process type has
		/// these values.
		/// </summary>
		public const short STEPTYPE_PREEXP = 3;
		public const short STEPTYPE_POSTEXP = 4;
		/// <summary>
		/// This is 5 here, while PROCTYPE_ARSTRESSRELAXATION is 51. Its step parameters reuse the
		/// creep ids 601 to 609 and add only 650 to 652.
		/// </summary>
		public const short STEPTYPE_ARSTRESSRELAXATION = 5;
		/// <summary>
		/// The event step type uses the PROCSTEP_V_AREV_ ids 801 to 805 for its parameters.
		/// </summary>
		public const short STEPTYPE_AREVENT = 6;
		/// <summary>
		/// Extensional is the highest step type defined here. A new step type needs a value that is
		/// not already in this list.
		/// </summary>
		public const short STEPTYPE_EXTENSIONAL = 7;

		//*****************************************************
		// FLOW STEP TYPE                         
		//*****************************************************
		public const short ARFLOWSTEPTYPE_STEPPEDRAMP= 0;
		/// <summary>
		/// The AR and CSL2 flow step types share the values 0 to 2 with the same meaning. Only AR
		/// defines 3 (constant stress) and 4 (squeeze flow), so 3 and 4 have no CSL2 name.
		/// </summary>
		public const short ARFLOWSTEPTYPE_CONTINUOUSRAMP= 1;
		public const short ARFLOWSTEPTYPE_TEMPERATURERAMP= 2;
		public const short ARFLOWSTEPTYPE_CONSTANTSTRESS= 3;
		public const short ARFLOWSTEPTYPE_SQUEEZEFLOW= 4;
		/// <summary>
		/// These values are equal to the ARFLOWSTEPTYPE values above, so a stored flow step type
		/// decodes the same way whichever set of names is used.
		/// </summary>
		public const short CSL2FLOWSTEPTYPE_STEPPEDRAMP= 0;
		public const short CSL2FLOWSTEPTYPE_CONTINUOUSRAMP= 1;
		public const short CSL2FLOWSTEPTYPE_TEMPERATURERAMP= 2;
  
		//*****************************************************
		// FLOW STEP CONTROLLED VARIABLE                         
		//*****************************************************
		public const short ARFLOWCONTROLLEDVAR_TORQUE=0;
		/// <summary>
		/// Torque is 0 and velocity is 1, the same pairing as ARPREEXPCONTROLLEDVAR and the
		/// ARPREEXPSTEP_NORMALFORCEVARSWITCH comment.
		/// </summary>
		public const short ARFLOWCONTROLLEDVAR_VELOCITY=1;

		//*****************************************************
		// OSCILLATION STEP CONTROLLED VARIABLE                         
		//*****************************************************
		public const short AROSCCONTROLLEDVAR_TORQUE=0;
		/// <summary>
		/// Torque is 0 and displacement is 1. This matches the torque/stress and
		/// displacement/pcstrain pairing described for OSCSTEP_CONTROLLEDVARIABLE.
		/// </summary>
		public const short AROSCCONTROLLEDVAR_DISPLACEMENT=1;

		//*****************************************************
		// OSCILLATION RAMP STEP TYPE                         
		//*****************************************************
		public const short AROSCRAMPTYPE_FREQUENCY = 0;
		/// <summary>
		/// These are the oscillation ramp type values stored under OSCSTEP_RAMPTYPE (329). Values 0
		/// to 5 match that constant's own comment. Force (6) and stepped temperature (7) come after
		/// it.
		/// </summary>
		public const short AROSCRAMPTYPE_TEMPERATURE = 1;
		public const short AROSCRAMPTYPE_AMPLITUDE = 2;
		public const short AROSCRAMPTYPE_TORQUE = 3;
		public const short AROSCRAMPTYPE_TIME = 4;
		public const short AROSCRAMPTYPE_MANUAL = 5;
		/// <summary>
		/// Force (6) is defined only for AR. The CSL2 list skips 6 and goes straight to 7.
		/// </summary>
		public const short AROSCRAMPTYPE_FORCE = 6;
		/// <summary>
		/// Stepped temperature is 7 in both the AR and CSL2 lists, so it decodes the same way for
		/// either instrument family.
		/// </summary>
		public const short AROSCRAMPTYPE_TEMPERATURESTEPPED = 7;

	/// <summary>
	/// The CSL2 ramp types are numerically equal to the AR ones for every value they define. There
	/// is no CSL2 value 6.
	/// </summary>
	public const short CSL2OSCRAMPTYPE_FREQUENCY = 0;
	public const short CSL2OSCRAMPTYPE_TEMPERATURE = 1;
	public const short CSL2OSCRAMPTYPE_AMPLITUDE = 2;
	public const short CSL2OSCRAMPTYPE_TORQUE = 3;
	public const short CSL2OSCRAMPTYPE_TIME = 4;
	public const short CSL2OSCRAMPTYPE_MANUAL = 5;
	/// <summary>
	/// This is 7, not 6, so that it keeps the same number as AROSCRAMPTYPE_TEMPERATURESTEPPED.
	/// </summary>
	public const short CSL2OSCRAMPTYPE_TEMPERATURESTEPPED = 7;

		//*****************************************************
		// CREEP RAMP STEP TYPE                         
		//*****************************************************
		public const short CREEPTESTTYPE_STANDARD = 0;
		/// <summary>
		/// These values are stored under CREEPSTEP_TESTTYPE (609), whose comment gives 0 for
		/// standard and 1 for repeated asphalt.
		/// </summary>
		public const short CREEPTESTTYPE_REPEATEDASPHALT = 1;

		//*****************************************************
		// AO Preexp control nf
		//*****************************************************
		public const short ARPREEXPCONTROLLEDVAR_TORQUE=0;
		/// <summary>
		/// This is the same 0 = torque, 1 = velocity pairing as ARPREEXPSTEP_NORMALFORCEVARSWITCH.
		/// </summary>
		public const short ARPREEXPCONTROLLEDVAR_VELOCITY=1;

		//*****************************************************
		// FLOW                         
		//*****************************************************
		public const short OV_TORQUE= 0;
		/// <summary>
		/// The OV_ values are indices within one variable switch, not unique codes. OV_TORQUE and
		/// OV_VELOCITY are both 0, so a switch value can only be read with the switch it was stored
		/// under.
		/// </summary>
		public const short OV_STRESS= 1;

		/// <summary>
		/// Velocity is 0 and rate is 1. This is the second pair for flow switches, used alongside
		/// torque 0 and stress 1.
		/// </summary>
		public const short OV_VELOCITY= 0;
		public const short OV_RATE= 1;

		//*****************************************************
		// APPLIEDDISPLACEMENT
		//*****************************************************
		public const short OV_DISPLACEMENT= 0;
		public const short OV_PCSTRAIN= 1;

		//*****************************************************
		// CREEP                         
		//*****************************************************
		public const short OV_STRAIN = 2;
		public const short OV_COMPLIANCE = 3;

		//*****************************************************
		// OSCILLATION                       
		//*****************************************************
		public const short OV_FREQUENCY = 0;
		public const short OV_ANGULARFREQUENCY = 1;
		/// <summary>
		/// Force, amplitude and phase in radians are all 0. Each is the first entry of its own
		/// switch, so equal values here do not mean the same quantity.
		/// </summary>
		public const short OV_FORCE = 0;
		public const short OV_AMPLITUDE = 0;
		public const short OV_PHASERAD = 0;
		public const short OV_PHASEDEG = 1;
		/// <summary>
		/// Normal force is 0 and normal stress is 1. This is the same split as
		/// ARPREEXPSTEP_NAVIGNORMALFORCE and NAVIGNORMALSTRESS.
		/// </summary>
		public const short OV_NF = 0;
		public const short OV_NSTRESS = 1;

		//*****************************************************
		// TEMPERATURE                       
		//*****************************************************
		public const short OV_CELSIUS = 0;
		public const short OV_KELVIN = 1;
		public const short OV_FAHRENHEIT = 2;
		public const short OV_RANKINE = 3;

		//*****************************************************
		// OSCILLATION STRAIN SWITCH
		//*****************************************************
		public const short OSCSTRAINSAMPLINGTYPE_NONITERATIVE = 0;
		/// <summary>
		/// The number of tries (2570) and the strain tolerance (2571) apply to this mode, according
		/// to their comments.
		/// </summary>
		public const short OSCSTRAINSAMPLINGTYPE_PRECISION = 1;
		public const short OSCSTRAINSAMPLINGTYPE_CONTINUOUS = 2;

		//*****************************************************
		// OSCILLATION STRESS SWITCH
		//*****************************************************
		public const short OSCSTRESSSAMPLINGTYPE_STANDARD = 0;
		public const short OSCSTRESSSAMPLINGTYPE_CONTINUOUS = 1;

		// Options definition for the Step ControlNormalForce
		// this is currently shared with the flow and creep steps
		public const long CONTROLNFOPTIONS_SETINITIALVALUE       = 1L;
		/// <summary>
		/// This is bit 1. Adding another option needs the next free power of two, 4, so that
		/// existing combinations still decode.
		/// </summary>
		public const long CONTROLNFOPTIONS_RETURNTO              = 2L;

		//*****************************************************
		// STEP TERMINATION REASON CODES                     
		//*****************************************************
		public const short STEPTERMINATION_MAXTIME = 1;
		public const short STEPTERMINATION_EQUILIBRIUM = 2;
		/// <summary>
		/// Greater-than (4) and less-than (8) are separate bits, so a reason value shows which side
		/// of the bound was crossed.
		/// </summary>
		public const short STEPTERMINATION_GREATERTHANBOUND = 4;
		/// <summary>
		/// The next free reason bit is 16. Reusing 1 to 8 would make existing stored reasons
		/// ambiguous.
		/// </summary>
		public const short STEPTERMINATION_LESSTHANBOUND = 8;

		//*****************************************************
		// STEP FLAGS                        
		//*****************************************************
		public const short PROCSTEPFLAGS_DISABLED = 1;

		//*****************************************************
		// RAMP TYPES                        
		//*****************************************************
		public const short RAMPMODE_LINEAR = 0;
		/// <summary>
		/// Ramp mode 0 is linear and 1 is log. This matches the comments on FLOWSTEP_RAMPMODE (503)
		/// and OSCSTEP_RAMPMODE (716).
		/// </summary>
		public const short RAMPMODE_LOG = 1;

		//*****************************************************
		// VALUE NUMBERS                     
		//*****************************************************
		public const short V_RATE_FACTOR =0;
		/// <summary>
		/// The V_ numbers identify result and display values. They are a numbering separate from
		/// the parameter ids above, so equal numbers in the two sets do not mean the same thing.
		/// </summary>
		public const short V_STRESS_FACTOR =1;
		public const short V_MEASSYS_FACTOR =2;
		public const short V_DENSITY_FACTOR =3;
		public const short V_NORMFORCE_FACTOR =4;
		/// <summary>
		/// No value is defined for 5, so the value numbers jump from 4 to 6.
		/// </summary>
		public const short V_GAP =6;
		public const short V_INERTIA =7;
		public const short V_CONE_ANGLE =8;
		public const short V_DIAMETER =9;
		/// <summary>
		/// The constant is named only by its number and is left as it stands.
		/// </summary>
		public const short V_14 =14;
		public const short V_TIME_HHMMSS =22;		// displays *DEPRECATED in later versions
		/// <summary>
		/// The seconds form (23) sits next to the HHMMSS form (22), and the same pairing holds for
		/// the global time values 24 and 25.
		/// </summary>
		public const short V_TIME_S =23;				
		public const short V_GTIME_HHMMSS =24;	// displays *DEPRECATED in later versions
		public const short V_GTIME_S =25;			
		public const short V_TEMPERATURE =26;
		public const short V_TORQUE =27;		
		public const short V_SHEAR_STRESS =28;
		public const short V_VELOCITY =29;
		public const short V_SHEAR_RATE =30;
		public const short V_VISCOSITY =31;
		public const short V_OSC_TORQUE =32;
		public const short V_OSC_STRESS =33;
		public const short V_DISPLACEMENT =34;
		public const short V_ODISPLACEMENT =35;
		public const short V_STRAIN =36;
		public const short V_PC_STRAIN =	37;
		public const short V_COMPLIANCE =	38;
		public const short V_FREQUENCY =	39;
		public const short V_ANGULAR_FREQ =40;
		public const short V_RAW_PHASE =	41;
		public const short V_G_PRIME =	42;
		public const short V_G_DPRIME =	43;
		public const short V_N_PRIME =	44;
		public const short V_N_DPRIME =	45;
		public const short V_DELTA =	46;
		public const short V_TAN_DELTA =	47;
		public const short V_G_STAR =	48;
		public const short V_N_STAR =	49;
		public const short V_NORMAL_FORCE =	50;
		public const short V_OPC_STRAIN =	51;
		public const short V_OSTRAIN =	52;
		public const short V_SAMPLE_DENSITY =	53;
		public const short V_J_PRIME =	54;
		public const short V_J_DPRIME =	55;
		public const short V_J_STAR =	56;
		/// <summary>
		/// Value 57 is not used, so the list goes from 56 to 58.
		/// </summary>
		public const short V_ONEOVERK =	58;
		public const short V_SELECTRESULTSINDEXVAR	=63;
		public const short V_CALCINTERCEPT	=64;
		public const short V_CALCSLOPE	=65;
		public const short V_FILENAME	=67;
		public const short V_SAMPLE_NOTES	=69;
		public const short V_USER_VAR1	=70;
		public const short V_LINEAR_LOG	=71;
		public const short V_USER_VAR2	=72;
		public const short V_USER_VAR_DPS	=73;
		public const short V_4SF_POINT1	=74;
		public const short V_4SF_1	=75;
		public const short V_REGRESSION	=76;
		public const short V_RUNNUMBER	=77;
		public const short V_GAPTEMPCOMPENSATION	=78;
		public const short V_COMPRESSIONDISTANCE	=79;
		public const short V_THIXOTROPY	=80;
		public const short V_MICROMETERVELOCITY	=81;
		public const short V_MANUALBIAS	=82;
		public const short V_HARMONIC	=83;
		public const short V_HARMONICRATIO	=84;
		public const short V_FLOWPOINTNUMBER =	85;
		public const short V_CREEPPOINTNUMBER =	86;
		public const short V_OSCILLATIONPOINTNUMBER	=87;
		public const short V_CONSTANTPOINTTIME	=88;
		public const short V_INVPROPPOINTTIME	=89;
		public const short V_1TO100NODPS	=90;
		public const short V_YESNO	=93;
		public const short V_CSLTEMPERATURECONTROL	=94;
		public const short V_CSLTEMPERATUREREAD	=95;
		public const short V_GAPZEROMODE	=96;
		public const short V_COMPRESSIONMODE	=97;
		public const short V_PCTOLERANCE	=106;
		public const short V_BAUDRATE	=108;
		public const short V_BEARINGFRICTION	=109;
		public const short V_TEMPERATURETOLERANCE	=110;
		public const short V_GAPTOLERANCE	=111;
		public const short V_FLOWVELOCITYTRANSDUCERMINIMUM	=112;
		public const short V_EXPERIMENTDIRECTION	=113;
		/// <summary>
		/// The "none" variable is 119. Several switch comments above refer to varNone as "no
		/// override", but the shown code does not link that name to this constant.
		/// </summary>
		public const short V_VARNONE	=119;
		public const short V_DEFAULT	=120;
		public const short V_POLYNOMIALTERMS	=137;
		public const short V_STANDARDERROR	=139;
		public const short V_CALCVISCOSITYB	=140;
		public const short V_CALCYIELDA	=141;
		public const short V_CALCVISCOSITYCOEFFICIENTB	=142;
		public const short V_CALCRATEINDEXC	=143;
		public const short V_CALCINFRATEVISCOSITYA	=144;
		public const short V_CALCZERORATEVISCOSITYA	=145;
		public const short V_CALCINFRATEVISCOSITYB	=146;
		public const short V_CALCCONSISTENCYC	=147;
		public const short V_CALCRATEINDEXD	=148;
		public const short V_CALCZEROSTRESSVISCOSITYA	=149;
		public const short V_TORQUEVARIABLE	=150;
		public const short V_VELOCITYVARIABLE	=151;
		public const short V_ODISPLACEMENTVARIABLE	=152;
		public const short V_FREQUENCYVARIABLE	=153;
		public const short V_DISPLACEMENTVARIABLE	=154;
		public const short V_OTORQUEVARIABLE	=155;
		public const short V_NFVARIABLE	=156;
		public const short V_FORCEVARIABLE	=157;
		public const short V_AMPLITUDEVARIABLE	=158;
		public const short V_PHASEVARIABLE	=159;
		public const short V_CALCINFSTRESSVISCOSITYB	=160;
		public const short V_CALCSTRESSCONSISTENCYC	=161;
		public const short V_CALCSTRESSINDEXD	=162;
		public const short V_CALCARRHENIUSA	=163;
		public const short V_CALCARRHENIUSB	=164;
		public const short V_CALCINSTDISPVARIABLE	=165;
		public const short V_CALCNEWTVISC	=166;
		public const short V_CALCNEWTRATE	=167;
		public const short V_CALCVOIGT0DISPVARIABLE	=168;
		public const short V_CALCVOIGT0VISC	=169;
		public const short V_CALCVOIGT0TIME	=170;
		public const short V_CALCVOIGT1DISPVARIABLE	=171;
		public const short V_CALCVOIGT1VISC	=172;
		public const short V_CALCVOIGT1TIME	=173;
		public const short V_CALCVOIGT2DISPVARIABLE	=174;
		public const short V_CALCVOIGT2VISC	=175;
		public const short V_CALCVOIGT2TIME	=176;
		public const short V_CALCVOIGT3DISPVARIABLE	=177;
		public const short V_CALCVOIGT3VISC	=178;
		public const short V_CALCVOIGT3TIME	=179;
		public const short V_QCRESULT	=180;
		public const short V_CALCETA1	=181;
		public const short V_CALCETA2	=182;
		public const short V_CALCETA3	=183;
		public const short V_CALCETA4	=184;
		public const short V_CALCLAMBDA1	=185;
		public const short V_CALCLAMBDA2	=186;
		public const short V_CALCLAMBDA3	=187;
		public const short V_CALCLAMBDA4	=188;
		public const short V_CALCM	=189;
		public const short V_CALCN	=190;
		public const short V_CALCALPHA	=191;
		public const short V_CALCA0	=192;
		public const short V_CALCA1	=193;
		public const short V_CALCA2	=194;
		public const short V_CALCA3	=195;
		public const short V_CALCA4	=196;
		public const short V_CALCA5	=197;
		public const short V_CALCA6	=198;
		public const short V_CALCA7	=199;
		/// <summary>
		/// V_STEPNUMBER is 200. From here on, many entries carry a trailing owner note, and a
		/// value's meaning does not depend on it.
		/// </summary>
		public const short V_STEPNUMBER	=200;
		public const short V_8SF_1	=201;	//ArGroupOwner
		public const short V_NORMEDTHIXOTROPY	=204;	//ArGroupOwner
		public const short V_4SF_10	=205;	//ArGroupOwner
		public const short V_TEMPERATUREOFFSET	=206;	//ArGroupOwner
		public const short V_TEMPERATURESPAN	=207;	//ArGroupOwner
		public const short V_TEMPERATUREKELVIN	=208;	//ArGroupOwner
		public const short V_TTSFACTOR	=209;	//ArGroupOwner
		public const short V_CALCCONSISTENCYB	=210;
		public const short V_C1	=211;	//Materialistic/ArGroupOwner
		public const short V_C2	=212;	//Materialistic/ArGroupOwner
		public const short V_ACTIVATIONENERGY	=213;	//Materialistic/ArGroupOwner
		public const short V_TTSTEMPERATUREUNITS	=214;	//Materialistic/ArGroupOwner
		public const short V_TTSDENSITYSOURCE	=215;	//Materialistic/ArGroupOwner
		public const short V_TTSVSHIFTTYPE	=216;	//Materialistic/ArGroupOwner
		public const short V_TTSREFERENCETEMP	=217;	//ArGroupOwner
		public const short V_TTSREFERENCETEMPKELVIN	=218;	//ArGroupOwner
		/// <summary>
		/// This value's own note marks it as not in the database, unlike its neighbours.
		/// </summary>
		public const short V_FVELMIN	=219;	//ArGroupOwner - not in DB
		public const short V_DISPRATIO =	220;	//ArGroupOwner
		public const short V_VBDATEANDTIME =	221;	//ArGroupOwner
		public const short V_OSCILLATIONLABELS =	222;	//ArGroupOwner
		public const short V_4SF_1EMINUS5	=223;	//ArGroupOwner
		public const short V_NORMAL_STRESS	=226;	//ArGroupOwner
		public const short V_GAPZERO_NF	=227;	//ArGroupOwner
		public const short V_MAPPING_TYPES	=229;	//ArGroupOwner
		public const short V_FORCE	=230;	//ArGroupOwner
		public const short V_POSITION	=231;	//ArGroupOwner
		public const short V_CP_GAP 	=241;	//ArGroupOwner
		public const short V_PARALLELPLATEDIAMETER	=242;	//ArGroupOwner
		public const short V_WEIGHT	=243;	//ArGroupOwner
		public const short V_PHASE_RAD	=245;	//ArGroupOwner
		public const short V_ETA	=246;	//ArGroupOwner
		public const short V_AMPLITUDE	=247;	//ArGroupOwner
		public const short V_CONE_TRUNCATION	=248;	//ArGroupOwner
		public const short V_DAMPING_COEFFICIENT =	250;	//ArGroupOwner
		public const short V_STATORINNERRADIUS	=251;	//ArGroupOwner
		public const short V_STATOROUTERRADIUS	=252;	//ArGroupOwner
		public const short V_CYLINDERIMMERSEDHEIGHT	=253;	//ArGroupOwner
		public const short V_ROTORINNERRADIUS	=254;	//ArGroupOwner
		public const short V_ROTOROUTERRADIUS	=255;	//ArGroupOwner
		public const short V_RAW_PHASE_DEG	=256;	//ArGroupOwner
		public const short V_BIASSTAT	=259;	//ArGroupOwner
		public const short V_RAMSTAT	=260;	//ArGroupOwner
		public const short V_GAPVARIABLE	=261;	//ArGroupOwner
		public const short V_DURATION	=263;	//ArGroupOwner
		public const short V_GSTAR_OVER_SINDELTA	=264;	//ArGroupOwner
		public const short V_TEMPERATUREVARIABLE	=265;	//ArGroupOwner
		public const short V_MICROMETERVELOCITYVARIABLE	=266;	//ArGroupOwner
		public const short V_VELOCITYTOLERANCE	=267;	//ArGroupOwner
		public const short V_SAMPLEVOLUME	=268;	//ArGroupOwner
		public const short V_BACKOFFDISTANCE	=271;	//ArGroupOwner
		public const short V_APPLIEDTORQUEVARIABLE	=272;	//ArGroupOwner
		public const short V_APPLIEDTORQUE	=273;	//ArGroupOwner
		public const short V_APPLIEDSTRESS	=274;	//ArGroupOwner
		public const short V_CORRECTEDSTRESS	=275;	//ArGroupOwner
		public const short V_CORRECTEDNORMALSTRESS	=276;	//ArGroupOwner
		public const short V_BEARINGOFFSET	=277;	//ArGroupOwner
		public const short V_TEMPERATURERATE	=278;	//ArGroupOwner
		public const short V_SAMPLEINTERVAL	=279;	//ArGroupOwner
		public const short V_POINTTERMINATION	=280;	//ArGroupOwner
		public const short V_POINTGRAPHNUM	=281;	//ArGroupOwner
		public const short V_NUMPOINTS	=282;	//ArGroupOwner
		public const short V_POINTSPERDECADE	=283;	//ArGroupOwner
		public const short V_WAVEFORM_X	=284;	//ArGroupOwner
		public const short V_WAVEFORM_Y1	=285;	//ArGroupOwner
		public const short V_WAVEFORM_Y2	=286;	//ArGroupOwner
		public const short V_TIME_S_NOUNITS	=287;	//ArGroupOwner
		public const short V_TORQUE_NOUNITS	=288;	//ArGroupOwner
		public const short V_MAXWELLTERMS	=289;	//ArGroupOwner
		public const short V_AREA	=290;	//ArGroupOwner
		public const short V_CALCETA5	=291;	//ArGroupOwner
		public const short V_CALCETA6	=292;	//ArGroupOwner
		public const short V_CALCLAMBDA5	=293;	//ArGroupOwner
		public const short V_CALCLAMBDA6	=294;	//ArGroupOwner
		public const short V_XSHIFT	=295;	//ArGroupOwner
		public const short V_Y1SHIFT	=296;	//ArGroupOwner
		public const short V_Y2SHIFT	=297;	//ArGroupOwner
		public const short V_Y3SHIFT	=298;	//ArGroupOwner
		public const short V_Y4SHIFT	=299;	//ArGroupOwner
		/// <summary>
		/// This is 300, the same number as PROCITEM_NAME. It belongs to the value numbering, not
		/// the parameter ids.
		/// </summary>
		public const short V_TURNINGPOINTS	=300;
		public const short V_THREELEVELSENSITIVITY	=301;
		public const short V_CROSSOVERPOINTS	=302;
		public const short V_DATASETNUM	=303;
		public const short V_STRAIN_NOUNITS	=304;
		public const short V_REFERENCESTRAIN =	305;
		public const short V_NORMALSTRESS_COEFFICIENT	=306;
		public const short V_NORMALFORCE_TOLERANCE	=307;
		public const short V_GAPCHANGELIMIT	=308;
		public const short V_SOLIDSAMPLE_DIAMETER	=309;
		public const short V_SOLIDSAMPLE_LENGTH	=310;
		public const short V_SOLIDSAMPLE_THICKNESS	=311;
		public const short V_SOLIDSAMPLE_WIDTH =	312;
		public const short V_SOLIDSAMPLE_DENSITY =	313;
		public const short V_SOLIDSAMPLE_MASS	=314;
		public const short V_ZEROAFTERPRESHEAR	=315;
		public const short V_SPINDLESTOP	=316;
		public const short V_INSTRCOMPLIANCE	=317;
		public const short V_GAPMONITORMODE	=318;
		public const short V_CREEPTIMEBETWEENSAMPLES	=320;
		public const short V_OVENSTATE	=322;
		public const short V_TORQUETOLERANCE	=323;
		public const short V_TORQUELIMIT	=324;
		public const short V_DISPLACEMENTTOLERANCE	=327;
		public const short V_DISPLACEMENTLIMIT	=328;
		public const short V_VELOCITYLIMIT	=329;
		public const short V_RAWPHASELIMIT	=330;
		public const short V_VELOCITYPCTOLERANCE	=331;
		public const short V_NORMALFORCELIMIT	=332;
		public const short V_SOLIDDENSITY_FACTOR	=333;
		public const short V_NUM_PEAKS	=334;
		public const short V_NUM_VALLEYS	=335;
		public const short V_XINTERCEPT	=336;
		public const short V_N0	=337;
		public const short V_J0	=339;
		public const short V_MW_K	=340;
		public const short V_MW_X	=341;
		public const short V_MW	=342;
		public const short V_J1	=343;
		public const short V_J2	=344;
		public const short V_J3	=345;
		public const short V_J4	=346;
		public const short V_J5	=347;
		public const short V_J6	=348;
		public const short V_T1	=349;
		public const short V_T2	=350;
		public const short V_T3	=351;
		public const short V_T4	=352;
		public const short V_T5	=353;
		public const short V_T6	=354;
		public const short V_JE	=355;
		public const short V_POLYMERNAME	=356;
		public const short V_RELAXATIONTIME	=357;
		public const short V_RELAXATIONMODULUS	=358;
		public const short V_RELAXATIONH	=359;
		public const short V_TIMELAPSE	=360;
		public const short V_MODULUS	=361;
		public const short V_MEMORYFUNCTION	=362;
		public const short V_TEMPERATUREINCREMENT	=363;
		public const short V_DISPOSABLEGEOMETRY	=364;
		public const short V_E_PRIME	=365;
		public const short V_E_DPRIME	=366;
		public const short V_LITTLEE_PRIME	=367;
		public const short V_LITTLEE_DPRIME	=369;
		public const short V_S_PRIME	=370;
		public const short V_S_DPRIME	=371;
		public const short V_E_STAR	=372;
		public const short V_S_STAR	=373;
		public const short V_LITTLEE_STAR	=374;
		/// <summary>
		/// The step termination value is 375. Its content can be read with the STEPTERMINATION bit
		/// codes, which may be combined.
		/// </summary>
		public const short V_STEPTERMINATION	=375;
		public const short V_MOLARMASS	=376;
		public const short V_W	=377;
		public const short V_POLYDISPERSITY	=378;
		public const short V_MN	=379;
		public const short V_MZ	=380;
		public const short V_AUTOSTRAINNUMBER	=381;
		public const short V_TRYNUMBER	=382;
		public const short V_POISSONSRATIO=				383;
		public const short V_MWE=							384;
		public const short V_N0T=							385;
		public const short V_KT=							386;
		public const short V_ANALYSED_STEP_NAME=			387;
		public const short V_ANALYSIS_TIME=				388;
		public const short V_ANALYSIS_DATE=				389;
		public const short V_ANALYSIS_DB_VAR1=			390;
		public const short V_ANALYSIS_DB_VAR2=			391;
		public const short V_ANALYSIS_DB_OPERATOR=		392;
		public const short V_ANALYSIS_DB_TERMINATION_REASON=393;
		public const short V_ANALYSIS_QC=					394;
		public const short V_GAPVELOCITY =				395;
		public const short V_GAPRAMPSPEED =				396;
		public const short V_GAPRAMPDISTANCE =				398;
		public const short V_DATAONLYSTEPNUMBER				=399;
		/// <summary>
		/// This is 400, which equals PREEXPSTEP_INITTEMPERATURE, but it is a value number and not a
		/// step parameter id.
		/// </summary>
		public const short V_CONSECUTIVEWITHIN 				= 400;
		public const short V_NUMCYCLES_SAMPLE 				= 401;
		public const short V_CONTROLNF_ACTIONOUTSIDERANGE	= 402;
		public const short V_CONTROLNF_TENSIONORCOMPRESSION	= 403;
		public const short V_MODULUS_E						= 404;
		public const short V_COMPLIANCE_D					= 405;
		public const short V_RETARDATIONTIME				= 406;
		public const short V_RETARDATIONCOMPLIANCE			= 407;
  
		/// <summary>
		/// Value 408 is not defined, so the list jumps from 407 to 409.
		/// </summary>
		public const short V_STRETCHEXP1					= 409;
		public const short V_STRETCHEXP2					= 410;
		public const short V_STRETCHEXP3					= 411;
		public const short V_STRETCHEXP4					= 412;
		public const short V_TANH1							= 413;
		public const short V_TANH2							= 414;
		public const short V_TANH3							= 415;
		public const short V_TANH4							= 416;
		/// <summary>
		/// The minutes forms (417, 418) go with the seconds and HHMMSS time values earlier in the
		/// list.
		/// </summary>
		public const short V_TIME_MINS =					417;		
		public const short V_GTIME_MINS =					418;	
		public const short V_RESULTFILESTORE=				420;	
		public const short V_OFORCEVARIABLE =					421;
		public const short V_OFORCE =					422;
		public const short V_CP_DISPLACEMENT =					423;
		public const short V_CP_ODISPLACEMENT =					424;
		public const short V_STRESS=				425;	
		public const short V_ANALYSISLIMITMIN =					426;
		public const short V_ANALYSISLIMITMAX =					427;		
		public const short V_ANALYSISWHOLECURVE =					428;	
		public const short V_ELASTIC_MODULUS =					429;
		public const short V_SOLVENT_VISCOSITY =					430;
		public const short V_POLYMERIC_VISCOSITY =						431;
		public const short V_TORQUE_ZERO =						433;
		public const short V_GSTAR_SINDELTA =					434;
		public const short V_REFERENCEDISPLACEMENT =					435;
		public const short V_G1 =					437;
		public const short V_G2 =					438;
		public const short V_G3 =					439;
		public const short V_G4 =					440;
		public const short V_G5 =					441;
		public const short V_G6 =					442;	
		public const short V_J =					443;
		public const short V_NV =					444;
		public const short V_CP_VELOCITY =					445;
		public const short V_CP_VELOCITYVARIABLE =					446;
		public const short V_MEAN =						447;
		public const short V_RETARDATIONL =					448;
		public const short V_RETARDATIONL_ERROR =					449;
		public const short V_RELAXATIONH_ERROR =					450;
		public const short V_GE =					451;
		public const short V_MZPLUS1 =					452;
		public const short V_ADDITIONALVAR1 =					453;
		public const short V_ADDITIONALVAR2 =					454;
		public const short V_ADDITIONALVAR3 =					455;
		public const short V_ADDITIONALVAR4 =					456;
		public const short V_ADDITIONALVAR5 =					457;
		public const short V_ADDITIONALVAR6 =					458;
		public const short V_ADDITIONALVAR7 =					459;
		public const short V_ADDITIONALVAR8 =					460;
		public const short V_ADDITIONALVAR9 =					461;
		public const short V_ADDITIONALVAR10 =					462;
		public const short V_ADDITIONALVAR_OSCMAP =					463;
		public const short V_DURATIONMINZERO =					467;
		public const short V_HARMONICUSAGE =						468;
		public const short V_NUMBEROFSTEPS =						469;
		public const short V_SAMPLEPOINTS =						470;
		public const short V_NAVIGATORWARNING =						471;
		public const short V_SRDISPLACEMENTVARIABLE =					472;
		public const short V_DISPLAYUNITS =					473;
		public const short V_TEMPERATURECELSIUS =					474;
		public const short V_OSCWAVEPOINTS =					475;
		public const short V_ENABLED =						476;
		public const short V_ACTIVE =							478;
		public const short V_SETTEMPERATURE =					480;
		public const short V_SETGAP =					481;
		public const short V_SETTORQUE =					482;
		public const short V_SETSHEARSTRESS =					483;
		public const short V_SETVELOCITY =					484;
		public const short V_SETSHEARRATE =					485;
		public const short V_SETTORQUEVARIABLE =					486;
		public const short V_SETVELOCITYVARIABLE =					487;
		public const short V_OSC_STRESS_SAMPLE =					490;
		public const short V_OSTRAIN_SAMPLE =						491;
		public const short V_OPC_STRAIN_SAMPLE =					492;
		public const short V_NUMCYCLES_CONDITIONING =					493;
		public const short V_CONSTANTPOINTTIME_SAMPLE =					494;
		public const short V_CONSTANTPOINTTIME_CONDITIONING =					495;		
		public const short V_AVERAGELASTXSECONDS =					496;
		public const short V_SAMPLEPOINTS_MIN1 =					497;
		public const short V_IMAGENUMBER =					498;
		public const short V_IMAGEFREQUENCYTIME =					499;
		public const short V_IMAGEFREQUENCYREPEATS =					500;
		public const short V_GSTAR_TIME =						501;
		public const short V_CREEPSTEADYSTEATEPCTOLERANCE =					504;
		public const short V_IRRADIATION =					505;
		public const short V_TORQUEONLYVARIABLE =					506;
		/// <summary>
		/// The extensional values (507 to 512) go with PROCTYPE_EXTENSIONAL and
		/// STEPTYPE_EXTENSIONAL.
		/// </summary>
		public const short V_EXTENSIONALRATE = 507;
		public const short V_EXTENSIONALVELOCITYVARIABLE =					508;
		public const short V_EXTENSIONALVISCOSITY =					509;
		public const short V_EXTENSIONALSTRESS =					510;
		public const short V_EXTENSIONALFORCE =					511;
		/// <summary>
		/// This is the highest value number defined here. New entries need numbers that are not
		/// already used in this list.
		/// </summary>
		public const short V_HENCKY_STRAIN =					512;
	  
		/// <summary>
		/// This is a flags enum, so the states combine with OR. For example, CloseToLimits |
		/// CalculateFailed = 5. The value 64 has no name, so a state containing bit 64 prints with
		/// a raw number part.
		/// </summary>
		[System.Flags]
		public enum RaResultValueState
		{
			/// <summary>
			/// Bit 1. A result can be close to its limits and still carry other state bits.
			/// </summary>
			CloseToLimits	= 1,
			NotMatchStep	= 2,
			CalculateFailed	= 4,
			/// <summary>
			/// Bit 8. A result can be unknown on its own or together with other states.
			/// </summary>
			UnknownValue	= 8,
			InvalidCalculation= 16,
			BelowThreshold = 32,
			/// <summary>
			/// This is 128, not 64. Bit 64 is not assigned, and so far no member of the enum uses
			/// it.
			/// </summary>
			InvalidPoint = 128
		}
	}
}
