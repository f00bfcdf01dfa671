/*
 * Declares marker attributes that code-analysis tools can read: nullability marks, format-string
 * and property-change invocators, method contracts, localization, equality-operator bans, required
 * base types and implicit-use marks. None contains logic; each constructor only stores its
 * arguments in properties with private setters, so values are fixed once the attribute is built.
 * The two flag enums used by UsedImplicitlyAttribute come from another namespace through the
 * aliases below.
 */
using System;


// ReSharper disable InconsistentNaming

namespace CalroVex.Mercury.GeneralUI.Annotations
{
    using ImplicitUseKindFlags = CalroVex.MercuryCommonViewModels.Annotations.ImplicitUseKindFlags;
    using ImplicitUseTargetFlags = CalroVex.MercuryCommonViewModels.Annotations.ImplicitUseTargetFlags;

#pragma warning disable 1591

    /// <summary>
    /// Marks a member, parameter or delegate whose value may be null; it carries no data, and
    /// AllowMultiple false allows one per target.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = false, Inherited = true)]
    public sealed class CanBeNullAttribute : System.Attribute
    {
    }

    /// <summary>
    /// Counterpart of CanBeNull for values that should never be null; like it, it holds no data and
    /// is inherited by overriding members.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = false, Inherited = true)]
    public sealed class NotNullAttribute : System.Attribute
    {
    }

    /// <summary>
    /// Marks a constructor or method whose named parameter holds a composite format string.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class StringFormatMethodAttribute : System.Attribute
    {
        /// <summary>
        /// The argument is a parameter name, not the format string itself; it is kept unchecked as
        /// FormatParameterName.
        /// </summary>
        public StringFormatMethodAttribute(string formatParameterName)
        {
            FormatParameterName = formatParameterName;
        }

        public string FormatParameterName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class InvokerParameterNameAttribute : System.Attribute
    {
    }

    /// <summary>
    /// Marks a method that raises property-change notification.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : System.Attribute
    {
        /// <summary>
        /// This overload leaves ParameterName null.
        /// </summary>
        public NotifyPropertyChangedInvocatorAttribute()
        {
        }

        public NotifyPropertyChangedInvocatorAttribute(string parameterName)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; private set; }
    }

    /// <summary>
    /// AllowMultiple is true, so one method can carry several contract strings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
    public sealed class ContractAnnotationAttribute : System.Attribute
    {
        /// <summary>
        /// Chains to the two-argument form with ForceFullStates set to false.
        /// </summary>
        public ContractAnnotationAttribute([NotNull] string contract)
            : this(contract, false)
        {
        }

        public ContractAnnotationAttribute([NotNull] string contract, bool forceFullStates)
        {
            Contract = contract;
            ForceFullStates = forceFullStates;
        }

        public string Contract { get; private set; }
        public bool ForceFullStates { get; private set; }
    }

    /// <summary>
    /// Applicable to any target.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class LocalizationRequiredAttribute : System.Attribute
    {
        /// <summary>
        /// The parameterless form means the target does require localization (Required is true).
        /// </summary>
        public LocalizationRequiredAttribute()
            : this(true)
        {
        }

        public LocalizationRequiredAttribute(bool required)
        {
            Required = required;
        }

        public bool Required { get; private set; }
    }

    /// <summary>
    /// Applied to classes, structs and interfaces only; it stores nothing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
    public sealed class CannotApplyEqualityOperatorAttribute : System.Attribute
    {
    }

    /// <summary>
    /// The attribute is applied to itself with typeof(Attribute), so classes it marks are expected
    /// to derive from Attribute; AllowMultiple lets one class list several base types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    [BaseTypeRequired(typeof(Attribute))]
    public sealed class BaseTypeRequiredAttribute : System.Attribute
    {
        public BaseTypeRequiredAttribute([NotNull] Type baseType)
        {
            BaseType = baseType;
        }

        [NotNull]
        public Type BaseType { get; private set; }
    }

    /// <summary>
    /// Marks code reached without a visible reference.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class UsedImplicitlyAttribute : System.Attribute
    {
        /// <summary>
        /// Each shorter constructor chains to the full one and fills any flag it does not take with
        /// the Default member of the aliased enum.
        /// </summary>
        public UsedImplicitlyAttribute()
            : this(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default)
        {
        }

        public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags)
            : this(useKindFlags, ImplicitUseTargetFlags.Default)
        {
        }

        public UsedImplicitlyAttribute(ImplicitUseTargetFlags targetFlags)
            : this(ImplicitUseKindFlags.Default, targetFlags)
        {
        }

        public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags)
        {
            UseKindFlags = useKindFlags;
            TargetFlags = targetFlags;
        }

        public ImplicitUseKindFlags UseKindFlags { get; private set; }
        public ImplicitUseTargetFlags TargetFlags { get; private set; }
    }

#pragma warning restore 1591

}
