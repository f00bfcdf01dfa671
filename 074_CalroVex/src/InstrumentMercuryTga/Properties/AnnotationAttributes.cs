using System;
using CalroVex.Mercury.GeneralUI.Annotations;

namespace CalroVex.InstrumentMercuryTga.Properties
{
    /// <summary>
    /// Indicates that a parameter is a path to a file or a folder; the ASP.NET MVC view attributes
    /// derive from it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class PathReferenceAttribute : Attribute
    {
    }

    /// <summary>
    /// Indicates that the marked method builds a string from a format pattern and arguments.
    /// The constructor argument names the parameter that holds the format string.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StringFormatMethodAttribute"/> class.
        /// </summary>
        /// <param name="formatParameterName">Name of the parameter that holds the format string.</param>
        public StringFormatMethodAttribute(string formatParameterName)
        {
            // The value is stored exactly as passed. Nothing here checks that it names a real
            // parameter of the marked method, and a null or empty name is kept unchanged.
            FormatParameterName = formatParameterName;
        }

        /// <summary>
        /// Name of the parameter that holds the format string.
        /// </summary>
        public string FormatParameterName { get; private set; }
    }

    /// <summary>
    /// Indicates that the marked parameter receives the name of a parameter of the calling method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class InvokerParameterNameAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvokerParameterNameAttribute"/> class.
        /// </summary>
        public InvokerParameterNameAttribute()
        {
        }
    }

    /// <summary>
    /// Indicates whether the marked element should be localized.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocalizationRequiredAttribute"/> class
        /// marking the element as requiring localization.
        /// </summary>
        public LocalizationRequiredAttribute() : this(true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalizationRequiredAttribute"/> class.
        /// </summary>
        /// <param name="required">True if the element should be localized.</param>
        public LocalizationRequiredAttribute(bool required)
        {
            // The parameterless constructor chains here with true. An element marked without an
            // argument therefore reads as requiring localization, and Required is false only when
            // false is passed explicitly.
            Required = required;
        }

        /// <summary>
        /// True if the element should be localized.
        /// </summary>
        public bool Required { get; private set; }
    }

    /// <summary>
    /// When applied to an attribute class, indicates that types marked with that attribute
    /// must derive from the given base type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    [BaseTypeRequired(typeof(Attribute))]
    public sealed class BaseTypeRequiredAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseTypeRequiredAttribute"/> class.
        /// </summary>
        /// <param name="baseType">The required base type.</param>
        public BaseTypeRequiredAttribute([NotNull] Type baseType)
        {
            // The attribute applies itself to its own class with typeof(Attribute), so any class
            // marked with it is expected to be an attribute. The NotNull mark states the contract,
            // but this constructor does not check it, and a null passed in is stored as is.
            BaseType = baseType;
        }

        /// <summary>
        /// The required base type.
        /// </summary>
        [NotNull]
        public Type BaseType { get; private set; }
    }

    /// <summary>
    /// Indicates that the marked parameter is fully handled while the method runs
    /// and is not kept for later use.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
    public sealed class InstantHandleAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InstantHandleAttribute"/> class.
        /// </summary>
        public InstantHandleAttribute()
        {
        }
    }

    /// <summary>
    /// Indicates that the marked method has no observable side effects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public sealed class PureAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PureAttribute"/> class.
        /// </summary>
        public PureAttribute()
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute. Supplies a location format for master views inside areas.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaMasterLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcAreaMasterLocationFormatAttribute"/> class.
        /// </summary>
        /// <param name="format">The location format.</param>
        public AspMvcAreaMasterLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute. Supplies a location format for partial views inside areas.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaPartialViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcAreaPartialViewLocationFormatAttribute"/> class.
        /// </summary>
        /// <param name="format">The location format.</param>
        public AspMvcAreaPartialViewLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute. Supplies a location format for views inside areas.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcAreaViewLocationFormatAttribute"/> class.
        /// </summary>
        /// <param name="format">The location format.</param>
        public AspMvcAreaViewLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute. Supplies a location format for master views.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcMasterLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcMasterLocationFormatAttribute"/> class.
        /// </summary>
        /// <param name="format">The location format.</param>
        public AspMvcMasterLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute. Supplies a location format for partial views.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcPartialViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcPartialViewLocationFormatAttribute"/> class.
        /// </summary>
        /// <param name="format">The location format.</param>
        public AspMvcPartialViewLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute. Supplies a location format for views.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcViewLocationFormatAttribute"/> class.
        /// </summary>
        /// <param name="format">The location format.</param>
        public AspMvcViewLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute. Allows disabling all inspections
    /// for MVC views within a class or a method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class AspMvcSupressViewErrorAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcSupressViewErrorAttribute"/> class.
        /// </summary>
        public AspMvcSupressViewErrorAttribute()
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute. Indicates that a parameter is an MVC display template.
    /// Use this attribute for custom wrappers similar to
    /// <c>System.ComponentModel.DataAnnotations.UIHintAttribute(System.String)</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcDisplayTemplateAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcDisplayTemplateAttribute"/> class.
        /// </summary>
        public AspMvcDisplayTemplateAttribute()
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute. Indicates that a parameter is an MVC editor template.
    /// Use this attribute for custom wrappers similar to
    /// <c>System.ComponentModel.DataAnnotations.UIHintAttribute(System.String)</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcEditorTemplateAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcEditorTemplateAttribute"/> class.
        /// </summary>
        public AspMvcEditorTemplateAttribute()
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute. Indicates that a parameter is an MVC template.
    /// Use this attribute for custom wrappers similar to
    /// <c>System.ComponentModel.DataAnnotations.UIHintAttribute(System.String)</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcTemplateAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcTemplateAttribute"/> class.
        /// </summary>
        public AspMvcTemplateAttribute()
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute. If applied to a parameter, indicates that
    /// the parameter is an MVC view. If applied to a method, the MVC view name is calculated implicitly
    /// from the context. Use this attribute for custom wrappers similar to
    /// <c>System.Web.Mvc.Controller.View(String)</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcViewAttribute : PathReferenceAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcViewAttribute"/> class.
        /// </summary>
        public AspMvcViewAttribute()
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute. When applied to a parameter of an attribute,
    /// indicates that this parameter is an MVC action name.
    /// </summary>
    /// <example><code>
    /// [ActionName("Foo")]
    /// public ActionResult Login(string returnUrl) {
    ///   ViewBag.ReturnUrl = Url.Action("Foo"); // OK
    ///   return RedirectToAction("Bar"); // Error: Cannot resolve action
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class AspMvcActionSelectorAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcActionSelectorAttribute"/> class.
        /// </summary>
        public AspMvcActionSelectorAttribute()
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute. Indicates that a parameter is an MVC partial view.
    /// </summary>
    /// <example><code>
    /// public ActionResult Partial(string partialView) {
    ///   return PartialView(partialView);
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)]
    public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcPartialViewAttribute"/> class.
        /// </summary>
        public AspMvcPartialViewAttribute()
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute. Indicates that a parameter is an MVC master view.
    /// Use this attribute for custom wrappers similar to
    /// <c>System.Web.Mvc.Controller.View(String, String)</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcMasterAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcMasterAttribute"/> class.
        /// </summary>
        public AspMvcMasterAttribute()
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute. Indicates that a parameter is an MVC model type.
    /// Use this attribute for custom wrappers similar to
    /// <c>System.Web.Mvc.Controller.View(String, Object)</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcModelTypeAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcModelTypeAttribute"/> class.
        /// </summary>
        public AspMvcModelTypeAttribute()
        {
        }
    }

    /// <summary>
    /// Razor attribute. Indicates that a parameter or a method is a Razor section.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, Inherited = true)]
    public sealed class RazorSectionAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RazorSectionAttribute"/> class.
        /// </summary>
        public RazorSectionAttribute()
        {
        }
    }
}
