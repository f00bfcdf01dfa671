/*
 * Specializes the wizard view model for TRIOS. The constructor sets the caption, product name and
 * a default install folder. After base detection, the ProductFeature of the TRIOS package is
 * always marked selected. ShouldPlanPackage answers true only for the TRIOS package id, and
 * GetPackageText maps known package ids to readable names for display.
 */
using System.IO;
using System.Windows;
using System.Windows.Threading;
using CalroVex.BootstrapperUI.Bootstrapper;
using CalroVex.BootstrapperUI.Interfaces;

namespace CalroVex.BootstrapperUI.ViewModel
{
    public class InstallerViewModel : InstallerWizardViewModel
    {
        /// <summary>
        /// Package ids are compared with == and switch, which are ordinal and case-sensitive, so
        /// their spelling must match the ids passed in exactly.
        /// </summary>
        private const string TriosPackage = @"TriosInstaller";
        private const string PreReqC2022Redist = @"PreReqC2022Redist";
        private const string PreReqC2013Redist = @"PreReqC2013Redist";
        private const string PreReqPython = @"PreReqPython3.12.9";
        private const string PreReqNovaPDF = @"PreReqNovaPDF";

        public const string CaptionText = "TRIOS Setup";
        public const string ProductNameText = @"TRIOS";

        internal InstallerViewModel(
            Microsoft.Tools.WindowsInstallerXml.Bootstrapper.BootstrapperApplication bootstrapper,
            Dispatcher dispatcher,
            IMessageBoxService messageBoxService)
            : base(bootstrapper, dispatcher, messageBoxService)
        {
            this.Caption = CaptionText;
            this.ProductName = ProductNameText;
            // The engine expands the directory format string before the folder name is appended;
            // for example, an expanded C:\Program Files plus folder X gives C:\Program Files\X.
            this.InstallFolder = Path.Combine(this.Bootstrapper.Engine.FormatString(defaultDirectory), defaultInstallFolder);
        }

        protected override void UpdateDetectedFeatures()
        {
            // Base detection runs first so that the forced selection below overrides whatever
            // state it set for this feature.
            base.UpdateDetectedFeatures();

            this.UpdateFeature("ProductFeature", true);
        }

        /// <summary>
        /// Every other id, the prerequisite ids included, gets false.
        /// </summary>
        protected override bool ShouldPlanPackage(string packageId)
        {
            return packageId == TriosPackage;
        }

        /// <summary>
        /// Both helpers scope the feature name to the TRIOS package through a FeatureKey, so
        /// callers pass only the bare feature name.
        /// </summary>
        private void UpdateFeature(string featureName, bool value)
        {
            this.UpdateFeature(new FeatureKey(TriosPackage, featureName), value);
        }

        protected bool HasFeature(string featureName)
        {
            return this.HasFeature(new FeatureKey(TriosPackage, featureName));
        }

        protected override string GetPackageText(string packageId)
        {
            switch (packageId)
            {
                case TriosPackage:
                    return ProductNameText;

                case PreReqC2013Redist:
                    return @"Microsoft Visual C++ 2013 Redistributable Package";

                case PreReqC2022Redist:
                    return @"Microsoft Visual C++ 2022 Redistributable Package";

                case PreReqNovaPDF:
                    return @"NovaPDF 7.4";

                case PreReqPython:
                    return @"Python 3.12";
            }

            // Ids outside the switch get the base class text.
            return base.GetPackageText(packageId);
        }
    }
}
