namespace CalroVex.CommonComponents.RheologyGeneralUI.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("CalroVex.Rheology.Common.RheologyGeneralUI.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string CalibrationTabName
        {
            get { return ResourceManager.GetString("CalibrationTabName", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap check21
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("check21", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap currentpoint_large
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("currentpoint_large", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap currentpoint_small
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("currentpoint_small", resourceCulture); }
        }

        internal static string CurrentPointPanelTitle
        {
            get { return ResourceManager.GetString("CurrentPointPanelTitle", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap delete2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("delete2", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Geometries
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Geometries", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap GeometryActive
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("GeometryActive", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap GeometryActiveTick
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("GeometryActiveTick", resourceCulture); }
        }

        internal static string GeometryCalibrationTabName
        {
            get { return ResourceManager.GetString("GeometryCalibrationTabName", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap GeometryDelete
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("GeometryDelete", resourceCulture); }
        }

        internal static string GeometryDeleteFileDialogText
        {
            get { return ResourceManager.GetString("GeometryDeleteFileDialogText", resourceCulture); }
        }

        internal static string GeometryDeleteFileDialogTitle
        {
            get { return ResourceManager.GetString("GeometryDeleteFileDialogTitle", resourceCulture); }
        }

        internal static string GeometryManagerTitle
        {
            get { return ResourceManager.GetString("GeometryManagerTitle", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap GeometryNew
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("GeometryNew", resourceCulture); }
        }

        internal static global::System.Drawing.Icon GeometryNewFull
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("GeometryNewFull", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap GeometryView
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("GeometryView", resourceCulture); }
        }

        internal static string LastCalibrationDate
        {
            get { return ResourceManager.GetString("LastCalibrationDate", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap lastpoint_large
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("lastpoint_large", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap lastpoint_small
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("lastpoint_small", resourceCulture); }
        }

        internal static string LastPointPanelTitle
        {
            get { return ResourceManager.GetString("LastPointPanelTitle", resourceCulture); }
        }

        internal static string NewGeometryFinishPageText
        {
            get { return ResourceManager.GetString("NewGeometryFinishPageText", resourceCulture); }
        }

        internal static string NewGeometryFinishPageTitle
        {
            get { return ResourceManager.GetString("NewGeometryFinishPageTitle", resourceCulture); }
        }

        internal static string NewGeometryWelcomePageText
        {
            get { return ResourceManager.GetString("NewGeometryWelcomePageText", resourceCulture); }
        }

        internal static string NewGeometryWelcomePageTitle
        {
            get { return ResourceManager.GetString("NewGeometryWelcomePageTitle", resourceCulture); }
        }

        internal static string NoCalibrationDate
        {
            get { return ResourceManager.GetString("NoCalibrationDate", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap point_display_large
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("point_display_large", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap point_display_small
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("point_display_small", resourceCulture); }
        }

        internal static string PointGraph_NoData
        {
            get { return ResourceManager.GetString("PointGraph_NoData", resourceCulture); }
        }

        internal static string PointGraphControl_TitleType_Invalid_point_graph_title_type_
        {
            get { return ResourceManager.GetString("PointGraphControl_TitleType_Invalid_point_graph_title_type_", resourceCulture); }
        }

        internal static string PointGraphControlIdleFailed
        {
            get { return ResourceManager.GetString("PointGraphControlIdleFailed", resourceCulture); }
        }

        internal static string PointGraphPanelTitle
        {
            get { return ResourceManager.GetString("PointGraphPanelTitle", resourceCulture); }
        }

        internal static string SelectGeometryButtonText
        {
            get { return ResourceManager.GetString("SelectGeometryButtonText", resourceCulture); }
        }

        internal static string SelectGeometryToolTipText
        {
            get { return ResourceManager.GetString("SelectGeometryToolTipText", resourceCulture); }
        }

        internal static string SelectGeometryToolTipTitle
        {
            get { return ResourceManager.GetString("SelectGeometryToolTipTitle", resourceCulture); }
        }

        internal static string UnknownPointDataText
        {
            get { return ResourceManager.GetString("UnknownPointDataText", resourceCulture); }
        }

        internal static string ViewAndEditGeometry
        {
            get { return ResourceManager.GetString("ViewAndEditGeometry", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap warning1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("warning1", resourceCulture); }
        }
    }
}
