/*
 * Typed wrappers for part of an instrument's SCPI command tree. Container classes mirror header
 * levels and build their child nodes in their constructors from one shared ISource. Leaf classes
 * each resolve an IBehavior for their own header path and forward every call to it. A caller walks
 * properties down from a root, for example SOURce to DCSource to VOLTage to LEVel, then calls
 * Command to send a setting or Query to read one back. Syntax index 0 is the command form and 1
 * the query form, except on query-only nodes, where 0 is the query. The timeout properties read
 * and write the Timeout on the description at those indices.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.LEVel.AUTO {
    
    
    /// <summary>
    ///Class to represent the command header OUTPut:DC:ISOLation:LEVel:AUTO
    ///</summary>
    public class AUTOClass {
        
        // The IBehavior object, used to communicate with the instrument
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        /// <summary>
        /// Only code in this assembly can construct this class; in this file, leaves are built by
        /// their parent container. It looks up the node at this header's path in the "SCPI" tree
        /// and keeps that node's Resource as the behavior. A NullReferenceException from that
        /// lookup is swallowed, for example when GetNode yields null and .Resource is then read. In
        /// that case _behavior stays null, and every later property or method here throws
        /// NullReferenceException on its first use of _behavior. A Resource of another type is not
        /// caught: the cast throws InvalidCastException out of the constructor.
        /// </summary>
        internal AUTOClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // The path is the SCPI header written in mixed case with colon-separated levels.
                // By SCPI convention the uppercase letters give the short form, which here is
                // OUTP:DC:ISOL:LEV:AUTO.
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("OUTPut:DC:ISOLation:LEVel:AUTO")).Resource));
            }
            catch (System.NullReferenceException ) {
            }
        }
        
        #region Properties
        /// <summary>
        ///Timeout for issuing the Command command
        ///</summary>
        public virtual int CommandTimeout {
            get {
                // Index 0 is the same syntax index Command passes to Invoke, so this timeout
                // applies to Command calls. The cast assumes that syntax entry implements
                // IScpiBehaviorDescription; any other type throws InvalidCastException.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            // Stores the value on the index-0 description itself. This class caches nothing, so
            // the getter reads back whatever the description now holds.
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        ///Timeout for issuing the Query command
        ///</summary>
        public virtual int QueryTimeout {
            get {
                // Index 1 pairs with Invoke(1, ...) in Query, so this timeout applies to the query
                // form, separately from CommandTimeout.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        #endregion
        
        #region Command Method
        /// <summary>
        ///OUTPut:DC:ISOLation:LEVel:AUTO
        ///</summary>
        public virtual void Command(bool boolean) {
            // Wraps the single argument in a one-element array, boxing the bool, and sends it
            // through syntax 0. Turning the value into parameter text is left to the behavior.
            object[] parameterArray;
            object[] tempRefObject1 = new object[] {
                    boolean};
            parameterArray = tempRefObject1;
            // Whatever array Invoke returns is discarded here; only exceptions from Invoke reach
            // the caller.
            this._behavior.Invoke(0, parameterArray);
        }
        
        /// <summary>
        ///OUTPut:DC:ISOLation:LEVel:AUTO
        ///</summary>
        public virtual void Command(int boolean) {
            // Same path as the bool overload, but the array holds a boxed Int32. Nothing is
            // checked here, so a value such as 5 or -1 reaches the behavior unchanged.
            object[] parameterArray;
            object[] tempRefObject1 = new object[] {
                    boolean};
            parameterArray = tempRefObject1;
            this._behavior.Invoke(0, parameterArray);
        }
        
        /// <summary>
        ///OUTPut:DC:ISOLation:LEVel:AUTO
        ///</summary>
        public virtual void Command(string boolean) {
            // The string goes into the array exactly as given, null included. Any parsing or
            // rejection of the text happens in the behavior, not here.
            object[] parameterArray;
            object[] tempRefObject1 = new object[] {
                    boolean};
            parameterArray = tempRefObject1;
            this._behavior.Invoke(0, parameterArray);
        }
        #endregion
        #region Query Method
        /// <summary>
        ///OUTPut:DC:ISOLation:LEVel:AUTO?
        ///</summary>
        public virtual void Query([System.Runtime.InteropServices.OutAttribute()] out bool boolean) {
            // Sends the query form (syntax 1) with an empty argument array and reads element 0 of
            // the reply array.
            object[] emptyArray = new object[0];
            object[] parameterArray;
            parameterArray = this._behavior.Invoke(1, emptyArray);
            // The cast is an unboxing, so it succeeds only for a boxed bool. A boxed int 1 throws
            // InvalidCastException. A null element or null array throws NullReferenceException,
            // and an empty array throws IndexOutOfRangeException.
            boolean = ((bool)(parameterArray[0]));
        }
        #endregion
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.LEVel.VALue {
    
    
    /// <summary>
    ///Class to represent the command header OUTPut:DC:ISOLation:LEVel:VALue
    ///</summary>
    public class VALueClass {
        
        // The IBehavior object, used to communicate with the instrument
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        /// <summary>
        /// Resolves OUTPut:DC:ISOLation:LEVel:VALue with the same null-swallowing lookup as the
        /// AUTO node. The two nodes hold separate behaviors, so their timeouts are set
        /// independently.
        /// </summary>
        internal VALueClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("OUTPut:DC:ISOLation:LEVel:VALue")).Resource));
            }
            catch (System.NullReferenceException ) {
            }
        }
        
        #region Properties
        /// <summary>
        ///Timeout for issuing the Command command
        ///</summary>
        public virtual int CommandTimeout {
            get {
                // Index 0 again pairs with Command below; changing it leaves QueryTimeout, at
                // index 1, untouched.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        ///Timeout for issuing the Query command
        ///</summary>
        public virtual int QueryTimeout {
            get {
                // Reads the query syntax's timeout; Query below invokes the same index 1.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        #endregion
        
        #region Command Method
        /// <summary>
        ///OUTPut:DC:ISOLation:LEVel:VALue
        ///</summary>
        public virtual void Command(double numeric) {
            // Boxes the double as given. Nothing is rounded or range-checked here, so 1e12, a
            // negative value or NaN all go to the behavior unchanged.
            object[] parameterArray;
            object[] tempRefObject1 = new object[] {
                    numeric};
            parameterArray = tempRefObject1;
            // Uses the command syntax 0; this node has only the one numeric Command overload.
            this._behavior.Invoke(0, parameterArray);
        }
        #endregion
        #region Query Method
        /// <summary>
        ///OUTPut:DC:ISOLation:LEVel:VALue?
        ///</summary>
        public virtual void Query([System.Runtime.InteropServices.OutAttribute()] out double numeric) {
            // Needs no arguments for the query form, so an empty array is passed rather than null.
            object[] emptyArray = new object[0];
            object[] parameterArray;
            parameterArray = this._behavior.Invoke(1, emptyArray);
            // Unboxing to double needs a boxed Double exactly. A boxed Int32 such as 5 throws
            // InvalidCastException, even though an int 5 would convert implicitly to double.
            numeric = ((double)(parameterArray[0]));
        }
        #endregion
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.STATe {
    
    
    /// <summary>
    ///Class to represent the command header OUTPut:DC:ISOLation:STATe
    ///</summary>
    public class STATeClass {
        
        // The IBehavior object, used to communicate with the instrument
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        /// <summary>
        /// This file holds three classes named STATeClass in different namespaces. The containers
        /// always spell out the full namespace, which keeps each reference pointing at the right
        /// one.
        /// </summary>
        internal STATeClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("OUTPut:DC:ISOLation:STATe")).Resource));
            }
            catch (System.NullReferenceException ) {
            }
        }
        
        #region Properties
        /// <summary>
        ///Timeout for issuing the Command command
        ///</summary>
        public virtual int CommandTimeout {
            get {
                // Command and query timeouts live on different description entries, 0 and 1, so
                // setting one does not change the other.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        ///Timeout for issuing the Query command
        ///</summary>
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        #endregion
        
        #region Command Method
        /// <summary>
        ///OUTPut:DC:ISOLation:STATe
        ///</summary>
        public virtual void Command(bool boolean) {
            // The three Command overloads share syntax 0 and differ only in the boxed type. In C#,
            // Command(true) binds to the bool overload and Command(1) to the int one, because int
            // has no implicit conversion to bool.
            object[] parameterArray;
            object[] tempRefObject1 = new object[] {
                    boolean};
            parameterArray = tempRefObject1;
            this._behavior.Invoke(0, parameterArray);
        }
        
        /// <summary>
        ///OUTPut:DC:ISOLation:STATe
        ///</summary>
        public virtual void Command(int boolean) {
            object[] parameterArray;
            object[] tempRefObject1 = new object[] {
                    boolean};
            parameterArray = tempRefObject1;
            // The int reaches Invoke as-is; this class does not map it to true or false.
            this._behavior.Invoke(0, parameterArray);
        }
        
        /// <summary>
        ///OUTPut:DC:ISOLation:STATe
        ///</summary>
        public virtual void Command(string boolean) {
            object[] parameterArray;
            object[] tempRefObject1 = new object[] {
                    boolean};
            parameterArray = tempRefObject1;
            // A string argument is forwarded verbatim; its interpretation is up to the behavior.
            this._behavior.Invoke(0, parameterArray);
        }
        #endregion
        #region Query Method
        /// <summary>
        ///OUTPut:DC:ISOLation:STATe?
        ///</summary>
        public virtual void Query([System.Runtime.InteropServices.OutAttribute()] out bool boolean) {
            object[] emptyArray = new object[0];
            object[] parameterArray;
            // The query form takes no parameters, whichever Command overload set the value
            // earlier.
            parameterArray = this._behavior.Invoke(1, emptyArray);
            // The reply must be a boxed bool, even if the value was set with an int or string
            // overload; otherwise the cast throws InvalidCastException.
            boolean = ((bool)(parameterArray[0]));
        }
        #endregion
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.HPOWer {
    
    
    /// <summary>
    ///Class to represent the command header OUTPut:HPOWer
    ///</summary>
    public class HPOWerClass {
        
        // The IBehavior object, used to communicate with the instrument
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        /// <summary>
        /// Resolves OUTPut:HPOWer, whose short form is OUTP:HPOW. It sits directly under OUTPut
        /// rather than under the DC branch handled above.
        /// </summary>
        internal HPOWerClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("OUTPut:HPOWer")).Resource));
            }
            catch (System.NullReferenceException ) {
            }
        }
        
        #region Properties
        /// <summary>
        ///Timeout for issuing the Command command
        ///</summary>
        public virtual int CommandTimeout {
            get {
                // The getter casts Syntaxes[0] on every read. If _behavior stayed null in the
                // constructor, this throws NullReferenceException.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        ///Timeout for issuing the Query command
        ///</summary>
        public virtual int QueryTimeout {
            get {
                // Reads the timeout of the query syntax at index 1.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        #endregion
        
        #region Command Method
        /// <summary>
        ///OUTPut:HPOWer
        ///</summary>
        public virtual void Command(bool boolean) {
            // The bool overload boxes true or false into the one-element argument array for syntax
            // 0.
            object[] parameterArray;
            object[] tempRefObject1 = new object[] {
                    boolean};
            parameterArray = tempRefObject1;
            this._behavior.Invoke(0, parameterArray);
        }
        
        /// <summary>
        ///OUTPut:HPOWer
        ///</summary>
        public virtual void Command(int boolean) {
            object[] parameterArray;
            object[] tempRefObject1 = new object[] {
                    boolean};
            parameterArray = tempRefObject1;
            // Sends the boxed int through the same command syntax as the bool and string
            // overloads.
            this._behavior.Invoke(0, parameterArray);
        }
        
        /// <summary>
        ///OUTPut:HPOWer
        ///</summary>
        public virtual void Command(string boolean) {
            object[] parameterArray;
            object[] tempRefObject1 = new object[] {
                    boolean};
            parameterArray = tempRefObject1;
            // The string is sent unchanged through syntax 0.
            this._behavior.Invoke(0, parameterArray);
        }
        #endregion
        #region Query Method
        /// <summary>
        ///OUTPut:HPOWer?
        ///</summary>
        public virtual void Query([System.Runtime.InteropServices.OutAttribute()] out bool boolean) {
            object[] emptyArray = new object[0];
            object[] parameterArray;
            // Invoke(1, ...) is the query form; the reply's first element must be a boxed bool for
            // the cast below to succeed.
            parameterArray = this._behavior.Invoke(1, emptyArray);
            boolean = ((bool)(parameterArray[0]));
        }
        #endregion
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SOURce {
    
    
    /// <summary>
    ///Class to represent the command header SOURce
    ///</summary>
    public class SOURceClass {
        
        /// <summary>
        /// Set once in the constructor and never reassigned, so DCSource always returns this same
        /// instance.
        /// </summary>
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SOURce.DCSource.DCSourceClass _DCSourceField;

                /// <summary>
                /// This class has no behavior of its own; it only hands rh down so its descendants
                /// can resolve their SOURce:DCSource paths. Exceptions other than
                /// NullReferenceException from a descendant's lookup propagate out of this
                /// constructor.
                /// </summary>
                internal SOURceClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._DCSourceField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SOURce.DCSource.DCSourceClass(rh);
        }
        
        #region Properties
        /// <summary>
        ///Accessor property for the SCPI.SOURce:DCSource header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SOURce.DCSource.DCSourceClass DCSource {
            get {
                // Returns the instance built in the constructor; no lookup happens on access.
                return this._DCSourceField;
            }
        }
        #endregion
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SOURce.DCSource {
    using System;
    
    
    /// <summary>
    ///Class to represent the command header SOURce:DCSource
    ///</summary>
    public class DCSourceClass {
        
        /// <summary>
        /// Built in the constructor, along with _VOLTageField, before any property can be read.
        /// </summary>
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SOURce.DCSource.STATe.STATeClass _STATeField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SOURce.DCSource.VOLTage.VOLTageClass _VOLTageField;
        
        /// <summary>
        /// Builds both children in the constructor, STATe first and then VOLTage, giving each the
        /// same rh. Constructing this object therefore resolves SOURce:DCSource:STATe and, through
        /// VOLTage, SOURce:DCSource:VOLTage:LEVel.
        /// </summary>
        internal DCSourceClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._STATeField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SOURce.DCSource.STATe.STATeClass(rh);
            this._VOLTageField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SOURce.DCSource.VOLTage.VOLTageClass(rh);
        }
        
        #region Properties
        /// <summary>
        ///Accessor property for the SCPI.SOURce:DCSource:STATe header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SOURce.DCSource.STATe.STATeClass STATe {
            get {
                // Each read returns the same STATeClass, so timeout changes made through it
                // persist across reads.
                return this._STATeField;
            }
        }
        
        /// <summary>
        ///Accessor property for the SCPI.SOURce:DCSource:VOLTage header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SOURce.DCSource.VOLTage.VOLTageClass VOLTage {
            get {
                // Returns the VOLTage container, which leads on to its LEVel leaf.
                return this._VOLTageField;
            }
        }
        #endregion
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SOURce.DCSource.STATe {
    
    
    /// <summary>
    ///Class to represent the command header SOURce:DCSource:STATe
    ///</summary>
    public class STATeClass {
        
        // The IBehavior object, used to communicate with the instrument
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        /// <summary>
        /// Resolves SOURce:DCSource:STATe. A failed lookup leaves _behavior null, exactly as for
        /// the OUTPut nodes.
        /// </summary>
        internal STATeClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("SOURce:DCSource:STATe")).Resource));
            }
            catch (System.NullReferenceException ) {
            }
        }
        
        #region Properties
        /// <summary>
        ///Timeout for issuing the Command command
        ///</summary>
        public virtual int CommandTimeout {
            get {
                // Command timeout, index 0, matching Invoke(0, ...) in every Command overload
                // below.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        ///Timeout for issuing the Query command
        ///</summary>
        public virtual int QueryTimeout {
            get {
                // Query timeout, index 1, matching Invoke(1, ...) in Query.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        #endregion
        
        #region Command Method
        /// <summary>
        ///SOURce:DCSource:STATe
        ///</summary>
        public virtual void Command(bool state) {
            // The parameter is named state here, but the array building and dispatch are the same
            // as for the other boolean leaves.
            object[] parameterArray;
            object[] tempRefObject1 = new object[] {
                    state};
            parameterArray = tempRefObject1;
            this._behavior.Invoke(0, parameterArray);
        }
        
        /// <summary>
        ///SOURce:DCSource:STATe
        ///</summary>
        public virtual void Command(int state) {
            object[] parameterArray;
            object[] tempRefObject1 = new object[] {
                    state};
            parameterArray = tempRefObject1;
            // An int such as 0 or 1 is boxed and forwarded without checking.
            this._behavior.Invoke(0, parameterArray);
        }
        
        /// <summary>
        ///SOURce:DCSource:STATe
        ///</summary>
        public virtual void Command(string state) {
            object[] parameterArray;
            object[] tempRefObject1 = new object[] {
                    state};
            parameterArray = tempRefObject1;
            // A null or arbitrary string is forwarded without checking.
            this._behavior.Invoke(0, parameterArray);
        }
        #endregion
        #region Query Method
        /// <summary>
        ///SOURce:DCSource:STATe?
        ///</summary>
        public virtual void Query([System.Runtime.InteropServices.OutAttribute()] out bool state) {
            object[] emptyArray = new object[0];
            object[] parameterArray;
            // Sends the query form with no arguments.
            parameterArray = this._behavior.Invoke(1, emptyArray);
            // Unboxes the first reply element; anything but a boxed bool throws
            // InvalidCastException.
            state = ((bool)(parameterArray[0]));
        }
        #endregion
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SOURce.DCSource.VOLTage {
    
    
    /// <summary>
    ///Class to represent the command header SOURce:DCSource:VOLTage
    ///</summary>
    public class VOLTageClass {
        
        /// <summary>
        /// Set once in the constructor; VOLTage has no command of its own here, only this LEVel
        /// child.
        /// </summary>
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SOURce.DCSource.VOLTage.LEVel.LEVelClass _LEVelField;

                /// <summary>
                /// Passes rh straight to LEVel, so that leaf resolves its path when this container
                /// is built.
                /// </summary>
                internal VOLTageClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._LEVelField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SOURce.DCSource.VOLTage.LEVel.LEVelClass(rh);
        }
        
        #region Properties
        /// <summary>
        ///Accessor property for the SCPI.SOURce:DCSource:VOLTage:LEVel header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SOURce.DCSource.VOLTage.LEVel.LEVelClass LEVel {
            get {
                // Returns the same LEVel instance on every read.
                return this._LEVelField;
            }
        }
        #endregion
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SOURce.DCSource.VOLTage.LEVel {
    
    
    /// <summary>
    ///Class to represent the command header SOURce:DCSource:VOLTage:LEVel
    ///</summary>
    public class LEVelClass {
        
        // The IBehavior object, used to communicate with the instrument
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        /// <summary>
        /// Resolves SOURce:DCSource:VOLTage:LEVel, the only leaf reached through the VOLTage
        /// container.
        /// </summary>
        internal LEVelClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("SOURce:DCSource:VOLTage:LEVel")).Resource));
            }
            catch (System.NullReferenceException ) {
            }
        }
        
        #region Properties
        /// <summary>
        ///Timeout for issuing the Command command
        ///</summary>
        public virtual int CommandTimeout {
            get {
                // The getter and setter both go through Syntaxes[0], which is the command form
                // used by Command.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        ///Timeout for issuing the Query command
        ///</summary>
        public virtual int QueryTimeout {
            get {
                // Index 1 holds the query form that Query invokes.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        #endregion
        
        #region Command Method
        /// <summary>
        ///SOURce:DCSource:VOLTage:LEVel
        ///</summary>
        public virtual void Command(double level) {
            // A call such as Command(0.5) boxes 0.5 and sends it through syntax 0. Units and
            // limits are not applied here.
            object[] parameterArray;
            object[] tempRefObject1 = new object[] {
                    level};
            parameterArray = tempRefObject1;
            this._behavior.Invoke(0, parameterArray);
        }
        #endregion
        #region Query Method
        /// <summary>
        ///SOURce:DCSource:VOLTage:LEVel?
        ///</summary>
        public virtual void Query([System.Runtime.InteropServices.OutAttribute()] out double level) {
            object[] emptyArray = new object[0];
            object[] parameterArray;
            // Returns an array whose element 0 is expected to hold the level.
            parameterArray = this._behavior.Invoke(1, emptyArray);
            // Requires a boxed Double; a boxed Single or Int32 fails the unboxing with
            // InvalidCastException.
            level = ((double)(parameterArray[0]));
        }
        #endregion
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.STATus {
    
    
    /// <summary>
    ///Class to represent the command header STATus
    ///</summary>
    public class STATusClass {
        
        /// <summary>
        /// The STATus container's only child, built in the constructor.
        /// </summary>
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.STATus.OPERation.OPERationClass _OPERationField;

                /// <summary>
                /// Creates OPERation, which in turn creates the CONDition, ENABle and EVENt leaves,
                /// all from this rh.
                /// </summary>
                internal STATusClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._OPERationField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.STATus.OPERation.OPERationClass(rh);
        }
        
        #region Properties
        /// <summary>
        ///Accessor property for the SCPI.STATus:OPERation header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.STATus.OPERation.OPERationClass OPERation {
            get {
                // Returns the OPERation container built in the constructor.
                return this._OPERationField;
            }
        }
        #endregion
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.STATus.OPERation {
    using System;
    
    
    /// <summary>
    ///Class to represent the command header STATus:OPERation
    ///</summary>
    public class OPERationClass {
        
        /// <summary>
        /// Each of these three fields is created once in the constructor and only ever read
        /// afterwards.
        /// </summary>
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.STATus.OPERation.CONDition.CONDitionClass _CONDitionField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.STATus.OPERation.ENABle.ENABleClass _ENABleField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.STATus.OPERation.EVENt.EVENtClass _EVENtField;
        
        /// <summary>
        /// Builds CONDition, ENABle and EVENt in that order, each resolving its own
        /// STATus:OPERation path from the shared rh. No child reads another child's field.
        /// </summary>
        internal OPERationClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._CONDitionField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.STATus.OPERation.CONDition.CONDitionClass(rh);
            this._ENABleField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.STATus.OPERation.ENABle.ENABleClass(rh);
            this._EVENtField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.STATus.OPERation.EVENt.EVENtClass(rh);
        }
        
        #region Properties
        /// <summary>
        ///Accessor property for the SCPI.STATus:OPERation:CONDition header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.STATus.OPERation.CONDition.CONDitionClass CONDition {
            get {
                // Returns the query-only CONDition leaf.
                return this._CONDitionField;
            }
        }
        
        /// <summary>
        ///Accessor property for the SCPI.STATus:OPERation:ENABle header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.STATus.OPERation.ENABle.ENABleClass ENABle {
            get {
                // Returns the ENABle leaf, which can both set and read back.
                return this._ENABleField;
            }
        }
        
        /// <summary>
        ///Accessor property for the SCPI.STATus:OPERation:EVENt header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.STATus.OPERation.EVENt.EVENtClass EVENt {
            get {
                // Returns the query-only EVENt leaf.
                return this._EVENtField;
            }
        }
        #endregion
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.STATus.OPERation.CONDition {
    
    
    /// <summary>
    ///Class to represent the command header STATus:OPERation:CONDition
    ///</summary>
    public class CONDitionClass {
        
        // The IBehavior object, used to communicate with the instrument
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        /// <summary>
        /// Query-only node. Its behavior has a single syntax, so index 0 is the query here, unlike
        /// nodes with a command form, where the query sits at index 1.
        /// </summary>
        internal CONDitionClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("STATus:OPERation:CONDition")).Resource));
            }
            catch (System.NullReferenceException ) {
            }
        }
        
        #region Properties
        /// <summary>
        ///Timeout for issuing the Query command
        ///</summary>
        public virtual int QueryTimeout {
            get {
                // Index 0 here is the query syntax; this class has no CommandTimeout.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        #endregion
        #region Query Method
        /// <summary>
        ///STATus:OPERation:CONDition?
        ///</summary>
        public virtual void Query([System.Runtime.InteropServices.OutAttribute()] out int conditionRegister) {
            // Invoke(0, ...) calls the query form here, because this node's only syntax is at
            // index 0.
            object[] emptyArray = new object[0];
            object[] parameterArray;
            parameterArray = this._behavior.Invoke(0, emptyArray);
            // The register comes back as an int and is not decoded here. A caller tests bits
            // itself; for example, (reg & 8) != 0 checks bit 3. A boxed Int64 or Double would fail
            // the unboxing.
            conditionRegister = ((int)(parameterArray[0]));
        }
        #endregion
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.STATus.OPERation.ENABle {
    
    
    /// <summary>
    ///Class to represent the command header STATus:OPERation:ENABle
    ///</summary>
    public class ENABleClass {
        
        // The IBehavior object, used to communicate with the instrument
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        /// <summary>
        /// Unlike CONDition and EVENt, this node has both a command and a query form, so its
        /// indices follow the 0 and 1 pattern.
        /// </summary>
        internal ENABleClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("STATus:OPERation:ENABle")).Resource));
            }
            catch (System.NullReferenceException ) {
            }
        }
        
        #region Properties
        /// <summary>
        ///Timeout for issuing the Command command
        ///</summary>
        public virtual int CommandTimeout {
            get {
                // Index 0 is the command that writes the enable value.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        ///Timeout for issuing the Query command
        ///</summary>
        public virtual int QueryTimeout {
            get {
                // Index 1 is the query that reads the enable value back.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        #endregion
        
        #region Command Method
        /// <summary>
        ///STATus:OPERation:ENABle
        ///</summary>
        public virtual void Command(int enableRegister) {
            // The int is boxed and sent unmasked, so a value such as 65535 or -1 reaches the
            // behavior unchanged.
            object[] parameterArray;
            object[] tempRefObject1 = new object[] {
                    enableRegister};
            parameterArray = tempRefObject1;
            this._behavior.Invoke(0, parameterArray);
        }
        #endregion
        #region Query Method
        /// <summary>
        ///STATus:OPERation:ENABle?
        ///</summary>
        public virtual void Query([System.Runtime.InteropServices.OutAttribute()] out int enableRegister) {
            object[] emptyArray = new object[0];
            object[] parameterArray;
            // Syntax 1 is the query for this node, unlike the index-0 query on CONDition and
            // EVENt.
            parameterArray = this._behavior.Invoke(1, emptyArray);
            // Unboxes the first reply element as Int32.
            enableRegister = ((int)(parameterArray[0]));
        }
        #endregion
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.STATus.OPERation.EVENt {
    
    
    /// <summary>
    ///Class to represent the command header STATus:OPERation:EVENt
    ///</summary>
    public class EVENtClass {
        
        // The IBehavior object, used to communicate with the instrument
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        /// <summary>
        /// Query-only like CONDition, so its single syntax, the query, sits at index 0.
        /// </summary>
        internal EVENtClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("STATus:OPERation:EVENt")).Resource));
            }
            catch (System.NullReferenceException ) {
            }
        }
        
        #region Properties
        /// <summary>
        ///Timeout for issuing the Query command
        ///</summary>
        public virtual int QueryTimeout {
            get {
                // As on CONDition, QueryTimeout uses index 0 because there is no command syntax.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        #endregion
        #region Query Method
        /// <summary>
        ///STATus:OPERation:EVENt?
        ///</summary>
        public virtual void Query([System.Runtime.InteropServices.OutAttribute()] out int eventRegister) {
            object[] emptyArray = new object[0];
            object[] parameterArray;
            // Index 0 again invokes the query, since this node has no command form.
            parameterArray = this._behavior.Invoke(0, emptyArray);
            // Returns the reply's first element as an int; a non-Int32 element throws
            // InvalidCastException.
            eventRegister = ((int)(parameterArray[0]));
        }
        #endregion
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem {
    
    
    /// <summary>
    ///Class to represent the command header SYSTem
    ///</summary>
    public class SYSTemClass {
        
        /// <summary>
        /// One field per child header; all nine are created in the constructor and never replaced.
        /// </summary>
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.BEEPer.BEEPerClass _BEEPerField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.COMMunicateClass _COMMunicateField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.DATE.DATEClass _DATEField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.ERRor.ERRorClass _ERRorField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.KLOCk.KLOCkClass _KLOCkField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.PRESet.PRESetClass _PRESetField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.RESTart.RESTartClass _RESTartField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.TIME.TIMEClass _TIMEField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.TZONe.TZONeClass _TZONeField;
        
        /// <summary>
        /// Creates nine children in field order, each given the same rh. Constructing SYSTemClass
        /// therefore builds every child at once, and any exception other than a swallowed
        /// NullReferenceException from one of them aborts the whole constructor.
        /// </summary>
        internal SYSTemClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._BEEPerField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.BEEPer.BEEPerClass(rh);
            this._COMMunicateField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.COMMunicateClass(rh);
            this._DATEField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.DATE.DATEClass(rh);
            this._ERRorField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.ERRor.ERRorClass(rh);
            this._KLOCkField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.KLOCk.KLOCkClass(rh);
            this._PRESetField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.PRESet.PRESetClass(rh);
            this._RESTartField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.RESTart.RESTartClass(rh);
            this._TIMEField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.TIME.TIMEClass(rh);
            this._TZONeField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.TZONe.TZONeClass(rh);
        }
        
        #region Properties
        /// <summary>
        ///Accessor property for the SCPI.SYSTem:BEEPer header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.BEEPer.BEEPerClass BEEPer {
            get {
                // Returns the BEEPer container built in the constructor.
                return this._BEEPerField;
            }
        }
        
        /// <summary>
        ///Accessor property for the SCPI.SYSTem:COMMunicate header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.COMMunicateClass COMMunicate {
            get {
                return this._COMMunicateField;
            }
        }
        
        /// <summary>
        ///Accessor property for the SCPI.SYSTem:DATE header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.DATE.DATEClass DATE {
            get {
                return this._DATEField;
            }
        }
        
        /// <summary>
        ///Accessor property for the SCPI.SYSTem:ERRor header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.ERRor.ERRorClass ERRor {
            get {
                // Returns the child created for SYSTem:ERRor; like every accessor here, no lookup
                // happens on read.
                return this._ERRorField;
            }
        }
        
        /// <summary>
        ///Accessor property for the SCPI.SYSTem:KLOCk header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.KLOCk.KLOCkClass KLOCk {
            get {
                return this._KLOCkField;
            }
        }
        
        /// <summary>
        ///Accessor property for the SCPI.SYSTem:PRESet header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.PRESet.PRESetClass PRESet {
            get {
                // Returns the same PRESet child each time.
                return this._PRESetField;
            }
        }
        
        /// <summary>
        ///Accessor property for the SCPI.SYSTem:RESTart header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.RESTart.RESTartClass RESTart {
            get {
                return this._RESTartField;
            }
        }
        
        /// <summary>
        ///Accessor property for the SCPI.SYSTem:TIME header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.TIME.TIMEClass TIME {
            get {
                return this._TIMEField;
            }
        }
        
        /// <summary>
        ///Accessor property for the SCPI.SYSTem:TZONe header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.TZONe.TZONeClass TZONe {
            get {
                // Returns the TZONe child built last in the constructor.
                return this._TZONeField;
            }
        }
        #endregion
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.BEEPer {
    using System;
    
    
    /// <summary>
    ///Class to represent the command header SYSTem:BEEPer
    ///</summary>
    public class BEEPerClass {
        
        /// <summary>
        /// Set once, together with _STATeField and _TONEField, in the constructor.
        /// </summary>
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.BEEPer.IMMediate.IMMediateClass _IMMediateField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.BEEPer.STATe.STATeClass _STATeField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.BEEPer.TONE.TONEClass _TONEField;
        
        /// <summary>
        /// Builds IMMediate, STATe and TONE from the same rh; IMMediate is the leaf defined last in
        /// this file.
        /// </summary>
        internal BEEPerClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._IMMediateField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.BEEPer.IMMediate.IMMediateClass(rh);
            this._STATeField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.BEEPer.STATe.STATeClass(rh);
            this._TONEField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.BEEPer.TONE.TONEClass(rh);
        }
        
        #region Properties
        /// <summary>
        ///Accessor property for the SCPI.SYSTem:BEEPer:IMMediate header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.BEEPer.IMMediate.IMMediateClass IMMediate {
            get {
                // Returns the IMMediate leaf, which has a Command with no parameters.
                return this._IMMediateField;
            }
        }
        
        /// <summary>
        ///Accessor property for the SCPI.SYSTem:BEEPer:STATe header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.BEEPer.STATe.STATeClass STATe {
            get {
                // Returns the STATe child from the SYSTem.BEEPer namespace, not the OUTPut or
                // SOURce STATeClass.
                return this._STATeField;
            }
        }
        
        /// <summary>
        ///Accessor property for the SCPI.SYSTem:BEEPer:TONE header node
        ///</summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.BEEPer.TONE.TONEClass TONE {
            get {
                return this._TONEField;
            }
        }
        #endregion
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.BEEPer.IMMediate {
    
    
    /// <summary>
    ///Class to represent the command header SYSTem:BEEPer:IMMediate
    ///</summary>
    public class IMMediateClass {
        
        // The IBehavior object, used to communicate with the instrument
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        /// <summary>
        /// Resolves SYSTem:BEEPer:IMMediate. This leaf has a command form only, so its behavior is
        /// expected to expose just the index-0 syntax.
        /// </summary>
        internal IMMediateClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("SYSTem:BEEPer:IMMediate")).Resource));
            }
            catch (System.NullReferenceException ) {
            }
        }
        
        #region Properties
        /// <summary>
        ///Timeout for issuing the Command command
        ///</summary>
        public virtual int CommandTimeout {
            get {
                // Syntaxes[0] is the only syntax used here; there is no QueryTimeout, because the
                // node has no query.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        #endregion
        
        #region Command Method
        /// <summary>
        ///SYSTem:BEEPer:IMMediate
        ///</summary>
        public virtual void Command() {
            // The command takes no parameters, so a fresh empty array is passed, and the reply
            // from Invoke is ignored.
            object[] emptyArray = new object[0];
            this._behavior.Invoke(0, emptyArray);
        }
        #endregion
    }
}
