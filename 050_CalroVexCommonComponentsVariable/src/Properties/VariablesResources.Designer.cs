namespace CalroVex.CommonComponents.Variables {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up the localized message strings of the variables.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class VariablesResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal VariablesResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CalroVex.CommonComponents.Variables.VariablesResources", typeof(VariablesResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string ConverterFailure {
            get {
                return ResourceManager.GetString("ConverterFailure", resourceCulture);
            }
        }

        internal static string Converter_GetValueDescription_None {
            get {
                return ResourceManager.GetString("Converter_GetValueDescription_None", resourceCulture);
            }
        }

        internal static string Converter_GetValueDescription_Unknown {
            get {
                return ResourceManager.GetString("Converter_GetValueDescription_Unknown", resourceCulture);
            }
        }

        internal static string DuplicateVariableIdException_Message_ {
            get {
                return ResourceManager.GetString("DuplicateVariableIdException_Message_", resourceCulture);
            }
        }

        internal static string DuplicateVariableIdException_Message_Id__0___original__1____duplicate__2__ {
            get {
                return ResourceManager.GetString("DuplicateVariableIdException_Message_Id__0___original__1____duplicate__2__", resourceCulture);
            }
        }

        internal static string SICgsConverterCgs {
            get {
                return ResourceManager.GetString("SICgsConverterCgs", resourceCulture);
            }
        }

        internal static string SICgsConverterDescription {
            get {
                return ResourceManager.GetString("SICgsConverterDescription", resourceCulture);
            }
        }

        internal static string SICgsConverterSI {
            get {
                return ResourceManager.GetString("SICgsConverterSI", resourceCulture);
            }
        }

        internal static string TextStyleConverterDescription {
            get {
                return ResourceManager.GetString("TextStyleConverterDescription", resourceCulture);
            }
        }

        internal static string TextStyleSymbol {
            get {
                return ResourceManager.GetString("TextStyleSymbol", resourceCulture);
            }
        }

        internal static string TextStyleText {
            get {
                return ResourceManager.GetString("TextStyleText", resourceCulture);
            }
        }

        internal static string TextStyleTextAndSymbol {
            get {
                return ResourceManager.GetString("TextStyleTextAndSymbol", resourceCulture);
            }
        }

        internal static string UnitFailure {
            get {
                return ResourceManager.GetString("UnitFailure", resourceCulture);
            }
        }

        internal static string UserDefinedVariable_SetEquation_MismatchedParens {
            get {
                return ResourceManager.GetString("UserDefinedVariable_SetEquation_MismatchedParens", resourceCulture);
            }
        }

        internal static string UserDefinedVariable_SetEquation_The_equation_cannot_reference_itself {
            get {
                return ResourceManager.GetString("UserDefinedVariable_SetEquation_The_equation_cannot_reference_itself", resourceCulture);
            }
        }

        internal static string UserDefinedVariable_SetEquation_UnexpectedEOF {
            get {
                return ResourceManager.GetString("UserDefinedVariable_SetEquation_UnexpectedEOF", resourceCulture);
            }
        }

        internal static string UserDefinedVariable_UnexpectedToken {
            get {
                return ResourceManager.GetString("UserDefinedVariable_UnexpectedToken", resourceCulture);
            }
        }

        internal static string UserVariablesContentInvalid {
            get {
                return ResourceManager.GetString("UserVariablesContentInvalid", resourceCulture);
            }
        }

        internal static string UserVariablesLoadFailed {
            get {
                return ResourceManager.GetString("UserVariablesLoadFailed", resourceCulture);
            }
        }

        internal static string VariableFailure {
            get {
                return ResourceManager.GetString("VariableFailure", resourceCulture);
            }
        }

        internal static string Variable_GetSwitchText_Invalid_index__0_ {
            get {
                return ResourceManager.GetString("Variable_GetSwitchText_Invalid_index__0_", resourceCulture);
            }
        }

        internal static string VariablesColumnHeader {
            get {
                return ResourceManager.GetString("VariablesColumnHeader", resourceCulture);
            }
        }
    }
}
