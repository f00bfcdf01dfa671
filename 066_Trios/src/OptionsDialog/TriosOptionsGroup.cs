/*
 * Builds the page list for one options group in a dialog. The constructor fills a private list
 * once with GenericOptionsSubForm entries. Each entry pairs resource captions and a header picture
 * with a panel type name. Up to three more entries are added, each only when an option-key check,
 * the current instrument or the constructor flag allows it. OptionItems copies the list into a new
 * array on every read, so callers see the entries in the order of the Add calls and cannot change
 * the stored list. Nothing in the class alters the list after construction.
 */
namespace Trios.OptionsDialog
{
    using System.Collections.Generic;
    using System.Linq;
    using CalroVex.CommonComponents;
    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.Utils;

    /// <summary>
    /// Implements IOptionItem as a group whose pages never change after construction;
    /// AvailableOffline is fixed to true, and Title is read from the resource strings on each
    /// access.
    /// </summary>
    public class TRIOSOptionsGroup : IOptionItem
    {
        /// <summary>
        /// The main options item.
        /// </summary>
        private readonly List<IOptionSubForm> optionItems = new List<IOptionSubForm>();

        /// <summary>
        /// Gets a value indicating whether available offline.
        /// </summary>
        public bool AvailableOffline { get; } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="TRIOSOptionsGroup"/> class.
        /// </summary>
        /// <param name="includeRheoGuideFolder">
        /// Pass <c>true</c> to include the BQR shared folder option.
        /// </param>
        public TRIOSOptionsGroup(bool includeRheoGuideFolder)
        {
            // Each entry pairs a list caption, a header text and a picture with PanelType, a
            // string made from the panel's Type. Type.ToString returns the namespace-qualified
            // name, so renaming or moving a panel class changes this string. The first eleven
            // entries are added on every construction, in this order.
            this.optionItems.Add(item: new GenericOptionsSubForm
            {
                ComboListString = Trios.Properties.Resources.OptionsDialogSettingsPanelListTitle,
                LabelHeader = Trios.Properties.Resources.OptionsDialogSettingsPanelTitle,
                PictureHeader = Trios.Properties.Resources.users3_preferences,
                PanelType = typeof(PropertiesInitialSettingsPanel).ToString()
            });

            this.optionItems.Add(item: new GenericOptionsSubForm
            {
                ComboListString = Trios.Properties.Resources.OptionsDialogDisplaySettingsPanelListTitle,
                LabelHeader = Trios.Properties.Resources.OptionsDialogDisplaySettingsPanelTitle,
                PictureHeader = Trios.Properties.Resources.document_preferences,
                PanelType = typeof(PropertiesSettingsPanel).ToString()
            });

            // Uses the same data_preferences picture as the REST API entry added further down.
            this.optionItems.Add(item: new GenericOptionsSubForm
            {
                ComboListString = Trios.Properties.Resources.OptionsDialogVersionPanelListTitle,
                LabelHeader = Trios.Properties.Resources.OptionsDialogVersionPanelTitle,
                PictureHeader = Trios.Properties.Resources.data_preferences,
                PanelType = typeof(FileVersionsPanel).ToString()
            });

            this.optionItems.Add(item: new GenericOptionsSubForm
            {
                ComboListString = Trios.Properties.Resources.OptionsDialogResourcesPanelListTitle,
                LabelHeader = Trios.Properties.Resources.OptionsDialogResourcesPanelTitle,
                PictureHeader = Trios.Properties.Resources.resources_preferences,
                PanelType = typeof(PropertiesResourcesPanel).ToString()
            });

            this.optionItems.Add(item: new GenericOptionsSubForm
            {
                ComboListString = Trios.Properties.Resources.OptionsDialogKeyPanelListTitle,
                LabelHeader = Trios.Properties.Resources.OptionsDialogKeyPanelTitle,
                PictureHeader = Trios.Properties.Resources.AIP,
                PanelType = typeof(KeyPanel).ToString()
            });

            this.optionItems.Add(item: new GenericOptionsSubForm
            {
                ComboListString = Trios.Properties.Resources.OptionsDialogAnalysisPanelListTitle,
                LabelHeader = Trios.Properties.Resources.OptionsDialogAnalysisPanelTitle,
                PictureHeader = Trios.Properties.Resources.AnalysisOutputParameters,
                PanelType = typeof(OptionsPanels.AnalysisOptionsPanel).ToString()
            });

            this.optionItems.Add(item: new GenericOptionsSubForm
            {
                ComboListString = Trios.Properties.Resources.OptionsDialogJsonPanelListTitle,
                LabelHeader = Trios.Properties.Resources.OptionsDialogJsonPanelTitle,
                PictureHeader = Trios.Properties.Resources.FileExportJSON32,
                PanelType = typeof(JsonExportSettingsPanel).ToString()
            });

            this.optionItems.Add(item: new GenericOptionsSubForm
            {
                ComboListString = Trios.Properties.Resources.OptionsDialogLimsPanelListTitle,
                LabelHeader = Trios.Properties.Resources.OptionsDialogLimsPanelTitle,
                PictureHeader = Trios.Properties.Resources.FileExportLIMS32,
                PanelType = typeof(LimsExportSettingsPanel).ToString()
            });

            // Unlike its neighbours, PanelType comes from calling ToString on the Guardian object
            // held by EuphylliaAppWrap.Instance, so the string is whatever that object returns at
            // construction time; if Guardian is null here the constructor throws
            // NullReferenceException.
            this.optionItems.Add(item: new GenericOptionsSubForm
            {
                ComboListString = Trios.Properties.Resources.OptionsDialogGuardianPanelListTitle,
                LabelHeader = Trios.Properties.Resources.OptionsDialogGuardianPanelTitle,
                PictureHeader = Trios.Properties.Resources.Guardian,
                PanelType = EuphylliaAppWrap.Instance.Guardian.ToString()
            });

            // The earth2 resource is passed through ToBitmap; the RheoGuide folder entry below
            // does the same, so both entries show the same picture.
            this.optionItems.Add(item: new GenericOptionsSubForm
            {
                ComboListString = Trios.Properties.Resources.Language,
                LabelHeader = Trios.Properties.Resources.Set_Trios_Language_pref,
                PictureHeader = Trios.Properties.Resources.earth2.ToBitmap(),
                PanelType = typeof(LanguagePanel).ToString()
            });

            this.optionItems.Add(item: new GenericOptionsSubForm
            {
                ComboListString = Trios.Properties.Resources.OptionsDialogRestApiPanelListTitle,
                LabelHeader = Trios.Properties.Resources.OptionsDialogRestApiPanelTitle,
                PictureHeader = Trios.Properties.Resources.data_preferences,
                PanelType = typeof(RestApiSettingsPanel).ToString()
            });

            // The Powder entry is added only when IsOptionKeysEnabled reports this option key as
            // enabled. The check runs once per construction, so a key enabled later shows up only
            // in a group built after that.
            if (EuphylliaAppWrap.Instance.IsOptionKeysEnabled(16777216L))
            {
                this.optionItems.Add(item: new GenericOptionsSubForm
                {
                    ComboListString = Trios.Properties.Resources.OptionsDialogPowderPanelListTitle,
                    LabelHeader = Trios.Properties.Resources.OptionsDialogPowderPanelTitle,
                    PictureHeader = Trios.Properties.Resources.PowderOptions,
                    PanelType = typeof(Analysis.PowderOptionsPanel).ToString()
                });
            }

            // All three conditions must hold, and && evaluates them left to right. A null
            // instrument, or one that is not IInstrumentAr, fails the pattern match before
            // RheoGuideCompatible is read, and includeRheoGuideFolder is tested last. For example,
            // a compatible IInstrumentAr with the flag false still gets no entry.
            if (EuphylliaAppWrap.Instance.Instrument is IInstrumentAr instrument
                && instrument.RheoGuideCompatible
                && includeRheoGuideFolder)
            {
                this.optionItems.Add(item: new GenericOptionsSubForm
                {
                    ComboListString = Trios.Properties.Resources.OptionsDialogRheoGuideFolderPanelListTitle,
                    LabelHeader = Trios.Properties.Resources.OptionsDialogRheoGuideFolderPanelTitle,
                    PictureHeader = Trios.Properties.Resources.earth2.ToBitmap(),
                    PanelType = typeof(BqrSharedFolderPanel).ToString()
                });
            }

            // Delegates the connected-balance test to ShouldShowConnectedBalanceOption with the
            // current instrument, so this entry, when present, always comes after the Powder and
            // RheoGuide folder entries.
            if (ShouldShowConnectedBalanceOption(EuphylliaAppWrap.Instance.Instrument))
            {
                this.optionItems.Add(item: new GenericOptionsSubForm
                {
                    ComboListString = Trios.Properties.Resources.OptionsDialogConnectedBalanceListTitle,
                    LabelHeader = Trios.Properties.Resources.OptionsDialogConnectedBalancePanelTitle,
                    PictureHeader = Trios.Properties.Resources.ConnectedBalance32_2,
                    PanelType = typeof(ConnectedBalanceSettingsPanel).ToString()
                });
            }
        }

        /// <summary>
        /// Static and needs only the instrument, so it can be called without constructing a group.
        /// </summary>
        internal static bool ShouldShowConnectedBalanceOption(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument instrument)
        {
            // Returns false for null, since the is pattern never matches null, and for any
            // instrument not implementing IInstrumentSupportsConnectedBalance; otherwise it
            // returns that instrument's IsConnectedBalanceSupported flag.
            return instrument is CalroVex.Common.ResultsHandler.InstrumentGeneral.IInstrumentSupportsConnectedBalance connectedBalanceSupport
                   && connectedBalanceSupport.IsConnectedBalanceSupported;
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title => Trios.Properties.Resources.OptionsMainTitle;

        /// <summary>
        /// Gets the option items.
        /// </summary>
        /// <value>
        /// The option items.
        /// </value>
        public IOptionSubForm[] OptionItems => this.optionItems.ToArray();
    }
}
