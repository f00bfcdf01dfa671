/*
 * Points a design-time resource dictionary at this assembly's RheologyResources.xaml when running
 * inside a visual designer.
 */
using System.ComponentModel;
using System.Windows;
using CalroVex.VelroLio;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    public class DesignTimeRheologyResourcesDictionary
        : DesignTimeResourceDictionary
    {
        public DesignTimeRheologyResourcesDictionary() : base()
        {
            // Reads design mode from the property metadata default, which a designer sets to true.
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
                DesignTimeSource = @"pack://application:,,,/" + Constants.ThisAssemblyName + @";component/RheologyResources.xaml";
        }
    }
}
