/*
 * Backs an instrument service page: it edits and applies the instrument serial number and display
 * type, clears selected instrument files, and reads, edits, saves, loads and prints GDM
 * calibration tables. GDM data goes from the instrument to the page through RefreshGDM, which
 * reads one table on a worker task and stores it twice: once as an editable grid collection and
 * once as an integer snapshot. The property setters post these assignments to the dispatcher. The
 * Apply command sends an edited grid back with SetCalibrationTable and then refreshes. CSV save
 * and print are built from the snapshots. CSV load writes every table for the instrument type and
 * then refreshes the current tab. The list of clearable files is rebuilt whenever the instrument,
 * its Cortex or its AutoSampler raises a relevant change, and Dispose removes those subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Forms;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.RenmeDor;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonViewModels;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using ICommand = System.Windows.Input.ICommand;
using CalroVex.Common.MercuryDeviceSupport;

using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
   /// <summary>
   /// Each command receives a parameter that selects the action: a string key for Apply, CsvFile
   /// and Reset, or a MercuryKnownFileType for Reset. Model is the instrument supplied by the base
   /// view model, and every instrument call below goes through it.
   /// </summary>
   internal class CommonServicePageViewModel : ViewModel<IMercuryInstrument>, ICommonServicePageViewModel
   {
      /// <summary>
      /// Resolved once in the constructor; used only for debug and button-press logging.
      /// </summary>
      private readonly INotificationService _notificationService;

      /// <summary>
      /// Bound to the page's tabs and passed to RefreshGDM after apply and load, so
      /// GDMCalibrationDataLoad casts it to GdmTable; index 0 means BaseNitrogen, 3 means
      /// SampleHelium and 7 means DryLine2Nitrogen.
      /// </summary>
      private int _selectedTabIndex;
      /// <summary>
      /// Null when no clearable file type is currently listed; RefreshInstrumentFileClearOptions
      /// keeps it either null or a member of InstrumentFileClearOptions.
      /// </summary>
      private MercuryKnownFileType? _selectedInstrumentFileClearFileType;

      /// <summary>
      /// Created once in the constructor and then only cleared and refilled in place, so any
      /// binding to this collection keeps the same instance.
      /// </summary>
      public ObservableCollection<MercuryKnownFileType> InstrumentFileClearOptions { get; private set; }

      public MercuryKnownFileType? SelectedInstrumentFileClearFileType
      {
         get { return _selectedInstrumentFileClearFileType; }
         set
         {
            _selectedInstrumentFileClearFileType = value;
            RaisePropertyChanged("SelectedInstrumentFileClearFileType");
         }
      }

      public int SelectedTabIndex
      {
         get { return _selectedTabIndex; }
         set
         {
            _selectedTabIndex = value;
            RaisePropertyChanged("SelectedTabIndex");
         }
      }

      /// <summary>
      /// The parameter is a string key naming what to send; CanApply decides when the command is
      /// enabled.
      /// </summary>
      public ICommand Apply { get; set; }

      /// <summary>
      /// Built without a can-execute predicate; OnReset accepts either the string "Tray" or a
      /// MercuryKnownFileType and ignores everything else.
      /// </summary>
      public ICommand Reset { get; private set; }

      /// <summary>
      /// Local editable copy of the serial number; it reaches the instrument only when Apply runs
      /// with "SerialNumber", and it is overwritten when the Cortex reports a new SerialNumber.
      /// </summary>
      public string InstrumentSerialNumber
      {
         get { return _instrumentSerialNumber; }
         set
         {
            _instrumentSerialNumber = value;
            RaisePropertyChanged("InstrumentSerialNumber");
         }
      }

      public ICalibrationService CalibrationService { get; private set; }

      public ISignalsService SignalService { get; private set; }
      public ITestService TestService { get; private set; }


      /// <summary>
      /// Parameter is "Save", "Load" or "Print"; it shares CanApply, which falls to its default
      /// case for these keys and so always enables them.
      /// </summary>
      public ICommand CsvFile { get; set; }

      /// <summary>
      /// Editable grid rows for the nitrogen table of sensor 1 on non-Sa instruments, or of sensor
      /// 4 on Sa instruments. Because the setter only queues the assignment with BeginInvoke, the
      /// getter can still return the old collection right after a set from a worker thread.
      /// </summary>
      public ObservableCollection<GdmCalTableRepresentation> BaseNitrogen
      {
         get { return _baseNitrogen; }
         set
         {
            // Make sure if the UI updates that it updates from the UI thread
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
                  _baseNitrogen = value;
                 RaisePropertyChanged("BaseNitrogen");
              }));
         }
      }

      /// <summary>
      /// Editable rows for sensor 1 helium; RefreshGDM fills it only on non-Sa instruments.
      /// </summary>
      public ObservableCollection<GdmCalTableRepresentation> BaseHelium
      {
         get { return _baseHelium; }
         set
         {
            // Make sure if the UI updates that it updates from the UI thread
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
                  _baseHelium = value;
                  RaisePropertyChanged("BaseHelium");
              }));
         }
      }

      /// <summary>
      /// Editable rows for sensor 0 nitrogen; RefreshGDM fills it only on non-Sa instruments.
      /// </summary>
      public ObservableCollection<GdmCalTableRepresentation> SampleNitrogen
      {
         get { return _sampleNitrogen; }
         set
         {
            // Make sure if the UI updates that it updates from the UI thread
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
                  _sampleNitrogen = value;
                  RaisePropertyChanged("SampleNitrogen");
              }));
         }
      }

      /// <summary>
      /// Editable rows for sensor 0 helium; RefreshGDM fills it only on non-Sa instruments.
      /// </summary>
      public ObservableCollection<GdmCalTableRepresentation> SampleHelium
      {
         get { return _sampleHelium; }
         set
         {
            // Make sure if the UI updates that it updates from the UI thread
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
                  _sampleHelium = value;
                  RaisePropertyChanged("SampleHelium");
              }));
         }
      }

      /// <summary>
      /// Editable rows for sensor 0 on Sa instruments, always nitrogen.
      /// </summary>
      public ObservableCollection<GdmCalTableRepresentation> WetLine1Nitrogen
      {
         get { return _wetLine1Nitrogen; }
         set
         {
            // Make sure if the UI updates that it updates from the UI thread
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
               _wetLine1Nitrogen = value;
               RaisePropertyChanged("WetLine1Nitrogen");
            }));
         }
      }

      /// <summary>
      /// Editable rows for sensor 1 on Sa instruments, always nitrogen.
      /// </summary>
      public ObservableCollection<GdmCalTableRepresentation> WetLine2Nitrogen
      {
         get { return _wetLine2Nitrogen; }
         set
         {
            // Make sure if the UI updates that it updates from the UI thread
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
               _wetLine2Nitrogen = value;
               RaisePropertyChanged("WetLine2Nitrogen");
            }));
         }
      }

      /// <summary>
      /// Editable rows for sensor 2 on Sa instruments, always nitrogen.
      /// </summary>
      public ObservableCollection<GdmCalTableRepresentation> DryLine1Nitrogen
      {
         get { return _dryLine1Nitrogen; }
         set
         {
            // Make sure if the UI updates that it updates from the UI thread
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
               _dryLine1Nitrogen = value;
               RaisePropertyChanged("DryLine1Nitrogen");
            }));
         }
      }

      /// <summary>
      /// Editable rows for sensor 3 on Sa instruments, always nitrogen.
      /// </summary>
      public ObservableCollection<GdmCalTableRepresentation> DryLine2Nitrogen
      {
         get { return _dryLine2Nitrogen; }
         set
         {
            // Make sure if the UI updates that it updates from the UI thread
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
               _dryLine2Nitrogen = value;
               RaisePropertyChanged("DryLine2Nitrogen");
            }));
         }
      }

      /// <summary>
      /// Snapshot of the table as last read from the instrument, with counts truncated to int.
      /// GatherGdmStrings uses it for CSV save and print, so unapplied grid edits never appear in
      /// those outputs. It is null when the last read returned no table, and the block is then
      /// skipped.
      /// </summary>
      public Dictionary<float, int> InstrumentBaseNitrogen
      {
         get { return _instrumentBaseNitrogen; }
         set
         {
            // Make sure if the UI updates that it updates from the UI thread
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
                  _instrumentBaseNitrogen = value;
                  RaisePropertyChanged("InstrumentBaseNitrogen");
              }));
         }
      }

      /// <summary>
      /// Snapshot of sensor 1 helium as read; printed and saved as channel 1 Helium on non-Sa
      /// instruments only.
      /// </summary>
      public Dictionary<float, int> InstrumentBaseHelium
      {
         get { return _instrumentBaseHelium; }
         set
         {
            // Make sure if the UI updates that it updates from the UI thread
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
                  _instrumentBaseHelium = value;
                  RaisePropertyChanged("InstrumentBaseHelium");
              }));
         }
      }

      /// <summary>
      /// Snapshot of sensor 0 nitrogen as read; printed and saved as channel 2 Nitrogen on non-Sa
      /// instruments only.
      /// </summary>
      public Dictionary<float, int> InstrumentSampleNitrogen
      {
         get { return _instrumentSampleNitrogen; }
         set
         {
            // Make sure if the UI updates that it updates from the UI thread
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
                  _instrumentSampleNitrogen = value;
                  RaisePropertyChanged("InstrumentSampleNitrogen");
              }));
         }
      }

      /// <summary>
      /// Snapshot of sensor 0 helium as read; printed and saved as channel 2 Helium on non-Sa
      /// instruments only.
      /// </summary>
      public Dictionary<float, int> InstrumentSampleHelium
      {
         get { return _instrumentSampleHelium; }
         set
         {
            // Make sure if the UI updates that it updates from the UI thread
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
                  _instrumentSampleHelium = value;
                  RaisePropertyChanged("InstrumentSampleHelium");
              }));
         }
      }

      /// <summary>
      /// Snapshot of Sa sensor 0; printed and saved as channel 3.
      /// </summary>
      public Dictionary<float, int> InstrumentWetLine1Nitrogen
      {
         get { return _instrumentWetLine1Nitrogen; }
         set
         {
            // Make sure if the UI updates that it updates from the UI thread
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
                  _instrumentWetLine1Nitrogen = value;
                  RaisePropertyChanged("InstrumentWetLine1Nitrogen");
              }));
         }
      }

      /// <summary>
      /// Snapshot of Sa sensor 1; printed and saved as channel 4.
      /// </summary>
      public Dictionary<float, int> InstrumentWetLine2Nitrogen
      {
         get { return _instrumentWetLine2Nitrogen; }
         set
         {
            // Make sure if the UI updates that it updates from the UI thread
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
                  _instrumentWetLine2Nitrogen = value;
                  RaisePropertyChanged("InstrumentWetLine2Nitrogen");
              }));
         }
      }

      /// <summary>
      /// Snapshot of Sa sensor 2; printed and saved as channel 5.
      /// </summary>
      public Dictionary<float, int> InstrumentDryLine1Nitrogen
      {
         get { return _instrumentDryLine1Nitrogen; }
         set
         {
            // Make sure if the UI updates that it updates from the UI thread
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
                  _instrumentDryLine1Nitrogen = value;
                  RaisePropertyChanged("InstrumentDryLine1Nitrogen");
              }));
         }
      }

      /// <summary>
      /// Snapshot of Sa sensor 3; printed and saved as channel 6.
      /// </summary>
      public Dictionary<float, int> InstrumentDryLine2Nitrogen
      {
         get { return _instrumentDryLine2Nitrogen; }
         set
         {
            // Make sure if the UI updates that it updates from the UI thread
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
                  _instrumentDryLine2Nitrogen = value;
                  RaisePropertyChanged("InstrumentDryLine2Nitrogen");
              }));
         }
      }

      /// <summary>
      /// Display type chosen on the page; it is sent only by Apply with "DisplayType", and the
      /// value read back from the Cortex is compared against it.
      /// </summary>
      public DisplayPanelTypes TypeToSend
      {
         get { return _typesToSend; }
         set
         {
            _typesToSend = value;
            RaisePropertyChanged("TypeToSend");
         }
      }

      public IApplicationService ApplicationService { get; private set; }

      private string _instrumentSerialNumber;
      /// <summary>
      /// Backing fields for the editable grids; they are assigned only inside the dispatcher
      /// callbacks of the matching setters.
      /// </summary>
      private ObservableCollection<GdmCalTableRepresentation> _baseNitrogen;
      private ObservableCollection<GdmCalTableRepresentation> _baseHelium;
      private ObservableCollection<GdmCalTableRepresentation> _sampleNitrogen;
      private ObservableCollection<GdmCalTableRepresentation> _sampleHelium;
      private ObservableCollection<GdmCalTableRepresentation> _wetLine1Nitrogen;
      private ObservableCollection<GdmCalTableRepresentation> _wetLine2Nitrogen;
      private ObservableCollection<GdmCalTableRepresentation> _dryLine1Nitrogen;
      private ObservableCollection<GdmCalTableRepresentation> _dryLine2Nitrogen;

      /// <summary>
      /// Backing fields for the read-back snapshots; RefreshGDM writes them through the setters and
      /// GatherGdmStrings reads them.
      /// </summary>
      private Dictionary<float, int> _instrumentBaseNitrogen;
      private Dictionary<float, int> _instrumentBaseHelium;
      private Dictionary<float, int> _instrumentSampleNitrogen;
      private Dictionary<float, int> _instrumentSampleHelium;
      private Dictionary<float, int> _instrumentWetLine1Nitrogen;
      private Dictionary<float, int> _instrumentWetLine2Nitrogen;
      private Dictionary<float, int> _instrumentDryLine1Nitrogen;
      private Dictionary<float, int> _instrumentDryLine2Nitrogen;

      private DisplayPanelTypes _typesToSend;

      /// <summary>
      /// The commands are built first, then the services are resolved, and only then is Model read;
      /// the file-clear collection must exist before RefreshInstrumentFileClearOptions, because
      /// that method starts by clearing it.
      /// </summary>
      public CommonServicePageViewModel()
      {
         // Apply and CsvFile share one predicate, so a key that CanApply does not recognise leaves
         // the command enabled.
         Apply = new StrongDelegateCommand<object>((p) => OnApply(p), CanApply);

         CsvFile = new StrongDelegateCommand<object>((p) => OnCsvFile(p), CanApply);
         Reset = new StrongDelegateCommand<object>(OnReset);

         _notificationService = Resolve<INotificationService>();
         ApplicationService = Resolve<IApplicationService>();
         CalibrationService = Resolve<ICalibrationService>();
         SignalService = Resolve<ISignalsService>();
         TestService = Resolve<ITestService>();

         // The serial number is seeded and tracked only if the instrument is connected and its
         // Cortex is online at construction time.
         if (Model.IsConnected && Model.Cortex.IsOnline)
         {
            InstrumentSerialNumber = Model.Cortex.SerialNumber;
            // Keeps the page's serial number in step when the instrument reports a new one, for
            // example after an Apply with "SerialNumber" succeeds.
            Model.Cortex.PropertyChanged += (sender, args) =>
            {
               if (args.PropertyName == "SerialNumber")
               {
                  InstrumentSerialNumber = Model.Cortex.SerialNumber;
               }
            };
         }

        // The same instance is kept for the life of the view model; later refreshes mutate it
        // rather than replacing it.
        InstrumentFileClearOptions = new ObservableCollection<MercuryKnownFileType>();
        RefreshInstrumentFileClearOptions();
        AttachInstrumentFileClearOptionListeners();
      }

      /// <summary>
      /// Handle the properties that can change that will show / hide the options in the dropdown
      /// </summary>
      private void AttachInstrumentFileClearOptionListeners()
      {
         // Without a model there is nothing to observe, and the option list simply stays as built.
         if (Model == null)
         {
            return;
         }

         // The instrument-level handler detects when the Cortex or AutoSampler object itself is
         // replaced, so the child subscriptions can be moved to the new objects.
         Model.PropertyChanged += this.Instrument_PropertyChanged;
         // Either child object may be absent; only those that exist are subscribed.
         if (Model.Cortex != null)
         {
            Model.Cortex.PropertyChanged += this.Cortex_PropertyChanged;
         }
         if (Model.AutoSampler != null)
         {
            Model.AutoSampler.PropertyChanged += this.AutoSampler_PropertyChanged;
         }
      }
      /// <summary>
      /// Mirrors the attach step handler for handler; it is called before re-attaching so that
      /// handling the same change twice does not leave two subscriptions on one object.
      /// </summary>
      private void DetachInstrumentFileClearOptionListeners()
      {
         if (Model == null)
         {
            return;
         }

         Model.PropertyChanged -= this.Instrument_PropertyChanged;
         if (Model.Cortex != null)
         {
            Model.Cortex.PropertyChanged -= this.Cortex_PropertyChanged;
         }
         if (Model.AutoSampler != null)
         {
            Model.AutoSampler.PropertyChanged -= this.AutoSampler_PropertyChanged;
         }
      }
      /// <summary>
      /// A replaced Cortex or AutoSampler needs fresh subscriptions and a fresh list, because the
      /// option filter is evaluated against the current Model.
      /// </summary>
      private void Instrument_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         if (e.PropertyName == "Cortex" || e.PropertyName == "AutoSampler")
         {
            DetachInstrumentFileClearOptionListeners();
            AttachInstrumentFileClearOptionListeners();
            RefreshInstrumentFileClearOptions();
         }
      }

      /// <summary>
      /// Only a change to the Cortex "Model" property triggers a rebuild; other Cortex changes are
      /// ignored here.
      /// </summary>
      private void Cortex_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         if (e.PropertyName == "Model")
         {
            RefreshInstrumentFileClearOptions();
         }
      }

      /// <summary>
      /// Only a change to AutoSampler availability triggers a rebuild of the options.
      /// </summary>
      private void AutoSampler_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         if (e.PropertyName == "IsAvailable")
         {
            RefreshInstrumentFileClearOptions();
         }
      }

      /// <summary>
      /// Rebuilds the visible file types and then fixes up the selection. A selection that is still
      /// listed is kept. Otherwise the first listed type is selected, and an empty list selects
      /// null. For example, if the selected type stops passing ShouldShow, the selection moves to
      /// whatever type now comes first.
      /// </summary>
      private void RefreshInstrumentFileClearOptions()
      {
         // Let's store off the original value they had selected
         var originalSelectedFile = this.SelectedInstrumentFileClearFileType;

         // Remove all entries
         this.InstrumentFileClearOptions.Clear();

         // Add back the ones that we want to show
         foreach (var fileType in ServicePageInstrumentFileClear.ClearableFileTypes)
         {
            // Each candidate from the fixed ClearableFileTypes list is filtered against the
            // current instrument, so the list order follows ClearableFileTypes.
            if (ServicePageInstrumentFileClear.ShouldShow(fileType, this.Model))
            {
               this.InstrumentFileClearOptions.Add(fileType);
            }
         }

         // Now we need to handle updating the selected value
         MercuryKnownFileType? selectedValue;
         // The original value is checked against the rebuilt list, not against the old one, so a
         // type that has just been hidden is not kept as the selection.
         if (originalSelectedFile.HasValue && InstrumentFileClearOptions.Contains(originalSelectedFile.Value))
         {
            selectedValue = originalSelectedFile;
         }
         else
         {
            if (InstrumentFileClearOptions.Count > 0)
            {
               selectedValue = InstrumentFileClearOptions[0];
            }
            else
            {
               selectedValue = null;
            }
         }
         this.SelectedInstrumentFileClearFileType = selectedValue;
      }

      /// <summary>
      /// The instrument objects outlive the page, so their event subscriptions would keep calling
      /// into this view model until they are detached here.
      /// </summary>
      public override void Dispose()
      {
         DetachInstrumentFileClearOptionListeners();

         base.Dispose();
      }

      /// <summary>
      /// With "Tray", writes the Tray file containing a single zero byte directly to the Cortex and
      /// replaces the test service's tray with the plugin default. With a file type, clears that
      /// file through WriteFile. Any other parameter does nothing.
      /// </summary>
      private void OnReset(object obj)
      {
         if (obj is string && (string) obj == "Tray")
         {
            // The tray path does its own busy check because it calls Cortex.WriteFile directly
            // instead of the WriteFile helper.
            if (this.Model.Cortex.InstrumentIsBusy)
            {
               TAMessageBox.Show(
                  "Instrument is busy, cannot change the tray until instrument is idle",
                  "Instrument Busy", MessageBoxIcon.Asterisk, "");
               return;
            }

            var file = new MercuryFile(MercuryKnownFileType.Tray);
            file.Data.Add((byte)0);
            this.Model.Cortex.WriteFile(file);
            ((ITestSupport)this.TestService).Tray = this.TestService.TriosPluginDelegate.GetDefaultTray();

            TAMessageBox.Show("The Tray has been reset to default, some tests may become invalid", 
               "Success", MessageBoxIcon.Asterisk, "");
         }
         else if (obj is MercuryKnownFileType)
         {
            // The type is checked with ShouldShow again at execution time, so a type that is no
            // longer offered is ignored without any message.
            MercuryKnownFileType selectedFile = (MercuryKnownFileType)obj;
            if(!ServicePageInstrumentFileClear.ShouldShow(selectedFile, this.Model))
            {
               return;
            }
            WriteFile(new MercuryFile(selectedFile));
            TAMessageBox.Show("File removed! Note: Strongly suggest restarting TRIOS to re-initialize correctly",
               "File Removed", MessageBoxIcon.Asterisk, "");
         }
      }

      /// <summary>
      /// A non-string argument becomes null through the "as" cast, matches no case, and returns
      /// true. The GDM keys need a GDM that exists and is online. "InstrumentSerial" depends on the
      /// Cortex being online.
      /// </summary>
      private bool CanApply(object arg)
      {
         switch (arg as string)
         {
            case "InstrumentSerial": // We can apply instrument serial
               {
                  return Model.Cortex.IsOnline;
               }
            case "ApplyBaseNitrogen":
            case "ApplySampleHelium":
            case "ApplyBaseHelium":
            case "ApplySampleNitrogen":
            case "ApplyWetLine1Nitrogen":
            case "ApplyWetLine2Nitrogen":
            case "ApplyDryLine1Nitrogen":
            case "ApplyDryLine2Nitrogen":
            {
               // A missing GDM disables the command, so ApplyGdmCalTableToInstrument can use
               // Model.GDM without a null check when it is reached through this command.
               if (Model.GDM == null)
               {
                  return false;
               }

               return Model.GDM.IsOnline;
            }
            default:
               return true;
         }
      }

      /// <summary>
      /// Handles Save, Load and Print of GDM calibration data; other strings or non-string
      /// parameters fall through the switch and do nothing.
      /// </summary>
      private void OnCsvFile(object obj)
      {
         switch (obj as string)
         {
            case "Save":
            {
               // The wrapper shows the dialog and returns the DialogResult together with the file
               // name, selected by the second lambda. The last lambda supplies the default-result
               // provider fetched from the modal dialog locator singleton.
               using (var dialogWrapperSaveFile = DialogWrapper.CreateFromCommonDialog(new SaveFileDialog()))
               {
                  var (result, fileName) = dialogWrapperSaveFile.ShowDialog(
                     dialog =>
                     {
                        dialog.Filter = @"CSV|*.csv";
                        dialog.Title = "Save GDM CSV file";
                     },
                     (res, dlg) => dlg.FileName,
                     () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider>().MercuryCommonViewModels_ViewModel_CommonServicePageViewModel_PromptSaveFileDialogOnCsvFile()
                  );
                  // Only OK writes a file; the message reflects SaveCsv's success flag.
                  if (result == DialogResult.OK)
                  {
                     _notificationService.LogDebugMessage("Saving Gdm CSV file");
                     TAMessageBox.Show(SaveCsv(fileName) ? "File Saved Successfully!" : "Failed to save the csv file",
                        "CalroVex TRIOS", MessageBoxIcon.Asterisk, "");

                  }
               }

               break;
            }
            case "Load":
            {
               // The open dialog is configured before it is wrapped, rather than through a
               // configure callback as the save branch does.
               var fileDialog = new OpenFileDialog();
               fileDialog.Filter = "CSV Files )*.csv)|*.csv";
               fileDialog.FilterIndex = 0;
               fileDialog.RestoreDirectory = true;

               using (var dialogWrapperOpenFile = DialogWrapper.CreateFromCommonDialog(fileDialog))
               {
                  var (result, fileName) = dialogWrapperOpenFile.ShowDialog(
                     (res, dlg) => dlg.FileName,
                     () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider>().MercuryCommonViewModels_ViewModel_CommonServicePageViewModel_PromptOpenFileDialogOnCsvFile()
                  );
                  // Cancelling returns without a message and without touching the instrument.
                  if (result != DialogResult.OK)
                     return;

                  // A true result means the file parsed and all the tables were sent; a parse
                  // failure sends nothing.
                  TAMessageBox.Show(LoadCsvFile(fileName) ? "Successfully loaded the csv file into the instrument": "Failed to load the csv file into the instrument",
                                "CalroVex TRIOS", MessageBoxIcon.Asterisk, "");
               }


               break;
            }
            case "Print":
            {
               // Prints the same text that Save writes, taken from the read-back snapshots.
               PrintGdmInfo();
               break;
            }
         }
      }

      /// <summary>
      /// Sends the CSV-formatted text to RalveNo.PrintList; the printer object is disposed once the
      /// call returns.
      /// </summary>
      private void PrintGdmInfo()
      {
         // Print the data to the printer
         using(var printer = new RalveNo())
         {
            printer.PrintList(true, GatherGdmStrings());
         }
      }

      /// <summary>
      /// Builds the CSV text that LoadCsvFile reads back: a header line, a blank line, then one
      /// "channel,gas,flowRate,counts" row per snapshot entry, with a blank line after each block
      /// except the last. For example, an InstrumentBaseNitrogen entry 10 → 2345 becomes
      /// "1,Nitrogen,10,2345". Channel numbers match the cases in LoadCsvFile.
      /// </summary>
      private string GatherGdmStrings()
      {
         // Write Header
         var response = new StringBuilder();
         // LoadCsvFile skips any line that contains this exact text, including the space before
         // "Counts", so the two strings must stay identical.
         response.AppendLine("Channel,Gas,Flow Rate, Counts");
         response.AppendLine();

         // Handle Base Nitrogen Sensor
         if (InstrumentBaseNitrogen != null)
         {
            foreach (var value in InstrumentBaseNitrogen)
            {
               response.AppendLine(string.Format("1,Nitrogen,{0},{1}", value.Key, value.Value));
            }

            response.AppendLine();
         }

         // Sa instruments write only Base Nitrogen as channel 1 plus channels 3 to 6; other types
         // write channels 1 and 2 with both gases. The type here comes from Model, while the load
         // and refresh paths read it from TestService.InstrumentService.
         if (Model.GetInstrumentType != MercuryInstrumentTypes.Sa)
         {
            // Handle Base Helium Sensor
            if (InstrumentBaseHelium != null)
            {
               foreach (var value in InstrumentBaseHelium)
               {
                  response.AppendLine(string.Format("1,Helium,{0},{1}", value.Key, value.Value));
               }

               response.AppendLine();
            }

            // Handle Sample Nitrogen
            if (InstrumentSampleNitrogen != null)
            {
               foreach (var value in InstrumentSampleNitrogen)
               {
                  response.AppendLine(string.Format("2,Nitrogen,{0},{1}", value.Key, value.Value));
               }

               response.AppendLine();
            }

            // Handle Sample Helium
            if (InstrumentSampleHelium != null)
            {
               foreach (var value in InstrumentSampleHelium)
               {
                  response.AppendLine(string.Format("2,Helium,{0},{1}", value.Key, value.Value));
               }

               response.AppendLine();
            }
         }
         else
         {
            // Handle WetLine1 Nitrogen
            if (InstrumentWetLine1Nitrogen != null)
            {
               foreach (var value in InstrumentWetLine1Nitrogen)
               {
                  response.AppendLine(string.Format("3,Nitrogen,{0},{1}", value.Key, value.Value));
               }

               response.AppendLine();
            }

            // Handle WetLine2 Nitrogen
            if (InstrumentWetLine2Nitrogen != null)
            {
               foreach (var value in InstrumentWetLine2Nitrogen)
               {
                  response.AppendLine(string.Format("4,Nitrogen,{0},{1}", value.Key, value.Value));
               }

               response.AppendLine();
            }

            // Handle DryLine1 Nitrogen
            if (InstrumentDryLine1Nitrogen != null)
            {
               foreach (var value in InstrumentDryLine1Nitrogen)
               {
                  response.AppendLine(string.Format("5,Nitrogen,{0},{1}", value.Key, value.Value));
               }

               response.AppendLine();
            }

            // Handle DryLine2 Nitrogen
            if (InstrumentDryLine2Nitrogen != null)
            {
               foreach (var value in InstrumentDryLine2Nitrogen)
               {
                  response.AppendLine(string.Format("6,Nitrogen,{0},{1}", value.Key, value.Value));
               }
            }
         }

         return response.ToString();
      }

      /// <summary>
      /// Parses the whole file into one dictionary per channel and gas, keyed by flow rate, before
      /// anything is sent. A short line, a field that does not parse, or a repeated flow rate
      /// within one table throws, and the method returns false with the instrument untouched. Lines
      /// whose channel or gas is not recognised are skipped. After parsing, every table for the
      /// instrument type is written, so a table absent from the file is sent as an empty
      /// dictionary.
      /// </summary>
      private bool LoadCsvFile(string fullFilePath)
      {
         _notificationService.LogDebugMessage("Loading csv into instrument gdm cal");

         var dictionary0Nitrogen = new Dictionary<float, float>();
         var dictionary0Helium = new Dictionary<float, float>();
         var dictionary1Nitrogen = new Dictionary<float, float>();
         var dictionary1Helium = new Dictionary<float, float>();
         var dictionaryWetLine1Nitrogen = new Dictionary<float, float>();
         var dictionaryWetLine2Nitrogen = new Dictionary<float, float>();
         var dictionaryDryLine1Nitrogen = new Dictionary<float, float>();
         var dictionaryDryLine2Nitrogen = new Dictionary<float, float>();

         // Parse the Data
         try
         {
            // The file is split on '\n' only; the trailing '\r' of Windows line endings is handled
            // by the skip test and by stripping it from the last field.
            var fileLines = File.ReadAllText(fullFilePath).Split('\n');
            foreach (var fileValue in fileLines)
            {
               // A line consisting of just "\r" is the blank separator written by
               // GatherGdmStrings; other whitespace-only lines are not skipped and fail in
               // float.Parse.
               if (fileValue.Contains("Channel,Gas,Flow Rate, Counts") ||
                   fileValue == "" ||
                   fileValue == Environment.NewLine ||
                   fileValue == "\r")
               {
                  // Skip the header line and blank lines, or hidden characters
                  continue;
               }

               var lineSplit = fileValue.Split(',');
               // Fields are indexed directly, so a line with fewer than four comma-separated
               // fields throws IndexOutOfRangeException and is caught below. For example,
               // "2,Helium,20,1500\r" gives flow 20 and counts 1500 on channel "2".
               var flowRate = float.Parse(lineSplit[2]);
               var counts = float.Parse(lineSplit[3].Replace("\r", ""));
               var channel = lineSplit[0];
               switch (channel)
               {
                  case "1":
                  {
                     // Channels 1 and 2 use the gas column; an unknown gas name falls through to
                     // the continue below and the line is dropped.
                     switch (lineSplit[1])
                     {
                        case "Nitrogen":
                        {
                           // Dictionary.Add throws on a duplicate flow rate, which aborts the
                           // whole load through the catch.
                           dictionary0Nitrogen.Add(flowRate, counts);
                           continue;
                        }
                        case "Helium":
                        {
                           dictionary0Helium.Add(flowRate, counts);
                           continue;
                        }
                     }
                     continue;
                  }
                  case "2":
                  {
                     switch (lineSplit[1])
                     {
                        case "Nitrogen":
                        {
                           dictionary1Nitrogen.Add(flowRate, counts);
                           continue;
                        }
                        case "Helium":
                        {
                           dictionary1Helium.Add(flowRate, counts);
                           continue;
                        }
                     }
                     continue;
                  }
                  case "3":
                  {
                     // Channels 3 to 6 ignore the gas column and are always stored as nitrogen.
                     dictionaryWetLine1Nitrogen.Add(flowRate, counts);
                     continue;
                  }
                  case "4":
                  {
                     dictionaryWetLine2Nitrogen.Add(flowRate, counts);
                     continue;
                  }
                  case "5":
                  {
                     dictionaryDryLine1Nitrogen.Add(flowRate, counts);
                     continue;
                  }
                  case "6":
                  {
                     dictionaryDryLine2Nitrogen.Add(flowRate, counts);
                     continue;
                  }
               }
            }
         }
         catch
         {
            return false;
         }

         _notificationService.LogDebugMessage("Setting GDM Calibration from read in values");

         // Sa instruments send nitrogen to sensors 0 to 4: channel 3 to sensor 0, 4 to 1, 5 to 2,
         // 6 to 3, and channel 1 to sensor 4. This matches GDMCalibrationDataLoad.
         if (TestService.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.Sa)
         {
            Model.GDM.SetCalibrationTable(2, CalibrationGasType.Nitrogen, dictionaryDryLine1Nitrogen);
            Model.GDM.SetCalibrationTable(3, CalibrationGasType.Nitrogen, dictionaryDryLine2Nitrogen);
            Model.GDM.SetCalibrationTable(4, CalibrationGasType.Nitrogen, dictionary0Nitrogen);
            Model.GDM.SetCalibrationTable(0, CalibrationGasType.Nitrogen, dictionaryWetLine1Nitrogen);
            Model.GDM.SetCalibrationTable(1, CalibrationGasType.Nitrogen, dictionaryWetLine2Nitrogen);
         }
         else
         {
            // Non-Sa instruments send channel 1 to sensor 1 and channel 2 to sensor 0, each with
            // nitrogen and helium tables.
            Model.GDM.SetCalibrationTable(1, CalibrationGasType.Nitrogen, dictionary0Nitrogen);
            Model.GDM.SetCalibrationTable(1, CalibrationGasType.Helium, dictionary0Helium);
            Model.GDM.SetCalibrationTable(0, CalibrationGasType.Nitrogen, dictionary1Nitrogen);
            Model.GDM.SetCalibrationTable(0, CalibrationGasType.Helium, dictionary1Helium);
         }

         // Only the table of the current tab is read back; the other grids and snapshots keep
         // their earlier contents until they are refreshed.
         RefreshGDM(SelectedTabIndex);

         return true;
      }

      /// <summary>
      /// Writes the GatherGdmStrings text to the chosen path, creating or overwriting the file; any
      /// exception from opening or writing returns false.
      /// </summary>
      private bool SaveCsv(string fileName)
      {
         try
         {
            using (var file = new StreamWriter(fileName))
            {
               // WriteLine adds one more line ending after text that already ends with one,
               // leaving an empty final line that LoadCsvFile skips.
               file.WriteLine(GatherGdmStrings());
            }
            return true;
         }
         catch
         {
            return false;
         }
      }

      /// <summary>
      /// Dispatches on the string key; a non-string parameter or an unknown key does nothing.
      /// </summary>
      private void OnApply(object obj)
      {
         switch (obj as string)
         {
            case "SerialNumber":
               {
                  _notificationService.LogDebugButtonPressMessage("Apply Instrument serial number button pressed from service page");
                  // Assigning the Cortex property is what sends the serial number to the
                  // instrument.
                  Model.Cortex.SerialNumber = InstrumentSerialNumber;
                  break;
               }
            case "ApplyBaseNitrogen":
               {
                  // Sends the edited grid, not the snapshot; the GdmTable value selects the sensor
                  // and gas through GDMCalibrationDataLoad.
                  ApplyGdmCalTableToInstrument(BaseNitrogen, GdmTable.BaseNitrogen);
                  break;
               }
            case "ApplyBaseHelium":
               {
                  ApplyGdmCalTableToInstrument(BaseHelium, GdmTable.BaseHelium);
                  break;
               }
            case "ApplySampleNitrogen":
               {
                  ApplyGdmCalTableToInstrument(SampleNitrogen, GdmTable.SampleNitrogen);
                  break;
               }
            case "ApplySampleHelium":
               {
                  ApplyGdmCalTableToInstrument(SampleHelium, GdmTable.SampleHelium);
                  break;
               }
            case "ApplyWetLine1Nitrogen":
               {
                  ApplyGdmCalTableToInstrument(WetLine1Nitrogen, GdmTable.WetLine1Nitrogen);
                  break;
               }
            case "ApplyWetLine2Nitrogen":
               {
                  ApplyGdmCalTableToInstrument(WetLine2Nitrogen, GdmTable.WetLine2Nitrogen);
                  break;
               }
            case "ApplyDryLine1Nitrogen":
               {
                  ApplyGdmCalTableToInstrument(DryLine1Nitrogen, GdmTable.DryLine1Nitrogen);
                  break;
               }
            case "ApplyDryLine2Nitrogen":
               {
                  ApplyGdmCalTableToInstrument(DryLine2Nitrogen, GdmTable.DryLine2Nitrogen);
                  break;
               }
            case "DisplayType": // specify the display type on the instrument
            {
               _notificationService.LogDebugButtonPressMessage("Apply Display Type = " + TypeToSend + " pressed from service page");
               // The property is read back right after the assignment, and any value other than
               // TypeToSend is reported as a failed send.
               Model.Cortex.DisplayType = TypeToSend;
               if (Model.Cortex.DisplayType != TypeToSend)
               {
                  TAMessageBox.Show("Failed to send the Display Type to the instrument.", "Failed to Send Message",
                                    MessageBoxIcon.Warning, "Look at the log for details.");
               }

               break;
            }
            case "DisplayTypeRefresh": // Refresh to know what display type the instrument is running
            {
               // Asks the Cortex to re-read the display type from the instrument; the result is
               // not copied into TypeToSend here.
               Model.Cortex.RefreshDisplayType();
               break;
            }
            case "ApplyRemoveCal":
               RemoveInstrumentSpecificCal();
               break;
         }
      }

      /// <summary>
      /// After a Yes confirmation, clears the calibration files named for the current instrument
      /// type, or clears the Cortex calibrations collection on Uniplex. It then clears four known
      /// file types for every type, shuts the instrument down and closes the main form. Any answer
      /// other than Yes leaves everything unchanged.
      /// </summary>
      private void RemoveInstrumentSpecificCal()
      {
         // The lambda passed to the message box supplies the default-result provider from the
         // modal dialog locator, as the file dialogs do.
         if (TAMessageBox.Show(
            "Are you sure you want to remove all TRIOS applied calibrations from the instrument? (Temperature, Room Temp, Weight etc.)  " +
            "TRIOS will CLOSE after the calibrations are cleared and the instrument will POWER OFF", "WARNING",
            MessageBoxButtons.YesNo, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider>().MercuryCommonViewModels_ViewModel_CommonServicePageViewModel_PromptPowerOffWarning(),
            MessageBoxIcon.Warning) == DialogResult.Yes)
         {

            switch (TestService.InstrumentService.GetInstrumentType)
            {
               case MercuryInstrumentTypes.Tga: // Tga Instrument
               {
                  // Each named file is cleared through WriteFile, which runs its own busy check
                  // and writes the file as a single zero byte.
                  WriteFile(new MercuryFile("BaselineCalibration.dat"));
                  WriteFile(new MercuryFile("Temperature.dat"));
                  WriteFile(new MercuryFile("RoomTemperature.dat"));
                  WriteFile(new MercuryFile("WeightCal.dat"));

                  WriteFile(new MercuryFile("BaselineCalibrationNew.dat"));
                  WriteFile(new MercuryFile("TemperatureNew.dat"));
                  WriteFile(new MercuryFile("RoomTemperatureNew.dat"));
                  WriteFile(new MercuryFile("WeightCalNew.dat"));
                  break;
               }
               case MercuryInstrumentTypes.Ddsc: // D-Dsc Instrument
               {
                  WriteFile(new MercuryFile("BaselineCalibration.dat"));
                  WriteFile(new MercuryFile("Temperature.dat"));
                  WriteFile(new MercuryFile("RoomTemperature.dat"));
                  WriteFile(new MercuryFile("WeightCalibration.dat"));
                  WriteFile(new MercuryFile("CellConstantCalibration.dat"));
                  WriteFile(new MercuryFile("HeatCapacityCalibration.dat"));
                  WriteFile(new MercuryFile("HeatFlowCalibration.dat"));
                  break;
               }
               case MercuryInstrumentTypes.Dsc: // Dsc Instrument
               {
                  WriteFile(new MercuryFile("HeatCapacity.dat"));
                  WriteFile(new MercuryFile("ReversingHeatCapacity.dat"));
                  WriteFile(new MercuryFile("CellConstant.dat"));
                  WriteFile(new MercuryFile("TzeroCal.dat"));
                  WriteFile(new MercuryFile("T1Cal.dat"));
                  WriteFile(new MercuryFile("T1CalQuadratic.dat"));
                  break;
               }
               case MercuryInstrumentTypes.Uniplex: // Uniplex instrument
               {
                  // Uniplex clears the Cortex calibration collection in memory instead of writing
                  // named files.
                  Model.Cortex.Calibrations.Clear();
                  break;
               }
               // Instrument types not listed here get only the four common clears that follow.
               default:
               {
                  break;
               }
            }

            // These clears run for every instrument type, including Uniplex and the default case.
            WriteFile(new MercuryFile(MercuryKnownFileType.Temperature));
            WriteFile(new MercuryFile(MercuryKnownFileType.RoomTemperature));
            WriteFile(new MercuryFile(MercuryKnownFileType.Weight));
            WriteFile(new MercuryFile(MercuryKnownFileType.Baseline));

            // The clears are all issued before ShutDown, and closing the main form then ends the
            // application.
            Model.Cortex.ShutDown();

            MainApp.App.MainForm.Close();
         }
      }

      /// <summary>
      /// Clears an instrument file by writing it with one zero byte appended to its Data. While the
      /// Cortex is busy it shows a message and returns without writing.
      /// </summary>
      private void WriteFile(MercuryFile file)
      {
         if (this.Model.Cortex.InstrumentIsBusy)
         {
            TAMessageBox.Show(
               "Instrument is busy, cannot write the file until instrument is idle",
               "Instrument Busy", MessageBoxIcon.Asterisk, "");
            return;
         }
         // The file is logged through its string conversion before the zero byte is appended.
         MainAppNotify.NotifyNoDialogDebug("Clearing file: " + file, null, false);

         file.Data.Add(0);
         this.Model.Cortex.WriteFile(file);
      }

      /// <summary>
      /// Maps a GdmTable value to the GDM sensor number and gas code, where 0 is nitrogen and 1 is
      /// helium, and callers cast the code to CalibrationGasType. Both outputs start at 0, so an
      /// unmapped table or an out-of-range index yields sensor 0 nitrogen. For example, on a non-Sa
      /// instrument index 3 (SampleHelium) gives sensor 0, gas 1; on Sa, index 0 (BaseNitrogen)
      /// gives sensor 4.
      /// </summary>
      private void GDMCalibrationDataLoad(int SelectedItem, out uint sensorNumber, out uint gasType)
      {
         sensorNumber = 0;
         gasType = 0;

         if (TestService.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.Sa)
         {
            switch ((GdmTable)SelectedItem)
            {
               // On Sa these three tables have no mapping of their own, so they keep the 0/0
               // defaults, which are also the WetLine1Nitrogen values.
               case GdmTable.BaseHelium:
               case GdmTable.SampleNitrogen:
               case GdmTable.SampleHelium:
               {
                  break;
               }

               case GdmTable.WetLine1Nitrogen:
               {
                  sensorNumber = 0;
                  gasType = 0;
                  break;
               }
               case GdmTable.WetLine2Nitrogen:
               {
                  sensorNumber = 1;
                  gasType = 0;
                  break;
               }
               case GdmTable.DryLine1Nitrogen:
               {
                  sensorNumber = 2;
                  gasType = 0;
                  break;
               }
               case GdmTable.DryLine2Nitrogen:
               {
                  sensorNumber = 3;
                  gasType = 0;
                  break;
               }
               case GdmTable.BaseNitrogen:
               {
                  sensorNumber = 4;
                  gasType = 0;
                  break;
               }
            }
         }
         else
         {
            // On non-Sa instruments the wet and dry line tables match no case and keep the 0/0
            // defaults, which are the SampleNitrogen values.
            switch ((GdmTable)SelectedItem)
            {
               case GdmTable.BaseNitrogen:
               {
                  sensorNumber = 1;
                  gasType = 0; // Nitrogen
                  break;
               }
               case GdmTable.BaseHelium:
               {
                  sensorNumber = 1;
                  gasType = 1; // Helium
                  break;
               }
               case GdmTable.SampleNitrogen:
               {
                  sensorNumber = 0;
                  gasType = 0; // Nitrogen
                  break;
               }
               case GdmTable.SampleHelium:
               {
                  sensorNumber = 0;
                  gasType = 1; // Helium
                  break;
               }
            }
         }
      }

      /// <summary>
      /// Starts a fire-and-forget task and returns immediately. The task reads one calibration
      /// table for the sensor and gas mapped from SelectedItem, then fills the matching grid and
      /// snapshot through the dispatcher-posting setters. A missing or offline GDM changes nothing.
      /// An exception inside the task is not observed by the caller.
      /// </summary>
      public void RefreshGDM(int SelectedItem)
      {
         System.Threading.Tasks.Task.Factory.StartNew(() =>
         {
                  if (Model.GDM == null)
                     return;
                  if (Model.GDM.IsOnline)
                  {
                     var holder = new Dictionary<float, float>();
                     uint sensorNumber;
                     uint gasType;
                     GDMCalibrationDataLoad((int)SelectedItem, out sensorNumber, out gasType);
                     // Only the one sensor and gas selected by the mapping is read per call.
                     holder = Model.GDM.GetCalibrationTable(sensorNumber, (CalibrationGasType)gasType);
                     // On Sa the target is chosen by sensor number alone. For example, a
                     // SelectedItem of 1 (BaseHelium) maps to sensor 0 and fills WetLine1Nitrogen.
                     if (TestService.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.Sa)
                     {
                        if (holder != null)
                        {
                           switch (sensorNumber)
                           {
                              case 0:
                              {
                                 WetLine1Nitrogen = CreateObservableFromDictionary(holder);
                                 InstrumentWetLine1Nitrogen = ConvertFloatValuesToInt(holder);
                                 break;
                              }
                              case 1:
                              {
                                 WetLine2Nitrogen = CreateObservableFromDictionary(holder);
                                 InstrumentWetLine2Nitrogen = ConvertFloatValuesToInt(holder);
                                 break;
                              }
                              case 2:
                              {
                                 DryLine1Nitrogen = CreateObservableFromDictionary(holder);
                                 InstrumentDryLine1Nitrogen = ConvertFloatValuesToInt(holder);
                                 break;
                              }
                              case 3:
                              {
                                 DryLine2Nitrogen = CreateObservableFromDictionary(holder);
                                 InstrumentDryLine2Nitrogen = ConvertFloatValuesToInt(holder);
                                 break;
                              }
                              case 4:
                              {
                                 BaseNitrogen = CreateObservableFromDictionary(holder);
                                 InstrumentBaseNitrogen = ConvertFloatValuesToInt(holder);
                                 break;
                              }
                           }
                        }
                        else
                        {
                           // A null table empties the grid and nulls the snapshot, so
                           // GatherGdmStrings then omits that block.
                           switch (sensorNumber)
                           {
                              case 0:
                              {
                                 WetLine1Nitrogen = new ObservableCollection<GdmCalTableRepresentation>();
                                 InstrumentWetLine1Nitrogen = null;
                                 break;
                              }
                              case 1:
                              {
                                 WetLine2Nitrogen = new ObservableCollection<GdmCalTableRepresentation>();
                                 InstrumentWetLine2Nitrogen = null;
                                 break;
                              }
                              case 2:
                              {
                                 DryLine1Nitrogen = new ObservableCollection<GdmCalTableRepresentation>();
                                 InstrumentDryLine1Nitrogen = null;
                                 break;
                              }
                              case 3:
                              {
                                 DryLine2Nitrogen = new ObservableCollection<GdmCalTableRepresentation>();
                                 InstrumentDryLine2Nitrogen = null;
                                 break;
                              }
                              case 4:
                              {
                                 BaseNitrogen = new ObservableCollection<GdmCalTableRepresentation>();
                                 InstrumentBaseNitrogen = null;
                                 break;
                              }
                           }
                        }
                     }
                     else
                     {
                        // On non-Sa sensor 0 is the sample sensor and sensor 1 the base sensor,
                        // and the gas code chooses between nitrogen and helium. For example,
                        // SelectedItem 0 gives sensor 1, gas 0, and fills BaseNitrogen and
                        // InstrumentBaseNitrogen.
                        if (holder != null)
                        {
                           switch (sensorNumber)
                           {
                              // Sample Sensor
                              case 0:
                              {
                                 if (gasType == 0) // Nitrogen
                                 {
                                    SampleNitrogen = CreateObservableFromDictionary(holder);
                                    InstrumentSampleNitrogen = ConvertFloatValuesToInt(holder);
                                 }
                                 else // Helium
                                 {
                                    SampleHelium = CreateObservableFromDictionary(holder);
                                    InstrumentSampleHelium = ConvertFloatValuesToInt(holder);
                                 }

                                 break;
                              }
                              // Ref Sensor
                              case 1:
                                 {
                                    if (gasType == 0) // Nitrogen
                                    {
                                       BaseNitrogen = CreateObservableFromDictionary(holder);
                                       InstrumentBaseNitrogen = ConvertFloatValuesToInt(holder);
                                    }
                                    else // Helium
                                    {
                                       BaseHelium = CreateObservableFromDictionary(holder);
                                       InstrumentBaseHelium = ConvertFloatValuesToInt(holder);
                                    }

                                    break;
                                 }
                           }
                        }
                        else
                        {
                           // The same null handling as on Sa: the grid becomes an empty collection
                           // and the snapshot becomes null.
                           switch (sensorNumber)
                           {
                              case 0:
                              {
                                 if(gasType == 0)
                                 {
                                    SampleNitrogen = new ObservableCollection<GdmCalTableRepresentation>();
                                    InstrumentSampleNitrogen = null;
                                 }
                                 else
                                 {
                                    SampleHelium = new ObservableCollection<GdmCalTableRepresentation>();
                                    InstrumentSampleHelium = null;
                                 }

                                 break;
                              }
                              case 1:
                              {
                                 if (gasType == 0)
                                 {
                                    BaseNitrogen = new ObservableCollection<GdmCalTableRepresentation>();
                                    InstrumentBaseNitrogen = null;
                                 }
                                 else
                                 {
                                    BaseHelium = new ObservableCollection<GdmCalTableRepresentation>();
                                    InstrumentBaseHelium = null;
                                 }

                                 break;
                              }
                           }
                        }
                     }
                  }
               });
      }

      /// <summary>
      /// Produces one grid row per dictionary entry in enumeration order, truncating counts toward
      /// zero; for example 1234.9 becomes 1234.
      /// </summary>
      private ObservableCollection<GdmCalTableRepresentation> CreateObservableFromDictionary(Dictionary<float, float> dictionary)
      {
         var observable = new ObservableCollection<GdmCalTableRepresentation>();
         foreach (var value in dictionary)
         {
            observable.Add(new GdmCalTableRepresentation(value.Key, (int) value.Value));
         }
         return observable;
      }

      /// <summary>
      /// Keeps the flow-rate keys and truncates each count toward zero, for example -2.7 becomes
      /// -2; this matches the grid rows built from the same dictionary.
      /// </summary>
      private Dictionary<float, int> ConvertFloatValuesToInt(Dictionary<float, float> dictionary)
      {
         var originalValues = new Dictionary<float, int>();
         foreach (var value in dictionary)
         {
            originalValues.Add(value.Key, (int) value.Value);
         }
         return originalValues;
      }

      /// <summary>
      /// Resolves the sensor and gas for the table, rejects duplicate flow rates, converts the rows
      /// to a flow-to-counts dictionary and sends it. On success it reloads the current tab; on
      /// failure it only logs.
      /// </summary>
      private void ApplyGdmCalTableToInstrument(IEnumerable<GdmCalTableRepresentation> table, GdmTable selectedTable)
      {
         uint Sensor;
         uint Gas;
         GDMCalibrationDataLoad((int)selectedTable, out Sensor, out Gas);

         // Check to make sure they don't have duplicated flow rates
         var hasDuplicate = table.GroupBy(x => x.FlowRate).Any(g => g.Count() > 1);
         if(hasDuplicate)
         {
            TAMessageBox.Show(
               "Duplicate Flow Rate values found in the table.  Cannot apply to instrument. Please fix values and retry",
               "Invalid Values", MessageBoxIcon.Error, "");
            return;
         }

         // Integer ADC values are widened to float, the value type of the instrument's calibration
         // tables.
         var success = Model.GDM.SetCalibrationTable(Sensor, (CalibrationGasType)Gas, table.ToDictionary(k => k.FlowRate, v => (float)v.AdcValue));
         if (!success)
         {
            _notificationService.LogDebugMessage("Failed to send the GDM cal table to the instrument: Table: " + selectedTable.ToString(), true, null);
            return;
         }

         // The refresh reads the table for the current tab index, not necessarily the table that
         // was just applied.
         RefreshGDM(SelectedTabIndex);
      }

      /// <summary>
      /// Declaration order gives BaseNitrogen 0 through DryLine2Nitrogen 7; tab indices and the int
      /// casts in GDMCalibrationDataLoad depend on these values, so reordering the members changes
      /// which table a tab reads and writes.
      /// </summary>
      private enum GdmTable
      {
         BaseNitrogen,
         BaseHelium,
         SampleNitrogen,
         SampleHelium,
         WetLine1Nitrogen,
         WetLine2Nitrogen,
         DryLine1Nitrogen,
         DryLine2Nitrogen,
      }
   }
}
