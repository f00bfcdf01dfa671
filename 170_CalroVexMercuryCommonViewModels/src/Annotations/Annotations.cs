#pragma warning disable 1591

using JetBrains.Annotations;

namespace CalroVex.MercuryCommonViewModels.Annotations
{
    /// <summary>
	/// Indicates that the marked method builds string by format pattern and (optional) arguments. 
	/// Parameter, which contains format string, should be given in constructor. The format string 
	/// should be in <see cref="string.Format(System.IFormatProvider,string,object[])"/>-like form
	/// </summary>
    [System.AttributeUsage(System.AttributeTargets.Constructor | System.AttributeTargets.Method,
      AllowMultiple = false, Inherited = true)]
	public sealed class StringFormatMethodAttribute : System.Attribute
	{
		/// <summary>
		/// Takes the name of the parameter that holds the format string, not the format itself.
		/// </summary>
		public StringFormatMethodAttribute(string formatParameterName) 
        {FormatParameterName = formatParameterName;}

        public string FormatParameterName { get; private set; }
	}
    
    /// <summary>
    /// Has no members; its presence on a parameter is the whole signal.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Parameter,
    AllowMultiple = false, Inherited = true)]
    public sealed class InvokerParameterNameAttribute : System.Attribute
    {
    }
    
    [System.AttributeUsage(System.AttributeTargets.All,
      AllowMultiple = false, Inherited = true)]
    public sealed class LocalizationRequiredAttribute : System.Attribute
    {
        /// <summary>
        /// The parameterless form means Required = true.
        /// </summary>
        public LocalizationRequiredAttribute() : this(true)
        {
        }

        public LocalizationRequiredAttribute(bool required)
        {
            Required = required;
        }
        
        public bool Required { get; private set; }
    }
 
    /// <summary>
    /// Marked with itself, so a class carrying BaseTypeRequired is expected to derive from
    /// Attribute. AllowMultiple lets one class name several required base types.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class,
      AllowMultiple = true, Inherited = true)]
    [BaseTypeRequired(typeof (System.Attribute))]
    public sealed class BaseTypeRequiredAttribute : System.Attribute
    {
        /// <summary>
        /// [NotNull] is a marker only; the constructor stores whatever it is given, including null.
        /// </summary>
        public BaseTypeRequiredAttribute([NotNull] System.Type baseType)
        {
            BaseType = baseType;
        }

        [NotNull]
        public System.Type BaseType { get; private set; }
    }
    
    /// <summary>
    /// Has no members; applying it to a parameter is all it conveys.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Parameter, Inherited = true)]
    public sealed class InstantHandleAttribute : System.Attribute
    {
    }

    /// <summary>
    /// Use this to indicate that a method is *pure* in that is has a return 
    /// value and no side effects.  
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method, Inherited = true)]
    public sealed class PureAttribute : System.Attribute
    {
    }
    
    /// <summary>
    /// Use this attribute to supply a master location format.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Assembly,
      AllowMultiple = true)]
    public sealed class AspMvcAreaMasterLocationFormatAttribute : System.Attribute
    {
        public AspMvcAreaMasterLocationFormatAttribute(string format)
        {
        }
    }
    
    /// <summary>
    /// Use this attribute to supply a partial view location format.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Assembly,
      AllowMultiple = true)]
    public sealed class AspMvcAreaPartialViewLocationFormatAttribute : System.Attribute
    {
        public AspMvcAreaPartialViewLocationFormatAttribute(string format)
        {
        }
    }
}
#pragma warning restore 1591
