/*
 * Builds the transport-level settings tree from one ISource. The constructor creates one wrapper
 * per setting in a fixed order. Each read-only property then hands back that same instance for the
 * life of this object. Reads and writes reach the instrument layer only when a caller uses a
 * returned wrapper. For example, DefaultTimeout.Get() casts the Transport node's value to int,
 * while ErrorQueryBehavior and OpcBehavior pass strings straight through their Get and Set.
 */
using Agilent.CommandExpert.InstrumentAbstraction;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport
{
    /// <summary>
    ///Provides access to properties whose behavior is not specific to the instrument.
    /// </summary>
    public class TransportClass
    {
        /// <summary>
        /// DefaultTimeoutClass.Get unboxes the entity value to int, so the Transport node must hold
        /// a boxed Int32; a long or a string would throw InvalidCastException.
        /// </summary>
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.DefaultTimeout.DefaultTimeoutClass _DefaultTimeoutField;

        /// <summary>
        /// ErrorQueryBehaviorClass.Get casts the entity value to string. A null comes back as null,
        /// and any non-string value throws InvalidCastException.
        /// </summary>
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.ErrorQueryBehavior.ErrorQueryBehaviorClass _ErrorQueryBehaviorField;

        /// <summary>
        /// Uses the same string-valued pattern as the error-query setting, bound to the OpcBehavior
        /// node of the Transport root.
        /// </summary>
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.OpcBehavior.OpcBehaviorClass _OpcBehaviorField;

        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.OmitDefaultKeywords.OmitDefaultKeywordsClass _OmitDefaultKeywordsField;

        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.UseShortFormKeywords.UseShortFormKeywordsClass _UseShortFormKeywordsField;

        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.IgnoredErrors.IgnoredErrorsClass _IgnoredErrorsField;

        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.AddToIgnoredErrors.AddToIgnoredErrorsClass _AddToIgnoredErrorsField;

        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.RemoveFromIgnoredErrors.RemoveFromIgnoredErrorsClass _RemoveFromIgnoredErrorsField;

        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.Command.CommandClass _CommandField;

        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.Query.QueryClass _QueryField;

        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.CommandBatching.CommandBatchingClass _CommandBatchingField;

        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.SendBatchedCommands.SendBatchedCommandsClass _SendBatchedCommandsField;

        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.Visa.VisaClass _VisaField;

        /// <summary>
        /// Each field is assigned only here and never replaced, so repeated property reads always
        /// return the same wrapper. All thirteen wrappers share this one ISource.
        /// </summary>
        internal TransportClass(ISource rh)
        {
            // DefaultTimeoutClass catches a NullReferenceException from its Transport lookup and
            // leaves its entity null. The failure then surfaces on the first Get or Set, not
            // during this constructor.
            this._DefaultTimeoutField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.DefaultTimeout.DefaultTimeoutClass(rh);
            this._ErrorQueryBehaviorField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.ErrorQueryBehavior.ErrorQueryBehaviorClass(rh);
            // OpcBehaviorClass and ErrorQueryBehaviorClass handle a failed lookup the same way:
            // construction succeeds, and later calls throw.
            this._OpcBehaviorField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.OpcBehavior.OpcBehaviorClass(rh);
            this._OmitDefaultKeywordsField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.OmitDefaultKeywords.OmitDefaultKeywordsClass(rh);
            this._UseShortFormKeywordsField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.UseShortFormKeywords.UseShortFormKeywordsClass(rh);
            this._IgnoredErrorsField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.IgnoredErrors.IgnoredErrorsClass(rh);
            this._AddToIgnoredErrorsField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.AddToIgnoredErrors.AddToIgnoredErrorsClass(rh);
            this._RemoveFromIgnoredErrorsField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.RemoveFromIgnoredErrors.RemoveFromIgnoredErrorsClass(rh);
            this._CommandField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.Command.CommandClass(rh);
            this._QueryField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.Query.QueryClass(rh);
            this._CommandBatchingField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.CommandBatching.CommandBatchingClass(rh);
            this._SendBatchedCommandsField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.SendBatchedCommands.SendBatchedCommandsClass(rh);
            this._VisaField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.Visa.VisaClass(rh);
        }

        /// <summary>
        /// Gets the DefaultTimeout.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.DefaultTimeout.DefaultTimeoutClass DefaultTimeout
        {
            get
            {
                // Set on this wrapper writes only the Transport node. Nothing in this class copies
                // that value into the CommandTimeout or QueryTimeout properties of the SCPI
                // command groups.
                return this._DefaultTimeoutField;
            }
        }

        /// <summary>
        /// Gets the ErrorQueryBehavior.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.ErrorQueryBehavior.ErrorQueryBehaviorClass ErrorQueryBehavior
        {
            get
            {
                // Get and Set on the returned object go straight to the entity, with no check of
                // the string's content here.
                return this._ErrorQueryBehaviorField;
            }
        }

        /// <summary>
        /// Gets the OpcBehavior.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.OpcBehavior.OpcBehaviorClass OpcBehavior
        {
            get
            {
                // The returned wrapper only reads and writes the entity's string value.
                return this._OpcBehaviorField;
            }
        }

        /// <summary>
        /// Gets the OmitDefaultKeywords.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.OmitDefaultKeywords.OmitDefaultKeywordsClass OmitDefaultKeywords
        {
            get
            {
                return this._OmitDefaultKeywordsField;
            }
        }

        /// <summary>
        /// Gets the UseShortFormKeywords.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.UseShortFormKeywords.UseShortFormKeywordsClass UseShortFormKeywords
        {
            get
            {
                return this._UseShortFormKeywordsField;
            }
        }

        /// <summary>
        /// Gets the IgnoredErrors.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.IgnoredErrors.IgnoredErrorsClass IgnoredErrors
        {
            get
            {
                return this._IgnoredErrorsField;
            }
        }

        /// <summary>
        /// Gets the AddToIgnoredErrors.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.AddToIgnoredErrors.AddToIgnoredErrorsClass AddToIgnoredErrors
        {
            get
            {
                return this._AddToIgnoredErrorsField;
            }
        }

        /// <summary>
        /// Gets the RemoveFromIgnoredErrors.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.RemoveFromIgnoredErrors.RemoveFromIgnoredErrorsClass RemoveFromIgnoredErrors
        {
            get
            {
                return this._RemoveFromIgnoredErrorsField;
            }
        }

        /// <summary>
        /// Gets the Command.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.Command.CommandClass Command
        {
            get
            {
                // Returns the cached wrapper built in the constructor. It is a distinct object
                // from the Command methods on the SCPI command groups, which each call Invoke on
                // their own behavior.
                return this._CommandField;
            }
        }

        /// <summary>
        /// Gets the Query.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.Query.QueryClass Query
        {
            get
            {
                return this._QueryField;
            }
        }

        /// <summary>
        /// Gets the CommandBatching.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.CommandBatching.CommandBatchingClass CommandBatching
        {
            get
            {
                return this._CommandBatchingField;
            }
        }

        /// <summary>
        /// Gets the SendBatchedCommands.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.SendBatchedCommands.SendBatchedCommandsClass SendBatchedCommands
        {
            get
            {
                return this._SendBatchedCommandsField;
            }
        }

        /// <summary>
        /// Gets the Visa.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.Visa.VisaClass Visa
        {
            get
            {
                // This is the last of the thirteen accessors. Like the others, it has no setter,
                // so callers cannot swap the wrapper, though a subclass can override the virtual
                // getter.
                return this._VisaField;
            }
        }
    }
}
