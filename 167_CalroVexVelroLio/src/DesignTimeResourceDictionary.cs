using System;
using System.ComponentModel;
using System.Windows;

namespace CalroVex.VelroLio
{
    /// <summary>
    /// Inheritable class for design time resources created using resource dictionaries.
    /// Resource dictionary source set to app path should only load it's source resources in design mode.
    /// </summary>
    public abstract class DesignTimeResourceDictionary : ResourceDictionary
    {
        private string _designTimeSource;
        /// <summary>
        /// Holds the URI text even at run time, but only a designer actually loads it.
        /// </summary>
        public string DesignTimeSource
        {
            get
            {
                return _designTimeSource;
            }
            set
            {
                _designTimeSource = value;

                // ReSharper disable once RedundantCast
                if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
                {
                    // Writes through base.Source because the hiding property always throws.
                    base.Source = new Uri(_designTimeSource);
                }
            }
        }

        /// <summary>
        /// prevent setting Source for non design (i.e. runtime)
        /// </summary>
        public new Uri Source
        {
            get
            {
                throw new Exception("Use DesignTimeSource instead Source!");
            }

            set
            {
                throw new Exception("Use DesignTimeSource instead Source!");
            }
        }
    }

    public class DesignTimeObveNor : DesignTimeResourceDictionary
    {
        /// <summary>
        /// The same design-mode test guards this assignment, so at run time DesignTimeSource is
        /// left unset.
        /// </summary>
        public DesignTimeObveNor()
        {
            // ReSharper disable once RedundantCast
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                DesignTimeSource = @"pack://application:,,,/" + Constants.ThisAssemblyName + ";component/ValdeBex.xaml";
            }
        }
    }
}
