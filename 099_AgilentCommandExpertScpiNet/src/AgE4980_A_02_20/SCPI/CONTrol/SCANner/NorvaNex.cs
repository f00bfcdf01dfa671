namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CONTrol.SCANner {
    /// <summary>
    /// Sample: 
    /// [Visual Basic]
    /// Dim RetVal As Agilent.CommandExpert.ScpiNet.ElneVel_A.System = New Agilent.CommandExpert.ScpiNet.ElneVel_A.System("TCPIP0::127.0.01::hislip0::INSTR")
    /// RetVal.CONTrol.SCANner.STATe.Command(False)
    /// [C#]
    /// Agilent.CommandExpert.ScpiNet.ElneVel_A.System RetVal = new Agilent.CommandExpert.ScpiNet.ElneVel_A.System("TCPIP0::127.0.01::hislip0::INSTR");
    /// RetVal.CONTrol.SCANner.STATe.Command(false);
    /// </summary>
    public class SCANnerClass {
        
        /// <summary>
        /// Each child wrapper is built once per parent and returned by the property below. Callers
        /// therefore share one instance and one set of timeout overrides.
        /// </summary>
        private STATe.STATeClass _STATeField;
        
        /// <summary>
        /// Every child receives the same source. A child whose node is missing still constructs,
        /// and it only fails when used.
        /// </summary>
        internal SCANnerClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._STATeField = new STATe.STATeClass(rh);
        }
        
        /// <summary>
        /// STATe 
        /// [Range: -
        /// ,Default: -
        /// ,Reset: -]
        /// </summary>
        public virtual STATe.STATeClass STATe {
            get {
                return this._STATeField;
            }
        }
    }
}
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CONTrol.SCANner.STATe {
    public class STATeClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal STATeClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // The node is resolved once, at construction. If GetNode or its Resource chain
                // throws NullReferenceException, the exception is swallowed and _behavior stays
                // null. Every later call on this object then fails with NullReferenceException at
                // first use, not here.
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("CONTrol:SCANner:STATe")).Resource));
            }
            catch (System.NullReferenceException e) {
            }
        }
        
        /// <summary>
        /// Overrides the default command timeout.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                // Syntaxes[0] is the command syntax and Syntaxes[1] the query syntax, matching
                // Invoke(0) and Invoke(1) below. The timeout lives on the shared behavior
                // description, so setting it here changes it for every holder of that behavior.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Overrides the default query timeout.
        /// </summary>
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        /// 
        ///  
        /// 0: Scan stop  
        /// 1: Scan start 
        /// </summary>
        /// <param name="state">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CONTrol.SCANner.STATe.[bool]. Range: - , Default: - , Reset: -.</param>
        public virtual void Command(bool state) {
            object[] _params;
            _params = new object[] {
                    state};
            // Invoke index 0 selects the command syntax. The bool, int and string overloads all go
            // to the same syntax, and only the boxed argument type differs; 0/1 and the strings
            // are passed through untranslated.
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// 
        ///  
        /// 0: Scan stop  
        /// 1: Scan start 
        /// </summary>
        /// <param name="state">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CONTrol.SCANner.STATe.[Int32]. Range: - , Default: - , Reset: -.</param>
        public virtual void Command(int state) {
            object[] _params;
            _params = new object[] {
                    state};
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// 
        ///  
        /// 0: Scan stop  
        /// 1: Scan start 
        /// </summary>
        /// <param name="state">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CONTrol.SCANner.STATe.[String]. Range: - , Default: - , Reset: -.</param>
        public virtual void Command(string state) {
            object[] _params;
            _params = new object[] {
                    state};
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// 
        ///  
        /// 0: Scan stop  
        /// 1: Scan start 
        /// </summary>
        /// <param name="state">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CONTrol.SCANner.STATe.[bool]. Range: - , Default: - , Reset: -.
        /// This is a return value.</param>
        public virtual void Query(out bool state) {
            object[] _params;
            _params = new object[0];
            object[] _ret = this._behavior.Invoke(1, _params);
            // The first result element is unboxed straight to bool. Any other returned type, such
            // as an int 0/1, throws InvalidCastException.
            state = ((bool)(_ret[0]));
        }
    }
}
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection {
    /// <summary>
    /// Sample: 
    /// [Visual Basic]
    /// Dim RetVal As Agilent.CommandExpert.ScpiNet.ElneVel_A.System = New Agilent.CommandExpert.ScpiNet.ElneVel_A.System("TCPIP0::127.0.01::hislip0::INSTR")
    /// RetVal.CORRection.LENGth.Command(0)
    /// [C#]
    /// Agilent.CommandExpert.ScpiNet.ElneVel_A.System RetVal = new Agilent.CommandExpert.ScpiNet.ElneVel_A.System("TCPIP0::127.0.01::hislip0::INSTR");
    /// RetVal.CORRection.LENGth.Command(0);
    /// </summary>
    public class CORRectionClass {
        
        private LENGth.LENGthClass _LENGthField;
        
        private LOAD.LOADClass _LOADField;
        
        private METHod.METHodClass _METHodField;
        
        private OPEN.OPENClass _OPENField;
        
        private SHORt.SHORtClass _SHORtField;
        
        private SPOT.SPOTClass _SPOTField;
        
        private USE.USEClass _USEField;
        
        /// <summary>
        /// All seven correction children are built eagerly from one source. A failure to find any
        /// single node is hidden inside that child's constructor, so this constructor never fails
        /// for that reason.
        /// </summary>
        internal CORRectionClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._LENGthField = new LENGth.LENGthClass(rh);
            this._LOADField = new LOAD.LOADClass(rh);
            this._METHodField = new METHod.METHodClass(rh);
            this._OPENField = new OPEN.OPENClass(rh);
            this._SHORtField = new SHORt.SHORtClass(rh);
            this._SPOTField = new SPOT.SPOTClass(rh);
            this._USEField = new USE.USEClass(rh);
        }
        
        /// <summary>
        /// LENGth 
        /// [Range: -
        /// ,Default: -
        /// ,Reset: -]
        /// </summary>
        public virtual LENGth.LENGthClass LENGth {
            get {
                return this._LENGthField;
            }
        }
        
        /// <summary>
        /// LOAD The CORRection:LOAD
        /// subsystem controls the Impedance Standard Commands for the enhanced open-short-load compensations. 
        /// [Range: -
        /// ,Default: -
        /// ,Reset: -]
        /// </summary>
        public virtual LOAD.LOADClass LOAD {
            get {
                return this._LOADField;
            }
        }
        
        /// <summary>
        /// METHod 
        /// [Range: -
        /// ,Default: -
        /// ,Reset: -]
        /// </summary>
        public virtual METHod.METHodClass METHod {
            get {
                return this._METHodField;
            }
        }
        
        /// <summary>
        /// OPEN 
        /// [Range: -
        /// ,Default: -
        /// ,Reset: -]
        /// </summary>
        public virtual OPEN.OPENClass OPEN {
            get {
                return this._OPENField;
            }
        }
        
        /// <summary>
        /// SHORt 
        /// [Range: -
        /// ,Default: -
        /// ,Reset: -]
        /// </summary>
        public virtual SHORt.SHORtClass SHORt {
            get {
                return this._SHORtField;
            }
        }
        
        /// <summary>
        /// SPOT The CORRection:SPOT
        /// subsystem sets frequency points to perform spot-frequency compensation. 
        /// [Range: -
        /// ,Default: -
        /// ,Reset: -]
        /// </summary>
        public virtual SPOT.SPOTClass SPOT {
            get {
                return this._SPOTField;
            }
        }
        
        /// <summary>
        /// USE 
        /// [Range: -
        /// ,Default: -
        /// ,Reset: -]
        /// </summary>
        public virtual USE.USEClass USE {
            get {
                return this._USEField;
            }
        }
    }
}
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.LENGth {
    public class LENGthClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal LENGthClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // Same swallowed-NullReferenceException rule as every leaf wrapper: a missing
                // "CORRection:LENGth" node leaves _behavior null until first use.
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("CORRection:LENGth")).Resource));
            }
            catch (System.NullReferenceException e) {
            }
        }
        
        /// <summary>
        /// Overrides the default command timeout.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Overrides the default query timeout.
        /// </summary>
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        /// specifies electrical length of the test fixture on compensation at
        /// open-short-load termination. 
        /// <para></para>
        /// The return
        /// value of the query is in s.
        /// </summary>
        /// <param name="numeric">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.LENGth.numeric_[Int32] The range of the
        /// parameter is  - .
        /// The default unit for the argument is s.</param>
        public virtual void Command(int numeric) {
            object[] _params;
            _params = new object[] {
                    numeric};
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// specifies electrical length of the test fixture on compensation at
        /// open-short-load termination. 
        /// <para></para>
        /// The return
        /// value of the query is in s.
        /// </summary>
        /// <param name="numeric">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.LENGth.numeric_[Int32] The range of the
        /// parameter is  - .
        /// The default unit for the argument is s.</param>
        /// <param name="numericUnits">The units for action parameter numeric.</param>
        public virtual void Command(int numeric, string numericUnits) {
            object[] _params;
            _params = new object[] {
                    new Agilent.CommandExpert.InstrumentAbstraction.ResourceValue(numeric, numericUnits)};
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// specifies electrical length of the test fixture on compensation at
        /// open-short-load termination. 
        /// <para></para>
        /// The return
        /// value of the query is in s.
        /// </summary>
        /// <param name="numeric">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.LENGth.numeric_[Double] The range of the
        /// parameter is  - .
        /// The default unit for the argument is s.</param>
        public virtual void Command(double numeric) {
            object[] _params;
            _params = new object[] {
                    numeric};
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// specifies electrical length of the test fixture on compensation at
        /// open-short-load termination. 
        /// <para></para>
        /// The return
        /// value of the query is in s.
        /// </summary>
        /// <param name="numeric">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.LENGth.numeric_[Double] The range of the
        /// parameter is  - .
        /// The default unit for the argument is s.</param>
        /// <param name="numericUnits">The units for action parameter numeric.</param>
        public virtual void Command(double numeric, string numericUnits) {
            object[] _params;
            _params = new object[] {
                    new Agilent.CommandExpert.InstrumentAbstraction.ResourceValue(numeric, numericUnits)};
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// specifies electrical length of the test fixture on compensation at
        /// open-short-load termination. 
        /// <para></para>
        /// The return
        /// value of the query is in s.
        /// </summary>
        /// <param name="numeric">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.LENGth.numeric_[Int32] The range of the
        /// parameter is  - .
        /// The default unit for the argument is s.
        /// This is a return value.</param>
        public virtual void Query(out int numeric) {
            object[] _params;
            _params = new object[0];
            object[] _ret = this._behavior.Invoke(1, _params);
            // The query unboxes to int even though double overloads exist for the command. A
            // fractional or double reply will throw here instead of being truncated.
            numeric = ((int)(_ret[0]));
        }
    }
}
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.LOAD {
    /// <summary>
    /// The CORRection:LOAD   subsystem controls the Impedance Standard Commands for the enhanced open-short-load compensations.
    /// Sample: 
    /// [Visual Basic]
    /// Dim RetVal As Agilent.CommandExpert.ScpiNet.ElneVel_A.System = New Agilent.CommandExpert.ScpiNet.ElneVel_A.System("TCPIP0::127.0.01::hislip0::INSTR")
    /// RetVal.CORRection.LOAD.STATe.Command(False)
    /// [C#]
    /// Agilent.CommandExpert.ScpiNet.ElneVel_A.System RetVal = new Agilent.CommandExpert.ScpiNet.ElneVel_A.System("TCPIP0::127.0.01::hislip0::INSTR");
    /// RetVal.CORRection.LOAD.STATe.Command(false);
    /// </summary>
    public class LOADClass {
        
        private STATe.STATeClass _STATeField;
        
        private TYPE.TYPEClass _TYPEField;
        
        internal LOADClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._STATeField = new STATe.STATeClass(rh);
            this._TYPEField = new TYPE.TYPEClass(rh);
        }
        
        /// <summary>
        /// STATe 
        /// [Range: -
        /// ,Default: -
        /// ,Reset: -]
        /// </summary>
        public virtual STATe.STATeClass STATe {
            get {
                return this._STATeField;
            }
        }
        
        /// <summary>
        /// TYPE specifies the impedance of the load standard. 
        /// [Range: -
        /// ,Default: -
        /// ,Reset: -]
        /// </summary>
        public virtual TYPE.TYPEClass TYPE {
            get {
                return this._TYPEField;
            }
        }
    }
}
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.LOAD.STATe {
    public class STATeClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal STATeClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("CORRection:LOAD:STATe")).Resource));
            }
            catch (System.NullReferenceException e) {
            }
        }
        
        /// <summary>
        /// Overrides the default command timeout.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Overrides the default query timeout.
        /// </summary>
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        /// enables or disables the enhanced open-short-load compensation calculations with the load standard
        /// at the measurement frequency pointまwhich is different from the standard
        /// compensation.
        /// </summary>
        /// <param name="state">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.LOAD.STATe.[bool]. Range: - , Default: - , Reset: -.</param>
        public virtual void Command(bool state) {
            object[] _params;
            _params = new object[] {
                    state};
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// enables or disables the enhanced open-short-load compensation calculations with the load standard
        /// at the measurement frequency pointまwhich is different from the standard
        /// compensation.
        /// </summary>
        /// <param name="state">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.LOAD.STATe.[Int32]. Range: - , Default: - , Reset: -.</param>
        public virtual void Command(int state) {
            object[] _params;
            _params = new object[] {
                    state};
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// enables or disables the enhanced open-short-load compensation calculations with the load standard
        /// at the measurement frequency pointまwhich is different from the standard
        /// compensation.
        /// </summary>
        /// <param name="state">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.LOAD.STATe.[String]. Range: - , Default: - , Reset: -.</param>
        public virtual void Command(string state) {
            object[] _params;
            _params = new object[] {
                    state};
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// enables or disables the enhanced open-short-load compensation calculations with the load standard
        /// at the measurement frequency pointまwhich is different from the standard
        /// compensation.
        /// </summary>
        /// <param name="state">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.LOAD.STATe.[bool]. Range: - , Default: - , Reset: -.
        /// This is a return value.</param>
        public virtual void Query(out bool state) {
            object[] _params;
            _params = new object[0];
            object[] _ret = this._behavior.Invoke(1, _params);
            state = ((bool)(_ret[0]));
        }
    }
}
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.LOAD.TYPE {
    public class TYPEClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal TYPEClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("CORRection:LOAD:TYPE")).Resource));
            }
            catch (System.NullReferenceException e) {
            }
        }
        
        /// <summary>
        /// Overrides the default command timeout.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Overrides the default query timeout.
        /// </summary>
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        /// specifies the impedance of the open-short-load termination. 
        /// <para></para>
        /// R: Resistance
        /// To enter the unit parameter &apos;k&apos;, &apos;M&apos;, &apos;G&apos; must be capitalized.
        /// </summary>
        /// <param name="type">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.LOAD.TYPE.[String]. Range: - , Default: - , Reset: -.</param>
        public virtual void Command(string type) {
            object[] _params;
            _params = new object[] {
                    type};
            // The type text goes through as given. The docs require the unit prefixes k, M and G
            // to be uppercase, and nothing here changes case.
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// specifies the impedance of the open-short-load termination. 
        /// <para></para>
        /// R: Resistance
        /// To enter the unit parameter &apos;k&apos;, &apos;M&apos;, &apos;G&apos; must be capitalized.
        /// </summary>
        /// <param name="type">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.LOAD.TYPE.[String]. Range: - , Default: - , Reset: -.
        /// This is a return value.</param>
        public virtual void Query(out string type) {
            object[] _params;
            _params = new object[0];
            object[] _ret = this._behavior.Invoke(1, _params);
            // A direct cast to string, so a null reply yields null and a non-string reply throws.
            type = ((string)(_ret[0]));
        }
    }
}
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.METHod {
    public class METHodClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal METHodClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("CORRection:METHod")).Resource));
            }
            catch (System.NullReferenceException e) {
            }
        }
        
        /// <summary>
        /// Overrides the default command timeout.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Overrides the default query timeout.
        /// </summary>
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        /// selects the calculation mode for correction.
        /// <para></para>
        /// OPEN
        /// Uses the result of open-short-load correction when available. Otherwise,
        /// uses the open correction only. This is the default mode. 
        /// <para></para>
        /// SHORt
        /// Uses the result of
        /// open-short-load correction when available. Otherwise, uses the short
        /// correction only.
        /// <para></para>
        /// LOAD
        /// Uses the result of
        /// open-short-load correction when available. Otherwise, uses the load
        /// correction only.
        /// <para></para>
        /// CONTinue
        /// Uses the result of the last open-shortload
        /// correction when available. Otherwise, uses the last open, short, or load
        /// correction only.
        /// <para></para>
        /// BOTH
        /// Uses the open-short-load correction.
        /// <para></para>
        /// You can turn the open-short correction on and off by this command. You
        /// can also turn the open correction, short correction, load correction, and
        /// open-short-load correction on and off by the CORRection:OPEN:STATe,
        /// CORRection:SHORt:STATe, CORRection:LOAD:STATe, and CORRection[:STATe]
        /// commands, respectively.
        /// </summary>
        /// <param name="mode">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.METHod.[String]. Range: - , Default: - , Reset: -.</param>
        public virtual void Command(string mode) {
            object[] _params;
            _params = new object[] {
                    mode};
            // The mode string is sent unchanged. Accepted values per the docs are OPEN, SHORt,
            // LOAD, CONTinue and BOTH; nothing here validates it.
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// selects the calculation mode for correction.
        /// <para></para>
        /// OPEN
        /// Uses the result of open-short-load correction when available. Otherwise,
        /// uses the open correction only. This is the default mode. 
        /// <para></para>
        /// SHORt
        /// Uses the result of
        /// open-short-load correction when available. Otherwise, uses the short
        /// correction only.
        /// <para></para>
        /// LOAD
        /// Uses the result of
        /// open-short-load correction when available. Otherwise, uses the load
        /// correction only.
        /// <para></para>
        /// CONTinue
        /// Uses the result of the last open-shortload
        /// correction when available. Otherwise, uses the last open, short, or load
        /// correction only.
        /// <para></para>
        /// BOTH
        /// Uses the open-short-load correction.
        /// <para></para>
        /// You can turn the open-short correction on and off by this command. You
        /// can also turn the open correction, short correction, load correction, and
        /// open-short-load correction on and off by the CORRection:OPEN:STATe,
        /// CORRection:SHORt:STATe, CORRection:LOAD:STATe, and CORRection[:STATe]
        /// commands, respectively.
        /// </summary>
        /// <param name="mode">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.METHod.[String]. Range: - , Default: - , Reset: -.
        /// This is a return value.</param>
        public virtual void Query(out string mode) {
            object[] _params;
            _params = new object[0];
            object[] _ret = this._behavior.Invoke(1, _params);
            mode = ((string)(_ret[0]));
        }
    }
}
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.OPEN {
    public class OPENClass {
        
        private EXECute.EXECuteClass _EXECuteField;
        
        private STATe.STATeClass _STATeField;
        
        internal OPENClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // The EXECute child has only a command timeout, because it exposes no query syntax.
            // Reading Syntaxes[1] on it is never done.
            this._EXECuteField = new EXECute.EXECuteClass(rh);
            this._STATeField = new STATe.STATeClass(rh);
        }
        
        /// <summary>
        /// EXECute 
        /// [Range: -
        /// ,Default: -
        /// ,Reset: -]
        /// </summary>
        public virtual EXECute.EXECuteClass EXECute {
            get {
                return this._EXECuteField;
            }
        }
        
        /// <summary>
        /// STATe 
        /// [Range: -
        /// ,Default: -
        /// ,Reset: -]
        /// </summary>
        public virtual STATe.STATeClass STATe {
            get {
                return this._STATeField;
            }
        }
    }
}
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.OPEN.EXECute {
    public class EXECuteClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal EXECuteClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("CORRection:OPEN:EXECute")).Resource));
            }
            catch (System.NullReferenceException e) {
            }
        }
        
        /// <summary>
        /// Overrides the default command timeout.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                // Only Syntaxes[0] is touched here, since execute behaviours carry a single
                // command syntax.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// init the fixture and
        /// cable open correction. The normalize master data table. This command
        /// functions when the response mode is single point mode. Therefore, to use
        /// the list measurement, the frequency must be changed to single.
        /// </summary>
        public virtual void Command() {
            object[] _params;
            _params = new object[0];
            // No arguments are sent. The docs say this works only in single-point mode, and that
            // mode is not checked or set here.
            this._behavior.Invoke(0, _params);
        }
    }
}
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.OPEN.STATe {
    public class STATeClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal STATeClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("CORRection:OPEN:STATe")).Resource));
            }
            catch (System.NullReferenceException e) {
            }
        }
        
        /// <summary>
        /// Overrides the default command timeout.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Overrides the default query timeout.
        /// </summary>
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        ///  turns the compensation open circuit function ON and OFF.
        /// </summary>
        /// <param name="state">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.OPEN.STATe.[bool]. Range: - , Default: - , Reset: -.</param>
        public virtual void Command(bool state) {
            object[] _params;
            _params = new object[] {
                    state};
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        ///  turns the compensation open circuit function ON and OFF.
        /// </summary>
        /// <param name="state">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.OPEN.STATe.[Int32]. Range: - , Default: - , Reset: -.</param>
        public virtual void Command(int state) {
            object[] _params;
            _params = new object[] {
                    state};
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        ///  turns the compensation open circuit function ON and OFF.
        /// </summary>
        /// <param name="state">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.OPEN.STATe.[String]. Range: - , Default: - , Reset: -.</param>
        public virtual void Command(string state) {
            object[] _params;
            _params = new object[] {
                    state};
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        ///  turns the compensation open circuit function ON and OFF.
        /// </summary>
        /// <param name="state">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.OPEN.STATe.[bool]. Range: - , Default: - , Reset: -.
        /// This is a return value.</param>
        public virtual void Query(out bool state) {
            object[] _params;
            _params = new object[0];
            object[] _ret = this._behavior.Invoke(1, _params);
            state = ((bool)(_ret[0]));
        }
    }
}
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SHORt {
    public class SHORtClass {
        
        private EXECute.EXECuteClass _EXECuteField;
        
        private STATe.STATeClass _STATeField;
        
        internal SHORtClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._EXECuteField = new EXECute.EXECuteClass(rh);
            this._STATeField = new STATe.STATeClass(rh);
        }
        
        /// <summary>
        /// EXECute 
        /// [Range: -
        /// ,Default: -
        /// ,Reset: -]
        /// </summary>
        public virtual EXECute.EXECuteClass EXECute {
            get {
                return this._EXECuteField;
            }
        }
        
        /// <summary>
        /// STATe 
        /// [Range: -
        /// ,Default: -
        /// ,Reset: -]
        /// </summary>
        public virtual STATe.STATeClass STATe {
            get {
                return this._STATeField;
            }
        }
    }
}
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SHORt.EXECute {
    public class EXECuteClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal EXECuteClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("CORRection:SHORt:EXECute")).Resource));
            }
            catch (System.NullReferenceException e) {
            }
        }
        
        /// <summary>
        /// Overrides the default command timeout.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// init the fixture and
        /// cable short correction. The normalize master data table. This command
        /// functions when the response mode is single point mode. Therefore, to use
        /// the list measurement, the frequency must be changed to single.
        /// </summary>
        public virtual void Command() {
            object[] _params;
            _params = new object[0];
            // Same rule as open execute: no parameters, and single-point mode is assumed and not
            // enforced.
            this._behavior.Invoke(0, _params);
        }
    }
}
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SHORt.STATe {
    public class STATeClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal STATeClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("CORRection:SHORt:STATe")).Resource));
            }
            catch (System.NullReferenceException e) {
            }
        }
        
        /// <summary>
        /// Overrides the default command timeout.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Overrides the default query timeout.
        /// </summary>
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        /// turns the compensation short circuit function ON and OFF.
        /// </summary>
        /// <param name="state">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.SHORt.STATe.[bool]. Range: - , Default: - , Reset: -.</param>
        public virtual void Command(bool state) {
            object[] _params;
            _params = new object[] {
                    state};
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// turns the compensation short circuit function ON and OFF.
        /// </summary>
        /// <param name="state">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.SHORt.STATe.[Int32]. Range: - , Default: - , Reset: -.</param>
        public virtual void Command(int state) {
            object[] _params;
            _params = new object[] {
                    state};
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// turns the compensation short circuit function ON and OFF.
        /// </summary>
        /// <param name="state">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.SHORt.STATe.[String]. Range: - , Default: - , Reset: -.</param>
        public virtual void Command(string state) {
            object[] _params;
            _params = new object[] {
                    state};
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// turns the compensation short circuit function ON and OFF.
        /// </summary>
        /// <param name="state">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.SHORt.STATe.[bool]. Range: - , Default: - , Reset: -.
        /// This is a return value.</param>
        public virtual void Query(out bool state) {
            object[] _params;
            _params = new object[0];
            object[] _ret = this._behavior.Invoke(1, _params);
            state = ((bool)(_ret[0]));
        }
    }
}
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT {
    /// <summary>
    /// The CORRection:SPOT  subsystem sets frequency points to perform spot-frequency compensation.
    /// Sample: 
    /// [Visual Basic]
    /// Dim RetVal As Agilent.CommandExpert.ScpiNet.ElneVel_A.System = New Agilent.CommandExpert.ScpiNet.ElneVel_A.System("TCPIP0::127.0.01::hislip0::INSTR")
    /// RetVal.CORRection.SPOT.FREQuency.Command(1, 0)
    /// [C#]
    /// Agilent.CommandExpert.ScpiNet.ElneVel_A.System RetVal = new Agilent.CommandExpert.ScpiNet.ElneVel_A.System("TCPIP0::127.0.01::hislip0::INSTR");
    /// RetVal.CORRection.SPOT.FREQuency.Command(1, 0);
    /// </summary>
    public class SPOTClass {
        
        private FREQuency.FREQuencyClass _FREQuencyField;
        
        private LOAD.LOADClass _LOADField;
        
        private OPEN.OPENClass _OPENField;
        
        private SHORt.SHORtClass _SHORtField;
        
        private STATe.STATeClass _STATeField;
        
        internal SPOTClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // The five spot children share one source. Each resolves its own path, so one missing
            // node does not stop the others.
            this._FREQuencyField = new FREQuency.FREQuencyClass(rh);
            this._LOADField = new LOAD.LOADClass(rh);
            this._OPENField = new OPEN.OPENClass(rh);
            this._SHORtField = new SHORt.SHORtClass(rh);
            this._STATeField = new STATe.STATeClass(rh);
        }
        
        /// <summary>
        /// FREQuency specifies a frequency point to activate spot-frequency open-short-load
        /// correction. You can activate up to 10 frequency points.  
        /// <para></para>
        /// Use the
        /// CORRection:SPOT:STATe command to enable the spot-frequency
        /// compensation.
        /// </summary>
        public virtual FREQuency.FREQuencyClass FREQuency {
            get {
                return this._FREQuencyField;
            }
        }
        
        /// <summary>
        /// LOAD 
        /// [Range: -
        /// ,Default: -
        /// ,Reset: -]
        /// </summary>
        public virtual LOAD.LOADClass LOAD {
            get {
                return this._LOADField;
            }
        }
        
        /// <summary>
        /// OPEN 
        /// [Range: -
        /// ,Default: -
        /// ,Reset: -]
        /// </summary>
        public virtual OPEN.OPENClass OPEN {
            get {
                return this._OPENField;
            }
        }
        
        /// <summary>
        /// SHORt 
        /// [Range: -
        /// ,Default: -
        /// ,Reset: -]
        /// </summary>
        public virtual SHORt.SHORtClass SHORt {
            get {
                return this._SHORtField;
            }
        }
        
        /// <summary>
        /// STATe 
        /// [Range: -
        /// ,Default: -
        /// ,Reset: -]
        /// </summary>
        public virtual STATe.STATeClass STATe {
            get {
                return this._STATeField;
            }
        }
    }
}
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.FREQuency {
    /// <summary>
    /// The CORRection:SPOT:FREQuency  specifies a frequency point to activate spot-frequency open-short-load
    ///      correction. You can activate up to 10 frequency points. 
    /// <para></para>
    /// Use the
    ///     CORRection:SPOT:STATe command to enable the spot-frequency
    ///     compensation.
    /// </summary>
    public class FREQuencyClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal FREQuencyClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // A missing "CORRection:SPOT:FREQuency" node leaves _behavior null. This is
                // discovered only on the first Command, Query or timeout access.
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("CORRection:SPOT:FREQuency")).Resource));
            }
            catch (System.NullReferenceException e) {
            }
        }
        
        /// <summary>
        /// Overrides the default command timeout.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Overrides the default query timeout.
        /// </summary>
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        /// specifies a frequency point to activate spot-frequency open-short-load
        /// correction. You can activate up to 10 frequency points. 
        /// <para></para>
        /// Use the
        /// CORRection:SPOT:STATe command to enable the spot-frequency compensation.
        /// If a specified value does not correspond to an existing frequency point,
        /// an existing frequency point close to the specified value is activated.
        /// The HIGH and LOW impedance level actions on 1 kHz frequency when this
        /// command is executed. 
        /// <para></para>
        /// The return value of the query is in Hz.
        /// </summary>
        /// <param name="SPOT_num_">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.SPOT.FREQuency.SPOT_num_.[UInt32] The range of the
        /// parameter is (@1:@10) .
        /// The default unit for the argument is Hz.</param>
        /// <param name="numeric">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.SPOT.FREQuency.numeric_[Double] The range of the
        /// parameter is 1.0E+6 - 3.0E+6 .
        /// The default unit for the argument is Hz.</param>
        public virtual void Command(uint SPOT_num_, double numeric) {
            object[] _params;
            _params = new object[] {
                    SPOT_num_,
                    numeric};
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// specifies a frequency point to activate spot-frequency open-short-load
        /// correction. You can activate up to 10 frequency points. 
        /// <para></para>
        /// Use the
        /// CORRection:SPOT:STATe command to enable the spot-frequency compensation.
        /// If a specified value does not correspond to an existing frequency point,
        /// an existing frequency point close to the specified value is activated.
        /// The HIGH and LOW impedance level actions on 1 kHz frequency when this
        /// command is executed. 
        /// <para></para>
        /// The return value of the query is in Hz.
        /// </summary>
        /// <param name="SPOT_num_">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.SPOT.FREQuency.SPOT_num_.[UInt32] The range of the
        /// parameter is (@1:@10) .
        /// The default unit for the argument is Hz.</param>
        /// <param name="numeric">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.SPOT.FREQuency.numeric_[Double] The range of the
        /// parameter is 1.0E+6 - 3.0E+6 .
        /// The default unit for the argument is Hz.</param>
        /// <param name="numericUnits">The units for action parameter numeric.</param>
        public virtual void Command(uint SPOT_num_, double numeric, string numericUnits) {
            object[] _params;
            _params = new object[] {
                    SPOT_num_,
                    new Agilent.CommandExpert.InstrumentAbstraction.ResourceValue(numeric, numericUnits)};
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// specifies a frequency point to activate spot-frequency open-short-load
        /// correction. You can activate up to 10 frequency points. 
        /// <para></para>
        /// Use the
        /// CORRection:SPOT:STATe command to enable the spot-frequency compensation.
        /// If a specified value does not correspond to an existing frequency point,
        /// an existing frequency point close to the specified value is activated.
        /// The HIGH and LOW impedance level actions on 1 kHz frequency when this
        /// command is executed. 
        /// <para></para>
        /// The return value of the query is in Hz.
        /// </summary>
        /// <param name="SPOT_num_">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.SPOT.FREQuency.SPOT_num_.[DBNull] The range of the
        /// parameter is (@1:@10) .
        /// The default unit for the argument is Hz.</param>
        /// <param name="numeric">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.SPOT.FREQuency.numeric_[Double] The range of the
        /// parameter is 1.0E+6 - 3.0E+6 .
        /// The default unit for the argument is Hz.</param>
        public virtual void Command(object SPOT_num_, double numeric) {
            object spot_Num_Param = SPOT_num_;
			// DBNull.Value is turned into null here, so that callers who pass a database-style "no
			// value" hand the behavior an empty slot number. Any other object, such as a boxed
			// uint, is forwarded unchanged. The check is a reference comparison against the DBNull
			// singleton, so a plain null argument also reaches Invoke as null.
			if (SPOT_num_ == System.DBNull.Value)
				spot_Num_Param = null;
            object[] _params;
            _params = new object[] {
                    spot_Num_Param,
                    numeric};
            // Invoke 0 is the command syntax. The slot may be null here after the DBNull mapping,
            // and how a null slot is encoded is left to the behavior.
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// specifies a frequency point to activate spot-frequency open-short-load
        /// correction. You can activate up to 10 frequency points. 
        /// <para></para>
        /// Use the
        /// CORRection:SPOT:STATe command to enable the spot-frequency compensation.
        /// If a specified value does not correspond to an existing frequency point,
        /// an existing frequency point close to the specified value is activated.
        /// The HIGH and LOW impedance level actions on 1 kHz frequency when this
        /// command is executed. 
        /// <para></para>
        /// The return value of the query is in Hz.
        /// </summary>
        /// <param name="SPOT_num_">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.SPOT.FREQuency.SPOT_num_.[DBNull] The range of the
        /// parameter is (@1:@10) .
        /// The default unit for the argument is Hz.</param>
        /// <param name="numeric">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.SPOT.FREQuency.numeric_[Double] The range of the
        /// parameter is 1.0E+6 - 3.0E+6 .
        /// The default unit for the argument is Hz.</param>
        /// <param name="numericUnits">The units for action parameter numeric.</param>
        public virtual void Command(object SPOT_num_, double numeric, string numericUnits) {
            object spot_Num_Param = SPOT_num_;
			// Same DBNull-to-null mapping as the two-argument overload. Only the frequency is
			// wrapped with its unit string in a ResourceValue; the slot number is never wrapped.
			if (SPOT_num_ == System.DBNull.Value)
				spot_Num_Param = null;
            object[] _params;
            _params = new object[] {
                    spot_Num_Param,
                    new Agilent.CommandExpert.InstrumentAbstraction.ResourceValue(numeric, numericUnits)};
            this._behavior.Invoke(0, _params);
        }
        
        /// <summary>
        /// specifies a frequency point to activate spot-frequency open-short-load
        /// correction. You can activate up to 10 frequency points. 
        /// <para></para>
        /// Use the
        /// CORRection:SPOT:STATe command to enable the spot-frequency compensation.
        /// If a specified value does not correspond to an existing frequency point,
        /// an existing frequency point close to the specified value is activated.
        /// The HIGH and LOW impedance level actions on 1 kHz frequency when this
        /// command is executed. 
        /// <para></para>
        /// The return value of the query is in Hz.
        /// </summary>
        /// <param name="SPOT_num_">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.SPOT.FREQuency.SPOT_num_.[UInt32] The range of the
        /// parameter is (@1:@10) .
        /// The default unit for the argument is Hz.</param>
        /// <param name="numeric">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.SPOT.FREQuency.numeric_[Double] The range of the
        /// parameter is 1.0E+6 - 3.0E+6 .
        /// The default unit for the argument is Hz.
        /// This is a return value.</param>
        public virtual void Query(uint SPOT_num_, out double numeric) {
            object[] _params;
            object[] _ret;
            // The query takes exactly one input, the spot slot number, while the frequency comes
            // back in the result array. The Command overloads instead send two values.
            _params = new object[1];
            _params[0] = SPOT_num_;
            _ret = this._behavior.Invoke(1, _params);
            // This is a direct unbox. If the behavior returns anything other than a boxed double,
            // such as a float or a string, it throws InvalidCastException rather than converting.
            // The value is in Hz.
            numeric = ((double)(_ret[0]));
        }
        
        /// <summary>
        /// specifies a frequency point to activate spot-frequency open-short-load
        /// correction. You can activate up to 10 frequency points. 
        /// <para></para>
        /// Use the
        /// CORRection:SPOT:STATe command to enable the spot-frequency compensation.
        /// If a specified value does not correspond to an existing frequency point,
        /// an existing frequency point close to the specified value is activated.
        /// The HIGH and LOW impedance level actions on 1 kHz frequency when this
        /// command is executed. 
        /// <para></para>
        /// The return value of the query is in Hz.
        /// </summary>
        /// <param name="SPOT_num_">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.SPOT.FREQuency.SPOT_num_.[DBNull] The range of the
        /// parameter is (@1:@10) .
        /// The default unit for the argument is Hz.</param>
        /// <param name="numeric">The parameter type is Agilent.CommandExpert.ScpiNet.ElneVel_A.CORRection.SPOT.FREQuency.numeric_[Double] The range of the
        /// parameter is 1.0E+6 - 3.0E+6 .
        /// The default unit for the argument is Hz.
        /// This is a return value.</param>
        public virtual void Query(object SPOT_num_, out double numeric) {
            object spot_Num_Param = SPOT_num_;
			// Same DBNull-to-null mapping as the Command overloads, applied to the single query
			// argument. The result is still unboxed as a double, so the behavior must return a
			// boxed double in slot 0.
			if (SPOT_num_ == System.DBNull.Value)
				spot_Num_Param = null;
            object[] _params;
            object[] _ret;
            _params = new object[1];
            _params[0] = spot_Num_Param;
            // Invoke 1 is the query syntax, sent with the possibly-null slot. The Hz reply is read
            // from element 0.
            _ret = this._behavior.Invoke(1, _params);
            numeric = ((double)(_ret[0]));
        }
    }
}
