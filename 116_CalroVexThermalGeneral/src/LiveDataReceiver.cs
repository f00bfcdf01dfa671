using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.Text;

using CalroVex.XmlRpc;
using BaseInterface = CalroVex.XmlRpc.BaseInterface;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.ThermalGeneral.TAMethodEditor;
using CalroVex.ThermalGeneral.ExperimentHistory;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.Guardian;

using InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType;


namespace CalroVex.ThermalGeneral
{
	/// <summary>
	/// Receives a running experiment's data from the instrument and appends it to fInfo.fsSave.
	/// Each method below runs its polling loop until StopThread is set or no data comes back, so it
	/// is meant to run on its own thread.
	/// </summary>
	public class LiveDataReceiver
	{
		private const string InstrumentDataFile = "/home/operator/src/DamelvoTor/datafile.dsk";
		/// <summary>
		/// Bytes fetched or read from the start of the instrument file before the header is scanned
		/// for the data-start marker.
		/// </summary>
		private const int InstFileReadHeaderBytes = 8172;
		/// <summary>
		/// Upper bound on one transfer. It is rounded down to whole rows before use, so a block
		/// never ends partway through a row.
		/// </summary>
		private const int BlockSize = 131072;

		private readonly NGDataFileInfo fInfo;
		private readonly iiAccessor accessor;
		private bool receivingData;
		internal FileStream fs;
        internal BinaryReader reader;

		/// <summary>
		/// Volatile because another thread sets it through StopThread while the receive loops poll
		/// it.
		/// </summary>
		private volatile bool stopThread;

		public event EventHandler<RunningResultsEventArgs> ThermalRunningResultsReady;

		public bool ReceivingData { get { return receivingData; } }

		public bool StopThread
		{
			get { return stopThread; }
			set { stopThread = value; }
		}

        /// <summary>
        /// Set to true just before the results pane is asked to open the live data file. Nothing
        /// here ever sets it back to false.
        /// </summary>
        public static bool LiveDataReceiverLoadingDataFile
        {
            get;
            set;
        }

		#region Constructor

		public LiveDataReceiver(NGDataFileInfo fInfo, iiAccessor accessor)
		{
			this.fInfo = fInfo;
			this.accessor = accessor;
		}
		#endregion Constructor


        // 
        // Get current live data file from the instrument
        //
        public void GetLiveDataFromInstrument()
        {
            if (fInfo.Header == null || fInfo.Signals == null)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1127, ThermalResources.Properties.Resources.LiveDataReceiver_GetLiveDataFromInstrument_Cannot_get_live_data_because_live_data_file_infor_structure_has_not_been_initialized_correctly_);
                return;
            }

