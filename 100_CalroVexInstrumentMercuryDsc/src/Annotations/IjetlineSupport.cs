using System;

namespace CalroVex.InstrumentMercuryDsc.Annotations
{
    #region enums and helpers

    /// <summary>
    /// ImplictUsageKindFlags 
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default is the bitwise OR of Access, Assign and
        /// InstantiatedWithFixedConstructorSignature, so its value is 1 | 2 | 4 = 7.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>
        /// Marked element should be considered as used
        /// </summary>
        Access = 1,

        /// <summary>
        /// Indicates implicit assignment to/from
        /// </summary>
        Assign = 2,

        /// <summary>
        /// Indicates implicit instantiation of a type with fixed constructor signature.
        /// That means any unused constructor parameters won't be reported as such.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary>
        /// Indicates implicit instantiation of a type without a fixed constructor signature.
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8
    }

    /// <summary>
    /// Specify what is considered to be a target of implicit use.
    /// <seealso cref="ImplicitUseKindFlags"/>
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default is defined as Itself and so has the value 1, which covers only the marked
        /// element and not its members.
        /// </summary>
        Default = Itself,
        Itself = 1,

        // members of the type
        Members = 2,
        /// <summary>
        /// WithMembers combines Itself and Members, giving 1 | 2 = 3, so it applies to the type and
        /// to everything it contains.
        /// </summary>
        WithMembers = Itself | Members // apply to type and its members
    }


    #endregion

    /// <summary>
    /// Marks the method that raises PropertyChanged for the named property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
        public NotifyPropertyChangedInvocatorAttribute()
        {
        }

        public NotifyPropertyChangedInvocatorAttribute(string parameterName)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; private set; }
    }
}
