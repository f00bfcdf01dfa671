using System;
using CalroVex.Mercury.GeneralUI.Annotations;

namespace CalroVex.InstrumentMercuryTma.Properties
{
    /// <summary>
    /// Indicates that the marked method builds a string by a format pattern and optional arguments.
    /// The parameter that holds the format string is named by <see cref="FormatParameterName"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        /// Initializes with the name of the format string parameter.
        /// </summary>
        /// <param name="formatParameterName">The name of the format string parameter.</param>
        public StringFormatMethodAttribute(string formatParameterName)
        {
            // Stored as given; the constructor does not check the name against the method's
            // parameters or for null.
            FormatParameterName = formatParameterName;
        }

        /// <summary>
        /// Gets the name of the format string parameter.
        /// </summary>
        public string FormatParameterName { get; private set; }
    }

    /// <summary>
    /// Indicates that the function argument should be string literal and match one of the parameters of the caller function. For example, ReSharper annotates the parameter of <see cref="System.ArgumentNullException"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InvokerParameterNameAttribute : Attribute {}

    /// <summary>
    /// Indicates whether the marked element should be localized.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance that requires localization.
        /// </summary>
        public LocalizationRequiredAttribute() : this(true)
        {
        }

        /// <summary>
        /// Initializes a new instance with the given requirement.
        /// </summary>
        /// <param name="required"><c>true</c> if the element should be localized.</param>
        public LocalizationRequiredAttribute(bool required)
        {
            // The parameterless constructor chains here with true, so a bare attribute means
            // localization is required.
            Required = required;
        }

        /// <summary>
        /// Gets a value indicating whether the element should be localized.
        /// </summary>
        public bool Required { get; private set; }
    }

    /// <summary>
    /// When applied to a target attribute, specifies a requirement for any type marked with the target attribute to derive from the given base type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    [BaseTypeRequired(typeof(Attribute))]
    public sealed class BaseTypeRequiredAttribute : Attribute
    {
        /// <summary>
        /// Initializes with the required base type.
        /// </summary>
        /// <param name="baseType">The required base type.</param>
        public BaseTypeRequiredAttribute([NotNull] Type baseType)
        {
            // The NotNull mark on the parameter is only an analysis hint; nothing here rejects a
            // null type.
            BaseType = baseType;
        }

        /// <summary>
        /// Gets the required base type.
        /// </summary>
        [NotNull]
        public Type BaseType { get; private set; }
    }

    /// <summary> 
    /// Indicates that the marked parameter is handled completely within the called method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
    public sealed class InstantHandleAttribute : Attribute {}

    /// <summary>
    /// Indicates that a method does not make any observable state changes. The same as <c>System.Diagnostics.Contracts.PureAttribute</c>.
    /// </summary>
    /// <example><code>
    /// [Pure] int Multiply(int x, int y) { return x * y; }
    /// public void Foo() {
    ///   const int a = 2, b = 2;
    ///   Multiply(a, b); // Waring: Return value of pure method is not used
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Method, Inherited=true)]
    public sealed class PureAttribute : Attribute {}
}
//Special ReSharper attributes added for ASP.NET tempalate support
namespace CalroVex.InstrumentMercuryTma.Properties {
  // ASP.NET MVC attributes
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcAreaMasterLocationFormatAttribute : Attribute {
    /// <summary>
    /// The format is not stored and there is no property, so these location format attributes carry
    /// meaning only to tools that read the constructor argument.
    /// </summary>
    public AspMvcAreaMasterLocationFormatAttribute(string format) { }
  }
  /// <summary>
  /// AllowMultiple lets an assembly declare several location formats of the same kind.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcAreaPartialViewLocationFormatAttribute : Attribute {
    public AspMvcAreaPartialViewLocationFormatAttribute(string format) { }
  }
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcAreaViewLocationFormatAttribute : Attribute {
    public AspMvcAreaViewLocationFormatAttribute(string format) { }
  }
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcMasterLocationFormatAttribute : Attribute {
    public AspMvcMasterLocationFormatAttribute(string format) { }
  }
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcPartialViewLocationFormatAttribute : Attribute {
    public AspMvcPartialViewLocationFormatAttribute(string format) { }
  }
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcViewLocationFormatAttribute : Attribute {
    public AspMvcViewLocationFormatAttribute(string format) { }
  }
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcMasterAttribute : Attribute { }
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcModelTypeAttribute : Attribute { }
  /// <summary>
  /// Marks a parameter or member as a path to a file or folder; the AspMvc view marks build on it.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)]
  public class PathReferenceAttribute : Attribute { }
  [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)]
  public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute { }
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
  public sealed class AspMvcSupressViewErrorAttribute : Attribute { }
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcDisplayTemplateAttribute : Attribute { }
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcEditorTemplateAttribute : Attribute { }
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcTemplateAttribute : Attribute { }
  [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)]
  public sealed class AspMvcViewAttribute : PathReferenceAttribute { }
  [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
  public sealed class AspMvcActionSelectorAttribute : Attribute { }

  /// <summary>
  /// Inherited lets overriding methods keep the section mark without repeating it.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method, Inherited = true)]
  public sealed class RazorSectionAttribute : Attribute { }
}