            if (fInfo.fsSave == null)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1128, ThermalResources.Properties.Resources.LiveDataReceiver_GetLiveDataFromInstrument_No_file_stream_has_been_created_to_save_live_data_to_a_file_);
                return;
            }

			try
			{
				byte[] fileContents = new byte[0];
                // The remote read may return a short file early in a run, so this keeps asking
                // until a full header has arrived. A null reply retries at once with no sleep, and
                // there is no limit on how many times it retries.
                while (fileContents.Length < InstFileReadHeaderBytes) //we need at least InstFileReadHeaderBytes to determine instrument file type
				{
					object xmlRpcResult = TAXmlRpcProxyBase.CallRemoteMethod("system.fileXfer", typeof(byte[]), accessor.Startup, InstrumentDataFile, 0, InstFileReadHeaderBytes);
					if (xmlRpcResult != null)
					{
						fileContents = BaseInterface.CastTo<byte[]>.From(xmlRpcResult);
						if (fileContents.Length < InstFileReadHeaderBytes)
							System.Threading.Thread.Sleep(100);
					}
				}

				int j = 0;

				// determine if this is an image file or a TGA.arv file
				NGDataFileInfo tmp = new NGDataFileInfo();
				// j is passed by reference only because the header parser needs it. Its value is
				// not used afterwards.
				InstrumentType type = tmp.GetFileInstrumentType(ref j, Encoding.UTF8.GetString(fileContents));
				if (type == InstrumentType.TGA)
				{
					int length = fileContents.Length;
					// Looks for the 0x0C byte that ends the header, starting at byte 300. Binary
					// data starts two bytes past it. In the other method, the byte between them
					// holds the column count.
					for (int i = 300; i < length; i++)
					{
						if (fileContents[i] == 0x0C)
						{
							// remember where the binary data starts
							fInfo.InstFileOffset = i + 2;
							break;
						}
					}
				}

				// If no marker was found, InstFileOffset is still zero, and the method returns
				// without streaming anything.
				if (fInfo.InstFileOffset == 0)
				{
					return;
				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1129, ex.Message, ex);
				return;
			}

			if (fInfo.PtsReceived < 0)
			{
				// we don't know how many points we have read so far.
				// set the receive pointer to -1 so that we will receive all the data from the very
				// beginning. Then the duplicated data points will be removed by SaveResultsInFile.
				fInfo.PtsReceived = 0;
			}
			else
			{
				// Resumes after the points already saved. Each point is 4 bytes per column; for
				// example, 100 points with 3 columns moves the offset by 1200 bytes.
				fInfo.InstFileOffset += (fInfo.PtsReceived) * 4 * fInfo.NumOfColumns;
			}

			// ensure the byte block size is an exact multiple of 4 rows
			// because if we try to get or save only a portion of a row, the points will end up being
			// interpreted wrongly.
            int numOfChannels = fInfo.NumOfColumns;
            // Integer division trims BlockSize to a whole number of rows. For example, with 3
            // columns: 131072 / 3 / 4 = 10922, and 10922 * 3 * 4 = 131064 bytes. Zero columns
            // throws DivideByZeroException here.
            fInfo.byteBlockSize = BlockSize / numOfChannels / 4 * numOfChannels * 4;


			if (fInfo.PtsReceived < 0)
				return;

			MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 1132, ThermalResources.Properties.Resources.LiveDataReceiver_GetLiveDataFromInstrument_The_live_data_receiving_thread_has_started_);

			try
			{
				receivingData = true;
				
				// no more files to get
				// keep trying 'til user says to stop
				while (!stopThread)
				{
					DateTime start = DateTime.Now;

                    // don't stop until we can't get any more data
					while (!stopThread)
					{
						// get the binary data and place it in our existing results data file
						byte[] byteBlock = BaseInterface.CastTo<byte[]>.From(TAXmlRpcProxyBase.CallRemoteMethod("system.fileXfer", typeof(byte[]), accessor.Startup, InstrumentDataFile, fInfo.InstFileOffset, fInfo.byteBlockSize));
						// An empty or null reply ends the whole thread. The finally block still
						// closes fsSave.
						if (byteBlock == null || byteBlock.Length == 0)
							return;

						fInfo.InstFileOffset += byteBlock.Length;
						fInfo.fsSave.Write(byteBlock, 0, byteBlock.Length);

						// A short block means the instrument has nothing more yet. Flush, notify,
						// then poll again after the one-second sleep.
						if (byteBlock.Length < fInfo.byteBlockSize)
						{
							break; // there's no more data right now
						}
						Thread.Sleep(20);
					}
					fInfo.fsSave.Flush();
					Trace.WriteLine(DateTime.Now - start);

					// notify listeners that data is ready to be read/graphed
					if (ThermalRunningResultsReady != null && iiAccessor.ShownNavigationContext == "Results")
						ThermalRunningResultsReady.Invoke(this, new RunningResultsEventArgs(-1, -1));

					// no more files to get
					// sleep for a while, then get the requested files again
					Thread.Sleep(1000);
				}
			}
			catch (ThreadStateException exte)
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1130, exte.Message, exte);
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1131, ex.Message, ex);
			}
			finally
			{
				receivingData = false;
				// The save stream is closed on every exit path, so this receiver cannot be
				// restarted with the same fInfo.
				fInfo.fsSave.Close();
			}
			MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 1134, ThermalResources.Properties.Resources.LiveDataReceiver_GetLiveDataFromInstrument_The_live_data_receiving_thread_has_ended_);
        }

		public void GetLiveDataFromInstrumentEx()
		{
			if (fInfo.Header == null || fInfo.Signals == null)
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1136,
					ThermalResources.Properties.Resources.LiveDataReceiver_GetLiveDataFromInstrument_Cannot_get_live_data_because_live_data_file_infor_structure_has_not_been_initialized_correctly_);
				return;
			}

            // In share mode no save stream is required. The finally block checks fsSave for null
            // before closing it.
            if (!TAXmlRpcProxyBase.UseInstrumentShare)
            {
                if (fInfo.fsSave == null)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1137,
                        ThermalResources.Properties.Resources.LiveDataReceiver_GetLiveDataFromInstrument_No_file_stream_has_been_created_to_save_live_data_to_a_file_);
                    return;
                }
            }

			// let's get delected by some other process
			Thread.Sleep(1000);

            string destFileName = "";
            // Opens the destination file in the results pane only when results are showing.
            // Otherwise destFileName stays empty and shows up that way in the trace below.
            if (iiAccessor.LiveData != null && iiAccessor.ShownNavigationContext == "Results")
            {
                destFileName = ProcedureHistoryAccessor.TransferDataFile(iiAccessor.LiveData.Procedure,
                    iiAccessor.LiveData.ExperimentStartTime, MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.EnforceFileVersioning));
                if(String.IsNullOrEmpty(destFileName))
                {
                    System.Diagnostics.Trace.WriteLine(">>>> Cannot resolve the dest file name and end of the LiveDataReceiveThread thread.");
                    return;
                }

				LiveDataReceiverLoadingDataFile = true;
				// Runs on the UI thread because it touches controls.
				MainApp.App.InvokeForUI(new OpenLiveDataFileDelegate(iiAccessor.OpenLiveDataFileInresultsPane), destFileName);

                System.Diagnostics.Trace.WriteLine(
                    String.Format(">>>> LiveDataReceiver Loads file {0}({1}) by LiveDataReceiveThread thread.", destFileName, DateTime.Now.Ticks));
            }

			bool use_ARV = false;

			string sourceFileName = fInfo.DataFileName;
			// Despite its name, use_ARV is true when the original file exists, and false when the
			// name was switched to .arv.
			if (!File.Exists(sourceFileName))
			{
				sourceFileName = sourceFileName.Replace(".dsk", ".arv");
			}
			else
				use_ARV = true;

			int numOfColumns = 0;

			// FileShare.ReadWrite lets the instrument side keep writing while this file is read.
			fs = new FileStream(sourceFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			reader = new BinaryReader(fs);
            string procTestType;
            Guid curProcGuid;
			string sendNotification = string.Empty;

			try
			{
				if (!use_ARV)
				{
					byte[] fileContents = new byte[InstFileReadHeaderBytes];
					
					int counter = 0;
					// A short read retries from the start of the file until a full header is
					// available.
					while (counter < InstFileReadHeaderBytes)
					{
						reader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
						counter = reader.Read(fileContents, 0, fileContents.Length);
						if (counter < InstFileReadHeaderBytes)
							System.Threading.Thread.Sleep(100);
					}

					int length = fileContents.Length;
					for (int i = 300; i < length; i++)
					{
						if (fileContents[i] == 0x0C)
						{
							// remember where the binary data starts
							fInfo.InstFileOffset = i + 2;
							// remember the number of points per pass
							numOfColumns = (int)fileContents[(i + 1)];
							break;
						}
					}
					if (fInfo.InstFileOffset == 0)
					{
						reader.Close();
						fs.Close();
						return;
					}
				}
				else
				{
					// for .ARV file type
					fInfo.InstFileOffset = (int)(fInfo.BinaryDataPosition) + 2;
					// For this file type, the data start and column count come from the
					// already-parsed file info, not from a header scan.
					numOfColumns = (int)fInfo.NumOfColumns;
				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1129, ex.Message, ex);
				reader.Close();
				fs.Close();
				return;
			}

			if (fInfo.PtsReceived < 0)
			{
				// we don't know how many points we have read so far.
				// set the receive pointer to -1 so that we will receive all the data from the very
				// beginning. Then the duplicated data points will be removed by SaveResultsInFile.
				fInfo.PtsReceived = 0;
			}
			else
			{
				// This step uses fInfo.NumOfColumns, not the numOfColumns read from the header.
				fInfo.InstFileOffset += (fInfo.PtsReceived) * 4 * fInfo.NumOfColumns;
			}

			MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 1133, ThermalResources.Properties.Resources.LiveDataReceiver_GetLiveDataFromInstrument_The_live_data_receiving_thread_has_started_);

			try
			{
			procTestType = iiAccessor.GetProcedureTestType(fInfo.Procedure);
			curProcGuid = new Guid(fInfo.ProcGuid);
            //Add procedure to list if auto calibrations are a part of the procedure
			if (procTestType.Contains("CalibrationTypes") || procTestType.Contains("ModulatedTypes.RevHeatCapacity") || procTestType.Contains("StandardTypes.VerifyTemp") || procTestType.Contains("StandardTypes.CuriePoint"))
			{
				iiAccessor.autoCalProcList.Add(curProcGuid);
				iiAccessor.autoCalCurrentType = procTestType;

				object oNextProc = iiAccessor.GetProcedureList(accessor.GetSequence("ExperimentQueue", true));
				// Gets item 1 of the experiment queue, used only for the debug message below.
				object oNextRunProc = iiAccessor.CollectionGetItem(oNextProc, 1);
				if (accessor.AutoCal != null)
				{
					MainAppNotify.NotifyNoDialogDebug("AutoCalQueue: Next Run type = " + ((oNextRunProc != null) ? iiAccessor.GetProcedureTestType(oNextRunProc) : "Empty")
					+ " Current Run type = " + ((iiAccessor.autoCalCurrentType != null) ? iiAccessor.autoCalCurrentType : "Unknown")
					+ " List of Guids = " + ((iiAccessor.autoCalProcList.Count == 0) ? "None" : string.Join(",", iiAccessor.autoCalProcList.ToArray())));
				}

				//Place to update ui to true and false while running auto cal flow.
				object oTest = iiAccessor.GetObjectField("Test", fInfo.Procedure);
				List<ControlObj> procControlList = TAMethodHelper.GetLayoutObjects(oTest);

				foreach(ControlObj co in procControlList)
				{
					if (co.Name == "C_DoAutoCal")
					{
						// If several controls share this name, the last one wins. If none matches,
						// the previous value stays.
						iiAccessor.autoCalEnabled = co.Checked;
					}
				}

				if (procTestType.Contains("StandardTypes.VerifyTemp") || procTestType.Contains("StandardTypes.CuriePoint"))
				{
					foreach(ControlObj co in procControlList)
					{
						if (co.Name == "C_CalibrateCheckBox")
						{
							iiAccessor.autoCalOnVerFailCalibration = co.Checked;
						}
						if (co.Name == "L_VerificationCriteria")
						{
							if(procTestType.Contains("StandardTypes.VerifyTemp"))
							{
								if(co.Text != "")
								{
									// The criteria text holds temperature~enthalpy. Text without
									// '~' throws IndexOutOfRangeException on the second field.
									string[] verificationCriteria = co.Text.Split('~');
									iiAccessor.autoCalVerificationTemperature = double.Parse(verificationCriteria[0], System.Globalization.CultureInfo.InvariantCulture);
									iiAccessor.autoCalVerificationEnthalpy = double.Parse(verificationCriteria[1], System.Globalization.CultureInfo.InvariantCulture);
								}
							}
							else
								iiAccessor.autoCalVerificationTemperature = double.Parse(co.Text, System.Globalization.CultureInfo.InvariantCulture);
						}
					}
				}
			}

			// Same whole-row rounding as above. A header that yields zero columns throws here.
			fInfo.byteBlockSize = BlockSize / numOfColumns / 4 * numOfColumns * 4;
			}
			catch
			{
				reader.Close();
				fs.Close();
				throw;
			}

			DateTime startTime;

			if (fInfo.PtsReceived < 0)
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 1135, ThermalResources.Properties.Resources.LiveDataReceiver_GetLiveDataFromInstrument_The_live_data_receiving_thread_has_ended_);
				return;
			}

			try
			{
				receivingData = true;
				if (!use_ARV)
				{
					reader.BaseStream.Seek(fInfo.InstFileOffset, System.IO.SeekOrigin.Begin);
					// don't stop until we can't get any more data
					while (!stopThread)
					{
						startTime = DateTime.Now;

						// don't stop until we can't get any more data
						while (!stopThread)
						{
							// ReadBytes returns fewer bytes at the current end of file. Zero bytes
							// ends the thread.
							byte[] byteBlock = reader.ReadBytes(fInfo.byteBlockSize);

							if (byteBlock.Length == 0)
								return;

							fInfo.InstFileOffset += byteBlock.Length;
							fInfo.fsSave.Write(byteBlock, 0, byteBlock.Length);

							if (byteBlock.Length < fInfo.byteBlockSize)
							{
								break; // there's no more data right now
							}
							Thread.Sleep(0);
						}
						fInfo.fsSave.Flush();
						Trace.WriteLine(DateTime.Now - startTime);

						// notify listeners that data is ready to be read/graphed
						if (ThermalRunningResultsReady != null && iiAccessor.ShownNavigationContext == "Results")
							ThermalRunningResultsReady.Invoke(this, new RunningResultsEventArgs(-1, -1));

						// no more pts to get
						// sleep for a while, then get the requested pts again
						Thread.Sleep(1000);

					}

				}
				else // the .ARV live data file type
				{
					if (iiAccessor.ShownNavigationContext != "Results")
					{
						iiAccessor.ShowNavigationContext("Results");
						Trace.WriteLine(">>>> LiveDataReceiver request to switch to the results pane.");

					}
					Trace.WriteLine(String.Format(">>>> LiveDataReceiveThread thread has started for receiving data file {0}.", destFileName));
					// This mode copies nothing. It only tracks the file length and reports each
					// growth as a byte range to listeners.
					long lastPosition = reader.BaseStream.Length;
					while(!stopThread && !iiAccessor.MainAppClosing)
					{
						// A new reader is opened after an IOException. If the open fails, the loop
						// retries after the one-second sleep.
						if (reader.BaseStream == null)
						{
                            Thread.Sleep(1000);
							try
							{
								fs = new FileStream(sourceFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
								reader = new BinaryReader(fs);
								MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 1023, ThermalResources.Properties.Resources.LiveDataResumedNetworkError);
							}
							catch (IOException)
							{
								continue;
							}
						}

						try
						{
							long currentPosition = reader.BaseStream.Length;
							if (lastPosition != currentPosition)
							{
								// InstFileOffset becomes the file length here, not the start of
								// the binary data.
								fInfo.InstFileOffset = currentPosition; // remember the data offset

								long last = lastPosition;
								lastPosition = currentPosition;

								// notify listeners that data is ready to be read/graphed
								if (ThermalRunningResultsReady != null && iiAccessor.ShownNavigationContext == "Results")
								{
									ThermalRunningResultsReady(this, new RunningResultsEventArgs(currentPosition, last));
								}
								Thread.Sleep(1000);
							}
						}
						catch (System.IO.IOException)
						{
							// the file was probably deleted by another process.
							// it does not hurt to simply ignore the exception and try again.
							reader.Close();
							fs.Close();
							MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1022, ThermalResources.Properties.Resources.LiveDataInturruptedNetworkError);
						}
					}
				}
			}
			catch (Exception ex)
			{
				sendNotification = ex.Message;
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1138, sendNotification, ex);
			}
			finally
			{
				receivingData = false;
				if(fInfo.fsSave != null)
					fInfo.fsSave.Close();

				reader.Close();
				fs.Close();
			}

			if (sendNotification.Length > 0)
			{
				// An error text is shown through the UI thread only after the streams have been
				// closed.
				MainApp.App.InvokeForUI(new NotifyDelegate(Notify), sendNotification);
			}

			MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 1135, ThermalResources.Properties.Resources.LiveDataReceiver_GetLiveDataFromInstrument_The_live_data_receiving_thread_has_ended_);
		}

		private void Notify(string errorMessage)
		{
			MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 1011, String.Format(ThermalResources.Properties.Resources.LiveDataCollectionFailed, errorMessage));
		}

		private delegate void OpenLiveDataDelegate(object procedure);
		private delegate void OpenLiveDataFileDelegate(string destFileName);
		private delegate void NotifyDelegate(string errorMessage);
	}
}
