/*
 * Creates a fixed set of Keyword values, one for each name in the list below. Each comes from
 * calling Keyword.Intern with the shared Namespace string and a literal that spells the field's
 * own name. The values are held in static readonly fields of a static class, so other code reads
 * them as ISLOpCode.NAME instead of building the keyword from two strings itself. The class has no
 * methods, so nothing runs here except the runtime's type initializer, which evaluates the field
 * initializers once, top to bottom. No number or position is attached to any field, so the order
 * of the list affects only that evaluation sequence.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{
    /// <summary>
    /// Being static, the class cannot be instantiated or inherited and holds no per-instance state;
    /// every member is shared across the process. It declares no explicit static constructor, so
    /// the runtime may run the field initializers at any point before the first read of one of the
    /// static fields, not necessarily at the moment of that read. It also runs them only once, so
    /// concurrent first readers all see the same initialized values.
    /// </summary>
    public static class ISLOpCode
    {
        /// <summary>
        /// Because this is a const, the compiler copies the text into every assembly that reads
        /// ISLOpCode.Namespace. Those assemblies keep the old text until they are rebuilt, and
        /// reading this member does not trigger the type initializer. Every field below passes this
        /// same value as the first argument to Keyword.Intern, so editing it changes the qualified
        /// identity of all the keywords at once. The text is its own literal and is not derived
        /// from the C# namespace declared above.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.ISLOpCode";
        /// <summary>
        /// Every field follows one pattern, Keyword.Intern(Namespace, "NAME"), where NAME equals
        /// the field name, including its case. Keep the two spellings identical when adding or
        /// renaming. The field name is only how C# code reaches the value, while the string is what
        /// goes into the keyword. Renaming only the field leaves the keyword unchanged, and
        /// renaming only the string changes the keyword for every reader of that field. C# field
        /// names are unique within a class and each literal matches its field, so no two fields
        /// here pass the same string.
        /// </summary>
        public static readonly Keyword UNINIT = Keyword.Intern(Namespace, "UNINIT");
        /// <summary>
        /// Being readonly, the field cannot be reassigned after its initializer runs. Code
        /// elsewhere can compare against ISLOpCode.STOP but cannot replace it, and every read
        /// returns the same reference that was stored during type initialization.
        /// </summary>
        public static readonly Keyword STOP = Keyword.Intern(Namespace, "STOP");
        public static readonly Keyword START = Keyword.Intern(Namespace, "START");
        public static readonly Keyword GOTO = Keyword.Intern(Namespace, "GOTO");
        public static readonly Keyword GOSUB = Keyword.Intern(Namespace, "GOSUB");
        public static readonly Keyword RETURN = Keyword.Intern(Namespace, "RETURN");
        public static readonly Keyword IF = Keyword.Intern(Namespace, "IF");
        /// <summary>
        /// FOR and NEXT, like SWITCH and BREAK just below, are separate fields with separate
        /// strings. Nothing in this class links one to the other, so any rule that one must follow
        /// the other has to be enforced by the code that consumes these keywords.
        /// </summary>
        public static readonly Keyword FOR = Keyword.Intern(Namespace, "FOR");
        public static readonly Keyword NEXT = Keyword.Intern(Namespace, "NEXT");
        public static readonly Keyword SWITCH = Keyword.Intern(Namespace, "SWITCH");
        public static readonly Keyword BREAK = Keyword.Intern(Namespace, "BREAK");
        /// <summary>
        /// STATUSBRSET and STATUSBRCLR differ only in their last three letters, as TDBBITSET and
        /// TDBBITCLR and the TDBWAIT pair do further down. That suffix is part of the string handed
        /// to Keyword.Intern, so each spelling produces its own keyword, and the class gives no way
        /// to get one from the other.
        /// </summary>
        public static readonly Keyword STATUSBRSET = Keyword.Intern(Namespace, "STATUSBRSET");
        public static readonly Keyword STATUSBRCLR = Keyword.Intern(Namespace, "STATUSBRCLR");
        public static readonly Keyword IFNOOPCODE = Keyword.Intern(Namespace, "IFNOOPCODE");
        public static readonly Keyword EXECREGDIR = Keyword.Intern(Namespace, "EXECREGDIR");
        public static readonly Keyword EXECREGIX = Keyword.Intern(Namespace, "EXECREGIX");
        public static readonly Keyword NOP = Keyword.Intern(Namespace, "NOP");
        /// <summary>
        /// BEGINCRIT and ENDCRIT are paired only by their spelling. The class holds no counter or
        /// nesting state, so it does not track how many BEGINCRIT values have been matched by an
        /// ENDCRIT.
        /// </summary>
        public static readonly Keyword BEGINCRIT = Keyword.Intern(Namespace, "BEGINCRIT");
        public static readonly Keyword ENDCRIT = Keyword.Intern(Namespace, "ENDCRIT");
        public static readonly Keyword PREEMPT = Keyword.Intern(Namespace, "PREEMPT");
        public static readonly Keyword SINGLESTEP = Keyword.Intern(Namespace, "SINGLESTEP");
        public static readonly Keyword CONTINUE = Keyword.Intern(Namespace, "CONTINUE");
        public static readonly Keyword END = Keyword.Intern(Namespace, "END");
        public static readonly Keyword ABORT = Keyword.Intern(Namespace, "ABORT");
        public static readonly Keyword WAITDONE = Keyword.Intern(Namespace, "WAITDONE");
        public static readonly Keyword COMMIT = Keyword.Intern(Namespace, "COMMIT");
        public static readonly Keyword TDBBITSET = Keyword.Intern(Namespace, "TDBBITSET");
        public static readonly Keyword TDBBITCLR = Keyword.Intern(Namespace, "TDBBITCLR");
        public static readonly Keyword TDBWAITBITSET = Keyword.Intern(Namespace, "TDBWAITBITSET");
        public static readonly Keyword TDBWAITBITCLR = Keyword.Intern(Namespace, "TDBWAITBITCLR");
        /// <summary>
        /// CALL and GOSUB are distinct fields with distinct strings. The class attaches no
        /// behaviour to either, so any difference in how they are handled lies entirely in the code
        /// that receives them.
        /// </summary>
        public static readonly Keyword CALL = Keyword.Intern(Namespace, "CALL");
        public static readonly Keyword CLRTRACE = Keyword.Intern(Namespace, "CLRTRACE");
        public static readonly Keyword DUMPTABLE = Keyword.Intern(Namespace, "DUMPTABLE");
        public static readonly Keyword LOADTABLE = Keyword.Intern(Namespace, "LOADTABLE");
        public static readonly Keyword CLEARDATA = Keyword.Intern(Namespace, "CLEARDATA");
        public static readonly Keyword GETSETTING = Keyword.Intern(Namespace, "GETSETTING");
        public static readonly Keyword PUTSETTING = Keyword.Intern(Namespace, "PUTSETTING");
        public static readonly Keyword SETFILTER = Keyword.Intern(Namespace, "SETFILTER");
        public static readonly Keyword NEWPAGE = Keyword.Intern(Namespace, "NEWPAGE");
        public static readonly Keyword DSPLOAD = Keyword.Intern(Namespace, "DSPLOAD");
        public static readonly Keyword TDBSERIALIZE = Keyword.Intern(Namespace, "TDBSERIALIZE");
        public static readonly Keyword TDBDESERIALIZE = Keyword.Intern(Namespace, "TDBDESERIALIZE");
        public static readonly Keyword RESTART = Keyword.Intern(Namespace, "RESTART");
        public static readonly Keyword DUMPMAP = Keyword.Intern(Namespace, "DUMPMAP");
        public static readonly Keyword DUMPIMPAIRMENTS = Keyword.Intern(Namespace, "DUMPIMPAIRMENTS");
        public static readonly Keyword DUMPDATA = Keyword.Intern(Namespace, "DUMPDATA");
        public static readonly Keyword DUMPTORQUE = Keyword.Intern(Namespace, "DUMPTORQUE");
        public static readonly Keyword GUITARETORQUE = Keyword.Intern(Namespace, "GUITARETORQUE");
        public static readonly Keyword CREATEEVENT = Keyword.Intern(Namespace, "CREATEEVENT");
        public static readonly Keyword SYSPARAM = Keyword.Intern(Namespace, "SYSPARAM");
        public static readonly Keyword CLEARERROR = Keyword.Intern(Namespace, "CLEARERROR");
        public static readonly Keyword RESERVELOCAL = Keyword.Intern(Namespace, "RESERVELOCAL");
        public static readonly Keyword INITLIBRARY = Keyword.Intern(Namespace, "INITLIBRARY");
        public static readonly Keyword LOADLIBRARY = Keyword.Intern(Namespace, "LOADLIBRARY");
        public static readonly Keyword CLEARSCALARS = Keyword.Intern(Namespace, "CLEARSCALARS");
        /// <summary>
        /// SAVESCALARINT and SAVESCALARFLT, and the LOADSCALAR pair after them, differ only by an
        /// INT or FLT suffix. Nothing here groups them by that suffix, so selecting both forms
        /// means naming both fields, or inspecting the string passed to Intern.
        /// </summary>
        public static readonly Keyword SAVESCALARINT = Keyword.Intern(Namespace, "SAVESCALARINT");
        public static readonly Keyword SAVESCALARFLT = Keyword.Intern(Namespace, "SAVESCALARFLT");
        public static readonly Keyword LOADSCALARINT = Keyword.Intern(Namespace, "LOADSCALARINT");
        public static readonly Keyword LOADSCALARFLT = Keyword.Intern(Namespace, "LOADSCALARFLT");
        public static readonly Keyword XFERSCALARS = Keyword.Intern(Namespace, "XFERSCALARS");
        public static readonly Keyword SETINTREG = Keyword.Intern(Namespace, "SETINTREG");
        public static readonly Keyword SETFLTREG = Keyword.Intern(Namespace, "SETFLTREG");
        public static readonly Keyword PUTREGTBL = Keyword.Intern(Namespace, "PUTREGTBL");
        /// <summary>
        /// ADD, SUB, MULT, DIVIDE and the other arithmetic-looking names that follow are plain
        /// keywords. No operation, operand count or result type is attached to them in this class.
        /// </summary>
        public static readonly Keyword COPY = Keyword.Intern(Namespace, "COPY");
        public static readonly Keyword ADD = Keyword.Intern(Namespace, "ADD");
        public static readonly Keyword SUB = Keyword.Intern(Namespace, "SUB");
        public static readonly Keyword MULT = Keyword.Intern(Namespace, "MULT");
        public static readonly Keyword DIVIDE = Keyword.Intern(Namespace, "DIVIDE");
        public static readonly Keyword LOG10 = Keyword.Intern(Namespace, "LOG10");
        public static readonly Keyword LOGE = Keyword.Intern(Namespace, "LOGE");
        public static readonly Keyword POW = Keyword.Intern(Namespace, "POW");
        public static readonly Keyword INCDEC = Keyword.Intern(Namespace, "INCDEC");
        public static readonly Keyword ZAPOBJECT = Keyword.Intern(Namespace, "ZAPOBJECT");
        public static readonly Keyword COPYIX = Keyword.Intern(Namespace, "COPYIX");
        public static readonly Keyword TBLINTREG = Keyword.Intern(Namespace, "TBLINTREG");
        public static readonly Keyword TBLFLTREG = Keyword.Intern(Namespace, "TBLFLTREG");
        public static readonly Keyword SETPARAM = Keyword.Intern(Namespace, "SETPARAM");
        public static readonly Keyword SETDBLREG = Keyword.Intern(Namespace, "SETDBLREG");
        public static readonly Keyword LARGE = Keyword.Intern(Namespace, "LARGE");
        public static readonly Keyword SMALL = Keyword.Intern(Namespace, "SMALL");
        public static readonly Keyword CALCKSKT = Keyword.Intern(Namespace, "CALCKSKT");
        public static readonly Keyword ABS = Keyword.Intern(Namespace, "ABS");
        public static readonly Keyword SETGEOM = Keyword.Intern(Namespace, "SETGEOM");
        public static readonly Keyword GETGEOM = Keyword.Intern(Namespace, "GETGEOM");
        public static readonly Keyword GETTIME = Keyword.Intern(Namespace, "GETTIME");
        public static readonly Keyword DELAY = Keyword.Intern(Namespace, "DELAY");
        public static readonly Keyword AND = Keyword.Intern(Namespace, "AND");
        public static readonly Keyword OR = Keyword.Intern(Namespace, "OR");
        public static readonly Keyword XOR = Keyword.Intern(Namespace, "XOR");
        public static readonly Keyword NOT = Keyword.Intern(Namespace, "NOT");
        public static readonly Keyword SETSTRREG = Keyword.Intern(Namespace, "SETSTRREG");
        public static readonly Keyword SQRT = Keyword.Intern(Namespace, "SQRT");
        public static readonly Keyword TDBGETVALUE = Keyword.Intern(Namespace, "TDBGETVALUE");
        public static readonly Keyword TDBSAVEVALUE = Keyword.Intern(Namespace, "TDBSAVEVALUE");
        public static readonly Keyword ADDDATAID = Keyword.Intern(Namespace, "ADDDATAID");
        public static readonly Keyword REMDATAID = Keyword.Intern(Namespace, "REMDATAID");
        public static readonly Keyword CVTTOINT = Keyword.Intern(Namespace, "CVTTOINT");
        public static readonly Keyword SIN = Keyword.Intern(Namespace, "SIN");
        public static readonly Keyword COS = Keyword.Intern(Namespace, "COS");
        public static readonly Keyword TAN = Keyword.Intern(Namespace, "TAN");
        public static readonly Keyword ARCSIN = Keyword.Intern(Namespace, "ARCSIN");
        public static readonly Keyword ARCCOS = Keyword.Intern(Namespace, "ARCCOS");
        public static readonly Keyword ARCTAN = Keyword.Intern(Namespace, "ARCTAN");
        public static readonly Keyword ARCTAN2 = Keyword.Intern(Namespace, "ARCTAN2");
        public static readonly Keyword FILTER = Keyword.Intern(Namespace, "FILTER");
        public static readonly Keyword SAVEPAIR = Keyword.Intern(Namespace, "SAVEPAIR");
        public static readonly Keyword GETPAIR = Keyword.Intern(Namespace, "GETPAIR");
        public static readonly Keyword DELPAIR = Keyword.Intern(Namespace, "DELPAIR");
        public static readonly Keyword GETPAIRYDATA = Keyword.Intern(Namespace, "GETPAIRYDATA");
        /// <summary>
        /// COMMENT, SRCREF, LABEL, BEGINSUB, BEGINPROG and ENDOFFILE share the same Namespace as
        /// every other entry. A consumer therefore cannot separate them from the rest by namespace
        /// and has to compare against these specific fields.
        /// </summary>
        public static readonly Keyword COMMENT = Keyword.Intern(Namespace, "COMMENT");
        public static readonly Keyword SRCREF = Keyword.Intern(Namespace, "SRCREF");
        public static readonly Keyword LABEL = Keyword.Intern(Namespace, "LABEL");
        public static readonly Keyword BEGINSUB = Keyword.Intern(Namespace, "BEGINSUB");
        public static readonly Keyword BEGINPROG = Keyword.Intern(Namespace, "BEGINPROG");
        public static readonly Keyword ENDOFFILE = Keyword.Intern(Namespace, "ENDOFFILE");
        /// <summary>
        /// STRINGVAR, DOUBLEVAR, FLOATVAR and INTVAR sit next to each other, but adjacency in
        /// source creates no relation between them at run time. Only the separate Intern calls
        /// exist.
        /// </summary>
        public static readonly Keyword STRINGVAR = Keyword.Intern(Namespace, "STRINGVAR");
        public static readonly Keyword DOUBLEVAR = Keyword.Intern(Namespace, "DOUBLEVAR");
        public static readonly Keyword FLOATVAR = Keyword.Intern(Namespace, "FLOATVAR");
        public static readonly Keyword INTVAR = Keyword.Intern(Namespace, "INTVAR");
        public static readonly Keyword ISOTHERM = Keyword.Intern(Namespace, "ISOTHERM");
        public static readonly Keyword TEMPRAMP = Keyword.Intern(Namespace, "TEMPRAMP");
        public static readonly Keyword TEMPTABLE = Keyword.Intern(Namespace, "TEMPTABLE");
        public static readonly Keyword TEMPSTBY = Keyword.Intern(Namespace, "TEMPSTBY");
        public static readonly Keyword TEMPOFF = Keyword.Intern(Namespace, "TEMPOFF");
        public static readonly Keyword TEMPFLAG = Keyword.Intern(Namespace, "TEMPFLAG");
        public static readonly Keyword TEMPACCY = Keyword.Intern(Namespace, "TEMPACCY");
        public static readonly Keyword TEMPRAMPEDIT = Keyword.Intern(Namespace, "TEMPRAMPEDIT");
        public static readonly Keyword HUMIDSETSTBY = Keyword.Intern(Namespace, "HUMIDSETSTBY");
        public static readonly Keyword HUMIDISO = Keyword.Intern(Namespace, "HUMIDISO");
        public static readonly Keyword HUMIDRAMP = Keyword.Intern(Namespace, "HUMIDRAMP");
        /// <summary>
        /// The GAP-prefixed names form one contiguous run here, and GAPGOTOGEOMETRY appears apart
        /// from them further down. The prefix is only text inside each string, so no grouping
        /// follows from the layout.
        /// </summary>
        public static readonly Keyword GAPSTOP = Keyword.Intern(Namespace, "GAPSTOP");
        public static readonly Keyword GAPSETMAXVALS = Keyword.Intern(Namespace, "GAPSETMAXVALS");
        public static readonly Keyword GAPSETWINDOW = Keyword.Intern(Namespace, "GAPSETWINDOW");
        public static readonly Keyword GAPAUTOTENSONCE = Keyword.Intern(Namespace, "GAPAUTOTENSONCE");
        public static readonly Keyword GAPAUTOTENSCONT = Keyword.Intern(Namespace, "GAPAUTOTENSCONT");
        public static readonly Keyword GAPZEROFIXTURE = Keyword.Intern(Namespace, "GAPZEROFIXTURE");
        public static readonly Keyword GAPGOTOPOSN = Keyword.Intern(Namespace, "GAPGOTOPOSN");
        public static readonly Keyword GAPDISTANCE = Keyword.Intern(Namespace, "GAPDISTANCE");
        public static readonly Keyword GAPRATE = Keyword.Intern(Namespace, "GAPRATE");
        public static readonly Keyword GAPFORCE = Keyword.Intern(Namespace, "GAPFORCE");
        public static readonly Keyword GAPHENCKY = Keyword.Intern(Namespace, "GAPHENCKY");
        public static readonly Keyword GAPTAREENCODER = Keyword.Intern(Namespace, "GAPTAREENCODER");
        public static readonly Keyword GAPTAREFORCE = Keyword.Intern(Namespace, "GAPTAREFORCE");
        public static readonly Keyword GAPSENDTOTOP = Keyword.Intern(Namespace, "GAPSENDTOTOP");
        public static readonly Keyword GAPSTEPSLEW = Keyword.Intern(Namespace, "GAPSTEPSLEW");
        public static readonly Keyword GAPSETMAXDIST = Keyword.Intern(Namespace, "GAPSETMAXDIST");
        public static readonly Keyword GAPHOLD = Keyword.Intern(Namespace, "GAPHOLD");
        public static readonly Keyword MOTORSTOP = Keyword.Intern(Namespace, "MOTORSTOP");
        public static readonly Keyword SINESTRAIN = Keyword.Intern(Namespace, "SINESTRAIN");
        public static readonly Keyword SINESTRESS = Keyword.Intern(Namespace, "SINESTRESS");
        public static readonly Keyword STDYRATE = Keyword.Intern(Namespace, "STDYRATE");
        public static readonly Keyword STDYSTRESS = Keyword.Intern(Namespace, "STDYSTRESS");
        public static readonly Keyword RATERAMP = Keyword.Intern(Namespace, "RATERAMP");
        public static readonly Keyword STRESSRAMP = Keyword.Intern(Namespace, "STRESSRAMP");
        public static readonly Keyword TRANSTRAIN = Keyword.Intern(Namespace, "TRANSTRAIN");
        public static readonly Keyword TRANSTRESS = Keyword.Intern(Namespace, "TRANSTRESS");
        public static readonly Keyword STRAINWAVE = Keyword.Intern(Namespace, "STRAINWAVE");
        public static readonly Keyword STRESSWAVE = Keyword.Intern(Namespace, "STRESSWAVE");
        public static readonly Keyword SINESTDYSTRAIN = Keyword.Intern(Namespace, "SINESTDYSTRAIN");
        public static readonly Keyword SINESTDYSTRESS = Keyword.Intern(Namespace, "SINESTDYSTRESS");
        public static readonly Keyword SINESTRNORTHOG = Keyword.Intern(Namespace, "SINESTRNORTHOG");
        public static readonly Keyword STDYRATEORTHOG = Keyword.Intern(Namespace, "STDYRATEORTHOG");
        public static readonly Keyword CMDABSPOS = Keyword.Intern(Namespace, "CMDABSPOS");
        public static readonly Keyword MOTOROFF = Keyword.Intern(Namespace, "MOTOROFF");
        public static readonly Keyword MOTORON = Keyword.Intern(Namespace, "MOTORON");
        public static readonly Keyword MULTIWAVE = Keyword.Intern(Namespace, "MULTIWAVE");
        public static readonly Keyword MOTWAVESETUP = Keyword.Intern(Namespace, "MOTWAVESETUP");
        public static readonly Keyword GENWAVES = Keyword.Intern(Namespace, "GENWAVES");
        public static readonly Keyword MOTWAVELOADEQN = Keyword.Intern(Namespace, "MOTWAVELOADEQN");
        public static readonly Keyword MOTWAVEMULT = Keyword.Intern(Namespace, "MOTWAVEMULT");
        public static readonly Keyword MOTWAVECOEFF = Keyword.Intern(Namespace, "MOTWAVECOEFF");
        public static readonly Keyword MOTWAVETIME = Keyword.Intern(Namespace, "MOTWAVETIME");
        public static readonly Keyword MOTWAVEVALS = Keyword.Intern(Namespace, "MOTWAVEVALS");
        public static readonly Keyword MOTWAVESTRAIN = Keyword.Intern(Namespace, "MOTWAVESTRAIN");
        public static readonly Keyword MOTWAVESTRESS = Keyword.Intern(Namespace, "MOTWAVESTRESS");
        /// <summary>
        /// MWAVE is spelled without the MOT part used by the MOTWAVE entries around it. It is
        /// interned under exactly that text and does not share a keyword with any of them.
        /// </summary>
        public static readonly Keyword MWAVE = Keyword.Intern(Namespace, "MWAVE");
        public static readonly Keyword MOTWAVECHIRPVALS = Keyword.Intern(Namespace, "MOTWAVECHIRPVALS");
        /// <summary>
        /// The ACQ-prefixed entries are not grouped by any shared structure. Adding another one
        /// means adding another field with its own matching Intern call, in the same pattern as the
        /// rest.
        /// </summary>
        public static readonly Keyword ACQRESET = Keyword.Intern(Namespace, "ACQRESET");
        public static readonly Keyword ACQCORR = Keyword.Intern(Namespace, "ACQCORR");
        public static readonly Keyword ACQTRANS = Keyword.Intern(Namespace, "ACQTRANS");
        public static readonly Keyword ACQSTDY = Keyword.Intern(Namespace, "ACQSTDY");
        public static readonly Keyword ACQCORRFAST = Keyword.Intern(Namespace, "ACQCORRFAST");
        public static readonly Keyword ACQZERO = Keyword.Intern(Namespace, "ACQZERO");
        public static readonly Keyword XFERDATA = Keyword.Intern(Namespace, "XFERDATA");
        public static readonly Keyword ACQSETTINGS = Keyword.Intern(Namespace, "ACQSETTINGS");
        public static readonly Keyword ACQABORT = Keyword.Intern(Namespace, "ACQABORT");
        public static readonly Keyword XFERAVG = Keyword.Intern(Namespace, "XFERAVG");
        public static readonly Keyword CLEARAVG = Keyword.Intern(Namespace, "CLEARAVG");
        public static readonly Keyword CALTORQUE = Keyword.Intern(Namespace, "CALTORQUE");
        public static readonly Keyword CALNORMAL = Keyword.Intern(Namespace, "CALNORMAL");
        public static readonly Keyword CALTEMP = Keyword.Intern(Namespace, "CALTEMP");
        public static readonly Keyword DIAGCPU = Keyword.Intern(Namespace, "DIAGCPU");
        public static readonly Keyword DIAGDSP = Keyword.Intern(Namespace, "DIAGDSP");
        public static readonly Keyword DIAGADC = Keyword.Intern(Namespace, "DIAGADC");
        public static readonly Keyword DIAGTEMP = Keyword.Intern(Namespace, "DIAGTEMP");
        /// <summary>
        /// From GIFC onward, several names use mixed case, such as GTalk and GListen. The literal
        /// passes that exact casing to Keyword.Intern, so if the string's case is changed, the
        /// string argument changes too, even though the field still compiles.
        /// </summary>
        public static readonly Keyword GIFC = Keyword.Intern(Namespace, "GIFC");
        public static readonly Keyword GTalk = Keyword.Intern(Namespace, "GTalk");
        public static readonly Keyword GListen = Keyword.Intern(Namespace, "GListen");
        public static readonly Keyword GSaveTxStr = Keyword.Intern(Namespace, "GSaveTxStr");
        public static readonly Keyword GSaveRxPre = Keyword.Intern(Namespace, "GSaveRxPre");
        public static readonly Keyword GSaveRxSuf = Keyword.Intern(Namespace, "GSaveRxSuf");
        public static readonly Keyword GGetRxStr = Keyword.Intern(Namespace, "GGetRxStr");
        public static readonly Keyword GCnvtValue = Keyword.Intern(Namespace, "GCnvtValue");
        public static readonly Keyword GDStop = Keyword.Intern(Namespace, "GDStop");
        public static readonly Keyword GDGetInfo = Keyword.Intern(Namespace, "GDGetInfo");
        public static readonly Keyword GDSetup = Keyword.Intern(Namespace, "GDSetup");
        /// <summary>
        /// GDAperature and UVAperature must keep the same spelling in the field name and in the
        /// string. Changing only the string changes the keyword that every reader of the field
        /// receives.
        /// </summary>
        public static readonly Keyword GDAperature = Keyword.Intern(Namespace, "GDAperature");
        public static readonly Keyword GDGetData = Keyword.Intern(Namespace, "GDGetData");
        public static readonly Keyword GDInit = Keyword.Intern(Namespace, "GDInit");
        public static readonly Keyword GHVStop = Keyword.Intern(Namespace, "GHVStop");
        public static readonly Keyword GHVGetInfo = Keyword.Intern(Namespace, "GHVGetInfo");
        public static readonly Keyword GHVSetup = Keyword.Intern(Namespace, "GHVSetup");
        public static readonly Keyword GHVOff = Keyword.Intern(Namespace, "GHVOff");
        public static readonly Keyword GHVOn = Keyword.Intern(Namespace, "GHVOn");
        public static readonly Keyword GHVInit = Keyword.Intern(Namespace, "GHVInit");
        /// <summary>
        /// The UV-prefixed names switch to mixed case after the UV part. As with every entry, the
        /// string follows the field name character for character.
        /// </summary>
        public static readonly Keyword UVReset = Keyword.Intern(Namespace, "UVReset");
        public static readonly Keyword UVAperature = Keyword.Intern(Namespace, "UVAperature");
        public static readonly Keyword UVOff = Keyword.Intern(Namespace, "UVOff");
        public static readonly Keyword UVOn = Keyword.Intern(Namespace, "UVOn");
        public static readonly Keyword UVInit = Keyword.Intern(Namespace, "UVInit");
        public static readonly Keyword BITINPUT = Keyword.Intern(Namespace, "BITINPUT");
        public static readonly Keyword BITTEST = Keyword.Intern(Namespace, "BITTEST");
        public static readonly Keyword BitOutput = Keyword.Intern(Namespace, "BitOutput");
        /// <summary>
        /// AdcReset, AdcScale and AdcRate, and the Dac entries after them, are mixed case while
        /// most of the list is upper case. The class applies no case normalisation, so each keyword
        /// is built from the text exactly as written.
        /// </summary>
        public static readonly Keyword AdcReset = Keyword.Intern(Namespace, "AdcReset");
        public static readonly Keyword AdcScale = Keyword.Intern(Namespace, "AdcScale");
        public static readonly Keyword AdcRate = Keyword.Intern(Namespace, "AdcRate");
        public static readonly Keyword DacReset = Keyword.Intern(Namespace, "DacReset");
        public static readonly Keyword DacScale = Keyword.Intern(Namespace, "DacScale");
        public static readonly Keyword DacOutput = Keyword.Intern(Namespace, "DacOutput");
        /// <summary>
        /// VUNK is its own entry with its own string and is distinct from UNK at the end of the
        /// list. Code that checks for one of them does not match the other.
        /// </summary>
        public static readonly Keyword VUNK = Keyword.Intern(Namespace, "VUNK");
        /// <summary>
        /// FREG, DREG, IREG and SREG are the first of three families, followed by the plural FREGS
        /// forms and the FREGSR forms. Each suffix yields a different string, so for example FREG,
        /// FREGS and FREGSR are three separate keywords.
        /// </summary>
        public static readonly Keyword FREG = Keyword.Intern(Namespace, "FREG");
        public static readonly Keyword DREG = Keyword.Intern(Namespace, "DREG");
        public static readonly Keyword IREG = Keyword.Intern(Namespace, "IREG");
        public static readonly Keyword SREG = Keyword.Intern(Namespace, "SREG");
        public static readonly Keyword IMPORT = Keyword.Intern(Namespace, "IMPORT");
        public static readonly Keyword TRACEON = Keyword.Intern(Namespace, "TRACEON");
        public static readonly Keyword TRACEOFF = Keyword.Intern(Namespace, "TRACEOFF");
        public static readonly Keyword BREAKPT = Keyword.Intern(Namespace, "BREAKPT");
        public static readonly Keyword REGFLAGS = Keyword.Intern(Namespace, "REGFLAGS");
        /// <summary>
        /// DESCRIPTION, ICONNAME and INSTRENUM are created in exactly the same way as the
        /// opcode-like names around them. The class records no difference in kind between entries.
        /// </summary>
        public static readonly Keyword DESCRIPTION = Keyword.Intern(Namespace, "DESCRIPTION");
        public static readonly Keyword ICONNAME = Keyword.Intern(Namespace, "ICONNAME");
        public static readonly Keyword INSTRENUM = Keyword.Intern(Namespace, "INSTRENUM");
        public static readonly Keyword FREGS = Keyword.Intern(Namespace, "FREGS");
        public static readonly Keyword DREGS = Keyword.Intern(Namespace, "DREGS");
        public static readonly Keyword IREGS = Keyword.Intern(Namespace, "IREGS");
        public static readonly Keyword SREGS = Keyword.Intern(Namespace, "SREGS");
        public static readonly Keyword PROCVAR = Keyword.Intern(Namespace, "PROCVAR");
        public static readonly Keyword FREGSR = Keyword.Intern(Namespace, "FREGSR");
        public static readonly Keyword DREGSR = Keyword.Intern(Namespace, "DREGSR");
        public static readonly Keyword IREGSR = Keyword.Intern(Namespace, "IREGSR");
        public static readonly Keyword SREGSR = Keyword.Intern(Namespace, "SREGSR");
        /// <summary>
        /// BEGINFORM and ENDFORM, along with the PANEL, TABPANEL and TABPAGE pairs that follow, are
        /// independent fields. Nothing here enforces that an END follows its BEGIN or that the
        /// pairs nest, because the class holds no state besides these references.
        /// </summary>
        public static readonly Keyword BEGINFORM = Keyword.Intern(Namespace, "BEGINFORM");
        public static readonly Keyword ENDFORM = Keyword.Intern(Namespace, "ENDFORM");
        public static readonly Keyword BEGINPANEL = Keyword.Intern(Namespace, "BEGINPANEL");
        public static readonly Keyword ENDPANEL = Keyword.Intern(Namespace, "ENDPANEL");
        public static readonly Keyword FIELD = Keyword.Intern(Namespace, "FIELD");
        public static readonly Keyword FIELDREF = Keyword.Intern(Namespace, "FIELDREF");
        public static readonly Keyword RTNBUTTON = Keyword.Intern(Namespace, "RTNBUTTON");
        public static readonly Keyword GOBUTTON = Keyword.Intern(Namespace, "GOBUTTON");
        public static readonly Keyword FORMLABEL = Keyword.Intern(Namespace, "FORMLABEL");
        public static readonly Keyword QUERYFORM = Keyword.Intern(Namespace, "QUERYFORM");
        public static readonly Keyword TABPANEL = Keyword.Intern(Namespace, "TABPANEL");
        public static readonly Keyword ENDTABPANEL = Keyword.Intern(Namespace, "ENDTABPANEL");
        public static readonly Keyword TABPAGE = Keyword.Intern(Namespace, "TABPAGE");
        public static readonly Keyword ENDTABPAGE = Keyword.Intern(Namespace, "ENDTABPAGE");
        /// <summary>
        /// BEGINPROC and ENDPROC, and BEGINPARAM and ENDPARAM, follow the same pattern as the form
        /// markers above. Each pair is linked only by name.
        /// </summary>
        public static readonly Keyword BEGINPROC = Keyword.Intern(Namespace, "BEGINPROC");
        public static readonly Keyword ENDPROC = Keyword.Intern(Namespace, "ENDPROC");
        public static readonly Keyword BEGINPARAM = Keyword.Intern(Namespace, "BEGINPARAM");
        public static readonly Keyword ENDPARAM = Keyword.Intern(Namespace, "ENDPARAM");
        public static readonly Keyword ABORTVECTOR = Keyword.Intern(Namespace, "ABORTVECTOR");
        /// <summary>
        /// The HOST-prefixed entries are not all adjacent, with DSPCALIBRATE and GAPGOTOGEOMETRY
        /// placed among them. The list is unsorted and its order has no effect, so a new entry can
        /// go anywhere, and adding it at the end leaves the existing lines untouched.
        /// </summary>
        public static readonly Keyword HOSTSTOPTEST = Keyword.Intern(Namespace, "HOSTSTOPTEST");
        public static readonly Keyword HOSTSTARTTEST = Keyword.Intern(Namespace, "HOSTSTARTTEST");
        public static readonly Keyword HOSTSELGEOM = Keyword.Intern(Namespace, "HOSTSELGEOM");
        public static readonly Keyword HOSTGEOMINFO = Keyword.Intern(Namespace, "HOSTGEOMINFO");
        public static readonly Keyword DSPCALIBRATE = Keyword.Intern(Namespace, "DSPCALIBRATE");
        public static readonly Keyword GAPGOTOGEOMETRY = Keyword.Intern(Namespace, "GAPGOTOGEOMETRY");
        public static readonly Keyword HOSTGEOMSTAT = Keyword.Intern(Namespace, "HOSTGEOMSTAT");
        public static readonly Keyword HOSTNEXTSTEP = Keyword.Intern(Namespace, "HOSTNEXTSTEP");
        public static readonly Keyword HOSTTESTSTAT = Keyword.Intern(Namespace, "HOSTTESTSTAT");
        public static readonly Keyword HOSTSAMPLESTAT = Keyword.Intern(Namespace, "HOSTSAMPLESTAT");
        /// <summary>
        /// INVALID is an ordinary keyword like the rest. The class has no method that maps a name
        /// to a field, so nothing here returns INVALID or UNK as a fallback for an unrecognised
        /// string.
        /// </summary>
        public static readonly Keyword INVALID = Keyword.Intern(Namespace, "INVALID");
        /// <summary>
        /// UNK is the last field initialized. Its string differs from VUNK's, so the two never
        /// refer to the same keyword.
        /// </summary>
        public static readonly Keyword UNK = Keyword.Intern(Namespace, "UNK");
    }
}
