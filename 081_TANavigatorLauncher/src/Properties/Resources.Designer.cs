namespace TANavigatorLauncher.Properties
{
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TANavigatorLauncher.Properties.Resources", typeof(Resources).Assembly);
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
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string ApplicationTitle
        {
            get
            {
                return ResourceManager.GetString("ApplicationTitle", resourceCulture);
            }
        }

        internal static string CannotFindNavigator
        {
            get
            {
                return ResourceManager.GetString("CannotFindNavigator", resourceCulture);
            }
        }

        internal static string CannotFindNavigatorClassId
        {
            get
            {
                return ResourceManager.GetString("CannotFindNavigatorClassId", resourceCulture);
            }
        }

        internal static string FailedCreateListener
        {
            get
            {
                return ResourceManager.GetString("FailedCreateListener", resourceCulture);
            }
        }

        internal static string FailedLaunchNavigator
        {
            get
            {
                return ResourceManager.GetString("FailedLaunchNavigator", resourceCulture);
            }
        }

        internal static string FormTitle
        {
            get
            {
                return ResourceManager.GetString("FormTitle", resourceCulture);
            }
        }

        internal static System.Drawing.Icon NavigatorLauncher
        {
            get
            {
                object obj = ResourceManager.GetObject("NavigatorLauncher", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static string NavigatorLauncher_Main_Singleton_violation
        {
            get
            {
                return ResourceManager.GetString("NavigatorLauncher_Main_Singleton_violation", resourceCulture);
            }
        }

        internal static string NavigatorNotInstalled
        {
            get
            {
                return ResourceManager.GetString("NavigatorNotInstalled", resourceCulture);
            }
        }
    }
}
