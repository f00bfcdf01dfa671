namespace Trios
{
   using System;
   using System.Collections.Generic;
   using System.IO;
   using System.Linq;
   using System.Net;
   using System.Windows.Forms;
   using System.ComponentModel;
   using System.Security.Cryptography;

   using CalroVex.Common.PublicInterfaces;
   using CalroVex.Common.PublicInterfaces.RestApi;
   using CalroVex.Common.TriosRestApi;
   using CalroVex.Utils;
   using CalroVex.Common.RenmeDor;
   using CalroVex.Common.Variables;
   using CalroVex.CommonComponents.Variables;
   using CalroVex.CommonComponents.ApplicationSupport.Instrument;



   using ResultsLib = CalroVex.Common.Analysis;
   using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
   using CalroVex.Common.PublicInterfaces.Utils.Enums;
   using CalroVex.RibbonSupport;
   using CalroVex.CommonComponents.ResultsHandler;


   public partial class EuphylliaAppWrap : IKeyedOptionsApp
   {
      /// <summary>
      /// When false, the next GetKeyedOptions call reloads the keys and rescans local key files.
      /// SetOnlineKeysProvider clears it to force that refresh.
      /// </summary>
      public Boolean UseKeyCache { get; set; }
      /// <summary>
      /// Notifies when the keyed options has changed
      /// </summary>
      public event EventHandler KeyedOptionsChanged { add { _keyedOptionsManager.KeyedOptionsChanged += value; } remove { _keyedOptionsManager.KeyedOptionsChanged -= value; } }

      /// <summary>
      /// Process the trios key files for enable new optional features
      /// </summary>
      /// <returns>A value represents enabled options</returns>
      private long ProcessTriosOptionKeyFiles()
      {
         // The result is the bitwise OR of the options from every unexpired key file. For example,
         // 0x1 and 0x4 give 0x5.
         long optionValue = 0;

         // Get the key files path
         String filepath = Prefs.GetApplicationDataPath(ApplicationDataScope.Local_User, "Keys");

         // check if the directory exists
         if (Directory.Exists(filepath))
         {
            // get all the takey files in the directory
            String[] filelist = Directory.GetFiles(filepath, "*" + DefaultKeyFileExtension);

            // With no key files, SetKeyedOptions is not called, so any stored hash is left as it
            // was.
            if (filelist.Length > 0)
            {
               // MinValue means no expiry found yet. The soonest expiry among the valid keys is
               // kept.
               DateTime nextExpire = DateTime.MinValue;
               DateTime fileExpire = default(DateTime);
               long tmpOpValue = 0;

               // check all the available key 
               foreach (string item in filelist)
               {
                  // The same variables are reused on each pass. They are used only when the read
                  // returns true.
                  if (Zuul.GetKeyFromFile(item, out fileExpire, out tmpOpValue))
                  {
                     // check expire date first so you can set next expire
                     if (fileExpire >= DateTime.Now)
                     {
                        // Expired keys add no options and do not affect nextExpire.
                        if (nextExpire == DateTime.MinValue || nextExpire > fileExpire)
                           nextExpire = fileExpire;

                        optionValue = optionValue | tmpOpValue;
                     }
                  }
               }

               // Persists the soonest expiry together with the combined value.
               SetKeyedOptions(nextExpire, optionValue);
            }
         }

         return optionValue;
      }

      /// <summary>
      /// Gets a string represents all the optional features, "No Options" for none
      /// </summary>
      /// <returns>String represents all optional features</returns>
      public String GetKeyedOptionsString()
      {
         // Get updated value
         long keyValue = GetKeyedOptions();
         // Calls GetKeyedOptions first, which may reload the keys when the cache flag is clear.
         return GetKeyedOptionsString(keyValue);
      }

      /// <summary>
      /// Gets a string represents all the optional features, "No Options" for none
      /// </summary>
      /// <returns>String represents all optional features</returns>
      public String GetKeyedOptionsString(long keyValue)
      {
         // Zero means no options and gives the resource text for none.
         String output = global::Trios.Properties.Resources.KeyNoOptions;

         if (keyValue != 0)
         {
            output = "";
            // -1 has all 64 bits set and is shown as "all enabled", not as a list.
            if (keyValue == -1)
            {
               output += global::Trios.Properties.Resources.KeyOptionAllBitsEnabled;
            }
            else
            {
               // Plain assignment is fine here because output is still empty at this point. This
               // is always the first item.
               if ((keyValue & (long)OptionalKeyBits.MolecularWeightDistribution) == (long)OptionalKeyBits.MolecularWeightDistribution)
                  output = global::Trios.Properties.Resources.KeyOptionMolecularWeightDistribution + Seperator;

               if ((keyValue & (long)OptionalKeyBits.FTRheology) == (long)OptionalKeyBits.FTRheology)
                  output = output + global::Trios.Properties.Resources.KeyOptionFTRheology + Seperator;

               if ((keyValue & (long)OptionalKeyBits.Guardian) == (long)OptionalKeyBits.Guardian)
                  output = output + global::Trios.Properties.Resources.KeyOptionGuardian + Seperator;

               // Kinetics is listed when either the basic or the advanced bit is set, so an
               // advanced key shows both entries.
               if ((keyValue & (long)OptionalKeyBits.Kinetics) == (long)OptionalKeyBits.Kinetics || (keyValue & (long)OptionalKeyBits.AdvancedKinetics) == (long)OptionalKeyBits.AdvancedKinetics)
                  output = output + global::Trios.Properties.Resources.KeyOptionKinetics + Seperator;

               if ((keyValue & (long)OptionalKeyBits.AdvancedKinetics) == (long)OptionalKeyBits.AdvancedKinetics)
                  output = output + global::Trios.Properties.Resources.KeyOptionAdvancedKinetics + Seperator;

               if ((keyValue & (long)OptionalKeyBits.Sollia) == (long)OptionalKeyBits.Sollia)
                  output = output + global::Trios.Properties.Resources.KeyOptionSollia + Seperator;

               if ((keyValue & (long)OptionalKeyBits.BendingDHRDMA) == (long)OptionalKeyBits.BendingDHRDMA)
                  output = output + global::Trios.Properties.Resources.KeyOptionDhrDmaBending + Seperator;

               if ((keyValue & (long)OptionalKeyBits.Scripting) == (long)OptionalKeyBits.Scripting)
                  output = output + global::Trios.Properties.Resources.KeyOptionScripting + Seperator;

               if ((keyValue & (long)OptionalKeyBits.AutopilotPython) == (long)OptionalKeyBits.AutopilotPython)
                  output = output + global::Trios.Properties.Resources.KeyOptionAutpilotPython + Seperator;

               if ((keyValue & (long)OptionalKeyBits.ContinuousOscillation) == (long)OptionalKeyBits.ContinuousOscillation)
                  output = output + global::Trios.Properties.Resources.KeyOptionContinuousOsc + Seperator;

               if ((keyValue & (long)OptionalKeyBits.DHRAxial) == (long)OptionalKeyBits.DHRAxial)
                  output = output + global::Trios.Properties.Resources.KeyOptionDHRAxial + Seperator;

               if ((keyValue & (long)OptionalKeyBits.PowderAnalysis) == (long)OptionalKeyBits.PowderAnalysis)
                  output = output + global::Trios.Properties.Resources.KeyOptionPowderAnalysis + Seperator;

               if ((keyValue & (long)OptionalKeyBits.DHROwch) == (long)OptionalKeyBits.DHROwch)
                  output = output + global::Trios.Properties.Resources.KeyOptionDhrOwch + Seperator;

               if ((keyValue & (long)OptionalKeyBits.DHRFastSampling) == (long)OptionalKeyBits.DHRFastSampling)
                  output = output + global::Trios.Properties.Resources.KeyOptionDhrFastSampling + Seperator;

               if ((keyValue & (long)OptionalKeyBits.TransientDataAcquisition) == (long)OptionalKeyBits.TransientDataAcquisition)
                  output = output + global::Trios.Properties.Resources.KeyOptionDhrTransientDataAcquisition + Seperator;

               // This label is fixed text rather than a resource. Its ", " ending must match
               // Seperator for the trimming below to remove it.
               if ((keyValue & (long)OptionalKeyBits.RestApiAccess) == (long)OptionalKeyBits.RestApiAccess)
                   output += "REST API, ";

               if ((keyValue & (long)OptionalKeyBits.ArbitraryWaveform) == (long)OptionalKeyBits.ArbitraryWaveform)
                  output = output + global::Trios.Properties.Resources.KeyOptionArbitraryWave + Seperator;

               if ((keyValue & (long)OptionalKeyBits.AresHighRateTransient) == (long)OptionalKeyBits.AresHighRateTransient)
                  output = output + global::Trios.Properties.Resources.KeyOptionAresHighRateTransient + Seperator;

               if ((keyValue & (long)OptionalKeyBits.AresSimultaneousDataAcq) == (long)OptionalKeyBits.AresSimultaneousDataAcq)
                  output = output + global::Trios.Properties.Resources.KeyOptionAresSimultaneousDataAcq + Seperator;

               if ((keyValue & (long)OptionalKeyBits.AresDMA_OSP) == (long)OptionalKeyBits.AresDMA_OSP)
                  output = output + global::Trios.Properties.Resources.KeyOptionAresDMA_OSP + Seperator;

               // Only one trailing separator is removed. For example, "A, B, " becomes "A, B".
               if (output.EndsWith(Seperator))
                  output = output.Substring(0, output.Length - Seperator.Length);
            }
         }

         return output;
      }

      /// <summary>
      /// Gets the key file's option value. Note that all the key file will be defreshed.
      /// </summary>
      /// <returns>A value represents options</returns>
      public long GetKeyedOptions()
      {
         // The reload happens once per cache reset. Later calls return the manager's current value
         // without touching disk.
         if (!UseKeyCache)
         {
            // The flag is set before the reload, so a nested call made during the reload does not
            // start another one.
            UseKeyCache = true;
            // always set this to be true to enable key refrsh
            _keyedOptionsManager.ReloadKeys(true);
            var localKeys = _keyedOptionsManager.GetLocalKeysFromFile();
            bool isGuardianLicensed = false;
            // Guardian counts as licensed when any single local key file carries its bit on its
            // own, apart from the combined value.
            foreach (var key in localKeys)
            {
               if ((key.Options & (long)OptionalKeyBits.Guardian) == (long)OptionalKeyBits.Guardian)
               {
                  isGuardianLicensed = true;
               }
            }
            _isGuardianLicensed = isGuardianLicensed;
         }

         // Returns the manager's combined value, which may include keys from the online provider.
         return _keyedOptionsManager.GetKeyedOptions();
      }

      public void SetOnlineKeysProvider()
      {
         // The provider is switched only for an online instrument that supplies keys. Clearing
         // UseKeyCache forces the next read to include its keys.
         if ((_instrument).IsOnline)
         {
            //try to cache instrument and make sure it is a key provider
            IOnlineKeysProvider keysProvider = _instrument as IOnlineKeysProvider;
            if (keysProvider != null)
            {
               _keyedOptionsManager.OnlineKeysProvider = keysProvider;
               UseKeyCache = false;
            }
         }
      }

      /// <summary>
      /// Set the keyed options date and value for a device
      /// </summary>
      /// <param name="nextExpire"></param>
      /// <param name="value"></param>
      public void SetKeyedOptions(DateTime nextExpire, long value)
      {
         // The stored hash is deleted unless a new one is written below.
         bool delete = true;

         if (value != 0)
         {
            // Get the key files path
            String filepath = Prefs.GetApplicationDataPath(ApplicationDataScope.Local_User, "Keys");

            // check if the directory exists
            if (Directory.Exists(filepath))
            {
               // get the directory
               DirectoryInfo d = new DirectoryInfo(filepath);
               long totalSize = 0;

               // fileList.Length counts every file in the folder, not just key files, while
               // totalSize sums only the key-file sizes.
               FileInfo[] fileList = d.GetFiles();

               // further more if no keys available
               if (fileList.Length > 0)
               {
                  foreach (FileInfo filItem in fileList)
                  {
                     // The name is lowercased before the match, so it only matches if
                     // DefaultKeyFileExtension is lowercase.
                     if (filItem.Name.ToLower().EndsWith(DefaultKeyFileExtension))
                        totalSize += filItem.Length;
                  }
                  // To perform security we check for the .takey, if they are
                  // missing we will not set the options.
                  if (totalSize > 0)
                  {
                     // Encrypt a string.
                     string InputText = Environment.MachineName + "|" + Environment.UserName + "|" + totalSize.ToString() + "|" + fileList.Length.ToString() + "|" + nextExpire.ToShortDateString() + "|" + value.ToString();
                     string EncryptedText = TRIOSHasher.Encrypt(InputText, PassPhrase, SaltValue, HashAlgorithm, 2, InitVector, KeySize);

                     // The encrypted text replaces any earlier value under UserKeyHashKey.
                     _prefs.SetUserSetting(UserKeyHashKey, EncryptedText);
                     delete = false;
                  }
               }
            }
         }

         // obviously not required for a file, but why write a file if no options
         if (delete)
            _prefs.DeleteUserSetting(UserKeyHashKey);
      }

      /// <summary>
      /// Determines whether the specified dynamic keyed options are available or not.
      /// It is not the same as "CanRunKeyedOptions", which needs an instrument serial number.
      /// </summary>
      /// <param name="options"></param>
      /// <returns></returns>
      public bool IsOptionKeysEnabled(long options)
      {
         // Compare
         return (GetKeyedOptions() & options) == options;
      }

      /// <summary>
      /// Load the instrument key from the local .takey
      /// </summary>
      public void LoadLocalStoredInstKeys()
      {
         // The map is rebuilt from scratch, so serials whose keys have expired or been removed
         // disappear.
         _instKeys.Clear();

         // Get the key files path
         IPreferences prefs = MainApp.App.Prefs;
         String filepath = prefs.GetApplicationDataPath(ApplicationDataScope.Local_User, "Keys");
         DateTime expireDate = default(DateTime);
         long optionVal = 0;

         // check if the directory exists
         if (Directory.Exists(filepath))
         {
            // get all the takey files in the directory
            string[] filelist = Directory.GetFiles(filepath, "*" + DefaultKeyFileExtension);

            foreach (var item in filelist)
            {
               // expireDate and optionVal are reused across files and are only read after a
               // successful GetKeyFromFile.
               if (Zuul.GetKeyFromFile(item, out expireDate, out optionVal))
               {
                  // Update instrument key
                  if (Zuul.ReadKeyFile(item, out _, out String instSN, out _))
                  {
                     // Check the expire date
                     if (expireDate > DateTime.Now)
                     {
                        AddKeyValueToInstrument(instSN, optionVal);
                     }
                  }
               }
            }
         }
      }

      private void AddKeyValueToInstrument(String instrSN, long keyValue)
      {
         // Several key files for one serial are merged by OR. For example, 0x2 and 0x8 give 0x0A.
         if (_instKeys.ContainsKey(instrSN))
         {
            _instKeys[instrSN] |= keyValue;
         }
         else
         {
            _instKeys[instrSN] = keyValue;
         }
      }

      /// <summary>
      /// Determines whether the specified common used keyed options are available for running manually/scripting/RestAPI, etc.
      /// CanRunAnalysis and all these could be the same
      /// </summary>
      /// <param name="option"></param>
      /// <returns></returns>
      public bool CanRunKeyedOptions(long option)
      {
         // No instrument is no key
         if (Instrument == null)
            return false;

         // Use GENERIC_INSTRUMENT for offline mode. updated 12/3/2018, all actions are against a real/semi-real instrument
         // If online, using the connected instrument
         string sn = Instrument.IsOnline ? Instrument.SerialNumber : KeyedOptionsManager.GenericInst;
         // Offline, the check runs against the generic instrument entry rather than any real
         // serial.
         return _keyedOptionsManager.CanRunKeyedOptions(sn, option);
      }


      public bool IsRestApiHttpListenerPermitted()
      {
         // The option bit must be present in the combined value before any per-instrument check is
         // made.
         if (_keyedOptionsManager == null || !IsOptionKeysEnabled((long)OptionalKeyBits.RestApiAccess))
            return false;

         // Offline start-up and having no online instrument both allow the listener on the
         // combined value alone.
         if (StartupParameters != null && StartupParameters.Offline)
            return true;

         if (Instrument == null || !Instrument.IsOnline)
            return true;

         string sn = Instrument.SerialNumber;
         // A blank serial cannot match a key, so the listener is refused.
         if (String.IsNullOrWhiteSpace(sn))
            return false;

         return _keyedOptionsManager.CanRunKeyedOptions(sn, (long)OptionalKeyBits.RestApiAccess);
      }

      /// <summary>
      /// Event sources may fire on a worker thread. The stop is posted to the UI thread and does
      /// not block the caller.
      /// </summary>
      private void OnKeyedOptionsChanged_RestApiRevalidation(object sender, EventArgs e)
      {
         if (InvokeRequiredForUI)
         {
            BeginInvokeForUI((Action)(() => StopRestApiIfListenerNotPermitted()));
         }
         else
         {
            StopRestApiIfListenerNotPermitted();
         }
      }

      private void Instrument_PropertyChanged_RestApiLicense(object sender, PropertyChangedEventArgs e)
      {
         // A null PropertyName means "all properties changed" and triggers a recheck. Any other
         // property that is not connection-related is ignored.
         if (e.PropertyName != null && e.PropertyName != "IsOnline" && e.PropertyName != "IsConnected" && e.PropertyName != "ConnectionState")
            return;

         OnKeyedOptionsChanged_RestApiRevalidation(sender, e);
      }

      /// <summary>
      /// After connect (or opening an offline .tri) SerialNumber often flips without firing <see cref="IKeyedOptionsApp.KeyedOptionsChanged"/>, and <see cref="KeyedOptionsManager"/>
      /// may still hold a stale <see cref="KeyedOptionsManager.OnlineKeysProvider"/>, so REST revalidation can lose feature option bits until the form is reloaded.
      /// </summary>
      private void HookRestApiLicenseInstrumentMonitoring()
      {
         // Removing the handler before adding it keeps exactly one subscription, even if this hook
         // runs again for the same instrument.
         if (_instrument is INotifyPropertyChanged instNotify)
         {
            instNotify.PropertyChanged -= Instrument_PropertyChanged_RestApiLicense;
            instNotify.PropertyChanged += Instrument_PropertyChanged_RestApiLicense;
         }
      }

      private void StopRestApiIfListenerNotPermitted()
      {
         // It only ever stops the service. Exceptions are swallowed so that a failed stop does not
         // break the event that triggered it.
         try
         {
            if (_restApiIntegration?.Service == null || !_restApiIntegration.Service.IsRunning)
               return;

            if (!IsRestApiHttpListenerPermitted())
            {
               _restApiIntegration.Stop();
            }
         }
         catch (Exception)
         {
            // eat
         }
      }

      /// <summary>
      /// Normalizes an instrument host or address for use as the REST API token audience.
      /// </summary>
      private static string NormalizeInstrumentHostForRest(string raw)
      {
         // Returns null for anything not usable as an audience. Callers then try the next source
         // or fall back to "offline".
         if (string.IsNullOrWhiteSpace(raw))
            return null;

         raw = raw.Trim();

         if (raw.Equals("localhost", StringComparison.OrdinalIgnoreCase))
            return null;

         if (raw.Equals("Offline", StringComparison.OrdinalIgnoreCase))
            return null;

         // A bare IPv4 or IPv6 address is returned as it is. This check comes before the port
         // split so IPv6 colons are not taken as a port.
         if (IPAddress.TryParse(raw, out _))
            return raw;

         int lastColon = raw.LastIndexOf(':');
         if (lastColon > 0 && lastColon < raw.Length - 1)
         {
            string portPart = raw.Substring(lastColon + 1);
            if (portPart.Length > 0 && portPart.All(char.IsDigit) && int.TryParse(portPart, out int port) && port > 0 && port <= 65535)
            {
               string hostPart = raw.Substring(0, lastColon);
               // The port is dropped only when the part before it is an IP address. Something like
               // "host:80" is left to the host-name check below.
               if (IPAddress.TryParse(hostPart, out _))
               {
                  return hostPart;
               }
            }
         }

         // Host names pass only if Uri calls them valid. Anything else gives null.
         if (Uri.CheckHostName(raw) != UriHostNameType.Unknown)
            return raw;

         return null;
      }

      private string ResolveRestApiInstrumentIpForJwtAudience()
      {
         try
         {
            // Offline uses a fixed audience.
            if (StartupParameters != null && StartupParameters.Offline)
            {
               return "offline";
            }

            // The start-up IP hint wins over the live connection point.
            if (StartupParameters != null)
            {
               var fromHint = NormalizeInstrumentHostForRest(StartupParameters.InstDotIP);
               if (fromHint != null)
               {
                  return fromHint;
               }
            }

            if (_instrument != null && _instrument.IsOnline)
            {
               var fromConn = NormalizeInstrumentHostForRest(_instrument.ConnectionPoint);
               if (fromConn != null)
               {
                  return fromConn;
               }
            }
         }
         catch
         {
            // eat, fall through
         }

         // Every failed path, including exceptions, ends with the same audience used offline.
         return "offline";
      }

      /// <summary>
      /// Call after live-instrument IP changes so the running REST API service uses the current instrument address.
      /// </summary>
      private void RefreshRestApiDiscoveryRegistrationIfRunning()
      {
         try
         {
            // Holds the same lock as creation, so the address is not refreshed on an integration
            // that is still being set up.
            lock (_restApiIntegrationGate)
            {
               if (_restApiIntegration?.Service == null || !_restApiIntegration.Service.IsRunning)
               {
                  return;
               }

               string ip = ResolveRestApiInstrumentIpForJwtAudience();
               _restApiIntegration.Service.RefreshInstrumentIpAddress(ip);
            }
         }
         catch (Exception)
         {
            // eat
         }
      }

      internal void TryCreateRestApiIntegrationWhenLicensed()
      {
         // Without the REST option the integration object is never created.
         if (!IsOptionKeysEnabled((long)OptionalKeyBits.RestApiAccess))
            return;

         lock (_restApiIntegrationGate)
         {
            // At most one integration is created. Later calls do nothing, even if the first one
            // was never started.
            if (_restApiIntegration != null)
               return;

            RestApiSettings restSettingsForCatch = null;
            try
            {
               var instrIp = ResolveRestApiInstrumentIpForJwtAudience();
               // The integration is assigned before settings are loaded. If start-up fails or is
               // refused, the object stays in place and is not created again.
               _restApiIntegration = new RestApiIntegration(instrIp);

               restSettingsForCatch = new RestApiSettings();
               restSettingsForCatch.Load(_prefs);

               if (restSettingsForCatch.Enabled)
               {
                  if (!IsRestApiHttpListenerPermitted())
                     return;

                  // Passing null for the allowed addresses when the list is empty lets the service
                  // use its own default.
                  _restApiIntegration.Initialize(
                     restSettingsForCatch.Port,
                     true,
                     restSettingsForCatch.AllowRemoteConnections,
                     restSettingsForCatch.AllowedIpAddresses.Count > 0 ? restSettingsForCatch.AllowedIpAddresses : null,
                     false,
                     null,
                     60);
               }
            }
            catch (Exception restPortEx)
            {
               // A listener access failure shows only when remote connections were requested. The
               // dialog is queued because the main form may not be ready yet.
               if (restSettingsForCatch != null && restSettingsForCatch.AllowRemoteConnections
                     && global::CalroVex.Common.TriosRestApi.Infrastructure.RestApiListenerErrors.IsListenerAccessDenied(restPortEx))
               {
                  QueueRestApiRemoteAccessDeniedDialogForUiReady();
                  NotifyNoDialog(NotificationLevel.Warning, 12903, Trios.Properties.Resources.RestApiSettings_RemoteAccessRequiresAdmin, restPortEx, false);
               }
            }
         }
      }

      internal void QueueRestApiRemoteAccessDeniedDialogForUiReady()
      {
         // Only sets a flag. ShowQueuedRestApiRemoteAccessDeniedDialogIfNeeded shows the dialog
         // later, once.
         _pendingRestApiRemoteAccessDeniedDialog = true;
      }

      internal void ShowQueuedRestApiRemoteAccessDeniedDialogIfNeeded()
      {
         if (!_pendingRestApiRemoteAccessDeniedDialog)
            return;

         // The flag stays set while there is no usable form, so the dialog is shown on a later
         // call.
         if (MainForm == null || MainForm.IsDisposed)
            return;

         // The flag is cleared before showing, so the message appears only once.
         _pendingRestApiRemoteAccessDeniedDialog = false;

         MessageBox.Show(
            MainForm,
            Trios.Properties.Resources.RestApiSettings_RemoteAccessRequiresAdmin,
            Trios.Properties.Resources.RestApiSettings_RemoteAccessRequiresAdminTitle,
            MessageBoxButtons.OK,
            MessageBoxIcon.Warning);
      }

      /// <summary>
      /// Determines whether the specified common used keyed options are available for running from the Mfg. app or not
      /// </summary>
      /// <param name="option"></param>
      /// <returns></returns>
      public bool CanRunKeyedOptionsFromMfg(long option)
      {
         // Compare
         return _keyedOptionsManager != null && _keyedOptionsManager.CanRunKeyedOptionsFromMfg(option);
      }

      #region IGeometryApp Members

      /// <summary>
      /// Gets the current instrument instance in the application.
      /// </summary>
      public IInstrument Instrument
      {
         get { return _instrument; }
      }

      /// <summary>
      /// Capability of loading different modalities ... eg tension loads into compression.
      /// </summary>
      /// <param name="instrumentType"></param>
      /// <returns></returns>
      public bool CanLoadProcedure(InstrumentType instrumentType)
      {
         bool ret;
         if (Instrument is IInstrumentRunExtended)
         {
            ret = ((IInstrumentRunExtended)Instrument).IsProcedureInstrumentTypeValid(instrumentType);
         }
         else
         {
            // Without the extended interface, only the same type is accepted, plus a test-chamber
            // two-pod-bar procedure on a DMA two-pod-bar instrument.
            ret = (instrumentType == Instrument.InstrumentType
                                           || Instrument.InstrumentType == InstrumentType.DmaTwoPodBar && instrumentType == InstrumentType.TestChamberTwoPodBar);

         }

         return ret;
      }

      /// <summary>
      /// Gets the offline instrument with the given type.
      /// </summary>
      /// <param name="type">The enumeration of the type of instrument desired.</param>
      /// <returns>
      /// An IInstrument instance for the offline instrument type requested.
      /// </returns>
      public IInstrument GetOfflineInstrument(InstrumentType type)
      {
         IInstrument instrument = null;
         // Instruments are cached per type. The list is created on the first request.
         if (_offlineInstruments != null)
         {
            foreach (IInstrument inst in _offlineInstruments)
            {
               if (inst.InstrumentType == type)
               {
                  instrument = inst;
                  break;
               }
            }
         }
         else
            _offlineInstruments = new List<IInstrument>();

         if (instrument == null)
         {
            instrument = InstrumentFactory.CreateInstrument(type);
            if (instrument != null)
            {
               // Only a successfully created instrument is cached. A type the factory returns null
               // for is tried again on every request.
               _offlineInstruments.Add(instrument);
            }
         }
         return instrument;
      }

      /// <summary>
      /// Dispose the instances of offline instruments.
      /// </summary>
      public void DisposeOfflineInstruments()
      {
         foreach (var inst in _offlineInstruments)
         {
            if (inst == null) continue;
            (inst as IDisposable)?.Dispose();
         }
      }

      public void ClearInstInfoCaches(bool clearAccessedData)
      {
      }
      #endregion

      #region IStatusBarHost Members

      /// <summary>
      /// Creates a new TAInstrument.Utils.StatusBarItem of the given type (Label or
      /// ProgressBar).
      /// </summary>
      /// <param name="itemType"></param>
      /// <returns></returns>
      public object CreateNewStatusBarItem(CalroVex.Utils.StatusBarItem itemType)
      {
         object retObj = null;
         // When there is no main form, a detached item is built with a null owner. Types other
         // than Label and ProgressBar give null.
         if (_theForm != null)
         {
            retObj = _theForm.CreateNewStatusBarItem(itemType);
         }
         else
         {
            switch (itemType)
            {
               case CalroVex.Utils.StatusBarItem.Label:
                  retObj = new StatusBar.StatusLabel(null);
                  break;
               case CalroVex.Utils.StatusBarItem.ProgressBar:
                  retObj = new StatusBar.ProgressBar(null);
                  break;
            }
         }

         return retObj;
      }


      /// <summary>
      /// adds an IOptionItem to the list
      /// </summary>
      /// <param name="itemToAdd">the item to add</param>
      public void AddOptionItem(IOptionItem itemToAdd)
      {
         if (OptionList != null)
         {
            // An item is added when it works offline, when the instrument is online, or when the
            // user level is at or below Operator.
            if ((itemToAdd.AvailableOffline || Instrument.IsOnline) || UserLevel <= UserLevels.Operator)
            {
               OptionList.Add(itemToAdd);
            }
         }
      }

      /// <summary>
      /// removes the IOptionItem to the list
      /// </summary>
      /// <param name="itemToRemove">the item to remove</param>
      public void RemoveOptionItem(IOptionItem itemToRemove)
      {
         if (OptionList != null) OptionList.Remove(itemToRemove);
      }

      #endregion

      #region IRibbonHost Members

      /// <summary>
      /// Objects are temporarily untyped to avoid circular dependecy on Divelements.DLL.
      /// </summary>
      /// <returns></returns>
      public object Ribbon
      {
         get
         {
            object ret = null;
            if (_theForm != null)
               ret = _theForm.Ribbon;
            return ret;
         }
      }

      /// <summary>
      /// given a tag, locate the control.
      /// </summary>
      /// <param name="tag"></param>
      /// <returns></returns>
      public CalroVex.RibbonSupport.IRibbonItem FindRibbonItem(string tag)
      {
         // Returns null when no widget has the given tag. Otherwise the widget is wrapped in a new
         // RibbonItem on each call.
         Divelements.SandRibbon.WidgetBase ctrl = SandRibbonUtilities.FindControl(Ribbon as Divelements.SandRibbon.Ribbon, tag);
         return ctrl != null ? new global::Trios.Ribbon.RibbonItem(ctrl) : null;
      }

      /// <summary>
      /// Activates the given ribbon context, if it exists.
      /// </summary>
      /// <param name="contextName"></param>
      public void ShowRibbonContext(string contextName)
      {
         Divelements.SandRibbon.Ribbon ribbonRef = Ribbon as Divelements.SandRibbon.Ribbon;
         ribbonRef.SetEditingContext(contextName);
      }

      #endregion

      /// <summary>
      /// Toggle the real time panel when the instrument provides real time data.
      /// </summary>
      public void ToggleRealTimePanel()
      {
         if (Instrument is IRealTimeProvider)
         {
            ToggleToolWindowViewState("RealTimePanel");
         }
      }

      #region IVariables Members

      /// <summary>
      /// Gets the instance of the variables handler in my memory.
      /// </summary>
      public IVariablesHandler VariablesHandler
      {
         get { return _variablesHandler; }
      }

      #endregion

      #region IDocViewApp events
      /// <summary>
      /// Occurs when the unit display names is changed.
      /// </summary>
      public event System.EventHandler UnitDisplayNamesChanged;

      /// <summary>
      /// Notifies the unit display names changed.
      /// </summary>
      public void NotifyUnitDisplayNamesChanged()
      {
         if (UnitDisplayNamesChanged != null)
            UnitDisplayNamesChanged(this, EventArgs.Empty);
      }
      #endregion

      #region IPythonScriptFormat Members

      /// <summary>
      /// Detach the event handlers from a context menu.
      /// </summary>
      /// <param name="contextMenu"></param>
      public void DetachContextMenu(ContextMenuStrip contextMenu)
      {
         EventFreeHelper.RemoveAllEventHandlers(contextMenu);

         // Handlers are removed from the menu, its top-level items and one level of sub-items.
         // Deeper sub-menus are not visited.
         foreach (var cm in contextMenu.Items)
         {
            if (cm is ToolStripMenuItem)
            {
               ToolStripMenuItem tsMenu = (ToolStripMenuItem)cm;
               EventFreeHelper.RemoveAllEventHandlers(tsMenu);
               if (tsMenu.HasDropDownItems)
               {
                  foreach (var subCm in tsMenu.DropDownItems)
                  {
                     EventFreeHelper.RemoveAllEventHandlers((ToolStripItem)subCm);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Uses the python script properties to build and attach a context menu.
      /// </summary>
      /// <param name="contextMenu"></param>
      public void AttachContextMenu(ContextMenuStrip contextMenu)
      {
         // A single builder is created lazily and shared by context menus and tool strips.
         if (_menuBuilder == null)
            _menuBuilder = new Trios.MenuCmd.EuphylliaMenuBuilder(this);
         _menuBuilder.AttachContextMenu(contextMenu);
      }

      /// <summary>
      /// Uses the python script properties to build and attach a tool strip.
      /// </summary>
      /// <param name="toolStrip"></param>
      public void AttachToolStrip(ToolStrip toolStrip)
      {
         if (_menuBuilder == null)
            _menuBuilder = new Trios.MenuCmd.EuphylliaMenuBuilder(this);
         _menuBuilder.AttachToolStrip(toolStrip);
      }
      #endregion
   }
}
