/*
 * Routes requests whose Facility is exactly "HR_REST" to instrument actions and status snapshots,
 * choosing the action by the Command string. Results go back in the request's InfoEx dictionary.
 * Read commands build a JSON-ready object and pass it to HrRestSetJson. Write commands parse the
 * "Body" entry with Newtonsoft JObject, validate it, convert units to SI and call the gap, motor
 * or raw comms paths. Failures are written as "ErrorCode" and "ErrorMessage" entries rather than
 * thrown. The _hrRestRheologyStressMode field links calls: PUT_RHEOLOGY_STRESS_MODE must set the
 * matching mode before the strain, shear-rate, velocity or torque commands will act.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.IO.MemoryMappedFiles;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using Agilent.CommandExpert.InstrumentAbstraction;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalroVex;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.VideoCapture;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.InstrumentARComms;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor;
using CalroVex.General;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using RequestCenter;

namespace CalroVex.CommonComponents.InstrumentAR
{
	public partial class ArInstrument : ArInstrumentBase, IInstrumentPointData, ICmdConsumer, IToolWindowProvider, IArInstrumentGeometry, IInstrumentGeometry, IInstrumentDataSupport, IInstrumentProcedureScalars, IInstrumentScalars, IInstrumentProcedureAr, IInstrumentProcedure, IInstrumentProcedureCheck, IInstrumentAr, IInstrument, IOnlineKeysProvider, IRealTimeProviderExtended, IRealTimeProvider, ICalibrationProvider, IArImageProvider, IImageProviderExtended, IImageProvider, IInstrumentInitialization, IRheologyInstrumentActivity, IInstrumentActivity, IInstrumentRunExtended, IInstrumentDocumentSupport, IInstrumentGap, IDisposable, IInstrumentXmlExport, IArOptions, IInstrumentProcedureLimitsSupport, IArInstrumentControllers, IDeviceChangeHandler, IInstrumentAutomation, ITransactionable, IArInstrumentAccessories, IArInstrumentSettings, INavigationProvider, IInstrumentDataImportSupport, IInstrumentArRun, IFileTokens, IHasProcedureFactory, IInstrControlProxy, IInstrumentLocation, IRequestHandler, IUIHandlerProvider, ISupportEndOfResultFileAction, IXAMLFormLoader, ISupportUnitPrefOverrides, IHasAutoPilotEnvironmentSettings, IOverriddenApplicationPropertyProvider, IRheoGuideGeneralSettingsProvider
	{
		/// <summary>
		/// Returns false when the request is not this handler's to answer: another facility, an
		/// unrecognised command, or, for most commands, an instrument that is not online. The
		/// caller can then route it elsewhere. Returns true once it has answered, whether with a
		/// payload, an error entry or nothing at all, and also when parsing or a controller call
		/// throws inside the switch. GET_HR_LIGHTWEIGHT_STATUS, GET_HR_INSTRUMENT_STATUS,
		/// GET_HR_ERRORS, GET_ERRORS_STATUS and GET_HR_INSTRUMENT_INFO are the only commands
		/// answered without checking IsOnline.
		/// </summary>
		private bool TryHandleHrRestRequest(IRequest request)
		{
			// The comparison is ordinal, so "hr_rest" or a padded facility name is not matched. A
			// null request is declined before any of its members are read.
			if (request == null || !string.Equals(request.Facility, "HR_REST", StringComparison.Ordinal))
			{
				return false;
			}

			// Every branch writes its result or error into this dictionary, so it is created when
			// absent; otherwise the first write would throw a NullReferenceException.
			if (request.InfoEx == null)
			{
				request.InfoEx = new Dictionary<string, object>();
			}

			// The writes below land in the dictionary object that request.InfoEx returned, and
			// that is how results and error codes reach the caller.
			Dictionary<string, object> infoEx = request.InfoEx;
			string command = request.Command;

			try
			{
				// Command matching is an exact, case-sensitive string switch. Any unlisted command
				// falls through to default and is reported as not handled.
				switch (command)
				{
					case "GET_HR_LIGHTWEIGHT_STATUS":
					{
						// This status is built inline rather than by a builder. procedure is null
						// when Results or Results.Procedure is null; otherwise it is an object
						// whose procedureId is the procedure's ToString text.
						HrRestSetJson(
							infoEx,
							new
							{
								instrumentState = HrRestMapInstrumentState(),
								instrumentBusy = HrRestInstrumentBusy(),
								temperatureCelsius = HrRestTryReadCurrentTemperatureCelsius(),
								procedure = Results?.Procedure != null ? new { procedureId = Results.Procedure.ToString() } : (object)null
							});
						return true;
					}

					case "GET_HR_INSTRUMENT_STATUS":
					{
						// No online check, so this root status is produced even for an offline
						// instrument; the builder alone decides what to report then.
						HrRestSetJson(infoEx, HrRestBuildInstrumentRootStatus());
						return true;
					}

					case "GET_HR_ERRORS":
					{
						// The error-page builder also receives infoEx, so it can read other
						// request entries alongside the usual output keys.
						HrRestSetJson(infoEx, HrRestBuildErrorsPage(infoEx));
						return true;
					}

					case "GET_ERRORS_STATUS":
					{
						HrRestSetJson(infoEx, HrRestBuildErrorsSubsectionStatus());
						return true;
					}

					case "GET_GAP_STATUS":
					{
						// Offline requests return false instead of setting an error code, leaving
						// the caller to decide how to answer. Nearly every case below repeats this
						// guard.
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildGapStatus());
						return true;
					}

					case "POST_GAP_GO_TO_GAP":
					{
						if (!IsOnline)
						{
							return false;
						}

						// The busy check runs before the body is read. When it reports a conflict
						// the request counts as handled and no gap move is sent. Here it is called
						// with null texts, unlike the torque case, which passes its own messages.
						if (HrRestTrySetInstrumentBusyConflict(infoEx, null, null))
						{
							return true;
						}

						// A missing "Body" key and a non-string value both yield null, so either
						// one produces the "Request body is required." error.
						string bodyGGG = infoEx.TryGetValue("Body", out object oGG) ? oGG as string : null;
						if (string.IsNullOrWhiteSpace(bodyGGG))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "Request body is required.";
							return true;
						}

						// This parse is not wrapped locally. Malformed JSON throws a
						// JsonException, which the catch at the end turns into INVALID_PARAMETER
						// carrying the parser's message.
						JObject joG = JObject.Parse(bodyGGG);
						JToken gapTokenG = joG["gap"];
						if (gapTokenG == null)
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "gap is required.";
							return true;
						}

						// Both value and unit are required. The value is read as a nullable
						// double, so a missing "value" key leaves vG without a value and is
						// rejected below.
						string uG = gapTokenG["unit"]?.Value<string>();
						double? vG = gapTokenG["value"]?.Value<double?>();
						if (!vG.HasValue || string.IsNullOrWhiteSpace(uG))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "gap requires value and unit (\"mm\" or \"um\").";
							return true;
						}

						// The gap is converted to metres so that the limit check and SendGap both
						// work in SI units. For example, 1.5 mm becomes 0.0015 m and 500 um
						// becomes 0.0005 m. Units compare case-insensitively, so "MM" is accepted,
						// but "m" or any other unit is rejected.
						double gapMetersG;
						if (string.Equals(uG, "mm", StringComparison.OrdinalIgnoreCase))
						{
							gapMetersG = vG.Value / 1000.0;
						}
						else if (string.Equals(uG, "um", StringComparison.OrdinalIgnoreCase))
						{
							gapMetersG = vG.Value / 1_000_000.0;
						}
						else
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "gap unit must be \"mm\" or \"um\".";
							return true;
						}

						// The limit check takes the converted metre value. A failure is the only
						// place in this switch that reports OUT_OF_RANGE, and it passes the
						// validator's own message through.
						if (!HrRestValidateLimitMagnitude(RheologyLimitID.Gap, gapMetersG, "Gap", out string gErrGG))
						{
							infoEx["ErrorCode"] = "OUT_OF_RANGE";
							infoEx["ErrorMessage"] = gErrGG;
							return true;
						}

						// On success no payload is set, so the caller sees a handled request with
						// no ErrorCode entry.
						ActualCommsError e7 = GapControlInternal.SendGap(gapMetersG, CommsRequestFlags.kShowMessageBoxOnError);
						if (!e7.IsNoError)
						{
							HrRestApplyCommsError(infoEx, e7);
							return true;
						}

						return true;
					}

					case "POST_GAP_ZERO":
					{
						if (!IsOnline)
						{
							return false;
						}

						if (HrRestTrySetInstrumentBusyConflict(infoEx, null, null))
						{
							return true;
						}

						string bodyGZ = infoEx.TryGetValue("Body", out object oGZ) ? oGZ as string : null;
						// The body is optional for zeroing. force stays false when the body is
						// empty or has no "force" key; malformed JSON still reaches the outer
						// JsonException handler.
						bool forceGapHardGap = false;
						if (!string.IsNullOrWhiteSpace(bodyGZ))
						{
							JObject joGZ = JObject.Parse(bodyGZ);
							forceGapHardGap = joGZ["force"]?.Value<bool>() ?? false;
						}

						// When force is true, the literal "FORCEGAP 0" command text is sent
						// through SendCommsRequest. Otherwise the background gap controller zeroes
						// the gap with ZeroGapRaiseHeadAction.None.
						ActualCommsError e8 = forceGapHardGap
							? SendCommsRequest("FORCEGAP 0", CommsRequestFlags.kNoFlags)
							: GapControlBackground.ZeroGap(false, ZeroGapRaiseHeadAction.None);

						if (!e8.IsNoError)
						{
							HrRestApplyCommsError(infoEx, e8);
						}

						return true;
					}

					case "POST_GAP_GO_TO_GEOMETRY_GAP":
					{
						if (!IsOnline)
						{
							return false;
						}

						if (HrRestTrySetInstrumentBusyConflict(infoEx, null, null))
						{
							return true;
						}

						// Moves to the gap defined by the current geometry. Only a comms error
						// produces output; success leaves the dictionary without a payload.
						ActualCommsError eGTG = GapControlBackground.GoToCurrentGeometryGap(false);
						if (!eGTG.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eGTG);
						}

						return true;
					}

					case "POST_GAP_GO_TO_TRIM_GAP":
					{
						if (!IsOnline)
						{
							return false;
						}

						if (HrRestTrySetInstrumentBusyConflict(infoEx, null, null))
						{
							return true;
						}

						// Trim gap is offered only when the mounted geometry implements
						// IRequiresTrimGap. A null CurrentGeometry also fails this type test, so
						// it too gets FEATURE_NOT_SUPPORTED.
						if (!(CurrentGeometry is IRequiresTrimGap))
						{
							infoEx["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
							infoEx["ErrorMessage"] = "The mounted geometry does not support trim gap.";
							return true;
						}

						ActualCommsError eTGS = GapControlBackground.GoToCurrentGeometryTrimGap(false);
						if (!eTGS.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eTGS);
						}

						return true;
					}

					case "POST_GAP_RAISE_HEAD":
					{
						if (!IsOnline)
						{
							return false;
						}

						if (HrRestTrySetInstrumentBusyConflict(infoEx, null, null))
						{
							return true;
						}

						// Head raising goes through the same busy guard as the other gap moves,
						// and only a failure writes to infoEx.
						ActualCommsError eRH = GapControlBackground.RaiseHead(false);
						if (!eRH.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eRH);
						}

						return true;
					}

					case "POST_GAP_STOP":
					{
						if (!IsOnline)
						{
							return false;
						}

						// This case has no busy check, so GAPABORT is sent even while the
						// instrument reports busy. It is sent with kNoFlags rather than
						// kShowMessageBoxOnError.
						ActualCommsError eGS = SendCommsRequest("GAPABORT", CommsRequestFlags.kNoFlags);
						if (!eGS.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eGS);
						}

						return true;
					}

					case "GET_NORMAL_FORCE":
					{
						if (!IsOnline)
						{
							return false;
						}

						// The transducer check comes before any comms, so instruments without one
						// get FEATURE_NOT_SUPPORTED without a read being attempted.
						if (!HasNormalForceTransducer)
						{
							infoEx["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
							infoEx["ErrorMessage"] = "This instrument does not have a normal-force transducer.";
							return true;
						}

						ActualCommsError eNF = ReadNormalForce(out double nfNewtons);
						if (!eNF.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eNF);
							return true;
						}

						// The reading in newtons is wrapped by the builder into the timed
						// measurement payload; a failed read returns early with the comms error
						// instead.
						HrRestSetJson(infoEx, HrRestBuildForceTimedMeasurementNewtons(nfNewtons));
						return true;
					}

					case "PUT_NORMAL_FORCE_SETPOINT":
					{
						if (!IsOnline)
						{
							return false;
						}

						if (HrRestTrySetInstrumentBusyConflict(infoEx, null, null))
						{
							return true;
						}

						string bodyNSP = infoEx.TryGetValue("Body", out object oNSP) ? oNSP as string : null;
						// The setpoint helper decides the handled flag itself. Echoing is on here
						// and off for POST_NORMAL_FORCE_COMMAND, which shares the same parser.
						return HrRestApplyNormalForceSetpoint(infoEx, bodyNSP, echoBodyAsJsonResult: true);
					}

					case "PUT_NORMAL_FORCE_CONFIGURATION":
					{
						if (!IsOnline)
						{
							return false;
						}

						if (HrRestTrySetInstrumentBusyConflict(infoEx, null, null))
						{
							return true;
						}

						string bodyNC = infoEx.TryGetValue("Body", out object oNC) ? oNC as string : null;
						// Configuration parsing, validation and any empty-body handling all live
						// in the helper, whose return value is passed straight back.
						return HrRestApplyNormalForceConfiguration(infoEx, bodyNC);
					}

					case "POST_NORMAL_FORCE_COMMAND":
					{
						if (!IsOnline)
						{
							return false;
						}

						if (HrRestTrySetInstrumentBusyConflict(infoEx, null, null))
						{
							return true;
						}

						string bodyNCmd = infoEx.TryGetValue("Body", out object oNCmd) ? oNCmd as string : null;
						// An empty or whitespace body, or a trimmed body that is exactly "{}" or
						// "null", re-applies the last normal-force control. Anything else,
						// including "{ }" with an inner space, is parsed as a setpoint without
						// echoing it back.
						if (string.IsNullOrWhiteSpace(bodyNCmd))
						{
							return HrRestReapplyLastNormalForceControl(infoEx);
						}

						string trimmed = bodyNCmd.Trim();
						if (trimmed == "{}" || trimmed == "null")
						{
							return HrRestReapplyLastNormalForceControl(infoEx);
						}

						return HrRestApplyNormalForceSetpoint(infoEx, bodyNCmd, echoBodyAsJsonResult: false);
					}

					case "GET_NORMAL_FORCE_MODE":
					{
						if (!IsOnline)
						{
							return false;
						}

						// This reports only the mode as returned by HrRestMapNormalForceModeWire;
						// there is no transducer check here, unlike PUT_NORMAL_FORCE_MODE.
						HrRestSetJson(infoEx, new { mode = HrRestMapNormalForceModeWire() });
						return true;
					}

					case "PUT_NORMAL_FORCE_MODE":
					{
						if (!IsOnline)
						{
							return false;
						}

						if (HrRestTrySetInstrumentBusyConflict(infoEx, null, null))
						{
							return true;
						}

						string bodyPNM = infoEx.TryGetValue("Body", out object oPNM) ? oPNM as string : null;
						if (string.IsNullOrWhiteSpace(bodyPNM))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "Request body is required.";
							return true;
						}

						JObject jo;
						// The parse is caught locally, so bad JSON gets the fixed text "Invalid
						// JSON." instead of the parser's message. Because it runs before the
						// transducer check, a malformed body reports INVALID_PARAMETER even on an
						// instrument with no transducer.
						try
						{
							jo = JObject.Parse(bodyPNM);
						}
						catch (Exception)
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "Invalid JSON.";
							return true;
						}

						string modePNM = jo["mode"]?.Value<string>();
						if (!HasNormalForceTransducer)
						{
							infoEx["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
							infoEx["ErrorMessage"] = "This instrument does not have a normal-force transducer.";
							return true;
						}

						// The mode name compares case-insensitively. "off" sends
						// AutoTensionMode.Disabled with zero force, rate, offset and sensitivity
						// and default options, and echoes "off" only after the send succeeds.
						if (string.Equals(modePNM, "off", StringComparison.OrdinalIgnoreCase))
						{
							ActualCommsError ePNM = GapControlBackground.SendNormalForceControl(
								AutoTensionMode.Disabled,
								TensionOrCompression.Compression,
								0d,
								0d,
								0d,
								0d,
								default(ControlNormalForceOptions),
								CommsRequestFlags.kShowMessageBoxOnError);
							if (!ePNM.IsNoError)
							{
								HrRestApplyCommsError(infoEx, ePNM);
							}
							else
							{
								HrRestSetJson(infoEx, new { mode = "off" });
							}

							return true;
						}

						if (string.Equals(modePNM, "monitor", StringComparison.OrdinalIgnoreCase))
						{
							// "monitor" re-sends the last normal force the controller recorded,
							// this time with ControlNormalForceOptions.ReturnToWindow. A failed
							// read stops before anything is sent.
							ActualCommsError ePNM2 = GapControlInternal.GetLastSetNormalForce(
								out double targetForce,
								out double rate,
								out double offset,
								out double sensitivity,
								out int returnMode);
							if (!ePNM2.IsNoError)
							{
								HrRestApplyCommsError(infoEx, ePNM2);
								return true;
							}

							// The sign of the stored target selects the direction, and only its
							// magnitude is sent. For example, -2.5 gives Tension with 2.5, while 0
							// or any positive value gives Compression.
							TensionOrCompression tOrC = targetForce < 0 ? TensionOrCompression.Tension : TensionOrCompression.Compression;
							double mag = Math.Abs(targetForce);

							ActualCommsError ePNM3 = GapControlBackground.SendNormalForceControl(
								AutoTensionMode.SetNewForce,
								tOrC,
								mag,
								rate,
								offset,
								sensitivity,
								ControlNormalForceOptions.ReturnToWindow,
								CommsRequestFlags.kShowMessageBoxOnError);
							if (!ePNM3.IsNoError)
							{
								HrRestApplyCommsError(infoEx, ePNM3);
							}
							else
							{
								HrRestSetJson(infoEx, new { mode = "monitor" });
							}

							return true;
						}

						// Reached when "mode" is missing, null, or any text other than the two
						// accepted values.
						infoEx["ErrorCode"] = "INVALID_PARAMETER";
						infoEx["ErrorMessage"] = "mode must be \"off\" or \"monitor\".";
						return true;
					}

					case "POST_NORMAL_FORCE_TARE":
					{
						if (!IsOnline)
						{
							return false;
						}

						if (!HasNormalForceTransducer)
						{
							infoEx["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
							infoEx["ErrorMessage"] = "This instrument does not have a normal-force transducer.";
							return true;
						}

						// Taring sends the literal "RESETNF" command text with
						// kShowMessageBoxOnError. There is no busy check before it.
						ActualCommsError eTare = SendCommsRequest("RESETNF", CommsRequestFlags.kShowMessageBoxOnError);
						if (!eTare.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eTare);
						}

						return true;
					}

					case "GET_NORMAL_FORCE_STATUS":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildNormalForceSubsectionStatus());
						return true;
					}

					case "GET_AXIAL_STATUS":
					{
						if (!IsOnline)
						{
							return false;
						}

						// Axial status combines the same gap and normal-force builders that
						// GET_GAP_STATUS and GET_NORMAL_FORCE_STATUS use on their own.
						HrRestSetJson(infoEx, new
						{
							gap = HrRestBuildGapStatus(),
							normalForce = HrRestBuildNormalForceSubsectionStatus()
						});
						return true;
					}

					case "GET_ROTATION_STATUS":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildRotationStatusSnapshot());
						return true;
					}

					case "GET_ROTATION_MOTOR_MODE":
					{
						if (!IsOnline)
						{
							return false;
						}

						// HrRestReadMotorModeWire supplies the wire text; only the online check
						// guards this read.
						HrRestSetJson(infoEx, new { motorMode = HrRestReadMotorModeWire() });
						return true;
					}

					case "PUT_ROTATION_MOTOR_MODE":
					{
						if (!IsOnline)
						{
							return false;
						}

						// This case has no busy check. A missing or blank body gives a null
						// JObject and a null motorMode string, which go to the parser like any
						// other value. On success the response echoes the parsed mode rather than
						// reading it back.
						string bodyMM = infoEx.TryGetValue("Body", out object oMM) ? oMM as string : null;
						JObject joMM = string.IsNullOrWhiteSpace(bodyMM) ? null : JObject.Parse(bodyMM);
						string wireMM = joMM?["motorMode"]?.Value<string>();
						if (!HrRestTryParseMotorModeWire(wireMM, out MotorMode mmParsed))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "Invalid or missing motorMode.";
							return true;
						}

						ActualCommsError eMM = MotorControlBackground.SendMotorMode(mmParsed, CommsRequestFlags.kShowMessageBoxOnError);
						if (!eMM.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eMM);
						}
						else
						{
							HrRestSetJson(infoEx, new { motorMode = HrRestMotorModeToWire(mmParsed) });
						}

						return true;
					}

					case "POST_ROTATION_STOP":
					{
						if (!IsOnline)
						{
							return false;
						}

						// Stopping has no busy check and uses kNoFlags, so it is sent whatever the
						// instrument reports.
						ActualCommsError e = MotorControlBackground.StopSpindle(StopSpindleCommand.ZeroVelocity, CommsRequestFlags.kNoFlags);
						if (!e.IsNoError)
						{
							HrRestApplyCommsError(infoEx, e);
						}

						return true;
					}

					case "GET_ROTATION_MOTOR_LOCK":
					{
						if (!IsOnline)
						{
							return false;
						}

						// SpindleLocked is read from the internal motor controller without any
						// comms call.
						HrRestSetJson(infoEx, new { locked = MotorControlInternal.SpindleLocked });
						return true;
					}

					case "PUT_ROTATION_MOTOR_LOCK":
					{
						if (!IsOnline)
						{
							return false;
						}

						string bodyRML = infoEx.TryGetValue("Body", out object oRML) ? oRML as string : null;
						if (string.IsNullOrWhiteSpace(bodyRML))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "Request body is required.";
							return true;
						}

						JObject joRML = JObject.Parse(bodyRML);
						// A missing "locked" key defaults to false, so a body of "{}" is treated
						// as an unlock request.
						bool wantLocked = joRML["locked"]?.Value<bool>() ?? false;

						// Support is checked only for locking; an unlock request proceeds whether
						// or not the instrument can clamp.
						if (wantLocked && !CanClampSpindle)
						{
							infoEx["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
							infoEx["ErrorMessage"] = "This instrument does not support spindle clamp / motor lock.";
							return true;
						}

						ArMotorControl motorRML = MotorControlInternal;
						ActualCommsError eRML = ActualCommsError.NoError;

						// Each branch sends a command only when SpindleLocked differs from the
						// request: ClampSpindle to lock, ToggleClampSpindle to unlock. A request
						// that matches the current state succeeds without sending anything.
						if (wantLocked)
						{
							if (!motorRML.SpindleLocked)
							{
								eRML = MotorControlBackground.StopSpindle(StopSpindleCommand.ClampSpindle, CommsRequestFlags.kShowMessageBoxOnError);
							}
						}
						else
						{
							if (motorRML.SpindleLocked)
							{
								eRML = MotorControlBackground.StopSpindle(StopSpindleCommand.ToggleClampSpindle, CommsRequestFlags.kShowMessageBoxOnError);
							}
						}

						if (!eRML.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eRML);
							return true;
						}

						// The response reads SpindleLocked again after any command, rather than
						// echoing wantLocked.
						HrRestSetJson(infoEx, new { locked = motorRML.SpindleLocked });
						return true;
					}

					case "POST_ROTATION_ZERO_DISPLACEMENT":
					{
						if (!IsOnline)
						{
							return false;
						}

						// Zeroing displacement has neither a busy check nor a body, and only a
						// failure writes to infoEx.
						ActualCommsError eZD = MotorControlBackground.ZeroDisplacement();
						if (!eZD.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eZD);
						}

						return true;
					}

					case "POST_ROTATION_GO_HOME":
					{
						if (!IsOnline)
						{
							return false;
						}

						if (HrRestTrySetInstrumentBusyConflict(infoEx, null, null))
						{
							return true;
						}

						ActualCommsError eGH = MotorControlInternal.GoToDefaultMotorPosition();
						if (!eGH.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eGH);
							return true;
						}

						// Pending-motion tracking is armed only after a successful go-home. It
						// uses Positioning with a 0 value when SupportsInstrumentState is true,
						// and otherwise the slot-motion path. A failed command arms nothing.
						if (SupportsInstrumentState)
						{
							HrRestArmRotationMotionPending(HrRestRotationMotionKind.Positioning, 0d);
						}
						else
						{
							HrRestArmSlotMotionAfterGoHome();
						}

						return true;
					}

					case "POST_ROTATION_GO_TO_ALIGNMENT":
					{
						if (!IsOnline)
						{
							return false;
						}

						if (HrRestTrySetInstrumentBusyConflict(infoEx, null, null))
						{
							return true;
						}

						// Unlike go-home, a successful move to the alignment position arms no
						// motion tracking, and no payload is set.
						ActualCommsError eAl = MotorControlInternal.GoToHeadAlignmentPosition();
						if (!eAl.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eAl);
							return true;
						}

						return true;
					}

					case "GET_ROTATION_DISPLACEMENT":
					{
						if (!IsOnline)
						{
							return false;
						}

						ActualCommsError eDisp = MotorControlBackground.ReadDisplacement(out double dispRad);
						if (!eDisp.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eDisp);
							return true;
						}

						// The timestamp comes from HrRestIsoNow after the read succeeds, and the
						// value is reported in radians as read.
						string tStr = HrRestIsoNow();
						HrRestSetJson(infoEx, new { angularDisplacement = new { value = dispRad, unit = "rad", time = tStr } });
						return true;
					}

					case "POST_ROTATION_DISPLACEMENT":
					{
						if (!IsOnline)
						{
							return false;
						}

						if (HrRestTrySetInstrumentBusyConflict(infoEx, null, null))
						{
							return true;
						}

						string bodyD = infoEx.TryGetValue("Body", out object oD) ? oD as string : null;
						if (string.IsNullOrWhiteSpace(bodyD))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "Request body is required.";
							return true;
						}

						JObject jo = JObject.Parse(bodyD);
						// A key that is present but set to JSON null counts as absent. setCount
						// must be exactly 1. For example, a body with both "strain" and
						// "strainPercent" gives 2 and is rejected, and an empty object gives 0.
						bool hasRad = jo["displacement"] != null && jo["displacement"].Type != JTokenType.Null;
						bool hasStrain = jo["strain"] != null && jo["strain"].Type != JTokenType.Null;
						bool hasStrainPercent = jo["strainPercent"] != null && jo["strainPercent"].Type != JTokenType.Null;
						int setCount = (hasRad ? 1 : 0) + (hasStrain ? 1 : 0) + (hasStrainPercent ? 1 : 0);
						if (setCount != 1)
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "Send exactly one of displacement, strain, or strainPercent.";
							return true;
						}

						// Raw radians are accepted in either stress mode. Only the strain and
						// strainPercent targets require controlled-strain mode and a mounted
						// geometry.
						if (hasStrain || hasStrainPercent)
						{
							if (!HrRestIsControlledStrain(_hrRestRheologyStressMode))
							{
								infoEx["ErrorCode"] = "WRONG_RHEOLOGY_MODE";
								infoEx["ErrorMessage"] =
									"Strain / strainPercent targets require controlled-strain mode. Call PUT /rheology/stress-mode with { \"mode\": \"controlledStrain\" } first.";
								return true;
							}

							if (CurrentGeometry == null)
							{
								infoEx["ErrorCode"] = "INVALID_PARAMETER";
								infoEx["ErrorMessage"] = "No active geometry; cannot set strain-based displacement.";
								return true;
							}
						}

						// The current gap is read once and used only by the strain conversions.
						// When the gap controller is null or the gap is invalid, InvalidGap
						// selects the conversion overload that takes no gap.
						GapValue hrRestGapForStrain = GapControlInternal?.CurrentGap ?? GapValue.InvalidGap;
						double angSI;
						double sentStrainUnit = 0d;
						double sentStrainPctUnit = 0d;
						// This timestamp is taken before the move is sent, unlike the torque
						// response, whose timestamp is taken after the send succeeds.
						string tStrainDisp = HrRestIsoNow();

						if (hasRad)
						{
							JToken radTok = jo["displacement"];
							string radUnit = radTok["unit"]?.Value<string>();
							// The radian path needs a numeric "value" and the unit "rad", compared
							// case-insensitively; any other unit is rejected rather than
							// converted.
							double? radVal = radTok["value"]?.Value<double>();
							if (!radVal.HasValue || !string.Equals(radUnit, "rad", StringComparison.OrdinalIgnoreCase))
							{
								infoEx["ErrorCode"] = "INVALID_PARAMETER";
								infoEx["ErrorMessage"] = "displacement requires value and unit \"rad\".";
								return true;
							}

							angSI = radVal.Value;
						}
						else if (hasStrain)
						{
							// Unit "1" marks a dimensionless strain. The range check runs on the
							// value as sent, before any conversion to angle.
							if (!HrRestTryParseMeasurementValueAndUnit(jo["strain"], out sentStrainUnit, out string unS)
							    || !string.Equals(unS, "1", StringComparison.OrdinalIgnoreCase))
							{
								infoEx["ErrorCode"] = "INVALID_PARAMETER";
								infoEx["ErrorMessage"] = "strain requires value and unit \"1\".";
								return true;
							}

							if (!HrRestValidateStrainRange(sentStrainUnit, out string sRangeErrS))
							{
								infoEx["ErrorCode"] = "INVALID_PARAMETER";
								infoEx["ErrorMessage"] = sRangeErrS;
								return true;
							}

							angSI = hrRestGapForStrain.IsGapValid
								? ArInstrumentConversion.StrainToDisplacement(sentStrainUnit, hrRestGapForStrain, this)
								: ArInstrumentConversion.StrainToDisplacement(sentStrainUnit, this);
						}
						else
						{
							// Percent strain must use the unit "%" and passes its own range
							// validator before it is converted to an angle.
							if (!HrRestTryParseMeasurementValueAndUnit(jo["strainPercent"], out sentStrainPctUnit, out string unP)
							    || !string.Equals(unP, "%", StringComparison.OrdinalIgnoreCase))
							{
								infoEx["ErrorCode"] = "INVALID_PARAMETER";
								infoEx["ErrorMessage"] = "strainPercent requires value and unit \"%\".";
								return true;
							}

							if (!HrRestValidateStrainPercentRange(sentStrainPctUnit, out string sRangePctErr))
							{
								infoEx["ErrorCode"] = "INVALID_PARAMETER";
								infoEx["ErrorMessage"] = sRangePctErr;
								return true;
							}

							angSI = hrRestGapForStrain.IsGapValid
								? ArInstrumentConversion.PercentStrainToDisplacement(sentStrainPctUnit, hrRestGapForStrain, this)
								: ArInstrumentConversion.PercentStrainToDisplacement(sentStrainPctUnit, this);
						}

						// This guard covers all three paths, so a conversion that yields NaN or
						// Infinity, for example from an unusable geometry, never reaches
						// SetDisplacement.
						if (double.IsNaN(angSI) || double.IsInfinity(angSI))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "Could not convert strain to angular displacement for the active geometry.";
							return true;
						}

						ActualCommsError eDis = MotorControlBackground.SetDisplacement(angSI, CommsRequestFlags.kShowMessageBoxOnError);
						if (!eDis.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eDis);
							return true;
						}

						// The response echoes the quantity in the form it was requested. A strain
						// request returns the strain value with unit "1", not the angle that was
						// actually sent.
						if (hasRad)
						{
							HrRestSetJson(infoEx, new { angularDisplacement = new { value = angSI, unit = "rad", time = tStrainDisp } });
						}
						else if (hasStrain)
						{
							HrRestSetJson(infoEx, new { strain = new { value = sentStrainUnit, unit = "1", time = tStrainDisp } });
						}
						else
						{
							HrRestSetJson(infoEx, new { strainPercent = new { value = sentStrainPctUnit, unit = "%", time = tStrainDisp } });
						}

						return true;
					}

					case "POST_ROTATION_VELOCITY":
					{
						if (!IsOnline)
						{
							return false;
						}

						if (HrRestTrySetInstrumentBusyConflict(infoEx, null, null))
						{
							return true;
						}

						// The velocity command requires controlled-strain mode, which only
						// PUT_RHEOLOGY_STRESS_MODE sets, so that call must come first.
						if (!HrRestIsControlledStrain(_hrRestRheologyStressMode))
						{
							infoEx["ErrorCode"] = "WRONG_RHEOLOGY_MODE";
							infoEx["ErrorMessage"] =
								"Velocity command requires controlled-strain mode. Call PUT /rheology/stress-mode with { \"mode\": \"controlledStrain\" } first.";
							return true;
						}

						string bodyV = infoEx.TryGetValue("Body", out object oV) ? oV as string : null;
						// Body presence, JSON and value checks all happen in the parser, whose
						// error text is passed through under INVALID_PARAMETER.
						if (!HrRestTryParseRotationVelocityBody(bodyV, out double rate, out string errV))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = errV;
							return true;
						}

						ActualCommsError eV = MotorControlBackground.SetVelocity(rate, CommsRequestFlags.kShowMessageBoxOnError);
						if (!eV.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eV);
						}
						else
						{
							// Velocity-settling tracking is armed with the commanded rate only
							// after SetVelocity succeeds.
							HrRestArmRotationMotionPending(HrRestRotationMotionKind.VelocitySettling, rate);
						}

						return true;
					}

					case "POST_ROTATION_TORQUE":
					{
						if (!IsOnline)
						{
							return false;
						}

						// This busy check passes its own conflict texts, unlike the other cases,
						// which pass null.
						if (HrRestTrySetInstrumentBusyConflict(infoEx,
								    "Instrument is busy and cannot accept a torque command.",
								    "A procedure or test is active; stop or complete before commanding torque."))
						{
							return true;
						}

						if (!HrRestIsControlledStress(_hrRestRheologyStressMode))
						{
							infoEx["ErrorCode"] = "WRONG_RHEOLOGY_MODE";
							infoEx["ErrorMessage"] =
								"Torque command requires controlled-stress mode. Call PUT /rheology/stress-mode with { \"mode\": \"controlledStress\" } first.";
							return true;
						}

						string bodyT = infoEx.TryGetValue("Body", out object oT) ? oT as string : null;
						if (string.IsNullOrWhiteSpace(bodyT))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "Request body is required.";
							return true;
						}

						JObject joT = JObject.Parse(bodyT);
						bool tHasTorque = joT["torque"] != null && joT["torque"].Type != JTokenType.Null;
						bool tHasStress = joT["stress"] != null && joT["stress"].Type != JTokenType.Null;
						// Equal flags mean either both keys or neither key was given, and both
						// cases are rejected.
						if (tHasTorque == tHasStress)
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "Send exactly one of torque or stress.";
							return true;
						}

						double torqueSI;
						if (tHasTorque)
						{
							// The torque parser produces newton-metres, and its error text is
							// returned as is.
							if (!HrRestTryParseTorqueToNewtonMeters(joT["torque"], out torqueSI, out string terr))
							{
								infoEx["ErrorCode"] = "INVALID_PARAMETER";
								infoEx["ErrorMessage"] = terr;
								return true;
							}
						}
						else
						{
							if (!HrRestTryParseStressToPascals(joT["stress"], out double stressPa, out string serr))
							{
								infoEx["ErrorCode"] = "INVALID_PARAMETER";
								infoEx["ErrorMessage"] = serr;
								return true;
							}

							// A geometry is needed only for the stress path, because stress
							// becomes torque through the geometry; a direct torque skips this
							// check.
							if (CurrentGeometry == null)
							{
								infoEx["ErrorCode"] = "INVALID_PARAMETER";
								infoEx["ErrorMessage"] = "No active geometry; cannot convert stress to torque.";
								return true;
							}

							GapValue hrRestGapForStress = GapControlInternal?.CurrentGap ?? GapValue.InvalidGap;
							// Conversion uses the current gap when it is valid and the gap-free
							// overload otherwise, the same as the strain paths.
							torqueSI = hrRestGapForStress.IsGapValid
								? StressToTorque(stressPa, hrRestGapForStress)
								: StressToTorque(stressPa);

							if (double.IsNaN(torqueSI) || double.IsInfinity(torqueSI))
							{
								infoEx["ErrorCode"] = "INVALID_PARAMETER";
								infoEx["ErrorMessage"] = "Could not convert stress to torque for the active geometry.";
								return true;
							}
						}

						ActualCommsError eTH = MotorControlBackground.SetTorque(torqueSI, CommsRequestFlags.kShowMessageBoxOnError);
						if (!eTH.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eTH);
							return true;
						}

						// The response always reports torque in "N.m", even when the request gave
						// stress, and is timestamped after the send succeeds.
						string tTorqueRes = HrRestIsoNow();
						HrRestSetJson(infoEx, new { torque = new { value = torqueSI, unit = "N.m", time = tTorqueRes } });
						return true;
					}

					case "GET_ROTATION_SLOT":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildEncoderSlotSubsectionStatus());
						return true;
					}

					case "POST_ROTATION_GO_TO_SLOT":
					{
						if (!IsOnline)
						{
							return false;
						}

						if (HrRestTrySetInstrumentBusyConflict(infoEx, null, null))
						{
							return true;
						}

						string bodyS = infoEx.TryGetValue("Body", out object oS) ? oS as string : null;
						if (string.IsNullOrWhiteSpace(bodyS))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "Request body is required.";
							return true;
						}

						JObject joS = JObject.Parse(bodyS);
						JToken slotTokS = joS["slot"];
						// A fractional number is rejected before integer conversion: 2.5 gives
						// null. A whole-valued float such as 3.0 converts to 3. A missing "slot"
						// key gives null, and so does 0 after the lower-bound check.
						int? slotOrNull = slotTokS?.Type == JTokenType.Float && slotTokS.Value<double>() % 1 != 0
							? null
							: slotTokS?.Value<int?>();
						if (!slotOrNull.HasValue || slotOrNull.Value < 1)
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "slot must be an integer >= 1.";
							return true;
						}

						// The slot number is sent as the value of the literal "GOTOSLOT" command,
						// with kShowMessageBoxOnError.
						ActualCommsError eS = SendNewValue("GOTOSLOT", slotOrNull.Value, CommsRequestFlags.kShowMessageBoxOnError);
						if (!eS.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eS);
							return true;
						}

						// These fields track slot motion. pending is set only when the reported
						// slot differs from the target, so a request for the slot already reported
						// leaves nothing pending.
						_hrRestSlotMotionTarget = slotOrNull.Value;
						_hrRestSlotMotionPending = HrRestGetReportedEncoderSlot() != slotOrNull.Value;
						return true;
					}

					case "GET_ROTATIONAL_STATUS":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildRotationalAxisStatus());
						return true;
					}

					case "PUT_RHEOLOGY_STRAIN":
					{
						if (!IsOnline)
						{
							return false;
						}

						if (HrRestTrySetInstrumentBusyConflict(infoEx, null, null))
						{
							return true;
						}

						// This case needs controlled-strain mode, like the strain target of
						// POST_ROTATION_DISPLACEMENT, but it accepts only a "strain" key.
						if (!HrRestIsControlledStrain(_hrRestRheologyStressMode))
						{
							infoEx["ErrorCode"] = "WRONG_RHEOLOGY_MODE";
							infoEx["ErrorMessage"] = "PUT /rheology/strain requires controlled-strain mode.";
							return true;
						}

						string bodyRstr = infoEx.TryGetValue("Body", out object oRstr) ? oRstr as string : null;
						if (string.IsNullOrWhiteSpace(bodyRstr))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "Request body is required.";
							return true;
						}

						JObject joRstr = JObject.Parse(bodyRstr);
						// The unit must be "1", compared case-insensitively. The range check comes
						// before the geometry check, so an out-of-range strain is reported even
						// when no geometry is mounted.
						if (!HrRestTryParseMeasurementValueAndUnit(joRstr["strain"], out double strUnit, out string strU)
						    || !string.Equals(strU, "1", StringComparison.OrdinalIgnoreCase))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "strain requires value and unit \"1\".";
							return true;
						}

						if (!HrRestValidateStrainRange(strUnit, out string strRngErr))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = strRngErr;
							return true;
						}

						if (CurrentGeometry == null)
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "No active geometry; cannot convert strain to displacement.";
							return true;
						}

						// A valid current gap selects the gap-aware conversion; otherwise the
						// overload without a gap is used.
						GapValue gapRstr = GapControlInternal?.CurrentGap ?? GapValue.InvalidGap;
						double angStr = gapRstr.IsGapValid
							? ArInstrumentConversion.StrainToDisplacement(strUnit, gapRstr, this)
							: ArInstrumentConversion.StrainToDisplacement(strUnit, this);
						if (double.IsNaN(angStr) || double.IsInfinity(angStr))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "Could not convert strain to angular displacement.";
							return true;
						}

						ActualCommsError eStr = MotorControlBackground.SetDisplacement(angStr, CommsRequestFlags.kShowMessageBoxOnError);
						if (!eStr.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eStr);
							return true;
						}

						// The response echoes the dimensionless strain requested, not the
						// converted angle.
						string tStr = HrRestIsoNow();
						HrRestSetJson(infoEx, new { strain = new { value = strUnit, unit = "1", time = tStr } });
						return true;
					}

					case "PUT_RHEOLOGY_SHEAR_RATE":
					{
						if (!IsOnline)
						{
							return false;
						}

						if (HrRestTrySetInstrumentBusyConflict(infoEx, null, null))
						{
							return true;
						}

						if (!HrRestIsControlledStrain(_hrRestRheologyStressMode))
						{
							infoEx["ErrorCode"] = "WRONG_RHEOLOGY_MODE";
							infoEx["ErrorMessage"] = "PUT /rheology/shear-rate requires controlled-strain mode.";
							return true;
						}

						string bodySr = infoEx.TryGetValue("Body", out object oSr) ? oSr as string : null;
						if (string.IsNullOrWhiteSpace(bodySr))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "Request body is required.";
							return true;
						}

						JObject joSr = JObject.Parse(bodySr);
						// The value and unit are read together. Missing either one fails here,
						// before the unit itself is examined.
						if (!HrRestTryParseMeasurementValueAndUnit(joSr["shearRate"], out double shearValIn, out string shearUnit))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "shearRate requires value and unit.";
							return true;
						}

						bool shearIsPerS = string.Equals(shearUnit, "1/s", StringComparison.OrdinalIgnoreCase);
						bool shearIsPerMin = string.Equals(shearUnit, "1/min", StringComparison.OrdinalIgnoreCase);
						if (!shearIsPerS && !shearIsPerMin)
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "shearRate unit must be \"1/s\" or \"1/min\".";
							return true;
						}

						// Per-minute rates are converted to per-second before the range check. For
						// example, 120 1/min becomes 2 1/s. Values given in 1/s pass through
						// unchanged.
						double shearRatePerSec = shearIsPerMin ? shearValIn / 60.0 : shearValIn;

						if (!HrRestValidateShearRateRange(shearRatePerSec, out string shearRngErr))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = shearRngErr;
							return true;
						}

						if (CurrentGeometry == null)
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "No active geometry; cannot convert shear rate to angular velocity.";
							return true;
						}

						GapValue gapSr = GapControlInternal?.CurrentGap ?? GapValue.InvalidGap;
						// The per-second shear rate is converted to angular velocity through the
						// geometry, using the gap-aware overload when the current gap is valid.
						double omegaSI = gapSr.IsGapValid
							? ArInstrumentConversion.ShearRateToVelocity(shearRatePerSec, gapSr, this)
							: ArInstrumentConversion.ShearRateToVelocity(shearRatePerSec, this);
						if (double.IsNaN(omegaSI) || double.IsInfinity(omegaSI))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "Could not convert shear rate to angular velocity.";
							return true;
						}

						ActualCommsError eSr = MotorControlBackground.SetVelocity(omegaSI, CommsRequestFlags.kShowMessageBoxOnError);
						if (!eSr.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eSr);
							return true;
						}

						string tSr = HrRestIsoNow();
						// The response always reports the per-second value with unit "1/s", even
						// when the request used "1/min".
						HrRestSetJson(infoEx, new { shearRate = new { value = shearRatePerSec, unit = "1/s", time = tSr } });
						return true;
					}

					case "PUT_RHEOLOGY_STRESS_MODE":
					{
						if (!IsOnline)
						{
							return false;
						}

						// The stress mode sends nothing to the instrument and has no busy check;
						// it only updates the stored field that later commands consult.
						string bodyStressMode = infoEx.TryGetValue("Body", out object oStressMode) ? oStressMode as string : null;
						if (string.IsNullOrWhiteSpace(bodyStressMode))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "Request body is required.";
							return true;
						}

						JObject joStressMode = JObject.Parse(bodyStressMode);
						string modeStr = joStressMode["mode"]?.Value<string>();
						// The controlled-stress test runs first. After either branch, the field
						// holds one of the two fixed spellings, whatever form of input the check
						// accepted.
						if (HrRestIsControlledStress(modeStr))
						{
							_hrRestRheologyStressMode = "controlledStress";
						}
						else if (HrRestIsControlledStrain(modeStr))
						{
							_hrRestRheologyStressMode = "controlledStrain";
						}
						else
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "mode must be \"controlledStress\" or \"controlledStrain\".";
							return true;
						}

						HrRestSetJson(infoEx, new { mode = _hrRestRheologyStressMode });
						return true;
					}

					case "GET_BEARING_STATUS":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildBearingStateResponse());
						return true;
					}

					case "PUT_BEARING_MODE":
					{
						if (!IsOnline)
						{
							return false;
						}

						// The feature check comes before the busy check, so unsupported
						// instruments get FEATURE_NOT_SUPPORTED even while busy.
						if (!SupportsBearingMode)
						{
							infoEx["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
							infoEx["ErrorMessage"] = "This instrument does not support magnetic bearing mode control.";
							return true;
						}

						if (HrRestTrySetInstrumentBusyConflict(infoEx, null, null))
						{
							return true;
						}

						string bodyBm = infoEx.TryGetValue("Body", out object oBm) ? oBm as string : null;
						if (string.IsNullOrWhiteSpace(bodyBm))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = "Request body is required.";
							return true;
						}

						JObject joBm = JObject.Parse(bodyBm);
						string wireBm = joBm["mode"]?.Value<string>();
						// The bearing parser supplies its own error message, which is passed
						// through under INVALID_PARAMETER.
						if (!HrRestTryParseBearingModeWire(wireBm, out BearingMode bearingParsed, out string bmErr))
						{
							infoEx["ErrorCode"] = "INVALID_PARAMETER";
							infoEx["ErrorMessage"] = bmErr;
							return true;
						}

						ActualCommsError eBm = MotorControlBackground.SendBearingMode(bearingParsed, CommsRequestFlags.kShowMessageBoxOnError);
						if (!eBm.IsNoError)
						{
							HrRestApplyCommsError(infoEx, eBm);
						}
						else
						{
							// After a successful send, the mode is read back and reported. If the
							// read-back fails, the requested mode is echoed instead, so success
							// always returns a mode.
							if (MotorControlBackground.ReadBearingMode(out BearingMode newBearing).IsNoError)
							{
								HrRestSetJson(infoEx, new { mode = HrRestMapBearingModeToWire(newBearing) });
							}
							else
							{
								HrRestSetJson(infoEx, new { mode = HrRestMapBearingModeToWire(bearingParsed) });
							}
						}

						return true;
					}

					case "GET_TEMPERATURE":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildTemperatureMeasurement());
						return true;
					}

					case "PUT_TEMPERATURE_SETPOINT":
					{
						if (!IsOnline)
						{
							return false;
						}

						// From here on, many commands delegate to HrRest handler methods that
						// parse the body and return the handled flag themselves. Each still
						// returns false for an offline instrument first.
						return HrRestHandlePutTemperatureSetpoint(infoEx);
					}

					case "PUT_TEMPERATURE_STATE":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePutTemperatureState(infoEx);
					}

					case "GET_TEMPERATURE_STATUS":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildTemperatureSubsectionStatus());
						return true;
					}

					case "POST_FLUID_BATH_FILL":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandleFluidBathFill(infoEx);
					}

					case "POST_FLUID_BATH_DRAIN":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandleFluidBathDrain(infoEx);
					}

					case "GET_FLUID_BATH_STATUS":
					{
						if (!IsOnline)
						{
							return false;
						}

						// Like the other status reads in this block, this returns only what its
						// builder produces, with no busy check.
						HrRestSetJson(infoEx, HrRestBuildFluidBathStatus());
						return true;
					}

					case "GET_HUMIDITY":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildHumidityMeasurement());
						return true;
					}

					case "PUT_HUMIDITY_SETPOINT":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePutHumiditySetpoint(infoEx);
					}

					case "GET_HUMIDITY_STATUS":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildHumiditySubsectionStatus());
						return true;
					}

					case "PUT_PURGE_GAS_STATE":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePutPurgeGasState(infoEx);
					}

					case "GET_PURGE_GAS_STATUS":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildPurgeGasStatus());
						return true;
					}

					case "GET_ENVIRONMENT_STATUS":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildEnvironmentAxisStatus());
						return true;
					}

					case "PUT_TRIMMER_MOTION":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePutTrimmerMotion(infoEx);
					}

					case "POST_TRIMMER_GO_TO_GAP":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePostTrimmerGoToGap(infoEx);
					}

					case "GET_TRIMMER_STATUS":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildTrimmerStatus());
						return true;
					}

					// These two command names share a single case and produce the same pump status
					// payload.
					case "GET_INTERFACIAL_PUMP":
					case "GET_INTERFACIAL_PUMP_STATUS":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildInterfacialPumpStatus());
						return true;
					}

					case "PUT_INTERFACIAL_PUMP_STATE":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePutInterfacialPumpState(infoEx);
					}

					case "GET_ACCESSORIES_STATUS":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildAccessoriesAxisStatus());
						return true;
					}

					case "GET_GEOMETRY":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildGeometrySummary());
						return true;
					}

					case "GET_GEOMETRY_AVAILABLE":
					{
						if (!IsOnline)
						{
							return false;
						}

						// The available-geometry builder also receives infoEx, so it can read
						// other entries of the request.
						HrRestSetJson(infoEx, HrRestBuildGeometryAvailable(infoEx));
						return true;
					}

					case "GET_GEOMETRY_ACTIVE_STATUS":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildGeometryActiveSubsectionStatus());
						return true;
					}

					case "GET_GEOMETRY_STATUS":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildGeometryAxisStatus());
						return true;
					}

					case "GET_GEOMETRY_ACTIVE":
					{
						if (!IsOnline)
						{
							return false;
						}

						// Active-geometry details are produced by the handler, which writes infoEx
						// itself and returns the handled flag.
						return HrRestHandleGetGeometryActiveDetail(infoEx);
					}

					case "PUT_GEOMETRY_ACTIVE":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePutGeometryActive(infoEx);
					}

					case "GET_GEOMETRY_ACTIVE_DIMENSIONS":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandleGetGeometryActiveDimensions(infoEx);
					}

					case "PUT_GEOMETRY_ACTIVE_DIMENSIONS":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePutGeometryActiveDimensions(infoEx);
					}

					case "GET_GEOMETRY_ACTIVE_CALIBRATION":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandleGetGeometryActiveCalibration(infoEx);
					}

					case "PUT_GEOMETRY_ACTIVE_CALIBRATION":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePutGeometryActiveCalibration(infoEx);
					}

					case "POST_GEOMETRY_ACTIVE_CAL_INERTIA":
					{
						if (!IsOnline)
						{
							return false;
						}

						// The calibration handlers for inertia, mass and gap zero each do their
						// own checks and writes to infoEx.
						return HrRestHandlePostGeometryCalInertia(infoEx);
					}

					case "POST_GEOMETRY_ACTIVE_CAL_MASS":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePostGeometryCalMass(infoEx);
					}

					case "POST_GEOMETRY_ACTIVE_CAL_GAP_ZERO":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePostGeometryCalGapZero(infoEx);
					}

					case "POST_GEOMETRY_SMART_SWAP_READ":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePostGeometrySmartSwapRead(infoEx);
					}

					case "POST_GEOMETRY_SMART_SWAP_WRITE":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePostGeometrySmartSwapWrite(infoEx);
					}

					case "POST_GEOMETRY_CREATE":
					{
						if (!IsOnline)
						{
							return false;
						}

						// Geometry creation and deletion are fully delegated; this switch only
						// enforces the online guard.
						return HrRestHandlePostGeometryCreate(infoEx);
					}

					case "POST_GEOMETRY_DELETE":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePostGeometryDelete(infoEx);
					}

					case "GET_EXPERIMENT":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandleGetExperiment(infoEx);
					}

					case "POST_EXPERIMENT_CREATE":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePostExperimentCreate(infoEx);
					}

					case "GET_SAMPLE_INFO":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandleGetSampleInfo(infoEx);
					}

					case "PUT_SAMPLE_INFO":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePutSampleInfo(infoEx);
					}

					case "GET_SAMPLE_DIMENSIONS":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandleGetSampleDimensions(infoEx);
					}

					case "PUT_SAMPLE_DIMENSIONS":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePutSampleDimensions(infoEx);
					}

					case "GET_PROCEDURE":
					{
						if (!IsOnline)
						{
							return false;
						}

						// The procedure get, put and override cases each delegate to their own
						// handler after the online check.
						return HrRestHandleGetProcedure(infoEx);
					}

					case "PUT_PROCEDURE":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePutProcedure(infoEx);
					}

					case "PATCH_PROCEDURE_OVERRIDE":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePatchProcedureOverride(infoEx);
					}

					case "GET_EXPERIMENT_STATUS":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildExperimentAxisStatus());
						return true;
					}

					case "GET_CAPABILITIES":
					{
						if (!IsOnline)
						{
							return false;
						}

						// Capabilities require the instrument to be online, unlike
						// GET_HR_INSTRUMENT_INFO below.
						HrRestSetJson(infoEx, HrRestBuildCapabilities());
						return true;
					}

					case "GET_CAPABILITIES_STATUS":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildCapabilitiesSubsectionStatus());
						return true;
					}

					case "GET_HR_INSTRUMENT_INFO":
					{
						// Instrument info has no online check, so it can be requested while the
						// instrument is disconnected.
						HrRestSetJson(infoEx, HrRestBuildInstrumentInfo());
						return true;
					}

					case "GET_CALIBRATION":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildCalibrationSummary());
						return true;
					}

					case "GET_CALIBRATION_STATUS":
					{
						if (!IsOnline)
						{
							return false;
						}

						HrRestSetJson(infoEx, HrRestBuildCalibrationStatus());
						return true;
					}

					case "PUT_CALIBRATION_TEMP_SPAN_OFFSET":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePutCalibrationTempSpanOffset(infoEx);
					}

					case "POST_CALIBRATION_ROTATION_BEARING_FRICTION":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePostCalibrationBearingFriction(infoEx);
					}

					case "POST_CALIBRATION_ROTATION_BEARING_COMPLIANCE":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePostCalibrationBearingCompliance(infoEx);
					}

					case "POST_CALIBRATION_TRANSDUCER_ZERO":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePostCalibrationTransducerZero(infoEx);
					}

					case "PUT_HR_INSTRUMENT_STATE":
					{
						if (!IsOnline)
						{
							return false;
						}

						// State changes, events and error acknowledgement are passed to their
						// handlers only while the instrument is online.
						return HrRestHandlePutState(infoEx);
					}

					case "POST_EVENTS":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePostEvents(infoEx);
					}

					case "POST_ERROR_ACKNOWLEDGE":
					{
						if (!IsOnline)
						{
							return false;
						}

						return HrRestHandlePostErrorAcknowledge(infoEx);
					}

					default:
						// Unknown commands are not handled here, and nothing is written to infoEx.
						return false;
				}
			}
			catch (Newtonsoft.Json.JsonException ex)
			{
				// This catches JSON failures from the Parse calls that are not wrapped locally.
				// The parser's message is used, or "Invalid JSON." when it is blank, and the
				// request still counts as handled.
				infoEx["ErrorCode"] = "INVALID_PARAMETER";
				infoEx["ErrorMessage"] = string.IsNullOrWhiteSpace(ex.Message) ? "Invalid JSON." : ex.Message;
				return true;
			}
			catch (Exception ex)
			{
				// Any other exception from inside the switch becomes INTERNAL_ERROR, so it does
				// not propagate to the caller. A blank exception message is replaced with a fixed
				// generic text.
				infoEx["ErrorCode"] = "INTERNAL_ERROR";
				infoEx["ErrorMessage"] = string.IsNullOrWhiteSpace(ex.Message)
					? "An unexpected error occurred while processing the HR REST request."
					: ex.Message;
				return true;
			}
		}
	}
}
