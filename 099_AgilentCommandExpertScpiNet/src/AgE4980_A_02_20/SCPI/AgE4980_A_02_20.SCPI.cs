/*
 * Roots the command tree. The constructor builds one child wrapper for each top-level command or
 * subsystem and passes the same source to every child, and each property returns the child built
 * for it. Callers reach a command by chaining properties down to a leaf class, whose methods then
 * invoke the behavior that the leaf resolved from the source. No child is created later or
 * replaced, so the tree stays fixed for the life of this object. AgE4980.Initialize builds this
 * object from the source it obtained.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI {
    using Agilent.CommandExpert.InstrumentAbstraction;
    
    
    /// <summary>
    /// Command subsystem.
    /// </summary>
    public class SCPIClass {
        
        /// <summary>
        /// There is one private field per child. Each is assigned exactly once, in the constructor
        /// below, because no other member of this class writes them.
        /// </summary>
        private ABORt.ABORtClass _ABORtField;
        
        private AMPLitude.AMPLitudeClass _AMPLitudeField;
        
        private APERture.APERtureClass _APERtureField;
        
        private BIAS.BIASClass _BIASField;
        
        private COMParator.COMParatorClass _COMParatorField;
        
        private CONTrol.CONTrolClass _CONTrolField;
        
        private CORRection.CORRectionClass _CORRectionField;
        
        private CURRent.CURRentClass _CURRentField;
        
        private DISPlay.DISPlayClass _DISPlayField;
        
        private FETCh.FETChClass _FETChField;
        
        private FORMat.FORMatClass _FORMatField;
        
        private FREQuency.FREQuencyClass _FREQuencyField;
        
        private FUNCtion.FUNCtionClass _FUNCtionField;
        
        private HCOPy.HCOPyClass _HCOPyField;
        
        private INITiate.INITiateClass _INITiateField;
        
        private LIST.LISTClass _LISTField;
        
        private MEMory.MEMoryClass _MEMoryField;
        
        private MMEMory.MMEMoryClass _MMEMoryField;
        
        private OUTPut.OUTPutClass _OUTPutField;
        
        private SOURce.SOURceClass _SOURceField;
        
        private STATus.STATusClass _STATusField;
        
        private SYSTem.SYSTemClass _SYSTemField;
        
        private TRIGger.TRIGgerClass _TRIGgerField;
        
        private VOLTage.VOLTageClass _VOLTageField;
        
        /// <summary>
        /// The fields from here on hold the wrappers whose property summaries carry a leading
        /// asterisk. They are built and exposed the same way as the subsystem fields above.
        /// </summary>
        private CLS.CLSClass _CLSField;
        
        private GALNENIX.GALNENIXClass _GALNENIXField;
        
        private ESR.ESRClass _ESRField;
        
        private IDN.IDNClass _IDNField;
        
        private LRN.LRNClass _LRNField;
        
        private OPC.OPCClass _OPCField;
        
        private OPT.OPTClass _OPTField;
        
        private RST.RSTClass _RSTField;
        
        private SRE.SREClass _SREField;
        
        private STB.STBClass _STBField;
        
        private TRG.TRGClass _TRGField;
        
        private TST.TSTClass _TSTField;
        
        private WAI.WAIClass _WAIField;
        
        /// <summary>
        /// Children are built eagerly in field order, and each receives the identical rh. A child
        /// whose node lookup fails, such as ABORtClass or APERtureClass, still constructs because
        /// it swallows the NullReferenceException, so the failure shows only when that child is
        /// used.
        /// </summary>
        internal SCPIClass(ISource rh) {
            // ABORt and APERture wrap behaviors directly. AMPLitude and BIAS only build further
            // wrappers, so the lookups for those subsystems happen deeper, in their own
            // constructors.
            this._ABORtField = new ABORt.ABORtClass(rh);
            this._AMPLitudeField = new AMPLitude.AMPLitudeClass(rh);
            this._APERtureField = new APERture.APERtureClass(rh);
            // BIASClass builds five children of its own, including a VOLTage and a CURRent that
            // are separate objects from the top-level ones created below.
            this._BIASField = new BIAS.BIASClass(rh);
            this._COMParatorField = new COMParator.COMParatorClass(rh);
            this._CONTrolField = new CONTrol.CONTrolClass(rh);
            this._CORRectionField = new CORRection.CORRectionClass(rh);
            // Here CURRent names the SCPI.CURRent namespace, not SCPI.BIAS.CURRent, so this object
            // is unrelated to the one reached through BIAS.
            this._CURRentField = new CURRent.CURRentClass(rh);
            this._DISPlayField = new DISPlay.DISPlayClass(rh);
            this._FETChField = new FETCh.FETChClass(rh);
            this._FORMatField = new FORMat.FORMatClass(rh);
            this._FREQuencyField = new FREQuency.FREQuencyClass(rh);
            this._FUNCtionField = new FUNCtion.FUNCtionClass(rh);
            this._HCOPyField = new HCOPy.HCOPyClass(rh);
            this._INITiateField = new INITiate.INITiateClass(rh);
            this._LISTField = new LIST.LISTClass(rh);
            this._MEMoryField = new MEMory.MEMoryClass(rh);
            this._MMEMoryField = new MMEMory.MMEMoryClass(rh);
            this._OUTPutField = new OUTPut.OUTPutClass(rh);
            this._SOURceField = new SOURce.SOURceClass(rh);
            this._STATusField = new STATus.STATusClass(rh);
            this._SYSTemField = new SYSTem.SYSTemClass(rh);
            this._TRIGgerField = new TRIGger.TRIGgerClass(rh);
            this._VOLTageField = new VOLTage.VOLTageClass(rh);
            // Creation continues in the same order as the fields. Each constructor receives only
            // rh and never a sibling, so no child depends on another having been built first.
            this._CLSField = new CLS.CLSClass(rh);
            this._GALNENIXField = new GALNENIX.GALNENIXClass(rh);
            this._ESRField = new ESR.ESRClass(rh);
            this._IDNField = new IDN.IDNClass(rh);
            this._LRNField = new LRN.LRNClass(rh);
            this._OPCField = new OPC.OPCClass(rh);
            this._OPTField = new OPT.OPTClass(rh);
            this._RSTField = new RST.RSTClass(rh);
            this._SREField = new SRE.SREClass(rh);
            this._STBField = new STB.STBClass(rh);
            this._TRGField = new TRG.TRGClass(rh);
            this._TSTField = new TST.TSTClass(rh);
            // After this line every field is non-null, which the getters rely on. An exception
            // from any child constructor other than a swallowed lookup failure aborts building the
            // whole tree, because nothing here catches it.
            this._WAIField = new WAI.WAIClass(rh);
        }
        
        /// <summary>
        /// ABORt Command.
        /// </summary>
        public virtual ABORt.ABORtClass ABORt {
            // Each getter returns the stored instance, so repeated reads yield the same object.
            // Any state kept in a child, such as its resolved behavior, is therefore shared by all
            // callers.
            get {
                return this._ABORtField;
            }
        }
        
        /// <summary>
        /// AMPLitude Subsystem.
        /// </summary>
        public virtual AMPLitude.AMPLitudeClass AMPLitude {
            // AMPLitude returns a grouping object, so reaching the ALC command takes one more
            // property read.
            get {
                return this._AMPLitudeField;
            }
        }
        
        /// <summary>
        /// APERture Command.
        /// </summary>
        public virtual APERture.APERtureClass APERture {
            // APERture is a leaf wrapper, so its Command and Query methods are called directly on
            // the returned object.
            get {
                return this._APERtureField;
            }
        }
        
        /// <summary>
        /// BIAS Subsystem.
        /// </summary>
        public virtual BIAS.BIASClass BIAS {
            // BIAS also only groups commands, and BIAS.CURRent.LEVel is reached through two
            // further property reads.
            get {
                return this._BIASField;
            }
        }
        
        /// <summary>
        /// COMParator Subsystem.
        /// </summary>
        public virtual COMParator.COMParatorClass COMParator {
            get {
                return this._COMParatorField;
            }
        }
        
        /// <summary>
        /// CONTrol Subsystem.
        /// </summary>
        public virtual CONTrol.CONTrolClass CONTrol {
            get {
                return this._CONTrolField;
            }
        }
        
        /// <summary>
        /// CORRection Subsystem.
        /// </summary>
        public virtual CORRection.CORRectionClass CORRection {
            get {
                return this._CORRectionField;
            }
        }
        
        /// <summary>
        /// CURRent Subsystem.
        /// </summary>
        public virtual CURRent.CURRentClass CURRent {
            get {
                return this._CURRentField;
            }
        }
        
        /// <summary>
        /// DISPlay Subsystem.
        /// </summary>
        public virtual DISPlay.DISPlayClass DISPlay {
            get {
                return this._DISPlayField;
            }
        }
        
        /// <summary>
        /// FETCh Command.
        /// </summary>
        public virtual FETCh.FETChClass FETCh {
            get {
                return this._FETChField;
            }
        }
        
        /// <summary>
        /// FORMat Subsystem.
        /// </summary>
        public virtual FORMat.FORMatClass FORMat {
            get {
                return this._FORMatField;
            }
        }
        
        /// <summary>
        /// FREQuency Subsystem.
        /// </summary>
        public virtual FREQuency.FREQuencyClass FREQuency {
            get {
                return this._FREQuencyField;
            }
        }
        
        /// <summary>
        /// FUNCtion Subsystem.
        /// </summary>
        public virtual FUNCtion.FUNCtionClass FUNCtion {
            get {
                return this._FUNCtionField;
            }
        }
        
        /// <summary>
        /// HCOPy Subsystem.
        /// </summary>
        public virtual HCOPy.HCOPyClass HCOPy {
            get {
                return this._HCOPyField;
            }
        }
        
        /// <summary>
        /// INITiate Subsystem.
        /// </summary>
        public virtual INITiate.INITiateClass INITiate {
            get {
                return this._INITiateField;
            }
        }
        
        /// <summary>
        /// LIST Subsystem.
        /// </summary>
        public virtual LIST.LISTClass LIST {
            get {
                return this._LISTField;
            }
        }
        
        /// <summary>
        /// MEMory Subsystem.
        /// </summary>
        public virtual MEMory.MEMoryClass MEMory {
            get {
                return this._MEMoryField;
            }
        }
        
        /// <summary>
        /// MMEMory Subsystem.
        /// </summary>
        public virtual MMEMory.MMEMoryClass MMEMory {
            get {
                return this._MMEMoryField;
            }
        }
        
        /// <summary>
        /// OUTPut Subsystem.
        /// </summary>
        public virtual OUTPut.OUTPutClass OUTPut {
            get {
                return this._OUTPutField;
            }
        }
        
        /// <summary>
        /// SOURce Subsystem.
        /// </summary>
        public virtual SOURce.SOURceClass SOURce {
            get {
                return this._SOURceField;
            }
        }
        
        /// <summary>
        /// STATus Subsystem.
        /// </summary>
        public virtual STATus.STATusClass STATus {
            get {
                return this._STATusField;
            }
        }
        
        /// <summary>
        /// SYSTem Subsystem.
        /// </summary>
        public virtual SYSTem.SYSTemClass SYSTem {
            get {
                return this._SYSTemField;
            }
        }
        
        /// <summary>
        /// TRIGger Subsystem.
        /// </summary>
        public virtual TRIGger.TRIGgerClass TRIGger {
            get {
                return this._TRIGgerField;
            }
        }
        
        /// <summary>
        /// VOLTage Subsystem.
        /// </summary>
        public virtual VOLTage.VOLTageClass VOLTage {
            // This is a different object from BIAS.VOLTage, which is a separate child reached
            // through the BIAS property.
            get {
                return this._VOLTageField;
            }
        }
        
        /// <summary>
        /// *CLS Command.
        /// </summary>
        public virtual CLS.CLSClass CLS {
            // From here on, the getters return the wrappers built in the second half of the
            // constructor. Like the others, they do no lookup on each read.
            get {
                return this._CLSField;
            }
        }
        
        /// <summary>
        /// *GALNENIX Command.
        /// </summary>
        public virtual GALNENIX.GALNENIXClass GALNENIX {
            get {
                return this._GALNENIXField;
            }
        }
        
        /// <summary>
        /// *ESR Command.
        /// </summary>
        public virtual ESR.ESRClass ESR {
            get {
                return this._ESRField;
            }
        }
        
        /// <summary>
        /// *IDN Command.
        /// </summary>
        public virtual IDN.IDNClass IDN {
            get {
                return this._IDNField;
            }
        }
        
        /// <summary>
        /// *LRN Command.
        /// </summary>
        public virtual LRN.LRNClass LRN {
            get {
                return this._LRNField;
            }
        }
        
        /// <summary>
        /// *OPC Command.
        /// </summary>
        public virtual OPC.OPCClass OPC {
            get {
                return this._OPCField;
            }
        }
        
        /// <summary>
        /// *OPT Command.
        /// </summary>
        public virtual OPT.OPTClass OPT {
            get {
                return this._OPTField;
            }
        }
        
        /// <summary>
        /// *RST Command.
        /// </summary>
        public virtual RST.RSTClass RST {
            get {
                return this._RSTField;
            }
        }
        
        /// <summary>
        /// *SRE Command.
        /// </summary>
        public virtual SRE.SREClass SRE {
            get {
                return this._SREField;
            }
        }
        
        /// <summary>
        /// *STB Command.
        /// </summary>
        public virtual STB.STBClass STB {
            get {
                return this._STBField;
            }
        }
        
        /// <summary>
        /// *TRG Command.
        /// </summary>
        public virtual TRG.TRGClass TRG {
            get {
                return this._TRGField;
            }
        }
        
        /// <summary>
        /// *TST Command.
        /// </summary>
        public virtual TST.TSTClass TST {
            get {
                return this._TSTField;
            }
        }
        
        /// <summary>
        /// *WAI Command.
        /// </summary>
        public virtual WAI.WAIClass WAI {
            get {
                // Adding a command means adding a field, a constructor line and a getter like this
                // one, and the three must be kept in step.
                return this._WAIField;
            }
        }
    }
}
