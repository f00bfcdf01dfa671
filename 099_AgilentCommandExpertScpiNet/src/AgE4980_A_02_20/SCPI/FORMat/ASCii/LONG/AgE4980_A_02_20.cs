/*
 * Maps a tree of SCPI command nodes onto nested C# classes. Container classes build all their
 * children eagerly from one shared ISource and expose them through getters. Each leaf class
 * resolves a single IBehavior from the source by hierarchy path. A leaf's Command overloads box
 * their arguments into an object array and invoke behavior syntax 0, while its Query methods
 * invoke syntax 1 and cast element 0 of the result to the out parameter. CommandTimeout and
 * QueryTimeout read and write the Timeout of those two syntax descriptions. Overloads taking
 * object replace DBNull.Value with null before invoking, and a leaf whose lookup throws
 * NullReferenceException is still built, failing only when a member first uses the null behavior.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FORMat.ASCii.LONG {
    
    
    /// <summary>
    /// Leaf wrapper for the FORMat:ASCii:LONG node; its boolean setting can be sent as bool, int or
    /// string, but is read back only as bool.
    /// </summary>
    public class LONGClass {
        /// <summary>
        /// Resolved once in the constructor and used by every member; it stays null when the lookup
        /// below throws NullReferenceException.
        /// </summary>
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal LONGClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // Only NullReferenceException is swallowed, for example when rh or the node returned
            // by GetNode is null; the object is still built, but any later property or method then
            // throws NullReferenceException on _behavior.
            try {
                // The Resource of the node at this path in the SCPI tree is cast to IBehavior; a
                // Resource of another type raises InvalidCastException, which the catch does not
                // handle, so it escapes the constructor.
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("FORMat:ASCii:LONG")).Resource));
            }
            catch (System.NullReferenceException) {
            }
        }
        
        /// <summary>
        /// Syntaxes[0] is the same syntax index Command passes to Invoke; the getter and setter
        /// both cast it to IScpiBehaviorDescription, so a description of another type throws
        /// InvalidCastException.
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
        /// Mirrors CommandTimeout but reads and writes Timeout on Syntaxes[1], the index Query
        /// passes to Invoke.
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
        /// Each overload wraps its single value in a one-element array and invokes syntax 0; the
        /// three differ only in the static type that gets boxed, and any formatting of the value is
        /// left to the behavior.
        /// </summary>
        public virtual void Command(bool boolean) {
            object[] args = new object[] {
                    boolean};
            this._behavior.Invoke(0, args);
        }
        
        /// <summary>
        /// The int is boxed as an int, not converted to bool, so Command(1) sends the boxed integer
        /// 1.
        /// </summary>
        public virtual void Command(int boolean) {
            object[] args = new object[] {
                    boolean};
            this._behavior.Invoke(0, args);
        }
        
        /// <summary>
        /// The string is forwarded as-is, with no check of its content here.
        /// </summary>
        public virtual void Command(string boolean) {
            object[] args = new object[] {
                    boolean};
            this._behavior.Invoke(0, args);
        }
        
        /// <summary>
        /// Invokes syntax 1 with no arguments and unboxes element 0 of the result; a non-bool
        /// element throws InvalidCastException, and a null or empty result array throws before the
        /// out value is assigned.
        /// </summary>
        public virtual void Query(out bool boolean) {
            object[] args = new object[0];
            // Invoke behavior
            object[] results = this._behavior.Invoke(1, args);
            // Map ref and out parameters and return value
            boolean = ((bool)(results[0]));
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FORMat.BORDer {
    
    
    /// <summary>
    /// Leaf wrapper for FORMat:BORDer, set and read as a string, using the same lookup, syntax
    /// index and timeout scheme as LONGClass.
    /// </summary>
    public class BORDerClass {
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal BORDerClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("FORMat:BORDer")).Resource));
            }
            catch (System.NullReferenceException) {
            }
        }
        
        public virtual int CommandTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Only a string overload exists, so the value goes unchecked into a one-element argument
        /// array.
        /// </summary>
        public virtual void Command(string format) {
            object[] args = new object[] {
                    format};
            this._behavior.Invoke(0, args);
        }
        
        /// <summary>
        /// A reference cast is used, so a null element yields a null format rather than an
        /// exception, while a non-string element throws InvalidCastException.
        /// </summary>
        public virtual void Query(out string format) {
            object[] args = new object[0];
            // Invoke behavior
            object[] results = this._behavior.Invoke(1, args);
            // Map ref and out parameters and return value
            format = ((string)(results[0]));
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FORMat.DATA {
    
    
    /// <summary>
    /// Wraps FORMat:DATA, whose command takes two arguments: a format string followed by a value,
    /// in that order in the argument array.
    /// </summary>
    public class DATAClass {
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal DATAClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("FORMat:DATA")).Resource));
            }
            catch (System.NullReferenceException) {
            }
        }
        
        public virtual int CommandTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Chosen for int arguments; both values are boxed into a two-element array with the format
        /// first, the order the behavior receives them.
        /// </summary>
        public virtual void Command(string format, int value) {
            object[] args = new object[] {
                    format,
                    value};
            this._behavior.Invoke(0, args);
        }
        
        /// <summary>
        /// Takes any value that has no better overload; for example, Command("x", 3.5) lands here
        /// because double has no implicit conversion to int. DBNull.Value becomes null, and any
        /// other object, including null, passes through unchanged.
        /// </summary>
        public virtual void Command(string format, object value) {
            object p_value = value;
            // Reference comparison is enough because DBNull.Value is the single DBNull instance.
            if ((value == System.DBNull.Value)) {
                p_value = null;
            }
            object[] args = new object[] {
                    format,
                    p_value};
            this._behavior.Invoke(0, args);
        }
        
        /// <summary>
        /// The query returns only the format string from element 0; the command's value argument
        /// has no counterpart here.
        /// </summary>
        public virtual void Query(out string format) {
            object[] args = new object[0];
            // Invoke behavior
            object[] results = this._behavior.Invoke(1, args);
            // Map ref and out parameters and return value
            format = ((string)(results[0]));
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FREQuency {
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FREQuency.CW;
    
    
    /// <summary>
    /// Container for the FREQuency branch; it holds no behavior of its own and only hands out the
    /// CW child built from the same source.
    /// </summary>
    public class FREQuencyClass {
        private CWClass _CWField;
        
        internal FREQuencyClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // Built eagerly, so the FREQuency:CW lookup happens when this container is
            // constructed, not on first access.
            this._CWField = new CWClass(rh);
        }
        
        /// <summary>
        /// The same instance is returned on each call, so a Timeout set through it is seen by every
        /// later access through this property.
        /// </summary>
        public virtual CWClass CW {
            get {
                return this._CWField;
            }
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FREQuency.CW {
    
    
    /// <summary>
    /// Leaf wrapper for FREQuency:CW, whose numeric setting can be given as a plain double, a
    /// double with a unit string, or a string.
    /// </summary>
    public class CWClass {
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal CWClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("FREQuency:CW")).Resource));
            }
            catch (System.NullReferenceException) {
            }
        }
        
        public virtual int CommandTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Sends the bare number with no unit attached.
        /// </summary>
        public virtual void Command(double numeric) {
            object[] args = new object[] {
                    numeric};
            this._behavior.Invoke(0, args);
        }
        
        /// <summary>
        /// The number and unit are combined into one ResourceValue, so the behavior still receives
        /// a one-element array; Command(1.0, "kHz") sends a single ResourceValue rather than two
        /// arguments.
        /// </summary>
        public virtual void Command(double numeric, string numericUnits) {
            object[] args = new object[] {
                    new Agilent.CommandExpert.InstrumentAbstraction.ResourceValue(numeric, numericUnits)};
            this._behavior.Invoke(0, args);
        }
        
        /// <summary>
        /// The string is forwarded unparsed and unchecked.
        /// </summary>
        public virtual void Command(string numeric) {
            object[] args = new object[] {
                    numeric};
            this._behavior.Invoke(0, args);
        }
        
        /// <summary>
        /// Unboxing requires element 0 to be a boxed double exactly; a boxed int or float throws
        /// InvalidCastException.
        /// </summary>
        public virtual void Query(out double numeric) {
            object[] args = new object[0];
            // Invoke behavior
            object[] results = this._behavior.Invoke(1, args);
            // Map ref and out parameters and return value
            numeric = ((double)(results[0]));
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion {
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.DCResistance;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.DEV;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.IMPedance;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor;
    
    
    /// <summary>
    /// Container for the FUNCtion branch with four children, each built from the same source in the
    /// constructor.
    /// </summary>
    public class FUNCtionClass {
        private DCResistanceClass _DCResistanceField;
        
        private DEVClass _DEVField;
        
        private IMPedanceClass _IMPedanceField;
        
        private SMONitorClass _SMONitorField;
        
        /// <summary>
        /// Children are created in declaration order. Each child's constructor swallows only
        /// NullReferenceException from its own lookups, so any other exception propagates out of
        /// this constructor and no FUNCtionClass is returned.
        /// </summary>
        internal FUNCtionClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._DCResistanceField = new DCResistanceClass(rh);
            this._DEVField = new DEVClass(rh);
            this._IMPedanceField = new IMPedanceClass(rh);
            this._SMONitorField = new SMONitorClass(rh);
        }
        
        /// <summary>
        /// This base getter, like the three below, returns the field set in the constructor; the
        /// field is assigned with new and is never replaced.
        /// </summary>
        public virtual DCResistanceClass DCResistance {
            get {
                return this._DCResistanceField;
            }
        }
        
        public virtual DEVClass DEV {
            get {
                return this._DEVField;
            }
        }
        
        public virtual IMPedanceClass IMPedance {
            get {
                return this._IMPedanceField;
            }
        }
        
        public virtual SMONitorClass SMONitor {
            get {
                return this._SMONitorField;
            }
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.DCResistance {
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.DCResistance.RANGe;
    
    
    /// <summary>
    /// Intermediate container whose only child is the DC resistance RANGe branch.
    /// </summary>
    public class DCResistanceClass {
        private RANGeClass _RANGeField;
        
        internal DCResistanceClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._RANGeField = new RANGeClass(rh);
        }
        
        public virtual RANGeClass RANGe {
            get {
                return this._RANGeField;
            }
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.DCResistance.RANGe {
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.DCResistance.RANGe.AUTO;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.DCResistance.RANGe.VALue;
    
    
    /// <summary>
    /// Groups the AUTO and VALue nodes under FUNCtion:DCResistance:RANGe. The using directives
    /// above bind these names to the DCResistance types, which share their simple names with the
    /// IMPedance range types.
    /// </summary>
    public class RANGeClass {
        private AUTOClass _AUTOField;
        
        private VALueClass _VALueField;
        
        internal RANGeClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._AUTOField = new AUTOClass(rh);
            this._VALueField = new VALueClass(rh);
        }
        
        public virtual AUTOClass AUTO {
            get {
                return this._AUTOField;
            }
        }
        
        public virtual VALueClass VALue {
            get {
                return this._VALueField;
            }
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.DCResistance.RANGe.AUTO {
    
    
    /// <summary>
    /// Boolean leaf for FUNCtion:DCResistance:RANGe:AUTO, with the same three command overloads and
    /// bool query as LONGClass.
    /// </summary>
    public class AUTOClass {
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal AUTOClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // Only the hierarchy path differs from the other leaf constructors, and that path
                // alone decides which node the behavior represents.
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("FUNCtion:DCResistance:RANGe:AUTO")).Resource));
            }
            catch (System.NullReferenceException) {
            }
        }
        
        public virtual int CommandTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        public virtual void Command(bool boolean) {
            object[] args = new object[] {
                    boolean};
            this._behavior.Invoke(0, args);
        }
        
        public virtual void Command(int boolean) {
            object[] args = new object[] {
                    boolean};
            this._behavior.Invoke(0, args);
        }
        
        public virtual void Command(string boolean) {
            object[] args = new object[] {
                    boolean};
            this._behavior.Invoke(0, args);
        }
        
        /// <summary>
        /// Reads the setting through syntax 1; an exception from Invoke or from the unboxing cast
        /// propagates to the caller.
        /// </summary>
        public virtual void Query(out bool boolean) {
            object[] args = new object[0];
            // Invoke behavior
            object[] results = this._behavior.Invoke(1, args);
            // Map ref and out parameters and return value
            boolean = ((bool)(results[0]));
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.DCResistance.RANGe.VALue {
    
    
    /// <summary>
    /// Numeric leaf for FUNCtion:DCResistance:RANGe:VALue; unlike CWClass it offers only a plain
    /// double command, with no unit or string form.
    /// </summary>
    public class VALueClass {
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal VALueClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("FUNCtion:DCResistance:RANGe:VALue")).Resource));
            }
            catch (System.NullReferenceException) {
            }
        }
        
        public virtual int CommandTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        public virtual void Command(double numeric) {
            object[] args = new object[] {
                    numeric};
            this._behavior.Invoke(0, args);
        }
        
        /// <summary>
        /// As in the other double queries, element 0 must be a boxed double.
        /// </summary>
        public virtual void Query(out double numeric) {
            object[] args = new object[0];
            // Invoke behavior
            object[] results = this._behavior.Invoke(1, args);
            // Map ref and out parameters and return value
            numeric = ((double)(results[0]));
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.DEV {
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.DEV.MODE;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.DEV.REFerence;
    
    
    /// <summary>
    /// Container for the deviation branch, holding MODE and REFerence.
    /// </summary>
    public class DEVClass {
        private MODEClass _MODEField;
        
        private REFerenceClass _REFerenceField;
        
        internal DEVClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._MODEField = new MODEClass(rh);
            this._REFerenceField = new REFerenceClass(rh);
        }
        
        public virtual MODEClass MODE {
            get {
                return this._MODEField;
            }
        }
        
        public virtual REFerenceClass REFerence {
            get {
                return this._REFerenceField;
            }
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.DEV.MODE {
    
    
    /// <summary>
    /// Leaf for FUNCtion:DEV:MODE; both its command and its query take a DEV_num_ index, which is
    /// always the first element of the argument array.
    /// </summary>
    public class MODEClass {
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal MODEClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("FUNCtion:DEV:MODE")).Resource));
            }
            catch (System.NullReferenceException) {
            }
        }
        
        public virtual int CommandTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        /// A uint index rules out negative values at compile time; the index and the mode are boxed
        /// in that order.
        /// </summary>
        public virtual void Command(uint DEV_num_, string mode) {
            object[] args = new object[] {
                    DEV_num_,
                    mode};
            this._behavior.Invoke(0, args);
        }
        
        /// <summary>
        /// Reached when the index is not statically a uint, for example an int variable, since int
        /// has no implicit conversion to uint; a constant such as 1 still binds to the uint
        /// overload. DBNull.Value becomes null, and other objects, including boxed ints, pass
        /// through unconverted.
        /// </summary>
        public virtual void Command(object DEV_num_, string mode) {
            object p_DEV_num_ = DEV_num_;
            if ((DEV_num_ == System.DBNull.Value)) {
                p_DEV_num_ = null;
            }
            object[] args = new object[] {
                    p_DEV_num_,
                    mode};
            this._behavior.Invoke(0, args);
        }
        
        /// <summary>
        /// Unlike the parameterless queries elsewhere, this sends the index as the only argument to
        /// syntax 1 and reads the mode from element 0 of the result.
        /// </summary>
        public virtual void Query(uint DEV_num_, out string mode) {
            object[] args;
            args = new object[] {
                    DEV_num_};
            // Invoke behavior
            object[] results = this._behavior.Invoke(1, args);
            // Map ref and out parameters and return value
            mode = ((string)(results[0]));
        }
        
        /// <summary>
        /// Applies the same DBNull-to-null mapping as the object Command before querying.
        /// </summary>
        public virtual void Query(object DEV_num_, out string mode) {
            object[] args;
            object p_DEV_num_ = DEV_num_;
            if ((DEV_num_ == System.DBNull.Value)) {
                p_DEV_num_ = null;
            }
            args = new object[] {
                    p_DEV_num_};
            // Invoke behavior
            object[] results = this._behavior.Invoke(1, args);
            // Map ref and out parameters and return value
            mode = ((string)(results[0]));
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.DEV.REFerence {
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.DEV.REFerence.FILL;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.DEV.REFerence.VALue;
    
    
    /// <summary>
    /// Container for the deviation reference nodes FILL and VALue; the using directives make VALue
    /// the DEV.REFerence type, not the DCResistance class of the same name.
    /// </summary>
    public class REFerenceClass {
        private FILLClass _FILLField;
        
        private VALueClass _VALueField;
        
        internal REFerenceClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._FILLField = new FILLClass(rh);
            this._VALueField = new VALueClass(rh);
        }
        
        public virtual FILLClass FILL {
            get {
                return this._FILLField;
            }
        }
        
        public virtual VALueClass VALue {
            get {
                return this._VALueField;
            }
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.DEV.REFerence.FILL {
    
    
    /// <summary>
    /// Command-only leaf for FUNCtion:DEV:REFerence:FILL; it has no Query and no QueryTimeout, and
    /// its only argument is the DEV_num_ index.
    /// </summary>
    public class FILLClass {
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal FILLClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("FUNCtion:DEV:REFerence:FILL")).Resource));
            }
            catch (System.NullReferenceException) {
            }
        }
        
        /// <summary>
        /// Only Syntaxes[0] is touched, matching the single Invoke index this class uses.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        public virtual void Command(uint DEV_num_) {
            object[] args = new object[] {
                    DEV_num_};
            this._behavior.Invoke(0, args);
        }
        
        /// <summary>
        /// DBNull.Value is sent as null; any other object is forwarded as given.
        /// </summary>
        public virtual void Command(object DEV_num_) {
            object p_DEV_num_ = DEV_num_;
            if ((DEV_num_ == System.DBNull.Value)) {
                p_DEV_num_ = null;
            }
            object[] args = new object[] {
                    p_DEV_num_};
            this._behavior.Invoke(0, args);
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.DEV.REFerence.VALue {
    
    
    /// <summary>
    /// Numeric leaf for FUNCtion:DEV:REFerence:VALue, indexed by DEV_num_ like MODEClass, with a
    /// double in place of the mode string.
    /// </summary>
    public class VALueClass {
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal VALueClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("FUNCtion:DEV:REFerence:VALue")).Resource));
            }
            catch (System.NullReferenceException) {
            }
        }
        
        public virtual int CommandTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Arguments go as index, then number; Command(1u, 2.5) invokes syntax 0 with the array
        /// {1u, 2.5}.
        /// </summary>
        public virtual void Command(uint DEV_num_, double numeric) {
            object[] args = new object[] {
                    DEV_num_,
                    numeric};
            this._behavior.Invoke(0, args);
        }
        
        /// <summary>
        /// The number stays a typed double parameter; only the index goes through the object path
        /// and the DBNull mapping.
        /// </summary>
        public virtual void Command(object DEV_num_, double numeric) {
            object p_DEV_num_ = DEV_num_;
            if ((DEV_num_ == System.DBNull.Value)) {
                p_DEV_num_ = null;
            }
            object[] args = new object[] {
                    p_DEV_num_,
                    numeric};
            this._behavior.Invoke(0, args);
        }
        
        /// <summary>
        /// Sends only the index; the double comes back as element 0 and must be a boxed double to
        /// unbox.
        /// </summary>
        public virtual void Query(uint DEV_num_, out double numeric) {
            object[] args;
            args = new object[] {
                    DEV_num_};
            // Invoke behavior
            object[] results = this._behavior.Invoke(1, args);
            // Map ref and out parameters and return value
            numeric = ((double)(results[0]));
        }
        
        /// <summary>
        /// Maps DBNull.Value to null for the index, then reads the result the same way as the uint
        /// query.
        /// </summary>
        public virtual void Query(object DEV_num_, out double numeric) {
            object[] args;
            object p_DEV_num_ = DEV_num_;
            if ((DEV_num_ == System.DBNull.Value)) {
                p_DEV_num_ = null;
            }
            args = new object[] {
                    p_DEV_num_};
            // Invoke behavior
            object[] results = this._behavior.Invoke(1, args);
            // Map ref and out parameters and return value
            numeric = ((double)(results[0]));
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.IMPedance {
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.IMPedance.RANGe;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.IMPedance.TYPE;
    
    
    /// <summary>
    /// Container for the impedance branch, with RANGe and TYPE children.
    /// </summary>
    public class IMPedanceClass {
        private RANGeClass _RANGeField;
        
        private TYPEClass _TYPEField;
        
        internal IMPedanceClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // TYPEClass is constructed here as well, so its lookup also runs when this container
            // is built.
            this._RANGeField = new RANGeClass(rh);
            this._TYPEField = new TYPEClass(rh);
        }
        
        public virtual RANGeClass RANGe {
            get {
                return this._RANGeField;
            }
        }
        
        public virtual TYPEClass TYPE {
            get {
                return this._TYPEField;
            }
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.IMPedance.RANGe {
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.IMPedance.RANGe.AUTO;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.IMPedance.RANGe.VALue;
    
    
    /// <summary>
    /// Groups AUTO and VALue for the impedance range; these are the IMPedance.RANGe types, separate
    /// classes from the DCResistance ones despite identical names.
    /// </summary>
    public class RANGeClass {
        private AUTOClass _AUTOField;
        
        private VALueClass _VALueField;
        
        internal RANGeClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // Both children resolve their nodes now; a NullReferenceException in one lookup leaves
            // only that child without a behavior.
            this._AUTOField = new AUTOClass(rh);
            this._VALueField = new VALueClass(rh);
        }
        
        public virtual AUTOClass AUTO {
            get {
                return this._AUTOField;
            }
        }
        
        /// <summary>
        /// Like AUTO, this base getter returns the instance built in the constructor on every call,
        /// so all callers share that child's behavior and its timeouts.
        /// </summary>
        public virtual VALueClass VALue {
            get {
                return this._VALueField;
            }
        }
    }
}
