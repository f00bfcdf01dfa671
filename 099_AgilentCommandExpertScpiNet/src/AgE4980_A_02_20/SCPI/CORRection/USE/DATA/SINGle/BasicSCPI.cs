/*
 * Wraps single SCPI command nodes of an instrument driver, each class bound to one colon-separated
 * hierarchy path that its constructor resolves into an IBehavior. Every method packs its arguments
 * into an object array in positional order and calls Invoke with index 0 for the set form or index
 * 1 for the query form. Query results come back as an object array whose elements are cast, in
 * order, into the out parameters. CommandTimeout and QueryTimeout read and write the Timeout of
 * the syntax description at the same index, so each one governs the matching Invoke. Overloads
 * that take the spot number as object turn DBNull.Value into null before invoking.
 */
using System;
using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.USE.DATA.SINGle {
    /// <summary>
    /// Bound to CORRection:USE:DATA:SINGle; Command sends one double array and Query reads one
    /// back, with no channel argument, unlike MULTiClass below.
    /// </summary>
    public class SINGleClass
    {
        /// <summary>
        /// Resolved node resource that every property and method below dereferences, so it must be
        /// non-null before any of them is used.
        /// </summary>
        private IBehavior _behavior;
        internal SINGleClass(ISource rh)
        {
            // A NullReferenceException anywhere in the GetNode-then-Resource chain is caught and
            // dropped, leaving _behavior null, so the error only appears when a later member
            // dereferences it; a Resource that is not an IBehavior throws InvalidCastException,
            // which is not caught.
            try {
                _behavior = (IBehavior)rh.GetNode("SCPI", new HierarchyPath("CORRection:USE:DATA:SINGle")).Resource;
            } catch (NullReferenceException){
            }
        }
        public virtual int CommandTimeout
        {
            get {
                // Syntaxes[0] is the syntax that Command reaches through Invoke(0); if the entry
                // is not an IScpiBehaviorDescription, the cast throws InvalidCastException.
                return ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout = value;
            }
        }
        public virtual int QueryTimeout
        {
            get {
                // Index 1 pairs with Query's Invoke(1), so this timeout applies to the read form
                // only.
                return ((IScpiBehaviorDescription)_behavior.Syntaxes[1]).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)_behavior.Syntaxes[1]).Timeout = value;
            }
        }
        public virtual void Command(double[] data)
        {
            object[] functionInParams = new object[] {
                    data};
            object[] functionOutParams;
            // The array travels as one element rather than being spread, so Invoke gets a single
            // argument; the returned array is ignored because the set form gives the caller
            // nothing back.
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
        public virtual void Query(out double[] data)
        {
            object[] functionInParams = new object[] {
                    };
            object[] functionOutParams;
            // Empty input: the query form of this node takes no arguments.
            functionOutParams = _behavior.Invoke(1, functionInParams);
            // Element 0 must be a double[] or null, otherwise the cast throws
            // InvalidCastException; the cast hands out the same array reference without copying
            // it.
            data = (double[])functionOutParams[0];
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.USE.DATA.MULTi {
    /// <summary>
    /// Same pattern bound to CORRection:USE:DATA:MULTi, with an int channel ahead of the data in
    /// both forms.
    /// </summary>
    public class MULTiClass
    {
        private IBehavior _behavior;
        internal MULTiClass(ISource rh)
        {
            try {
                _behavior = (IBehavior)rh.GetNode("SCPI", new HierarchyPath("CORRection:USE:DATA:MULTi")).Resource;
            } catch (NullReferenceException){
            }
        }
        public virtual int CommandTimeout
        {
            get {
                return ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout = value;
            }
        }
        public virtual int QueryTimeout
        {
            get {
                return ((IScpiBehaviorDescription)_behavior.Syntaxes[1]).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)_behavior.Syntaxes[1]).Timeout = value;
            }
        }
        public virtual void Command(int channel, double[] data)
        {
            object[] functionInParams = new object[] {
                    channel, data};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
        public virtual void Query(int channel, out double[] data)
        {
            object[] functionInParams = new object[] {
                    channel};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(1, functionInParams);
            // Same cast rule as SINGleClass: element 0 must be a double[] or null.
            data = (double[])functionOutParams[0];
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.CCLear {
    /// <summary>
    /// Command-only node DISPlay:CCLear, so it has no QueryTimeout and only touches syntax index 0.
    /// </summary>
    public class CCLearClass
    {
        private IBehavior _behavior;
        internal CCLearClass(ISource rh)
        {
            try {
                _behavior = (IBehavior)rh.GetNode("SCPI", new HierarchyPath("DISPlay:CCLear")).Resource;
            } catch (NullReferenceException){
            }
        }
        public virtual int CommandTimeout
        {
            get {
                return ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout = value;
            }
        }
        public virtual void Command()
        {
            object[] functionInParams = new object[] {
                    };
            object[] functionOutParams;
            // Takes no arguments, and the result of Invoke is discarded.
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.USE.CHANnel {
    /// <summary>
    /// Bound to CORRection:USE:CHANnel; writes or reads a single int.
    /// </summary>
    public class CHANnelClass
    {
        private IBehavior _behavior;
        internal CHANnelClass(ISource rh)
        {
            try {
                _behavior = (IBehavior)rh.GetNode("SCPI", new HierarchyPath("CORRection:USE:CHANnel")).Resource;
            } catch (NullReferenceException){
            }
        }
        public virtual int CommandTimeout
        {
            get {
                return ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout = value;
            }
        }
        public virtual int QueryTimeout
        {
            get {
                return ((IScpiBehaviorDescription)_behavior.Syntaxes[1]).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)_behavior.Syntaxes[1]).Timeout = value;
            }
        }
        public virtual void Command(int channel)
        {
            object[] functionInParams = new object[] {
                    channel};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
        public virtual void Query(out int channel)
        {
            object[] functionInParams = new object[] {
                    };
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(1, functionInParams);
            // Unboxing needs an exact boxed int: a boxed long or double throws
            // InvalidCastException, and a null element throws NullReferenceException.
            channel = (int)functionOutParams[0];
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.LOAD.EXECute {
    /// <summary>
    /// Command-only node CORRection:SPOT:LOAD:EXECute; the OPEN and SHORt classes below share the
    /// class name in separate namespaces and differ only in the path.
    /// </summary>
    public class EXECuteClass
    {
        private IBehavior _behavior;
        internal EXECuteClass(ISource rh)
        {
            try {
                _behavior = (IBehavior)rh.GetNode("SCPI", new HierarchyPath("CORRection:SPOT:LOAD:EXECute")).Resource;
            } catch (NullReferenceException){
            }
        }
        public virtual int CommandTimeout
        {
            get {
                return ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout = value;
            }
        }
        /// <summary>
        /// The spot number is boxed as a uint, so Invoke sees the runtime type uint.
        /// </summary>
        public virtual void Command(uint SPOT_num_)
        {
            object[] functionInParams = new object[] {
                    SPOT_num_};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
        /// <summary>
        /// Overload for callers whose value may be a database null: DBNull.Value becomes null,
        /// while every other object, including null itself, passes through unchanged and unchecked.
        /// For example, Command(DBNull.Value) sends {null} and Command((object)2u) sends {2u}.
        /// </summary>
        public virtual void Command(object SPOT_num_)
        {
            object _SPOT_num__Value = SPOT_num_;
            // With both operands typed as object, == compares references; DBNull.Value is the
            // single DBNull instance, so this matches it exactly.
            if (SPOT_num_==System.DBNull.Value)
                _SPOT_num__Value = null;
            object[] functionInParams = new object[] {
                    _SPOT_num__Value};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.OPEN.EXECute {
    /// <summary>
    /// Same as the LOAD version but bound to CORRection:SPOT:OPEN:EXECute.
    /// </summary>
    public class EXECuteClass
    {
        private IBehavior _behavior;
        internal EXECuteClass(ISource rh)
        {
            try {
                _behavior = (IBehavior)rh.GetNode("SCPI", new HierarchyPath("CORRection:SPOT:OPEN:EXECute")).Resource;
            } catch (NullReferenceException){
            }
        }
        public virtual int CommandTimeout
        {
            get {
                return ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout = value;
            }
        }
        public virtual void Command(uint SPOT_num_)
        {
            object[] functionInParams = new object[] {
                    SPOT_num_};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
        public virtual void Command(object SPOT_num_)
        {
            object _SPOT_num__Value = SPOT_num_;
            // The same DBNull-to-null mapping as in the LOAD class.
            if (SPOT_num_==System.DBNull.Value)
                _SPOT_num__Value = null;
            object[] functionInParams = new object[] {
                    _SPOT_num__Value};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.SHORt.EXECute {
    /// <summary>
    /// Same as the LOAD version but bound to CORRection:SPOT:SHORt:EXECute.
    /// </summary>
    public class EXECuteClass
    {
        private IBehavior _behavior;
        internal EXECuteClass(ISource rh)
        {
            try {
                _behavior = (IBehavior)rh.GetNode("SCPI", new HierarchyPath("CORRection:SPOT:SHORt:EXECute")).Resource;
            } catch (NullReferenceException){
            }
        }
        public virtual int CommandTimeout
        {
            get {
                return ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout = value;
            }
        }
        public virtual void Command(uint SPOT_num_)
        {
            object[] functionInParams = new object[] {
                    SPOT_num_};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
        public virtual void Command(object SPOT_num_)
        {
            object _SPOT_num__Value = SPOT_num_;
            // The same DBNull-to-null mapping.
            if (SPOT_num_==System.DBNull.Value)
                _SPOT_num__Value = null;
            object[] functionInParams = new object[] {
                    _SPOT_num__Value};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.LOAD.STANdard {
    /// <summary>
    /// Bound to CORRection:SPOT:LOAD:STANdard; the set form sends a spot number and two reference
    /// doubles, and the read form sends the spot number and gets two doubles back.
    /// </summary>
    public class STANdardClass
    {
        private IBehavior _behavior;
        internal STANdardClass(ISource rh)
        {
            try {
                _behavior = (IBehavior)rh.GetNode("SCPI", new HierarchyPath("CORRection:SPOT:LOAD:STANdard")).Resource;
            } catch (NullReferenceException){
            }
        }
        public virtual int CommandTimeout
        {
            get {
                return ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout = value;
            }
        }
        public virtual int QueryTimeout
        {
            get {
                return ((IScpiBehaviorDescription)_behavior.Syntaxes[1]).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)_behavior.Syntaxes[1]).Timeout = value;
            }
        }
        /// <summary>
        /// The order is spot, primary, secondary; for example, Command(3u, 1.5, 0.2) passes {3u,
        /// 1.5, 0.2} to Invoke(0).
        /// </summary>
        public virtual void Command(uint SPOT_num_, double referenceValueForPrimary, double referenceValueForSecondery)
        {
            object[] functionInParams = new object[] {
                    SPOT_num_,
                    referenceValueForPrimary,
                    referenceValueForSecondery};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
        public virtual void Command(object SPOT_num_, double referenceValueForPrimary, double referenceValueForSecondery)
        {
            object _SPOT_num__Value = SPOT_num_;
            // DBNull.Value in the spot position becomes null; the two doubles are passed
            // unchanged.
            if (SPOT_num_==System.DBNull.Value)
                _SPOT_num__Value = null;
            object[] functionInParams = new object[] {
                    _SPOT_num__Value,
                    referenceValueForPrimary,
                    referenceValueForSecondery};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
        /// <summary>
        /// Only the spot number goes out; result element 0 fills the primary value and element 1
        /// the secondary value.
        /// </summary>
        public virtual void Query(uint SPOT_num_, out double referenceValueForPrimary, out double referenceValueForSecondery)
        {
            object[] functionInParams = new object[] {
                    SPOT_num_};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(1, functionInParams);
            // The result needs at least two elements, or IndexOutOfRangeException is thrown, and
            // each element must be a boxed double for its unboxing to succeed.
            referenceValueForPrimary = (double)functionOutParams[0];
            referenceValueForSecondery = (double)functionOutParams[1];
        }
        /// <summary>
        /// Same read as the uint overload after the DBNull mapping is applied to the spot number.
        /// </summary>
        public virtual void Query(object SPOT_num_, out double referenceValueForPrimary, out double referenceValueForSecondery)
        {
            object _SPOT_num__Value = SPOT_num_;
            if (SPOT_num_==System.DBNull.Value)
                _SPOT_num__Value = null;
            object[] functionInParams = new object[] {
                    _SPOT_num__Value};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(1, functionInParams);
            referenceValueForPrimary = (double)functionOutParams[0];
            referenceValueForSecondery = (double)functionOutParams[1];
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CURRent.LEVel {
    /// <summary>
    /// Bound to CURRent:LEVel; there are three ways to set the value and one way to read it.
    /// </summary>
    public class LEVelClass
    {
        private IBehavior _behavior;
        internal LEVelClass(ISource rh)
        {
            try {
                _behavior = (IBehavior)rh.GetNode("SCPI", new HierarchyPath("CURRent:LEVel")).Resource;
            } catch (NullReferenceException){
            }
        }
        public virtual int CommandTimeout
        {
            get {
                return ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout = value;
            }
        }
        public virtual int QueryTimeout
        {
            get {
                return ((IScpiBehaviorDescription)_behavior.Syntaxes[1]).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)_behavior.Syntaxes[1]).Timeout = value;
            }
        }
        /// <summary>
        /// A plain double, boxed as the single argument.
        /// </summary>
        public virtual void Command(double numeric)
        {
            object[] functionInParams = new object[] {
                    numeric};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
        /// <summary>
        /// The number and unit string are wrapped in one ResourceValue, so Invoke receives that
        /// object rather than a bare double.
        /// </summary>
        public virtual void Command(double numeric, string numericUnits)
        {
            object[] functionInParams = new object[] {
                    new ResourceValue(numeric, numericUnits)};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
        /// <summary>
        /// The text is passed through unparsed, which lets non-numeric forms reach Invoke without
        /// any checking here.
        /// </summary>
        public virtual void Command(string numeric)
        {
            object[] functionInParams = new object[] {
                    numeric};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
        public virtual void Query(out double numeric)
        {
            object[] functionInParams = new object[] {
                    };
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(1, functionInParams);
            // The read gives back only a double; element 0 must be a boxed double, and no unit
            // text is returned through this method.
            numeric = (double)functionOutParams[0];
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.STATe {
    /// <summary>
    /// Bound to CORRection:SPOT:STATe; six set overloads cover every pairing of a uint or object
    /// spot number with a bool, int or string state, and all of them use Invoke(0).
    /// </summary>
    public class STATeClass
    {
        private IBehavior _behavior;
        internal STATeClass(ISource rh)
        {
            try {
                _behavior = (IBehavior)rh.GetNode("SCPI", new HierarchyPath("CORRection:SPOT:STATe")).Resource;
            } catch (NullReferenceException){
            }
        }
        public virtual int CommandTimeout
        {
            get {
                return ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)_behavior.Syntaxes[0]).Timeout = value;
            }
        }
        public virtual int QueryTimeout
        {
            get {
                return ((IScpiBehaviorDescription)_behavior.Syntaxes[1]).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)_behavior.Syntaxes[1]).Timeout = value;
            }
        }
        /// <summary>
        /// The state is boxed as bool, so Invoke can tell this overload's argument apart from the
        /// int and string forms by runtime type.
        /// </summary>
        public virtual void Command(uint SPOT_num_, bool state)
        {
            object[] functionInParams = new object[] {
                    SPOT_num_,
                    state};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
        /// <summary>
        /// There is no range check, so 0, 1 or any other int reaches Invoke unchanged.
        /// </summary>
        public virtual void Command(uint SPOT_num_, int state)
        {
            object[] functionInParams = new object[] {
                    SPOT_num_,
                    state};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
        /// <summary>
        /// The state string is forwarded unparsed.
        /// </summary>
        public virtual void Command(uint SPOT_num_, string state)
        {
            object[] functionInParams = new object[] {
                    SPOT_num_,
                    state};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
        public virtual void Command(object SPOT_num_, bool state)
        {
            object _SPOT_num__Value = SPOT_num_;
            // The object-spot overloads apply the DBNull mapping before pairing the spot with the
            // state.
            if (SPOT_num_==System.DBNull.Value)
                _SPOT_num__Value = null;
            object[] functionInParams = new object[] {
                    _SPOT_num__Value,
                    state};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
        public virtual void Command(object SPOT_num_, int state)
        {
            object _SPOT_num__Value = SPOT_num_;
            if (SPOT_num_==System.DBNull.Value)
                _SPOT_num__Value = null;
            object[] functionInParams = new object[] {
                    _SPOT_num__Value,
                    state};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
        public virtual void Command(object SPOT_num_, string state)
        {
            object _SPOT_num__Value = SPOT_num_;
            if (SPOT_num_==System.DBNull.Value)
                _SPOT_num__Value = null;
            object[] functionInParams = new object[] {
                    _SPOT_num__Value,
                    state};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(0, functionInParams);
        }
        /// <summary>
        /// The state is always read back as bool, whichever set overload was used; element 0 must
        /// be a boxed bool.
        /// </summary>
        public virtual void Query(uint SPOT_num_, out bool state)
        {
            object[] functionInParams = new object[] {
                    SPOT_num_};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(1, functionInParams);
            state = (bool)functionOutParams[0];
        }
        public virtual void Query(object SPOT_num_, out bool state)
        {
            object _SPOT_num__Value = SPOT_num_;
            // DBNull.Value becomes null before the read is sent.
            if (SPOT_num_==System.DBNull.Value)
                _SPOT_num__Value = null;
            object[] functionInParams = new object[] {
                    _SPOT_num__Value};
            object[] functionOutParams;
            functionOutParams = _behavior.Invoke(1, functionInParams);
            // The same unboxing rule applies: anything other than a boxed bool throws.
            state = (bool)functionOutParams[0];
        }
    }
}
