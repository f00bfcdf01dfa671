/*
 * Connects the accessor to a live instrument over XML-RPC and keeps local state in step with it.
 * GetRealTimeBlockFromInstrument builds realTimeBlock and subscribes three of its signals. The
 * LastStatusUpdateTime signal then calls GetStatusBlockFromInstrument, which merges fresh values
 * into statusBlock. Status values hooked with HookupStatusChangedEvent report procedure-state
 * changes, which drive the live data file, the RunDataStarted and RunCompleted events, and
 * auto-calibration queue restarts. Static helpers read and write sequence name, description,
 * author, selection and procedure XML, and many calls switch to local data when
 * startup.InstOffline is set.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Microsoft.Win32;

using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.Variables;
using CalroVex.ThermalGeneral.Analysis;
using CalroVex.ThermalGeneral.Calibrations;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalGeneral;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;


#pragma warning disable 1591

namespace CalroVex.ThermalGeneral
{
	public partial class iiAccessor : IDisposable
	{
		/// <summary>
		/// Shows the external module's main form modally, as an external component aimed at the
		/// instrument URL. If creating or configuring that form throws, it falls back to writing
		/// the instrument host to the current user's registry and launching a deployed application
		/// with the host as its argument.
		/// </summary>
		public static void RunVellaLor(Form fm, InstStartupInfo startup)
		{
			// Once a load succeeds the assembly stays in the static dmcAssm, so later calls skip
			// the file check and reuse it.
			if (dmcAssm == null)
			{
				if (File.Exists(@"VELLALOR.Exe"))
				{
					string fileName = Path.GetFullPath(@"VELLALOR.Exe");
					dmcAssm = Assembly.LoadFrom(fileName);
				}
			}
			// Still null here when the executable is not in the working directory.
			if (dmcAssm == null)
			{
				TAMessageBox.Show(MainApp.App.MainForm, ThermalResources.Properties.Resources.ErrorTitle, ThermalResources.Properties.Resources.CannotLoadVELLALOR, MessageBoxIcon.Error);
				return;
			}

			Type t = dmcAssm.GetType(@"CalroVex.ThermalDMCComponents.VELLALORMainForm");
			if (t == null)
			{
				TAMessageBox.Show(MainApp.App.MainForm, ThermalResources.Properties.Resources.ErrorTitle, ThermalResources.Properties.Resources.BadVellaLorModule, MessageBoxIcon.Error);
				return;
			}

			try
			{
				object dmcmainFm = Activator.CreateInstance(t);
				// The type is known only at runtime, so the field and property are set by
				// reflection. Any exception from construction, these setters or ShowDialog sends
				// control to the registry fallback.
				SetObjectField("AsExternalComponent", dmcmainFm, new object[] { true });
				SetObjectProperty("LastURL", dmcmainFm, new object[] { startup.GetUrl() });
				Form dmcmainform = dmcmainFm as Form;
				if (dmcmainform != null) 
					dmcmainform.ShowDialog();
			}
			catch (Exception)
			{
				RegistryKey regkey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\CalroVex\CAP");
				string ipaddress = startup.GetUrl().ToString().Substring(0, startup.GetUrl().ToString().LastIndexOf(':'));
				ipaddress = ipaddress.Substring(ipaddress.LastIndexOf('/') + 1);
				if (regkey != null)
				{
					regkey.SetValue("IPAddress", ipaddress);
					// The port and instrument type are fixed strings; only the host comes from the
					// URL.
					regkey.SetValue("PortNo", "8080");
					regkey.SetValue("InstType", "NGDSC");
					regkey.Close();
				}
				try
				{
					// The host is passed in the argument string as "?-ip host". A failed launch
					// only shows an error box.
					Process dmcprocess = new Process()
					{
						StartInfo =
						{
							FileName = "file://dmc-share.example/public/VellaLor/VellaLor.application",
							Arguments = "?-ip " + ipaddress
						}
					};
					dmcprocess.Start();
				}
				catch
				{
					TAMessageBox.Show(MainApp.App.MainForm, ThermalResources.Properties.Resources.ErrorTitle, ThermalResources.Properties.Resources.CannotLaunchDMC, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Only these three signal names get a ValueChanged handler; all other signals stay
		/// unsubscribed.
		/// </summary>
		private void HookupRealtimeSignalEvents(CalroVex.XmlRpc.BaseInterface.RealTimeSignal rts)
		{
			if (rts.signalName == "Signal.Common.LastStatusUpdateTime")
				rts.Data.ValueChanged += OnStatusUpdated;
			else if (rts.signalName == "Signal.Common.RuntimeInfoTime")
				rts.Data.ValueChanged += OnValueUpdated;
			else if (rts.signalName == "Signal.Common.RuntimeListTime")
				rts.Data.ValueChanged += OnInstrumentListsUpdated;
		}

		/// <summary>
		/// Subscribes to one named value inside statusBlock's public StatusParameters, so
		/// statusBlock must already exist. A name that the lookup cannot resolve returns silently.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Web.Services3.Design", "WSDesignConstraints")]
		public void HookupStatusChangedEvent([Localizable(false)]string statusName)
		{
			FieldInfo fi = statusBlock.GetType().GetField("StatusParameters");
			object statusPrams = fi.GetValue(statusBlock);
			object statusValueToHookup = GetObjectField(statusName, statusPrams);
			if (statusValueToHookup == null)
				return;

			// Each TADataSet<T> needs its own cast because ValueChanged's delegate type depends on
			// T, which picks the matching OnInstrumentStatusValueChanged overload at compile time.
			// Any other value type throws NotImplementedException.
			if (statusValueToHookup is TADataSet<int>)
				(statusValueToHookup as TADataSet<int>).ValueChanged += OnInstrumentStatusValueChanged;
			else if (statusValueToHookup is TADataSet<double>)
				(statusValueToHookup as TADataSet<double>).ValueChanged += OnInstrumentStatusValueChanged;
			else if (statusValueToHookup is TADataSet<string>)
				(statusValueToHookup as TADataSet<string>).ValueChanged += OnInstrumentStatusValueChanged;
			else if (statusValueToHookup is TADataSet<bool>)
				(statusValueToHookup as TADataSet<bool>).ValueChanged += OnInstrumentStatusValueChanged;
			else
				throw new NotImplementedException(ThermalResources.Properties.Resources.iiAccessor_HookupStatusChangedEvent_Unimplemented_data_type_encountered);
		}

		private void OnInstrumentStatusValueChanged(object sender, TADataSet<double>.DataSetValueChangedEventArgs e)
		{
		}

		private void OnInstrumentStatusValueChanged(object sender, TADataSet<int>.DataSetValueChangedEventArgs e)
		{
		}

		/// <summary>
		/// Holds all the procedure logic for string status values, keyed on the sender's Name:
		/// CurrentProcedureId or ProcedureStatus.
		/// </summary>
		private void OnInstrumentStatusValueChanged(object sender, TADataSet<string>.DataSetValueChangedEventArgs e)
		{
			TAStringSet tss = sender as TAStringSet;
			if (tss == null) return;
			// The empty old value of the first assignment is ignored. Each later id change
			// re-reads the scheduled sequence's procedure list, and an empty list clears both the
			// scheduled and the selected procedure GUIDs.
			if (tss.Name == "CurrentProcedureId" && !string.IsNullOrEmpty(e.OldValue))
			{
				this.procedureGUIDs = GetProcedureGuidList(scheduledSequenceGuid);
				if(this.procedureGUIDs.Length != 0)
					this.ScheduledProcGuid = e.NewValue;
				else
				{
					this.ScheduledProcGuid = "";
					this.SelectedProcedureGuid = "";
				}
			}
			else if (tss.Name == "ProcedureStatus")
			{
				Trace.WriteLine(string.Format("New procedrue Status = {0} old status = {1}.", e.NewValue, e.OldValue));
				if (liveData != null)
				{
					// liveData is told every new state before any transition below is handled.
					liveData.SetProcedureState(e.NewValue);
				}
					
				if (e.NewValue == "Common.Procedure.State.PreTest")
				{
				}
				// Entering Test with no previous state creates liveData if needed and checks the
				// test type. It then calls GetRunData to pick up data from the run already under
				// way.
				if (e.NewValue ==  "Common.Procedure.State.Test" && e.OldValue == "")
				{
					if (liveData == null)
					{
						liveData = new NGDataFileInfo(this);
					}
					try
					{
						TAStringSet ts = GetObjectField("CurrentProcedureId", StatusBlockParameters) as TAStringSet;
						object proc = CallObjectMethod("GetRegisteredProcedure", CurrentSequence, new object[] {ts.value});
						string ttype = GetProcedureTestType(proc);
						if (ttype != null)
						{
							// These are substring tests, so a type containing
							// "CalibrationTypes.Temperature" matches the first test. Matching
							// procedures make the instrument stop its queue after the current run.
							if (ttype.Contains("CalibrationTypes") || ttype.Contains("ModulatedTypes.RevHeatCapacity") || ttype.Contains("StandardTypes.VerifyTemp") ||
								ttype.Contains("StandardTypes.CuriePoint"))
							{
								TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.ExperimentQueue.StopAfterRun", Startup);
								MainAppNotify.NotifyNoDialog(NotificationLevel.Information, 10000, "Stop after current run sent to instrument", null);
							}
						}
					}
					catch (Exception ex)
					{
						// The notice is posted, then the exception is rethrown, so GetRunData and
						// every later step in this handler are skipped.
						MainAppNotify.NotifyNoDialog(NotificationLevel.Information, 11111, "CRASHED in GetProcedureTestType or Sending Stop After Current:  " + ex.Message, null);
						throw;
					}
					liveData.GetRunData(this);
					Trace.WriteLine("!!! GetRunData to recover missed data.");
				}	
				// Updates the data file when leaving PostTest, or when going from Test straight to
				// a state other than PostTest. For example, Test→PostTest does not update, but
				// PostTest→Idle and Test→Idle do.
				if (e.OldValue == "Common.Procedure.State.PostTest" || (e.OldValue == "Common.Procedure.State.Test" && e.NewValue != "Common.Procedure.State.PostTest"))
				{
					UpdateLiveDataFile();
					Trace.WriteLine("!!! UpdateLiveDataFile");
				}
					
				// Entering Test from a known, different state (for example PreTest→Test) starts a
				// new data file. This can never run together with the empty-old-value branch
				// above.
				if (e.NewValue == "Common.Procedure.State.Test" && !string.IsNullOrEmpty(e.OldValue) 
					&& (e.OldValue != "Common.Procedure.State.Test"))
				{
					Trace.WriteLine("!!! Create a data file for the new experiment.");

					// Copies the running method into the scheduled procedure before run data is
					// read.
					if (e.NewValue ==  "Common.Procedure.State.Test")
						GetRunningMethodToScheduledProcedure();
					// An existing liveData is cleared rather than replaced, so it stays the same
					// object.
					if (liveData == null)
						liveData = new NGDataFileInfo(this);
					else
					  liveData.Clear();
					liveData.GetRunData(this);
					if (RunDataStarted != null)
					{
						RunDataStarted(this, EventArgs.Empty);
					}
					// The same test-type check as the first-run branch, run here after
					// RunDataStarted has been raised.
					try
					{
						TAStringSet ts = GetObjectField("CurrentProcedureId", StatusBlockParameters) as TAStringSet;
						object proc = CallObjectMethod("GetRegisteredProcedure", CurrentSequence, new object[] {ts.value});
						string ttype = GetProcedureTestType(proc);
						if (ttype != null)
						{
							if (ttype.Contains("CalibrationTypes") || ttype.Contains("ModulatedTypes.RevHeatCapacity") || ttype.Contains("StandardTypes.VerifyTemp") ||
								ttype.Contains("StandardTypes.CuriePoint"))
							{
								TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.ExperimentQueue.StopAfterRun", Startup);
								MainAppNotify.NotifyNoDialog(NotificationLevel.Information, 10000, "Stop after current run sent to instrument", null);
							}
						}
					}
					catch (Exception ex)
					{
						MainAppNotify.NotifyNoDialog(NotificationLevel.Information, 11111, "CRASHED in GetProcedureTestType or Sending Stop After Current:  " + ex.Message, null);
						throw;
					}
				}
				else if (e.NewValue != "Common.Procedure.State.Test")
				{
					// Any non-Test state closes the live data thread and raises RunCompleted, but
					// only once a data file name has been assigned.
					if(liveData != null && !string.IsNullOrEmpty(liveData.DataFileName))
					{
						Trace.WriteLine("!!! Run completed and close the live data thread.");
						CloseLiveDataThread();
						if (RunCompleted != null)
							RunCompleted(this, EventArgs.Empty);
					}
				}
				// For states other than Test and PostTest, waits up to one second for the shared
				// static live-data thread to end. It then drops the reference whether or not the
				// thread finished.
				if (NGDataFileInfo.LvThread != null
					&& e.NewValue != "Common.Procedure.State.Test"
					&& e.NewValue != "Common.Procedure.State.PostTest")
				{
					if (NGDataFileInfo.LvThread != null)
					{
						if (NGDataFileInfo.LvThread.IsAlive)
							NGDataFileInfo.LvThread.Join(1000);
						NGDataFileInfo.LvThread = null;
					}
				}

				// On every ProcedureStatus change the run state is pushed by reflection to the
				// host application's instrument, when the application exposes one.
				IHasInstrument hInst = MainApp.App as IHasInstrument;
				if (hInst != null)
				{
					IInstrument inst = hInst.Instrument;
					SetObjectProperty("RunState", inst, new object[]{ GetTrioRunState()});
				}

				// On Idle, a non-empty autoCalProcList means auto-calibration is in progress. A
				// missing queue head, or one whose test type differs from autoCalCurrentType, ends
				// the current step. Otherwise the queue is simply restarted.
				if (e.NewValue == "Common.Procedure.State.Idle")
				{
					if (AutoCal == null)
					{
						AutoCal = new AutoCalManager();
					}

					iiAccessor inst_Accessor = GetInstAccessor(null);
					object q_proc_list = GetProcedureList(GetSequence("ExperimentQueue", true));
					object first_proc = CollectionGetItem(q_proc_list, 0);

					if (autoCalProcList != null)
					{
						if (autoCalProcList.Count > 0)
						{
							if ( (first_proc == null) || (GetProcedureTestType(first_proc) != autoCalCurrentType))
							{
								// Leaves auto-calibration when it is disabled or when the current
								// user lacks the calibrate permission. The queue is restarted only
								// if it still holds a procedure.
								if (!autoCalEnabled || MainApp.App.Guardian != null && !MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CalibrateInstrumentSettingGuid))
								{
									//Auto calibration not enabled, can exit Auto cal mode
									autoCalProcList.Clear();
									if (first_proc != null)
										TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.ExperimentQueue.Start",
										typeof(bool), inst_Accessor.Startup);
									return;
								}

								if (AutoCal.DoAutoCal(autoCalCurrentType, autoCalProcList))
								{
									if ((autoCalCurrentType.Contains("StandardTypes.VerifyTemp") ||
										autoCalCurrentType.Contains("StandardTypes.CuriePoint")) &&
										autoCalOnVerFailCalibration)
									{
										// For verification types with autoCalOnVerFailCalibration
										// set, temperature and Curie point calibrations are
										// removed from the queue head one at a time. The queue is
										// re-read after each delete.
										bool found_calib = true;
										string lastDeletedId = null;

										while (found_calib)
										{
											q_proc_list = GetProcedureList(GetSequence("ExperimentQueue", true)); 
											first_proc = CollectionGetItem(q_proc_list, 0);

											if (first_proc != null &&
											(GetProcedureTestType(first_proc).Contains("CalibrationTypes.Temperature") ||
											GetProcedureTestType(first_proc).Contains("CalibrationTypes.CuriePoint")))
											{
												//delete
												object id = GetObjectField("id", first_proc);
												// Seeing the same id twice ends the loop, so a
												// delete that leaves the head unchanged cannot spin
												// forever.
												if (id != null && id.ToString() != lastDeletedId)
												{
													lastDeletedId = id.ToString();
													procedureGUIDs = DeleteProcedure(id.ToString(), "ExperimentQueue");
												}
												else
													found_calib = false;
											}
											else
												found_calib = false;
										}
									}

									// Auto-calibration mode ends and the queue restarts only when
									// a procedure is left in the queue. An empty queue keeps the
									// list for the next Idle.
									if (first_proc != null)
									{
										autoCalProcList.Clear();
										//start queue
										TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.ExperimentQueue.Start",
											typeof(bool), inst_Accessor.Startup);
									}
								}
								else
								{
									// When DoAutoCal returns false for verification types with
									// autoCalOnVerFailCalibration set, auto-calibration mode ends.
									// The queue restarts only if its head is a temperature or
									// Curie point calibration. Every other false case changes
									// nothing.
									if ((autoCalCurrentType.Contains("StandardTypes.VerifyTemp") ||
										autoCalCurrentType.Contains("StandardTypes.CuriePoint")) && autoCalOnVerFailCalibration)
									{
										autoCalProcList.Clear();

										if (first_proc != null &&
											(GetProcedureTestType(first_proc).Contains("CalibrationTypes.Temperature") ||
											GetProcedureTestType(first_proc).Contains("CalibrationTypes.CuriePoint")))
											TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.ExperimentQueue.Start",
												typeof(bool), inst_Accessor.Startup);
									}
								}
							}
							else
							{
								// The queue head still matches the current auto-calibration type,
								// so the queue just continues.
								TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.ExperimentQueue.Start",
										typeof(bool), inst_Accessor.Startup);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the run method XML of the scheduled procedure from the experiment queue and stores
		/// it in that procedure's Run field. It then raises ScheduledProcedureGuidChanged with an
		/// empty old GUID. With no scheduled GUID or procedure, it returns before any call or
		/// event.
		/// </summary>
		private void GetRunningMethodToScheduledProcedure()
		{
			if (string.IsNullOrEmpty(scheduledProcGuid) || ScheduledProcedure == null)
				return;
			Type runType = GetInstObjecTypeByName("Method", ScheduledProcedure);
			// For the GUID "abc" this gives
			// "Instrument.Sequences.ExperimentQueue.Procedures.abc.Run.xml".
			string methodDirectory = string.Format("Instrument.Sequences.ExperimentQueue.Procedures.{0}.Run.xml", scheduledProcGuid);
			string mydata = (string)TAXmlRpcProxyBase.CallRemoteMethod(methodDirectory, typeof(string), startup, new object[] { TACommandType.Get, string.Empty });
			object obj = DeserializeXmlStringToObject(runType, mydata, Startup.InstType, IsDataFileAccessor());
			SetObjectField("Run", ScheduledProcedure, new object[] {obj});

			if (ScheduledProcedureGuidChanged != null)
			{
				ScheduledProcedureGuidChanged(this, new GUIDChangedEventArgs("", scheduledProcGuid));
			}
		}

		private void OnInstrumentStatusValueChanged(object sender, TADataSet<bool>.DataSetValueChangedEventArgs e)
		{
		}

		private void OnInstrumentListsUpdated(object sender, TADataSet<double>.DataSetValueChangedEventArgs e)
		{
			// Compares the instrument's procedure list with the one held by ScheduledSequence.
			// Only when they differ and BlokInstListUpdate is false does it select the scheduled
			// sequence and adopt the instrument's list.
			string[] sequence_list = GetProcedureGuidList(scheduledSequenceGuid);
			string[] obj_sequence_list = GetObjectProperty("procedureGUIDs", ScheduledSequence) as string[];
			if (!IsTwoListsSame(obj_sequence_list, sequence_list))
				if (!BlokInstListUpdate)
				{
					this.selectedSequenceGuid = scheduledSequenceGuid;
					this.procedureGUIDs = sequence_list;
				}
		}

		private void OnValueUpdated(object sender, TADataSet<double>.DataSetValueChangedEventArgs e)
		{
		}

		/// <summary>
		/// Runs when the instrument's status timestamp changes. Nothing is fetched until a status
		/// block exists or while the instrument is offline.
		/// </summary>
		private void OnStatusUpdated(object sender, TADataSet<double>.DataSetValueChangedEventArgs e)
		{
			if (statusBlock != null)
			{
				if (this.startup.InstOffline)
					return;

				GetStatusBlockFromInstrument(startup);
			}
		}

		/// <summary>
		/// Merges a partial status block into statusBlock by field position. The i-th public
		/// declared instance field of the partial's parameters is written into the i-th field of
		/// the full parameters, so both types must declare fields in the same order. The partial
		/// may not have more fields than the full one.
		/// </summary>
		private void UpdateStatusBlock(object partialStBlock)
		{
			if (partialStBlock != null)
			{
				FieldInfo fi = statusBlock.GetType().GetField("StatusParameters");
				if (fi == null) return;
				object statusPrams = fi.GetValue(statusBlock);
				fi = partialStBlock.GetType().GetField("StatusParameters");
				if (fi == null) return;
				object statusPramsSinglePart = fi.GetValue(partialStBlock);
				if (statusPrams == null || statusPramsSinglePart == null) return;
				FieldInfo[] fis = statusPrams.GetType().GetFields(BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance);
				FieldInfo[] fieldsSinglePart = statusPramsSinglePart.GetType().GetFields(BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance);

				for (int i = 0; i < fieldsSinglePart.Length; i++)
				{
					object statusValue1 = fieldsSinglePart[i].GetValue(statusPramsSinglePart);
					// A null entry on either side is skipped, so missing parts of a partial block
					// leave the current values alone.
					if (statusValue1 != null)
					{
						object statusValue2 = fis[i].GetValue(statusPrams);
						if (statusValue2 != null)
						{
							object value_old = GetObjectProperty("value", statusValue2);
							object value_new = GetObjectProperty("value", statusValue1);
							// Only values that differ are assigned, so unchanged values are not
							// written again.
							if(!value_old.Equals(value_new))
								SetObjectProperty("value", statusValue2, new object[]{value_new});
						}
					}
				}
			}
		}

		/// <summary>
		/// Copies values into the signals by index, and also resets each Data.Name to its signal
		/// name. The array length must equal the signal count. For example, four values for five
		/// signals returns false and changes nothing.
		/// </summary>
		public bool SetRealtimeData(double[] data)
		{
			if (RealTimeBlock != null && RealTimeBlock.SignalList.Count == data.Length)
			{
				for (int i = 0; i < RealTimeBlock.SignalList.Count; i++)
				{
					RealTimeBlock.SignalList[i].Data.Name = RealTimeBlock.SignalList[i].signalName;
					RealTimeBlock.SignalList[i].Data.value = data[i];
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// A WebException marks the instrument offline, starts a reconnect, brings the main form
		/// forward and returns an empty array. Other exceptions propagate, and a null reply is
		/// returned as null by the cast.
		/// </summary>
		public static double[] GetRealTimeValues(InstStartupInfo startup)
		{
			try
			{
				object mydata = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.RealTimeBlock.Values", typeof(double[]), startup);
				 return (double[])mydata;
			}
			catch (WebException ex)
			{
				Trace.WriteLine("Failed getting Real Time Values: " + ex.InnerException);
				startup.InstOffline = true;
				TAXmlRpcProxyBase.ReconnectToInstrument(startup);
				Form fm = Application.OpenForms["EuphylliaMainForm"];
				if (fm != null) fm.BringToFront();
			}
			return new double[0];
		}

		public TADoubleSet GetRealTimeData(string signalName)
		{
			// Contains here yields an index, not a bool. A negative or out-of-range index means
			// the name is unknown and gives null.
			int num = RealTimeBlock.SignalList.Contains(signalName);
			if (num >= 0 && num < realTimeBlock.SignalList.Count)
				return RealTimeBlock.SignalList[num].Data;
			return null;
		}

		/// <summary>
		/// NaN marks an unknown signal. Callers must test it with double.IsNaN, since NaN never
		/// equals itself.
		/// </summary>
		public double GetRealTimeValue([Localizable(false)]string signalName)
		{
			TADoubleSet tds = GetRealTimeData(signalName);
			if (tds != null)
				return tds.value;
			return Double.NaN;

		}

		/// <summary>
		/// Deserializes the status XML into the instrument's StatusBlock type, found by name, then
		/// merges it into statusBlock. An empty reply or a failed deserialization changes nothing,
		/// including IsStatusBlockInitialized.
		/// </summary>
		public void GetStatusBlockFromInstrument(InstStartupInfo startupIn)
		{
			if (startupIn.InstOffline)
				return;
			string statusName = (string)TAXmlRpcProxyBase.CallRemoteMethod("Instrument.StatusBlock.Values", typeof(string), startupIn);
			if (!string.IsNullOrEmpty(statusName))
			{
				Type type2 = GetInstObjecTypeByName("StatusBlock", instance);
				object sbObject = DeserializeXmlStringToObject(type2, statusName, startupIn.InstType, IsDataFileAccessor());
				if(sbObject != null)
				{
					IsStatusBlockInitialized = true;
					UpdateStatusBlock(sbObject);
				}
			}
		}

		/// <summary>
		/// Replaces realTimeBlock with the instrument's signal list. Each signal's description
		/// becomes its name and its value starts at 0, and it is then hooked up. The null check in
		/// the loop lets a failed cast leave a null block without throwing.
		/// </summary>
		public void GetRealTimeBlockFromInstrument(InstStartupInfo startupIn)
		{
			if (startupIn.InstOffline)
				return;
			string statusName = (string)TAXmlRpcProxyBase.CallRemoteMethod("Instrument.RealTimeBlock.Signals", typeof(string), startupIn);
			if (!string.IsNullOrEmpty(statusName))
			{
				realTimeBlock = CastTo<RealTimeBlock>.From(DeserializeXmlStringToObject(typeof(RealTimeBlock), statusName, startupIn.InstType, IsDataFileAccessor()));
				for (int i = 0; realTimeBlock != null && i < realTimeBlock.SignalList.Count; i++)
				{
					realTimeBlock.SignalList[i].Data.description = realTimeBlock.SignalList[i].signalName;
					realTimeBlock.SignalList[i].Data.value = 0;
					HookupRealtimeSignalEvents(realTimeBlock.SignalList[i]);
				}
			}
		}

		/// <summary>
		/// True only if some entry is exactly "ExperimentQueue", the queue sequence id used
		/// throughout this file. An empty sequence gives false.
		/// </summary>
		private bool isInstSequence(IEnumerable<string> instSeqGuids)
		{
			foreach (string guid in instSeqGuids)
			{
				if (guid == "ExperimentQueue")
					return true;
			}
			return false;
		}

		/// <summary>
		/// Offline, the list is handled locally. Online, the new list is sent with Set, and the
		/// method returns the list the instrument reports back, or an empty array when the reply is
		/// not a string array.
		/// </summary>
		public string[] SetSequenceGuidList(string[] newGuids)
		{
			if (startup.InstOffline)
				return SetOfflineSequenceGuidList(newGuids);

			string[] newList = CastTo<string[]>.From(TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.List", typeof(string[]),
				 startup, TACommandType.Set, newGuids)) ?? new string[0];
			return newList;
		}

		/// <summary>
		/// Read-modify-write of the sequence settings. The write happens only when the description
		/// actually changes.
		/// </summary>
		public static void SetSequenceDesc(string sequenceGuid, string description, iiAccessor accessor)
		{
			SequenceSettings bileam = GetSequenceSettings(accessor, sequenceGuid);
			if (description != bileam.Description)
			{
				bileam.Description = description;
				SetSequenceSettings(accessor, sequenceGuid, bileam);
			}
		}

		/// <summary>
		/// Returns an empty string rather than null when the settings or their description are
		/// missing.
		/// </summary>
		public static string GetSequenceDesc(string sequenceGuid, iiAccessor accessor)
		{
			SequenceSettings bileam = GetSequenceSettings(accessor, sequenceGuid);
			if (bileam != null && bileam.Description != null)
				return bileam.Description;
			return "";
		}

		/// <summary>
		/// Builds path\name_serial.design and appends a counter until no file has that name. For
		/// example, if Run_7.design exists the result is Run_7(1).design, then Run_7(2).design.
		/// </summary>
		public static string GetNewDesignFileName(string newName, iiAccessor accessor)
		{
			string newDesignFileName = string.Format(@"{0}\{1}_{2}.design",
				LocalDesignSequencePath, newName, accessor.Startup.InstSerial);
			int count_u = 0;
			while (File.Exists(newDesignFileName))
			{
				++count_u;
				newDesignFileName = string.Format(@"{0}\{1}_{2}({3}).design", LocalDesignSequencePath,
											newName, accessor.Startup.InstSerial, count_u);
			}
			return newDesignFileName;
		}

		/// <summary>
		/// Offline, renames the local sequence object, and an unknown GUID does nothing. Online,
		/// sends a Set to Instrument.Sequences.&lt;guid&gt;.Name.
		/// </summary>
		public static void SetSequenceName(string sequenceGuid, string name, iiAccessor accessor)
		{
			if (accessor.Startup.InstOffline)
			{
				object instSequence = accessor.GetSequenceByGuid(sequenceGuid);
				if (instSequence != null)
				{
					SetObjectField("Name", instSequence, new object[] { new TAStringSet(name) });
				}
			}
			else
			{
				string cmd = string.Format("Instrument.Sequences.{0}.Name", sequenceGuid);
				TAXmlRpcProxyBase.CallRemoteMethod(cmd, typeof(TAStringSet),
					accessor.Startup, TACommandType.Set, new TAStringSet(name));
			}
		}

		public object SetTestInfoToInstrument(string procGuid, object testInfo)
		{
			return SetTestInfoToInstrument(this, procGuid, testInfo);
		}

		/// <summary>
		/// Serializes the test info and sets it under the selected sequence, not the scheduled one.
		/// It returns the instrument's echoed copy deserialized to the same type. The original
		/// object is returned when serialization yields nothing or the reply is empty.
		/// </summary>
		public static object SetTestInfoToInstrument(iiAccessor accessor, string procGuid, object testInfo)
		{
			string myData = SerializeObjectToXmlString(testInfo, accessor.startup.InstType, accessor.IsDataFileAccessor());
			if (!string.IsNullOrEmpty(myData))
			{
				string methodDirectory = string.Format("Instrument.Sequences.{0}.Procedures.{1}.TestInfo.xml",
												accessor.SelectedSequenceGuid, procGuid);
				string theData = TAXmlRpcProxyBase.CallRemoteMethod(methodDirectory, typeof(string), accessor.Startup,
														TACommandType.Set, myData) as string;
				if (!string.IsNullOrEmpty(theData))
					testInfo = DeserializeXmlStringToObject(testInfo.GetType(), theData, accessor.Startup.InstType, accessor.IsDataFileAccessor());
			}
			return testInfo;
		}

		/// <summary>
		/// Same round trip as SetTestInfoToInstrument but for the procedure's Test.xml. The echoed
		/// method, when present, replaces the one passed in.
		/// </summary>
		public object SetMethodToInstrument(string procGuid, object method)
		{
			string myData = SerializeObjectToXmlString(method, startup.InstType, false);
			if (!string.IsNullOrEmpty(myData))
			{
				string methodDirectory = string.Format("Instrument.Sequences.{0}.Procedures.{1}.Test.xml",
												SelectedSequenceGuid, procGuid);
				string theData = TAXmlRpcProxyBase.CallRemoteMethod(methodDirectory, typeof(string), Startup,
														TACommandType.Set, myData) as string;
				if (!string.IsNullOrEmpty(theData))
					method = DeserializeXmlStringToObject(method.GetType(), theData, Startup.InstType, IsDataFileAccessor());
			}
			return method;
		}

		/// <summary>
		/// Offline, uses the local sequence's Name, or else a free "Untitled" design file name
		/// without its extension. Online, it asks the instrument and returns an empty string on a
		/// null reply.
		/// </summary>
		public static string GetSequenceName(string sequenceGuid, iiAccessor accessor)
		{
			if (accessor.Startup.InstOffline)
			{
				object instSequence = accessor.GetSequenceByGuid(sequenceGuid);
				if (instSequence != null)
				{
					TAStringSet tss = GetObjectField("Name", instSequence) as TAStringSet;
					if (tss != null)
						return tss.value;
				}
                string seq_name = GetNewDesignFileName("Untitled", accessor);
                seq_name = Path.GetFileNameWithoutExtension(seq_name);
                return seq_name;
			}

			string cmd = string.Format("Instrument.Sequences.{0}.Name", sequenceGuid);
			TAStringSet ts = (TAStringSet)TAXmlRpcProxyBase.CallRemoteMethod(cmd, typeof(TAStringSet), accessor.Startup, TACommandType.Get, null);
			if (ts != null)
				return ts.value;
			return "";
		}

		/// <summary>
		/// Read-modify-write like SetSequenceDesc; the settings are written only when the author
		/// changes.
		/// </summary>
		public static void SetSequenceAuthor(string sequenceGuid, string author, iiAccessor accessor)
		{
			SequenceSettings bileam = GetSequenceSettings(accessor, sequenceGuid);
			if (author != bileam.Author)
			{
				bileam.Author = author;
				SetSequenceSettings(accessor, sequenceGuid, bileam);
			}
		}

		public static string GetSequenceAuthor(string sequenceGuid, iiAccessor accessor)
		{
			SequenceSettings bileam = GetSequenceSettings(accessor, sequenceGuid);
			if (bileam != null && bileam.Author != null)
				return bileam.Author;
			return "";
		}

		/// <summary>
		/// Asks the instrument which sequence is selected, turning a null reply into an empty
		/// string.
		/// </summary>
		public static string GetScheduledSequence(InstStartupInfo startup)
		{
			string id = (string)TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.Select", typeof(string), startup, TACommandType.Get, "");
			if (id != null)
				return id;
			return "";
		}

		/// <summary>
		/// Returns the id the instrument reports after the selection, or an empty string on a null
		/// reply.
		/// </summary>
		public static string SetScheduledSequence(string sequenceGuidToSelect, InstStartupInfo startup)
		{
			string id = (string)TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.Select", typeof(string),
													startup, TACommandType.Set, sequenceGuidToSelect);
			if (id != null)
				return id;
			return "";
		}

		/// <summary>
		/// Offline, returns the cached sequenceGUIDs as they are. Online, fetches the list and uses
		/// an empty array when the reply is not a string array.
		/// </summary>
		public string[] GetSequenceGuidList(InstStartupInfo startupIn)
		{
			if (startupIn.InstOffline)
				return sequenceGUIDs;
			string[] seqList = CastTo<string[]>.From(TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.List", typeof(string[]), startupIn, TACommandType.Get, null)) ?? new string[0];

			return seqList;
		}
	}
}
