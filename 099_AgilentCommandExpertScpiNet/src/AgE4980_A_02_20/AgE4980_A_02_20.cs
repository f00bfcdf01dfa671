/*
 * Wraps the :LIST command subtree of an instrument's SCPI interface as a tree of objects whose
 * nesting mirrors the colon-separated command paths, from :LIST down to leaves such as
 * :LIST:BIAS:VOLTage. The inner classes only build and hold their children, passing one ISource
 * down unchanged. Each leaf asks that source once, in its constructor, for the SCPI node at its
 * own path and keeps the IBehavior it gets back. Each leaf call packs its arguments in parameter
 * order into an object array and hands it to IBehavior.Invoke with index 0 for the set form and 1
 * for the query form, or 0 alone on a query-only leaf. Query results come back as an object array
 * that is cast, position by position, into out parameters, and the timeout properties read or
 * write the Timeout of the syntax description at the matching index.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20 {
    using System;
    using System.Collections.Generic;
    using System.Resources;
    
    
    namespace SCPI.LIST {
        
        /// <summary>
        /// Root of the :LIST tree. It sends nothing to the instrument itself and only exposes one
        /// child object per :LIST subcommand, so every real call is made on a leaf reached through
        /// these properties.
        /// </summary>
        public class LISTClass {
            
            private SCPI.LIST.BAND.BANDClass _BANDField;
            
            private SCPI.LIST.BIAS.BIASClass _BIASField;
            
            private SCPI.LIST.CLEar.CLEarClass _CLEarField;
            
            private SCPI.LIST.CURRent.CURRentClass _CURRentField;
            
            private SCPI.LIST.DCSource.DCSourceClass _DCSourceField;
            
            private SCPI.LIST.FREQuency.FREQuencyClass _FREQuencyField;
            
            private SCPI.LIST.MODE.MODEClass _MODEField;
            
            private SCPI.LIST.SEQuence.SEQuenceClass _SEQuenceField;
            
            private SCPI.LIST.STIMulus.STIMulusClass _STIMulusField;
            
            private SCPI.LIST.VOLTage.VOLTageClass _VOLTageField;
            
            /// <summary>
            /// Builds every child eagerly with the same rh. All node lookups in this subtree
            /// therefore happen here, once, rather than on first property access. The leaf
            /// constructors in this file catch NullReferenceException, so a null rh or a path the
            /// source cannot resolve does not stop construction; the failure appears only later,
            /// when a leaf member is used.
            /// </summary>
            internal LISTClass(global::Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
                // The construction order has no effect on results, because each child only reads
                // from rh and none depends on another.
                this._BANDField = new SCPI.LIST.BAND.BANDClass(rh);
                this._BIASField = new SCPI.LIST.BIAS.BIASClass(rh);
                this._CLEarField = new SCPI.LIST.CLEar.CLEarClass(rh);
                this._CURRentField = new SCPI.LIST.CURRent.CURRentClass(rh);
                this._DCSourceField = new SCPI.LIST.DCSource.DCSourceClass(rh);
                this._FREQuencyField = new SCPI.LIST.FREQuency.FREQuencyClass(rh);
                this._MODEField = new SCPI.LIST.MODE.MODEClass(rh);
                this._SEQuenceField = new SCPI.LIST.SEQuence.SEQuenceClass(rh);
                this._STIMulusField = new SCPI.LIST.STIMulus.STIMulusClass(rh);
                this._VOLTageField = new SCPI.LIST.VOLTage.VOLTageClass(rh);
            }
            
            /// <summary>
            /// Supported root syntax(es): :LIST:BAND
            /// </summary>
            public virtual SCPI.LIST.BAND.BANDClass BAND {
                // Returns the instance made in the constructor. The field is assigned nowhere
                // else, so every read yields the same object and callers may keep it. The property
                // is virtual, so a subclass can hand out a different object.
                get {
                    return this._BANDField;
                }
            }
            
            /// <summary>
            /// Supported root syntax(es): :LIST:BIAS
            /// </summary>
            public virtual SCPI.LIST.BIAS.BIASClass BIAS {
                // Same cached-instance pattern as BAND; the BIAS node itself has no behavior and
                // only groups its current and voltage leaves.
                get {
                    return this._BIASField;
                }
            }
            
            /// <summary>
            /// Supported root syntax(es): :LIST:CLEar
            /// </summary>
            public virtual SCPI.LIST.CLEar.CLEarClass CLEar {
                // Returns the grouping node whose only child, ALL, carries the actual clear
                // command.
                get {
                    return this._CLEarField;
                }
            }
            
            /// <summary>
            /// Supported root syntax(es): :LIST:CURRent
            /// </summary>
            public virtual SCPI.LIST.CURRent.CURRentClass CURRent {
                // This is the LIST:CURRent leaf, a different object and node path from
                // BIAS.CURRent, even though both take a double array.
                get {
                    return this._CURRentField;
                }
            }
            
            /// <summary>
            /// Supported root syntax(es): :LIST:DCSource
            /// </summary>
            public virtual SCPI.LIST.DCSource.DCSourceClass DCSource {
                // Returns the node that reaches LIST:DCSource:VOLTage, kept apart from
                // BIAS.VOLTage with its own lookup.
                get {
                    return this._DCSourceField;
                }
            }
            
            /// <summary>
            /// Supported root syntax(es): :LIST:FREQuency
            /// </summary>
            public virtual SCPI.LIST.FREQuency.FREQuencyClass FREQuency {
                // Returns the leaf that sends and reads the list of sweep frequencies as one
                // double array.
                get {
                    return this._FREQuencyField;
                }
            }
            
            /// <summary>
            /// Supported root syntax(es): :LIST:MODE
            /// </summary>
            public virtual SCPI.LIST.MODE.MODEClass MODE {
                // Returns the leaf for the sweep spacing keyword, which is passed as a plain
                // string.
                get {
                    return this._MODEField;
                }
            }
            
            /// <summary>
            /// Supported root syntax(es): :LIST:SEQuence
            /// </summary>
            public virtual SCPI.LIST.SEQuence.SEQuenceClass SEQuence {
                // Returns the node through which the time stamp clear and data leaves are reached.
                get {
                    return this._SEQuenceField;
                }
            }
            
            /// <summary>
            /// Supported root syntax(es): :LIST:STIMulus
            /// </summary>
            public virtual SCPI.LIST.STIMulus.STIMulusClass STIMulus {
                // Same pattern: a fixed instance built once in the constructor.
                get {
                    return this._STIMulusField;
                }
            }
            
            /// <summary>
            /// Supported root syntax(es): :LIST:VOLTage
            /// </summary>
            public virtual SCPI.LIST.VOLTage.VOLTageClass VOLTage {
                // Returns the LIST:VOLTage child. It is distinct from BIAS.VOLTage and
                // DCSource.VOLTage, which are reached through their own parents.
                get {
                    return this._VOLTageField;
                }
            }
        }
    }
    namespace SCPI.LIST.BAND {
        
        /// <summary>
        /// Sweep frequency band in the list mode (reference only)
        /// </summary>
        public class BANDClass {
            
            /// <summary>
            /// Handle to the SCPI node at LIST:BAND. Only the constructor sets it. If the lookup
            /// throws NullReferenceException it stays null, and then every property and method
            /// below throws NullReferenceException when used.
            /// </summary>
            private global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
            
            /// <summary>
            /// The lookup runs once, here, and a later change in rh is not seen by this object.
            /// Only NullReferenceException is swallowed: a null rh, or a null node from GetNode,
            /// leaves _behavior null. A null Resource also leaves it null without any exception,
            /// because casting null to an interface succeeds. A Resource of another type raises
            /// InvalidCastException out of the constructor.
            /// </summary>
            internal BANDClass(global::Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
                try {
                    this._behavior = ((global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new global::Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("LIST:BAND")).Resource));
                }
                catch (System.NullReferenceException ) {
                }
            }
            
            /// <summary>
            /// Command timeout in milliseconds
            /// </summary>
            public virtual int CommandTimeout {
                // Reads Timeout from Syntaxes[0], the same index Command passes to Invoke. The
                // element is cast to IScpiBehaviorDescription, so a description of another type
                // throws InvalidCastException. The setter writes to that same description object
                // rather than to a copy held here.
                get {
                    return ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
                }
                set {
                    ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
                }
            }
            
            /// <summary>
            /// Query timeout in milliseconds
            /// </summary>
            public virtual int QueryTimeout {
                // Uses index 1, matching the index Query passes to Invoke. Changing the query
                // timeout does not touch the command timeout, and the reverse also holds.
                get {
                    return ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
                }
                set {
                    ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
                }
            }
            
            /// <summary>
            /// Supported set syntax(es):
            /// <para> :LIST:BAND {BAND_num},&lt;targetParameter&gt;,&lt;low&gt;,&lt;high&gt;</para>
            /// </summary>
            /// <param name="BAND_num_"> (A parameter of type uint)
            ///  Band number 
            ///  Range: from 1 to "Number of frequency band -1" (max 38)  </param>
            /// <param name="targetParameter"> (A parameter of type string)</param>
            /// <param name="low"> (A parameter of type double)</param>
            /// <param name="high"> (A parameter of type double)</param>
            public virtual void Command(uint BAND_num_, string targetParameter, double low, double high) {
                // All-typed overload. The values are boxed into the array in set-syntax order:
                // band number, target, low, high. Invoke receives them only by position, so
                // reordering these assignments would send values to the wrong slots. A null
                // targetParameter is stored as null; nothing here checks it.
                object[] inputs;
                object[] values = new object[4];
                values[0] = BAND_num_;
                values[1] = targetParameter;
                values[2] = low;
                values[3] = high;
                inputs = values;
                // Index 0 selects the set syntax. Invoke's result is ignored because a set returns
                // nothing.
                this._behavior.Invoke(0, inputs);
            }
            
            /// <summary>
            /// The eight Command overloads cover every mix of a typed or object-typed BAND_num_,
            /// low and high, while targetParameter is always a string. Here only high is
            /// object-typed. If it equals DBNull.Value it becomes null in the array; any other
            /// object, including null, is stored exactly as passed.
            /// </summary>
            public virtual void Command(uint BAND_num_, string targetParameter, double low, object high) {
                global::System.Object optionalhigh = high;
                // The == compares references, which works because DBNull.Value is the single
                // DBNull instance. A boxed value of any type, for example a boxed int, passes
                // through unchanged, since nothing here converts it to double or checks its range.
                if ((high == System.DBNull.Value)) {
                    optionalhigh = null;
                }
                object[] inputs;
                object[] values = new object[4];
                values[0] = BAND_num_;
                values[1] = targetParameter;
                values[2] = low;
                values[3] = optionalhigh;
                inputs = values;
                this._behavior.Invoke(0, inputs);
            }
            
            /// <summary>
            /// Example: Command(2u, t, null, 5.0) binds to this overload because null converts only
            /// to object. optionallow stays null, and Invoke receives [2u, t, null, 5.0]. Passing
            /// DBNull.Value for low builds that same array.
            /// </summary>
            public virtual void Command(uint BAND_num_, string targetParameter, object low, double high) {
                global::System.Object optionallow = low;
                if ((low == System.DBNull.Value)) {
                    optionallow = null;
                }
                object[] inputs;
                object[] values = new object[4];
                values[0] = BAND_num_;
                values[1] = targetParameter;
                values[2] = optionallow;
                values[3] = high;
                inputs = values;
                this._behavior.Invoke(0, inputs);
            }
            
            /// <summary>
            /// Both bounds are object-typed and each is mapped on its own. With low = DBNull.Value
            /// and high holding a boxed 3.0, the array is [1u, t, null, 3.0] for band 1; the boxed
            /// double is forwarded as is.
            /// </summary>
            public virtual void Command(uint BAND_num_, string targetParameter, object low, object high) {
                global::System.Object optionallow = low;
                if ((low == System.DBNull.Value)) {
                    optionallow = null;
                }
                global::System.Object optionalhigh = high;
                if ((high == System.DBNull.Value)) {
                    optionalhigh = null;
                }
                object[] inputs;
                object[] values = new object[4];
                values[0] = BAND_num_;
                values[1] = targetParameter;
                values[2] = optionallow;
                values[3] = optionalhigh;
                inputs = values;
                this._behavior.Invoke(0, inputs);
            }
            
            /// <summary>
            /// From here on BAND_num_ is object-typed. The value is not converted to uint: a boxed
            /// int such as object o = 3 reaches Invoke as an int, and only DBNull.Value is
            /// replaced, by null.
            /// </summary>
            public virtual void Command(object BAND_num_, string targetParameter, double low, double high) {
                global::System.Object optionalBAND_num_ = BAND_num_;
                if ((BAND_num_ == System.DBNull.Value)) {
                    optionalBAND_num_ = null;
                }
                object[] inputs;
                object[] values = new object[4];
                values[0] = optionalBAND_num_;
                values[1] = targetParameter;
                values[2] = low;
                values[3] = high;
                inputs = values;
                this._behavior.Invoke(0, inputs);
            }
            
            /// <summary>
            /// Band number and high are optional here. The two DBNull checks are independent, so
            /// Command(DBNull.Value, t, 1.0, DBNull.Value) sends [null, t, 1.0, null].
            /// </summary>
            public virtual void Command(object BAND_num_, string targetParameter, double low, object high) {
                global::System.Object optionalBAND_num_ = BAND_num_;
                if ((BAND_num_ == System.DBNull.Value)) {
                    optionalBAND_num_ = null;
                }
                global::System.Object optionalhigh = high;
                if ((high == System.DBNull.Value)) {
                    optionalhigh = null;
                }
                object[] inputs;
                object[] values = new object[4];
                values[0] = optionalBAND_num_;
                values[1] = targetParameter;
                values[2] = low;
                values[3] = optionalhigh;
                inputs = values;
                this._behavior.Invoke(0, inputs);
            }
            
            /// <summary>
            /// Band number and low are optional here, while high stays a typed double. The array
            /// keeps the order band, target, low, high, whichever arguments are object-typed.
            /// </summary>
            public virtual void Command(object BAND_num_, string targetParameter, object low, double high) {
                global::System.Object optionalBAND_num_ = BAND_num_;
                if ((BAND_num_ == System.DBNull.Value)) {
                    optionalBAND_num_ = null;
                }
                global::System.Object optionallow = low;
                if ((low == System.DBNull.Value)) {
                    optionallow = null;
                }
                object[] inputs;
                object[] values = new object[4];
                values[0] = optionalBAND_num_;
                values[1] = targetParameter;
                values[2] = optionallow;
                values[3] = high;
                inputs = values;
                this._behavior.Invoke(0, inputs);
            }
            
            /// <summary>
            /// Fully object-typed form. Each of the three object arguments goes through the same
            /// DBNull check in turn, so Command(DBNull.Value, t, DBNull.Value, DBNull.Value) sends
            /// [null, t, null, null], and the band number is still the first element.
            /// </summary>
            public virtual void Command(object BAND_num_, string targetParameter, object low, object high) {
                global::System.Object optionalBAND_num_ = BAND_num_;
                if ((BAND_num_ == System.DBNull.Value)) {
                    optionalBAND_num_ = null;
                }
                global::System.Object optionallow = low;
                if ((low == System.DBNull.Value)) {
                    optionallow = null;
                }
                global::System.Object optionalhigh = high;
                if ((high == System.DBNull.Value)) {
                    optionalhigh = null;
                }
                object[] inputs;
                object[] values = new object[4];
                values[0] = optionalBAND_num_;
                values[1] = targetParameter;
                values[2] = optionallow;
                values[3] = optionalhigh;
                inputs = values;
                this._behavior.Invoke(0, inputs);
            }
            
            /// <summary>
            /// Supported query syntax(es):
            /// <para> :LIST:BAND? {BAND_num}</para>
            /// </summary>
            /// <param name="BAND_num_"> (A parameter of type uint)
            ///  Band number 
            ///  Range: from 1 to "Number of frequency band -1" (max 38)</param>
            /// <param name="targetParameter"> (A parameter of type string)</param>
            /// <param name="low"> (A parameter of type double)</param>
            /// <param name="high"> (A parameter of type double)</param>
            public virtual void Query(uint BAND_num_, out string targetParameter, out double low, out double high) {
                // The query sends only the band number. The target and both bounds for that band
                // come back from Invoke(1, …) and are read by position: element 0 as the target,
                // elements 1 and 2 as low and high.
                object[] inputs;
                object[] values = new object[1];
                values[0] = BAND_num_;
                inputs = values;
                object[] queryOutputs;
                queryOutputs = this._behavior.Invoke(1, inputs);
                // These casts unbox. Elements 1 and 2 must each be a boxed double exactly: a boxed
                // float or int throws InvalidCastException, and null throws
                // NullReferenceException. Element 0 may be null, because the string cast lets null
                // through. An output array shorter than three throws IndexOutOfRangeException, and
                // then no out parameter is assigned.
                targetParameter = ((string)(queryOutputs[0]));
                low = ((double)(queryOutputs[1]));
                high = ((double)(queryOutputs[2]));
            }
            
            /// <summary>
            /// Same as the uint form, except that a BAND_num_ equal to DBNull.Value is sent as
            /// null. Any other object, for example a boxed int, goes to Invoke unchanged.
            /// </summary>
            public virtual void Query(object BAND_num_, out string targetParameter, out double low, out double high) {
                global::System.Object optionalBAND_num_ = BAND_num_;
                if ((BAND_num_ == System.DBNull.Value)) {
                    optionalBAND_num_ = null;
                }
                object[] inputs;
                object[] values = new object[1];
                values[0] = optionalBAND_num_;
                inputs = values;
                object[] queryOutputs;
                queryOutputs = this._behavior.Invoke(1, inputs);
                targetParameter = ((string)(queryOutputs[0]));
                low = ((double)(queryOutputs[1]));
                high = ((double)(queryOutputs[2]));
            }
        }
    }
    namespace SCPI.LIST.BIAS {
        
        /// <summary>
        /// Sweep bias points in the list mode (reference only)
        /// </summary>
        public class BIASClass {
            
            private SCPI.LIST.BIAS.CURRent.CURRentClass _CURRentField;
            
            private SCPI.LIST.BIAS.VOLTage.VOLTageClass _VOLTageField;
            
            /// <summary>
            /// Groups two leaves that each look up their own node. A lookup that fails for one
            /// leaves only that leaf unusable, and the other still works.
            /// </summary>
            internal BIASClass(global::Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
                this._CURRentField = new SCPI.LIST.BIAS.CURRent.CURRentClass(rh);
                this._VOLTageField = new SCPI.LIST.BIAS.VOLTage.VOLTageClass(rh);
            }
            
            /// <summary>
            /// Supported root syntax(es): :LIST:BIAS:CURRent
            /// </summary>
            public virtual SCPI.LIST.BIAS.CURRent.CURRentClass CURRent {
                get {
                    return this._CURRentField;
                }
            }
            
            /// <summary>
            /// Supported root syntax(es): :LIST:BIAS:VOLTage
            /// </summary>
            public virtual SCPI.LIST.BIAS.VOLTage.VOLTageClass VOLTage {
                get {
                    return this._VOLTageField;
                }
            }
        }
    }
    namespace SCPI.LIST.BIAS.CURRent {
        
        /// <summary>
        /// Sets the bias current of inquiry of the present bias current in the list mode
        /// </summary>
        public class CURRentClass {
            
            /// <summary>
            /// Handle to the LIST:BIAS:CURRent node. It follows the same rule as every leaf here:
            /// set once in the constructor, and null if the lookup hit a NullReferenceException.
            /// </summary>
            private global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
            
            /// <summary>
            /// Looks up the path "LIST:BIAS:CURRent" on the "SCPI" tree. The path text is the only
            /// thing that ties this object to its instrument command.
            /// </summary>
            internal CURRentClass(global::Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
                try {
                    this._behavior = ((global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new global::Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("LIST:BIAS:CURRent")).Resource));
                }
                catch (System.NullReferenceException ) {
                }
            }
            
            /// <summary>
            /// Command timeout in milliseconds
            /// </summary>
            public virtual int CommandTimeout {
                // Index 0 is the set syntax, the same index Command invokes.
                get {
                    return ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
                }
                set {
                    ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
                }
            }
            
            /// <summary>
            /// Query timeout in milliseconds
            /// </summary>
            public virtual int QueryTimeout {
                // Index 1 is the query syntax, the same index Query invokes.
                get {
                    return ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
                }
                set {
                    ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
                }
            }
            
            /// <summary>
            /// Supported set syntax(es):
            /// <para> :LIST:BIAS:CURRent &lt;current&gt;</para>
            /// </summary>
            public virtual void Command(double[] current) {
                // The whole array fills one slot as a single object, so Invoke gets a one-element
                // array whose element is the double[]. The number of list points is whatever the
                // caller's array holds. An empty or null array is forwarded without any check, and
                // the array is passed by reference, not copied, so later changes by the caller are
                // not isolated from it.
                object[] inputs;
                object[] values = new object[1];
                values[0] = current;
                inputs = values;
                this._behavior.Invoke(0, inputs);
            }
            
            /// <summary>
            /// Supported query syntax(es):
            /// <para> :LIST:BIAS:CURRent?</para>
            /// </summary>
            public virtual void Query(out double[] current) {
                // The query takes no inputs, hence the empty array. Element 0 of the result is
                // cast to double[]: null passes through as null, and any other type throws
                // InvalidCastException.
                object[] inputs = new object[0];
                object[] queryOutputs;
                queryOutputs = this._behavior.Invoke(1, inputs);
                current = ((double[])(queryOutputs[0]));
            }
        }
    }
    namespace SCPI.LIST.BIAS.VOLTage {
        
        /// <summary>
        /// Sets the bias voltage or inquiry of the present bias voltage in the list mode
        /// </summary>
        public class VOLTageClass {
            
            /// <summary>
            /// Handle to the LIST:BIAS:VOLTage node, with the same null-on-failed-lookup rule as
            /// the other leaves.
            /// </summary>
            private global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
            
            /// <summary>
            /// A separate lookup from LIST:DCSource:VOLTage, so this object never shares its
            /// _behavior field with that leaf.
            /// </summary>
            internal VOLTageClass(global::Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
                try {
                    this._behavior = ((global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new global::Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("LIST:BIAS:VOLTage")).Resource));
                }
                catch (System.NullReferenceException ) {
                }
            }
            
            /// <summary>
            /// Command timeout in milliseconds
            /// </summary>
            public virtual int CommandTimeout {
                // Command timeout for the bias voltage set syntax, at index 0.
                get {
                    return ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
                }
                set {
                    ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
                }
            }
            
            /// <summary>
            /// Query timeout in milliseconds
            /// </summary>
            public virtual int QueryTimeout {
                // Query timeout for the bias voltage query, at index 1.
                get {
                    return ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
                }
                set {
                    ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
                }
            }
            
            /// <summary>
            /// Supported set syntax(es):
            /// <para> :LIST:BIAS:VOLTage &lt;voltage&gt;</para>
            /// </summary>
            public virtual void Command(double[] voltage) {
                // Sends the bias voltages as one double[] in a single slot, the same way the
                // current list is sent. The array's length and values are not checked here.
                object[] inputs;
                object[] values = new object[1];
                values[0] = voltage;
                inputs = values;
                this._behavior.Invoke(0, inputs);
            }
            
            /// <summary>
            /// Supported query syntax(es):
            /// <para> :LIST:BIAS:VOLTage?</para>
            /// </summary>
            public virtual void Query(out double[] voltage) {
                // Reads the voltages back from element 0. A result that is not a double[] or null
                // throws InvalidCastException at this cast.
                object[] inputs = new object[0];
                object[] queryOutputs;
                queryOutputs = this._behavior.Invoke(1, inputs);
                voltage = ((double[])(queryOutputs[0]));
            }
        }
    }
    namespace SCPI.LIST.CLEar {
        
        /// <summary>
        /// Deletes the present setting of each item of list mode
        /// </summary>
        public class CLEarClass {
            
            private SCPI.LIST.CLEar.ALL.ALLClass _ALLField;
            
            /// <summary>
            /// Only holds the ALL leaf. The clear command itself is sent by ALLClass.
            /// </summary>
            internal CLEarClass(global::Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
                this._ALLField = new SCPI.LIST.CLEar.ALL.ALLClass(rh);
            }
            
            /// <summary>
            /// Supported root syntax(es): :LIST:CLEar:ALL
            /// </summary>
            public virtual SCPI.LIST.CLEar.ALL.ALLClass ALL {
                get {
                    return this._ALLField;
                }
            }
        }
    }
    namespace SCPI.LIST.CLEar.ALL {
        
        /// <summary>
        /// Deletes the present setting of each item of list mode
        /// </summary>
        public class ALLClass {
            
            /// <summary>
            /// Handle to the LIST:CLEar:ALL node, null if the constructor's lookup hit a
            /// NullReferenceException.
            /// </summary>
            private global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
            
            internal ALLClass(global::Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
                try {
                    this._behavior = ((global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new global::Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("LIST:CLEar:ALL")).Resource));
                }
                catch (System.NullReferenceException ) {
                }
            }
            
            /// <summary>
            /// Command timeout in milliseconds
            /// </summary>
            public virtual int CommandTimeout {
                // This node has only a set syntax, so there is a CommandTimeout at index 0 and no
                // QueryTimeout.
                get {
                    return ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
                }
                set {
                    ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
                }
            }
            
            /// <summary>
            /// Supported set syntax(es):
            /// <para> :LIST:CLEar:ALL</para>
            /// </summary>
            public virtual void Command() {
                // No parameters, so an empty input array is sent at index 0. The call returns
                // nothing, and any outcome reported by Invoke is ignored.
                object[] inputs = new object[0];
                this._behavior.Invoke(0, inputs);
            }
        }
    }
    namespace SCPI.LIST.CURRent {
        
        /// <summary>
        /// Settings of each current number in the list mode or inquiry of the present
        /// current number in the list
        /// </summary>
        public class CURRentClass {
            
            /// <summary>
            /// Handle to the LIST:CURRent node. It is looked up separately from LIST:BIAS:CURRent,
            /// even though the two leaves take and return the same shape of data.
            /// </summary>
            private global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
            
            internal CURRentClass(global::Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
                try {
                    this._behavior = ((global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new global::Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("LIST:CURRent")).Resource));
                }
                catch (System.NullReferenceException ) {
                }
            }
            
            /// <summary>
            /// Command timeout in milliseconds
            /// </summary>
            public virtual int CommandTimeout {
                // Index 0, the set syntax used by Command.
                get {
                    return ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
                }
                set {
                    ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
                }
            }
            
            /// <summary>
            /// Query timeout in milliseconds
            /// </summary>
            public virtual int QueryTimeout {
                // Index 1, the query syntax used by Query.
                get {
                    return ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
                }
                set {
                    ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
                }
            }
            
            /// <summary>
            /// Supported set syntax(es):
            /// <para> :LIST:CURRent &lt;current&gt;</para>
            /// </summary>
            public virtual void Command(double[] current) {
                // The current list travels as one double[] in slot 0. A caller that needs another
                // list length only passes a different array, with no other change.
                object[] inputs;
                object[] values = new object[1];
                values[0] = current;
                inputs = values;
                this._behavior.Invoke(0, inputs);
            }
            
            /// <summary>
            /// Supported query syntax(es):
            /// <para> :LIST:CURRent?</para>
            /// </summary>
            public virtual void Query(out double[] current) {
                // Element 0 must be a double[] or null, otherwise the cast throws
                // InvalidCastException.
                object[] inputs = new object[0];
                object[] queryOutputs;
                queryOutputs = this._behavior.Invoke(1, inputs);
                current = ((double[])(queryOutputs[0]));
            }
        }
    }
    namespace SCPI.LIST.DCSource {
        
        /// <summary>
        /// DC source function in LIST SWEEP mode.
        /// <para>This function and :LIST:BIAS functions are exactly the same.</para>
        /// <para>This function prepared by the condition of a compatibility with an
        /// existing program.</para>
        /// </summary>
        public class DCSourceClass {
            
            /// <summary>
            /// Holds only the VOLTage leaf, which has its own node path under DCSource.
            /// </summary>
            private SCPI.LIST.DCSource.VOLTage.VOLTageClass _VOLTageField;
            
            internal DCSourceClass(global::Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
                this._VOLTageField = new SCPI.LIST.DCSource.VOLTage.VOLTageClass(rh);
            }
            
            /// <summary>
            /// Supported root syntax(es): :LIST:DCSource:VOLTage
            /// </summary>
            public virtual SCPI.LIST.DCSource.VOLTage.VOLTageClass VOLTage {
                get {
                    return this._VOLTageField;
                }
            }
        }
    }
    namespace SCPI.LIST.DCSource.VOLTage {
        
        /// <summary>
        /// List sweep DC voltage 
        /// <para>This function and :LIST:BIAS:VOLTage functions are exactly the same.</para>
        /// <para>This function prepared by the condition of a compatibility with an
        /// existing program.</para>
        /// </summary>
        public class VOLTageClass {
            
            /// <summary>
            /// Handle to the LIST:DCSource:VOLTage node, with the same null-on-failed-lookup rule.
            /// </summary>
            private global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
            
            internal VOLTageClass(global::Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
                try {
                    // Although the summary above calls this the same function as the BIAS voltage,
                    // this object looks up its own path. Its timeouts are therefore read and
                    // written through this node's syntax descriptions, not through the BIAS
                    // leaf's.
                    this._behavior = ((global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new global::Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("LIST:DCSource:VOLTage")).Resource));
                }
                catch (System.NullReferenceException ) {
                }
            }
            
            /// <summary>
            /// Command timeout in milliseconds
            /// </summary>
            public virtual int CommandTimeout {
                get {
                    return ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
                }
                set {
                    ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
                }
            }
            
            /// <summary>
            /// Query timeout in milliseconds
            /// </summary>
            public virtual int QueryTimeout {
                get {
                    return ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
                }
                set {
                    ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
                }
            }
            
            /// <summary>
            /// Supported set syntax(es):
            /// <para> :LIST:DCSource:VOLTage &lt;voltage&gt;</para>
            /// </summary>
            public virtual void Command(double[] voltage) {
                // Same array-in-one-slot packing as the other list leaves, sent at index 0.
                object[] inputs;
                object[] values = new object[1];
                values[0] = voltage;
                inputs = values;
                this._behavior.Invoke(0, inputs);
            }
            
            /// <summary>
            /// Supported query syntax(es):
            /// <para> :LIST:DCSource:VOLTage?</para>
            /// </summary>
            public virtual void Query(out double[] voltage) {
                // Reads the list from element 0 of the result of Invoke(1, …).
                object[] inputs = new object[0];
                object[] queryOutputs;
                queryOutputs = this._behavior.Invoke(1, inputs);
                voltage = ((double[])(queryOutputs[0]));
            }
        }
    }
    namespace SCPI.LIST.FREQuency {
        
        /// <summary>
        /// Sets a list sweep frequency
        /// </summary>
        public class FREQuencyClass {
            
            /// <summary>
            /// Handle to the LIST:FREQuency node, null if the lookup threw NullReferenceException.
            /// </summary>
            private global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
            
            internal FREQuencyClass(global::Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
                try {
                    this._behavior = ((global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new global::Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("LIST:FREQuency")).Resource));
                }
                catch (System.NullReferenceException ) {
                }
            }
            
            /// <summary>
            /// Command timeout in milliseconds
            /// </summary>
            public virtual int CommandTimeout {
                get {
                    // Index 0, shared with Command's Invoke.
                    return ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
                }
                set {
                    ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
                }
            }
            
            /// <summary>
            /// Query timeout in milliseconds
            /// </summary>
            public virtual int QueryTimeout {
                get {
                    // Index 1, shared with Query's Invoke.
                    return ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
                }
                set {
                    ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
                }
            }
            
            /// <summary>
            /// Supported set syntax(es):
            /// <para> :LIST:FREQuency &lt;frequency&gt;</para>
            /// </summary>
            public virtual void Command(double[] frequency) {
                object[] inputs;
                object[] values = new object[1];
                // The frequency list is sent as one double[]. Values and length go to Invoke
                // unchecked, so limits are enforced, if at all, beyond this method.
                values[0] = frequency;
                inputs = values;
                this._behavior.Invoke(0, inputs);
            }
            
            /// <summary>
            /// Supported query syntax(es):
            /// <para> :LIST:FREQuency?</para>
            /// </summary>
            public virtual void Query(out double[] frequency) {
                object[] inputs = new object[0];
                object[] queryOutputs;
                queryOutputs = this._behavior.Invoke(1, inputs);
                // Element 0 is cast to double[], so a null result becomes a null frequency array
                // instead of an exception.
                frequency = ((double[])(queryOutputs[0]));
            }
        }
    }
    namespace SCPI.LIST.MODE {
        
        /// <summary>
        /// Sets the list mode of the sweep or inquiry of present Sweep mode
        /// </summary>
        public class MODEClass {
            
            /// <summary>
            /// Handle to the LIST:MODE node, null if the lookup threw NullReferenceException.
            /// </summary>
            private global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
            
            internal MODEClass(global::Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
                try {
                    this._behavior = ((global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new global::Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("LIST:MODE")).Resource));
                }
                catch (System.NullReferenceException ) {
                }
            }
            
            /// <summary>
            /// Command timeout in milliseconds
            /// </summary>
            public virtual int CommandTimeout {
                get {
                    // Index 0, the set syntax.
                    return ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
                }
                set {
                    ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
                }
            }
            
            /// <summary>
            /// Query timeout in milliseconds
            /// </summary>
            public virtual int QueryTimeout {
                get {
                    // Index 1, the query syntax.
                    return ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
                }
                set {
                    ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
                }
            }
            
            /// <summary>
            /// Supported set syntax(es):
            /// <para> :LIST:MODE {LINear | LOGarithmic}</para>
            /// </summary>
            /// <param name="mode"> (A parameter of type string)
            /// <para>Values allowed for this parameter are:</para>
            /// <list type="bullet">
            /// <item>
            /// <term>LOGarithmic</term>
            /// </item>
            /// <item>
            /// <term>LINear</term>
            /// </item>
            /// </list></param>
            public virtual void Command(string mode) {
                object[] inputs;
                object[] values = new object[1];
                // The mode string is stored as given. It is not checked against the two keywords
                // listed above or normalized in case or length before Invoke.
                values[0] = mode;
                inputs = values;
                this._behavior.Invoke(0, inputs);
            }
            
            /// <summary>
            /// Supported query syntax(es):
            /// <para> :LIST:MODE?</para>
            /// </summary>
            /// <param name="mode"> (An enumeration.  Legal enum values are ["LOGarithmic","LINear"] (A parameter of type string)</param>
            public virtual void Query(out string mode) {
                object[] inputs = new object[0];
                object[] queryOutputs;
                queryOutputs = this._behavior.Invoke(1, inputs);
                // The reply is cast, not parsed: whatever string Invoke returns in element 0, null
                // included, is handed back as is.
                mode = ((string)(queryOutputs[0]));
            }
        }
    }
    namespace SCPI.LIST.SEQuence {
        
        /// <summary>
        /// Subsystem to control the time stamp function in List sweep mode.
        /// </summary>
        public class SEQuenceClass {
            
            private SCPI.LIST.SEQuence.TSTamp.TSTampClass _TSTampField;
            
            /// <summary>
            /// Holds the TSTamp node only. It makes no node lookup of its own.
            /// </summary>
            internal SEQuenceClass(global::Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
                this._TSTampField = new SCPI.LIST.SEQuence.TSTamp.TSTampClass(rh);
            }
            
            /// <summary>
            /// Supported root syntax(es): :LIST:SEQuence:TSTamp
            /// </summary>
            public virtual SCPI.LIST.SEQuence.TSTamp.TSTampClass TSTamp {
                get {
                    return this._TSTampField;
                }
            }
        }
    }
    namespace SCPI.LIST.SEQuence.TSTamp {
        
        /// <summary>
        /// Subsystem to control the time stamp function in List sweep mode.
        /// </summary>
        public class TSTampClass {
            
            private SCPI.LIST.SEQuence.TSTamp.CLEar.CLEarClass _CLEarField;
            
            private SCPI.LIST.SEQuence.TSTamp.DATA.DATAClass _DATAField;
            
            /// <summary>
            /// Builds the clear and data leaves with the same rh. They are independent, so one may
            /// resolve while the other does not.
            /// </summary>
            internal TSTampClass(global::Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
                this._CLEarField = new SCPI.LIST.SEQuence.TSTamp.CLEar.CLEarClass(rh);
                this._DATAField = new SCPI.LIST.SEQuence.TSTamp.DATA.DATAClass(rh);
            }
            
            /// <summary>
            /// Supported root syntax(es): :LIST:SEQuence:TSTamp:CLEar
            /// </summary>
            public virtual SCPI.LIST.SEQuence.TSTamp.CLEar.CLEarClass CLEar {
                get {
                    return this._CLEarField;
                }
            }
            
            /// <summary>
            /// Supported root syntax(es): :LIST:SEQuence:TSTamp:DATA
            /// </summary>
            public virtual SCPI.LIST.SEQuence.TSTamp.DATA.DATAClass DATA {
                get {
                    return this._DATAField;
                }
            }
        }
    }
    namespace SCPI.LIST.SEQuence.TSTamp.CLEar {
        
        /// <summary>
        /// Clears the Time stamp data.
        /// </summary>
        public class CLEarClass {
            
            /// <summary>
            /// Handle to the LIST:SEQuence:TSTamp:CLEar node, null if the lookup threw
            /// NullReferenceException.
            /// </summary>
            private global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
            
            internal CLEarClass(global::Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
                try {
                    this._behavior = ((global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new global::Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("LIST:SEQuence:TSTamp:CLEar")).Resource));
                }
                catch (System.NullReferenceException ) {
                }
            }
            
            /// <summary>
            /// Command timeout in milliseconds
            /// </summary>
            public virtual int CommandTimeout {
                get {
                    // Set-only node, so only the command timeout at index 0 exists.
                    return ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
                }
                set {
                    ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
                }
            }
            
            /// <summary>
            /// Supported set syntax(es):
            /// <para> :LIST:SEQuence:TSTamp:CLEar</para>
            /// </summary>
            public virtual void Command() {
                // Sends an empty input array at index 0, the same shape as LIST:CLEar:ALL but to a
                // different path.
                object[] inputs = new object[0];
                this._behavior.Invoke(0, inputs);
            }
        }
    }
    namespace SCPI.LIST.SEQuence.TSTamp.DATA {
        
        /// <summary>
        /// Returns the result of the time stamp measurement.
        /// </summary>
        public class DATAClass {
            
            /// <summary>
            /// Handle to the LIST:SEQuence:TSTamp:DATA node, null if the lookup threw
            /// NullReferenceException.
            /// </summary>
            private global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
            
            internal DATAClass(global::Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
                try {
                    this._behavior = ((global::Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new global::Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("LIST:SEQuence:TSTamp:DATA")).Resource));
                }
                catch (System.NullReferenceException ) {
                }
            }
            
            /// <summary>
            /// Query timeout in milliseconds
            /// </summary>
            public virtual int QueryTimeout {
                get {
                    // This node is query-only, so its single syntax sits at index 0. QueryTimeout
                    // reads Syntaxes[0] here, unlike the other leaves, where the query description
                    // is at index 1.
                    return ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
                }
                set {
                    ((global::Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
                }
            }
            
            /// <summary>
            /// Supported query syntax(es):
            /// <para> :LIST:SEQuence:TSTamp:DATA?</para>
            /// </summary>
            public virtual void Query(out double[] data) {
                // The query takes no inputs and is invoked at index 0, not 1, matching this node's
                // single syntax. Element 0 of the result is cast to double[], so null passes
                // through and any other type throws InvalidCastException.
                object[] inputs = new object[0];
                object[] queryOutputs;
                queryOutputs = this._behavior.Invoke(0, inputs);
                data = ((double[])(queryOutputs[0]));
            }
        }
    }
}
