/*
 * Registers the touchscreen command, action-status and status definitions of the DHR instrument,
 * and reacts to the statuses the touchscreen raises. InitializeDefinitions adds these items in
 * order: the fixed Set/Get pairs, then their action statuses, then the RheoGuide mailbox
 * definitions generated from enums. It then attaches a StatusChanged handler. When an action
 * status for a Set command arrives, the handler sends the matching Get command. It accepts the
 * reply only if CheckResponseValid says it came from the touchscreen, then forwards the reply's
 * fields to RequestCenter, mostly under the ExternalDisplay facility. Some results drive the
 * application directly instead, such as run control, message boxes and notifications.
 */
using System.Threading;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryCommsBase;
using CalroVex.MercuryDeviceSupport;
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using CalroVex.Rheology.AR.InstrumentAR.Touchscreen.Commands;
using CalroVex.Rheology.AR.InstrumentAR.Touchscreen;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using RequestCenter;
using CalroVex.Utils;
using MessageBox = CalroVex.Utils.TAMessageBox;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen
{
	/// <summary>
	///     Represents the Instrument.
	/// </summary>
	public partial class DHRInstrument
	{
		/// <summary>
		///     Gets the common IDD version.
		/// </summary>
		protected override int GetCommonIDDVersion()
		{
			// Sends the common IDD version get and returns its IDDVersion. InitializeDefinitions
			// registers this same get, with the same numeric argument, together with a
			// MercuryGetCommonIDDVersionResponse template.
			var ic = SendCommand(new MercuryGenericGet(27u, "Get COMMON IDD VERSION"));
			if (ic.Result == InstrumentCommandResult.Success)
			{
				// The result must be a success and the response must be of the version type.
				// Anything else falls through to the failure value below.
				if (ic.Response is MercuryGetCommonIDDVersionResponse)
				{
					return (ic.Response as MercuryGetCommonIDDVersionResponse).IDDVersion;
				}
			}

			// -1 means no version could be read, whether the command failed or the reply had
			// another type.
			return -1;
		}
		/// <summary>
		/// Registers the touchscreen command, action-status and status definitions on top of the
		/// base ones, then attaches the StatusChanged handler. Status reactions therefore exist
		/// only after this method has run.
		/// </summary>
		protected override void InitializeDefinitions()
		{
			base.InitializeDefinitions();
			// The same generic get that GetCommonIDDVersion sends, paired with the response type
			// that method checks for, using a timeout value of 10000.
			AddCommandDefinition(new MercuryGenericGet(27u, "Get COMMON IDD VERSION"), new MercuryGetCommonIDDVersionResponse(), 10000);

			// The upgrade commands have no response template (null). The ack get below has an
			// ArGetTouchscreenAckResponse template, which is the type the TouchscreenAck branch of
			// the handler looks for.
			AddCommandDefinition(new ArTouchscreenStopCommand(), null, 10000);
			AddCommandDefinition(new ArTouchscreenStartUpgradeCommand(), null, 10000);
			AddCommandDefinition(new ArTouchscreenDataCommand(), null, 10000);
			AddCommandDefinition(new ArTouchscreenEndUpgradeCommand(), null, 10000);
			AddCommandDefinition(new ArGetTouchscreenAckCommand(), new ArGetTouchscreenAckResponse(), 10000);
			
			// Add Common Set Command Definitions
			AddActionStatusDefinition(new ArTouchscreenStopCommand());
			// Each entry gives, in order: the command type, a lookup name, a command template, a
			// response template (Get entries) or null (Action entries), a numeric id and
			// int.MaxValue. ResponseTimeout is set to 10000 on every entry. Many Set entries have
			// a Get partner whose reply the status handler reads back.
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetTriosRealTimeSignalsCommand", new ArSetTriosRealTimeSignalsCommand(), null, 134283566u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetRealTimeStatusCommand", new ArSetRealTimeStatusCommand(), null, 134283567u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetWarningDisplayCommand", new ArSetWarningDisplayCommand(), null, 134283565u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Get, "ArGetWarningDisplayCommand", new ArGetWarningDisplayCommand(), new ArGetWarningDisplayResponse(), 134218029u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetRunTestCommand", new ArSetRunTestCommand(), null, 134283568u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Get, "ArGetRunTestCommand", new ArGetRunTestCommand(), new ArGetRunTestResponse(), 134218032u, int.MaxValue) { ResponseTimeout = 10000 });
			// The lookup name string need not match the template class: this entry is named
			// ArSetMessageBoxCommand but holds an ArSetTAMessageBoxCommand.
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetMessageBoxCommand", new ArSetTAMessageBoxCommand(), null, 134283570u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Get, "ArGetMessageBoxResultCommand", new ArGetTAMessageBoxResultCommand(), new ArGetTAMessageBoxResultResponse(), 134218034u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetNotificationCommand", new ArSetNotificationCommand(), null, 134283571u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Get, "ArGetNotificationResultCommand", new ArGetNotificationResultCommand(), new ArGetNotificationResultResponse(), 134218035u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetGapSettingStatusFormCommand", new ArSetGapSettingStatusFormCommand(), null, 134283572u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Get, "ArGetGapSettingStatusFormCommand", new ArGetGapSettingStatusFormCommand(), new ArGetGapSettingStatusFormResponse(), 134218036u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetYesNoFormCommand", new ArSetYesNoFormCommand(), null, 134283573u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Get, "ArGetYesNoFormCommand", new ArGetYesNoFormCommand(), new ArGetYesNoFormResponse(), 134218037u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetMethodCommand", new ArSetMethodCommand(), null, 134283569u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetSampleInfoCommand", new ArSetSampleInfoCommand(), null, 134283576u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetGeometryInfoCommand", new ArSetGeometryInfoCommand(), null, 134283575u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetMasterInfoCommand", new ArSetMasterInfoCommand(), null, 134283577u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetCalInstructionCommand", new ArSetCalInstructionCommand(), null, 134283578u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Get, "ArGetCalActionCommand", new ArGetCalActionCommand(), new ArGetCalActionResponse(), 134218043u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetInstValueSetBySenderCommand", new ArSetInstValueSetBySenderCommand(), null, 134283580u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Get, "ArGetInstValueSetBySenderCommand", new ArGetInstValueSetBySenderCommand(), new ArGetInstValueSetBySenderResponse(), 134218044u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetBlocklyInputFormSingleCommand", new ArSetBlocklyInputFormSingleCommand(), null, 134283574u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Get, "ArGetBlocklyInputFormSingleCommand", new ArGetBlocklyInputFormSingleCommand(), new ArGetBlocklyInputFormSingleResponse(), 134218038u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetBlocklyInputButtonPairCommand", new ArSetBlocklyInputButtonPairCommand(), null, 134283581u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Get, "ArGetBlocklyInputButtonPairCommand", new ArGetBlocklyInputButtonPairCommand(), new ArGetBlocklyInputButtonPairResponse(), 134218045u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetBlocklyInputSampleInfoCommand", new ArSetBlocklyInputSampleInfoCommand(), null, 134283582u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Get, "ArGetBlocklyInputSampleInfoCommand", new ArGetBlocklyInputSampleInfoCommand(), new ArGetBlocklyInputSampleInfoResponse(), 134218046u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetBlocklyActionRequiredCommand", new ArSetBlocklyActionRequiredCommand(), null, 134283583u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetFastTrackLoadPageDisplayCommand", new ArSetFastTrackLoadPageDisplayCommand(), null, 134283585u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetFastTrackLoadPageButtonPressedCommand", new ArSetFastTrackLoadPageButtonPressedCommand(), null, 134283584u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Get, "ArGetFastTrackLoadPageButtonPressedCommand", new ArGetFastTrackLoadPageButtonPressedCommand(), new ArGetFastTrackLoadPageButtonPressedResponse(), 134218048u, int.MaxValue) { ResponseTimeout = 10000 });
			// Registered under the name ArGetTouchscreenVersionCommand, while its templates are
			// the AppVersion command and response classes.
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Get, "ArGetTouchscreenVersionCommand", new ArGetTouchscreenAppVersionCommand(), new ArGetTouchscreenAppVersionResponse(), 134218050u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetTriosCtrlCmdCommand", new ArSetTriosCtrlCmdCommand(), null, 134283587u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Get, "ArGetTriosCtrlCmdCommand", new ArGetTriosCtrlCmdCommand(), new ArGetTriosCtrlCmdResponse(), 134218051u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetInstKeysCommand", new ArSetInstKeysCommand(), null, 134283605u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Get, "ArGetInstKeysCommand", new ArGetInstKeysCommand(), new ArGetInstKeysResponse(), 134218069u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetSwitchModeInitiatorCommand", new ArSetSwitchModeInitiatorCommand(), null, 134283588u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Get, "ArGetSwitchModeInitiatorCommand", new ArGetSwitchModeInitiatorResultCommand(), new ArGetSwitchModeInitiatorResultResponse(), 134218052u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Action, "ArSetSwitchModeReplierCommand", new ArSetSwitchModeReplierCommand(), null, 134283589u, int.MaxValue) { ResponseTimeout = 10000 });
			CommandDefinitions.Add(new CommandDefinitionBase(InstrumentCommandType.Get, "ArGetSwitchModeReplierCommand", new ArGetSwitchModeReplierResultCommand(), new ArGetSwitchModeReplierResultResponse(), 134218053u, int.MaxValue) { ResponseTimeout = 10000 });
			
			// Add Common Action Status Definitions
			AddActionStatusDefinition(new ArSetRunTestCommand());
			// Together with the run-test entry just above, every Set command given an action
			// status in this block has its own branch in the StatusChanged handler below.
			AddActionStatusDefinition(new ArSetWarningDisplayCommand());
			AddActionStatusDefinition(new ArSetNotificationCommand());
			AddActionStatusDefinition(new ArSetTAMessageBoxCommand());
			AddActionStatusDefinition(new ArSetGapSettingStatusFormCommand());
			AddActionStatusDefinition(new ArSetYesNoFormCommand());
			AddActionStatusDefinition(new ArSetCalActionCommand());
			AddActionStatusDefinition(new ArSetInstValueSetBySenderCommand());
			AddActionStatusDefinition(new ArSetBlocklyInputFormSingleCommand());
			AddActionStatusDefinition(new ArSetBlocklyInputButtonPairCommand());
			AddActionStatusDefinition(new ArSetBlocklyInputSampleInfoCommand());
			AddActionStatusDefinition(new ArSetFastTrackLoadPageButtonPressedCommand());
			AddActionStatusDefinition(new ArSetTriosCtrlCmdCommand());
			AddActionStatusDefinition(new ArSetTouchscreenAckCommand());
			AddActionStatusDefinition(new ArSetSwitchModeInitiatorCommand());
			AddActionStatusDefinition(new ArSetSwitchModeReplierCommand());

			// Both are registered as plain statuses. The handler forwards ArInstStatus, but
			// ArInstEventStatus has no branch there.
			AddStatusDefinition(new ArInstEventStatus());
			AddStatusDefinition(new ArInstStatus());

			// Creates one RheoGuide definition per enum member through the static helpers.
			// CommandDefinitions.Add and AddActionStatusDefinition are passed in as delegates, so
			// the helpers need no instance state.
			AddRheoGuideSetCommandDefinitions(definition => CommandDefinitions.Add(definition), CreateRheoGuideSetCommandDefinition);
			AddRheoGuideGetCommandDefinitions(definition => CommandDefinitions.Add(definition), CreateRheoGuideGetCommandDefinition);
			AddRheoGuideActionStatusDefinitions(AddActionStatusDefinition);
		

			// Tests the status type in order, MercuryActionStatus first and then ArInstStatus. Any
			// other status type is ignored.
			StatusChanged += status =>
			{
				if (status is MercuryActionStatus)
				{
					var mercuryStatus = status as MercuryActionStatus;
					// ic holds the reply of whichever Get command the matching branch sends. The
					// command type is tested branch by branch, and at most one branch runs per
					// status.
					var ic = (InstrumentCommand)null;

					if (mercuryStatus.Command is ArSetWarningDisplayCommand)
					{
						// Re-reads the display flag after the touchscreen reports a change. The
						// external warning window is closed only when DoDisplay is false; a true
						// flag leaves everything as it is.
						ic = SendCommand(new ArGetWarningDisplayCommand());
						if (CheckResponseValid(ic))
						{
							var response = ic.Response as ArGetWarningDisplayResponse;
							if (response != null && !response.DoDisplay)
							{
								var requester = RequestCenter.RequestCenter.Manager;
								requester.HandleRequest(new Request()
								{
									Facility = "ExternalDisplay",
									Command = "CloseWarningWindow"
								});
							}
						}
					}
					else if (mercuryStatus.Command is ArSetRunTestCommand)
					{
						ic = SendCommand(new ArGetRunTestCommand());
						if (CheckResponseValid(ic))
						{
							var response = ic.Response as ArGetRunTestResponse;
							// Start runs HandleCmd on a new thread, while Stop and NextStep run it
							// on the thread that raised the status. Any other RunTestAction does
							// nothing.
							if (response.RunTestAction == RunTestAction.Start)
							{
								Thread t = new Thread(() =>
								{
									(MainApp.App as ICmdConsumer).HandleCmd(new MenuItemWrapper("ControlStartRemote"));
								});
								t.Start();
							}
							else if (response.RunTestAction == RunTestAction.Stop)
							{
								(MainApp.App as ICmdConsumer).HandleCmd(new MenuItemWrapper("ControlStop"));
							}
							else if (response.RunTestAction == RunTestAction.NextStep)
							{
								(MainApp.App as ICmdConsumer).HandleCmd(new MenuItemWrapper("GotoNext"));
							}
						}
					}
					else if (mercuryStatus.Command is ArSetTAMessageBoxCommand)
					{
						ic = SendCommand(new ArGetTAMessageBoxResultCommand());
						if (CheckResponseValid(ic))
						{
							var response = ic.Response as ArGetTAMessageBoxResultResponse;
							// State is cast straight to TaskDialogResult, so its numeric values
							// line up with that enum's members.
							MessageBox.CloseMessageBox((MessageBox.TaskDialogResult)response.State);
						}
					}
                    else if (mercuryStatus.Command is ArSetNotificationCommand)
                    {
                        ic = SendCommand(new ArGetNotificationResultCommand());
                        if (CheckResponseValid(ic))
                        {
                            var response = ic.Response as ArGetNotificationResultResponse;
                            // State 1 closes the notification dialog, 2 shows the next
                            // notification and 3 shows the previous one. Any other value is
                            // ignored.
                            if (response.State == 1)
                            {
                                MainAppNotify.CloseDialog();
                            }
                            else if (response.State == 2)
                            {
                                MainAppNotify.ShowNext();
                            }
                            else if (response.State == 3)
                            {
                                MainAppNotify.ShowPrevious();
                            }
                        }
                    }
                    else if (mercuryStatus.Command is ArSetGapSettingStatusFormCommand)
					{
						ic = SendCommand(new ArGetGapSettingStatusFormCommand());
						if (CheckResponseValid(ic))
						{
							// Only the fact that the reply is valid is used here. No fields from
							// the response are sent with GapSettingFormAction.
							var requester = RequestCenter.RequestCenter.Manager;
							requester.HandleRequest(new Request()
							{
								Facility = "ExternalDisplay",
								Command = "GapSettingFormAction"
							});
						}

					}
					else if (mercuryStatus.Command is ArSetYesNoFormCommand)
					{
						ic = SendCommand(new ArGetYesNoFormCommand());
						if (CheckResponseValid(ic))
						{
							// Passes both the chosen State and the DoNotDisplayAgain flag to the
							// yes/no form handler.
							var response = ic.Response as ArGetYesNoFormResponse;
							var requester = RequestCenter.RequestCenter.Manager;
							requester.HandleRequest(new Request()
							{
								Facility = "ExternalDisplay",
								Command = "YesNoFormAction",
								InfoEx = new Dictionary<string, object>()
								{
									{ "State", response.State},
									{ "DoNotDisplayAgain", response.DoNotDisplayAgain}
								}
							});
						}
					}
					else if (mercuryStatus.Command is ArSetCalActionCommand)
					{
						ic = SendCommand(new ArGetCalActionCommand());
						if (CheckResponseValid(ic))
						{
							var response = ic.Response as ArGetCalActionResponse;
							var calActionString = "";
							var tareGap = response.TareGap;
							// Codes 0 to 3 map to Cancel, Close, AxialMappingReadPos and
							// AxialMappingCal. For example, CalAction 2 sends
							// "AxialMappingReadPos" with the TareGap read from the reply. Any
							// other code leaves the string empty, but the request is still sent
							// with TareGap.
							switch (response.CalAction)
							{
								case 0:
									calActionString = "Cancel";
									break;
								case 1:
									calActionString = "Close";
									break;
								case 2:
									calActionString = "AxialMappingReadPos";
									break;
								case 3:
									calActionString = "AxialMappingCal";
									break;
							}
							var requester = RequestCenter.RequestCenter.Manager;
							requester.HandleRequest(new Request()
							{
								Facility = "ExternalDisplay",
								Command = "CalAction",
								InfoEx = new Dictionary<string, object>()
								{
									{ "CalAction", calActionString},
									{ "TareGap", tareGap}
								}
							});
						}
					}
					else if (mercuryStatus.Command is ArSetInstValueSetBySenderCommand)
					{
						ic = SendCommand(new ArGetInstValueSetBySenderCommand());
						if (CheckResponseValid(ic))
						{
							var response = ic.Response as ArGetInstValueSetBySenderResponse;
							// ValuesSet is read as a bit mask over bits 0 to 31, and one request
							// is sent per set bit, carrying the bit index. For example, ValuesSet
							// 5 (binary 101) sends two requests, with ValueSet 0 and then ValueSet
							// 2; a value of 0 sends nothing.
							for (int i = 0; i < 32; i++)
							{
								if ((response.ValuesSet & 1 << i) != 0)
								{
									var requester = RequestCenter.RequestCenter.Manager;
									requester.HandleRequest(new Request()
									{
										Facility = "ExternalDisplay",
										Command = "InstValueSetByTouchscreen",
										InfoEx = new Dictionary<string, object>()
										{
											{ "ValueSet", i},
										}
									});
								}
							}
						}
					}
					else if (mercuryStatus.Command is ArSetBlocklyInputFormSingleCommand)
					{
						ic = SendCommand(new ArGetBlocklyInputFormSingleCommand());
						if (CheckResponseValid(ic))
						{
							// Forwards State and the entered ReturnString under the
							// BlockyInputFormSingleResult command.
							var response = ic.Response as ArGetBlocklyInputFormSingleResponse;
							var requester = RequestCenter.RequestCenter.Manager;
							requester.HandleRequest(new Request()
							{
								Facility = "ExternalDisplay",
								Command = "BlockyInputFormSingleResult",
								InfoEx = new Dictionary<string, object>()
								{
									{ "State", response.State},
									{ "ReturnString", response.ReturnString},
								}
							});
						}
					}
					else if (mercuryStatus.Command is ArSetBlocklyInputButtonPairCommand)
					{
						ic = SendCommand(new ArGetBlocklyInputButtonPairCommand());
						if (CheckResponseValid(ic))
						{
							// Same pattern as the single-input form, but carrying ReturnSelection
							// for the button pair.
							var response = ic.Response as ArGetBlocklyInputButtonPairResponse;
							var requester = RequestCenter.RequestCenter.Manager;
							requester.HandleRequest(new Request()
							{
								Facility = "ExternalDisplay",
								Command = "BlockyInputButtonPairResult",
								InfoEx = new Dictionary<string, object>()
								{
									{ "State", response.State},
									{ "ReturnSelection", response.ReturnSelection},
								}
							});
						}
					}
					else if (mercuryStatus.Command is ArSetBlocklyInputSampleInfoCommand)
					{
						ic = SendCommand(new ArGetBlocklyInputSampleInfoCommand());
						if (CheckResponseValid(ic))
						{
							// State, sample name, operator, project and notes go out together in
							// one request.
							var response = ic.Response as ArGetBlocklyInputSampleInfoResponse;
							var requester = RequestCenter.RequestCenter.Manager;
							requester.HandleRequest(new Request()
							{
								Facility = "ExternalDisplay",
								Command = "BlockyInputSampleInfoResult",
								InfoEx = new Dictionary<string, object>()
								{
									{ "State", response.State},
									{ "SampleName", response.SampleName},
									{ "Operator", response.Operator},
									{ "Project", response.Project},
									{ "Notes", response.Notes}
								}
							});
						}
					}
					else if (mercuryStatus.Command is ArSetFastTrackLoadPageButtonPressedCommand)
					{
						ic = SendCommand(new ArGetFastTrackLoadPageButtonPressedCommand());
						if (CheckResponseValid(ic))
						{
							// Forwards which button was pressed and the Temperature value from the
							// reply.
							var response = ic.Response as ArGetFastTrackLoadPageButtonPressedResponse;
							var requester = RequestCenter.RequestCenter.Manager;
							requester.HandleRequest(new Request()
							{
								Facility = "ExternalDisplay",
								Command = "FastTrackLoadPageButtonPressed",
								InfoEx = new Dictionary<string, object>()
								{
									{ "ButtonPressed", response.ButtonPressed},
									{ "Temperature", response.Temperature}
								}
							});
						}

					}
					else if (mercuryStatus.Command is ArSetTriosCtrlCmdCommand)
					{
						ic = SendCommand(new ArGetTriosCtrlCmdCommand());
						if (CheckResponseValid(ic))
						{
							// The ControlCommand value from the reply is passed on as it is.
							var response = ic.Response as ArGetTriosCtrlCmdResponse;
							var requester = RequestCenter.RequestCenter.Manager;
							requester.HandleRequest(new Request()
							{
								Facility = "ExternalDisplay",
								Command = "ControlCommand",
								InfoEx = new Dictionary<string, object>()
								{
									{ "ControlCommand", response.ControlCommand},
								}
							});
						}

					}
					else if (mercuryStatus.Command is ArSetTouchscreenAckCommand)
					{
						// This branch does not use CheckResponseValid. A reply of the ack type is
						// enough, and neither the result nor the sender is checked.
						ic = SendCommand(new ArGetTouchscreenAckCommand());
						var response = ic.Response as ArGetTouchscreenAckResponse;
						if (response != null)
						{
							var requester = RequestCenter.RequestCenter.Manager;
							requester.HandleRequest(new Request()
							{
								Facility = "ExternalDisplay",
								Command = "TouchscreenAck",
								InfoEx = new Dictionary<string, object>()
										{
											{ "StatusCode", response.StatusCode},
										}
							});
						}
					}
					else if (mercuryStatus.Command is ArSetSwitchModeInitiatorCommand)
					{
						ic = SendCommand(new ArGetSwitchModeInitiatorResultCommand());
						// The pattern match both checks the reply type and binds it. The whole
						// response object is forwarded rather than single fields.
						if (CheckResponseValid(ic) && ic.Response is ArGetSwitchModeInitiatorResultResponse swModeResponse)
						{
							var requester = RequestCenter.RequestCenter.Manager;
							requester.HandleRequest(new Request()
							{
								Facility = "ExternalDisplay",
								Command = "ArSetSwitchModeInitiatorCommand",
								InfoEx = new Dictionary<string, object>()
								{
									{ "Response", swModeResponse},
								}
							});
						}
					}
					else if (mercuryStatus.Command is ArSetSwitchModeReplierCommand)
					{
						// No Get is sent for the replier. The status alone triggers an Info
						// notification without a dialog, and a request with an empty InfoEx.
						MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, 999, "receive switch mode response");
						var requester = RequestCenter.RequestCenter.Manager;
						requester.HandleRequest(new Request()
						{
							Facility = "ExternalDisplay",
							Command = "ArSetSwitchModeReplierCommand",
							InfoEx = new Dictionary<string, object>()
							{
							}
						});
					}
					else if (mercuryStatus.Command is ArSetRheoGuideMailboxCommand rheoGuideSetCommand)
					{
						// The set command carries the Get it pairs with. That Get is sent, and its
						// Payload is forwarded together with the mailbox id.
						var rheoGuideGetCommand = rheoGuideSetCommand.RheoGuideGetCommand;
						// The mailbox id is the low 16 bits of the get command's enum value. For
						// example, a value of 0x00051003 would give 0x1003, which is 4099.
						var mailboxId = (int)rheoGuideGetCommand & 0xFFFF;
						
						ic = SendCommand(new ArGetRheoGuideMailboxCommand(rheoGuideGetCommand));
						if (CheckResponseValid(ic))
						{
							var response = (ArGetRheoGuideMailboxResponse)ic.Response;
							var requester = RequestCenter.RequestCenter.Manager;
							requester.HandleRequest(new Request()
							{
								Facility = "ExternalDisplay",
								Command = "IncomingRheoGuideMailboxHandler",
								InfoEx = new Dictionary<string, object>()
								{
									{"MailboxId", mailboxId},
									{"Payload", response.Payload},
								}
							});
						}
					}
				}
				else if (status is ArInstStatus)
				{
					// ArInstStatus is forwarded without a Get round trip. Its accessory and
					// auto-trimmer fields go out under the DHRInstrument facility rather than
					// ExternalDisplay.
					var response = status as ArInstStatus;
					var requester = RequestCenter.RequestCenter.Manager;
					requester.HandleRequest(new Request()
					{
						Facility = nameof(DHRInstrument),
						Command = "InstStatus",
						InfoEx = new Dictionary<string, object>()
						{
							{ "OSPAccessoryStatus", response.OspAccessoryStatus},
							{ "AutoTrimmerOperatingState", response.AutoTrimmerOperatingState},
							{ "AutoTrimmerCommandState", response.AutoTrimmerCommandState},
						}
					});

				}
			};
		}

		/// <summary>
		/// Accepts a reply only if the command exists, it succeeded, it returned an
		/// ArGetMercuryResponse, and that response names the touchscreen as its sender. Null, a
		/// failed result, another response type or another sender all return false.
		/// </summary>
		public static bool CheckResponseValid(InstrumentCommand ic)
		{
			if (ic != null &&
				ic.Result == InstrumentCommandResult.Success &&
				ic.Response is ArGetMercuryResponse)
			{
				var response = ic.Response as ArGetMercuryResponse;
				return response.Sender == CommandSender.Touchscreen;
			}
			return false;
		}

		/// <summary>
		/// Builds an Action definition for one RheoGuide set. The enum member's name becomes the
		/// definition name, its numeric value cast to uint becomes the command id, and no response
		/// template is given.
		/// </summary>
		public static CommandDefinitionBase CreateRheoGuideSetCommandDefinition(RheoGuideMailboxSetCommands rheoGuideSetCommand)
		{
			var commandDefinition = new ArSetRheoGuideMailboxCommand(rheoGuideSetCommand);

			return new CommandDefinitionBase(InstrumentCommandType.Action, rheoGuideSetCommand.ToString(), commandDefinition, null, (uint)rheoGuideSetCommand, int.MaxValue) { ResponseTimeout = 10000 };
		}

		/// <summary>
		/// Mirrors the set builder, but makes a Get definition with an
		/// ArGetRheoGuideMailboxResponse template, again using the enum name and value.
		/// </summary>
		public static CommandDefinitionBase CreateRheoGuideGetCommandDefinition(RheoGuideMailboxGetCommands rheoGuideGetCommand)
		{
			var commandDefinition = new ArGetRheoGuideMailboxCommand(rheoGuideGetCommand);
			var responseDefinition = new ArGetRheoGuideMailboxResponse();
			return new CommandDefinitionBase(InstrumentCommandType.Get, rheoGuideGetCommand.ToString(), commandDefinition, responseDefinition, (uint)rheoGuideGetCommand, int.MaxValue) { ResponseTimeout = 10000 };
		}

		/// <summary>
		/// Registers an action status for every member of RheoGuideMailboxSetCommands, matching the
		/// set definitions built from the same enum. The handler's RheoGuide branch can then react
		/// to any of them.
		/// </summary>
		public static void AddRheoGuideActionStatusDefinitions(Action<MercuryCommand> addActionStatusDefinition)
		{
			foreach (RheoGuideMailboxSetCommands rheoGuideSetCommand in Enum.GetValues(typeof(RheoGuideMailboxSetCommands)))
			{
				addActionStatusDefinition(new ArSetRheoGuideMailboxCommand(rheoGuideSetCommand));
			}
		}

		public static void AddRheoGuideSetCommandDefinitions(Action<CommandDefinitionBase> addSetCommandDefinition, Func<RheoGuideMailboxSetCommands, CommandDefinitionBase> buildSetCommandDefinition)
		{
			// Walks every member of RheoGuideMailboxSetCommands, builds a definition with the
			// supplied factory and passes it to the supplied sink. The caller decides where each
			// definition goes.
			foreach (RheoGuideMailboxSetCommands rheoGuideSetCommand in Enum.GetValues(typeof(RheoGuideMailboxSetCommands)))
			{
				var commandDefinition = buildSetCommandDefinition(rheoGuideSetCommand);
				addSetCommandDefinition(commandDefinition);
			}
		}

		public static void AddRheoGuideGetCommandDefinitions(Action<CommandDefinitionBase> addGetCommandDefinition, Func<RheoGuideMailboxGetCommands, CommandDefinitionBase> buildGetCommandDefinition)
		{
			// Get-side counterpart that iterates RheoGuideMailboxGetCommands. An enum with no
			// members would add nothing.
			foreach (RheoGuideMailboxGetCommands rheoGuideGetCommand in Enum.GetValues(typeof(RheoGuideMailboxGetCommands)))
			{
				var commandDefinition = buildGetCommandDefinition(rheoGuideGetCommand);
				addGetCommandDefinition(commandDefinition);
			}
		}		
	}
}
