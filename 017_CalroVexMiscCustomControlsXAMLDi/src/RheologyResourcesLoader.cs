using System.Windows;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    public class RheologyResourcesLoader
    {
        #region Singleton
        private static readonly RheologyResourcesLoader SingleInstance = new RheologyResourcesLoader();
        #endregion

        #region Initialization
        /// <summary>
        /// Whether our resources have already been added to the app resources
        /// </summary>
        private bool AlreadyLoaded { get; set; }

        private RheologyResourcesLoader() { }

        /// <summary>
        /// Connect a new RheologyResources to the app resources if we
        /// already have an app and we haven't already put ours in
        /// </summary>
        public void LoadResources()
        {
            
            //if we don't have an application create one
            if (Application.Current == null)
            {
                // Constructing the app sets Application.Current, so the check below then succeeds.
                RheologyApp rheologyApp = new RheologyApp();
            }

            //add our custom resources to the app resource list
            if (!AlreadyLoaded && null != Application.Current)
            {
                Application.Current.Resources.MergedDictionaries.Add(new RheologyResources());
                AlreadyLoaded = true;
            }
            

        }

        /// <summary>
        /// Get our Loader singleton
        /// </summary>
        public static RheologyResourcesLoader Instance
        {
            get
            {
                return SingleInstance;
            }
        }
        #endregion

    }
}
