/*
 * Tray setup view model that splits the test service model's tray into reference and sample pan
 * lists and saves or loads tray files through the model's plugin delegate. The two pan lists are
 * recomputed from Model.Tray on every read, and the constructor subscribes to the model's
 * PropertyChanged so that a TrayPanLocationChanged notification re-raises both. Saving and loading
 * show file dialogs through ModalDialogSentinel wrappers, which take a default result provider
 * from a located singleton. A failed load puts back a cloned copy of the tray taken before
 * loading, and CloseView hands control back to the application service's previous context.
 */
using System.Collections.Generic;
using System.Linq;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Common.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using System.Windows.Input;
using System.ComponentModel;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    public class TrayConfigViewModel : ViewModel<ITestService>, ITrayConfigViewModel
    {

        private INotificationService _notificationService;
        private IApplicationService _applicationService;


        public TrayConfigViewModel()
        {
            _notificationService = Resolve<INotificationService>();
            _applicationService = Resolve<IApplicationService>();

            SaveToDisk = new StrongDelegateCommand<object>(OnSaveToDisk);
            LoadFromDisk = new StrongDelegateCommand<object>(OnLoadFromDisk);
            CloseView = new StrongDelegateCommand<object>(OnCloseView);
            // need this so that ui keeps up with refernce pan position
            Model.PropertyChanged += TestService_PropertyChanged;
        }

        public ICommand SaveToDisk { get; protected set; }

        public ICommand LoadFromDisk { get; protected set; }

        public ICommand CloseView { get; protected set; }

        public List<IThermalPan> ReferencePans
        {
            get
            {
                // A null tray yields empty lists rather than null, so bindings always get a list.
                if (Model.Tray == null)
                {
                    return new List<IThermalPan>();
                }
                // Pans in neither the Reference nor the Sample position appear in neither list.
                return Model.Tray.Where(pan => pan.SensorPosition == MercurySensorLocation.Reference).ToList();
            }
        }

        public List<IThermalPan> SamplePans
        {
            get
            {
                if (Model.Tray == null)
                {
                    return new List<IThermalPan>();
                }
                return Model.Tray.Where(pan => pan.SensorPosition == MercurySensorLocation.Sample).ToList();
            }
        }

        /// <summary>
        /// Called by command, prompt user to save the current configurations
        /// </summary>
        /// <param name="arg"></param>
        private void OnSaveToDisk(object arg)
        {
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.FileName = "Tray";
            saveFileDialog.DefaultExt = ".thermaltray";
            saveFileDialog.Filter = "Tray files (.thermaltray)|*.thermaltray";

            // The using block disposes the wrapper after the dialog returns.
            using (var wrapper = ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog(saveFileDialog))
            {
                // The result is a pair of the dialog result and the chosen file name; the last
                // delegate supplies a default result from the located provider.
                var r = wrapper.ShowDialog(
                        (res, dlg) => dlg.FileName,
                        () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider>()
                                   .MercuryCommonViewModels_ViewModel_TrayConfigViewModel_PromptSaveFileDialogOnSaveToDisk());

                var result = r.Item1;
                // Only OK writes the file; a cancelled dialog leaves the tray untouched.
                if (r.Item1 == System.Windows.Forms.DialogResult.OK)
                {
                    var file = r.Item2;
                    _notificationService.LogDebugMessage($"Tray file saved to disk: {file}");
                    // The debug line is logged before the save call, so it appears even if
                    // SaveTray fails.
                    Model.TriosPluginDelegate.SaveTray(Model.Tray, file);
                }
            }
        }
        
        ///This method is called when Load button is pressed in the view
        /// <summary>
        /// This method load the Tray File From disk location that user wants
        /// </summary>
        /// <param name="arg"></param>
        private void OnLoadFromDisk(object arg)
        {
            // Unlike saving, this uses the WPF OpenFileDialog, whose ShowDialog returns a nullable
            // bool, so the result is compared with true rather than with a DialogResult.
            var r = ModalDialogSentinel.WPF.WPFDialogWrapper.CreateFromFileDialog(new Microsoft.Win32.OpenFileDialog()).ShowDialog(
                dlg => dlg.Filter = "Tray files (.thermaltray)|*.thermaltray",
                (res, dlg) => dlg.FileName,
                () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider>()
                                   .MercuryCommonViewModels_ViewModel_TrayConfigViewModel_PromptOpenFileDialogOnLoadFromDisk());

            var result = r.Item1;
            var fileName = r.Item2;
            
            // Backup of the current tray; it stays empty when the dialog is cancelled.
            var tray = new List<IThermalPan>();

            if (result == true)
            {
                // Each pan is cloned so the backup holds its own pan objects, and a null tray
                // gives an empty backup.
                tray.AddRange((Model.Tray ?? Enumerable.Empty<IThermalPan>()).Select(pan => pan.Clone() as IThermalPan));
                _notificationService.LogDebugMessage($"Loading Tray File from disk: {fileName}");

                // Loads the samplemanager configuration from disk...can fail, so revert if it does
                if (!Model.TriosPluginDelegate.LoadTray(out List<IThermalPan> fromFile, fileName))
                {
                    // On failure the cloned backup becomes Model.Tray and fromFile is discarded.
                    Model.Tray = tray;
                    _notificationService.LogDebugMessage("Failed Loading Tray File from disk, reloading instrument tray");
                    return;
                }

                // On success the loaded list replaces the tray outright.
                Model.Tray = fromFile;
            }
        }

        /// <summary>
        /// Called by command, close the current tray Setup view
        /// </summary>
        /// <param name="arg"></param>
        private void OnCloseView(object arg)
        {
            _applicationService.ReturnToContext();
        }

        private void TestService_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only this property name refreshes the pan lists; other model changes are ignored
            // here.
            if (args.PropertyName == "TrayPanLocationChanged")
            {
                RaisePropertyChanged(nameof(ReferencePans));
                RaisePropertyChanged(nameof(SamplePans));
            }
        }
    }
}
