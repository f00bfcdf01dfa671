/*
 * Handles ribbon commands for a Mercury instrument and saves, loads and clears its calibration
 * summaries. HandleCmd switches on the menu command string and calls the execution, application
 * and notification services, the instrument's Cortex, or the Prism region navigation helpers at
 * the bottom. Calibration summaries use one binary layout: an Int32 count, then for each summary
 * an Int32 calibration type followed by the body the summary writes through a
 * LegacyTriFileFormatWriter. SaveCalibrationSummaries and LoadCalibrationSummaries send that
 * buffer to the instrument's caldata file when the path is empty, or to a local file otherwise.
 * ClearCalibrationSummaries writes only a zero count, so a later load from the instrument returns
 * an empty list.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using Prism.Regions;
using Prism.Unity;

using CalroVex.AppCommonContainer;
using CalroVex.Common.General;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryDeviceSupport;
using CalroVex.PrismUtility;
using CalroVex.ThermalResources;
using CalroVex.Utils;

#endregion

namespace CalroVex.Mercury.General
{
  using System.Collections.Generic;
  using System.IO;
  using System.Windows.Forms;

  using Common.General.ModalDialogSentinel;
  using Common.ResultsHandler.InstrumentGeneral;

  using CommonComponents.ResultsHandler.InstrumentGeneral;

  using Immutable2;

  using Thermal.Mercury.InstrumentMercuryTypes;
  using Thermal.Mercury.InstrumentSupport;

  public abstract partial class TriosMercuryCommonInstrument : AppCommonInstrument, INavigationProvider,
                                                       IInstrumentDocumentSupport, IExecutionServiceErrorDelegate,
                                                       IExecutionServiceInstrumentDelegate,
                                                       ITestServiceTriosPluginDelegate,
                                                       IApplicationServiceTriosPluginDelegate, IService,
                                                       INotifyPropertyChanged, IDisposable, ICmdConsumer,
                                                       ICalibrationSummaryManagement, IVeryFastSerializableObjectFactory,
                                                       ISupportsInstrumentCalibration, IInstrumentDataSupport,
                                                       IFileTokens, ICalibrationServiceTriosPluginDelegate,
                                                       IInstrumentActivity, IInstrumentAutomation, IInstrControlProxy,
                                                       ISupportEndOfResultFileAction, IInstrumentInitialization,
                                                       IImageProvider
                                                       
  {
    #region Methods

    /// <summary>
    /// Returns false as soon as the current test's analysis template, report template or control
    /// chart path is invalid, and true when there is no current test. ControlStart uses the result
    /// to decide whether to ask the user before starting.
    /// </summary>
    private bool CheckBatching()
    {
      if (this.TheTestService.Current != null)
      {
        if (!this.TheTestService.Current.Templates.AnalysisTemplatePathValid)
        {
          return false;
        }

        if (!this.TheTestService.Current.Templates.ReportTemplatePathValid)
        {
          return false;
        }

        if (!this.TheTestService.Current.Templates.ControlChartPathValid)
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    ///   Handles a command issued from the ribbon
    /// </summary>
    /// <remarks>
    ///   Specialize if behavior is needed for an instrument type
    /// </remarks>
    /// <param name="mi">Menu item wrapper containing information on the command</param>
    public virtual bool HandleCmd(MenuItemWrapper mi)
    {
      // Stays false for any command not matched below, and for ToolsOptions when it is not
      // forwarded, so the caller can tell whether the command was consumed.
      bool result = false;
      switch (mi.MenuCmd)
      {
        case "DebugViewMode":
          // The Checked state of the toggle picks the view set: checked shows the debug views,
          // unchecked restores the user views.
          if (mi.Checked)
          {
            this.SwapInDebugViews();
          }
          else
          {
            this.SwapInUserViews();
          }

          result = true;
          break;
        case "ControlStart":
          this.TheNotificationService.LogDebugButtonPressMessage("Start sequence button pressed from the ribbon");

          // When any post-test template path is invalid, the run only starts if the Yes/No dialog
          // returns true; the lambda gives the dialog its default answer from the modal dialog
          // result provider.
          if (this.CheckBatching())
          {
            // The instrument passes itself as the command parameter, while ControlStop passes
            // null.
            this.TheExecutionService.Start.Execute(this);
          }
          else
          {
            if (TAMessageBox.ShowYesNOMessageBox(
              CalroVex.ThermalResources.Properties.Resources.Warning,
              CalroVex.CommonComponents.General.Properties.Resources.PostTestTemplateFilePathsAreInvalidContinueExperiment,
              () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_MercuryCommonContainer_ModalDialogDefaultResultProvider>().Mercury_General_Instrument_PostTestTemplateFilePathsAreInvalidContinueExperiment()))
            {
              this.TheExecutionService.Start.Execute(this);
            }
          }

          result = true;
          break;
        case "ControlStop":
          this.TheNotificationService.LogDebugButtonPressMessage("Stop Test button pressed from the ribbon");
          this.TheExecutionService.Stop.Execute(null);
          result = true;
          break;
        case "ToolsOptions":
          // Only the OptionsInformation parameter is handled, and only while the instrument is
          // disconnected; then the command is forwarded to the main application as a plain
          // ToolsOptions item. When connected, result stays false.
          if (mi.Parameter == "OptionsInformation")
          {
            this.TheNotificationService.LogDebugButtonPressMessage("Options button pressed from the ribbon");
            if(!this.TheMercuryInstrument.IsConnected)
            {
              var obj = MainApp.App as ICmdConsumer;
              obj.HandleCmd(new MenuItemWrapper("ToolsOptions"));
              result = true;
            }
          }
          break;
        case "TrayConfigButton":
          this.TheNotificationService.LogDebugButtonPressMessage("Tray config button pressed from the ribbon");
          this.TheApplicationService.DisplayTrayConfig();
          result = true;
          break;
        case "PreweighButton":
          this.TheNotificationService.LogDebugButtonPressMessage("Preweigh button pressed from the ribbon");
          this.TheApplicationService.MakeTarePreweighVisible(TarePreweigh._preweigh);
          result = true;
          break;
        case "AutoCalTestButton":
          this.TheNotificationService.LogDebugButtonPressMessage("Autocal test button pressed from the ribbon");
          this.PerformTestAutoCal();
          result = true;
          break;
        case "InstrumentShutdown":
          // Set before the dialog, so shutdown counts as handled whether the user confirms or
          // cancels.
          result = true;
          this.TheNotificationService.LogDebugButtonPressMessage("Shutdown instrument pressed from the ribbon");
          if (TAMessageBox.Show(
            CalroVex.ThermalResources.Properties.Resources.ShutdownTitle,
            CalroVex.ThermalResources.Properties.Resources.ShutdownVerification,
            MessageBoxButtons.YesNo, 
            MessageBoxIcon.Asterisk, 
            () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_MercuryCommonContainer_ModalDialogDefaultResultProvider>().Mercury_General_Instrument_PostShutdownVerification()) == DialogResult.Yes)
          {
            // The instrument is told to shut down before the application closes.
            this.TheMercuryInstrument.Cortex.ShutDown();
            this.TheApplicationService.CloseApp();
          }
          else
          {
            this.TheNotificationService.LogDebugMessage("User canceled shutdown");
          }

          break;
      }

      return result;
    }
    
    /// <summary>
    /// This overload handles no commands and always returns false.
    /// </summary>
    public bool HandleCmd(string cmd, string parameter)
    {
      return false;
    }

    /// <summary>
    /// Returns false without writing anything if serialization fails or the buffer is too large. An
    /// empty path targets the instrument's caldata file, and any other path is written as a local
    /// file.
    /// </summary>
    public bool SaveCalibrationSummaries(List<ICalibrationSummaryBase> summaries, string path = "")
    {
      try
      {
        byte[] buffer;
        int buffer_size;
        // Serialize all summaries to a list of bytes to write to disk
        using (var stream = new MemoryStream())
        {
          // leaveOpen is true so disposing the writer does not close the memory stream before its
          // bytes are copied out.
          using (var writer = new BinaryWriter(stream, new System.Text.UTF8Encoding(), true))
          {
            // Wraps the same BinaryWriter, so each summary body lands in the stream directly after
            // its type tag.
            using (var legacy_writer = new LegacyTriFileFormatWriter(writer, true))
            {
              this.TheNotificationService.LogDebugMessage("Writing " + summaries.Count + " summaries to disk");
              // Write number of summaries
              writer.Write(summaries.Count);
              foreach (var calibration in summaries)
              {
                // Write explicit type
                writer.Write((int)calibration.InstrumentResponse.CalibrationType);
                // The type tag written just before lets LoadCalibrationSummaries pick the right
                // derived reader for this body.
                calibration.Write(legacy_writer, null);
              }

              buffer = stream.ToArray();
              buffer_size = buffer.Length;
              this.TheNotificationService.LogDebugMessage("Wrote " + buffer_size + " bytes for summaries to disk");
              // The limit is 50,000,000 bytes; returning here happens before any instrument or
              // local write, so the existing caldata is left unchanged.
              if (buffer_size > 50000000)
              {
                this.TheNotificationService.LogDebugMessage("CANNOT SAVE CAL SUMMARIES: size is over 50 megs");
                return false;
              }
            }
          }
        }

        // Both null and empty select the instrument as the target.
        if (string.IsNullOrEmpty(path))
        {
          // Write file to instrument
          var instrument_file = new MercuryFile(MercuryKnownFileType._caldata);
          instrument_file.Data.AddRange(buffer);

          // A failed upload raises an alert notification without a dialog and returns false.
          if (this.TheMercuryInstrument.Cortex.WriteFile(instrument_file) == false)
          {
            MainAppNotify.NotifyNoDialog(NotificationLevel.Alert, 0010000,
                                     "Failed uploading Cal Summaries file to the instrument");
            return false;
          }
        }
        else
        {
          // The directory is created first because FileStream does not create missing folders.
          var dir_name = Path.GetDirectoryName(path);
          if(!Directory.Exists(dir_name))
          {
            Directory.CreateDirectory(dir_name);
          }
          
          try
          {
            // FileMode.Create replaces any existing file at this path with the new buffer.
            using (var file_stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
              file_stream.Write(buffer, 0, buffer_size);
            }
          }
          catch (Exception e)
          {
            // A failed local write is only logged to the debug log, unlike the outer catch, which
            // raises an alert.
            this.TheNotificationService.LogDebugMessage(
                                                        "Failed to save the caldata file locally: " +
                                                        e.InnerException);
            return false;
          }
        }
      }
      catch (Exception e)
      {
        // Catches failures from serialization, the instrument write and directory creation.
        MainAppNotify.NotifyNoDialog(NotificationLevel.Alert, 0010000,
                                     "Failed saving cal summaries file due to exception: " +
                                     e.InnerException);
        return false;
      }

      this.TheNotificationService.LogDebugMessage("Successfully Saved cal summary file, # summaries = " +
                                                           summaries.Count + (path == "" ? " Path: Instrument." : " Path: " + path));
      return true;
    }

    /// <summary>
    /// Replaces the instrument's caldata with a file that holds only an Int32 count of zero.
    /// No summary bodies are written.
    /// </summary>
    public bool ClearCalibrationSummaries()
    {
      // Only the instrument copy is changed; no local file is touched.
      try
      {
        MemoryStream stream;
        using (stream = new MemoryStream())
        {
          using (var writer = new BinaryWriter(stream))
          {
            // Write number of summaries
            writer.Write(0);
          }
        }

        var instrument_file = new MercuryFile(MercuryKnownFileType._caldata);
        // MemoryStream.ToArray still returns the contents after the stream is disposed, here the
        // four bytes of the zero count.
        instrument_file.Data.AddRange(stream.ToArray());

        if (this.TheMercuryInstrument.Cortex.WriteFile(instrument_file) == false)
        {
          MainAppNotify.NotifyNoDialog(NotificationLevel.Alert, 0010000,
                                     "Failed Clearing Cal Summaries on Instrument");
          return false;
        }
      }
      catch (Exception e)
      {
        MainAppNotify.NotifyNoDialog(NotificationLevel.Alert, 0010000,
                                     "Failed clearing cal summaries file due to exception: " +
                                     e.InnerException);
        return false;
      }

      // The logged count comes from the calibration service's AllCalibrations collection, not from
      // the zero just written.
      this.TheNotificationService.LogDebugMessage("Successfully Saved cal summary file, # summaries = " +
                                                           this.TheCalibrationService.AllCalibrations.Count);
      return true;
    }


    /// <summary>
    /// Reads the layout written by SaveCalibrationSummaries. A failed instrument read returns null,
    /// whereas a missing local file or a stream too short for a count returns an empty list, so
    /// callers must handle both.
    /// </summary>
    public List<CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase> LoadCalibrationSummaries(string path = "")
    {
      var result = new List<CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase>();
      BinaryReader reader;
      FileStream fs = null;
      MemoryStream ms = null;

      if (string.IsNullOrEmpty(path))
      {

        var instrument_file = new MercuryFile(this.TheMercuryInstrument, MercuryKnownFileType._caldata);
        if (this.TheMercuryInstrument.Cortex.ReadFile(instrument_file) == false)
        {
          MainAppNotify.NotifyNoDialog(NotificationLevel.Alert, 0010000,
                                     "Failed loading cal summaries from the instrument");
          return null;
        }

        // The instrument file's bytes are copied into a memory stream so both sources are read
        // through the same BinaryReader code.
        ms = new MemoryStream(instrument_file.Data.ToArray());
        reader = new BinaryReader(ms);
      }
      else
      {
        // A missing local file gives an empty list rather than null.
        if (!File.Exists(path))
        {
          this.TheNotificationService.LogDebugMessage("No cal summary file found");
          return new List<MercuryCommonCalibrationService.ICalibrationSummaryBase>();
        }

        fs = new FileStream(path, FileMode.Open);
        reader = new BinaryReader(fs);
      }

      // Check if there is anything in the file
      if (reader.BaseStream.Length < 4)
      {
        // Fewer than 4 bytes cannot hold the Int32 count, so both streams are closed and the empty
        // list is returned.
        if (ms != null)
        {
          ms.Close();
        }

        if (fs != null)
        {
          fs.Close();
        }

        this.TheNotificationService.LogDebugMessage("No calibration summary file found");
        return result;
      }

      // Read all summaries
      try
      {
        // A file written by ClearCalibrationSummaries holds 0 here, so the loop is skipped and an
        // empty list is returned.
        var num_summaries = reader.ReadInt32();
        this.TheNotificationService.LogDebugMessage("Reading " + num_summaries +
                                                             " Cal Summaries from file");
        for (var i = 0; i < num_summaries; i++)
        {
          // Read the explicit type of the calibration summary
          var res_type = (CalibrationTypes)reader.ReadInt32();

          // Store this position for debug output in case the caldata gets corrupted
          var pos = reader.BaseStream.Position;
          // A null result means the body for this type could not be read.
          var cal_summary = this.ReadDerivedCalSummary(res_type, reader);
          if (cal_summary != null)
          {
            // Size of the body just read; for the first record, pos is 8 after the count and type,
            // so a reader ending at 1208 logs 1200 bytes.
            var totalBytes = (reader.BaseStream.Position - pos);
            this.TheNotificationService.LogDebugMessage("Read summary: " + cal_summary.InstrumentResponse.CalibrationType + ", " + cal_summary.InstrumentResponse.GUID + ", " + cal_summary.Date + ", size: " + totalBytes + " bytes");
            result.Add(cal_summary);
          }
          else
          {
            this.TheNotificationService.LogDebugMessage("Failed reading " + res_type + " Cal Summary from disk.");

            // When a record fails, a summary is rebuilt from the calibration the instrument
            // reports for that type, if it has one.
            if (this.TheMercuryInstrument.Cortex.Calibrations.ContainsKey(res_type))
            {
              this.TheNotificationService.LogDebugMessage("Found " + res_type +
                                                                   " calibration on instrument, loading into our summary list");
              cal_summary = this.CreateCalSummaryFromInstrument(res_type);
              if (cal_summary != null)
              {
                result.Add(cal_summary);
              }
            }
          }
        }
      }
      catch (Exception e)
      {
        // An exception ends the loop, but summaries already added are kept and returned.
        this.TheNotificationService.LogDebugMessage(
                                                             "Failed to read at least one calibration summary from disk, Exception: " +
                                                             e.Message);
      }

      // Both streams are closed here, on success and after a caught read exception alike.
      if (ms != null)
      {
        ms.Close();
      }

      if (fs != null)
      {
        fs.Close();
      }

      return result;
    }

    /// <summary>
    /// Points the Scheduled, Design, Aborted and Status regions back at their user views, then lets
    /// the instrument type add its own views.
    /// </summary>
    protected virtual void SwapInUserViews()
    {
      // The region manager is resolved from the Unity container of the bootstrapper, which is cast
      // to UnityBootstrapper.
      var region_manager = ((IRegionManager) ((UnityBootstrapper)this.Bootstrapper).Container.TryResolve<IRegionManager>());
      region_manager.RequestNavigate("ScheduledRegion", "ScheduledView");
      region_manager.RequestNavigate("DesignRegion", "DesignView");
      region_manager.RequestNavigate("AbortedRegion", "AbortedView");
      region_manager.RequestNavigate("StatusRegion", "StatusView");
      this.LoadInInstrumentSpecificUserViews();
    }

    /// <summary>
    /// Navigates seven regions to debug views; FormRegion, DSCTableRegion and RunningTableRegion
    /// are not navigated by SwapInUserViews, and no instrument-specific hook is called here.
    /// </summary>
    protected virtual void SwapInDebugViews()
    {
      var region_manager = ((IRegionManager) ((UnityBootstrapper)this.Bootstrapper).Container.TryResolve<IRegionManager>());
      region_manager.RequestNavigate("ScheduledRegion", "DebugScheduledView");
      region_manager.RequestNavigate("DesignRegion", "DebugDesignView");
      region_manager.RequestNavigate("AbortedRegion", "DebugIncompleteView");
      region_manager.RequestNavigate("StatusRegion", "DebugStatusView");
      region_manager.RequestNavigate("FormRegion", "DebugFormView");
      region_manager.RequestNavigate("DSCTableRegion", "MultiDscTableView");
      region_manager.RequestNavigate("RunningTableRegion", "MultiDscRunningTableView");
    }
    #endregion
  }
}
