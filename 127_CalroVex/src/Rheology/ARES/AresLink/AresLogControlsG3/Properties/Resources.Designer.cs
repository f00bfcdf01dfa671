namespace CalroVex.Rheology.ARES.AresLink.AresLogControlsG3.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("CalroVex.Rheology.ARES.AresLink.AresLogControlsG3.Properties.Resources", typeof(Resources).Assembly);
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
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static global::System.Drawing.Bitmap arrow_left_blue
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("arrow_left_blue", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap arrow_left_blue1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("arrow_left_blue1", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap arrow_right_blue
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("arrow_right_blue", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap arrow_right_blue1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("arrow_right_blue1", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap exit
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("exit", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap floppy_disks
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("floppy_disks", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap help24x24
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("help24x24", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap navigate_left
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("navigate_left", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap navigate_right
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("navigate_right", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap note
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("note", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap note_add
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("note_add", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap note_delete
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("note_delete", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap recycle_delete
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("recycle_delete", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap recycle_ok
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("recycle_ok", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap recycle_warning
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("recycle_warning", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap redo
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("redo", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap refresh
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("refresh", resourceCulture); }
        }

        internal static global::System.Drawing.Icon TRIOS
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("TRIOS", resourceCulture); }
        }
    }
}
