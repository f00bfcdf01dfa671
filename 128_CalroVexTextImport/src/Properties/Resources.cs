/*
 * Reads the text import's localized strings and one bitmap from an embedded resource, through
 * static properties whose names match their resource keys. A single ResourceManager is built on
 * first use and kept in resourceMan. Every property asks it for its key with resourceCulture,
 * which stays null until Culture is set, and a null culture makes the lookup use the calling
 * thread's CurrentUICulture. Nothing is cached per property, so a change to Culture or to the
 * thread culture shows in the next get.
 */
namespace CalroVex.TextImport.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   Each string is read from the embedded resource CalroVex.TextImport.Properties.Resources.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        /// <summary>
        /// Null until the first read of ResourceManager; afterwards it holds the one manager all
        /// lookups share.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Used by lookups through this class only; setting it leaves other resource classes and
        /// the thread culture itself unchanged.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Every member is static, so no instance is needed to read a resource.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The null check takes no lock, so two threads reading this first at the same
                // moment may each build a manager; the later assignment wins, and both managers
                // read the same embedded resource from the same assembly.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the namespace-qualified name of the embedded
                    // resource; on a mismatch, lookups throw MissingManifestResourceException
                    // instead of returning strings.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CalroVex.TextImport.Properties.Resources", typeof(Resources).Assembly);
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
                // Null here is normal and means no override.
                return resourceCulture;
            }
            set {
                // Assigning null returns lookups to the thread's CurrentUICulture; a culture
                // without its own resources falls back through its parent cultures to the neutral
                // resources.
                resourceCulture = value;
            }
        }
        
        internal static string CancelButton {
            get {
                // Each get looks the key up again. A key missing from every culture in the
                // fallback chain yields null, not an exception, and the key string must stay equal
                // to the resource entry name, which is compared case-sensitively by default.
                return ResourceManager.GetString("CancelButton", resourceCulture);
            }
        }
        
        internal static string Comma {
            get {
                return ResourceManager.GetString("Comma", resourceCulture);
            }
        }
        
        internal static string ContinueImportWithoutTemplate {
            get {
                return ResourceManager.GetString("ContinueImportWithoutTemplate", resourceCulture);
            }
        }
        
        internal static string Delimited {
            get {
                return ResourceManager.GetString("Delimited", resourceCulture);
            }
        }
        
        internal static string DontUseTemplate {
            get {
                return ResourceManager.GetString("DontUseTemplate", resourceCulture);
            }
        }
        
        internal static string FileDataType {
            get {
                return ResourceManager.GetString("FileDataType", resourceCulture);
            }
        }
        
        internal static string FixedWidth {
            get {
                return ResourceManager.GetString("FixedWidth", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Header {
            get {
                // GetObject returns the stored object; the cast gives null when the entry is
                // missing and throws InvalidCastException if the entry is not a Bitmap.
                object obj = ResourceManager.GetObject("Header", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Like every string property here, the result depends on resourceCulture at the moment of
        /// the get, not at the time the class was first used.
        /// </summary>
        internal static string ImportOnlyColumnsWithVariables {
            get {
                return ResourceManager.GetString("ImportOnlyColumnsWithVariables", resourceCulture);
            }
        }
        
        internal static string LoadingFileFormat {
            get {
                return ResourceManager.GetString("LoadingFileFormat", resourceCulture);
            }
        }
        
        internal static string MalformedLine {
            get {
                return ResourceManager.GetString("MalformedLine", resourceCulture);
            }
        }
        
        internal static string ParsingFileStatus {
            get {
                return ResourceManager.GetString("ParsingFileStatus", resourceCulture);
            }
        }
        
        internal static string RemoveTemplate {
            get {
                return ResourceManager.GetString("RemoveTemplate", resourceCulture);
            }
        }
        
        internal static string RemoveTemplateConfirmFormat {
            get {
                return ResourceManager.GetString("RemoveTemplateConfirmFormat", resourceCulture);
            }
        }
        
        internal static string SaveTemplateCancelButton {
            get {
                return ResourceManager.GetString("SaveTemplateCancelButton", resourceCulture);
            }
        }
        
        internal static string SaveTemplateDialogTitle {
            get {
                return ResourceManager.GetString("SaveTemplateDialogTitle", resourceCulture);
            }
        }
        
        internal static string SaveTemplateFailed {
            get {
                return ResourceManager.GetString("SaveTemplateFailed", resourceCulture);
            }
        }
        
        internal static string SaveTemplateNameRequired {
            get {
                return ResourceManager.GetString("SaveTemplateNameRequired", resourceCulture);
            }
        }
        
        internal static string SaveTemplateSaveButton {
            get {
                return ResourceManager.GetString("SaveTemplateSaveButton", resourceCulture);
            }
        }
        
        internal static string SaveTemplateSuccess {
            get {
                return ResourceManager.GetString("SaveTemplateSuccess", resourceCulture);
            }
        }
        
        internal static string Semicolon {
            get {
                return ResourceManager.GetString("Semicolon", resourceCulture);
            }
        }
        
        internal static string SetAsDefaultForExtensionFormat {
            get {
                return ResourceManager.GetString("SetAsDefaultForExtensionFormat", resourceCulture);
            }
        }
        
        internal static string Space {
            get {
                return ResourceManager.GetString("Space", resourceCulture);
            }
        }
        
        internal static string Tab {
            get {
                return ResourceManager.GetString("Tab", resourceCulture);
            }
        }
        
        internal static string TemplateNameLabel {
            get {
                return ResourceManager.GetString("TemplateNameLabel", resourceCulture);
            }
        }
        
        internal static string TemplatesFoundForExtensionFormat {
            get {
                return ResourceManager.GetString("TemplatesFoundForExtensionFormat", resourceCulture);
            }
        }
        
        internal static string TextImportChooseTemplateTitle {
            get {
                return ResourceManager.GetString("TextImportChooseTemplateTitle", resourceCulture);
            }
        }
        
        internal static string TriosCaption {
            get {
                return ResourceManager.GetString("TriosCaption", resourceCulture);
            }
        }
        
        internal static string UseDefaultTemplate {
            get {
                return ResourceManager.GetString("UseDefaultTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        /// Renaming this property does not change the quoted key, so the key string alone ties the
        /// property to its stored entry.
        /// </summary>
        internal static string DummyVariable {
            get {
                return ResourceManager.GetString("DummyVariable", resourceCulture);
            }
        }
        
        internal static string DuplicateVariableMappingLineFormat {
            get {
                return ResourceManager.GetString("DuplicateVariableMappingLineFormat", resourceCulture);
            }
        }
        
        internal static string DuplicateVariableMappingsListFooter {
            get {
                return ResourceManager.GetString("DuplicateVariableMappingsListFooter", resourceCulture);
            }
        }
        
        internal static string DuplicateVariableMappingsListHeader {
            get {
                return ResourceManager.GetString("DuplicateVariableMappingsListHeader", resourceCulture);
            }
        }
        
        internal static string DuplicateVariableMappingsSingleWarning {
            get {
                return ResourceManager.GetString("DuplicateVariableMappingsSingleWarning", resourceCulture);
            }
        }
        
        /// <summary>
        /// A resource entry with no property here can still be read with ResourceManager.GetString,
        /// passing its key and Culture so that it matches these properties.
        /// </summary>
        internal static string NothingToPreview {
            get {
                return ResourceManager.GetString("NothingToPreview", resourceCulture);
            }
        }
    }
}
