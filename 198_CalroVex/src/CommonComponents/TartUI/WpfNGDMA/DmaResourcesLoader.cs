/*
 * Merges the shared rheology resources and the DMA style sheet into the application's resources at
 * most once, through a single shared instance.
 */
using System.Windows;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    public class DmaResourcesLoader
    {
        private bool AlreadyLoaded { get; set; }

        #region Construction and Destruction

        private DmaResourcesLoader()
        {
        }

        #endregion

        #region Public Methods

        public static DmaResourcesLoader Instance
        {
            get
            {
                return SingleInstance;
            }
        }

        public void LoadResources()
        {
            // Current is just used for design mode.
            if (Application.Current == null)
            {
                // Constructing a WPF Application sets Application.Current, so the check below then
                // finds an application to merge into.
                var app = new RheologyApp();
            }

            // AlreadyLoaded stops repeated calls from adding the same dictionaries again.
            if (!AlreadyLoaded && Application.Current != null)
            {
                Application.Current.Resources.MergedDictionaries.Add(new RheologyResources());
                Application.Current.Resources.MergedDictionaries.Add(new DmaStyleSheet());

                AlreadyLoaded = true;
            }
        }
        #endregion

        /// <summary>
        /// Created during type initialization, and the private constructor keeps it the only
        /// instance.
        /// </summary>
        static readonly DmaResourcesLoader SingleInstance = new DmaResourcesLoader();
    }
}
